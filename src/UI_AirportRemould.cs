/*
 * Drives the armed-helicopter refit screen. Setup reads the helicopter config, the ammo cost and
 * the refit material and refit counts, fills the per-level stat list and shows the selected plane.
 * The refit button sends an upgrade request only while material is held. The PlanRemould.Fresh
 * event then runs Upgrade, which plays the effect, raises the level, uses one material and
 * redraws. ComePage stores a flag that decides where closing goes.
 */
using UnityEngine;
using System;

public class UI_AirportRemould : UI_Logic
{
    private ISubscriber subPlanRemouldFresh;
    private SPUI_AirportRemould spui;
    private ArmedHelicopterConfig ArmedHelicopterCfg;
    private int curlevel;
    private int curOil;
    private int airPortOil;
    private int ammoConsume;
    private int planRemouldNum;
    private int planRemouldCount;
    /// <summary>
    /// 1-based index into AirportData.Planes; the arrow handlers wrap it between 1 and
    /// Planes.Count.
    /// </summary>
    private int curPlayIndex = 1;
    private int _flag;

    public override void InitializeUI()
    {
        subPlanRemouldFresh = EventManager.Subscribe(EventNames.PlanRemould.Fresh);
        subPlanRemouldFresh.Handler = Upgrade;

        //读武装直升机配置表
        ArmedHelicopterCfg = Globals.MDataTableManager.GetConfig<ArmedHelicopterConfig>();

        ammoConsume = Globals.MDataTableManager.GetFuncParaInt(1812);
        planRemouldNum = PlayerData.Instance.GetItemNum(PlayerData.Instance.DataReadOnly.PlanRemouldMaterial);
        planRemouldCount = PlayerData.Instance.DataReadOnly.PlanRemouldCount;

        spui = gameObject.GetComponent<SPUI_AirportRemould>();
        UIEventListener.Get(spui.BT_Remould).onClick += ClickRemould;
        UIEventListener.Get(spui.BT_Close).onClick += BTClose;
        UIEventListener.Get(spui.BT_Add).onClick += BTAdd;
        UIEventListener.Get(spui.BT_Left).onClick += BTLeft;
        UIEventListener.Get(spui.BT_Right).onClick += BTRight;

        int count = ArmedHelicopterCfg._dictArmedHelicopterObject.Count;
        // Reads the entry keyed count - 1, so the config's keys must include count - 1. With six
        // rows keyed 0 to 5, lastLevel is row 5's ID.
        spui.lastLevel = ArmedHelicopterCfg._dictArmedHelicopterObject[count - 1].ID;

        // Both arrows start hidden, so only plane 1 is reachable at first.
        spui.BT_Left.SetActive(false);
        spui.BT_Right.SetActive(false);
        SetPlanRemouldList();
        SetPlanInfo();

        Globals.MSoundManager.PlayBGM2("ThePlaneInterface");

        Globals.MGuidanceManager.BranchGuidance(26, 0);
    }

    public void ComePage(int flag)
    {
        _flag = flag;
    }

    public void SetPlanInfo() //UpdateUI  设置界面信息
    {
        curlevel = PlayerData.Instance.AirportData.Planes[curPlayIndex].Level;
        // The plane's stored oil cap is overwritten with the config value for its current level
        // before oil is split.
        PlayerData.Instance.AirportData.Planes[curPlayIndex].MaxOIl = ArmedHelicopterCfg.GetConfigElementByID(curlevel).MaxOil;

        // The plane takes the smaller of the total oil and its cap, and the airport holds the
        // rest. A total of 1500 with a cap of 1000 gives 1000 and 500; a total of 800 gives 800
        // and 0.
        if (PlayerData.Instance.BasicData.PlaneOil > PlayerData.Instance.AirportData.Planes[curPlayIndex].MaxOIl)
        {
            curOil = PlayerData.Instance.AirportData.Planes[curPlayIndex].MaxOIl;
        }
        else
        {
            curOil = PlayerData.Instance.BasicData.PlaneOil;
        }

        //机场油量
        airPortOil = PlayerData.Instance.BasicData.PlaneOil - curOil;

        //载入当前飞机数据
        if (curlevel <= ArmedHelicopterCfg._dictArmedHelicopterObject.Count - 1)
        {
            spui.SetPlanRemouldInfo(curlevel, curOil, airPortOil, ammoConsume, planRemouldNum, planRemouldCount);
        }
    }

