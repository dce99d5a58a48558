/*
 * Shows a resource point's ranking by cloning the RankItem template into a UIGrid. SetRankInfo
 * first hides old rows through ClearRankInfoPanel. It then clones one row per entry, fills in
 * rank, padded ID, points and name, and asks the grid to reposition. The local player's name goes
 * into LB_PlayerName; every other player's name goes into LB_Name.
 */
using System.Collections.Generic;
using UnityEngine;

public class SPUI_ResPointRank : SPUI_Panel
{
    public GameObject BT_Close { get; private set; }
    public GameObject FR_Rank;
    public GameObject ResRank;
    UILabel LB_ResPointName;

    UIGrid MGrid = null;

    /// <summary>
    /// Gathers the rows that ClearRankInfoPanel hides.
    /// </summary>
    private List<GameObject> useLessRank = new List<GameObject>();
    protected override void InitializeSPUI()
    {
        BT_Close = GetbyPath("Anchor_Center/BT_Close");
        LB_ResPointName = GetbyPath("Anchor_Center/FR_Up/LB_ResPointName").GetComponent<UILabel>();
        FR_Rank = GetbyPath("Anchor_Center/FR_Center/SV_Rank/GD");
        ResRank = GetbyPath("RankItem", FR_Rank);
        MGrid = FR_Rank.GetComponent<UIGrid>();
    }

    public void ShowResPointName(string ResPointName)
    {
        // Joins the given name and the text for word 1000918 with a bullet.
        LB_ResPointName.text = string.Format("{0} • {1}", ResPointName, Language.Instance.GetWord(1000918));
    }

    public void SetRankInfo(List<ResPointRankItem> RankItems)
    {
        ClearRankInfoPanel();

        MGrid.GetChildList().Clear();

       var pfb =  GetbyPath("Anchor_Center/FR_Center/SV_Rank/GD/RankItem");

        DeleteBrothers(pfb);

        foreach (var item in RankItems)
        {
            GameObject rank = null;
            rank = GameObject.Instantiate(pfb);

            // Clones are attached to the template's parent, so they join the template inside the
            // same grid.
            rank.transform.parent = pfb.transform.parent;
            NormalizeTransform(rank);
            UILabel NameLabel = GetbyPath("LB_PlayerName", rank).GetComponent<UILabel>();

            SetLabelText(GetbyPath("LB_RankNum", rank), item.rank);
            SetLabelText(GetbyPath("LB_ID", rank), PlayerCode(item.id));
            SetLabelText(GetbyPath("LB_Points", rank), item.count);

            // The local player's row hides the LB_Name object and enables LB_PlayerName. Other
            // rows enable LB_Name and disable LB_PlayerName, so each row shows its name in one
            // label only.
            if (item.id == PlayerData.Instance.BasicData.ID)
            {
                GetbyPath("LB_Name", rank).SetActive(false);
                NameLabel.enabled = true;
                NameLabel.text = item.name;
            }
            else
            {
                UILabel FriendNameLabel = GetbyPath("LB_Name", rank).GetComponent<UILabel>();
                FriendNameLabel.enabled = true;
                SetLabelText(GetbyPath("LB_Name", rank), item.name);
                NameLabel.enabled = false;
            }

            // Rows are named after the player id, so the name check in ClearRankInfoPanel spares
            // only the template.
            rank.name = item.id.ToString();
            MGrid.AddChild(rank.transform);
            rank.SetActive(true);

        }
        // Repositioning is requested by flag and is left to the grid.
        MGrid.repositionNow = true;
    }

    string PlayerCode(ulong id)
    {
        // Keeps the last ten decimal digits of the id and pads on the left with zeros:
        // 12345678901234 gives 5678901234, and 42 gives 0000000042.
        return (id % 10000000000u).ToString().PadLeft(10, '0');
    }


    void ClearRankInfoPanel()
    {
        var grid = GetbyPath("Anchor_Center/FR_Center/SV_Rank/GD");

        // Every grid child except the template is deactivated and recorded in useLessRank.
        foreach (Transform child in grid.transform)
        {
            if (child.name != "RankItem")
            {
                child.gameObject.SetActive(false);
                useLessRank.Add(child.gameObject);
            }
        }
    }

    public class ResPointRankItem
    {
        public string ResPointName;
        public int rank;
        public string name;
        public ulong id;
        public int count;
    }
}
