/*
 * Builds a ranking list by cloning the RankItem template under the grid once per entry, filling
 * the name, a ten-digit player code and the score, and styling the top three rows with medal
 * sprites. SetRankInfo names each row by player id and returns the rows keyed by rank. SortType
 * uses those names to find the local player's row and scroll to it, or resets the view to the top.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
public class SPUI_Rank : SPUI_Panel
{
    #region 公共变量
    public GameObject FR_Rank;
    public GameObject ItemRank;
    public SPUI_PopList mpopupList;

    public GameObject BT_Close { get; private set; }
    public GameObject BT_ShowArrange { get; private set; }
    #endregion

    #region 私有变量

    private UIGrid MGrid;
    private UIScrollView view;
    List<GameObject> useLessRank = new List<GameObject>();
    #endregion

    #region UI初始化相关
    protected override void InitializeSPUI()
    {
        BT_Close = GetbyPath("Anchor/FR_All/BT_Close");//关闭按钮
        BT_ShowArrange = GetbyPath("Anchor/FR_Bottom/BT_ShowArrange");
        FR_Rank = GetbyPath("Anchor/FR_Center/SV_Rank/GD");
        ItemRank = GetbyPath("RankItem", FR_Rank);
        MGrid = FR_Rank.GetComponent<UIGrid>();
        view = MGrid.transform.parent.GetComponent<UIScrollView>();
        mpopupList = GetbyPath("Anchor/Pop").GetComponent<SPUI_PopList>();

        view.momentumAmount = 80;

        UILabel showLabel = BT_ShowArrange.GetComponentInChildren<UILabel>();
        showLabel.text = Language.Instance.GetWord(1001814);
    }

    /// <summary>
    /// Hides old rows, clears the grid's child list and calls DeleteBrothers on the template, then
    /// clones it for each entry in rankItems order. A repeated rank overwrites the earlier row in
    /// the returned dictionary.
    /// </summary>
    public Dictionary<int, GameObject> SetRankInfo(List<RankingItem> rankItems)
    {
        ClearRankInfoPanel();
        MGrid.GetChildList().Clear();
        Dictionary<int, GameObject> infos = new Dictionary<int, GameObject>();
        var itemRank = GetbyPath("Anchor/FR_Center/SV_Rank/GD/RankItem");
        DeleteBrothers(itemRank);
        foreach (RankingItem rankItem in rankItems)
        {
            GameObject go = null;
            go = GameObject.Instantiate(itemRank);
            go.transform.parent = itemRank.transform.parent;
            NormalizeTransform(go);
            UILabel nameLabel = GetbyPath("LabelPlayerName", go).GetComponent<UILabel>();
            // Both labels get the name, but LabelPlayerName is enabled only on the local player's
            // row.
            SetLabelText(GetbyPath("LabelName", go), rankItem.name);
            SetLabelText(GetbyPath("LabelPlayerName", go), rankItem.name);
            SetLabelText(GetbyPath("LabelPlayId", go), PlayerCode(rankItem.id));
            SetLabelText(GetbyPath("LabelShowNum", go), rankItem.res);
            UISprite rankBG = GetbyPath("RankBg", go).GetComponent<UISprite>();
            UISprite rankLevel = GetbyPath("RankLevelSprite", go).GetComponent<UISprite>();
            UILabel rankNum = GetbyPath("LB_RankNum", go).GetComponent<UILabel>();
            rankNum.enabled = false;
            nameLabel.enabled = false;
            // Ranks 1 to 3 get a medal sprite and their own background tint; any other rank hides
            // the sprite and shows the number in LB_RankNum.
            if (rankItem.rank == 1)
            {
                rankBG.color = new Color32(221, 199, 142, 255);
                rankLevel.spriteName = "phb-one";
            }
            else if (rankItem.rank == 2)
            {
                rankBG.color = new Color32(187, 189, 181, 255);
                rankLevel.spriteName = "phb-two";
            }
            else if (rankItem.rank == 3)
            {
                rankBG.color = new Color32(203, 178, 159, 255);
                rankLevel.spriteName = "phb-three";
            }
            else
            {
                rankLevel.enabled = false;
                rankBG.color = new Color32(198, 193, 165, 255);
                rankNum.enabled = true;
                rankNum.text = rankItem.rank.ToString();
            }
            if (rankItem.id == PlayerData.Instance.BasicData.ID)
            {
                nameLabel.enabled = true;
            }
            else
            {
                nameLabel.enabled = false;
            }
            // SortType finds the player's row by comparing this name with the player ID.
            go.name = rankItem.id.ToString();
            MGrid.AddChild(go.transform);
            go.SetActive(true);
            infos[rankItem.rank] = go;
        }
        // Lays the grid out on its next update rather than at once.
        MGrid.repositionNow = true;
        return infos;
    }

    string PlayerCode(ulong id)
    {
        // Keeps the last ten decimal digits, zero-padded: 12345 gives 0000012345 and 123456789012
        // gives 3456789012.
        return (id % 10000000000).ToString().PadLeft(10, '0');
    }

    void ClearRankInfoPanel()
    {
        // Every child except the template is deactivated and added to useLessRank.
        GameObject rankPanel = GetbyPath("Anchor/FR_Center/SV_Rank/GD");
        foreach (Transform child in rankPanel.transform)
        {
            if (child.name != "RankItem")
            {
                child.gameObject.SetActive(false);
                useLessRank.Add(child.gameObject);
            }
        }
    }

    /// <summary>
    /// 排行顺序
    /// </summary>
    /// <param name="type"></param>
    public void SortType(RankArrangeType type)
    {
        // Does nothing on an empty grid.
        if (MGrid.GetChildList().Count <= 0)
            return;
        UIScrollView bar = MGrid.GetComponentInParent<UIScrollView>();
        if (bar == null)
            Debug.Log("null == bar");
        // childCount includes the template and hidden old rows, so the index and row count below
        // count them too.
        int allRank = MGrid.transform.childCount;
        int curIndex = 0;
        if (type == RankArrangeType.OrderArrange)
        {
            for (int i = 0; i < allRank; i++)
            {
                Transform child = MGrid.transform.GetChild(i);
                if (null != child)
                {
                    if (PlayerData.Instance.BasicData.ID.ToString() == child.name)
                    {
                        curIndex = i;
                        if (null != bar)
                        {
                            float gap = 0;
                            // Brings the player's row into view about five rows deep: rows near
                            // the top pin the bar to 0, and other rows use an offset of index
                            // minus 3 over (rows - 6). With 6 rows or fewer the bar stays at 0.
                            if (curIndex < 5f / 2)
                            {
                                gap = 0;
                            }
                            else if (curIndex > allRank - 1 - 5f / 2)
                            {
                                gap = allRank - 1 - 2;
                            }
                            else
                            {
                                gap = curIndex - 3;
                            }
                            // Example with 20 children and the player at index 10: gap is 7 and
                            // the bar value 7 / 14 = 0.5.
                            bar.verticalScrollBar.value = (allRank - 1 - 5) > 0 ? gap / (allRank - 1 - 5) : 0;
                        }
                        break;
                    }
                }
            }
        }
        else if (RankArrangeType.OwnArrange == type && null != bar)
        {
            // OwnArrange scrolls back to the top.
            bar.verticalScrollBar.value = 0;
        }
        MGrid.repositionNow = true;
    }
    #endregion

    //排行类型描述项
    public class RankTypeDesItem
    {
        public int id = 0;
        public string name = string.Empty;
        public string des = string.Empty;
        public string unit = string.Empty;
    }

}
