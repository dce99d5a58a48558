/*
 * Shows the oil well dig panel from PlayerData's OilWellData. Show refreshes the basic figures,
 * the dig timer with its sound, and the depth list. It runs at start and again on each Fresh
 * event. The buttons open confirmation or amount dialogs whose choices send requests through
 * NetSender. A GiveUp event closes the panel, and closing stops the dig sound and drops all three
 * subscriptions.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UI_OilWell : UI_Logic
{

    private SPUI_OilWell spui;
    private ISubscriber sbFresh;
    private ISubscriber sbGiveUp;
    private ISubscriber sbShowTips;
    private readonly int EarthCenter = 6300000;
    /// <summary>
    /// Set in the field initializer, when the component is created, before InitializeUI runs.
    /// </summary>
    private WellData oilWellData = PlayerData.Instance.OilWellData;

    public override void InitializeUI ()
    {
        spui = GetComponent<SPUI_OilWell> ();
        // spui must be assigned before Show, which writes into it.
        Show ();
        UIEventListener.Get (spui.BT_GiveUp).onClick += OnClickGiveUp;
        UIEventListener.Get (spui.BT_GiveUp2).onClick += OnClickGiveUp;
        UIEventListener.Get (spui.BT_Done).onClick += OnClickDone;
        UIEventListener.Get (spui.BT_Close).onClick += Close;
        UIEventListener.Get (spui.BT_Mine).onClick += WantToMine;

        sbFresh = EventManager.Subscribe (EventNames.OilWell.Fresh);
        sbFresh.Handler = Show;
        sbGiveUp = EventManager.Subscribe (EventNames.OilWell.GiveUp);
        sbGiveUp.Handler = OnGiveUp;
        sbShowTips = EventManager.Subscribe (EventNames.OilWell.ShowTip);
        sbShowTips.Handler = DigTips;

        // Called once at start so a message that is already pending appears right away.
        DigTips ();
        
        Globals.MGuidanceManager.BranchGuidance (Constants.eGuidanceChapter.OIL_WELL, 0);
    }

    private void OnGiveUp (object[] agrs)
    {
        Close (null);
    }

    private void Close (GameObject go)
    {
        Globals.MSoundManager.StopBGM2 ();
        Unsub ();
        RetrunMain (go);
    }

    private void Unsub ()
    {
        sbShowTips.Unsubscribe ();
        sbFresh.Unsubscribe ();
        sbGiveUp.Unsubscribe ();
    }

    public void DigTips (object[] args = null)
    {
        // Message 1 or 2 picks a text word; other positive values show an empty string. The value
        // is reset to 0 before the box opens, so each message shows once, and confirming it sends
        // OnOilWellTips.
        if (PlayerData.Instance.OilWellData.message > 0)
        {
            string str = string.Empty;
            if (PlayerData.Instance.OilWellData.message == 1)
            {
                str = Language.Instance.GetWord (1001016);
            }
            if (PlayerData.Instance.OilWellData.message == 2)
            {
                str = Language.Instance.GetWord (1001017);
            }
            PlayerData.Instance.OilWellData.message = 0;
            UIEventListener.Get (Globals.MUIManager.CreatOneBtMessageBox (str)).onClick += OKTip;
        }
    }

    private void WantToMine (GameObject go)
    {
        // Checks run in this order: too little food offers the trade page with flag 3, reaching
        // EarthCenter shows a label, and otherwise the amount dialog opens.
        if (Globals.MDataTableManager.GetFuncParaInt (61) > PlayerData.Instance.BasicData.Food)
        {
            string str = Language.Instance.GetWord (1001027);
            Globals.MUIManager.CreatMBSuerDo ((GameObject sender) =>
            {
                Globals.MUIManager.AddUI<UI_Trade> ((UI_Trade uipage) =>
                {
                    uipage.flag = 3;
                    uipage.FreshUI(3);
                });
            }, str);
        } else if (PlayerData.Instance.OilWellData.CurrentDepth >= EarthCenter)
        {
            Globals.MUIManager.CreatMessageLabel (1001024);
        } else
        {
            Globals.MUIManager.AddUI<UI_AmountSet> ((UI_AmountSet uipage) =>
            {
                int max = 100;
                // Integer division: 950 food at 250 per unit allows 3.
                int vl = PlayerData.Instance.BasicData.Food / Globals.MDataTableManager.GetFuncParaInt(61);
                uipage.ShowDigInfo (0, vl, 1, PlayerData.Instance.BasicData.Food, Globals.MDataTableManager.GetFuncParaInt(61), Globals.MDataTableManager.GetFuncParaInt(62), max);
            });
        }
        
    }

    private void OKTip (GameObject go)
    {
        NetSender.Instance.OnOilWellTips ();
    }

    public void FreshBasicInfo ()
    {
        spui.BisicData (oilWellData.FoodCost, 
                                                        oilWellData.OilGet, 
                                                        oilWellData.CurrentDepth, 
                                                        oilWellData.TimeCost,
                                                        PlayerData.Instance.BasicData.Food,
                                                        Globals.MDataTableManager.GetFuncParaInt(61),
                                                        Globals.MDataTableManager.GetFuncParaInt(62),
                                                        Globals.MDataTableManager.GetFuncParaInt(86));
    }

    private void SetDigStatus ()
    {
        FreshBasicInfo ();
        int passtime = Globals.MTimeManager.PassTime (oilWellData.StartDigTime);
        // The well counts as idle when no dig started or the elapsed time has passed KeepDigTime;
        // only an active dig gets the timer and the looping sound.
        if (oilWellData.StartDigTime == 0 || passtime > oilWellData.KeepDigTime)
        {
            spui.MineState (0, 0);
            Globals.MSoundManager.StopBGM2 ();
        } else
        {
            spui.MineState (Globals.MTimeManager.PassTime (oilWellData.StartDigTime), oilWellData.KeepDigTime);
            Globals.MSoundManager.PlayBGM2 ("SoundDig");
        }
    }

    //show dig depth and timecost
    private void Show (object[] args = null)
    {
        SetDigStatus ();

        // Keyed by depth, so each depth appears once. For a node deeper than 100, an empty entry
        // is added at depth-100 unless that key is already there. Nodes at 100 and 300 give
        // entries 100, 200 (amount 0) and 300. A real node visited later at 200 overwrites the
        // empty entry.
        Dictionary<int, SPUI_OilWell.OilItem> items = new Dictionary<int, SPUI_OilWell.OilItem> ();
        foreach (WellData.WellNode node in oilWellData.well)
        {
            if (node.depth - 100 > 0)
            {
                if (items.ContainsKey (node.depth - 100))
                {
                    items [node.depth] = UIItem (node);
                } else
                {
                    SPUI_OilWell.OilItem item = new SPUI_OilWell.OilItem ();
                    item.depth = node.depth - 100;
                    item.amounts = 0;
                    items [item.depth] = item;

                    items [node.depth] = UIItem (node);
                }
            } else
            {
                items [node.depth] = UIItem (node);
            }
        }
        //to avoid half-way interruption
        if ((oilWellData.CurrentDepth > 0 && oilWellData.well.Count == 0) || (oilWellData.well.Count > 0 && oilWellData.well [oilWellData.well.Count - 1].depth != oilWellData.CurrentDepth))
        {
            SPUI_OilWell.OilItem item = new SPUI_OilWell.OilItem ();
            item.depth = oilWellData.CurrentDepth;
            item.amounts = 0;
            items [item.depth] = item;
        }
        
        spui.FreshItems (items);
    }

    private SPUI_OilWell.OilItem UIItem (WellData.WellNode node)
    {
        SPUI_OilWell.OilItem item = new SPUI_OilWell.OilItem ();
        item.depth = node.depth;
        item.amounts = node.amounts;
        return item;
    }

    //whatever fetch oil,give time oil give up button must at the same place
    private void OnClickDone (GameObject go)
    {
        // The oil cost is derived from the remaining dig seconds with parameters 109 and 110. It
        // is refused when it exceeds the player's Oil; otherwise the same cost is formatted into
        // the confirmation text.
        float f = Globals.MDataTableManager.GetFuncPara (109);
        int i = Globals.MDataTableManager.GetFuncParaInt (110);
        int cd = oilWellData.KeepDigTime - Globals.MTimeManager.PassTime (oilWellData.StartDigTime);
        if (HelpUtil.CD2Oil (cd, f, i) > PlayerData.Instance.BasicData.Oil)
        {
            Globals.MUIManager.CreatMessageLabel (1001025);
        } else
        {
            Globals.MUIManager.CreatMBSuerDo ((GameObject sender) =>
            {
                NetSender.Instance.OnCompleteOilWell ();
            }, string.Format (Language.Instance.GetWord (1001022), HelpUtil.CD2Oil (cd, f, i)));
        }
    }

    /// <summary>
    /// Only sends the request; the panel closes when the GiveUp event reaches OnGiveUp.
    /// </summary>
    private void OnClickGiveUp (GameObject go)
    {
        Globals.MUIManager.CreatMBSuerDo ((GameObject sender) =>
        {
            NetSender.Instance.OnGiveUpOilWell ();
        }, Language.Instance.GetWord (1001014));
    }
}
