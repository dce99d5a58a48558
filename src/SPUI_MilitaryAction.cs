/*
 * Panel for a timed ranked event, switched between views by an integer state from 1 to 7 passed to
 * SetUIState. States 1 to 3 use the apply view and states 4 to 7 the rank view. Each state sets
 * texts from Language word IDs and toggles buttons, and the timed states restart one shared
 * countdown coroutine. Rank rows and reward rows are cloned from template children inside UIGrids.
 * The recorded state decides whether SetUIRankList writes the player's rank into the description.
 * Reward data lives in Info, one DropItem list per rank; building the reward list fills
 * dropItemsDic, which the description list then reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SPUI_MilitaryAction : SPUI_Panel
{
    GameObject ApplyInfo;
    public GameObject BT_Close1 { get; private set; }
    public GameObject BT_Apply { get; private set; }
    UILabel LB_Content;
    UILabel LB_Time;
    GameObject Waite;

    GameObject RankInfo;
    UILabel LB_RankDes;
    UILabel LB_RankTime;
    UILabel LB_SContent;
    public GameObject BT_Reward { get; private set; }
    public GameObject BT_Close2 { get; private set; }
    GameObject GetRwdInfo;

    GameObject FR_Rank;
    UIGrid MGrid;

    GameObject RewardInfo;
    public GameObject BT_Close { get; private set; }
    GameObject BT_RewardClose;

    GameObject FR_RwdRank;
    UIGrid MRwdGrid;

    GameObject FR_RwdItem;
    UIGrid RwdItemGrid;

    GameObject BT_CheckReward;
    GameObject Arrow;
    public GameObject BT_Msg { get; private set; }

    GameObject RewardItempfb;
    GameObject RewardItemDescPfb;

    /// <summary>
    /// Rank passed to the last SetUIRankList call; it is used only to format the state-6
    /// description.
    /// </summary>
    int myCurRank;

    // 记录ui状态
    int UIState;

    //协程
    Coroutine routineCountDown;

    //奖励
    public List<List<DropItem>> Info = new List<List<DropItem>>();

    /// <summary>
    /// Format string from the last SetUIRankList call. If it contains {0}, that placeholder
    /// receives the player's rank.
    /// </summary>
    string des = string.Empty;

    /// <summary>
    /// Keyed by icon name, so reward items sharing an icon appear once in the description list.
    /// Entries added by showIconInfo stay across calls.
    /// </summary>
    Dictionary<string,DropItem> dropItemsDic = new Dictionary<string, DropItem>();

    /// <summary>
    /// One reward entry: sprite name, amount, an ID that ShowRwdDes matches against 1305 to 1307,
    /// and the name shown in the description list.
    /// </summary>
    public struct DropItem
    {
        public string icon;
        public int Num;
        public int ID;
        public string Des;
        public string Name;
    }

    /// <summary>
    /// One leaderboard row. The id is shown as its last ten digits, killNum fills the score column,
    /// and rank drives the top-three colors.
    /// </summary>
    public class RankingItem
    {
        public ulong id;
        public string name;
        public int killNum;
        public long tmSignTime;
        public int rank;
    }

    /// <summary>
    /// Looks up every view and template the other methods use, and wires the three private click
    /// handlers once. Other methods assume these references are set.
    /// </summary>
    protected override void InitializeSPUI()
    {
        // “等待报名”和“报名中”
        ApplyInfo = GetbyPath("Anchor_Center/FR_ApplyInfo");
        BT_Close1 = GetbyPath("BT_Close1", ApplyInfo);
        BT_Apply = GetbyPath("BT_Apply", ApplyInfo);
        LB_Content = GetbyPath("LB_Content", ApplyInfo).GetComponent<UILabel>();
        LB_Time = GetbyPath("LB_Time", ApplyInfo).GetComponent<UILabel>();
        Waite = GetbyPath("Waite", ApplyInfo);

        // 可报名和活动开始以及领取每日奖励
        RankInfo = GetbyPath("Anchor_Center/FR_RankInfo");
        BT_Close2 = GetbyPath("BT_Close2", RankInfo);
        LB_RankDes = GetbyPath("LB_Des", RankInfo).GetComponent<UILabel>();
        LB_RankTime = GetbyPath("LB_Time", RankInfo).GetComponent<UILabel>();
        LB_SContent = GetbyPath("LB_SContent", RankInfo).GetComponent<UILabel>();
        BT_Reward = GetbyPath("BT_GetReward", RankInfo);
        FR_Rank = GetbyPath("SV_Rank/GD", RankInfo);
        MGrid = FR_Rank.GetComponent<UIGrid>();

        // 本日奖励
        GetRwdInfo = GetbyPath("GetRwdInfo", RankInfo);
        // This close button belongs to the daily-reward popup nested inside the rank view.
        BT_Close = GetbyPath("BT_Close", GetRwdInfo);


        BT_CheckReward = GetbyPath("BT_CheckReward", RankInfo);
        BT_Msg = GetbyPath("BT_Msg", RankInfo);

        // reward_item
        RewardInfo = GetbyPath("Anchor_Center/FR_Reward");
        BT_RewardClose = GetbyPath("Anchor_Center/FR_Reward/BT_RewardClose");

        FR_RwdRank = GetbyPath("SV_RewardRank/GD", RewardInfo);
        MRwdGrid = FR_RwdRank.GetComponent<UIGrid>();

        FR_RwdItem = GetbyPath("SV_RewardDes/GD", RewardInfo);
        // The arrow lives in the rank view; SetUIRankList shows it when more than four rows are
        // active.
        Arrow = GetbyPath("A", RankInfo);

        RewardItempfb = GetbyPath("Anchor_Center/FR_Reward/SV_RewardRank/GD/RewardRankItem");
        // These two templates are the rows that SetRewardList and ShowRwdDes clone, and that
        // BTRewardClose removes the copies of.
        RewardItemDescPfb = GetbyPath("Anchor_Center/FR_Reward/SV_RewardDes/GD/RewardItem");

        RwdItemGrid = FR_RwdItem.GetComponent<UIGrid>();


        UIEventListener.Get(BT_CheckReward).onClick += CheckReward;
        UIEventListener.Get(BT_RewardClose).onClick += BTRewardClose;
        UIEventListener.Get(BT_Close).onClick += BTClose;
    }

    /// <summary>
    /// The state is stored before dispatch, so a value outside 1 to 7 is still recorded and read by
    /// SetUIRankList but changes no view. restime is in seconds and is ignored by states 3, 6 and
    /// 7.
    /// </summary>
    public void SetUIState(int state,int restime)
    {
        UIState = state;

        if (state == 1)
        {
            WaitApplyState(restime);
        }
        else if (state == 2)
        {
            CanApplyButNotApplyState(restime);
        }
        else if (state == 3)
        {
            ShowApplyAnimiationState();
        }
        else if (state == 4)
        {
            CanApplyAndApplyedState(restime);
        }
        else if (state == 5)
        {
            ActionStartState(restime);
        }
        else if (state == 6)
        {
            RwdCanReceiveState();
        }
        else if (state == 7)
        {
            RwdReceivedState();
        }
    }

    // 等待报名
    private void WaitApplyState(int restime)
    {
        this.ApplyInfo.SetActive(true);
        this.LB_Content.text = Language.Instance.GetWord(1002802);
        // Starts, or replaces, the shared countdown on the apply view's time label.
        StartCountDown(restime, LB_Time);
        this.BT_Apply.SetActive(false);
    }

    // 可以报名但未报名
    private void CanApplyButNotApplyState(int restime)
    {
        this.ApplyInfo.SetActive(true);
        this.LB_Content.text = Language.Instance.GetWord(1002803);
        StartCountDown(restime, LB_Time);
        this.BT_Apply.SetActive(true);
    }

    // 报名动画界面
    private void ShowApplyAnimiationState()
    {
        this.ApplyInfo.SetActive(true);
        // Hides the text and timer and shows the waiting object. A countdown started earlier keeps
        // updating the hidden label.
        this.LB_Content.gameObject.SetActive(false);
        this.LB_Time.gameObject.SetActive(false);
        this.BT_Apply.SetActive(false);
        this.Waite.SetActive(true);
    }

    // 已经报名但活动未开始
    private void CanApplyAndApplyedState(int restime)
    {
        // Leaves the apply view, including its waiting object, and opens the rank view.
        this.ApplyInfo.SetActive(false);
        this.Waite.SetActive(false);
        this.RankInfo.SetActive(true);

        this.LB_RankDes.text = Language.Instance.GetWord(1002806);
        this.LB_SContent.text = Language.Instance.GetWord(1002807);
        this.BT_CheckReward.SetActive(true);
        this.BT_Reward.SetActive(false);
        StartCountDown(restime, LB_RankTime);
    }


    // 活动开始后界面
    private void ActionStartState(int restime)
    {
        // Only RankInfo is activated; ApplyInfo stays as earlier calls left it.
        this.RankInfo.SetActive(true);

        LB_RankDes.text = Language.Instance.GetWord(1002812);
        LB_SContent.text = Language.Instance.GetWord(1002813);
        StartCountDown(restime, LB_RankTime);
        this.BT_CheckReward.SetActive(true);
        this.BT_Reward.SetActive(false);
    }

    // 活动结束奖励可以领取
    private void RwdCanReceiveState()
    {
        RankInfo.SetActive(true);

        // No countdown starts here; the time label is hidden instead.
        LB_SContent.gameObject.SetActive(false);
        LB_RankTime.gameObject.SetActive(false);
        BT_CheckReward.SetActive(false);

        BT_Reward.SetActive(true);
        // EFT and EFT1 must exist as children of the reward button, because the FindChild result
        // is dereferenced directly.
        BT_Reward.transform.FindChild("EFT").gameObject.SetActive(true);
        BT_Reward.transform.FindChild("EFT1").gameObject.SetActive(true);
    }

    // 奖励已经领取
    private void RwdReceivedState()
    {
        this.RankInfo.SetActive(true);
        this.BT_CheckReward.SetActive(false);

        this.BT_Reward.SetActive(true);
        this.BT_Reward.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Instance.GetWord(1002822);
        // With its collider disabled the button ignores clicks; the black tint and replaced label
        // text mark the changed state.
        this.BT_Reward.GetComponent<BoxCollider>().enabled = false;
        this.BT_Reward.GetComponent<UISprite>().color = Color.black;
        this.BT_Reward.transform.FindChild("EFT").gameObject.SetActive(false);
        this.BT_Reward.transform.FindChild("EFT1").gameObject.SetActive(false);
    }

    /// <summary>
    /// 开始倒计时界面
    /// </summary>
    /// <param name="_restTime"></param>
    /// <param name="label"></param>
    private void StartCountDown(int _restTime,UILabel label)
    {
        // One field is shared by both time labels, so starting a countdown on one label stops any
        // countdown running on the other.
        if (routineCountDown != null)
        { 
            StopCoroutine(routineCountDown);
        }
        routineCountDown = StartCoroutine(CountDown(_restTime, label));
    }

    IEnumerator CountDown(int _restTime,UILabel label)
    {
        // realtimeSinceStartup ignores Time.timeScale, so the timer keeps counting while the game
        // is paused or slowed.
        float startRestTime = _restTime;
        float startCountTime = Time.realtimeSinceStartup;
        // Remaining whole seconds are rounded up: with 90 seconds and 0.3 s elapsed, 89.7 becomes
        // 90.
        int restTime = Mathf.CeilToInt(startRestTime - Time.realtimeSinceStartup + startCountTime);
        label.text = HelpUtil.FormatTime(Mathf.CeilToInt((float)restTime));

        while (restTime > 0)
        {
            // The label is rewritten only when the rounded value drops, so about once a second; at
            // 1.0 s elapsed it becomes 89. When it reaches 0, the loop and the coroutine end.
            if (restTime > Mathf.CeilToInt(startRestTime - Time.realtimeSinceStartup + startCountTime))
            {
                restTime = Mathf.CeilToInt(startRestTime - Time.realtimeSinceStartup + startCountTime);
                label.text = HelpUtil.FormatTime(Mathf.CeilToInt((float)restTime));
            }
            // Yields for one frame; the remaining time is checked again on the next frame.
            yield return null;
        }
    }

    // 生成排行榜的每一页
    public void SetUIRankList(List<RankingItem> itemlist, int index,int rank,bool isAccount,string desc = "")
    {
        // index is the row position to highlight, and rank is the player's own rank for the
        // state-6 text. isAccount turns on the top-three colors. desc is stored even when the
        // state isn't 6.
        myCurRank = rank;
        des = desc;
        GameObject pfb = null;
        // Earlier rows are hidden first; then DeleteBrothers is called on the template before the
        // new page is cloned.
        ClearMilitaryRankInfoPanel();
        MGrid.GetChildList().Clear();
        pfb = GetbyPath("Anchor_Center/FR_RankInfo/SV_Rank/GD/RankItem");
        DeleteBrothers(pfb);
        for (int i = 0; i < itemlist.Count; i++)
        {
            GameObject go = null;
            go = Instantiate(pfb) as GameObject;
            go.transform.parent = pfb.transform.parent;
            NormalizeTransform(go);
            SetLabelText(GetbyPath("LabelName", go), itemlist[i].name);
            SetLabelText(GetbyPath("LabelShowNum", go), itemlist[i].killNum);
            SetLabelText(GetbyPath("LB_RankNum", go), itemlist[i].rank);
            // The id is cut to its last ten digits and left-padded with zeros: 123456789012 shows
            // as 3456789012, and 42 as 0000000042.
            SetLabelText(GetbyPath("LB_ID", go), (itemlist[i].id % 10000000000).ToString().PadLeft(10, '0'));
            if (isAccount)
            {
                // Ranks 1 to 3 get their own colors; other ranks keep the template's color.
                if (itemlist[i].rank == 1)
                {
                    GetbyPath("LB_RankNum", go).GetComponent<UILabel>().color = new Color32(236, 184, 0, 255);
                }
                else if (itemlist[i].rank == 2)
                {
                    GetbyPath("LB_RankNum", go).GetComponent<UILabel>().color = new Color32(215, 214, 211, 255);
                }
                else if (itemlist[i].rank == 3)
                {
                    GetbyPath("LB_RankNum", go).GetComponent<UILabel>().color = new Color32(211, 132, 94, 255);
                }
            }

            // index is compared with the position in itemlist, not with the rank value.
            if (i == index)
            {
                GetbyPath("LabelName", go).GetComponent<UILabel>().color = new Color32(94, 178, 237, 255);
                GetbyPath("LabelName", go).GetComponent<UILabel>().effectStyle = UILabel.Effect.Outline;
            }
            else 
            {
                GetbyPath("LabelName", go).GetComponent<UILabel>().effectStyle = UILabel.Effect.None;
            }

            go.name = itemlist[i].id.ToString();
            MGrid.AddChild(go.transform);
            go.SetActive(true);
            // Re-evaluated after each row is activated, so the last row decides. With an empty
            // itemlist, the arrow keeps its previous state.
            Arrow.SetActive(GetActiveIChildrenCount(MGrid.transform) > 4);
        }
        MGrid.repositionNow = true;
        // The description is rewritten only in state 6. Rank 1 uses desc unchanged; any other rank
        // is substituted into {0}, so rank 7 turns {0} into 7.
        if (UIState == 6)
        {
            if (myCurRank == 1)
            {
                this.LB_RankDes.text = des;
            }
            else
            {
                this.LB_RankDes.text = string.Format(des, myCurRank);
            }
        }
    }


    // 显示可领奖励
    public void ShowDropItems(int myRank)
    {
        // myRank indexes Info directly, so it must be within 0 to Info.Count - 1. Slots Icon_0
        // upward must exist for every item; slots beyond the item count keep what an earlier call
        // set.
        this.GetRwdInfo.SetActive(true);

        for (int i = 0; i < Info[myRank].Count; i++)
        {
            GameObject rewardItem = this.GetbyPath("IconBg/Icon_" + i, this.GetRwdInfo).gameObject;
                rewardItem.SetActive(true);
                rewardItem.GetComponent<UISprite>().spriteName = Info[myRank][i].icon;
                this.SetLabelText(this.GetbyPath("LB_Num", rewardItem), Info[myRank][i].Num);
                rewardItem.name = Info[myRank][i].ID.ToString();
                // The press handler is removed before being added, so showing rewards repeatedly on
                // the same icons keeps a single handler.
                UIEventListener.Get(rewardItem).onPress -= Globals.MUIManager.PressGameObj;
                UIEventListener.Get(rewardItem).onPress += Globals.MUIManager.PressGameObj;
        }
    }

    public void ShowDropItems(List<DropItem> items)
    {
        // Fills the icons the same way as the rank-indexed overload, but from a list passed in
        // rather than from Info.
        GetRwdInfo.SetActive(true);

        for (int i = 0; i < items.Count; i++)
        {
            GameObject rewardItem = GetbyPath("IconBg/Icon_" + i, GetRwdInfo).gameObject;
            rewardItem.SetActive(true);
            rewardItem.GetComponent<UISprite>().spriteName = items[i].icon;
            SetLabelText(GetbyPath("LB_Num", rewardItem), items[i].Num);
            rewardItem.name = items[i].ID.ToString();
            UIEventListener.Get(rewardItem).onPress -= Globals.MUIManager.PressGameObj;
            UIEventListener.Get(rewardItem).onPress += Globals.MUIManager.PressGameObj;
        }
    }

    // 点查看奖励
    private void CheckReward(GameObject go)
    {
        ShowAllRwdItems();
    }

    // 点击奖励界面关闭按钮
    private void BTRewardClose(GameObject go)
    {
        // Generated rows are removed through DeleteBrothers on both templates before the rank view
        // is shown again.
        DeleteBrothers(RewardItemDescPfb);
        DeleteBrothers(RewardItempfb);
        this.RewardInfo.SetActive(false);
        this.RankInfo.SetActive(true);
    }

    // 晒出当天奖励界面关闭按钮
    private void BTClose(GameObject go)
    {
        this.GetRwdInfo.SetActive(false);
    }

    // 显示所有的奖励
    public void ShowAllRwdItems()
    {
        // SetRewardList must run first, because its showIconInfo calls fill dropItemsDic, which
        // ShowRwdDes reads.
        SetRewardList(Info);
        ShowRwdDes();
        RewardInfo.SetActive(true);
    }

    // 显示所有的奖励界面
    private void SetRewardList(List<List<DropItem>> rewardItems)
    {
        MRwdGrid.GetChildList().Clear();
        GameObject pfb = GetbyPath("Anchor_Center/FR_Reward/SV_RewardRank/GD/RewardRankItem");

        // One row per rank list in Info; row i is labelled NO.(i+1), so the first list becomes
        // NO.1.
        for (int i = 0; i < rewardItems.Count; i++)
        {
            GameObject go = null;
            go = Instantiate(pfb) as GameObject;
            go.transform.parent = pfb.transform.parent;
            go.transform.localScale = Vector3.one;
            SetLabelText(GetbyPath("LB_Rank", go), "NO." + (i + 1));
            GetbyPath("RankBg", go).SetActive(true);
            showIconInfo(go, rewardItems[i]);

            go.name = i.ToString();
            MRwdGrid.AddChild(go.transform);
            go.SetActive(true);
        }
        MRwdGrid.repositionNow = true;
    }

    private void showIconInfo(GameObject obj,List<DropItem> dropItem)
    {
        for (int i = 0; i < dropItem.Count; i++)
        {
            // Each row template needs Item/Icon_0 upward for as many items as that rank grants.
            GetbyPath("Item/Icon_" + i, obj).GetComponent<UISprite>().gameObject.SetActive(true);
            GetbyPath("Item/Icon_" + i, obj).GetComponent<UISprite>().spriteName = dropItem[i].icon;
            SetLabelText(GetbyPath("Item/Icon_" + i + "/LB_Num", obj), dropItem[i].Num);

            // A field-by-field copy of the item is stored. Only the first item seen with a given
            // icon is kept; later ones with the same icon are skipped.
            DropItem drop;
            drop = new DropItem();
            drop.icon = dropItem[i].icon;
            drop.Name = dropItem[i].Name;
            drop.Des = dropItem[i].Des;
            drop.Num = dropItem[i].Num;
            drop.ID = dropItem[i].ID;
            if (!dropItemsDic.ContainsKey(dropItem[i].icon))
            {
                dropItemsDic.Add(drop.icon, drop);
            }
        }
    }

    public void ShowRwdDes()
    {
        RwdItemGrid.GetChildList().Clear();
        GameObject pfb = GetbyPath("Anchor_Center/FR_Reward/SV_RewardDes/GD/RewardItem");

        int ItemIndex = 0;

        // Entries come in whatever order the Dictionary enumerates them, and that order also
        // decides which title colors each entry gets below.
        foreach (var item in dropItemsDic.Values)
        {
            GameObject go = null;
            go = Instantiate(pfb) as GameObject;
            go.transform.parent = pfb.transform.parent;
            go.transform.localScale = Vector3.one;
            GetbyPath("Icon", go).GetComponent<UISprite>().spriteName = item.icon;
            SetLabelText(GetbyPath("LB_Name", go), item.Name);

            string rewardDes = string.Empty;
            // Only IDs 1305, 1306 and 1307 get a description: two localized words separated by a
            // blank line. Any other item shows empty text.
            if (item.ID == 1305)
            {
                rewardDes = Language.Instance.GetWord(1002815) + "\n"
                    + "\n"
                    + Language.Instance.GetWord(1002816);
            }
            if (item.ID == 1306)
            {
                rewardDes = Language.Instance.GetWord(1002817) + "\n"
                    + "\n"
                    + Language.Instance.GetWord(1002818);
            }
            if (item.ID == 1307)
            {
                rewardDes = Language.Instance.GetWord(1002819) + "\n"
                    + "\n"
                    + Language.Instance.GetWord(1002820);
            }
            SetLabelText(GetbyPath("LB_Text", go), rewardDes);

            go.name = item.icon.ToString();
            RwdItemGrid.AddChild(go.transform);

            // ItemIndex picks the title colors: the first and second entries get their own, and
            // every later entry shares the default pair.
            GetbyPath("Spname",go).GetComponent<UISprite>().color = GetTitleBGColor(ItemIndex);
            GetbyPath("LB_Name", go).GetComponent<UILabel>().color = GetTitleTextColor(ItemIndex);
            go.SetActive(true);
            ItemIndex++;
        }
        RwdItemGrid.repositionNow = true;
    }

    /// <summary>
    /// Indices 0 and 1 map to fixed colors; any other value, negative ones included, falls to the
    /// default.
    /// </summary>
    private Color32 GetTitleBGColor(int index)
    {
        switch (index)
        {
            case 0:
                return new Color32(156, 20, 21, 255); 
            case 1:
                return new Color32(37, 48, 135, 255); 
            default:
                return new Color32(150, 80, 35, 255); 
        }
    }

    private Color32 GetTitleTextColor(int index)
    {
        switch (index)
        {
            case 0:
                return new Color32(189, 180, 65, 255); 
            case 1:
                return new Color32(150, 180, 187, 255); 
            default:
                return new Color32(192, 173, 135, 255); 
        }
    }

    // 显示时间的颜色
    public void SetTimeLableCor(int state)
    {
        // Only states 1 and 2 change the color; any other value leaves LB_Time as it was.
        if (state == 1)
        {
            this.LB_Time.color = new Color32(200, 147, 5, 255);
        }
        else if (state == 2)
        { 
            this.LB_Time.color = new Color32(72, 160, 20, 255);
        }
    }

    // 清除界面
    private void ClearMilitaryRankInfoPanel()
    {
        // Hides every child except the RankItem template, which stays untouched for cloning.
        GameObject go = this.GetbyPath("Anchor_Center/FR_RankInfo/SV_Rank/GD");
        foreach (Transform tf in go.transform)
        {
            if (tf.name != "RankItem")
            {
                tf.gameObject.SetActive(false);
            }
        }
    }

    private void ClearRwdPanel()
    {
        // Same pattern for the reward-rank grid, sparing the RewardRankItem template.
        GameObject go = this.GetbyPath("Anchor_Center/FR_Reward/SV_RewardRank/GD");
        foreach (Transform tf in go.transform)
        {
            if (tf.name != "RewardRankItem")
            {
                tf.gameObject.SetActive(false);
            }
        }
    }

    private void ClearRwdDesPanel()
    {
        // Same pattern for the description grid, sparing the RewardItem template.
        GameObject go = this.GetbyPath("Anchor_Center/FR_Reward/SV_RewardDes/GD");
        foreach (Transform tf in go.transform)
        {
            if (tf.name != "RewardItem")
            {
                tf.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Counts direct children only. activeInHierarchy is false for all of them while root or an
    /// ancestor is inactive, which gives 0.
    /// </summary>
    public int GetActiveIChildrenCount(Transform root)
    {
        int activeCount = 0;
        var number = root as Transform;
        foreach (Transform tran in number)
        {
            if (tran.gameObject.activeInHierarchy)
            { activeCount += 1; }
        }
        return activeCount;
    }
}
