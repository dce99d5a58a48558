/*
 * Lists purchasable packs in a fixed grid. FreshUI filters the purchase config by its switch, by
 * the store's known goods and by how often the player has bought each pack, then keeps the
 * highest-priority pack for each grid position. Grid child i shows the pack chosen for position
 * i+1, or an empty slot. Clicks send the pack id to the in-app purchase manager on iPhone or
 * Android and to the SDK sender elsewhere. A purchase event refreshes the grid; closing
 * unsubscribes both events and then either updates and unpauses UI_Fight or returns to main, as
 * flag decides.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UI_Purchase : UI_Logic
{
    private ISubscriber sb_freshPurchase;
    private ISubscriber sb_payOver;
    /// <summary>
    /// Read on close: 1 closes and updates UI_Fight, any other value calls RetrunMain.
    /// </summary>
    public int flag;
    public override void InitializeUI()
    {
        UIEventListener.Get(transform.FindChild("Anchor_Center/BT_Close").gameObject).onClick += CloseUI;
        sb_freshPurchase = EventManager.Subscribe(EventNames.Other.Purchse);
        sb_freshPurchase.Handler = OnTradeOK;
        sb_payOver = EventManager.Subscribe(EventNames.SDK.UWP_Pay_Over);
        sb_payOver.Handler = OnPayOver;
        RegiestClick();
        FreshUI();
    }

    /// <summary>
    /// 注册每个物品的点击事件
    /// </summary>
    private void RegiestClick()
    {
        var tf = transform.FindChild("Anchor_Center/GD");
        for (int i = 0; i < tf.childCount; i++)
        {
            UIEventListener.Get(tf.GetChild(i).gameObject).onClick += ClickTrade;
        }
    }
    /// <summary>
    /// 刷新界面
    /// </summary>
    private void FreshUI()
    {
        //构造当前显示的ID字典
        Dictionary<int, int> showid = new Dictionary<int, int>();
        Dictionary<int, int> buyedTime = PlayerData.Instance.PurchaseItemBuyTime;
        var purchaseT = Globals.MDataTableManager.GetConfig<PurchaseConfig>()._dictPurchaseObject;
        foreach (var p in purchaseT.Values)
        {
            // A Switch below 1 hides the pack.
            if (p.Switch < 1)
                continue;

            if (!Globals.MIAPManager.AllGoods.ContainsKey(p.ID))
                continue;
            // A pack bought Limit times or more is dropped; one never bought is kept.
            if (buyedTime.ContainsKey(p.ID) && buyedTime[p.ID] >= p.Limit)
                continue;

            // For two packs at the same Pos, say A with priority 2 and B with priority 5, B
            // replaces A; on equal priority the first one seen stays, since the test is a strict
            // less-than.
            if (showid.ContainsKey(p.Pos))
            {
                if (purchaseT[showid[p.Pos]].Priority < p.Priority)
                    showid[p.Pos] = p.ID;
            }
            else
                showid[p.Pos] = p.ID;

        }
        //刷新显示ID对应的界面
        var tf = transform.FindChild("Anchor_Center/GD");
        for (int i = 0; i < tf.childCount; i++)
        {
            bool specialVal = false;
            // Grid children are counted from 0 and Pos from 1, so child 0 shows position 1.
            if (showid.ContainsKey(i + 1))
            {
                var p = purchaseT[showid[i + 1]];
                var money = Globals.MIAPManager.AllGoods[p.ID].PriceStr;
                // The pack is marked special when its configured original price is above the
                // store's current price.
                specialVal = p.OriPrice > (float)Globals.MIAPManager.AllGoods[p.ID].Price;
                tf.GetChild(i).GetComponent<SPUI_PurchaseItem>().SetInfo(p.ID, p.Oil, money, specialVal, p.Icon,(p.Limit==1));
            }
            else
            {
                // Empty slots get ID 0, which ClickTrade ignores.
                tf.GetChild(i).GetComponent<SPUI_PurchaseItem>().SetInfo(0, 0, "0", false,string.Empty,true);
            }
        }
    }
    /// <summary>
    /// 点击物品
    /// </summary>
    /// <param name="go"></param>
    private void ClickTrade(GameObject go)
    {
        int id = go.GetComponent<SPUI_PurchaseItem>().ID;
        if (id > 0)
        {
            Debug.Log("buy" + id);
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
                Globals.MIAPManager.BuyGoods(id);
            else
                SDKSender.BuyItem(id.ToString());
        }
    }
    /// <summary>
    /// 当交易完成的时候
    /// </summary>
    /// <param name="args"></param>
    private void OnPayOver(object[] args)
    {
        if ((byte)args[0] == 0)
        {
        }
        else
            Debug.LogError("Purchase error");
    }
    /// <summary>
    /// 交易成功后刷新界面
    /// </summary>
    /// <param name="args"></param>
    private void OnTradeOK(object[] args)
    {
        FreshUI();
    }

    private void CloseUI(GameObject obj)
    {
        // Both subscriptions are removed before leaving so their handlers no longer run for this
        // page.
        sb_freshPurchase.Unsubscribe();
        sb_payOver.Unsubscribe();
        if (flag == 1)
        {
            Close();
            Globals.MUIManager.GetUI<UI_Fight>().UpdateResInfo();

            //恢复战斗时间流逝速度为1
            Globals.MUIManager.GetUI<UI_Fight>().PasueGame(false);
        }
        else
            RetrunMain(null);
    }
}
