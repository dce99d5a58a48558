/*
 * Drives a panel with four left-hand tabs (info, level-up, train, recover) and three right-hand
 * buttons (farm, prison, town). InitializeSPUI resolves the child widgets once, and after that
 * outside code pushes data in through the Refresh*, Set*, CountDownLevelUp and *CD methods. The
 * train and recover tabs each rebuild a list of unit heads from MerUIData and store the entries in
 * one shared dictionary keyed by id. A clicked head is read back by parsing the clone's name. The
 * chosen training hours live in trainTime, which is changed by taps, by held presses polled in
 * FixedUpdate and by the double toggle. Each change is reported through SetTrainRes, and outside
 * code reads the picks back with GetTrainInfo and GetRecoverInfo.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Every widget reference below is filled only by InitializeSPUI, so every public method assumes it
/// has already run.
/// </summary>
public class SPUI_MainRes : SPUI_Panel
{

    public SPUI_MainRes() { }
    /// <summary>
    /// -1 until a unit is picked in the train tab.
    /// </summary>
    private int selectid = -1;
    /// <summary>
    /// -1 until a unit is picked in the recover tab.
    /// </summary>
    private int recoverSelectId = -1;
    /// <summary>
    /// Lower bound for trainTime in the tap and hold handlers. It defaults to 0 and is public, so
    /// callers can raise it.
    /// </summary>
    public int minTrainTime;
    /// <summary>
    /// Effective upper bound for trainTime. It is recomputed from the two limits below whenever the
    /// double toggle changes or a time arrow is pressed, so a value written here directly lasts
    /// only until then.
    /// </summary>
    public int maxTrainTime = 999;
    /// <summary>
    /// Limit for double training. With the toggle on, the bound is the smaller of this and
    /// maxTrainTimeSingle, so 6 and 10 give 6.
    /// </summary>
    public int maxTrainTimeDoblue = 999;
    public int maxTrainTimeSingle = 999;

    #region 公共接口
    public GameObject BT_Close { get; private set; }
    GameObject LeftBT;
    public GameObject BT_Info { get; private set; }
    public GameObject BT_LevelUp { get; private set; }
    public GameObject BT_Train { get; private set; }
    public GameObject BT_Recover { get; private set; }
    GameObject RightBT;
    Transform BT_Select;
    public GameObject BT_Farm { get; private set; }
    public GameObject BT_Prison { get; private set; }
    public GameObject BT_Town { get; private set; }
    /// <summary>
    /// Last sender passed to ClickRightButton, recorded even when it matches none of the three
    /// buttons.
    /// </summary>
    public GameObject currentRightButton;
    //fr
    GameObject FR_Info;
    GameObject FR_LevelUp;
    GameObject FR_Train;
    GameObject FR_Recover;
    /// <summary>
    /// Frame shown by the last ClickLeftButton. It is null until the first click and is hidden
    /// before the next frame is shown.
    /// </summary>
    GameObject LastFR;
    /// <summary>
    /// Selection marker of the head last clicked in either list. Train and recover share it, so
    /// picking in one tab hides the marker left in the other.
    /// </summary>
    GameObject selectSpirte;

    //基本信息FR
    //开荒
    public UILabel LB_FoodGet { get; private set; }
    public GameObject BT_GetFood { get; private set; }
    //升级
    public UITexture SP_TextureBig;
    public GameObject BT_LV_LevelUp { get; private set; }
    UIProgressBar PG_LevelUp;
    public GameObject BT_LV_CD { get; private set; }
    UILabel LB_LevelUpTime;
    UILabel LB_LevelUpOil;

    //训练
    public UIToggle TG_Train { get; private set; }
    GameObject PFB_Train_Mer;
    public GameObject BT_Train_Start  { get; private set; }
    GameObject Train_SelectedHero;
    GameObject Train_SelectedExp;
    UILabel LB_Train_Start_ExpAdd;
    UILabel LB_Train_Start_FoodDes;
    UILabel LB_Train_Start_FoodRest;
    UILabel LB_Train_Start_BulletsDes;
    UILabel LB_Train_Start_ButtetsRest;
    GameObject Train_Start_LevelUp;
    UILabel CDCost_Train;

    GameObject LB_Train_HeroLeft;
    GameObject LB_Train_HeroRight;

    UILabel LB_Train_Run_Exp;
    UILabel LB_Train_Run_SelcetName;
    UILabel LB_Train_Run_SelcetLv;
    UISprite SP_Train_Run_SelectIcon;

    public GameObject BT_Train_Cancle { get; private set; }
    public GameObject BT_Train_OKNow { get; private set; }
    UILabel LB_Train_Run_Time;
    UIProgressBar PB_Train_Run_Time;

    public GameObject BT_Train_Left;
    public GameObject BT_Train_Right;
    UILabel LB_Train_TimeInput;

    //修炼
    GameObject PFB_Recover_Mer;

    GameObject LB_Recover_HeroLeft;
    GameObject LB_Recover_HeroRight;

    GameObject LB_Recover_NumPool;

    UILabel LB_Recover_SelcetHp;
    UILabel LB_Recover_SelcetHpAdd;
    UIProgressBar PG_Recover_SelcetHp;
    UILabel LB_Recover_SelcetLevel;
    UILabel LB_Recover_SelcetName;
    UILabel LB_Recover_NeedTime;
    UISprite SP_Recover_SelcetIcon;

    public GameObject BT_Recover_Start { get; private set; }
    public GameObject BT_Recover_Cancle { get; private set; }
    public GameObject BT_Recover_OKNow { get; private set; }
    UILabel CDCost_Recover;
    UIProgressBar LB_Recover_Run_Time;
    UILabel LB_Recover_Run_HPAdd;
    UILabel LB_Recover_Run_RestTime;
    #endregion
    #region 初始化关联UI
    /// <summary>
    /// Paths are relative to the panel root or to the object passed as the second argument, so the
    /// prefab hierarchy must match these strings. All four frames end up hidden, so nothing shows
    /// until ClickLeftButton picks one.
    /// </summary>
    protected override void InitializeSPUI()
    {
        BT_Close = GetbyPath("Anchor_Center/BT_Close");

        LeftBT = GetbyPath("Anchor_Center/LeftBT");
        BT_Info = GetbyPath("BT_Info", LeftBT);
        BT_LevelUp = GetbyPath("BT_LevelUp", LeftBT);
        BT_Train = GetbyPath("BT_Train", LeftBT);
        BT_Recover = GetbyPath("BT_Recover", LeftBT);
        RightBT = GetbyPath("Anchor_Center/RightBT");
        BT_Farm = GetbyPath("BT_Farm", RightBT);
        BT_Prison = GetbyPath("BT_Prison", RightBT);
        BT_Town = GetbyPath("BT_Town", RightBT);
        BT_Select = GetbyPath("BT_Select", LeftBT).transform;
        


        //FR_Info
        FR_Info = GetbyPath("Anchor_Center/FR_Info");
        BT_GetFood = GetbyPath("FoodGet/BT_OK", FR_Info);
        LB_FoodGet = GetbyPath("FoodGet/LB_Num", FR_Info).GetComponent<UILabel>();


        //LevelUp
        FR_LevelUp = GetbyPath("Anchor_Center/FR_LevelUp");
        BT_LV_LevelUp = GetbyPath("NotMax/Start/BT_LevelUp", FR_LevelUp);
        BT_LV_CD = GetbyPath("NotMax/Runing/BT_OK", FR_LevelUp);

        //FR_Train
        FR_Train = GetbyPath("Anchor_Center/FR_Train");
        PFB_Train_Mer = GetbyPath("Start/SV_Hero/GD/HeroItem", FR_Train);
        TG_Train = GetbyPath("Start/Toggle", FR_Train).GetComponent<UIToggle>();
        BT_Train_Start = GetbyPath("Start/BT_Train", FR_Train);


        Train_SelectedHero = GetbyPath("Start/Choosing/HeroItem", FR_Train);
        Train_SelectedExp = GetbyPath("Start/Choosing/PG_EXP", FR_Train);
        LB_Train_Run_Exp = GetbyPath("Runing/Exp", FR_Train).GetComponent<UILabel>();
        LB_Train_Run_Time = GetbyPath("Runing/LB_Time", FR_Train).GetComponent<UILabel>();
        LB_Train_Run_SelcetLv = GetbyPath("Runing/HeroItem/LB_Level", FR_Train).GetComponent<UILabel>();
        PB_Train_Run_Time = GetbyPath("Runing/SL", FR_Train).GetComponent<UIProgressBar>();
        CDCost_Train = GetbyPath("Runing/TA_Oil/LB_Num", FR_Train).GetComponent<UILabel>();
        BT_Train_Cancle = GetbyPath("Runing/BT_Cancle", FR_Train);
        BT_Train_OKNow = GetbyPath("Runing/BT_OK", FR_Train);

        BT_Train_Left = GetbyPath("Start/Time/BT_Left", FR_Train);
        BT_Train_Right = GetbyPath("Start/Time/BT_Right", FR_Train);
        LB_Train_TimeInput = GetbyPath("Start/Time/LB_Time", FR_Train).GetComponent<UILabel>();

        LB_Train_Start_ExpAdd = GetbyPath("LB_Add", Train_SelectedExp).GetComponent<UILabel>();
        LB_Train_Start_BulletsDes = GetbyPath("Start/Choosing/TA_Bullets/LB_Num", FR_Train).GetComponent<UILabel>();
        LB_Train_Start_ButtetsRest = GetbyPath("Start/Choosing/TA_Bullets/LB_Rest", FR_Train).GetComponent<UILabel>();
        LB_Train_Start_FoodDes = GetbyPath("Start/Choosing/TA_Food/LB_Num", FR_Train).GetComponent<UILabel>();

        LB_Train_Start_FoodRest = GetbyPath("Start/Choosing/TA_Food/LB_Rest", FR_Train).GetComponent<UILabel>();

        Train_Start_LevelUp = GetbyPath("LvUp", Train_SelectedExp);

        LB_Train_HeroLeft = GetbyPath("Start/BT_Left", FR_Train);
        LB_Train_HeroRight = GetbyPath("Start/BT_Right", FR_Train);
        // Toggle changes run OnCheckStatusChange, which re-clamps trainTime and shows or hides the
        // bullets row.
        EventDelegate.Add(TG_Train.onChange, OnCheckStatusChange);


        //训练时间控制
        trainTime = 0;
        // SetTrainTimeLabel raises SetTrainRes only when it has a subscriber, so calling it during
        // setup works before any listener is attached.
        SetTrainTimeLabel();
        // Both arrows share one handler, which tells them apart by sender and receives both press
        // and release.
        UIEventListener.Get(BT_Train_Left).onPress += PressTrainTime;

        UIEventListener.Get(BT_Train_Right).onPress += PressTrainTime;
        //FR_Recover
        FR_Recover = GetbyPath("Anchor_Center/FR_Recover");
        PFB_Recover_Mer = GetbyPath("Start/SV_Hero/GD/HeroItem", FR_Recover);



        LB_Recover_HeroLeft = GetbyPath("Start/BT_Left", FR_Recover);
        LB_Recover_HeroRight = GetbyPath("Start/BT_Right", FR_Recover);


        LB_Recover_SelcetHp = GetbyPath("Start/Choosing/PG_HP/LB_Val", FR_Recover).GetComponent<UILabel>();
        LB_Recover_SelcetHpAdd = GetbyPath("Start/Choosing/PG_HP/LB_Add", FR_Recover).GetComponent<UILabel>();
        PG_Recover_SelcetHp = GetbyPath("Start/Choosing/PG_HP", FR_Recover).GetComponent<UIProgressBar>();
        LB_Recover_SelcetLevel = GetbyPath("Start/Choosing/HeroItem/LB_Level", FR_Recover).GetComponent<UILabel>();
        SP_Recover_SelcetIcon= GetbyPath("Start/Choosing/HeroItem/SP_Hero", FR_Recover).GetComponent<UISprite>();
        LB_Recover_SelcetName= GetbyPath("Start/Choosing/HeroItem/LB_Name", FR_Recover).GetComponent<UILabel>();
        LB_Recover_NeedTime = GetbyPath("Start/LB_Time", FR_Recover).GetComponent<UILabel>();
        BT_Recover_Start = GetbyPath("Start/BT_Recover", FR_Recover);

        BT_Recover_Cancle = GetbyPath("Runing/BT_Cancle", FR_Recover);
        BT_Recover_OKNow = GetbyPath("Runing/BT_OK", FR_Recover);
        CDCost_Recover = GetbyPath("Runing/TA_Oil/LB_Num", FR_Recover).GetComponent<UILabel>();
        LB_Recover_Run_Time = GetbyPath("Runing/SL", FR_Recover).GetComponent<UIProgressBar>();
        LB_Recover_Run_HPAdd = GetbyPath("Runing/LB_Hp", FR_Recover).GetComponent<UILabel>();
        LB_Recover_Run_RestTime = GetbyPath("Runing/LB_Time", FR_Recover).GetComponent<UILabel>();

        // The three right buttons share ClickRightButton. The left tab buttons are not wired in
        // this method.
        RegisterUIButtonClick(BT_Farm,ClickRightButton);
        RegisterUIButtonClick(BT_Prison, ClickRightButton);
        RegisterUIButtonClick(BT_Town, ClickRightButton);

        // Only one frame is visible at a time, chosen later by ClickLeftButton.
        FR_Info.SetActive(false);
        FR_LevelUp.SetActive(false);
        FR_Train.SetActive(false);
        FR_Recover.SetActive(false);


        //LEVELUP
        PG_LevelUp = GetbyPath("NotMax/Runing/SL", FR_LevelUp).GetComponent<UIProgressBar>();
        LB_LevelUpTime = GetbyPath("NotMax/Runing/SL/L", FR_LevelUp).GetComponent<UILabel>();
        LB_LevelUpOil = GetbyPath("NotMax/Runing/Item/Count", FR_LevelUp).GetComponent<UILabel>();
        SP_TextureBig = GetbyPath("Max/Val/SP_Big", FR_LevelUp).GetComponent<UITexture>();
    }

    /// <summary>
    /// Locks or unlocks a right button. The collider is toggled so a locked button gets no clicks,
    /// and the Icon and Lock children swap visibility. Only unlocking resets the tint to white;
    /// locking leaves the current color as it is.
    /// </summary>
    public void SetRightBtState(GameObject bt, bool canUse)
    {
        bt.GetComponent<BoxCollider>().enabled = canUse;
        bt.transform.FindChild("Icon").gameObject.SetActive(canUse);
        bt.transform.FindChild("Lock").gameObject.SetActive(!canUse);
        if (canUse)
        {
            bt.GetComponent<UISprite>().color =Color.white ;
        }
    }

    /// <summary>
    /// The sender gets depth 12, which SetDetph treats as the selected state, and its neighbours
    /// get lower depths so it draws on top. For example, clicking BT_Town gives farm 8, prison 10
    /// and town 12. The info frame's name sprite is then swapped and resized with MakePixelPerfect.
    /// A sender matching none of the three only updates currentRightButton.
    /// </summary>
    public void ClickRightButton(GameObject sender)
    {
        var LB_Info = GetbyPath("FR_Basic/SP_Name", FR_Info).GetComponent<UISprite>();
        currentRightButton = sender;
        if (sender == BT_Farm)
        {
            SetDetph(BT_Farm, 12);
            SetDetph(BT_Prison, 10);
            SetDetph(BT_Town, 8);
            LB_Info.spriteName = "nongchangdengji";
            LB_Info.MakePixelPerfect();
        }
        else if (sender == BT_Prison)
        {
            SetDetph(BT_Farm, 10);
            SetDetph(BT_Prison, 12);
            SetDetph(BT_Town, 10);
            LB_Info.spriteName = "jianyudengji";
            LB_Info.MakePixelPerfect();
        }
        else if ( sender == BT_Town)
        {
            SetDetph(BT_Farm, 8);
            SetDetph(BT_Prison, 10);
            SetDetph(BT_Town, 12);
            LB_Info.spriteName = "xiaozhendengji";
            LB_Info.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Sets the button's depth, and every direct child's depth to depth + 1 so children draw above
    /// it. Every child must carry a UISprite or the depth write fails. Depth 12 is the only value
    /// treated as selected: it shows Choose, draws Icon fully opaque and tints the button white.
    /// Any other depth hides Choose, sets Icon's alpha to 128 of 255 and tints the button gray.
    /// </summary>
    private void SetDetph(GameObject bt, int depth)
    {
        bt.GetComponent<UISprite>().depth = depth;
        foreach(Transform c in bt.transform)
        {
            c.GetComponent<UISprite>().depth = depth + 1;
            if (c.name == "Choose")
            {
                if (depth == 12)
                {
                    c.gameObject.SetActive(true);
                }
                else
                {
                    c.gameObject.SetActive(false);
                }
            }
            if (c.name == "Icon")
            {
                if (depth == 12)
                {
                    c.GetComponent<UIWidget>().color = Color.white;
                }
                else
                {
                    c.GetComponent<UIWidget>().color = new Color32(255, 255, 255, 128);
                }
            }
        }
        if (depth == 12)
        {
            bt.gameObject.GetComponent<UISprite>().color = Color.white;
        }
        else
        {
            bt.gameObject.GetComponent<UISprite>().color = Color.gray;
        }

    }

    /// <summary>
    /// Hides the previous frame, shows the one matching the sender, and moves the BT_Select
    /// highlight onto the sender, copying its label text. A sender matching none of the four tabs
    /// leaves LastFR unchanged, so the previous frame is shown again. If there is no previous
    /// frame, LastFR stays null and the SetActive call throws.
    /// </summary>
    public void ClickLeftButton(GameObject sender)
    {
        if (LastFR != null)
        {
            LastFR.SetActive(false);
        }
        if (sender==BT_Info)
        {
            LastFR = FR_Info;
        }
        else if (sender == BT_LevelUp)
        {
            LastFR = FR_LevelUp;
        }
        else if(sender == BT_Train)
        {
            LastFR = FR_Train;
        }
        else if(sender==BT_Recover)
        {
            LastFR= FR_Recover;
        }
        LastFR.SetActive(true);
        BT_Select.localPosition = sender.transform.localPosition;
        BT_Select.GetComponentInChildren<UILabel>().text = sender.GetComponentInChildren<UILabel>().text;
    }
    public void SetTitle(string str)
    {
        GetbyPath("Anchor_Center/LB_Title").GetComponent<UILabel>().text = str;
    }

    /// <summary>
    /// str is optional. Null or empty leaves the LB_Info label showing whatever it had before.
    /// </summary>
    public void RefreshInfo(BasicInfo baseInfo,string str="")
    {
        SetBasicInfo(GetbyPath("FR_Basic", FR_Info), baseInfo);
        if (!string.IsNullOrEmpty(str))
        {
            SetLabelText(GetbyPath("LB_Info", FR_Info), str);
        }
    }

    /// <summary>
    /// Fills the LB_Level, LB_Food, LB_Exp and LB_Recover labels under obj by formatting each value
    /// into a localized word. Level uses one word id, while food, exp and hp share another. Serves
    /// the info frame and the From, To and Max groups of the level-up frame, so each of these must
    /// have all four children.
    /// </summary>
    void SetBasicInfo(GameObject obj,BasicInfo baseInfo)
    {
        string level = string.Format(Language.Instance.GetWord(1000039), baseInfo.level);
        string food=string.Format(Language.Instance.GetWord(1000040),baseInfo.food);
        string exp = string.Format(Language.Instance.GetWord(1000040), baseInfo.exp);
        string hp= string.Format(Language.Instance.GetWord(1000040), baseInfo.hp);
        SetLabelText(GetbyPath("LB_Level",obj),level);
        SetLabelText(GetbyPath("LB_Food", obj), food);
        SetLabelText(GetbyPath("LB_Exp", obj), exp);
        SetLabelText(GetbyPath("LB_Recover", obj), hp);
    }

    /// <summary>
    /// When max is true, only the Max group shows, filled with now. Otherwise NotMax shows now
    /// beside next, and cding chooses between two groups. Runing is the group whose bar and labels
    /// CountDownLevelUp updates. Start shows allTime in a localized format, the item count as
    /// nowC/needC (for example 3/5) and the item icon.
    /// </summary>
    public void RefreshLevelStart(BasicInfo now,BasicInfo next,int needC,int nowC,string icon,bool cding,int allTime,bool max=false)
    {
        GetbyPath("Max", FR_LevelUp).SetActive(max);
        GetbyPath("NotMax", FR_LevelUp).SetActive(!max);
        if (max)
        {
            SetBasicInfo(GetbyPath("Max/Val", FR_LevelUp), now);
        }
        else
        {
            SetBasicInfo(GetbyPath("NotMax/Basic/FR_From", FR_LevelUp), now);
            SetBasicInfo(GetbyPath("NotMax/Basic/FR_To", FR_LevelUp), next);
            if (!cding)
            {

                GetbyPath("NotMax/Start", FR_LevelUp).SetActive(true);
                GetbyPath("NotMax/Runing", FR_LevelUp).SetActive(false);
                string timeText = string.Format(Language.Instance.GetWord(1000409), allTime);
                SetLabelText(GetbyPath("NotMax/Start/LB_Time", FR_LevelUp), timeText);
                string str = nowC + "/" + needC;
                SetLabelText(GetbyPath("NotMax/Start/Item/Count", FR_LevelUp), str);
                GetbyPath("NotMax/Start/Item/Icon", FR_LevelUp).GetComponent<UISprite>().spriteName = icon;
            }
            else
            {
                GetbyPath("NotMax/Start", FR_LevelUp).SetActive(false);
                GetbyPath("NotMax/Runing", FR_LevelUp).SetActive(true);
            }
        }
    }

    /// <summary>
    /// Loads path + "1" into both the level-up background and the info picture, and path + "2" into
    /// the big texture of the Max group. Resources.Load returns null for a missing asset, and the
    /// as-cast yields null for a non-texture, so that texture is then set to null.
    /// </summary>
    public void SetPic(string path)
    {
        GetbyPath("NotMax/Basic/BG/BG", FR_LevelUp).GetComponent<UITexture>().mainTexture = Resources.Load(path + "1") as Texture2D;
        GetbyPath("FR_Basic/SP_Big", FR_Info).GetComponent<UITexture>().mainTexture = Resources.Load(path + "1") as Texture2D;
        SP_TextureBig.mainTexture = Resources.Load(path + "2") as Texture2D;
    }

    //val=正数用时比例 restTime -oil
    public void CountDownLevelUp(float val,int restTime,int oil)
    {
        // val is the progress bar fraction. Anything above 1 is ignored, so the bar and labels
        // keep their last values. The oil cost is shown negated, so 30 displays as -30, and
        // restTime is formatted by HelpUtil.FormatTime.
        if (val > 1)
        {
            return;
        }
        PG_LevelUp.value = val;
        LB_LevelUpTime.text = HelpUtil.FormatTime(restTime, 1000410);
        LB_LevelUpOil.text = (-oil).ToString();
    }

    /// <summary>
    /// Per-unit row passed in by callers. exp, thisLvExp and nextLvExp are absolute totals, and the
    /// bar shows (exp - thisLvExp) / (nextLvExp - thisLvExp), so exp 150 between 100 and 300 fills
    /// 50/200 = 0.25. A repeated id still creates two heads, but both resolve to the last entry
    /// stored in merDic.
    /// </summary>
    public struct MerUIData
    {
        public int id;
        public string name;
        public int exp;
        public int thisLvExp;
        public int nextLvExp;
        public int lv;
        public string icon;

        public int hp;//recover use
        public int maxHp;//recover use
        public int dHp;//for sort use
        /// <summary>
        /// Shown through HelpUtil.FormatTime when the unit is clicked in the recover tab.
        /// </summary>
        public int NeedRecoverTime;
    }
       /// <summary>
       /// Shared by the train and recover lists and cleared by each refresh, so only heads built by
       /// the latest RefreshTrain or RefreshRecover can be looked up. Keys are ids, matching each
       /// clone's name.
       /// </summary>
       Dictionary<int,MerUIData> merDic = new Dictionary<int, MerUIData>();
    /// <summary>
    /// Resets trainTime to 0, raising SetTrainRes if it has a subscriber, and rebuilds merDic.
    /// passTime &gt;= allTime means nothing is training, so the Start view shows Empty until a head
    /// is picked, with both arrows disabled, the bullets row hidden and one head cloned per unit.
    /// Otherwise the Runing view shows merList[0], so the list must then hold at least one entry,
    /// together with food and bullets.
    /// </summary>
    public void RefreshTrain(List<MerUIData> merList,int food, int bullets, int passTime, int allTime,int allBullet=0,int allFood=0)
    {

        trainTime = 0; 
        SetTrainTimeLabel();
        merDic.Clear();
        if (passTime >= allTime)
        {

            GetbyPath("Start", FR_Train).SetActive(true);
            GetbyPath("Runing", FR_Train).SetActive(false);
            ButtonEnable(BT_Train_Left, false);
            ButtonEnable(BT_Train_Right, false);
            GetbyPath("Start/Choosing", FR_Train).SetActive(false);
            GetbyPath("Start/Choosing/TA_Bullets", FR_Train).SetActive(false);
            GetbyPath("Start/Empty", FR_Train).SetActive(true);
            LB_Train_TimeInput.text ="0";
            ButtonEnable(BT_Train_Right, false);
            ButtonEnable(BT_Train_Left, false);
            ShowTrainButtets(false);
            DeleteBrothers(PFB_Train_Mer);
            // Sorts the caller's list in place, highest level first. List.Sort is not stable, so
            // units of equal level may come out in any order.
            merList.Sort((A, B) => B.lv.CompareTo(A.lv));
            foreach (MerUIData c in merList)
            {
                merDic[c.id] = c;
                // Each clone goes under the template's parent and is named by its id, which
                // ClickHead parses back to find the entry in merDic.
                GameObject go = Instantiate(PFB_Train_Mer);
                go.transform.parent = PFB_Train_Mer.transform.parent;
                go.transform.localScale = Vector3.one;
                (go).name = (c.id).ToString();
                go.SetActive(true);
                GetbyPath("SP_Hero",go).GetComponent<UISprite>().spriteName = c.icon;
                // Float division, so nextLvExp equal to thisLvExp gives Infinity or NaN instead of
                // an exception.
                GetbyPath("PG_Exp", go).GetComponent<UIProgressBar>().value = (c.exp - c.thisLvExp) * 1f / (c.nextLvExp - c.thisLvExp);
                GetbyPath("LB_Level", go).GetComponent<UILabel>().text = c.lv.ToString();
                RegisterUIButtonClick(go, ClickHead);
            }
            // Asks the NGUI grid to lay out the new children on its next update.
            PFB_Train_Mer.transform.parent.gameObject.GetComponent<UIGrid>().repositionNow = true;

            // More than five heads enables scrolling and the arrows. Removing each handler before
            // adding it keeps a single subscription across repeated refreshes.
            if (merList.Count > 5)
            {
                LB_Train_HeroLeft.transform.parent.FindChild("SV_Hero").GetComponent<UIScrollView>().enabled = true;
                LB_Train_HeroLeft.SetActive(true);
                LB_Train_HeroRight.SetActive(true);
                UIEventListener.Get(LB_Train_HeroLeft).onClick -= new UIEventListener.VoidDelegate(LeftHeroHead);
                UIEventListener.Get(LB_Train_HeroLeft).onClick += new UIEventListener.VoidDelegate(LeftHeroHead);
                UIEventListener.Get(LB_Train_HeroRight).onClick -= new UIEventListener.VoidDelegate(RightHeroHead);
                UIEventListener.Get(LB_Train_HeroRight).onClick += new UIEventListener.VoidDelegate(RightHeroHead);
            }
            else
            {
                LB_Train_HeroLeft.transform.parent.FindChild("SV_Hero").GetComponent<UIScrollView>().enabled = false;
                LB_Train_HeroLeft.SetActive(false);
                LB_Train_HeroRight.SetActive(false);
            }

        }
        else
        {

            GetbyPath("Start", FR_Train).SetActive(false);
            GetbyPath("Runing", FR_Train).SetActive(true);
            GetbyPath("Runing/HeroItem/SP_Hero", FR_Train).GetComponent<UISprite>().spriteName = merList[0].icon;
            GetbyPath("Runing/HeroItem/LB_Level", FR_Train).GetComponent<UILabel>().text = merList[0].lv.ToString();
            GetbyPath("Runing/HeroItem/LB_Name", FR_Train).GetComponent<UILabel>().text = (merList[0].name);
            GetbyPath("Runing/LB_Food", FR_Train).GetComponent<UILabel>().text = (food.ToString());
            var boom = GetbyPath("Runing/LB_Bullet", FR_Train);
            // The bullet label shows only for a positive count.
            boom.SetActive(bullets > 0);
            boom.GetComponent<UILabel>().text = (bullets.ToString());
        }
    }

    /// <summary>
    /// Springs the list panel back to a fixed start position. SV_Hero is looked up beside the
    /// clicked arrow, so the same handler serves both the train and recover frames.
    /// </summary>
    private void LeftHeroHead(GameObject go)
    {

        SpringPanel target = go.transform.parent.FindChild("SV_Hero").GetComponent<SpringPanel>();
        target.target = new Vector3(-241, 112, 0);
        target.enabled = true;
    }

    /// <summary>
    /// Springs the list toward its far end. count is the number of children in SV_Hero/GD minus
    /// one, and x = 230 - 95 * count, so 8 children give count 7 and x = 230 - 665 = -435. The y
    /// and z match LeftHeroHead.
    /// </summary>
    void RightHeroHead(GameObject go)
    {
        SpringPanel target = go.transform.parent.FindChild("SV_Hero").GetComponent<SpringPanel>();
        int count = go.transform.parent.FindChild("SV_Hero/GD").transform.childCount - 1;
        target.target = new Vector3(230 + (-95 * count), 112, 0);
        target.enabled = true;

    }

    /// <summary>
    /// On the first pick after a refresh, the Empty placeholder gives way to Choosing and the
    /// add-time arrow is enabled. The previous marker is hidden, and the chosen unit's level, icon,
    /// name and exp bar are copied into the Choosing area.
    /// </summary>
    private void ClickHead(GameObject sender)
    {
        if (GetbyPath("Start/Empty", FR_Train).activeInHierarchy)
        {
            GetbyPath("Start/Choosing", FR_Train).SetActive(true);
            GetbyPath("Start/Empty", FR_Train).SetActive(false);
            ButtonEnable(BT_Train_Right, true);
        }

        if (selectSpirte != null)
        {
            selectSpirte.SetActive(false);
        }
        // The clone's name must still be the id string set in RefreshTrain, or the parse or the
        // lookup fails.
        var data = merDic[int.Parse(sender.name)];
        selectid = data.id;
        selectSpirte = (sender.transform.FindChild("SP_Stu")).gameObject;
        selectSpirte.SetActive(true);
        GetbyPath("LB_Level", Train_SelectedHero).GetComponent<UILabel>().text = data.lv.ToString();
        GetbyPath("SP_Hero", Train_SelectedHero).GetComponent<UISprite>().spriteName = data.icon;
        GetbyPath("LB_Name", Train_SelectedHero).GetComponent<UILabel>().text = data.name;
        GetbyPath("LB_Val", Train_SelectedExp).GetComponent<UILabel>().text = (data.exp - data.thisLvExp) + "/" + (data.nextLvExp - data.thisLvExp);
        Train_SelectedExp.GetComponent<UIProgressBar>().value = (data.exp - data.thisLvExp) * 1f / (data.nextLvExp - data.thisLvExp);
        currentExp = data.exp;
        // Raised without a null check, so a SetTrainRes subscriber must be attached before any
        // head is clicked.
        SetTrainRes(trainTime, currentExp);
    }

    /// <summary>
    /// Signature of SetTrainRes: the chosen hours and the selected unit's total exp.
    /// </summary>
    public delegate void SetResFrom(int hour, int exp);
    public event SetResFrom SetTrainRes;



    /// <summary>
    /// Kept between minTrainTime and maxTrainTime by the handlers, and reset to 0 by InitializeSPUI
    /// and every RefreshTrain.
    /// </summary>
    int trainTime;
    /// <summary>
    /// exp of the last head clicked in the train tab. It is 0 before any pick.
    /// </summary>
    int currentExp;

    /// <summary>
    /// Copies the current choice out: selectid as it stands, trainTime as the hours, and the toggle
    /// state as isDouble.
    /// </summary>
    public void GetTrainInfo(ref int id, ref int hour,ref bool isDouble)
    {
        isDouble = TG_Train.value;
        id = selectid;
        hour = trainTime;
    }
    /// <summary>
    /// Each change of trainTime made in the hold and tap handlers goes through here, so the label
    /// and SetTrainRes listeners move together.
    /// </summary>
    void SetTrainTimeLabel()
    {
        LB_Train_TimeInput.text = trainTime.ToString();
        if(SetTrainRes!=null)
        { SetTrainRes(trainTime, currentExp); }

    }
    /// <summary>
    /// Shows the cost of the pending training. Remaining stock is allFood - food and allBullet -
    /// bullets, colored with NGUI tags: red when below foodU or bulletU, black otherwise. For
    /// example, allFood 500, food 120 and foodU 400 give 380, which is below 400, so the label
    /// reads [ff0000]380[-]. Costs show negated, and leveled above 0 shows the level-up badge with
    /// that level.
    /// </summary>
    public void SetTrain(int foodU,int bulletU,int bullets, int food,int allBullet=0,int allFood=0, int addExp=0, int leveled=0)
    {
        string foodRest;
        if (allFood - food < foodU)
        { foodRest = "[ff0000]" + (allFood - food) + "[-]"; }
        else
        { foodRest = "[000000]" + (allFood - food) + "[-]"; }
        string buttetsRest;
        if (allBullet - bullets < bulletU)
        { buttetsRest = "[ff0000]" + (allBullet - bullets) + "[-]"; }
        else
        { buttetsRest = "[000000]" + (allBullet - bullets) + "[-]"; }
 
        LB_Train_Start_ExpAdd.text = "+" + addExp;
        LB_Train_Start_FoodDes.text = (0 - food).ToString();
        LB_Train_Start_FoodRest.text = foodRest;
        LB_Train_Start_BulletsDes.text = (0 - bullets).ToString();
        LB_Train_Start_ButtetsRest.text = buttetsRest;
       
        if (leveled>0)
        {
            Train_Start_LevelUp.SetActive(true);
            Train_Start_LevelUp.transform.FindChild("LB_Level").GetComponent<UILabel>().text = leveled.ToString();
        }
        else
        {
            Train_Start_LevelUp.SetActive(false);
        }
    }



    /// <summary>
    /// A negative second is ignored. Otherwise it updates the running view: level, oil cost shown
    /// negated, the bar at val, an exp line with expNow and expNext in different NGUI colors, and
    /// the remaining time.
    /// </summary>
    public void RefreshTrainCD(float val,int second,int lv,int expNow,int expNext, int needOil)
    {
        if (second < 0)
        {
            return;
        }
        LB_Train_Run_SelcetLv.text = lv.ToString();
        CDCost_Train.text = (0-needOil).ToString();
        PB_Train_Run_Time.value= val;
        string str = "[000000]{0} {1}     [534730FF]NEXT {2}[-]";
        LB_Train_Run_Exp.text = string.Format(str, Language.Instance.GetWord(1000008), expNow, expNext);
        LB_Train_Run_Time.text = HelpUtil.FormatTime(second, 1000410);
    }

    /// <summary>
    /// Which time arrow is held down. Set on press and cleared on release by PressTrainTime, and
    /// read in FixedUpdate.
    /// </summary>
    bool leftBtPress, rightBtPress;
    /// <summary>
    /// realtimeSinceStartup at the last press of either arrow. Releasing within 0.2 s of it counts
    /// as a tap.
    /// </summary>
    float clickTime;


    /// <summary>
    /// Recomputes maxTrainTime from the toggle, then handles press and release. A press only
    /// records state. A release under 0.2 s is a tap that moves trainTime by one within its bound
    /// and disables the arrow that reached it. A longer release means FixedUpdate has already moved
    /// the value, so only the arrows' enabled states are set.
    /// </summary>
    public void PressTrainTime(GameObject sender, bool press)
    {
        if (TG_Train.value)
        {
            maxTrainTime = Mathf.Min(maxTrainTimeDoblue, maxTrainTimeSingle);
        }
        else
        {
            maxTrainTime = maxTrainTimeSingle;
        }

        if (sender == BT_Train_Right)
        {
            rightBtPress = press;
            if (press)
            {
                clickTime = Time.realtimeSinceStartup;
            }
            else if(Time.realtimeSinceStartup-clickTime<0.2f)
            {
                // With max 6, a tap at 5 gives 6 and disables the right arrow. A tap at 6 changes
                // nothing.
                if (trainTime < maxTrainTime)
                {
                    ButtonEnable(BT_Train_Left, true);
                    trainTime += 1;
                    SetTrainTimeLabel();
                    if (trainTime >= maxTrainTime)
                    { ButtonEnable(BT_Train_Right, false); }
                }
            }
            else
            {
                if (trainTime >= maxTrainTime)
                { ButtonEnable(BT_Train_Right, false); }
                if (trainTime >= 0)
                { ButtonEnable(BT_Train_Left, true); }
            }

        }
        else
        {
            leftBtPress = press;
            if (press)
            {
                clickTime = Time.realtimeSinceStartup;
            }
            else if (Time.realtimeSinceStartup - clickTime < 0.2f)
                
            {

                // A tap down stops at minTrainTime. Enabling the right arrow undoes any disable
                // left from reaching the max.
                if (trainTime> minTrainTime)
                {
                    ButtonEnable(BT_Train_Right, true);
                    trainTime -= 1;
                    SetTrainTimeLabel();
                    if (trainTime <= minTrainTime)
                    { ButtonEnable(BT_Train_Left, false); }
                }
            }
            else
            {
                ButtonEnable(BT_Train_Right, true);
                if (trainTime <= minTrainTime)
                { ButtonEnable(BT_Train_Left, false); }
            }

        }

    }

    /// <summary>
    /// While an arrow has been held for 0.2 s or more, each call moves trainTime by the held time
    /// in whole seconds rounded up, clamped to the bounds. Held 1.3 s, each call moves it by 2, so
    /// the change speeds up the longer the arrow is held. Real time is used, so Time.timeScale has
    /// no effect. Arrow enabled states are left to the release in PressTrainTime.
    /// </summary>
    public void FixedUpdate()
    {
        if (leftBtPress)
        {
            if (Time.realtimeSinceStartup - clickTime >= 0.2f)
            {
                int x = (int)Mathf.Ceil(Time.realtimeSinceStartup - clickTime);
                if (trainTime - x > minTrainTime)
                {
                    trainTime -= x;
                }
                else
                {
                    trainTime = minTrainTime;
                }
                SetTrainTimeLabel();
            }
        }
        if (rightBtPress)
        {
            if (Time.realtimeSinceStartup - clickTime >= 0.2f)
            {
                int x = (int)Mathf.Ceil(Time.realtimeSinceStartup - clickTime);
                if ( trainTime+x  <maxTrainTime )
                {
                    trainTime += x;
                }
                else
                { 
                    trainTime = maxTrainTime;
                }
                    SetTrainTimeLabel();
            }
        }

    }
    /// <summary>
    /// Runs on toggle change. It notifies SetTrainRes listeners, shows the bullets row only for
    /// double training, recomputes maxTrainTime and clamps trainTime down to it, so 10 hours with a
    /// double limit of 6 becomes 6. The right arrow is then enabled below the max, and the left
    /// arrow above 0.
    /// </summary>
    void OnCheckStatusChange()
    {
        bool isDouble = TG_Train.value;
        if (SetTrainRes != null)
        { SetTrainRes(trainTime, currentExp); }
        ShowTrainButtets(isDouble);
        if (isDouble)
        {
            maxTrainTime = Mathf.Min(maxTrainTimeDoblue, maxTrainTimeSingle);
        }
        else
        {
            maxTrainTime = maxTrainTimeSingle;
        }

        if (trainTime > maxTrainTime)
        {
            trainTime = maxTrainTime;
            SetTrainTimeLabel();
        }
            ButtonEnable(BT_Train_Right, trainTime < maxTrainTime);
            ButtonEnable(BT_Train_Left, trainTime > 0);
       
    }

    /// <summary>
    /// Grows the Choosing background from 100 to 148 high and lowers the time row from y -115 to
    /// -148 when the bullets row is shown. Both are reversed when it is hidden.
    /// </summary>
    void ShowTrainButtets(bool show)
    {
        var sp = GetbyPath("Start/Choosing/BG", FR_Train);
        if (show)
        {
            sp.GetComponent<UISprite>().height = 148;
            GetbyPath("Start/Time", FR_Train).transform.localPosition = new Vector3(88, -148, 0);
        }
        else
        {
            sp.GetComponent<UISprite>().height = 100;
            GetbyPath("Start/Time", FR_Train).transform.localPosition = new Vector3(88, -115, 0);
        }

        GetbyPath("Start/Choosing/TA_Bullets", FR_Train).SetActive(show);

    }

    #region 
    /// <summary>
    /// Same shape as RefreshTrain for the recover tab. With passTime &gt;= allTime it rebuilds the
    /// heads, sorted by dHp largest first, each with an HP bar of hp / maxHp. Otherwise the Runing
    /// view shows merList[0], which must exist. It leaves trainTime alone but clears merDic, so
    /// only heads built by this call can be looked up afterwards.
    /// </summary>
    public void RefreshRecover(List<MerUIData> merList, int oil,int allOil,  int passTime, int allTime)
    {
        merDic.Clear();
        if (passTime >= allTime)
        {
            // The need-time label stays hidden until a head is clicked.
            LB_Recover_NeedTime.gameObject.SetActive(false);
            GetbyPath("Start", FR_Recover).SetActive(true);
            GetbyPath("Runing", FR_Recover).SetActive(false);

            GetbyPath("Start", FR_Recover).SetActive(true);
            GetbyPath("Runing", FR_Recover).SetActive(false);
            GetbyPath("Start/Choosing", FR_Recover).SetActive(false);
            GetbyPath("Start/Empty", FR_Recover).SetActive(true);
            DeleteBrothers(PFB_Recover_Mer);
            merList.Sort((A, B) => B.dHp.CompareTo(A.dHp));
            foreach (MerUIData c in merList)
            {
                merDic[c.id] = c;
                GameObject go = Instantiate(PFB_Recover_Mer);
                go.transform.parent = PFB_Recover_Mer.transform.parent;
                go.transform.localScale = Vector3.one;
                (go).name = (c.id).ToString();
                GetbyPath("SP_Hero", go).GetComponent<UISprite>().spriteName = c.icon;
                GetbyPath("LB_Level", go).GetComponent<UILabel>().text = c.lv.ToString();
                // Float division, so maxHp 0 yields Infinity or NaN rather than throwing.
                GetbyPath("PG_HP", go).GetComponent<UIProgressBar>().value = (1f * c.hp / c.maxHp);
                go.SetActive(true);
                RegisterUIButtonClick(go, ClickHeadRecover);
            }
            PFB_Recover_Mer.transform.parent.gameObject.GetComponent<UIGrid>().repositionNow = true;

            if (merList.Count > 5)
            {
                LB_Recover_HeroLeft.transform.parent.FindChild("SV_Hero").GetComponent<UIScrollView>().enabled = true;
                LB_Recover_HeroRight.SetActive(true);
                LB_Recover_HeroLeft.SetActive(true);
                UIEventListener.Get(LB_Recover_HeroLeft).onClick -= new UIEventListener.VoidDelegate(LeftHeroHead);
                UIEventListener.Get(LB_Recover_HeroLeft).onClick += new UIEventListener.VoidDelegate(LeftHeroHead);
                UIEventListener.Get(LB_Recover_HeroRight).onClick -= new UIEventListener.VoidDelegate(RightHeroHead);
                UIEventListener.Get(LB_Recover_HeroRight).onClick += new UIEventListener.VoidDelegate(RightHeroHead);
            }
            else
            {
                LB_Recover_HeroLeft.transform.parent.FindChild("SV_Hero").GetComponent<UIScrollView>().enabled = false;
                LB_Recover_HeroLeft.SetActive(false);
                LB_Recover_HeroRight.SetActive(false);
            }

        }
        else
        {
            GetbyPath("Start", FR_Recover).SetActive(false);
            GetbyPath("Runing", FR_Recover).SetActive(true);
            GetbyPath("Runing/HeroItem/SP_Hero", FR_Recover).GetComponent<UISprite>().spriteName = merList[0].icon;
            GetbyPath("Runing/HeroItem/LB_Level", FR_Recover).GetComponent<UILabel>().text = merList[0].lv.ToString();
            GetbyPath("Runing/HeroItem/LB_Name", FR_Recover).GetComponent<UILabel>().text = (merList[0].name);
        }
    }

    /// <summary>
    /// Ignores a negative second. Otherwise it shows the oil cost negated, the bar at val, the HP
    /// gain with a plus sign and the remaining time.
    /// </summary>
    public void RefreshRecoverCD(float val, int second,int hpAdd, int needOil)
    {
        if (second < 0)
        {
            return;
        }
        CDCost_Recover.text =  (0 - needOil).ToString();
        LB_Recover_Run_Time.value = val;
        LB_Recover_Run_HPAdd.text = ("+" + hpAdd);
        LB_Recover_Run_RestTime.text = HelpUtil.FormatTime(second, 1000410);
    }
    /// <summary>
    /// Records recoverSelectId and fills the Choosing area with the clicked unit. The shown gain is
    /// maxHp - hp, so hp 40 of 100 shows +60. Empty gives way to Choosing only on the first pick,
    /// and NeedRecoverTime is formatted with the one-argument HelpUtil.FormatTime.
    /// </summary>
    private void ClickHeadRecover(GameObject sender)
    {
      
        if (selectSpirte != null)
        {
            selectSpirte.SetActive(false);
        }
        var data = merDic[int.Parse(sender.name)];
        recoverSelectId = data.id;
        LB_Recover_NeedTime.gameObject.SetActive(true); 
        if (GetbyPath("Start/Empty", FR_Recover).activeInHierarchy)
        {
            GetbyPath("Start/Choosing", FR_Recover).SetActive(true);
            GetbyPath("Start/Empty", FR_Recover).SetActive(false);
        }

        selectSpirte = (sender.transform.FindChild("SP_Stu")).gameObject;
        selectSpirte.SetActive(true);
        LB_Recover_SelcetLevel.text = data.lv.ToString();
        SP_Recover_SelcetIcon.spriteName = data.icon;
        PG_Recover_SelcetHp.value = 1f * data.hp / data.maxHp;
        LB_Recover_SelcetHp.text = data.hp + "/" + data.maxHp;
        if (!LB_Recover_SelcetHpAdd.gameObject.activeInHierarchy)
        { LB_Recover_SelcetHpAdd.gameObject.SetActive(true); }
        LB_Recover_SelcetHpAdd.text = "+" + (data.maxHp - data.hp);
        LB_Recover_NeedTime.text = HelpUtil.FormatTime(data.NeedRecoverTime);
        LB_Recover_SelcetName.text = data.name;

    }

    /// <summary>
    /// RefreshRecover does not reset recoverSelectId, so a pick made in an earlier list is still
    /// returned.
    /// </summary>
    public void GetRecoverInfo(ref int id)
    {
        id = recoverSelectId;
    }

    #endregion
    #endregion
    /// <summary>
    /// The four values SetBasicInfo shows for one level.
    /// </summary>
    public struct BasicInfo
    {
        public int level;
        public int food;
        public int exp;
        public int hp;
    }

}
