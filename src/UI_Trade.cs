/*
 * Shows a dialog that spends oil on another resource at a per-unit yield. FreshUI clears the input
 * and starts DA. DA reads the item and a per-type parameter, then recomputes the yield (partites)
 * whenever the in-game day count changes, polling every two seconds. ClickTrade checks the amount
 * against oil, builds a confirmation from partites and sends a server trade type. A Trade event or
 * the close button unsubscribes and closes according to flag.
 */
using System.Collections;



using System.Collections.Generic;



using UnityEngine;



public class UI_Trade : UI_Logic

{

    SPUI_Trade spui;



    ISubscriber sb_freshTrade;



    /// <summary>
    /// Chooses the close behaviour: 0 returns to main, 1 resumes UI_Fight, 2 refreshes
    /// UI_AirportRemould, and any other value just closes.
    /// </summary>
    public byte flag;



    byte TradeType;

    int partites;



    public UI_Trade()

	{

	}



	public override void InitializeUI()

	{

        spui = GetComponent<SPUI_Trade>();

        UIEventListener.Get(spui.BT_Close).onClick += CloseUI;

        UIEventListener.Get(spui.BT_Trade).onClick += ClickTrade;



        sb_freshTrade = EventManager.Subscribe(EventNames.Other.Trade);

        sb_freshTrade.Handler = OnTradeOK;

        SetDefultBt();

	}



    public void FreshUI(byte type)

    {

        Reset();

        SetTradeType(type);

    }



    void SetDefultBt()

    {

        string str1 = Globals.MDataTableManager.GetFuncParaString(1601);

        spui.SetDefult(str1);

    }



    void SetTradeType(byte type)

    {

        StartCoroutine(DA(type));

    }



    IEnumerator DA(byte type)

    {

        TradeType = type;



        ItemConfig.ItemObject item = Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(type);

        float parm = 0;



        // Types other than 1, 3, 4 and 5 leave parm at 0, so the yield becomes 0.
        switch (type)

        {

            case 1:



                parm = Globals.MDataTableManager.GetFuncPara(1604);

                break;



            case 3:



                parm = Globals.MDataTableManager.GetFuncPara(1602);

                break;



            case 4:



                parm = Globals.MDataTableManager.GetFuncPara(1603);

                break;



            case 5:



                parm = Globals.MDataTableManager.GetFuncPara(1605);

                break;



        }



        int pass = Globals.MTimeManager.PassTime(PlayerData.Instance.BasicData.StartGameDate);

        // Starting at -1 lets the first pass skip the wait and compute at once, since the day
        // index is at least 0 for a non-negative elapsed time.
        int temp = -1;



        while (true)

        {

            // Checks every two seconds until the elapsed whole-day count differs from the last one
            // computed.
            while ((pass / GameDefine.Day2Second) == temp)

            {

                yield return new WaitForSeconds(2);



                pass = Globals.MTimeManager.PassTime(PlayerData.Instance.BasicData.StartGameDate);

            }



            temp = pass / GameDefine.Day2Second;



            if (type == 1)

            {

                double tradeRate = 1;



                // Keeps the TradeRate of the last entry whose Day is not after the current day,
                // stopping at the first later one, so entries must enumerate in ascending Day
                // order. Example: days 0 and 3 with rates 1 and 1.25, day 4, parm 10: 12.5 rounds
                // up to 13.
                foreach (CashTradeConfig.CashTradeObject data in Globals.MDataTableManager.GetConfig<CashTradeConfig>()._dictCashTradeObject.Values)

                {

                    if (data.Day > temp)

                    {

                        break;

                    }



                    tradeRate = data.TradeRate;

                }



                partites = Mathf.CeilToInt((float)(parm * tradeRate));

            }

            else

            {

                partites = Mathf.CeilToInt(parm);

            }



            spui.SetInfo(item.Icon, partites, PlayerData.Instance.BasicData.Oil);

            // Yields one frame, then the loop waits for the next day change.
            yield return null;

        }

    }



    void ClickTrade(GameObject go)

    {

        int num1;

        // Non-numeric input or amounts below 1 are ignored without a message.
        if (!int.TryParse(spui.Input.value, out num1) || num1 < 1)

        {

            return;

        }



        if (PlayerData.Instance.BasicData.Oil < num1)

        {

            Globals.MUIManager.CreatMessageLabel("Oil");

            return;

        }



        string info = string.Empty;

        byte type = 0;



        // Maps dialog type to server type: 1→3, 3→1, 4→2, 5→4. Other types leave the text empty
        // and the type 0. Example: 5 oil at partites 13 shows 65.
        switch (TradeType)

        {

            case 1:

                info = string.Format(Language.Instance.GetWord(1002206), num1, num1 * partites);

                type = 3;

                break;

            case 3:

                info = string.Format(Language.Instance.GetWord(1002204), num1, num1 * partites);

                type = 1;

                break;

            case 4:

                info = string.Format(Language.Instance.GetWord(1002205), num1, num1 * partites);

                type = 2;

                break;

            case 5:

                info = string.Format(Language.Instance.GetWord(1002207), num1, num1 * partites);

                type = 4;

                break;

        }



        // The trade is sent only on confirmation, using the amount and type captured here.
        Globals.MUIManager.CreatMBSuerDo((GameObject sender) =>

        {

            Debug.Log("trade amount=" + num1);

            NetSender.Instance.OnTrade(type, num1);

        }, info);

    }



    void Reset()

    {

        spui.ResetInput(null);

    }



    void OnTradeOK(object[] args)

    {

        Reset();

        CloseUI(null);

    }



    void CloseUI(GameObject obj)

    {

        // Unsubscribes on every close path, including the one reached through OnTradeOK.
        sb_freshTrade.Unsubscribe();



        if (flag == 1)

        {

            // The page is closed first, then the fight UI refreshes its resources and unpauses.
            Close();

            Globals.MUIManager.GetUI<UI_Fight>().UpdateResInfo();

            Globals.MUIManager.GetUI<UI_Fight>().PasueGame(false);

        }

        else if (flag == 0)

        {

            RetrunMain(null);

        }

        else if (flag == 2)

        {

            Globals.MUIManager.GetUI<UI_AirportRemould>().SetPlanInfo();

            Close();

        }

        else

        {

            Close();

        }

    }

}
