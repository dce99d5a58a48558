/*
 * Shows the player's discount packs one at a time, with left/right paging and a buy button. The
 * packs are copied into allDiscount; index moves freely and is wrapped in ShowCurrentUI. Each
 * ShowUI restarts a per-second countdown that closes the window when time runs out. A successful
 * payment event also closes it. Buying goes through the server, the mobile IAP manager or the SDK,
 * depending on pirceId and platform.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UI_Discount : UI_Logic
{
    SPUI_Discount spui;
    /// <summary>
    /// Unbounded page counter; it may go negative and is only wrapped when read.
    /// </summary>
    int index;
    ISubscriber sbBuy;

    DiscountData currentDiscountData;
    List<DiscountData> allDiscount = new List<DiscountData>();

    Coroutine CoCountDown;

    public override void InitializeUI()
    {
        spui = gameObject.GetComponent<SPUI_Discount>();
        UIEventListener.Get(spui.BT_Close).onClick += CloseUI;
        UIEventListener.Get(spui.BT_Buy).onClick += OnBTBuyClick;

        CanMovePage();

        sbBuy = EventManager.Subscribe(EventNames.SDK.UWP_Pay_Over);
        sbBuy.Handler = OnPayOver;

        InitUI();
    }

    void CanMovePage()
    {
        // The arrows are only shown and wired when there are at least two discounts.
        bool canMove = PlayerData.Instance.AllDiscount.Count > 1;
        spui.BT_Left.SetActive(canMove);
        spui.BT_Right.SetActive(canMove);

        if (canMove)
        {
            UIEventListener.Get(spui.BT_Left).onClick += MovePage;
            UIEventListener.Get(spui.BT_Right).onClick += MovePage;
        }
    }

    void InitUI()
    {
        // Copies the dictionary values into a list so an integer index can address them.
        allDiscount.Clear();
        foreach (var discount in PlayerData.Instance.AllDiscount.Values)
        {
            allDiscount.Add(discount);
        }

        ShowCurrentUI();
    }

    void ShowCurrentUI()
    {
        // The double modulo keeps negative indexes in range: index -1 with 3 packs gives -1 % 3 =
        // -1, then +3 = 2, then 2 % 3 = 2. An empty list would throw DivideByZeroException.
        int showIndex = (index % allDiscount.Count + allDiscount.Count) % allDiscount.Count;
        currentDiscountData = allDiscount[showIndex];
        ShowUI(currentDiscountData);
    }

    void MovePage(GameObject sender)
    {
        if (sender == spui.BT_Left)
        {
            index--;
        }
        else
        {
            index++;
        }

        ShowCurrentUI();
    }

    void ShowUI(DiscountData data)
    {
        List<SPUI_Discount.UIItem> discountItems = new List<SPUI_Discount.UIItem>();
        // Exactly six item slots are read, so data.Items must hold at least six; slots with num 0
        // or below are skipped.
        for (int i = 0; i < 6; i++)
        {
            if (data.Items[i].num <= 0)
            {
                continue;
            }

            SPUI_Discount.UIItem item;
            item = new SPUI_Discount.UIItem();
            item.num = data.Items[i].num;
            // The id is mapped before the icon lookup, so the icon comes from the mapped id.
            item.id = Logic2TipID(data.Items[i].id);
            item.icon = Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(item.id).Icon;
            discountItems.Add(item);
        }

        List<GameObject> btns = spui.UISetItems(discountItems);
        foreach (var tempBTN in btns)
        {
            UIEventListener.Get(tempBTN).onPress += Globals.MUIManager.PressGameObj;
        }

        // The name and price are only set when the IAP manager has goods under this discount id.
        if (Globals.MIAPManager.AllGoods.ContainsKey(data.id))
        {
            PurchaserItem goods = Globals.MIAPManager.AllGoods[data.id];
            spui.UISetInfo(data.name, goods.PriceStr);
        }

        // Remaining seconds are the pack's start time minus seconds since game start: 3600 - 100
        // gives 3500.
        int restTime = data.StartRestTime - (int)Globals.MTimeManager.SinceGameStart();
        // The previous countdown is stopped so paging never leaves two timers writing the label.
        if (CoCountDown != null)
        {
            StopCoroutine(CoCountDown);
        }
        CoCountDown = StartCoroutine(CountDown(restTime));
    }

    /// <summary>
    /// Three specific ids map to other ids; any other id passes through unchanged.
    /// </summary>
    int Logic2TipID(int id) // 逻辑ID转换提示用的ID
    {
        if (id == 9912)
        {
            return 1;
        }
        else if (id == 9907)
        {
            return 4;
        }
        else if (id == 9902)
        {
            return 3;
        }
        return id;
    }

    void CloseUI(GameObject go)
    {
        sbBuy.Unsubscribe();
        RetrunMain(go);
    }

    void OnBTBuyClick(GameObject go)
    {
        // A pirceId of 0 orders straight from the server by discount id, with no store purchase.
        if (currentDiscountData.pirceId == 0)
        {
            NetSender.Instance.OnSendPayOrder(string.Empty, string.Empty, currentDiscountData.id);
            return;
        }

        // iOS and Android buy through the IAP manager by discount id; other platforms send pirceId
        // as a string to the SDK.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            Globals.MIAPManager.BuyGoods(currentDiscountData.id);
            return;
        }

        SDKSender.BuyItem(currentDiscountData.pirceId.ToString());
    }

    void OnPayOver(object[] args)
    {
        // args[0] must be a boxed byte; 0 closes the window, any other result only logs and leaves
        // it open.
        byte result = (byte)args[0];
        if (result == 0)
        {
            CloseUI(null);
        }
        else
        {
            Debug.LogError("Purchase error");
        }
        return;
    }

    IEnumerator CountDown(int restTime)
    {
        while (true)
        {
            // The time is shown, then decremented after each one-second wait. Starting at 1, it
            // shows 1 then 0, and closes on the next tick at -1.
            if (restTime < 0)
            {
                CloseUI(null);
                yield break;
            }
       
         	StringBuilder sb = new StringBuilder();
             HelpUtil.FormatTime(restTime,ref sb); 
             spui.LB_RemainTime.text = sb.ToString();
             yield return new WaitForSeconds(1);
             restTime--;
        }
    }
}
