/*
 * Builds a store list from the item config table, keeping items that have a price or are of type 4
 * or 5, then hands the list to the view component and hooks a click on each row it returns.
 * Clicking a row stores its id, parsed from the row's object name, and shows that item's name and
 * price. The buy button then sends that stored id with a count of 1. The id field is the only link
 * between ClickItem and ClickBuy, so a buy sends whichever item was clicked last.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_PrivateStore : UI_Logic
{
    private SPUI_PrivateStore spui;
    private Dictionary<int, ItemConfig.ItemObject> allItems;
    private List<SPUI_PrivateStore.ItemInfo> list = new List<SPUI_PrivateStore.ItemInfo>();
    /// <summary>
    /// Id of the item last clicked; it stays 0 until a row is clicked.
    /// </summary>
    private int id = 0;
    private TweenPosition m_Twd;

    public override void InitializeUI()
    {
        spui = gameObject.GetComponent<SPUI_PrivateStore>();
        allItems = Globals.MDataTableManager.GetConfig<ItemConfig>()._dictItemObject;
        UIEventListener.Get(spui.BT_Close).onClick += (g) => { Close(); };
        UIEventListener.Get(spui.BT_Buy).onClick += ClickBuy;
        SetAllItem();
    }

    #region 设置数据

    /// <summary>
    /// 设置商店所有物品
    /// </summary>
    public void SetAllItem()
    {
        foreach (ItemConfig.ItemObject item in allItems.Values)
        {
            // An item qualifies when its price is above zero or its type is 4 or 5, so a
            // zero-price item of type 4 is still listed.
            if (item.Price > 0 || item.Type == 4 || item.Type == 5)
            {
                SPUI_PrivateStore.ItemInfo info = new SPUI_PrivateStore.ItemInfo();
                info.id = item.Id;
                info.name = item.Name;
                info.price = item.Price;
                info.des = item.Desc;
                info.icon = item.Icon;
                info.type = item.Type;
                list.Add(info);
            }
        }
        // ClickItem parses each returned row's object name as an int, so every row named here must
        // carry its item id as its name.
        List<GameObject> topList = spui.SetGoods(list);
        foreach (var item in topList)
        {
            UIEventListener.Get(item).onClick += ClickItem;
        }
    }
    #endregion
    /// <summary>
    /// 点击购买
    /// </summary>
    /// <param name="sender"></param>
    private void ClickBuy(GameObject sender)
    {
        // buy item with id, 1 normal item has only 1 count.
        NetSender.Instance.OnBuyItem(id, 1);
    }

    /// <summary>
    /// 点击物品，展示物品详情
    /// </summary>
    /// <param name="go"></param>
    private void ClickItem(GameObject go)
    {
        // Int32.Parse throws FormatException if the clicked object's name is not an integer.
        id = Int32.Parse(go.name);
        // The whole list is scanned; if two entries share the id, the later one's name and price
        // end up on the labels.
        foreach (var item in list)
        {
            if (id == item.id)
            {
                spui.LB_Name.text = item.name;
                spui.LB_Val.text = item.price.ToString();
            }
        }
        spui.ClickItemSpriteBg(go);
    }


    //控制头像闪动的效果
    IEnumerator EventJitter(List<GameObject> bts)
    {
        // Loops forever, each round picking a random row, playing its SP_Icon tween forward after
        // a 2 second delay, waiting 3 seconds, then reversing it; bts must be non-empty or the
        // index lookup throws.
        while (true)
        {
            //随机闪动的头像
            int index = UnityEngine.Random.Range(0, bts.Count);
            Transform tran = bts[index].transform.FindChild("SP_Icon");
            m_Twd = tran.GetComponent<TweenPosition>();
            m_Twd.ResetToBeginning();
            m_Twd.delay = 2f;
            m_Twd.PlayForward();
            yield return new WaitForSeconds(3f);

            m_Twd.PlayReverse();
            yield return 0;
        }

    }

}
