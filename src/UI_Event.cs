/*
 * Dialog for a random map event, driven by server messages. Fresh receives a node id: 0 closes the
 * event, removes its map marker and player-data entry, and returns to main. Any other id loads
 * that node from the event's config and shows its description or options. Clicks send the choice
 * to the server, which answers with Fresh or FreshDrop again. CurrentEventId must be set before
 * the first Fresh. ShowItemsElsewhere reuses the page as a bare reward list for other screens.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_Event : UI_Logic
{
    ISubscriber subFresh;
    ISubscriber subFreshDrop;
    SPUI_Event spui;
    EventsInfoConfig.EventsInfoObject CurEventInfo;
    EvtConfig evetCfg;
    EvtConfig.NodeObject eventNode;

    /// <summary>
    /// Write-only properties filled by whoever opens the page.
    /// </summary>
    public GameObject CurrentEventInMap { private get; set; }
    public Int32 CurrentEventId { private get; set; }

    public override void InitializeUI()
    {
        spui = GetComponent<SPUI_Event>();

        subFresh = EventManager.Subscribe(EventNames.RandomEvent.Fresh);
        subFresh.Handler = Fresh;

        subFreshDrop = EventManager.Subscribe(EventNames.RandomEvent.FreshDrop);
        subFreshDrop.Handler = FreshDrop;
    }

    public void FreshDrop(object[] args)
    {
        ShowItems((Dictionary<int, int>)args[0]);
    }

    public void Fresh(object[] args)
    {
        // args[0] must be a boxed UInt16, or the unboxing cast throws InvalidCastException.
        int nodeid = (UInt16)args[0];
        if (nodeid == 0)
        {
            CloseEvent();
            return;
        }

        // An unknown node leaves the current display unchanged.
        if (LoadEventConfig(CurrentEventId, nodeid))
        {
            switch (eventNode.NodeType)
            {
                case EvtConfig.NodeObject.ENodeType.Desc:
                    ShowDes();
                    break;
                case EvtConfig.NodeObject.ENodeType.Options:
                    // args[1] lists the option keys allowed at this node.
                    ShowOptions((List<UInt16>)args[1]);
                    break;
            }
        }
    }

    void CloseEvent()
    {
        // Unsubscribes first so no further server updates reach the closing page.
        RemoveSub();
        GameObject obj = null;
        // Finds the map marker named by the event id; if several match the last wins, and if none
        // match obj stays null.
        foreach (var it in Globals.MUIManager.GetUI<UI_Main>().EventList)
        {
            if (it.name == CurrentEventId.ToString())
            {
                obj = it;
            }
        }
        Globals.MUIManager.GetUI<UI_Main>().EventList.Remove(obj);
        GameObject.Destroy(obj);
        if (PlayerData.Instance.RandomEventData.RdmEvts.ContainsKey(CurrentEventId))
        {
            PlayerData.Instance.RandomEventData.RdmEvts.Remove(CurrentEventId);
        }

        RetrunMain(null);
    }

    bool LoadEventConfig(Int32 eventId, Int32 nodeId)
    {
        // The config is loaded once per page and cached, so later calls ignore eventId and only
        // look up nodeId.
        if (evetCfg == null)
        {
            CurEventInfo = Globals.MDataTableManager.GetConfig<EventsInfoConfig>().GetConfigElementByID(eventId);
            if (CurEventInfo != null)
            {
                evetCfg = Globals.MDataTableManager.GetEventConfig(CurEventInfo.ID.ToString());
            }
            else
            {
                return false;
            }
        }

        if (evetCfg == null)
        {
            return false;
        }

        if (evetCfg._dictEvtObject.ContainsKey(nodeId))
        {
            eventNode = evetCfg._dictEvtObject[nodeId];
            return true;
        }
        return false;
    }

    void ShowOptions(List<UInt16> options)
    {
        Dictionary<UInt16, string> tempOps = new Dictionary<ushort, string>();
        foreach (UInt16 op in options)
        {
            // Each allowed key must exist in the node's Options, or the indexer throws
            // KeyNotFoundException.
            tempOps[op] = eventNode.Options[op];
        }

        List<GameObject> list = spui.ShowOptions(tempOps);

        foreach (GameObject go in list)
        {
            // Option objects carry their key as their name; GoNext parses it back.
            UIEventListener.Get(go).onClick += GoNext;
        }
    }

    void ShowDes()
    {
        spui.ShowDesc(eventNode.Content);
        // Removing before adding keeps exactly one GoNext handler however often ShowDes runs.
        UIEventListener.Get(spui.FR_Desc).onClick -= GoNext;
        UIEventListener.Get(spui.FR_Desc).onClick += GoNext;
    }

    void GoNext(GameObject go)
    {
        // With no node loaded, 0 is sent as the choice.
        if (eventNode == null)
        {
            NetSender.Instance.OnHandleRandomEvent(CurrentEventId, 0);
            return;
        }

        if (eventNode.NodeType == EvtConfig.NodeObject.ENodeType.Options)
        {
            UInt16 op;
            // An option named "3" sends choice 3 for this event.
            if (UInt16.TryParse(go.name, out op))
            {
                NetSender.Instance.OnHandleRandomEvent(CurrentEventId, op);
            }
            else
            {
                // TryParse failed here, so op is 0 in the logged text.
                UnityEngine.Debug.LogError("选项:" + op);
            }
        }
        else
        {
            NetSender.Instance.OnHandleRandomEvent(CurrentEventId, 0);
        }
    }

    void ShowItems(Dictionary<int, int> itemList)
    {
        List<SPUI_Event.Item> list = new List<SPUI_Event.Item>();
        foreach (var it in itemList)
        {
            SPUI_Event.Item item;
            item = new SPUI_Event.Item();
            ItemConfig.ItemObject obj = Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(it.Key);
            if (obj != null)
            {
                item.id = it.Key;
                item.name = obj.Name;
                item.icon = obj.Icon;
                item.count = it.Value;
                list.Add(item);
            }
        }

        spui.SetItems(list);

        // Remove then add keeps a single GoNext handler on the close button.
        UIEventListener.Get(spui.BT_ItemClose).onClick -= GoNext;
        UIEventListener.Get(spui.BT_ItemClose).onClick += GoNext;
    }

    public void ShowItemsElsewhere(Dictionary<int, int> itemList, UIEventListener.VoidDelegate onClose = null)
    {
        // The open tween is stopped and full scale forced; the mask and description are hidden, so
        // only the reward list shows.
        transform.FindChild("Anchor_Center").GetComponent<TweenScale>().enabled = false;
        transform.FindChild("Anchor_Center").localScale = Vector3.one;
        transform.FindChild("MaskBlack").gameObject.SetActive(false);
        transform.FindChild("Anchor_Center/Desc").gameObject.SetActive(false);
        List<SPUI_Event.Item> list = new List<SPUI_Event.Item>();
        foreach (var it in itemList)
        {
            SPUI_Event.Item item;
            item = new SPUI_Event.Item();
            ItemConfig.ItemObject obj = Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(it.Key);
            if (obj != null)
            {
                item.id = it.Key;
                item.name = obj.Name;
                item.icon = obj.Icon;
                item.count = it.Value;
                list.Add(item);
            }
        }

        spui.SetItems(list);

        if (onClose != null)
        {
            // onClose is added before CloseThisElsewhere, so it runs first when the button is
            // clicked.
            UIEventListener.Get(spui.BT_ItemClose).onClick += onClose;
        }
        UIEventListener.Get(spui.BT_ItemClose).onClick += CloseThisElsewhere;
    }

    void CloseThisElsewhere(UnityEngine.GameObject obj)
    {
        RemoveSub();
        Close();
    }

    void RemoveSub()
    {
        // Null checks let RemoveSub run even if InitializeUI never subscribed.
        if (subFreshDrop != null)
        {
            subFreshDrop.Unsubscribe();
        }

        if (subFresh != null)
        {
            subFresh.Unsubscribe();
        }
    }
}
