/*
 * Shows a weapon reform view whose data callers pass in through WeaponInfos. A reform event closes
 * the page and, if UI_Mercenary is open, tells it the reform succeeded. Closing always removes the
 * event subscription before Close.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_ReformWeapon:UI_Logic
{
    SPUI_ReformWeapon spui;
    ISubscriber IReformWeapon;

    public override void InitializeUI()
    {
        spui = gameObject.GetComponent<SPUI_ReformWeapon>();
        UIEventListener.Get(spui.BT_Close).onClick += ClickClose;
        UIEventListener.Get(spui.BT_OK).onClick += ClickOK;
        IReformWeapon = EventManager.Subscribe(EventNames.Mercenary.WeaponRefrom);
        IReformWeapon.Handler = ReformSucceed;
    }

    public void WeaponInfos(List<SPUI_Mercenary.CompareWeapon> weapons,MercenaryOverview selected)
    {
        spui.SetReformInfo(weapons, selected);
    }

    private void ReformSucceed(object[] args)
    {
        // Closing first unsubscribes, so a later reform event does not reach this page.
        ClickClose(null);
        UI_Mercenary ui = Globals.MUIManager.GetUI<UI_Mercenary>();
        // GetUI can return null when the mercenary page is not open, and then only this page
        // closes.
        if (null != ui)
        {
            ui.ReformSucceed();
        }
    }

    void ClickClose(GameObject go)
    {
        IReformWeapon.Unsubscribe();
        Close();
    }

    void ClickOK(GameObject go)
    {
        Debug.Log("ClickOK");
    }
}
