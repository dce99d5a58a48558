/*
 * Shows population, daily expenses and hunger. RefreshUI computes these from PlayerData and config
 * parameters, then passes them to SPUI_People and CivilianManager. It runs at start and again on
 * each People FreshUI event. The drive button opens an amount dialog limited to civilians not busy
 * at resource points. Closing drops the subscription.
 */
using UnityEngine;
using System;

public class UI_People : UI_Logic
{
    private ISubscriber subFreshHungryVal;
    private SPUI_People spui;
    private CivilianManager civManger;
    private int expensesEachDay = 0;

    /// <summary>
    /// Set in the field initializer, when the component is created.
    /// </summary>
    private PopulationConfig population = Globals.MDataTableManager.GetConfig<PopulationConfig> ();

    public override void InitializeUI ()
    {
        spui = gameObject.GetComponent<SPUI_People> ();
        civManger = transform.FindChild ("Anchor_Center/room").GetComponent<CivilianManager> ();

        UIEventListener.Get (spui.BT_Close).onClick += CloseClick;
        UIEventListener.Get (spui.BT_Drive).onClick += DrivePeple;

        RefreshUI ();

        subFreshHungryVal = EventManager.Subscribe (EventNames.People.FreshUI);
        subFreshHungryVal.Handler = RefreshUI;
        
        Globals.MGuidanceManager.BranchGuidance (Constants.eGuidanceChapter.PEOPLE, 0);
    }

    public void RefreshUI (object[] args = null)
    {
        int civilian = PlayerData.Instance.BasicData.People;
        int mersenary = PlayerData.Instance.MercenaryDic.Count;
        int expenseByOne = Globals.MDataTableManager.GetFuncParaInt (44);
        // 20 civilians plus 5 mercenaries at 3 each gives 75.
        int allExpenses = (civilian + mersenary) * expenseByOne;
        int food = PlayerData.Instance.BasicData.Food;
        float curHungry = PlayerData.Instance.BasicData.HungryVal;
        float maxHungry = population.MaxHunger;
        float hungryDegree = 0;
        // Degree is ((max - cur) / max) raised to parameter 46, and 0 when cur is at or above max.
        // Max 100, cur 50 and exponent 2 give 0.25; cur 0 gives exactly 1.
        if (maxHungry > curHungry)
        {
            hungryDegree = Mathf.Pow ((maxHungry - curHungry) / maxHungry, Globals.MDataTableManager.GetFuncPara (46));
        }
        
        // The two thresholds use the same formula with the Hunger of population entries 2 and 3.
        float level1 = Mathf.Pow ((population.MaxHunger - population.GetConfigElementByID (2).Hunger) / population.MaxHunger, Globals.MDataTableManager.GetFuncPara (46));
        float level2 = Mathf.Pow ((population.MaxHunger - population.GetConfigElementByID (3).Hunger) / population.MaxHunger, Globals.MDataTableManager.GetFuncPara (46));
        spui.SetBasicInfo (civilian, mersenary, allExpenses, food, hungryDegree, level1, level2, expenseByOne);
        CivilianShow (civilian - GetBusyPeopleNum (), hungryDegree, level1, level2);
        
        // Cached for the drive dialog, which runs outside RefreshUI.
        expensesEachDay = allExpenses;
    }
    
    private void DrivePeple (GameObject sender)
    {
        Globals.MSoundManager.PlaySound ("SoundWhistle");
        Globals.MUIManager.AddUI<UI_AmountSet> ((UI_AmountSet uipage) =>
        {
            int moneyCost = Globals.MDataTableManager.GetFuncParaInt(44);
            // The drive button's collider is turned off when the dialog opens, blocking repeat
            // clicks.
            spui.BT_Drive.GetComponent<BoxCollider> ().enabled = false;
            uipage.ShowDriveInfo (0, PlayerData.Instance.BasicData.People - GetBusyPeopleNum (), 1, moneyCost, expensesEachDay);
        });
    }

    private int GetBusyPeopleNum ()
    {
        int count = 0;
        foreach (ResourcePoint v in PlayerData.Instance.ResourcePointDic.Values)
        {
            // Only points in Colorful status count their assigned people as busy.
            if (v.resPoinStatus == EResPointStatus.Colorful)
            {
                count += v.peopleCount;
            }
        }

        return count;
    }

    public void BeDrive ()
    {
        civManger.DrivePeople ();
    }

    private void CivilianShow (int peopleCount, float hungryDegree, float vl1, float vl2)
    {
        int type = 0;

        // A degree of exactly 1 means hunger is at zero. Otherwise the thresholds are tested in
        // order, and a degree of 0 returns without refreshing the room.
        if (hungryDegree == 1) //hungry
            type = 1;
        else if (hungryDegree > vl1) //sad
            type = 2;
        else if (hungryDegree > vl2) //angle
            type = 3;
        else if (hungryDegree > 0) //happy
            type = 4;
        if (type == 0)
        {
            return;
        }
        civManger.FreshRoom (peopleCount, type);
    }

    private void CloseClick (GameObject sender)
    {
        subFreshHungryVal.Unsubscribe ();
        RetrunMain (sender);
    }
}