    /// <summary>
    /// 改装升级
    /// </summary>
    void Upgrade(object[] agrs)
    {
        // At or beyond the last config level the event is ignored, so no level, material or effect
        // changes happen.
        if (curlevel >= ArmedHelicopterCfg._dictArmedHelicopterObject.Count - 1)
        {
            return;
        }
          Globals.MSoundManager.PlaySound("ToUpgradeThePlane");
        //播放特效
        spui.PlaneLevelUp();
        curlevel++;
        PlayerData.Instance.AirportData.Planes[1].Level++;
        PlayerData.Instance.UseItem(PlayerData.Instance.DataReadOnly.PlanRemouldMaterial, 1);
        // The count is re-read after UseItem so the redraw and the next ClickRemould check see the
        // reduced stock.
        planRemouldNum = PlayerData.Instance.GetItemNum(PlayerData.Instance.DataReadOnly.PlanRemouldMaterial);

        SetPlanInfo();
    }

    /// <summary>
    /// 设置列表
    /// </summary>
    private void SetPlanRemouldList()
    {
        // Clearing first keeps repeated calls from appending duplicate rows.
        spui.planRemouldList.Clear();
        if (ArmedHelicopterCfg._dictArmedHelicopterObject.Count <= 0)
        {
            return;
        }
        foreach (ArmedHelicopterConfig.ArmedHelicopterObject rowData in ArmedHelicopterCfg._dictArmedHelicopterObject.Values)
        {
            PlanRemouldInfo info;
            info = new PlanRemouldInfo();
            info.Level = rowData.ID;
            info.Atk = rowData.Atk;
            info.MaxOil = rowData.MaxOil;
            info.ReadyTime = rowData.ReadyTime;
            spui.planRemouldList.Add(info);
        }
    }

    /// <summary>
    /// 点击购买油量
    /// </summary>
    /// <param name="go"></param>
    private void BTAdd(GameObject go)
    {
        // The trade page is set up with flag 2 and FreshUI(5) in the callback run once AddUI has
        // it.
        Globals.MUIManager.AddUI<UI_Trade>(uipage =>
        {
            uipage.flag = 2;
            uipage.FreshUI(5);
        });
    }

    private void BTLeft(GameObject go)
    {
        Debug.Log("BTLeft");
        // Going left from 1 wraps to the last plane; with three planes, 1 becomes 3.
        if (curPlayIndex <= 1)
        {
            curPlayIndex = PlayerData.Instance.AirportData.Planes.Count;
        }
        else
        {
            curPlayIndex--;
        }

        // Redraws with the level, oil and counts cached by the last SetPlanInfo.
        spui.SetPlanRemouldInfo(curlevel, curOil, airPortOil, ammoConsume, planRemouldNum, planRemouldCount);
    }

    private void BTRight(GameObject go)
    {
        Debug.Log("BTRight");

        // Going right from the last plane wraps to 1; with three planes, 3 becomes 1.
        if (curPlayIndex >= PlayerData.Instance.AirportData.Planes.Count)
        {
            curPlayIndex = 1;
        }
        else
        {
            curPlayIndex++;
        }

        spui.SetPlanRemouldInfo(curlevel, curOil, airPortOil, ammoConsume, planRemouldNum, planRemouldCount);
    }

    /// <summary>
    /// 点击改装
    /// </summary>
    /// <param name="sender"></param>
    private void ClickRemould(GameObject sender)
    {
        // With no material, a message label is shown and no request is sent.
        if (planRemouldNum <= 0)
        {
            Globals.MUIManager.CreatMessageLabel(1002713);
            return;
        }
        NetSender.Instance.OnUpgradeFightPlane(curPlayIndex);
    }

    private void BTClose(GameObject go)
    {
        Globals.MSoundManager.StopBGM2();
        subPlanRemouldFresh.Unsubscribe();
        // A flag of 1, set through ComePage, closes this page and calls Hide(false) on the
        // backpack UI; any other value returns to the main screen.
        if(_flag == 1)
        {
            Close();
            Globals.MUIManager.GetUI<UI_Backpack>().Hide(false);
        }
        else
        {
            RetrunMain(go);
        }
    }
}
