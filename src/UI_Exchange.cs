/*
 * Redeem-code window: the typed code is checked locally, sent with GetExchage, and the answer
 * arrives through the Exchange event. Result 0 clears the input and, when rewards exist, opens
 * UI_Event as a reward list. Closing that list closes this window and the settings page. Results 1
 * and 2 show their messages.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_Exchange : UI_Logic
{
    SPUI_Exchange spui;
    ISubscriber sb_FreshSign;

    public override void InitializeUI()
    {
        spui = gameObject.GetComponent<SPUI_Exchange>();

        UIEventListener.Get(spui.BT_Close).onClick += OnClickBTClose;
        UIEventListener.Get(spui.BT_Sure).onClick += OnClickBTSure;

        sb_FreshSign = EventManager.Subscribe(EventNames.Other.Exchange);
        sb_FreshSign.Handler = OnGetGift;

        spui.Input.value = string.Empty;
    }

    void OnClickBTSure(GameObject sender)
    {
        var str = spui.Input.value;

        // Empty input shows 1004804; fewer than 5 chars, like "abcd", shows 1004805, the same
        // message as server result 2.
        if (string.IsNullOrEmpty(str))
        {
            Globals.MUIManager.CreatMessageLabel(1004804);
            return;
        }

        if (str.Length < 5)
        {
            Globals.MUIManager.CreatMessageLabel(1004805);
            return;
        }
        NetSender.Instance.GetExchage(str);
    }

    public void OnGetGift(object[] args = null)
    {
        if (args != null)
        {
            byte result = (byte)args[0];
            if (result == 0)// success
            {
                // Keys are item ids and values counts, as ShowItemsElsewhere reads them; an empty
                // dictionary only clears the input.
                Dictionary<int, int> dic = (Dictionary<int, int>)args[1];
                if(dic.Count > 0)
                {
                    Globals.MUIManager.AddUI<UI_Event>(delegate(UI_Event page)
                    {
                        // BackToMain runs when the reward list's close button is clicked.
                        page.ShowItemsElsewhere(dic,BackToMain);
                    });
                }
                spui.Input.value = string.Empty;
            }
            else if (result == 1) // Had exchaged
            {
                Globals.MUIManager.CreatMessageLabel(1004806);
            }
            else if (result == 2) // Error Code
            {
                Globals.MUIManager.CreatMessageLabel(1004805);
            }
        }
    }

    /// <summary>
    /// Closes this window, then the settings page if it is open.
    /// </summary>
    void BackToMain(GameObject obj)
    {
        OnClickBTClose(null);
        UI_Setting setting = Globals.MUIManager.GetUI<UI_Setting>();
        if(setting != null)
        {
            setting.ClickClose(null);
        }
    }

    void OnClickBTClose(GameObject sender)
    {
        // Unsubscribes before closing so later Exchange events do not reach this closed window.
        sb_FreshSign.Unsubscribe();
        Close();
    }
}
