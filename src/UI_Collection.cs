/*
 * Builds the collection screen from the collection config table. InitializeUI wires the close and
 * handbook buttons, then SetUI turns each config entry into a CollectionItem, using the player's
 * owned counts and whether any mercenary holds that entry. Entries of type 1 go to the gold slot
 * and all others go into list. The button-to-index map returned by spui.SetList is how ShowDeatil
 * finds the clicked entry in list. Detail popups are either requested from the UI manager or shown
 * on ui_detail when it is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_Collection : UI_Logic
{
    SPUI_Collection spui;
    List<SPUI_Collection.CollectionItem> list = new List<SPUI_Collection.CollectionItem>();
    SPUI_Collection.CollectionItem goldItem;
    /// <summary>
    /// Maps each list button to its index in list, as returned by spui.SetList; ShowDeatil reads
    /// it.
    /// </summary>
    Dictionary<GameObject, int> bts;
    UI_CollectionDetail ui_detail;
    public override void InitializeUI()
    {
        spui = gameObject.GetComponent<SPUI_Collection>();
        UIEventListener.Get(spui.BT_Close).onClick += ClickClose;
        UIEventListener.Get(spui.BT_HandBook).onClick += ClickHandBook;

        SetUI();

        FreshNewZombie();
    }

    private void FreshNewZombie()
    {
        transform.FindChild("FR/NewZombie").gameObject.SetActive(PlayerData.Instance.ZombieAltData.HasNewZombie);
    }

    void SetUI()
    {
        SPUI_Collection.CollectionItem item;

        uint allCount = 0;
        uint haveCount = 0;
        Int64 totalValue = 0;
        var configs = Globals.MDataTableManager.GetConfig<CollectionConfig>()._dictCollectionObject;
        foreach (CollectionConfig.CollectionObject obj in configs.Values)
        {
            item = new SPUI_Collection.CollectionItem();
            item.name = obj.Name;
            item.Id = obj.ID;
            item.rare = obj.Rare;
            item.type = obj.Type;
            item.des = obj.Desc;
            // The config icon name gets an "A" suffix, so icon "x" is shown as "xA".
            item.icon = obj.Icon + "A";

            //设置基础收集物信息
            item.have = PlayerData.Instance.Collections.TryGetValue(item.Id, out item.count);

            item.heroHave = false;
            //遍历收集中的英雄，是否有此收集物
            foreach (var hero in PlayerData.Instance.MercenaryDic.Values)
            {
                if (hero.Collections.ContainsKey(item.Id))
                {
                    item.heroHave = true;
                    break;
                }
            }

            // allCount counts every entry, including the type-1 entry and id 1000, but haveCount
            // skips id 1000.
            allCount++;
            if (item.have)
            {
                if (item.Id != 1000)
                {
                    haveCount++;
                }
                // Value adds up count times config value, so 3 owned at value 50 adds 150.
                totalValue += item.count * obj.value;
            }

            // goldItem keeps the last type-1 entry seen, so the gold buttons always show that one.
            if (obj.Type == 1)
            {
                spui.SetGold(item);
                goldItem = item;
                for (int i = 0; i < spui.BT_Golds.Length; i++)
                {
                    UIEventListener.Get(spui.BT_Golds[i]).onClick += ShowGlodDeatil;
                }
            }
            else
            {
                list.Add(item);
            }
        }
        bts = spui.SetList(list);
        foreach (GameObject bt in bts.Keys)
        {
            UIEventListener.Get(bt).onClick += ShowDeatil;
        }
        // The total passed on is allCount minus one, so 20 config entries display as 19.
        spui.SetBasic(haveCount, allCount - 1, totalValue);
    }
    private void ShowGlodDeatil(GameObject go)
    {
        if (null == ui_detail)
        {
            // With no detail page yet, the callback fills the page once the UI manager has created
            // it.
            Globals.MUIManager.AddUI<UI_CollectionDetail>(delegate (UI_CollectionDetail uipage)
            {
                uipage.Show(goldItem.name, goldItem.des, goldItem.icon, goldItem.rare, goldItem.type, goldItem.count);
            });
        }
        else
        {
            ui_detail.Show(goldItem.name, goldItem.des, goldItem.icon, goldItem.rare, goldItem.type, goldItem.count);
        }
    }

    private void ShowDeatil(GameObject go)
    {
        // go must be a key registered by SetUI, or the indexer throws KeyNotFoundException.
        int key = bts[go];
        if (null == ui_detail)
        {
            Globals.MUIManager.AddUI<UI_CollectionDetail>(delegate (UI_CollectionDetail uipage)
            {
                uipage.Show(list[key].name, list[key].des, list[key].icon, list[key].rare, list[key].type, list[key].count);
            });
        }
        else
        {
            ui_detail.Show(list[key].name, list[key].des, list[key].icon, list[key].rare, list[key].type, list[key].count);
        }
    }

    public void ClickHandBook(GameObject go)
    {
        Globals.MUIManager.AddUI<UI_HandBook>(null);

        // The flag is cleared before FreshNewZombie, so the new-zombie badge hides right away.
        PlayerData.Instance.ZombieAltData.HasNewZombie = false;

        this.FreshNewZombie();

        NetSender.Instance.ReadZombieManual();
    }

    public void ClickClose(GameObject go)
    {
        // Deletes any open detail popup before returning, so it does not stay over the main
        // screen.
        Globals.MUIManager.DeleteUI<UI_CollectionDetail>();
        RetrunMain(go);
    }
}
