/*
 * Drives the military action panel. InitializeUI subscribes to reward, apply and rank events,
 * wires the buttons and builds one reward list per config entry. It then picks a numbered UI state
 * from PlayerData's MilActitonData, and SPUI_MilitaryAction shows that state together with the
 * remaining seconds. Applying shows state 3 until the server reply arrives, and state 4 appears no
 * sooner than three seconds after the click. Rank updates sort the group and set MyRank, which the
 * reward handler uses to grant items. The subscriptions are released only in ClickClose.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UI_MilitaryAction : UI_Logic
{

    private ISubscriber subMilitaryRwdFresh;
    private ISubscriber subMilitaryApply;
    private ISubscriber subMilitaryRankFresh;

    private SPUI_MilitaryAction spui;
    private MilitaryRewardConfig MilitaryRewardCfg;
    /// <summary>
    /// Defaults to 1 and is changed only by FreshRank when rank mode is on and the player's own row
    /// is found; GetRwdSucceed reads it.
    /// </summary>
    private int MyRank = 1;
    /// <summary>
    /// Time.timeSinceLevelLoad at the moment of the apply click, used by AfterApply to enforce the
    /// minimum wait.
    /// </summary>
    private float applyTIme;

    public override void InitializeUI ()
    {
        subMilitaryRwdFresh = EventManager.Subscribe (EventNames.MilitaryRwdInfo.GetReward);
         subMilitaryRwdFresh.Handler = GetRwdSucceed;
        subMilitaryApply = EventManager.Subscribe (EventNames.MilitaryRwdInfo.Apply);
        subMilitaryApply.Handler = AfterApply;
        subMilitaryRankFresh = EventManager.Subscribe (EventNames.MilitaryRwdInfo.FreshRank);
         subMilitaryRankFresh.Handler = FreshRank;

        spui = gameObject.GetComponent<SPUI_MilitaryAction> ();
        MilitaryRewardCfg = Globals.MDataTableManager.GetConfig<MilitaryRewardConfig> ();
        
        UIEventListener.Get (spui.BT_Close1).onClick += ClickClose;
        UIEventListener.Get (spui.BT_Close2).onClick += ClickClose;
        UIEventListener.Get (spui.BT_Apply).onClick += ClickApply;
        UIEventListener.Get (spui.BT_Reward).onClick += ClickReward;
        UIEventListener.Get (spui.BT_Msg).onClick += ClickMsg;
        
        // The reward lists are built before the state is chosen, so spui.Info is filled when the
        // first state is displayed.
        SetMilitaryRewardList ();
        SetUIState ();
    }

    private void SetMilitaryRewardList ()
    {
        ItemConfig cfg = Globals.MDataTableManager.GetConfig<ItemConfig> ();
        ItemConfig.ItemObject temp;
        List<List<SPUI_MilitaryAction.DropItem>> infoList = new List<List<SPUI_MilitaryAction.DropItem>> ();
        // Follows the config dictionary's enumeration order and adds one list per entry, each
        // turned into display items from the item config.
        foreach (MilitaryRewardConfig.MilitaryRewardObject obj in MilitaryRewardCfg._dictMilitaryObject.Values)
        {
            List<SPUI_MilitaryAction.DropItem> itemList = new List<SPUI_MilitaryAction.DropItem> ();
            // Keys are used as item IDs and values as counts.
            Dictionary<int, int> dropList = RandomHelper.GetDropList (obj.Reward);
            foreach (KeyValuePair<int, int> kvp in dropList)
            {
                SPUI_MilitaryAction.DropItem ele = new SPUI_MilitaryAction.DropItem ();
                ele.Num = kvp.Value;
                temp = cfg.GetConfigElementByID (kvp.Key);
                ele.ID = temp.Id;
                ele.icon = temp.Icon;
                ele.Name = temp.Name;
                ele.Des = temp.Desc;
                itemList.Add (ele);
            }
            // Sorts by ascending item ID so the display order does not depend on the drop
            // dictionary's order.
            itemList.Sort ((p1, p2) =>
            {
                return p1.ID.CompareTo (p2.ID);
            });
            infoList.Add (itemList);
        }
        spui.Info = infoList;

    }

    public void SetUIState ()
    {
        
        // A claimable award overrides the activity status: it requests group info and shows state
        // 6.
        if (PlayerData.Instance.MilActitonData.canGetAward)
        {
            // 获取奖励
             NetSender.Instance.OnMilitaryGetGroupInfo();
            SetUIState (6);
        } else
        {
            // WAITING gives 1; SIGNING gives 4 (plus a group info request) if already applied,
            // else 2; STARTED gives 5 (plus a request) if applied, else 1. Any other status leaves
            // the UI as it is.
            switch (PlayerData.Instance.MilActitonData.militaryActstatus)
            {
            case MilitaryActionData.MILITARY_ACTION_STATUS.MILITARY_ACTION_STATUS_WAITING:
                // 未开启
                SetUIState (1);
                break;
            case MilitaryActionData.MILITARY_ACTION_STATUS.MILITARY_ACTION_STATUS_SIGNING:
                // 报名中
                    if (PlayerData.Instance.MilActitonData.isApply)
                    {
                        SetUIState (4);
                        NetSender.Instance.OnMilitaryGetGroupInfo ();
                    } else
                    {
                        SetUIState (2);
                    }
                    break;
            case MilitaryActionData.MILITARY_ACTION_STATUS.MILITARY_ACTION_STATUS_STARTED:
                // 开始中
                    if (PlayerData.Instance.MilActitonData.isApply)
                    {
                        NetSender.Instance.OnMilitaryGetGroupInfo ();
                        SetUIState (5);
                    } else
                    {
                        SetUIState (1);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// States 1, 2 and 4 also trigger guidance branches. The time passed on is remainSecond minus
    /// the seconds since stateChangeTime: 600 remaining with 150 elapsed gives 450.
    /// </summary>
    private void SetUIState (int state)
    {
        if (state == 1)
        {
            Globals.MGuidanceManager.BranchGuidance (Constants.eGuidanceChapter.MILITARY_ACTION, 33);
        }
        if (state == 2)
        {
            Globals.MGuidanceManager.BranchGuidance (Constants.eGuidanceChapter.MILITARY_ACTION, 32);
        }
        if (state == 4)
        {
            Globals.MGuidanceManager.BranchGuidance (Constants.eGuidanceChapter.MILITARY_ACTION, 34);
        }
        int pastTime = Globals.MTimeManager.PassTime (PlayerData.Instance.MilActitonData.stateChangeTime);
        int time = PlayerData.Instance.MilActitonData.remainSecond - pastTime;
        spui.SetUIState (state, time);
    }

    private void ClickClose (GameObject go)
    {
        // All three subscriptions are released here, before returning to the main UI.
        subMilitaryRankFresh.Unsubscribe();
        subMilitaryRwdFresh.Unsubscribe();
        subMilitaryApply.Unsubscribe();
        RetrunMain (go);
    }

    private void ClickApply (GameObject go)
    {
        Debug.Log ("Send apply");
        NetSender.Instance.OnMilitaryActApllay();
        // State 3 stays on screen until AfterApply receives the reply.
        SetUIState (3);
        applyTIme = Time.timeSinceLevelLoad;
    }

    private void AfterApply (object[] agrs)
    {
        Debug.Log ("recv apply");
        PlayerData.Instance.MilActitonData.isApply = true;
        float waitTime = 3.0f;
        // If the reply arrives 1.2 s after the click, the coroutine waits the other 1.8 s before
        // showing state 4. A reply after 3 s or more switches at once.
        if (Time.timeSinceLevelLoad - applyTIme < waitTime)
        {
            StartCoroutine (ShowUIState4 (waitTime - Time.timeSinceLevelLoad + applyTIme));
        } else
        {
            SetUIState (4);
        }
    }

    //申请军团后 匹配时间 至少为3.0秒
    private IEnumerator ShowUIState4 (float time)
    {
        yield return new WaitForSeconds (time);
        SetUIState (4);
        applyTIme = 0;
    }

    private void ClickReward (GameObject go)
    {
        
        // Only sends the request; the UI changes when the reward event calls GetRwdSucceed.
        if (PlayerData.Instance.MilActitonData.canGetAward)
        {
            NetSender.Instance.OnMilitaryGetRwdInfo ();
        }
    }

    private void ClickMsg (GameObject go)
    {
        Globals.MUIManager.AddUI<UI_Chat> ((ui) =>
        {
            ui.Show(2,0);
        });
    }
    
    /// <summary>
    /// Shows state 7, clears canGetAward and adds the drop of the config entry whose ID is MyRank
    /// to the local items. The same drop is then shown sorted by item ID.
    /// </summary>
    private void GetRwdSucceed (object[] agrs)
    {
        SetUIState (7);
        PlayerData.Instance.MilActitonData.canGetAward = false;
        Dictionary<int, int> dic = RandomHelper.GetDropList (MilitaryRewardCfg.GetElementByID (MyRank).Reward);
		HelpUtil.AddItem (dic);
        ItemConfig cfg = Globals.MDataTableManager.GetConfig<ItemConfig> ();
        ItemConfig.ItemObject temp;

        List<SPUI_MilitaryAction.DropItem> itemList = new List<SPUI_MilitaryAction.DropItem> ();
        foreach (KeyValuePair<int, int> kvp in dic)
        {
            SPUI_MilitaryAction.DropItem ele = new SPUI_MilitaryAction.DropItem ();
            ele.Num = kvp.Value;
            temp = cfg.GetConfigElementByID (kvp.Key);
            ele.ID = temp.Id;
            ele.icon = temp.Icon;
            ele.Name = temp.Name;
            ele.Des = temp.Desc;
            itemList.Add (ele);
        }
        itemList.Sort ((A, B) =>
        {
            return A.ID.CompareTo (B.ID);
        });
        spui.ShowDropItems (itemList);
    }

    /// <summary>
    /// Reorders the GroupItems array in place, so PlayerData sees the new order too. The first
    /// bubble sort orders by ascending tmSignTime. When isAccount is set, a second pass orders by
    /// descending killNum. It swaps only on a strict less-than, so players with equal kills keep
    /// their sign-time order.
    /// </summary>
    private void SortRank (bool isAccount = false)
    {
        MilitaryActionData.MilitaryGroupItem[] items = PlayerData.Instance.MilActitonData.GroupItems;
        MilitaryActionData.MilitaryGroupItem temp = null;

        // Each outer pass shrinks the range by one; an empty or one-item array does no swaps.
        for (int i = items.Length; i > 0; i--)
        {
            for (int j = 0; j < i - 1; j++)
            {
                if (items[j].tmSignTime > items[j + 1].tmSignTime)
                {
                    temp = items[j];
                    items[j] = items[j + 1];
                    items[j + 1] = temp;
                }
            }
        }

        if (isAccount)
        {
            for (int i = items.Length; i > 0; i--)
            {
                for (int j = 0; j < i - 1; j++)
                {
                    if (items[j].killNum < items[j + 1].killNum)
                    {
                        temp = items[j];
                        items[j] = items[j + 1];
                        items[j + 1] = temp;
                    }
                }
            }
        }

    }

    private void FreshRank (object[] args)
    {
        int length = PlayerData.Instance.MilActitonData.GroupItems.Length;
        // Ranking by kills applies once the award is claimable or the activity has started;
        // otherwise the order is sign time.
        bool rankFlag = PlayerData.Instance.MilActitonData.canGetAward || PlayerData.Instance.MilActitonData.militaryActstatus == MilitaryActionData.MILITARY_ACTION_STATUS.MILITARY_ACTION_STATUS_STARTED;
        SortRank (rankFlag);
        
        int count = 0;
        int rank = 0;
        int index = 0;
        string giftDec = string.Empty;
        List<SPUI_MilitaryAction.RankingItem> items = new List<SPUI_MilitaryAction.RankingItem> ();
        for (int i = 0; i < length; i++)
        {
            SPUI_MilitaryAction.RankingItem item = new SPUI_MilitaryAction.RankingItem ();
            item.name = PlayerData.Instance.MilActitonData.GroupItems [i].name;
            item.id = PlayerData.Instance.MilActitonData.GroupItems [i].id;
            item.killNum = PlayerData.Instance.MilActitonData.GroupItems [i].killNum;
            // Dense ranking: equal kills share a rank, and the next lower count takes the next
            // number. Kills 9, 9, 5, 5, 2 give ranks 1, 1, 2, 2, 3. This relies on SortRank having
            // ordered kills descending.
            if (rankFlag)
            {
                if (i == 0)
                {
                    rank = item.killNum;
                    count++;
                }
                if (item.killNum < rank)
                {
                    rank = item.killNum;
                    count++;
                }
                item.rank = count;
                // For the player's own row, this records its list index, updates MyRank and takes
                // the gift description from the config entry with that rank ID.
                if (item.id == PlayerData.Instance.BasicData.ID)
                {
                    index = i;
                    MyRank = count;
                    giftDec = MilitaryRewardCfg.GetElementByID(MyRank).Desc;

                }
            } else
            {
                // Without rank mode, ranks are simply 1..n in sign-time order; MyRank stays
                // unchanged and giftDec stays empty.
                if (item.id == PlayerData.Instance.BasicData.ID)
                {
                    index = i;
                }
                item.rank = ++count;
            }
            
            items.Add (item);
        }
        spui.SetUIRankList (items, index, MyRank,PlayerData.Instance.MilActitonData.canGetAward, giftDec);
    }
}
