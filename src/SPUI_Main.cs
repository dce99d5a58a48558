/*
 * Drives the main map screen: InitializeSPUI looks up every widget by hierarchy path, and callers
 * then push game state through public setters that toggle, tint and label those widgets. Timed
 * displays share state with coroutines: SetMainResSate, SetSecondaryResSate and
 * SetUnlimitedResSate append entries to two lists that the per-frame ChangeTime loop, started in
 * OnEnable, turns into progress-bar values and countdown labels until ClaarCountDown empties them.
 * The clock, the next-wave countdown and the discount timer each run their own coroutine based on
 * Time.realtimeSinceStartup. Map fades, event buttons and the drawing progress widget are built or
 * tweened on demand. EnableUIResPointEventOil switches the map's colliders together and records
 * the ones it disables so they can be restored.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

/// <summary>
/// 主场景界面
/// </summary>
public class SPUI_Main : SPUI_Panel
{
    #region 宏闭环


    /// <summary>
    /// 响应点枚举变色
    /// </summary>
    public enum EResPointColor
    {
        /// <summary>
        /// 白色
        /// </summary>
        White = 0,


        /// <summary>
        /// 红色
        /// </summary>
        Red = 2,


        /// <summary>
        /// 绿色
        /// </summary>
        Green = 4,


        /// <summary>
        /// 完整颜色
        /// </summary>
        Colorful = 5
    }


    #endregion


    #region 类

    /// <summary>
    /// 响应点数据
    /// </summary>
    private class ResPointsData
    {
        /// <summary>
        /// Set by FindChildObj to the direct parent of the widget in obj, which is not necessarily
        /// the map button itself.
        /// </summary>
        public GameObject currResPointName;
        /// <summary>
        /// A descendant of a map button that was active and had a UIWidget when it was scanned.
        /// </summary>
        public GameObject obj;
        /// <summary>
        /// Widget color captured at scan time; ButtonsFadeOut and ButtonsFadeIn tween from it and
        /// keep its RGB, changing only alpha.
        /// </summary>
        public Color currentColor;
    }

    /// <summary>
    /// 主资源采集时间的数据
    /// </summary>
    private class MainResCdData
    {
        /// <summary>
        /// Object with a UIProgressBar that ChangeTime drives; it is hidden on completion when
        /// hideOnCmp is true.
        /// </summary>
        public GameObject obj;
        /// <summary>
        /// Whole seconds of Time.realtimeSinceStartup when the entry was created; the cast
        /// truncates, so the dropped fraction counts as elapsed time.
        /// </summary>
        public int startTime;
        /// <summary>
        /// Rewritten every frame by ChangeTime as elapsed seconds: realtime minus startTime plus
        /// passTime.
        /// </summary>
        public float currentTime;
        /// <summary>
        /// Seconds already elapsed when the entry was made; every setter stores the caller's value
        /// plus one.
        /// </summary>
        public int passTime;
        /// <summary>
        /// Total duration in seconds; the bar shows 1 - currentTime / allTime.
        /// </summary>
        public int allTime;
        /// <summary>
        /// Gathering bars from SetSecondaryResSate set this to false, so they stay visible after
        /// finishing.
        /// </summary>
        public bool hideOnCmp = true;
    }

    /// <summary>
    /// 副资源采集时间的数据
    /// </summary>
    private class GatherUIData
    {
        /// <summary>
        /// Countdown label that ChangeTime rewrites as allTime minus the whole elapsed seconds.
        /// </summary>
        public UILabel obj;
        /// <summary>
        /// Truncated realtime at creation, as in MainResCdData.
        /// </summary>
        public int startTime;
        /// <summary>
        /// Elapsed seconds recomputed each frame by ChangeTime.
        /// </summary>
        public float currentTime;
        /// <summary>
        /// Caller's elapsed value plus one, as in MainResCdData.
        /// </summary>
        public int passTime;
        /// <summary>
        /// Total seconds; once elapsed reaches allTime + 1 the label stops updating and keeps its
        /// last text.
        /// </summary>
        public int allTime;
    }

    

    
    #endregion


    #region 视图元素
    /// <summary>
    /// 设置按钮
    /// </summary>
    public GameObject BT_Setting { get; private set; }

    /// <summary>
    /// 排行榜
    /// </summary>
    public GameObject BT_Rangking { get; private set; }

    /// <summary>
    /// 避难难民统计
    /// </summary>
    public GameObject BT_People { get; private set; }

    /// <summary>
    /// 成就按钮.
    /// </summary>
    public GameObject BT_Achievement { get; private set; }

    /// <summary>
    /// 雇佣兵按钮
    /// </summary>
    public GameObject BT_Mercenary { get; private set; }

    /// <summary>
    /// 背包按钮
    /// </summary>
    public GameObject BT_Backpack { get; private set; }

    /// <summary>
    /// 收音机按钮
    /// </summary>
    public GameObject BT_Radio { get; private set; }

    /// <summary>
    /// 图鉴按钮
    /// </summary>
    public GameObject BT_Colloction { get; private set; }

    /// <summary>
    /// 日记按钮
    /// </summary>
    public GameObject BT_Diary { get; private set; }

    /// <summary>
    /// 小镇按钮
    /// </summary>
    public GameObject BT_XiaoZhen { get; private set; }

    /// <summary>
    /// 集地按钮
    /// </summary>
    public GameObject BT_JiDi { get; private set; }

    /// <summary>
    /// 哔薯车间按钮
    /// </summary>
    public GameObject BT_BieShu { get; private set; }

    /// <summary>
    /// 雷雨谷仓按钮
    /// </summary>
    public GameObject BT_GuCang { get; private set; }

    /// <summary>
    /// 森林按钮
    /// </summary>
    public GameObject BT_ShuLin { get; private set; }

    /// <summary>
    /// 西北公路
    /// </summary>
    public GameObject BT_GongLu { get; private set; }

    /// <summary>
    /// 疫源实验室
    /// </summary>
    public GameObject BT_YiYuan { get; private set; }

    /// <summary>
    /// 中心广场按钮
    /// </summary>
    public GameObject BT_ZhongXinGuangChang { get; private set; }

    /// <summary>
    /// 伯格收容所
    /// </summary>
    public GameObject BT_C { get; private set; }

    /// <summary>
    /// 邹郎哥特大道
    /// </summary>
    public GameObject BT_GuoDao { get; private set; }

    /// <summary>
    /// 中枝帝科技大厦
    /// </summary>
    public GameObject BT_ZhongZhiDi { get; private set; }

    /// <summary>
    /// 啸河酒吧按钮
    /// </summary>
    public GameObject BT_XiaoHe { get; private set; }

    /// <summary>
    /// 南京北路烘焙坊按钮
    /// </summary>
    public GameObject BT_JingBei { get; private set; }

    /// <summary>
    /// 潭盘原始森林按钮
    /// </summary>
    public GameObject BT_TanPan { get; private set; }

    /// <summary>
    /// 大门按钮
    /// </summary>
    public GameObject BT_DaMen { get; private set; }

    /// <summary>
    /// 植疗试验所
    /// </summary>
    public GameObject BT_YangShi { get; private set; }

    /// <summary>
    /// 禁斗会赌场
    /// </summary>
    public GameObject BT_JueDou { get; private set; }

    /// <summary>
    /// 总督府按钮
    /// </summary>
    public GameObject BT_ZongDu { get; private set; }

    /// <summary>
    /// 机场
    /// </summary>
    public GameObject BT_Airport { get; private set; }

    /// <summary>
    /// 加钱按钮
    /// </summary>
    public GameObject BT_MoneyAdd { get; private set; }

    /// <summary>
    /// 加油按钮
    /// </summary>
    public GameObject BT_OilAdd { get; private set; }

    /// <summary>
    /// 加子弹按钮
    /// </summary>
    public GameObject BT_BulletsAdd { get; private set; }

    /// <summary>
    /// 加食物按钮
    /// </summary>
    public GameObject BT_FoodAdd { get; private set; }

    // 显示的元素-------------------------------------------
    private GameObject LB_Bullets; //子弹
    /// <summary>
    /// These amount labels are filled by SetResInfo through the inherited SetLabelText; only money
    /// is passed as a long.
    /// </summary>
    private GameObject LB_Money; //钱
    private GameObject LB_Oil; //石油 
    private GameObject LB_Food; //食品

    /// <summary>
    /// 波次按钮
    /// </summary>
    public GameObject BT_Weave { get; private set; }

    /// <summary>
    /// 打折按钮
    /// </summary>
    public GameObject BT_Discount { get; private set; }

    /// <summary>
    /// 公告按钮
    /// </summary>
    public GameObject BT_Notice { get; private set; }

    /// <summary>
    /// GM响应点
    /// </summary>
    public GameObject BT_GM { get; private set; }

    /// <summary>
    /// 波次光效
    /// </summary>
    public GameObject EF_Weave { get; private set; }

    /// <summary>
    /// 事件预制体
    /// </summary>
    public Transform PFB_Event { get; private set; }

    /// <summary>
    /// 事件根节点
    /// </summary>
    public Transform Root_Event { get; private set; }

    /// <summary>
    /// 相机
    /// </summary>
    public Camera mapCamera;

    /// <summary>
    /// 地图路点根节点
    /// </summary>
    public Transform PathPoins { get; private set; }

    /// <summary>
    /// 油井按钮
    /// </summary>
    private GameObject oilWell;

    /// <summary>
    /// 日期
    /// </summary>
    private UILabel LB_Date;

    /// <summary>
    /// 时间
    /// </summary>
    private UILabel LB_Time;

    /// <summary>
    /// 打折倒计时
    /// </summary>
    private UILabel LB_TimeDiscount;

    /// <summary>
    /// 打折数量
    /// </summary>
    private UILabel LB_NumDiscount;

    /// <summary>
    /// 下一波次日期
    /// </summary>
    private UISprite LB_WaveDate;

    /// <summary>
    /// 下一波次时间
    /// </summary>
    private UILabel LB_WaveTime;

    /// <summary>
    /// 波次按钮 (2倍速下出现)
    /// </summary>
    public GameObject BT_Wave { get; private set; }

    /// <summary>
    /// 黑幕按钮.
    /// </summary>
    private GameObject maskBlack;

    /// <summary>
    /// 打折倒计时协程
    /// </summary>
    private Coroutine routineDiscount;

    /// <summary>
    /// 绘制的进度
    /// </summary>
    private GameObject MapDrawer;


    #endregion
    
    #region 成员

    /// <summary>
    /// 响应点
    /// </summary>
    private readonly System.Collections.Generic.List<GameObject> respoints = new System.Collections.Generic.List<GameObject>();

    /// <summary>
    /// 激活的响应点
    /// </summary>
    private readonly System.Collections.Generic.List<ResPointsData> activeResPoints =
        new System.Collections.Generic.List<ResPointsData>();

    /// <summary>
    /// 未激活的响应点
    /// </summary>
    private readonly System.Collections.Generic.List<GameObject> noactiveResPoints = new System.Collections.Generic.List<GameObject>();

    /// <summary>
    /// 地图上小人动画播放器,0:小人 1:轮子  2/3:脚
    /// </summary>
    private UITweener[] pathPointTwnrs = new UITweener[4];


    /// <summary>
    /// 主资源点时间
    /// </summary>
    private readonly System.Collections.Generic.List<MainResCdData> mainResIdItems = new System.Collections.Generic.List<MainResCdData>();

    /// <summary>
    /// 副资源点时间
    /// </summary>
    private readonly System.Collections.Generic.List<GatherUIData> gatheringItems = new System.Collections.Generic.List<GatherUIData>();

    /// <summary>
    /// 当前事件列表
    /// </summary>
    private readonly System.Collections.Generic.List<GameObject> eventBts = new System.Collections.Generic.List<GameObject>();

    /// <summary>
    /// Jitter tween most recently started by EventJitter; it is kept so the coroutine can stop it
    /// and reset its position after the shake.
    /// </summary>
    private TweenPosition m_Twd;

    /// <summary>
    /// 显示油井时间
    /// </summary>
    private UILabel oilTime;

    /// <summary>
    /// 大地图颜色
    /// </summary>
    private Color32 MapDeep = new Color32(105, 198, 236, 255);
    /// <summary>
    /// Fully transparent white; GreenButton and GreenButton2 start the warning widget from it so it
    /// can fade in. MapDeep above serves as both the dimmed map tint in MapFade and the button tint
    /// for the Green state.
    /// </summary>
    private Color32 colorTransparent = new Color32(255,255,255,0);

    
    /// <summary>
    /// Offset from real time to game time: SetTime stores passTime minus the truncated realtime, so
    /// DataStartTime + (int)Time.realtimeSinceStartup gives the current game second.
    /// </summary>
    private int DataStartTime;

    /// <summary>
    /// Realtime of the last clock label refresh; SetTimeLB redraws once more than a second has
    /// passed since it.
    /// </summary>
    private float DataLastTime;

    /// <summary>
    /// Set when SetTimeLB starts, so repeated SetTime calls reuse the running loop instead of
    /// starting another; OnDisable clears it.
    /// </summary>
    private bool CountingData;

    /// <summary>
    /// 下一波次协程
    /// </summary>
    private Coroutine waveTimeRoutine;

    /// <summary>
    /// 是否允许大地图事件和油井的响应
    /// </summary>
    private bool ENABLE_RESPONT_EVENT_OIL_DRAWMAP = true;
    #endregion


    /// <summary>
    /// UI的响应点
    /// </summary>
    protected override void InitializeSPUI()
    {
        // Every widget is looked up by a fixed path under this panel. Renaming or moving a child
        // in the prefab hierarchy means updating the matching string here, because later methods
        // dereference these references directly.
        BT_Weave = GetbyPath("Anchor_Center/MapPanel/Wave");
        
        //2倍速下显示在UI
        BT_Wave = GetbyPath("Anchor_Center/WaveTime");

        BT_Discount = GetbyPath("Anchor_Center/Right/BT_Discount");
        BT_Diary = GetbyPath("Anchor_Center/Right/BT_Diary");
        // The discount timer and count labels are looked up relative to BT_Discount, so
        // BT_Discount must be resolved first.
        LB_TimeDiscount = GetbyPath("Label", BT_Discount).GetComponent<UILabel>();
        LB_NumDiscount = GetbyPath("Num", BT_Discount).GetComponent<UILabel>();
        BT_Setting = GetbyPath("Anchor_Center/Right/BT_Setting");
        BT_Notice = GetbyPath("Anchor_Center/BT_Notice");
        BT_Rangking = GetbyPath("Anchor_Center/ListBottom/BT_Rangking");
        BT_Colloction = GetbyPath("Anchor_Center/ListBottom/BT_Colloction");
        BT_People = GetbyPath("Anchor_Center/ListBottom/BT_Refugee");
        BT_Achievement = GetbyPath("Anchor_Center/ListBottom/BT_Achievement");
        BT_Mercenary = GetbyPath("Anchor_Center/ListBottom/BT_Mercenary");
        BT_Backpack = GetbyPath("Anchor_Center/ListBottom/BT_Package");
        BT_Radio = GetbyPath("Anchor_Center/ListBottom/BT_Infomation");
        // The map location buttons sit under one ResPoint root. Several property names differ from
        // the child names they load (BT_XiaoZhen is found as BT_ChaoShi), so follow the path
        // string when tracing a button.
        var resPointRoot = GetbyPath("Anchor_Center/MapPanel/ResPoint");
        BT_XiaoZhen = GetbyPath("BT_ChaoShi", resPointRoot);
        BT_JiDi = GetbyPath("BT_JiDi", resPointRoot);
        BT_BieShu = GetbyPath("BT_NongChang", resPointRoot);
        BT_GuCang = GetbyPath("BT_LiangCang", resPointRoot);
        BT_ShuLin = GetbyPath("BT_SenLin", resPointRoot);
        BT_GongLu = GetbyPath("BT_GongLu", resPointRoot);
        BT_YiYuan = GetbyPath("BT_YiYuan", resPointRoot);
        BT_ZhongXinGuangChang = GetbyPath("BT_ZhongXinGuangChang", resPointRoot);
        BT_C = GetbyPath("BT_C", resPointRoot);
        BT_GuoDao = GetbyPath("BT_ZouLang", resPointRoot);
        BT_ZhongZhiDi = GetbyPath("BT_ZhongZhiDi", resPointRoot);
        BT_XiaoHe = GetbyPath("BT_XiaoHe", resPointRoot);
        BT_JingBei = GetbyPath("BT_JingBei", resPointRoot);
        BT_TanPan = GetbyPath("BT_TanPan", resPointRoot);
        BT_YangShi = GetbyPath("BT_YangShi", resPointRoot);
        BT_DaMen = GetbyPath("BT_DaMen", resPointRoot);
        BT_JueDou= GetbyPath("BT_JueDou", resPointRoot);
        BT_ZongDu = GetbyPath("BT_ZongDu", resPointRoot);
        BT_Airport = GetbyPath("BT_Airport", resPointRoot);
        //GM响应点
        BT_GM = GetbyPath("BT_GM", resPointRoot);
        EF_Weave = GetbyPath("Anchor_Center/MapPanel/T_shichao");
        // 设置界面基础信息
        LB_Money = GetbyPath("Anchor_Center/GD/TA_Money/LB_Num");
        LB_Oil = GetbyPath("Anchor_Center/GD/TA_Oil/LB_Num");
        LB_Bullets = GetbyPath("Anchor_Center/GD/TA_Bullets/LB_Num");
        LB_Food = GetbyPath("Anchor_Center/GD/TA_Food/LB_Num");
        BT_MoneyAdd = GetbyPath("Anchor_Center/GD/TA_Money/BT_Add");
        BT_OilAdd = GetbyPath("Anchor_Center/GD/TA_Oil/BT_Add");
        BT_BulletsAdd = GetbyPath("Anchor_Center/GD/TA_Bullets/BT_Add");
        BT_FoodAdd = GetbyPath("Anchor_Center/GD/TA_Food/BT_Add");
        //获取黑幕
        maskBlack = GetbyPath("Anchor_Center/MaskBlack");
        LB_Date = GetbyPath("Anchor_Center/Time/Date").GetComponent<UILabel>();
        LB_Time = GetbyPath("Anchor_Center/Time/Time").GetComponent<UILabel>();
        LB_WaveDate = GetbyPath("Anchor_Center/WaveTime/Date").GetComponent<UISprite>();
        LB_WaveTime = GetbyPath("Anchor_Center/WaveTime/Time").GetComponent<UILabel>();
        PFB_Event = GetbyPath("Anchor_Center/MapPanel/Event").transform;
        Root_Event = GetbyPath("Anchor_Center/MapPanel/EventRoot").transform;
        // The oil well, the path point root and the animators are found with transform.FindChild
        // directly rather than GetbyPath.
        oilWell = transform.FindChild("Anchor_Center/MapPanel/OilWell").gameObject;

        PathPoins = transform.FindChild("Anchor_Center/MapPanel/PathPoint");
        //左下角角色动画
        pathPointTwnrs[0] = PathPoins.FindChild("TWS").GetComponent<UITweener>();
        pathPointTwnrs[1] = pathPointTwnrs[0].transform.FindChild("wheel").GetComponent<UITweener>();
        pathPointTwnrs[2] = pathPointTwnrs[0].transform.FindChild("foot/L").GetComponent<UITweener>();
        pathPointTwnrs[3] = pathPointTwnrs[0].transform.FindChild("foot/R").GetComponent<UITweener>();

        
        // respoints collects the location buttons and BT_GM in this order.
        // EnableUIResPointEventOil toggles each entry's BoxCollider and FindListActivateResPt
        // scans each entry's descendants, so every entry needs a BoxCollider.
        respoints.Add(BT_XiaoZhen);
        
        respoints.Add(BT_JiDi);
        respoints.Add(BT_BieShu);
        respoints.Add(BT_GuCang);
        respoints.Add(BT_ShuLin);
        respoints.Add(BT_GongLu);
        respoints.Add(BT_YiYuan);

        respoints.Add(BT_ZhongXinGuangChang);

        respoints.Add(BT_C);
        respoints.Add(BT_GuoDao);
        respoints.Add(BT_ZhongZhiDi);
        respoints.Add(BT_XiaoHe);
        respoints.Add(BT_JingBei);
        respoints.Add(BT_TanPan);
        respoints.Add(BT_DaMen);
        respoints.Add(BT_YangShi);
        respoints.Add(BT_JueDou);
        respoints.Add(BT_ZongDu);
        respoints.Add(BT_Airport);
        respoints.Add(BT_GM);

    }

    /// <summary>
    /// 波次时间/当前时间
    /// </summary>
    public void ShowWaveTime(bool show)
    {
        // The clock block and the wave countdown are shown one at a time: true hides the clock and
        // shows BT_Wave, false does the reverse.
        GetbyPath("Anchor_Center/Time").gameObject.SetActive(!show);
        BT_Wave.SetActive(show);
    }

    /// <summary>
    /// 设置打折显示
    /// </summary>
    /// <param name="number">打折数量，只有一条时显示倒计时</param>
    /// <param name="restTime">剩余倒计时</param>
    public void ShowDiscount(int number, int restTime)
    {
        // Any running discount countdown is stopped first so two loops never write LB_TimeDiscount
        // at once. This also applies when the new number hides the button or switches to the count
        // display.
        if (routineDiscount != null)
        {
            StopCoroutine(routineDiscount);
        }
        // A zero or negative count hides the button entirely.
        if (number <= 0)
        {
            BT_Discount.SetActive(false);
        }
        else
        {
            BT_Discount.SetActive(true);
            // With exactly one discount, the timer label is shown and driven by CountDown. With
            // two or more, only the count is shown; for example, number 3 displays "3" and leaves
            // the stopped timer hidden.
            if (number == 1)
            {
                LB_TimeDiscount.gameObject.SetActive(true);
                LB_NumDiscount.gameObject.SetActive(false);
                routineDiscount = StartCoroutine(CountDown(restTime));
            }
            else
            {
                LB_TimeDiscount.gameObject.SetActive(false);
                LB_NumDiscount.gameObject.SetActive(true);
                LB_NumDiscount.text = number.ToString();
            }
        }
    }

    /// <summary>
    /// 显示 表情包打折提示
    /// </summary>
    /// <param name="show"></param>
    /// <param name="restTime"></param>
    public void ShowDiscount(bool show,int restTime)
    {
        // Only showing restarts the countdown; hiding just deactivates the button.
        BT_Discount.SetActive(show);
        if (show)
        {
            if (routineDiscount != null)
            {
                StopCoroutine(routineDiscount);
            }
            routineDiscount = StartCoroutine(CountDown(restTime));
        }
    }

    /// <summary>
    /// 打折倒计时
    /// </summary>
    /// <param name="restTime"></param>
    /// <returns></returns>
    IEnumerator CountDown(int restTime)
    {
        while (true)
        {

            // restTime is decremented after each one-second wait, so the label counts from the
            // start value down to 0 and the button hides one step later. For example, restTime 2
            // shows 2, 1, 0 and hides after about three seconds.
            if (restTime < 0)
            {
                BT_Discount.SetActive(false);
                yield break;
            }
            // A new StringBuilder is passed by ref to HelpUtil.FormatTime on every tick.
            StringBuilder sb = new StringBuilder();
            HelpUtil.FormatTime(restTime, ref sb);
            LB_TimeDiscount.text = sb.ToString();
            yield return new WaitForSeconds(1);
            restTime--;
        }
    }

    /// <summary>
    /// 公告是否新的
    /// </summary>
    /// <param name="has"></param>
    public void NoticeNew(bool has)
    {
        // Each badge method toggles the child named NEW under its button, so the button must have
        // such a child.
        BT_Notice.transform.FindChild("NEW").gameObject.SetActive(has);
    }
    
    /// <summary>
    /// 日记是否新的
    /// </summary>
    /// <param name="has"></param>
    public void SignNew(bool has)
    {
        BT_Diary.transform.FindChild("NEW").gameObject.SetActive(has);
    }

    /// <summary>
    /// 收音机是否新的
    /// </summary>
    /// <param name="has"></param>
    public void RadioNew(bool has)
    {
        BT_Radio.transform.FindChild("NEW").gameObject.SetActive(has);
    }

    
    /// <summary>
    /// 成就是否新的
    /// </summary>
    /// <param name="has"></param>
    public void AchieveNew(bool has)
    {
        BT_Achievement.transform.FindChild("NEW").gameObject.SetActive(has);
    }

    /// <summary>
    /// 开启关闭地图上 小人动态
    /// </summary>
    public void EnablePathTargetAni(bool enable)
    {
        // Enabling resets each tweener to its start so the animation plays from the beginning;
        // disabling leaves it frozen where it is.
        for (int i = 0; i < pathPointTwnrs.Length; i++)
        {
            if (enable)
            {
                pathPointTwnrs[i].ResetToBeginning();
            }
            pathPointTwnrs[i].enabled = enable;
        }
    }
    /// <summary>
    /// 获取绘制进度的根节点.
    /// </summary>
    /// <returns>根节点.</returns>
    /// <param name="id">资源点的id</param>
    /// <param name="activeNum">当前数量.</param>
    private Transform GetDrawerRoot(int id, int activeNum, ref string AtName, ref string SpName)
    {
        // The image stage goes up every two units: activeNum 0 or 1 gives stage 1, and 2 or 3
        // gives stage 2, so activeNum 3 loads the path ending "_02".
        int quadatic = activeNum / 2 + 1;
        GameObject drawRoot = GetbyPath("Anchor_Center/MapPanel/AreaMask");//获取绘制进度的根节点
        Transform RootOfType = null;

        // Only ids 2 and 3 set SpName and find a root, which is the AreaMask child named after the
        // id. Any other id returns null and leaves SpName unchanged, and callers dereference the
        // result, so they expect one of these ids.
        switch (id)
        {
            case 2:
                SpName = "UI/UIAtlas/UITextrue/MapMask/ditu_jianyu_0" + quadatic;
                RootOfType = drawRoot.transform.FindChild(id + "");//局部
                break;
            case 3:
                SpName = "UI/UIAtlas/UITextrue/MapMask/ditu_xiaozhen_0" + quadatic;
                RootOfType = drawRoot.transform.FindChild(id + "");//局部
                break;
            default:
                break;
        }

        return RootOfType;
    }

    /// <summary>
    /// 显示城区遮罩.
    /// </summary>
    /// <param name="locationID">区域id</param>
    /// <param name="show">是否显示</param>
    public void ShowLocationMask(int locationID, bool show)
    {
        GameObject drawRoot = GetbyPath("Anchor_Center/MapPanel/AreaMask");//获取绘制进度的根节点
        // AreaMask children are named by location id; enabling the UITexture draws that area's
        // mask image and disabling it stops drawing it.
        drawRoot.transform.FindChild(locationID + "").GetComponent<UITexture>().enabled = show;

    }

    /// <summary>
    /// 下载图片显示.
    /// </summary>
    public GameObject ShowDownloadIcon(int locationID, bool show)
    {
        // The download icon is the sprite on the P child of that area's mask node, the same P node
        // under which CreateDrawer places its progress widget.
        GameObject iconMask = GetbyPath("Anchor_Center/MapPanel/AreaMask/" + locationID + "/P");//获取绘制进度的根节点
        iconMask.GetComponent<UISprite>().enabled = show;//调用组件
        return iconMask;
    }   
    
    /// <summary>
    /// 下载图片显示 带渐显.
    /// </summary>
    public GameObject ShowDownloadIconFadeIn(int locationID, bool show)
    {
        GameObject iconMask = GetbyPath("Anchor_Center/MapPanel/AreaMask/" + locationID + "/P");//获取绘制进度的根节点
        // The sprite is enabled two seconds later by the coroutine overload below, while the
        // object is returned immediately.
        StartCoroutine(ShowDownloadIcon(iconMask.GetComponent<UISprite>()));//调用组件
        return iconMask;
    }

    private IEnumerator ShowDownloadIcon(UISprite obj)
    {
        // Fixed two-second delay before the sprite is switched on.
        yield return new WaitForSeconds(2F);
        obj.enabled = true;
    }
    /// <summary>
    /// 创建进度条.
    /// </summary>
    /// <returns>进度条的父类.</returns>
    /// <param name="id">资源点的id</param>
    /// <param name="activeNum">当前数量.</param>
    /// <param name="maxNum">最大数量.</param>
    /// <param name="restNum">剩余数量.</param>
    public GameObject CreateDrawer(int id, int activeNum, int maxNum, int restNum)
    {
        string atName = string.Empty;//图集的名字.
        string spName = string.Empty;//sprite的名字.

        // Resolves the area node and the stage texture path. The root must be non-null (id 2 or 3)
        // because it is dereferenced below.
        Transform RootOfType = GetDrawerRoot(id,activeNum,ref atName,ref spName);//根节点

        //plane模板克隆.
        GameObject model = Resources.Load("UI/UIPerfab/MapPG") as GameObject;
        // The new instance replaces MapDrawer, so FreshDrawer, FadeOutDrawer, ComeInDrawer and
        // SetBoxDisableNew act only on the most recently created drawer.
        MapDrawer = Instantiate(model);//生成
        // A positive remaining count draws the first child white with a yellow first-found label;
        // zero or less draws it black with a grey label. FreshDrawer reapplies the same rule.
        if (restNum > 0)
        {
            MapDrawer.transform.GetChild(0).GetComponent<UISprite>().color = Color.white;
            MapDrawer.GetComponentInChildren<UILabel>().color = new Color32(206, 155, 75, 255);//黄色
        }
        else
        {
            MapDrawer.transform.GetChild(0).GetComponent<UISprite>().color = Color.black;
            MapDrawer.GetComponentInChildren<UILabel>().color = new Color32(106, 106, 106, 255);//灰色
        }
        MapDrawer.name = "MapPG";                   //修改名字.
        // The widget is parented to the area's P child before its local scale and position are
        // set, so it sits centred on that node at unit scale.
        MapDrawer.transform.parent = RootOfType.FindChild("P"); // 设置父类.
        // The area node's UITexture gets the stage image loaded from the path in spName.
        RootOfType.GetComponent<UITexture>().mainTexture = Resources.Load(spName) as Texture2D; //设置外部Texture
        MapDrawer.transform.localScale = Vector3.one;           //设置大小.
        MapDrawer.transform.localPosition = Vector3.zero;       //设置位置.
        // activeNum is cast before dividing, so 3 of 8 gives 0.375 rather than integer 0. The back
        // fill starts at 0, so there is no old progress for FreshDrawer's animation to show yet.
        MapDrawer.transform.FindChild("ProgressBar").GetComponent<UISlider>().value = (float) activeNum/maxNum; //设置当前数量.
        MapDrawer.transform.FindChild("ProgressBar/back").GetComponent<UISprite>().fillAmount = 0; //设置当前数量.
        MapDrawer.transform.FindChild("LB").GetComponent<UILabel>().text = restNum.ToString(); //设置剩余数量.
        MapDrawer.SetActive(true); //激活.
        // The returned object is the first child, renamed to the id as a string (for example "3"),
        // not the wrapper.
        GameObject drawObj = MapDrawer.transform.GetChild(0).gameObject;
        drawObj.name = id + ""; 
        return drawObj;
    }

    /// <summary>
    /// 刷新图片数值.
    /// </summary>
    public void FreshDrawer(int id, int activeNum, int maxNum, int restNum, bool _animation)
    {
        string atName = string.Empty;
        string spName = string.Empty;
        // Called only to recompute spName for the new activeNum; the returned root is ignored
        // because MapDrawer's grandparent is already that root.
        GetDrawerRoot(id, activeNum, ref atName, ref spName);

        if (_animation)
        {
            // Animated refresh: the back sprite copies the foreground's fill before the slider
            // moves, so it keeps showing the previous progress while the foreground jumps to
            // activeNum / maxNum.
            Transform foregroud = MapDrawer.transform.FindChild("ProgressBar/Foreground");
            Transform back = MapDrawer.transform.FindChild("ProgressBar/back");

            if (activeNum == 0)
            {
                back.GetComponent<UISprite>().fillAmount = 0;
            }

            float temp = foregroud.GetComponent<UISprite>().fillAmount;
            back.GetComponent<UISprite>().fillAmount = temp;
            MapDrawer.transform.FindChild("ProgressBar").GetComponent<UISlider>().value = (float)activeNum / maxNum;
            

            // The foreground then flashes from yellow to the back sprite's color over one second.
            StartCoroutine(TweenColor(foregroud.GetComponent<UIWidget>(), new Color32(255, 255, 0, 255),
                back.GetComponent<UIWidget>().color, 1f));
        }

        MapDrawer.transform.FindChild("LB").GetComponent<UILabel>().text = restNum.ToString(); //设置剩余数量.
        if (restNum > 0)
        {
            MapDrawer.transform.GetChild(0).GetComponent<UISprite>().color = Color.white;
            MapDrawer.transform.GetComponentInChildren<UILabel>().color = new Color32(206, 155, 75, 255);//黄色
        }
        else
        {
            MapDrawer.transform.GetChild(0).GetComponent<UISprite>().color = Color.black;
            MapDrawer.transform.GetComponentInChildren<UILabel>().color = new Color32(106, 106, 106, 255);//灰色
        }


        // While the area is incomplete, the mask texture on MapDrawer's grandparent switches to
        // the current stage image; once activeNum >= maxNum, the texture is disabled instead.
        if (activeNum < maxNum)
        {
            MapDrawer.transform.parent.parent.GetComponent<UITexture>().mainTexture = Resources.Load(spName) as Texture2D;
        }
        else
        {
            MapDrawer.transform.parent.parent.GetComponent<UITexture>().enabled = false;
        }
    }

    /// <summary>
    /// 渐隐绘制.
    /// </summary>
    public void FadeOutDrawer()
    {
        // Each call adds a new TweenAlpha from 1 to 0 with a one-second delay and a one-second
        // duration; the drawer object is destroyed one second after the call.
        TweenAlpha temp = MapDrawer.AddComponent<TweenAlpha>();
        temp.delay = 1f;
        temp.from = 1;
        temp.to = 0;
        temp.duration = 1f;
        temp.PlayForward();
        Destroy(MapDrawer, 1f);
    }

    /// <summary>
    /// 直接显示绘制
    /// </summary>
    public void ComeInDrawer()
    {
        // Sets alpha 1 directly on the UIWidget of the drawer root.
        MapDrawer.GetComponent<UIWidget>().alpha = 1;
    }

    /// <summary>
    /// 延时开启响应点功能.
    /// </summary>
    public void OpenRespoint(GameObject obj)
    {
        StartCoroutine(IEOpenRespoint(obj));
    }

    private IEnumerator IEOpenRespoint(GameObject obj)
    {
        // After 1.2 seconds the point is activated and its widget tweened from transparent black
        // back to the color it already had, so it fades in to its own tint.
        yield return new WaitForSeconds(1.2f);
        obj.SetActive(true);
        Color tempColor = obj.GetComponent<UIWidget>().color;
        StartCoroutine(TweenColor(obj.GetComponent<UIWidget>(), new Color32(0, 0, 0, 0), tempColor,1f));
    }

    /// <summary>
    /// 开启关闭功能.
    /// </summary>
    public void OpenFunction(GameObject bt, bool open)
    {
        if (open)
        {
            // Open shows white and enables the BoxCollider; closed tints black and blocks clicks.
            // The button needs a UISprite among its children and a BoxCollider on itself.
            bt.GetComponentInChildren<UISprite>().color = Color.white;
        }
        else
        {
            bt.GetComponentInChildren<UISprite>().color = Color.black;
        }
        bt.GetComponent<BoxCollider>().enabled = open;
    }
    
    /// <summary>
    /// 打开无尽模式.
    /// </summary>
    public void OpenUnlimitedMode(bool open)
    {
        // The Gather bar is hidden in both cases and SL only when closing. Opening shows Warn with
        // the red hand and tints the button red, matching the Red branch of SetResPointState.
        BT_ZhongXinGuangChang.transform.FindChild("Gather").gameObject.SetActive(false);
        if (!open)
        {
            BT_ZhongXinGuangChang.transform.FindChild("SL").gameObject.SetActive(false);
        }
        BT_ZhongXinGuangChang.transform.FindChild("Warn").gameObject.SetActive(open);
        if (open)
        {
            BT_ZhongXinGuangChang.transform.FindChild("Warn/hand").GetComponent<UISprite>().spriteName = "redHand";
            BT_ZhongXinGuangChang.GetComponent<UISprite>().color = new Color32(255, 48, 48, 255);
        }
        else
        {
            BT_ZhongXinGuangChang.GetComponent<UISprite>().color = Color.black;
        }
    }

    
    private void OnEnable()
    {
        // ChangeTime is started again each time this component is enabled; it loops as long as the
        // coroutine is alive.
        StartCoroutine(ChangeTime());
    }

    /// <summary>
    /// 设置相机的回调.
    /// </summary>
    public void SetCamera()
    {
    }

    /// <summary>
    /// 界面的设置.
    /// </summary>
    public void SetResInfo(int oil, long money, int food, int bullets)
    {
        // Each amount goes to its own label; the formatting is done by SetLabelText.
        SetLabelText(LB_Oil, oil);
        SetLabelText(LB_Money, money);
        SetLabelText(LB_Food, food);
        SetLabelText(LB_Bullets, bullets);
    }

    /// <summary>
    /// 重开时清倒计时
    /// </summary>
    public void ClaarCountDown()
    {
        // Every countdown entry is dropped; the widgets keep whatever they last displayed.
        mainResIdItems.Clear();
        gatheringItems.Clear();
    }

    /// <summary>
    /// 主资源地点状态设置.
    /// </summary>
    /// <param name="obj">按钮对象.</param>
    /// <param name="passLevelTime">已经过去的升级时间.</param>
    /// <param name="allLevelTime">升级时间</param>
    /// <param name="passTrainTime">已经过去的训练时间.</param>
    /// <param name="allTrainTime"> 训练时间</param>
    /// <param name="passRecoverTime">已经过去的刷新时间.</param>
    /// <param name="allRecoverTime">刷新时间</param>
    public void SetMainResSate(GameObject obj, int passLevelTime, int allLevelTime, int passTrainTime, int allTrainTime, int passRecoverTime, int allRecoverTime)
    {
        //UI下面的显示条.
        GameObject LevelPop = GetbyPath("SLS/Level", obj); //升级进度条.
        // The three bars are children of obj's SLS node and are laid out by the UIGrid reposition
        // at the end.
        GameObject refreshBar = GetbyPath("SLS/Recover", obj); //刷新进度条.
        GameObject trainPop = GetbyPath("SLS/Train", obj); //训练进度条.

        //升级启动
        if (passLevelTime < allLevelTime)
        {
            // Each running timer gets its own entry, which ChangeTime advances; finished timers
            // are hidden here and added to no list. Example: passLevelTime 10 of 60 stores
            // passTime 11 and allTime 60.
            var data = new MainResCdData();
            data.startTime = (int)Time.realtimeSinceStartup;
            data.obj = LevelPop;
            data.passTime = passLevelTime+1;
            data.allTime = allLevelTime;
            mainResIdItems.Add(data);
            LevelPop.SetActive(true);
        }
        else
        {
            LevelPop.SetActive(false);
        }

        //训练
        if (passTrainTime < allTrainTime)
        {
            var t = new MainResCdData();
            t.startTime = (int)Time.realtimeSinceStartup;
            t.obj = trainPop;
            t.passTime = passTrainTime +1;
            t.allTime = allTrainTime;
            mainResIdItems.Add(t);
            trainPop.SetActive(true);
        }
        else
        {
            trainPop.SetActive(false);
        }

        //刷新
        if (passRecoverTime < allRecoverTime)
        {
            var data = new MainResCdData();
            data.startTime = (int)Time.realtimeSinceStartup;
            data.obj = refreshBar;
            data.passTime = passRecoverTime +1;
            data.allTime = allRecoverTime;
            mainResIdItems.Add(data);
            refreshBar.SetActive(true);
        }
        else
        {
            refreshBar.SetActive(false);
        }

        // Repositioning after the toggles lets the grid close the gaps left by hidden bars.
        GetbyPath("SLS", obj).GetComponent<UIGrid>().Reposition(); //自动布局.
    }

    /// <summary>
    /// 次级资源地界面处理.
    /// </summary>
    /// <param name="obj">按钮对象.</param>
    /// <param name="passTime">已经启动搜刮时间(需要再经过的刷新时间)</param>
    /// <param name="allTime">刷新时间</param>
    /// <param name="passGatherTime">采集操作已进行时间</param>
    /// <param name="allGatherTime">总共需要采集时间</param>
    /// <param name="startGatherTime">采集启动时间</param>
    /// <param name="isEmpty">是否耗尽</param>
    public void SetSecondaryResSate(GameObject obj, int passTime, int allTime, int passGatherTime, int allGatherTime, long startGatherTime, bool isEmpty)
    {
        //搜刮时间.
        var data = new GatherUIData();
        // A countdown entry is always added, even for exhausted or finished points, so ChangeTime
        // keeps driving the SL label while elapsed is below allTime + 1.
        data.obj = obj.transform.FindChild("SL/Label").GetComponent<UILabel>(); //倒计时的标签.
        data.startTime = (int)Time.realtimeSinceStartup; //启动时间.
        data.passTime = passTime+1; //这里传递的是已过时间
        data.allTime = allTime; //这里传递的是结束时间.
        gatheringItems.Add(data); //添加数据.
        // Initial text shown before ChangeTime's next frame, clamped at zero: passTime 70 and
        // allTime 60 show 0 rather than -10.
        int restTime = Mathf.Max(allTime - passTime, 0);
        data.obj.text = HelpUtil.FormatTime(restTime);


        //搜刮条
        GameObject refreshBar = GetbyPath("Gather", obj); //获取搜刮时间.

        //耗尽了.
        if (isEmpty && startGatherTime <= 0)
        {
            // Exhausted with no gathering under way: the bar is emptied, gets the xiao_soushuo2
            // background and is shown, and the method returns without touching SL or starting a
            // gathering timer.
            refreshBar.GetComponent<UIProgressBar>().value = 0f;
            GetbyPath("Gather/BG", obj).GetComponent<UISprite>().spriteName = "xiao_soushuo2";
            refreshBar.SetActive(true);
            return;
        }
        else
        {
            GetbyPath("Gather/BG", obj).GetComponent<UISprite>().spriteName = "xiao_soushuo";
        }

        //进度条.
        if (passTime > allTime)
        {
            // SL hides only when passTime is strictly greater than allTime; equal values keep it
            // visible.
            GetbyPath("SL", obj).SetActive(false);
        }
        else
        {
            GetbyPath("SL", obj).SetActive(true);
        }

        //采集
        if (startGatherTime > 0)
        {
            // An unfinished gathering adds a MainResCdData with hideOnCmp false, so when it
            // completes, ChangeTime stops updating the bar but leaves it visible. A finished
            // gathering shows an empty bar.
            if (passGatherTime < allGatherTime)
            {
                //搜刮启动
                var t = new MainResCdData();
                t.startTime = (int)Time.realtimeSinceStartup; //启动时间.
                t.obj = refreshBar; //附加对象.
                t.hideOnCmp = false;
                t.passTime = passGatherTime +1; //这里传递的是已过时间
                t.allTime = allGatherTime; //这里传递的是结束时间.
                mainResIdItems.Add(t); //添加数据.
                refreshBar.SetActive(true);
            }
            else
            {
                refreshBar.GetComponent<UIProgressBar>().value = 0f;
                refreshBar.SetActive(true);
            }
        }
        else
        {
            // No gathering has started, so the bar is hidden.
            refreshBar.SetActive(false);
        }
    }

    /// <summary>
    /// 设置无尽模式的界面
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="passTime"></param>
    /// <param name="allTime"></param>
    public void SetUnlimitedResSate(GameObject obj, int passTime, int allTime)
    {

        //搜刮条
        GameObject refreshBar = GetbyPath("Gather", obj); //刷新进度条.
        // The gathering bar is always hidden in this mode; only the SL countdown is used, and only
        // while time remains.
        refreshBar.SetActive(false);

        //进度条.
        if (passTime < allTime)
        {
            GetbyPath("SL", obj).SetActive(true);

            //搜刮时间.
            var data = new GatherUIData();
            data.obj = obj.transform.FindChild("SL/Label").GetComponent<UILabel>(); //倒计时的标签.
            data.startTime = (int)Time.realtimeSinceStartup; //启动时间.
            data.passTime = passTime + 1; //这里传递的是已过时间
            data.allTime = allTime; //这里传递的是结束时间.
            gatheringItems.Add(data); //添加数据.
        }
        else
        {
            GetbyPath("SL", obj).SetActive(false);
        }
    }

    /// <summary>
    /// 父类处理时间协程.
    /// </summary>
    private IEnumerator ChangeTime()
    {
        // One StringBuilder is reused for every label on every frame and passed to
        // HelpUtil.FormatTime by ref.
        StringBuilder sb = new StringBuilder();
        while (true)
        {
            if (gatheringItems.Count > 0)
            {
                foreach (GatherUIData item in gatheringItems)
                {
                    // Elapsed is realtime since the truncated start plus the stored passTime.
                    // Example: passTime 10 stored as 11, allTime 60, created at realtime 100.4
                    // (startTime 100); at 130.4 elapsed is 41.4, so the label shows 60 - 41 = 19.
                    item.currentTime = Time.realtimeSinceStartup - item.startTime + item.passTime;
                    // Once elapsed reaches allTime + 1, the label keeps its last text; entries
                    // stay in the list until ClaarCountDown.
                    if (item.currentTime < item.allTime + 1)
                    {
                        int restTime = item.allTime - (int) item.currentTime;
                        HelpUtil.FormatTime(restTime, ref sb);
                        item.obj.text = sb.ToString();
                    }
                }
            }

            //主资源点协程. 
            if (mainResIdItems.Count > 0)
            {
                foreach (MainResCdData item in mainResIdItems)
                {
                    item.currentTime = Time.realtimeSinceStartup - item.startTime + item.passTime;
                    if (item.currentTime < item.allTime + 1)
                    {
                        // The bar shows the remaining fraction: with the numbers above, 1 - 41.4 /
                        // 60 ≈ 0.31.
                        float pg = 1 - item.currentTime*1f/item.allTime;
                        item.obj.GetComponent<UIProgressBar>().value = pg;
                    }
                    else
                    {
                        // Past allTime + 1 the bar is hidden unless hideOnCmp is false, as for
                        // gathering bars; a bar that is already hidden is hidden again each frame.
                        if (item.hideOnCmp)
                        {
                            item.obj.SetActive(false);
                        }
                    }
                }
            }

            // Yielding 0 resumes on the next frame, so labels and bars update every frame.
            yield return 0;
        }
    }

    private void OnDisable()
    {
        // CountingData is cleared so that the next SetTime call starts SetTimeLB again.
        CancelInvoke("ChangeTime");
        CountingData = false;
    }

    /// <summary>
    /// 通用结构体，记录事件场景信息.
    /// </summary>
    public struct EventUI
    {
        /// <summary>
        /// Event id; SetEvent names the button after it.
        /// </summary>
        public int id;
        /// <summary>
        /// Fight events get red backgrounds and a difficulty sprite.
        /// </summary>
        public bool isFight;
        /// <summary>
        /// Appended to "xue_" to pick the difficulty sprite; for example, 3 gives "xue_3".
        /// </summary>
        public byte diff;
        /// <summary>
        /// Local position inside Root_Event; its y value also decides the sort order.
        /// </summary>
        public Vector3 pos;
    }

    /// <summary>
    /// 设置事件界面.
    /// </summary>
    /// <returns>返回生成的按钮列表.</returns>
    public System.Collections.Generic.List<GameObject> SetEvent(System.Collections.Generic.List<EventUI> ids)
    {
        //销毁旧的实例.
        for (int i = 0; i < eventBts.Count; i++)
        {
            // Buttons from the previous call are destroyed and the same list is reused, so a list
            // returned earlier now holds the new buttons.
            Destroy(eventBts[i]);
        }
        eventBts.Clear();

        // Sorts the caller's list in place by descending y, so lower events are created later with
        // higher depth and draw on top. The comparator truncates the difference, so y values less
        // than one apart compare as equal and their order is not guaranteed.
        ids.Sort((EventUI evt1, EventUI evt2) =>
        {
            return (int)(evt2.pos.y - evt1.pos.y);
        });

        //生成按钮.
        int depth = 5;
        for (int i = 0; i < ids.Count; i++)
        {
            GameObject bt = Instantiate(PFB_Event.gameObject);
            bt.transform.parent = Root_Event;
            bt.name = "" + ids[i].id;
            UIWidget bg1 = bt.transform.FindChild("Jitter/Up").GetComponent<UIWidget>();
            UIWidget bg2 = bt.transform.FindChild("Jitter/Up/Down").GetComponent<UIWidget>();
            UIWidget bg3 = bt.transform.FindChild("Mid").GetComponent<UIWidget>();
            UIWidget diff = bt.transform.FindChild("Down").GetComponent<UIWidget>();

            // Depth starts at 5 and rises by 2 per button before use, giving 7 and 8 for the first
            // button and 9 and 10 for the second; bg2 takes depth + 1 to draw above the other
            // parts.
            depth += 2;
            // Fight events are tinted red with a half-alpha middle and show the difficulty sprite
            // at pixel size; other events are tinted dark green and hide the difficulty sprite.
            if (ids[i].isFight)
            {
                bg2.color = new Color32(255, 0, 0, 255);
                bg3.color = new Color32(255, 0, 0, 128);
                diff.enabled = true;
                diff.GetComponent<UISprite>().spriteName = "xue_" + ids[i].diff;
                diff.GetComponent<UISprite>().MakePixelPerfect();
            }
            else
            {
                bg2.color = new Color32(17, 68, 33, 255);
                bg3.color = new Color32(17, 68, 33, 128);
                diff.enabled = false;
            }
            bg1.depth = depth;
            bg2.depth = depth + 1;
            diff.depth = depth;
            bg3.depth = depth;
            bt.transform.localPosition = ids[i].pos;
            bt.transform.localScale = Vector3.one;
            bt.SetActive(true);
            // New buttons follow the current click flag set by EnableUIResPointEventOil.
            bt.GetComponent<BoxCollider>().enabled = ENABLE_RESPONT_EVENT_OIL_DRAWMAP;
            eventBts.Add(bt);
        }
        return eventBts;
    }

    /// <summary>
    /// 事件抖动显示.
    /// </summary>
    /// <param name="bts">按钮列表.</param>
    private IEnumerator EventJitter(System.Collections.Generic.List<GameObject> bts)
    {
        while (true)
        {
            if (bts.Count > 0)
            {
                // One random button is picked per cycle; a destroyed entry is skipped and another
                // is picked right away.
                int index = UnityEngine.Random.Range(0, bts.Count);
                if (bts[index] != null)
                {
                    Transform tran = bts[index].transform.FindChild("Jitter");
                    m_Twd = tran.GetComponent<TweenPosition>();
                    m_Twd.ResetToBeginning();
                    // The node ping-pongs between x = 2 and x = -2 every 0.1 s for 0.6 s; then the
                    // tween is disabled and the Jitter node is reset to zero before a 4 s pause.
                    m_Twd.from = new Vector3(2, 0, 0);
                    m_Twd.to = new Vector3(-2, 0, 0);
                    m_Twd.style = UITweener.Style.PingPong;
                    m_Twd.duration = 0.1f;
                    m_Twd.delay = 0f;
                    m_Twd.enabled = true;
                    m_Twd.PlayForward();

                    yield return new WaitForSeconds(0.6f);
                    if (m_Twd != null)
                    {
                        m_Twd.enabled = false;
                        m_Twd.transform.localPosition = Vector3.zero;
                    }
                    yield return new WaitForSeconds(4f);
                }
            }
            else
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// 设置响应点状态.
    /// </summary>
    /// <param name="bt">对应的bt对象.</param>
    /// <param name="isMain">是否是主资源点</param>
    /// <param name="state">状态颜色</param>
    /// <param name="attackedOnce">是否有被攻打过一次以上</param>
    public void SetResPointState(GameObject bt, bool isMain, EResPointColor state, bool attackedOnce)
    {
        // Each state changes the sub-bars, the Warn marker and the button tint. White hides
        // everything and tints black; Red shows a red hand and a red tint; Colorful shows the
        // timers in white; Green shows a green hand on the MapDeep tint. Main points use SLS, and
        // other points use Gather and SL.
        switch (state)
        {
            case EResPointColor.White:
                {
                    if (isMain)
                    {
                        bt.transform.FindChild("SLS").gameObject.SetActive(false);
                    }
                    else
                    {
                        bt.transform.FindChild("Gather").gameObject.SetActive(false);
                        bt.transform.FindChild("SL").gameObject.SetActive(false);
                    }
                    bt.transform.FindChild("Warn").gameObject.SetActive(false); //警告标示开关
                    bt.GetComponent<UISprite>().color = Color.black;
                }
                break;
            case EResPointColor.Red:
                {
                    if (isMain)
                    {
                        bt.transform.FindChild("SLS").gameObject.SetActive(false);
                    }
                    else
                    {
                        bt.transform.FindChild("Gather").gameObject.SetActive(false);
                        // Secondary points in the red state keep their SL countdown only if they
                        // have already been attacked once.
                        bt.transform.FindChild("SL").gameObject.SetActive(attackedOnce);
                    }
                    bt.transform.FindChild("Warn").gameObject.SetActive(true);
                    bt.transform.FindChild("Warn/hand").GetComponent<UISprite>().spriteName = "redHand";
                    bt.GetComponent<UISprite>().color = new Color32(255, 48, 48, 255);
                }
                break;
            case EResPointColor.Colorful:
                {
                    if (isMain)
                    {
                        bt.transform.FindChild("SLS").gameObject.SetActive(true);
                    }
                    else
                    {
                        bt.transform.FindChild("Gather").gameObject.SetActive(false);
                        bt.transform.FindChild("SL").gameObject.SetActive(true);
                    }
                    bt.transform.FindChild("Warn").gameObject.SetActive(false);
                    bt.GetComponent<UISprite>().color = Color.white;
                }
                break;
            case EResPointColor.Green:
                {
                    if (isMain)
                    {
                        bt.transform.FindChild("SLS").gameObject.SetActive(false);
                    }
                    else
                    {
                        bt.transform.FindChild("Gather").gameObject.SetActive(false);
                        bt.transform.FindChild("SL").gameObject.SetActive(false);
                    }
                    bt.transform.FindChild("Warn").gameObject.SetActive(true);
                    bt.transform.FindChild("Warn/hand").GetComponent<UISprite>().spriteName = "greenHand";
                    bt.GetComponent<UISprite>().color = MapDeep;
                }
                break;
        }
    }

    /// <summary>
    /// 显示油井.
    /// </summary>
    /// <returns>油井.</returns>
    /// <param name="pos">位置.</param>
    /// <param name="isMining">是否采集中.</param>
    public GameObject ShowOilWell(Vector2 pos,bool isMining)
    {
        // The Vector2 converts to a Vector3 with z 0. The countdown label is cached here, so
        // SetOilTimeCount works only after ShowOilWell has been called; the Down block is shown
        // only while mining.
        oilWell.transform.localPosition = pos;
        oilWell.SetActive(true);
        oilTime = oilWell.transform.FindChild("Down/Label").GetComponent<UILabel>();
        oilWell.transform.FindChild("Down").gameObject.SetActive(isMining);
        return oilWell;
    }

    /// <summary>
    /// 设置油井倒计时
    /// </summary>
    /// <param name="time"></param>
    public void SetOilTimeCount(string time)
    {
        oilTime.text = time;
    }

    /// <summary>
    /// 隐藏油井.
    /// </summary>
    public void HideOilWell()
    {
        // The oil well is found again by path here rather than through the cached oilWell field.
        transform.FindChild("Anchor_Center/MapPanel/OilWell").gameObject.SetActive(false);
    }

    /// <summary>
    /// 设置时间主要UI.
    /// </summary>
    /// <param name="passTime">历史流逝时间.</param>
    public void SetTime(int passTime)
    {
        // The time of day is passTime modulo GameDefine.Day2Second, and the date is the whole-day
        // count; both come from the game second passed in.
        LB_Time.text = HelpUtil.FormatTime(passTime%GameDefine.Day2Second);
        LB_Date.text = (passTime/GameDefine.Day2Second).ToString();

        // Stores the offset to real time so SetTimeLB can carry the clock forward; resetting
        // DataLastTime delays the next automatic redraw by a second.
        DataStartTime = passTime - (int) Time.realtimeSinceStartup;
        DataLastTime = Time.realtimeSinceStartup;
        // Only one SetTimeLB loop runs while CountingData is true; later calls just move the
        // offset it reads.
        if (!CountingData)
        {
            StartCoroutine(SetTimeLB(passTime));
        }
    }

    private IEnumerator SetTimeLB(int passTime)
    {
        StringBuilder sb = new StringBuilder();
        CountingData = true;
        while (true)
        {
            // Checked every fixed update and redrawn when more than a second has passed. Example:
            // SetTime(500) at realtime 20.6 stores offset 480; at 22.0 the label shows 480 + 22 =
            // 502 modulo the day length. The date label is not updated here.
            if (Time.realtimeSinceStartup - DataLastTime > 1)
            {
                int now = DataStartTime + (int) Time.realtimeSinceStartup;
                HelpUtil.FormatTime(now%GameDefine.Day2Second, ref sb);
                LB_Time.text = sb.ToString();

                DataLastTime = Time.realtimeSinceStartup;
            }
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// 设置下次刷新的时间
    /// </summary>
    public void SetWavesTime(int resTime)
    {
        // A new call replaces any running countdown, so only the latest resTime drives the labels.
        if (waveTimeRoutine != null)
        {
            StopCoroutine(waveTimeRoutine);
        }
        waveTimeRoutine = StartCoroutine(SetWaveTimeLB(resTime));
    }

    private IEnumerator SetWaveTimeLB(int resTime)
    {
        StringBuilder sb = new StringBuilder();
        int lastDay = -1;
        float stratTime = Time.realtimeSinceStartup;
        float startRestTime = resTime;
        // resTime is recomputed from the real time elapsed since start rather than decremented, so
        // slow frames do not cause drift. For example, resTime 5 shows 5, then about 4 a second
        // later, and the loop exits once the value turns negative, leaving the last text.
        while (resTime >= 0)
        {
            HelpUtil.FormatTime(resTime%GameDefine.Day2Second, ref sb);
            LB_WaveTime.text = sb.ToString();
            // The day sprite "s_" + days changes only when the whole-day count changes.
            if (lastDay != resTime/GameDefine.Day2Second)
            {
                lastDay = resTime/GameDefine.Day2Second;
                LB_WaveDate.spriteName = "s_" + resTime/GameDefine.Day2Second;
            }
            resTime = (int) (startRestTime - Time.realtimeSinceStartup + stratTime);
            yield return new WaitForSeconds(1f);
        }
        
    }
    private void OnDestory()
    {
        // Cancels any Invoke calls pending on this component.
        CancelInvoke();
    }

    void FindListActivateResPt()
    {
        // Scans every entry of respoints, including BT_GM, and appends the results to
        // activeResPoints and noactiveResPoints.
        for (int i = 0; i < respoints.Count; i++)
        {
            FindChildObj(respoints[i]);
        }
    }

    //查找子对象  
    void FindChildObj(GameObject parentGameObject)
    {
        foreach (Transform tran in parentGameObject.transform)   // foreach遍历，子物体是根据Hierachy窗口层级为准  
        {
            // Recurses before recording, so descendants are handled depth first. An active child
            // with a UIWidget is recorded with its current color, an active child without one is
            // skipped, and an inactive child goes to noactiveResPoints.
            FindChildObj(tran.gameObject);     // 递归循环查找每个物体下的子物体  

            var data = new ResPointsData();

            
            // activeInHierarchy also requires every ancestor to be active, so the children of a
            // hidden button end up in noactiveResPoints.
            if (tran.gameObject.activeInHierarchy)
            {
                UIWidget sprite = tran.gameObject.GetComponent<UIWidget>();
                data.obj = tran.gameObject;
                data.currResPointName = parentGameObject;
                if (null != sprite)
                {
                    data.currentColor = tran.gameObject.GetComponent<UIWidget>().color;
                    activeResPoints.Add(data);
                }
            }
            else
            {
                noactiveResPoints.Add(tran.gameObject);
            }
        }
    }

    public void ButtonsFadeOut(float time)
    {
        for (int i = 0; i < activeResPoints.Count; i++)
        {
            // Keeps the recorded RGB and targets alpha 0; the tween starts from the recorded
            // color, not from the widget's current one.
            Color newColor = new Color(activeResPoints[i].currentColor.r, activeResPoints[i].currentColor.g,
                                activeResPoints[i].currentColor.b, 0);

            StartCoroutine(TweenColor(activeResPoints[i].obj.GetComponent<UIWidget>(),
                activeResPoints[i].currentColor, newColor, time));

        }
    }

    public void ButtonsFadeIn(float time)
    {
        for (int i = 0; i < activeResPoints.Count; i++)
        {
            // Same as the fade-out, but targets alpha 1 starting from the recorded color.
            Color newColor = new Color(activeResPoints[i].currentColor.r, activeResPoints[i].currentColor.g,
                                activeResPoints[i].currentColor.b, 1);

            StartCoroutine(TweenColor(activeResPoints[i].obj.GetComponent<UIWidget>(),
                activeResPoints[i].currentColor, newColor, time));

        }
    }

    public void MapFade(bool isIn, float time)
    {
        // The buttons are rescanned first so the fades use their colors as they are at this
        // moment.
        FindListActivateResPt();
        Transform goParent = GetbyPath("Anchor_Center/MapPanel/GD_Item").transform;
        Transform goParent2 = GetbyPath("Anchor_Center/MapPanel/AreaMask").transform;

        // Fading in tints each GD_Item and AreaMask child from white to MapDeep and fades the
        // buttons out; fading out does the reverse. Button fades are started once for each child
        // visited, and every child needs a UIWidget.
        if (isIn)
        {
            foreach (Transform child in goParent)
            {

                StartCoroutine(TweenColor(child.GetComponent<UIWidget>(),
                    Color.white, MapDeep, time));
                ButtonsFadeOut(time);
            }

            foreach (Transform child in goParent2)
            {

                StartCoroutine(TweenColor(child.GetComponent<UIWidget>(),
                    Color.white, MapDeep, time));
                ButtonsFadeOut(time);
            }
        }
        else
        {
            foreach (Transform child in goParent)
            {
                StartCoroutine(TweenColor(child.GetComponent<UIWidget>(),
                   MapDeep, Color.white, time));
                ButtonsFadeIn(time);
            }
            foreach (Transform child in goParent2)
            {
                StartCoroutine(TweenColor(child.GetComponent<UIWidget>(),
                   MapDeep, Color.white, time));
                ButtonsFadeIn(time);
            }

        }

    }

    public void GreenButton2(GameObject obj)
    {
        // The warning marker starts transparent with a white green hand and fades in over 2 s
        // while the button tints to MapDeep. After that, TweenColorWhite hides the marker and
        // tints the button back to white over another 2 s.
        UIWidget warn = obj.transform.FindChild("Warn").GetComponent<UIWidget>();
        obj.transform.FindChild("Warn/hand").GetComponent<UISprite>().color = Color.white;
        obj.transform.FindChild("Warn/hand").GetComponent<UISprite>().spriteName = "greenHand";
        warn.color = colorTransparent;
        warn.gameObject.SetActive(true);

        StartCoroutine(TweenColor(obj.GetComponent<UIWidget>(),
                MapDeep, 2.0f));
        StartCoroutine(TweenColor(warn, Color.white, 2f));
        StartCoroutine(TweenColorWhite(obj.GetComponent<UIWidget>(),
                Color.white, 2f,warn.gameObject));

    }

    public void GreenButton(GameObject obj)
    {
        // Same as GreenButton2 without the return to white: the button stays MapDeep and the green
        // hand stays shown.
        UIWidget warn = obj.transform.FindChild("Warn").GetComponent<UIWidget>();
        obj.transform.FindChild("Warn/hand").GetComponent<UISprite>().color = Color.white;
        obj.transform.FindChild("Warn/hand").GetComponent<UISprite>().spriteName = "greenHand";
        warn.color = colorTransparent;
        warn.gameObject.SetActive(true);

        StartCoroutine(TweenColor(obj.GetComponent<UIWidget>(),
                MapDeep, 2.0f));
        StartCoroutine(TweenColor(warn, Color.white, 2f));

    }


    private IEnumerator TweenColorWhite(UIWidget widget, Color32 to, float time,GameObject hideObj)
    {
        // Waits the full duration first so the earlier tweens can finish, then hides hideObj and
        // runs the same lerp as the three-argument TweenColor.
        yield return new WaitForSeconds(time);
        hideObj.SetActive(false);

        if (widget.color == Color.black)
        {
            widget.color = new Color32(45, 45, 45, 128);
        }
        
        Color32 from = default(Color32);
        from = widget.color;
        float passTime = 0;

        while (passTime <= time)
        {
            passTime += Time.deltaTime;
            widget.color = Color32.Lerp(from, to, passTime / time);
            yield return 0;
        }

        widget.color = to;

    }
 
    private IEnumerator TweenColor(UIWidget widget, Color32 to, float time)
    {
 
        // A pure black start is replaced by grey at half alpha before lerping, so the fade starts
        // from that grey instead of black.
        if (widget.color == Color.black)
        {
            widget.color = new Color32(45, 45, 45, 128);
        }

        Color32 from = default(Color32);
        from = widget.color;
        float passTime = 0;
 
        // Color32.Lerp clamps the factor passTime / time, so the last frame may run past the
        // duration without overshooting the color; the final assignment lands exactly on to.
        while (passTime <= time)
        {
            passTime +=Time.deltaTime;
            widget.color = Color32.Lerp(from, to, passTime / time);
            yield return 0;
        }

        widget.color = to;

    }

    private IEnumerator TweenColor(UIWidget widget, Color32 from, Color32 to, float time)
    {
        // The widget jumps to from at once and ends exactly on to after time seconds.
        Color temp = to;
        if (to == Color.black)
        {
            to = new Color32(0,0,0,255);
        }
        widget.color = from;
        float passTime = 0;

        while (passTime <= time)
        {
            passTime += Time.deltaTime;
            widget.color = Color32.Lerp(from, to, passTime / time);
            yield return 0;
        }

        widget.color = temp;

    }

    /// <summary>
    /// 设置按界面的可点击性
    /// </summary>
    /// <param name="can"></param>
    public void CanClick(bool can)
    {

        // Forces this panel's local z to 10 while keeping x and y, and shows maskBlack when can is
        // true.
        transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y,10);
        maskBlack.SetActive(can);
    }


    /// <summary>
    /// 波次图显示/隐藏
    /// </summary>
    /// <param name="hide"></param>
    public void HideWeaveBt(bool hide)
    {
        if (hide)
        {
            // Hiding also disables the wave button and switches the top bar back to the clock
            // through CanOptWaveBt(false, 0).
            CanOptWaveBt(!hide,0);
        }
        // T_shichao_fenwei becomes active when hide is true.
        GetbyPath("Anchor_Center/MapPanel/T_shichao_fenwei").SetActive(hide);
    }
    
    /// <summary>
    /// 可以操作波次按钮
    /// </summary>
    /// <param name="can"></param>
    public void CanOptWaveBt(bool can,int restTime = 0)
    {
        // Swaps the clock and the wave countdown, toggles BT_Weave, and always restarts the wave
        // countdown with restTime, even when can is false.
        ShowWaveTime(can);
        BT_Weave.SetActive(can);
       
        //显示波次时间
        SetWavesTime(restTime);

    }

    private void SetBoxDisableNew(bool yes)
    {
        // Disabling records each collider it turns off in colliderList; enabling turns back on
        // exactly those and empties the list, leaving colliders that were already off untouched.
        if (yes)
        {
            foreach (Transform child in GetbyPath("Anchor_Center/MapPanel/AreaMask").transform)
            {
                DisableChildClider(child);
            }

            // MapDrawer may be unset or already destroyed; Unity's null comparison skips it in
            // both cases.
            if (MapDrawer != null)
            {
                DisableChildClider(MapDrawer.transform);
            }
        }
        else
        {
            foreach (var item in colliderList)
            {
                item.enabled = true;
            }
            colliderList.Clear();
        }
    }

    /// <summary>
    /// Colliders turned off by DisableChildClider that are still waiting to be re-enabled.
    /// </summary>
    private readonly System.Collections.Generic.List<BoxCollider> colliderList = new System.Collections.Generic.List<BoxCollider>(); 

    private void DisableChildClider(Transform root)
    {
        
        // Only direct children of root are checked, so deeper colliders are left as they are.
        // Colliders that are already disabled or already listed are not recorded again, so a
        // restore never enables a collider this code did not disable.
        foreach (Transform child in root)
        {
            var clider = child.GetComponent<BoxCollider>();
            if (null != clider && clider.enabled)
            {
                if (!colliderList.Contains(clider))
                {
                    colliderList.Add(clider);
                }
                clider.enabled = false;
            }
        }
    }

    /// <summary>
    /// 遮罩油井开关
    /// </summary>
    /// <param name="show"></param>
    public void EnableUIResPointEventOil(bool show)
    {
        // The flag also controls the colliders of event buttons that SetEvent creates later. Each
        // respoint, the oil well and every current event child need a BoxCollider.
        ENABLE_RESPONT_EVENT_OIL_DRAWMAP = show;
        oilWell.GetComponent<BoxCollider>().enabled = show;
        foreach (var respoint in respoints)
        {
            respoint.GetComponent<BoxCollider>().enabled = show;
        }
        foreach (Transform evtChild in Root_Event)
        {
            evtChild.GetComponent<BoxCollider>().enabled = show;
        }
        // Colliders inside the area masks and the drawer move in the opposite direction: they are
        // recorded and disabled when showing is false, and restored when it is true.
        SetBoxDisableNew(!show);
    }
}
