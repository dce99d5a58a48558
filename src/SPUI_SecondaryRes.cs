/*
 * Drives the gathering panel of an elite resource point in two states: Start, for picking
 * mercenaries and a people count, and Runing, for a gathering in progress or its item results.
 * RefreshStart rebuilds whichever state gatherStop selects and fills merDic, which ClickHead reads
 * to build the picked strip. ClickHead, PressTrainTime, FixedUpdate and SetPeopleLabel share
 * peopleCount and choosedMer and report them through RefreshPeople. RefreshCD updates countdowns
 * and the progress bar using allSearchTime stored by RefreshStart, and UISearcheOver switches
 * Runing to its result view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 精英资源点资源搜寻界面
/// </summary>
public class SPUI_SecondaryRes : SPUI_Panel
{
    #region 变量
    /// <summary>
    /// Level, food, exp and hp values that SetBasicInfo writes into four labels.
    /// </summary>
    public struct BasicInfo
    {
        public int level;
        public int food;
        public int exp;
        public int hp;
    }
    public GameObject BT_Close { get; private set; }
    public GameObject BT_Gather { get; private set; }
    public GameObject BT_Gather_Comlpete { get; private set; }
    public GameObject BT_Gather_Cancle { get; private set; }
    UILabel LB_GatherTime;
    UILabel LB_Info;
    UILabel LB_Info_T;
    GameObject PFB_Bechoosed;
    GameObject PFB_Start_Gathering;
    GameObject PFB_GatheringMer;
    /// <summary>
    /// Mercenary data keyed by id and rebuilt by every RefreshStart. ClickHead reads icon, level
    /// and name from here, so clicking a head whose id is missing throws.
    /// </summary>
    Dictionary<int, MerUIData> merDic = new Dictionary<int, MerUIData>();
    /// <summary>
    /// Maps each picked mercenary id to its clone in the picked strip. ClickHead caps it at five
    /// entries, and RefreshStart clears it only when gatherStop is true.
    /// </summary>
    Dictionary<int, GameObject> choosedMer = new Dictionary<int, GameObject>();
    /// <summary>
    /// Head objects in creation order; GuidanceClick indexes into this list.
    /// </summary>
    List<GameObject> merHeadList = new List<GameObject>();
    GameObject Start;
    GameObject Runing;
    GameObject RuningGathering;
    GameObject RuningGatherOk;
    GameObject NormalGarther;
    GameObject OutGarther;

    /// <summary>
    /// 火车左按钮
    /// </summary>
    GameObject BT_Train_Left;

    /// <summary>
    /// 火车右按钮
    /// </summary>
    GameObject BT_Train_Right;
    /// <summary>
    /// 左箭头
    /// </summary>
    GameObject BT_Hero_Left;

    /// <summary>
    /// 右箭头
    /// </summary>
    GameObject BT_Hero_Right;
    UILabel LB_PeopleCount;
    UILabel LB_RestPeopleCount;
    UILabel RestFallTime1;
    UILabel RestFallTime2;
    UILabel RestFallTime3;
    UILabel NormalGatherRestTime;
    UIProgressBar SL_Gather;
    UILabel LB_NeedOil;
    UILabel LB_OKCostTime;
    UILabel LB_Title;
    /// <summary>
    /// Total search time from the last RefreshStart; RefreshCD divides by it to get the progress
    /// ratio.
    /// </summary>
    int allSearchTime;
    /// <summary>
    /// Bounds for peopleCount. PressTrainTime and FixedUpdate keep the count within them, and
    /// nothing in this class assigns them.
    /// </summary>
    public int maxPeople;
    public int minPeople;
    /// <summary>
    /// Set by PressTrainTime while a people button is held, and read by FixedUpdate to repeat the
    /// change.
    /// </summary>
    bool leftBtPress = false;
    bool rightBtPress = false;
    int peopleCount = 0;
    /// <summary>
    /// Press time shared by both people buttons, so taps and holds are measured from whichever
    /// button was pressed last.
    /// </summary>
    float clickTime = 0;
    public struct MerUIData
    {
        public int id;
        public string name;
        public int exp;
        public int thisLvExp;
        public int nextLvExp;
        public int lv;
        public string icon;
        public int hp;
        public int maxHp;
    }

    /// <summary>
    /// Raised with the people count and the picked ids whenever ClickHead or SetPeopleLabel changes
    /// either one.
    /// </summary>
    public delegate void Refresh(int people,List<int> mers);
    public event Refresh RefreshPeople;
    #endregion


    #region 初始化
    protected override void InitializeSPUI()
    {
        Start = GetbyPath("Anchor_Center/Start");
        Runing = GetbyPath("Anchor_Center/Runing");

        RuningGathering = GetbyPath("Gathering", Runing);
        RuningGatherOk = GetbyPath("GatherOK", Runing);
        NormalGarther = GetbyPath("NormalGarther", RuningGathering);
        OutGarther = GetbyPath("OutGarther", RuningGathering);

        BT_Close = GetbyPath("Anchor_Center/BT_Close");
        LB_GatherTime = GetbyPath("Anchor_Center/Start/LB_GatherTime").GetComponent<UILabel>();
        LB_Info = GetbyPath("Anchor_Center/Start/LB_Amount").GetComponent<UILabel>();
        LB_Info_T = GetbyPath("Anchor_Center/Start/LB_Amount_T").GetComponent<UILabel>();
        LB_Title = GetbyPath("Anchor_Center/LB_Title").GetComponent<UILabel>();
        //开始搜寻
        BT_Gather = GetbyPath("BT_Gather", Start);
        //获得物品
        BT_Gather_Comlpete = GetbyPath("BT_OK", RuningGathering);
        //撤退
        BT_Gather_Cancle = GetbyPath("BT_Cancle", NormalGarther);
        //佣兵
        PFB_Bechoosed = GetbyPath("Anchor_Center/Start/SV_Hero/GD/HeroItem");
        PFB_Start_Gathering = GetbyPath("Anchor_Center/Start/GatherHero/Item");
        PFB_GatheringMer = GetbyPath("Anchor_Center/Runing/GatherHero/Item");
        //人数
        LB_PeopleCount = GetbyPath("People/LB_People", Start).GetComponent<UILabel>();
        LB_RestPeopleCount = GetbyPath("People/LB_Rest", Start).GetComponent<UILabel>();
        BT_Train_Left = GetbyPath("People/BT_Left", Start);
        BT_Train_Right = GetbyPath("People/BT_Right", Start);
        BT_Hero_Left = GetbyPath("BT_Left", Start);
        BT_Hero_Right = GetbyPath("BT_Right", Start);
        //下次探险时间
        RestFallTime1 = GetbyPath("LB_FallTime", Start).GetComponent<UILabel>();
        RestFallTime2 = GetbyPath("LB_FallTime", RuningGathering).GetComponent<UILabel>();
        RestFallTime3 = GetbyPath("LB_FallTime", RuningGatherOk).GetComponent<UILabel>();
        //搜寻
        NormalGatherRestTime = GetbyPath("LB_RestTime", NormalGarther).GetComponent<UILabel>();
        LB_NeedOil = GetbyPath("TA_Oil/LB_Num", NormalGarther).GetComponent<UILabel>();
        LB_OKCostTime = GetbyPath("LB_CostTIme", RuningGatherOk).GetComponent<UILabel>();
        LB_OKCostTime = GetbyPath("LB_CostTIme", RuningGatherOk).GetComponent<UILabel>();
        SL_Gather = GetbyPath("SL_Gather", NormalGarther).GetComponent<UIProgressBar>();


        // Only the people buttons use press handlers; the hero arrows get click handlers in
        // RefreshStart.
        UIEventListener.Get(BT_Train_Left).onPress += PressTrainTime;
        UIEventListener.Get(BT_Train_Right).onPress += PressTrainTime;
        peopleCount = 0;
        // Until a caller passes a real value, the gather time label is formatted for a need time
        // of zero.
        SetPeopleRefresh(0);
    }



    void SetBasicInfo(GameObject obj, BasicInfo baseInfo)
    {
        // The level text uses a fixed prefix and a comma, so level 5 becomes "Level ,5"; the other
        // three texts come from language templates.
        string 等级 = string.Format("{0},{1}", "Level ", baseInfo.level);
        string 食物 = string.Format(Language.Instance.GetWord(1000307), baseInfo.food);
        string 经验 = string.Format(Language.Instance.GetWord(1000308), baseInfo.exp);
        string 建筑值 = string.Format(Language.Instance.GetWord(1000309), baseInfo.hp);
        SetLabelText(GetbyPath("LB/Level", obj), 等级);
        SetLabelText(GetbyPath("LB/LB_Food", obj), 食物);
        SetLabelText(GetbyPath("LB/LB_Exp", obj), 经验);
        SetLabelText(GetbyPath("LB/LB_Recover", obj), 建筑值);
    }
    #endregion
    public void SetTitle(string name)
    {
        LB_Title.text = name;
    }
    #region 搜寻开始
    /// <summary>
    /// 刷新搜寻开始界面
    /// </summary>
    /// <param name="merList">佣兵信息</param>
    public void RefreshStart(List<MerUIData> merList, int gatehrPeple, int passTime, int allTime, int gatherPassTime, int GatherAllTime, bool gatherStop = false, int dropType = 0, byte allResLv = 0)
    {
        if (gatherStop)
        {
            // Clearing the picks here means the SetPeopleLabel call below raises RefreshPeople
            // with no ids.
            choosedMer.Clear();
        }
        SetPeopleLabel();
        LB_OKCostTime.text = HelpUtil.FormatTime(GatherAllTime, 1000466);
        // Stored for the progress ratio in RefreshCD.
        allSearchTime = GatherAllTime;
        merDic.Clear();

        if (gatherStop)
        {
            Start.SetActive(true);
            Runing.SetActive(false);
            DeleteBrothers(PFB_Bechoosed);
            DeleteBrothers(PFB_Start_Gathering);
            merHeadList.Clear();
            foreach (var mer in merList)
            {
                merDic[mer.id] = mer;
                GameObject pfb = GameObject.Instantiate(PFB_Bechoosed);
                pfb.transform.parent = PFB_Bechoosed.transform.parent;
                pfb.transform.localScale = Vector3.one;
                pfb.name = mer.id.ToString();
                GetbyPath("SP_Hero", pfb).GetComponent<UISprite>().spriteName = mer.icon;
                GetbyPath("LB_Level", pfb).GetComponent<UILabel>().text = mer.lv.ToString();
                // Shows progress through the current level: thisLvExp 30 of nextLvExp 120 gives
                // 0.25. The float cast prevents integer division, which would give 0.
                GetbyPath("PG_HP", pfb).GetComponent<UIProgressBar>().value = (float)mer.thisLvExp / mer.nextLvExp;
                pfb.SetActive(true);
                merHeadList.Add(pfb);
                RegisterUIButtonClick(pfb, ClickHead);
            }
            // The grid repositions on request, and the loop then sets each child's z to 0 while
            // keeping x and y.
            PFB_Bechoosed.transform.parent.gameObject.GetComponent<UIGrid>().repositionNow = true;
            foreach (Transform child in PFB_Bechoosed.transform.parent)
            {
                child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y, 0f);
            }

            bool bt;
            //箭头
            bt = merList.Count > 5 ? true : false;
            BT_Hero_Left.SetActive(bt);
            BT_Hero_Right.SetActive(bt);
            GetbyPath("SV_Hero", Start).GetComponent<UIScrollView>().enabled = bt;
            if (bt)
            {
                UIEventListener.Get(BT_Hero_Left).onClick += RemoveListLeft;
                UIEventListener.Get(BT_Hero_Right).onClick += RemoveListRight;
            }
            //资源信息
            string des = Language.Instance.GetWord(1000470);
            // The language text holds literal backslash-n pairs, and replacing them gives real
            // line breaks.
            des = des.Replace(@"\n", "\n");
            GetbyPath("Anchor_Center/Start/BG/LB_Info").GetComponent<UILabel>().text = des;
            LB_Info.text = NumStr(dropType);
            LB_Info_T.text = HelpUtil.GetAmounts(allResLv);
        }
        else
        {
            RuningGathering.SetActive(true);
            RuningGatherOk.SetActive(false);
            Start.SetActive(false);
            Runing.SetActive(true);
            // While gatherPassTime is below GatherAllTime, the NormalGarther view is shown; once
            // it reaches the total, OutGarther replaces it.
            if (gatherPassTime < GatherAllTime)
            {
                NormalGarther.SetActive(true);
                OutGarther.SetActive(false);
            }
            else
            {
                NormalGarther.SetActive(false);
                OutGarther.SetActive(true);
            }
            DeleteBrothers(PFB_GatheringMer);
            foreach (var mer in merList)
            {
                merDic[mer.id] = mer;
                GameObject pfb = GameObject.Instantiate(PFB_GatheringMer);
                pfb.transform.parent = PFB_GatheringMer.transform.parent;
                // Same scale factor that ClickHead uses for clones in the picked strip.
                pfb.transform.localScale = Vector3.one * 0.4873398f;
                pfb.name = mer.id.ToString();
                GetbyPath("SP_Hero", pfb).GetComponent<UISprite>().spriteName = mer.icon;
                GetbyPath("LB_Level", pfb).GetComponent<UILabel>().text = mer.lv.ToString();
                GetbyPath("LB_Name", pfb).GetComponent<UILabel>().text = mer.name;
                pfb.SetActive(true);
            }
            PFB_GatheringMer.transform.parent.gameObject.GetComponent<UIGrid>().repositionNow = true;
            GetbyPath("LB_People", Runing).GetComponent<UILabel>().text = string.Format(Language.Instance.GetWord(1000460), gatehrPeple);
        }
    }



    void RemoveListLeft(GameObject go)
    {
        var spring = GetbyPath("SV_Hero", Start).GetComponent<SpringPanel>();
        // Springs the hero scroll view back to its start position.
        spring.target = new Vector3(-47, -110.9f, 0f);
        spring.enabled = true;
    }

    void RemoveListRight(GameObject go)
    {
        // Subtracting one excludes the template from the child count. The target then moves 95
        // units left for each head beyond five: 9 children gives count 8 and x = -47 - 3*95 =
        // -332.
        int count = GetbyPath("SV_Hero/GD", Start).transform.childCount - 1;
        var spring = GetbyPath("SV_Hero", Start).GetComponent<SpringPanel>();
        spring.target = new Vector3(-47 - (count - 5) * 95, -110.9f, 0f);
        spring.enabled = true;
    }

    string NumStr(int amount)
    {
        //个
        int ge = amount % 10;
        //十
        int shi = amount % 100 / 10;
        //百
        int bai = amount % 1000 / 100;
        //千
        int qian = amount / 1000;
        return Stars(qian) + "\n" + Stars(bai) + "\n" + Stars(shi) + "\n" + Stars(ge);
    }

    string Stars(int n)
    {
        return HelpUtil.GetAmounts(n);
    }
    #endregion

    /// <summary>
    /// 佣兵头像点击
    /// </summary>
    /// <param name="index"></param>
    public void GuidanceClick(int index)
    {
        // Acts like a click on the head at this creation index; the index must be within
        // merHeadList.
        ClickHead(merHeadList[index]);
    }
    /// <summary>
    /// 佣兵头像点击
    /// </summary>
    private void ClickHead(GameObject sender)
    {
        // The head's name is the mercenary id that RefreshStart assigned.
        int merId = int.Parse(sender.name);
        var mask = sender.transform.FindChild("SP_Stu");
        // Clicking a picked head unpicks it: its SP_Stu mask is hidden and its strip clone is
        // destroyed. A new pick is ignored once five are already chosen, but listeners are still
        // notified below.
        if (choosedMer.ContainsKey(merId))
        {
            mask.gameObject.SetActive(false);
            GameObject.Destroy(choosedMer[merId]);
            choosedMer.Remove(merId);
        }
        else
        {
            if (choosedMer.Count < 5)
            {
                mask.gameObject.SetActive(true);
                GameObject pfb = GameObject.Instantiate(PFB_Start_Gathering);
                pfb.transform.parent = PFB_Start_Gathering.transform.parent;
                pfb.transform.localScale = Vector3.one * 0.4873398f;
                GetbyPath("SP_Hero", pfb).GetComponent<UISprite>().spriteName = merDic[merId].icon;
                GetbyPath("LB_Level", pfb).GetComponent<UILabel>().text = merDic[merId].lv.ToString();
                GetbyPath("LB_Name", pfb).GetComponent<UILabel>().text = merDic[merId].name;
                pfb.SetActive(true);
                choosedMer[merId] = pfb;
            }
        }
        PFB_Start_Gathering.transform.parent.gameObject.GetComponent<UIGrid>().repositionNow = true;
        foreach (Transform child in PFB_Start_Gathering.transform.parent)
        {
            child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y, 0f);
        }

        if (RefreshPeople != null)
        {
            List<int> mers = new List<int>();
            foreach(var mer in choosedMer.Keys)
            {
                mers.Add(mer);
            }
            // Listeners receive the unchanged people count along with the updated ids.
            RefreshPeople(peopleCount, mers);
        }
    }

    /// <summary>
    /// 获取原先选择的佣兵
    /// </summary>
    public void GetGatherInfo(ref List<int> merId, ref int people)
    {
        // Appends to the caller's list without clearing it, so any existing entries stay in front
        // of the new ids.
        foreach (var mer in choosedMer.Keys)
        {
            merId.Add(mer);
        }
        people = peopleCount;
    }
    public void SetPeopleRefresh(int needTime)
    {
        // Formats needTime with word 1000452 into the gather time label.
        LB_GatherTime.text = HelpUtil.FormatTime(needTime, 1000452);
    }
    public void PressTrainTime(GameObject sender, bool press)
    {
        // A release within 0.2 s of the press counts as a tap and changes the count by one, as
        // long as it stays within minPeople and maxPeople. Longer holds are handled by
        // FixedUpdate, and a tap check never fires after one.
        if (sender == BT_Train_Right)
        {
            rightBtPress = press;
            if (press)
            {
                clickTime = Time.realtimeSinceStartup;
            }
            else
            {
                if (Time.realtimeSinceStartup - clickTime < 0.2f)
                {
                    if (peopleCount < maxPeople)
                    {
                        peopleCount++;
                        SetPeopleLabel();

                    }
                }
            }
        }
        else
        {
            leftBtPress = press;
            if (press)
            {
                clickTime = Time.realtimeSinceStartup;
            }
            else
            {
                if (Time.realtimeSinceStartup - clickTime < 0.2f)
                {
                    if (peopleCount > minPeople)
                    {
                        peopleCount--;
                        SetPeopleLabel();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Once a button has been held for 0.2 s or more, each fixed step changes the count by the hold
    /// time rounded up to whole seconds, so the rate grows the longer it is held: at 0.5 s it moves
    /// 1 per step, and at 1.5 s it moves 2. The result is clamped to the bounds.
    /// </summary>
    public void FixedUpdate()
    {
        if (leftBtPress)
        {
            if (Time.realtimeSinceStartup - clickTime >= 0.2f)
            {
                int propCount = Mathf.CeilToInt(Time.realtimeSinceStartup - clickTime);
                if (peopleCount - propCount > minPeople)
                {
                    peopleCount -= propCount;
                }
                else
                {
                    peopleCount = minPeople;
                }
                SetPeopleLabel();
            }
        }
        if (rightBtPress)
        {
            if (Time.realtimeSinceStartup - clickTime >= 0.2f)
            {
                int propCount = Mathf.CeilToInt(Time.realtimeSinceStartup - clickTime);
                if (peopleCount + propCount < maxPeople)
                {
                    peopleCount += propCount;
                }
                else
                {
                    peopleCount = maxPeople;
                }
                SetPeopleLabel();
            }
        }
    }
    /// <summary>
    /// 设置人数Label并刷新时间
    /// </summary>
    private void SetPeopleLabel()
    {
        LB_PeopleCount.text = peopleCount.ToString();
        // The remaining count shown is maxPeople minus peopleCount, passed through word 1000459.
        LB_RestPeopleCount.text = string.Format(Language.Instance.GetWord(1000459), maxPeople - peopleCount);
        if (RefreshPeople != null)
        {
            List<int> mers = new List<int>();
            foreach (var mer in choosedMer.Keys)
            {
                mers.Add(mer);
            }
            RefreshPeople(peopleCount, mers);
        }
    }
    public struct UIItem
    {
        public string icon;
        public int count;
        public int rank;
        public int id;
    }
    /// <summary>
    /// 搜寻完成界面
    /// </summary>
    /// <param name="items"></param>
    /// <param name="gatherTime"></param>
    public List<GameObject> UISearcheOver(List<UIItem> items, int gatherTime)
    {
        List<GameObject> btn = new List<GameObject>();
        LB_OKCostTime.text = HelpUtil.FormatTime(gatherTime, 1000466);
        RuningGathering.SetActive(false);
        RuningGatherOk.SetActive(true);
        GameObject pfb = GetbyPath("Anchor_Center/Runing/GatherOK/SV_Items/GD/Item");
        // Sorts the caller's list in place by rank in ascending order, so the cells and the
        // returned list follow that order.
        items.Sort((UIItem A, UIItem B) =>
        {
            return A.rank.CompareTo(B.rank);
        });
        DeleteBrothers(pfb);
        foreach (var cell in items)
        {
            GameObject item = GameObject.Instantiate(pfb);
            item.transform.parent = pfb.transform.parent;
            // Each cell is named after its item id and returned with the others.
            item.name = cell.id.ToString();
            item.transform.localScale = Vector3.one;
            item.transform.FindChild("LB_Count").GetComponent<UILabel>().text = cell.count.ToString();
            item.transform.FindChild("SP_Icon").GetComponent<UISprite>().spriteName = cell.icon;
            item.SetActive(true);
            btn.Add(item);
        }
        pfb.transform.parent.GetComponent<UIGrid>().repositionNow = true;
        // With more than five items, both scroll arrows are shown; otherwise both are hidden.
        if(items.Count > 5)
        {
            GetbyPath("BT_Right", RuningGatherOk).SetActive(true);
            GetbyPath("BT_Left", RuningGatherOk).SetActive(true);
        }
        else
        {
            GetbyPath("BT_Right", RuningGatherOk).SetActive(false);
            GetbyPath("BT_Left", RuningGatherOk).SetActive(false);
        }
        return btn;
    }

    public void RefreshCD(int restFallTime, int restSearchTime, int needOil)
    {
        // Only the fall time is clamped at zero; restSearchTime can stay negative.
        if (restFallTime < 0)
            restFallTime = 0;
        RestFallTime1.text = HelpUtil.FormatTime(restFallTime, 1000151);
        RestFallTime2.text = HelpUtil.FormatTime(restFallTime, 1000464);
        RestFallTime3.text = HelpUtil.FormatTime(restFallTime, 1000464);
        NormalGatherRestTime.text = HelpUtil.FormatTime(restSearchTime, 1000410);
        // Progress is elapsed time over total time: allSearchTime 600 with 150 remaining gives
        // 0.75. A negative remaining time gives a value above 1.
        SL_Gather.value = (float)(allSearchTime - restSearchTime) / allSearchTime;
        // The oil cost is negated for display, so 30 is shown as -30.
        LB_NeedOil.text = (-needOil).ToString();
        // Switches to OutGarther once the remaining search time drops below zero; this method
        // never switches back.
        if (restSearchTime < 0)
        {
            OutGarther.SetActive(true);
            NormalGarther.SetActive(false);
        }
    }
}
