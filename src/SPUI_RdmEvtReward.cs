/*
 * Lists event rewards: the caller fills the public eventRwdInfo dictionary, then SetEvtRwdInfo
 * clones the Item template per entry showing its name and oil amount. SetOilCount sets the total
 * label separately.
 */
using UnityEngine;
using System.Collections.Generic;
public class SPUI_RdmEvtReward : SPUI_Panel
{
    #region 公共变量
    public UILabel LB_Title;
    public UILabel LB_Count;

    public GameObject BT_Close { get; private set; }

    private GameObject FR_Center;
    #endregion

    #region 私有变量

    private UIGrid MGrid;
    public Dictionary<int, EventInfo> eventRwdInfo = new Dictionary<int, EventInfo>();
    #endregion

    #region UI初始化相关
    protected override void InitializeSPUI()
    {
        BT_Close = GetbyPath("Anchor_Center/BT_Close");
        LB_Title = GetbyPath("Anchor_Center/LB_Title").GetComponent<UILabel>();
        LB_Count = GetbyPath("Anchor_Center/DownInfo/LB_Count").GetComponent<UILabel>();
        FR_Center = GetbyPath("Anchor_Center/FR_Center/SV_Evt/GD");
        MGrid = FR_Center.GetComponent<UIGrid>();
    }

    /// <summary>
    /// Rows follow the dictionary's enumeration order, not id order, and each call rebuilds from
    /// the template after DeleteBrothers.
    /// </summary>
    public void SetEvtRwdInfo()
    {
        var itemRank = GetbyPath("Anchor_Center/FR_Center/SV_Evt/GD/Item");
        DeleteBrothers(itemRank);
        foreach (EventInfo evtInfo in eventRwdInfo.Values)
        {
            GameObject go = null;
            go = GameObject.Instantiate(itemRank);
            go.transform.parent = itemRank.transform.parent;
            NormalizeTransform(go);

            SetLabelText(GetbyPath("LB_Name", go), evtInfo.name);
            SetLabelText(GetbyPath("LB_Count", go), evtInfo.oilAmount);

            // Background alternates by id parity rather than row position, so ids 1, 2 and 4 show
            // SPbg2, SPbg1, SPbg1.
            if (evtInfo.id % 2 == 0)
            {
                GetbyPath("SPbg1", go).SetActive(true);
                GetbyPath("SPbg2", go).SetActive(false);
            }
            else
            {
                GetbyPath("SPbg1", go).SetActive(false);
                GetbyPath("SPbg2", go).SetActive(true);
            }

            // The row is named by event id.
            go.name = evtInfo.id.ToString();
            MGrid.AddChild(go.transform);
            go.SetActive(true);
        }
        MGrid.repositionNow = true;
    }

    public void SetOilCount(int count)
    {
        LB_Count.text = count.ToString();
    }
    #endregion

    public class EventInfo
    {
        public int id;
        public string name;
        public int oilAmount;
    }

}
