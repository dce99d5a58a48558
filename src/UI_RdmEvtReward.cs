/*
 * Fills the view's event reward table with ten entries whose id, name and oil amount all come from
 * the loop index, then shows the table and the summed oil. With amounts 0 to 9 the total is 45.
 */
using UnityEngine;

public class UI_RdmEvtReward : UI_Logic
{
    SPUI_RdmEvtReward spui;
    private int totalCount = 0;

    public override void InitializeUI()
    {
        spui = gameObject.GetComponent<SPUI_RdmEvtReward>();
        UIEventListener.Get(spui.BT_Close).onClick += OnClickBtClose;

        SetEventName();
    }

    void SetEventName()
    {
        // Clearing first lets ids 0 to 9 be added again.
        spui.eventRwdInfo.Clear();
        for (int i = 0; i < 10; i++)
        {
            SPUI_RdmEvtReward.EventInfo info = new SPUI_RdmEvtReward.EventInfo();
            info.id = i;
            info.name = i.ToString();
            info.oilAmount = i;
            spui.eventRwdInfo.Add(i, info);
            totalCount += info.oilAmount;
        }
        spui.SetEvtRwdInfo();
        spui.SetOilCount(totalCount);
    }

    /// <summary>
    /// 点击关闭
    /// </summary>
    /// <param name="go"></param>
    private void OnClickBtClose(GameObject go)
    {
        Close();
    }
}
