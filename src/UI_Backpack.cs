/*
 * Shows the player's inventory in tabs, groups the items the player owns, and sends the use and
 * sale buttons either to the network or to other screens. InitializeUI wires the buttons,
 * subscribes to the package refresh and gift-use events, selects the All tab and calls
 * RefreshCurrent. RefreshCurrent regroups PlayerData.ItemDic into allItem by item type and then by
 * LogicID, and then reapplies the current tab. TabClick turns the matching groups into ItemInfo
 * rows through GetItemList. There CanUse uses the item's configured function type to decide
 * whether the use button applies and which mercenary it targets. ClickUse branches on that same
 * function type, and a gift-use event reports the rewards through GiftUse.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class UI_Backpack : UI_Logic
{
    /// <summary>
    /// Each member value is set explicitly and the values skip numbers, so casting an int gives a
    /// named member only for these seven values.
    /// </summary>
    public enum EBackpackType
    {
        Clue = 3,
        PhysiqueUp = 5,
        WeaponMaster = 6,
        ReformWeapon = 7,
        Medui = 8,
        Emotion = 11,
        Weapon = 12,
    }

    public UI_Backpack()
    {
    }

    /// <summary>
    /// Order matters here: spui must be fetched before any listener is attached. currentTab must be
    /// set before RefreshCurrent, because RefreshCurrent ends by passing it to TabClick, which
    /// fills a list only for one of the six tab buttons.
    /// </summary>
    public override void InitializeUI()
    {
        this.spui = base.gameObject.GetComponent<SPUI_Backpack>();
        UIEventListener.Get(this.spui.BT_All).onClick += new UIEventListener.VoidDelegate(this.TabClick);
        UIEventListener.Get(this.spui.BT_Drug).onClick += new UIEventListener.VoidDelegate(this.TabClick);
        UIEventListener.Get(this.spui.BT_Other).onClick += new UIEventListener.VoidDelegate(this.TabClick);
        UIEventListener.Get(this.spui.BT_HandBook).onClick += new UIEventListener.VoidDelegate(this.TabClick);
        UIEventListener.Get(this.spui.BT_Parts).onClick += new UIEventListener.VoidDelegate(this.TabClick);
        UIEventListener.Get(this.spui.BT_Clue).onClick += new UIEventListener.VoidDelegate(this.TabClick);
        UIEventListener.Get(this.spui.BT_Close).onClick += new UIEventListener.VoidDelegate(this.ClickClose);
        UIEventListener.Get(this.spui.BT_Use).onClick += new UIEventListener.VoidDelegate(this.ClickUse);
        UIEventListener.Get(this.spui.BT_Sale).onClick += new UIEventListener.VoidDelegate(this.SaleClick);
        UIEventListener.Get(this.spui.Gift_Close).onClick += new UIEventListener.VoidDelegate(this.GiftClose);
        // These subscriptions are removed in ClickClose. Until then each FreshUI event rebuilds
        // the whole view, and each GiftUse event consumes the item and shows the reward panel.
        this.subFreshUI = EventManager.Subscribe(EventNames.Package.FreshUI);
        this.subFreshUI.Handler = new Action<object[]>(this.RefreshCurrent);
        this.subUseGift = EventManager.Subscribe(EventNames.Package.GiftUse);
        this.subUseGift.Handler = new Action<object[]>(this.UseGift);
        this.currentTab = this.spui.BT_All;
        this.RefreshCurrent(null);
    }

    private void GiftClose(GameObject sender)
    {
        this.spui.GiftUseInfo.SetActive(false);
    }

    /// <summary>
    /// Rebuilds the view from current PlayerData each time the screen resumes, keeping the tab that
    /// was selected.
    /// </summary>
    public override void OnResume()
    {
        this.RefreshCurrent(null);
    }

    /// <summary>
    /// args[0] maps reward item IDs to counts, and args[1] is the item that was opened.
    /// currentUesID is written only by ClickUse for function type 1. When it holds a negative id
    /// (the resource-box path), that negative value is passed to UseItem instead of args[1]. The
    /// reward panel is filled before RefreshCurrent rebuilds the list.
    /// </summary>
    private void UseGift(object[] args = null)
    {
        Dictionary<int, int> info = (Dictionary<int, int>)args[0];
        int usedItem = (int)args[1];
        if (currentUesID < 0)
        {
            PlayerData.Instance.UseItem(currentUesID, 1);

        }
        else
        {
            PlayerData.Instance.UseItem(usedItem, 1);
        }
        this.GiftUse(info, usedItem);
        this.RefreshCurrent(null);
        return;
       
    }

    public void RefreshCurrent(object[] args = null)
    {
        // Unity's overloaded == reports a destroyed GameObject as null, so a FreshUI event that
        // arrives after destruction does nothing.
        if (this.gameObject == null)
        {
            return;
        }
        // Entries that share both type and LogicID collapse into the first one seen, and its Count
        // is incremented for each later duplicate. For example, three ItemDic entries with one
        // LogicID leave the first object's Count raised by two. That object is the ItemData held
        // in PlayerData, not a copy.
        this.allItem.Clear();
        foreach (ItemData item in PlayerData.Instance.ItemDic.Values)
        {
            if (this.allItem.ContainsKey(item.Tpye))
            {
                if (this.allItem[item.Tpye].ContainsKey(item.LogicID))
                {
                    this.allItem[item.Tpye][item.LogicID].Count++;
                }
                else
                {
                    this.allItem[item.Tpye][item.LogicID] = item;
                }
            }
            else
            {
                Dictionary<int, ItemData> oneItem = new Dictionary<int, ItemData>();
                this.allItem[item.Tpye] = oneItem;
                oneItem[item.LogicID] = item;
            }

        }
        // Reapplies the last chosen tab so the view keeps its tab across refreshes, then updates
        // the resource bar with the four basic resources.
        this.TabClick(this.currentTab);
        this.spui.SetResInfo(PlayerData.Instance.BasicData.Oil, PlayerData.Instance.BasicData.Money, PlayerData.Instance.BasicData.Food,PlayerData.Instance.BasicData.Bullets, false);

    }

    /// <summary>
    /// Branches on the selected row's _page, which GetItemList copied from the item config's
    /// FuncType, so these cases line up with the cases in CanUse. The mercenary id and page are
    /// copied to locals at click time so the UI_Mercenary callback below uses those values.
    /// </summary>
    private void ClickUse(GameObject sender)
    {
        int open_ui_mercenaryID;
        int open_ui_pageTo;
        open_ui_mercenaryID = spui.selected._clickToMercenayID;
        open_ui_pageTo = spui.selected._page;
        if (this.spui.selected._page == 1)
        {
            // Recorded for UseGift, which reads it when the gift-use event arrives.
            this.currentUesID = this.spui.selected.id;
            // A negative id is handled as a resource box: the box ID is sent with the id's
            // magnitude as the second argument. For example, id -3 sends (ResourceBoxID, 3), while
            // a positive id sends (id, 1).
            if (this.spui.selected.id < 0)
            {
                NetSender.Instance.OnUseItem(PlayerData.Instance.DataReadOnly.ResourceBoxID,  -this.spui.selected.id);
                return;
            }
            NetSender.Instance.OnUseItem(this.spui.selected.id, 1);
        }
        else if (this.spui.selected._page == 4)
        {
            // Finds the map location whose item matches the selection and moves the main map
            // drawer to it. The screen returns to main even if no location matched.
            foreach (KeyValuePair<byte, int> kv in PlayerData.Instance.DataReadOnly.Location2Item)
            {
                if (kv.Value == this.spui.selected.id)
                {
                    Globals.MUIManager.GetUI<UI_Main>().MoveToMapDrawer(kv.Key);
                    break;
                }
            }
            this.RetrunMain(null);
        }
        else if (this.spui.selected._page == 19)
        {
            // Hides this screen and opens the airport remould UI on its first page once that UI is
            // created.
            this.Hide(true);
            Globals.MUIManager.AddUI<UI_AirportRemould>(delegate(UI_AirportRemould guiPage)
            {
                guiPage.ComePage(1);
            });
        }
            else if (this.spui.selected._page == 2)
        {
                // This uses the same resource point search as CanUse case 2: the first main point
                // in Colorful status below the maximum building level. With no match, resPointID
                // stays 0, nothing happens and the backpack stays open.
                int resPointID = 0;
                foreach (ResourcePoint rp in PlayerData.Instance.ResourcePointDic.Values)
                {
                    if (rp.resPoinType == EResPointType.Main && rp.resPoinStatus == EResPointStatus.Colorful && rp.level < PlayerData.Instance.DataReadOnly.MaxBuilingLevel)
                    {
                        resPointID = rp.id;
                        break;
                    }
                }
                if (resPointID > 0)
                {
                    this.Hide(true);

                    Globals.MUIManager.AddUI<UI_MainRes>(new UIManager.GUICallback<UI_MainRes>((UI_MainRes guiPage) =>
                    {
                        guiPage.ClickedBuildingInMain(resPointID, 1);
                    }));
                }
        }
        else
        {
            // Every other function type, such as 3, 5 to 8, 10 to 12 and 18, opens the mercenary
            // UI. It jumps to the page equal to the function type, with the mercenary id that
            // CanUse wrote, if any.
            this.Hide(true);
            Globals.MUIManager.AddUI<UI_Mercenary>(new UIManager.GUICallback<UI_Mercenary>((UI_Mercenary gui) =>
            {
                gui.JumpTo(open_ui_pageTo, open_ui_mercenaryID);
            }));
        }
    }

    /// <summary>
    /// Opens the amount dialog filled with the selected row's count, price, description, icon and
    /// LogicID. No sale request is sent from this method.
    /// </summary>
    private void SaleClick(GameObject sender)
    {
        Globals.MUIManager.AddUI<UI_AmountSet>(delegate(UI_AmountSet uipage)
        {
            uipage.ShowSaleInfo(0, this.spui.selected.count, 1, this.spui.selected.price, this.spui.selected.des, this.spui.selected.icon, this.spui.selected.id);
        });
    }

    /// <summary>
    /// Appends one ItemInfo per grouped item, so duplicates already folded by RefreshCurrent appear
    /// once with their count. A null group, meaning the type is absent from allItem, adds nothing.
    /// The config entry is looked up by TypeID, while the row id is the LogicID that the use and
    /// sale paths send.
    /// </summary>
    private void GetItemList(ref List<SPUI_Backpack.ItemInfo> list, Dictionary<int, ItemData> otherItems)
    {
        if (otherItems == null)
        {
            return;
        }
        foreach (ItemData itemdata in otherItems.Values)
        {
            SPUI_Backpack.ItemInfo info = new SPUI_Backpack.ItemInfo();

            info.name = itemdata.Name;
            info.icon = itemdata.Icon;
            info.count = itemdata.Count;
            info.id = itemdata.LogicID;
            info.des = itemdata.Desc;
            info.price = itemdata.Price;
            info.rank = this.itemConfig.GetConfigElementByID(itemdata.TypeID).Rank;
            // Any positive price makes the item sellable; a price of 0 or less disables selling.
            info.canSale = (itemdata.Price > 0) ? true : false;
            info._page = this.itemConfig.GetConfigElementByID(itemdata.TypeID).FuncType;
            info.canUse = CanUse(this.itemConfig.GetConfigElementByID(itemdata.TypeID).FuncType, this.itemConfig.GetConfigElementByID(itemdata.TypeID).Function, ref info._clickToMercenayID);
            list.Add(info);
        }
    }

    /// <summary>
    /// Decides from the config FuncType and its Function string whether the use button applies now.
    /// For most mercenary types it also writes the first matching mercenary into merId. Loops
    /// return on the first match in dictionary order, and types with no case return false. The
    /// Function string is parsed with int.Parse or byte.Parse, which throw on non-numeric text.
    /// </summary>
    private bool CanUse(int type, string function,ref int merId)
    {
        bool canUse = false;
        switch(type)
        {
            //建筑组件
            case 2:
                foreach(ResourcePoint resPoin in PlayerData.Instance.ResourcePointDic.Values)
                {
                    if(resPoin.resPoinType == EResPointType.Main && resPoin.resPoinStatus == EResPointStatus.Colorful && resPoin.level < PlayerData.Instance.DataReadOnly.MaxBuilingLevel)
                    {
                        return true;
                    }
                }
                break;
            // Function holds a mercenary id. The item is usable only while that mercenary is not
            // owned, and merId then becomes that id.
            case 3:
                int id = int.Parse(function);
                if(PlayerData.Instance.MercenaryDic.ContainsKey(id))
                {
                    return false;
                }
                merId = id;
                return true;
            // Function holds a map location byte, and the item is usable while that location's
            // piece count is below MaxMapPiece.
            case 4:
                //碎片
                byte locationID = byte.Parse(function);
                if(PlayerData.Instance.MapLocation[locationID] < PlayerData.Instance.DataReadOnly.MaxMapPiece)
                {
                    return true;
                }
                return false;
            // Needs a living mercenary (HP > 0) whose body type equals the parsed number and whose
            // BodyLv is below 5.
            case 5:
                //身体等级芯片
                int bodyType = int.Parse(function);
                foreach(MercenaryData mercenaryData in PlayerData.Instance.MercenaryDic.Values)
                {
                    if(mercenaryData.HP > 0 && (int)mercenaryData.BodyType == bodyType && mercenaryData.BodyLv < 5)
                    {
                        merId = mercenaryData.ID;
                        return true;
                    }
                }
                return false;

            // Needs at least one of the item keys 401 to 405 in ItemDic, then any living mercenary
            // with BodyLv below 5.
            case 11:
                bool hasCoin = false;
                for (int i = 401; i <= 405;i++ )
                {
                    if(PlayerData.Instance.ItemDic.ContainsKey(i))
                    {
                        hasCoin = true;
                    }
                }
                if(!hasCoin)
                {
                    return false;
                }
                foreach (MercenaryData mercenaryData in PlayerData.Instance.MercenaryDic.Values)
                {
                    if (mercenaryData.HP > 0 && mercenaryData.BodyLv < 5)
                    {
                        merId = mercenaryData.ID;
                        return true;
                    }
                }
                return false;
            // Matches on the mercenary's weapon type and on a weapon master level below that
            // type's maximum from WeaponMasterConfig.
            case 6:
                int weaponMasterType = int.Parse(function);
                foreach (MercenaryData mercenaryData in PlayerData.Instance.MercenaryDic.Values)
                {
                    if (mercenaryData.HP > 0 && (int)mercenaryData.weapon.WeaponType == weaponMasterType && mercenaryData.WeaponMasterLv < Globals.MDataTableManager.GetConfig<WeaponMasterConfig>().GetMaxWeaponMasterLv(weaponMasterType))
                    {
                        merId = mercenaryData.ID;
                        return true;
                    }
                }
                return false;
            // Picks the first living mercenary whose weapon level is below MaxWeaponLv, whatever
            // its weapon type.
            case 12:
                foreach (MercenaryData mercenaryData in PlayerData.Instance.MercenaryDic.Values)
                {
                    if (mercenaryData.HP > 0 && mercenaryData.weapon.Level < PlayerData.Instance.DataReadOnly.MaxWeaponLv)
                    {
                        merId = mercenaryData.ID;
                        return true;
                    }
                }
                return false;
            // Cases 7 and 18 both need a living mercenary with a max-level weapon of the parsed
            // type. Case 7 needs UsedWeapon to be empty and case 18 needs exactly one entry, so
            // one mercenary never satisfies both at once.
            case 7:
                int weaponApexType = int.Parse(function);
                foreach (MercenaryData mercenaryData in PlayerData.Instance.MercenaryDic.Values)
                {
                    if (mercenaryData.HP > 0 && (int)mercenaryData.weapon.WeaponType == weaponApexType && mercenaryData.weapon.Level == PlayerData.Instance.DataReadOnly.MaxWeaponLv && mercenaryData.UsedWeapon.Count == 0)
                    {
                        merId = mercenaryData.ID;
                        return true;
                    }
                }
                return false;
            case 18:
                int weaponType = int.Parse(function);
                foreach (MercenaryData mercenaryData in PlayerData.Instance.MercenaryDic.Values)
                {
                    if (mercenaryData.HP > 0 && (int)mercenaryData.weapon.WeaponType == weaponType && mercenaryData.weapon.Level==PlayerData.Instance.DataReadOnly.MaxWeaponLv && mercenaryData.UsedWeapon.Count == 1)
                    {
                        merId = mercenaryData.ID;
                        return true;
                    }
                }
                return false;
            // Needs a living mercenary whose head shot level is below MaxHeadShotLevel.
            case 8:
                foreach (MercenaryData mercenaryData in PlayerData.Instance.MercenaryDic.Values)
                {
                    if (mercenaryData.HP > 0 && mercenaryData.HeadShotLv < PlayerData.Instance.DataReadOnly.MaxHeadShotLevel)
                    {
                        merId = mercenaryData.ID;
                        return true;
                    }
                }
                return false;
            // This is the only case that looks for a mercenary with HP of 0 or less.
            case 10:
                foreach (MercenaryData mercenaryData in PlayerData.Instance.MercenaryDic.Values)
                {
                    if (mercenaryData.HP<= 0)
                    {
                        merId = mercenaryData.ID;
                        return true;
                    }
                }
                return false;
           
            // Type 1 is always usable, and ClickUse sends it straight to the server.
            case 1:
                return true;
            // Compares the level of plane index 1 with the helicopter table size minus one. For
            // example, a 6-entry table allows use while the level is below 5.
            case 19:
                if (PlayerData.Instance.AirportData.Planes[1].Level < Globals.MDataTableManager.GetConfig<ArmedHelicopterConfig>()._dictArmedHelicopterObject.Count - 1)
                {
                    return true;
                }
                return false;
        }
        return canUse;
    }

    /// <summary>
    /// Returns allItem's own dictionary for one type, not a copy, or null when RefreshCurrent found
    /// no item of that type.
    /// </summary>
    public Dictionary<int, ItemData> GetOneTypeItem(ItemData.EType itemType)
    {
        if (this.allItem.ContainsKey(itemType))
        {
            return this.allItem[itemType];
        }
        return null;
    }

    /// <summary>
    /// Both subscriptions are removed before returning to main, so FreshUI and GiftUse events no
    /// longer reach this instance.
    /// </summary>
    private void ClickClose(GameObject go)
    {
        this.subFreshUI.Unsubscribe();
        this.subUseGift.Unsubscribe();
        this.RetrunMain(go);
    }

    /// <summary>
    /// Remembers the row so TabClick can reselect it after a refresh, then lets SPUI_Backpack
    /// handle the selection.
    /// </summary>
    private void ClickItem(GameObject go)
    {
        this.temp = go;
        spui.ClickItem(go);
    }

    /// <summary>
    /// Coroutine that waits one second and then hides the tips.
    /// </summary>
    private IEnumerator hideMessage()
    {
        yield return new WaitForSeconds(1f);
        Globals.MUIManager.HideTips();
        yield break;
    }

    /// <summary>
    /// Builds one row per reward, taking id and count from the map and icon and rank from the
    /// config entry of the reward id. It then shows the rows with the opened item's name,
    /// description and icon.
    /// </summary>
    private void GiftUse(Dictionary<int, int> req, int usedItem)
    {
        List<SPUI_Backpack.ItemInfo> otherItemInfo = new List<SPUI_Backpack.ItemInfo>();
        ItemConfig.ItemObject data;
        foreach (KeyValuePair<int, int> kv in req)
        {
            data = this.itemConfig.GetConfigElementByID(kv.Key);
            SPUI_Backpack.ItemInfo itemInfo = new SPUI_Backpack.ItemInfo();
            itemInfo.id = kv.Key;
            itemInfo.count = kv.Value;
            itemInfo.icon = data.Icon;
            itemInfo.rank = data.Rank;
            otherItemInfo.Add(itemInfo);
        }
        data = Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(usedItem);
        this.spui.GiftUse(otherItemInfo, data.Name, data.Desc, data.Icon);
    }

    /// <summary>
    /// Marks the button, stores it as currentTab, then rebuilds only that tab's list from allItem.
    /// The All tab concatenates Other, Drug, HandBook, Clue and Parts in that order. Each tab
    /// clears and reuses its own list field before filling it.
    /// </summary>
    private void TabClick(GameObject sender)
    {
        this.spui.ClickButton(sender);
        this.currentTab = sender;
        List<GameObject> items = null;
        if (sender == this.spui.BT_All)
        {
            this.otherItems = this.GetOneTypeItem(ItemData.EType.Other);
            this.drugItems = this.GetOneTypeItem(ItemData.EType.Drug);
            this.handbookItems = this.GetOneTypeItem(ItemData.EType.HandBook);
            this.clueItems = this.GetOneTypeItem(ItemData.EType.Clue);
            this.partsItems = this.GetOneTypeItem(ItemData.EType.Parts);
            this.AllList.Clear();
            this.GetItemList(ref this.AllList, this.otherItems);
            this.GetItemList(ref this.AllList, this.drugItems);
            this.GetItemList(ref this.AllList, this.handbookItems);
            this.GetItemList(ref this.AllList, this.clueItems);
            this.GetItemList(ref this.AllList, this.partsItems);
            items = this.spui.SetItems(this.AllList);
        }
        else if (sender == this.spui.BT_Drug)
        {
            this.drugItems = this.GetOneTypeItem(ItemData.EType.Drug);
            this.DrugList.Clear();
            this.GetItemList(ref this.DrugList, this.drugItems);
            items = this.spui.SetItems(this.DrugList);
        }
        else if (sender == this.spui.BT_Clue)
        {
            this.clueItems = this.GetOneTypeItem(ItemData.EType.Clue);
            this.ClueList.Clear();
            this.GetItemList(ref this.ClueList, this.clueItems);
            items = this.spui.SetItems(this.ClueList);
        }
        else if (sender == this.spui.BT_Parts)
        {
            this.partsItems = this.GetOneTypeItem(ItemData.EType.Parts);
            this.PartsList.Clear();
            this.GetItemList(ref this.PartsList, this.partsItems);
            items = this.spui.SetItems(this.PartsList);
        }
        else if (sender == this.spui.BT_HandBook)
        {
            this.handbookItems = this.GetOneTypeItem(ItemData.EType.HandBook);
            this.HandBookList.Clear();
            this.GetItemList(ref this.HandBookList, this.handbookItems);
            items = this.spui.SetItems(this.HandBookList);
        }
        else if (sender == this.spui.BT_Other)
        {
            this.otherItems = this.GetOneTypeItem(ItemData.EType.Other);
            this.OtherList.Clear();
            this.GetItemList(ref this.OtherList, this.otherItems);
            items = this.spui.SetItems(this.OtherList);
        }
        // Click handlers are added to every row GameObject that SetItems returns.
        foreach (GameObject item in items)
        {
            UIEventListener.Get(item).onClick += new UIEventListener.VoidDelegate(this.ClickItem);
        }
        if (items.Count > 0)
        {
            // Keeps the previous selection when SPUI_Backpack still accepts it, otherwise selects
            // the first row.
            if (this.temp != null && this.spui.CanClickItem(this.temp))
            {
                this.ClickItem(this.temp);
            }
            else
            {
                this.ClickItem(items[0]);
            }
        }
        else
        {
            // With no rows, the use and sale buttons are turned off.
            this.spui.CanSale(false);
            this.spui.CanUse(false);
        }
    }

    private ISubscriber subFreshUI;

    private ISubscriber subUseGift;

    private SPUI_Backpack spui;

    private Dictionary<int, ItemData> otherItems;

    private Dictionary<int, ItemData> drugItems;

    private Dictionary<int, ItemData> handbookItems;

    private Dictionary<int, ItemData> clueItems;

    private Dictionary<int, ItemData> partsItems;

    /// <summary>
    /// Item id last used through ClickUse for type 1; UseGift reads it.
    /// </summary>
    private int currentUesID;

    /// <summary>
    /// Last clicked row, which TabClick tries to reselect.
    /// </summary>
    private GameObject temp;

    /// <summary>
    /// The tab that RefreshCurrent reapplies; InitializeUI sets it to All.
    /// </summary>
    private GameObject currentTab;

    /// <summary>
    /// Items grouped by type and then by LogicID; every RefreshCurrent rebuilds it.
    /// </summary>
    private Dictionary<ItemData.EType, Dictionary<int, ItemData>> allItem = new Dictionary<ItemData.EType, Dictionary<int, ItemData>>();

    private List<SPUI_Backpack.ItemInfo> AllList = new List<SPUI_Backpack.ItemInfo>();

    private List<SPUI_Backpack.ItemInfo> DrugList = new List<SPUI_Backpack.ItemInfo>();

    private List<SPUI_Backpack.ItemInfo> PartsList = new List<SPUI_Backpack.ItemInfo>();

    private List<SPUI_Backpack.ItemInfo> HandBookList = new List<SPUI_Backpack.ItemInfo>();

    private List<SPUI_Backpack.ItemInfo> ClueList = new List<SPUI_Backpack.ItemInfo>();

    private List<SPUI_Backpack.ItemInfo> OtherList = new List<SPUI_Backpack.ItemInfo>();

    /// <summary>
    /// Read once when the instance is constructed.
    /// </summary>
    private ItemConfig itemConfig = Globals.MDataTableManager.GetConfig<ItemConfig>();
}
