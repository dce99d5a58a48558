/*
 * Drives the in-battle HUD. InitializeSPUI looks up widgets by hierarchy path, caches them in
 * fields and wires the two-button message box, so it must run before any setter reads those
 * fields. Public setters then push game values into the cached widgets: resources, kills, rage,
 * helicopter oil and cooldown, hero list and record score. Several effects run on timers: a
 * coroutine fades the package icon, InvokeRepeating drives the retreat fill and second countdown,
 * and a stored coroutine counts down the helicopter timer. Fields such as lastBulletsCount,
 * lastChoosed, isRed and the newed/init pair let later calls compare against what earlier calls
 * showed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

//玩法UI
class SPUI_Fight : SPUI_Panel
{
    #region Data
    public GameObject BT_SetFormation { get; private set; }
    public GameObject BT_SpeedUp { get; private set; }
    public GameObject BT_Retreat { get; private set; }
    public GameObject BT_SettingOK { get; private set; }
    
    public UISprite BT_Package { get; private set; }

    public GameObject BT_SignalBomb { get; private set; }
    public GameObject BT_Escape { get; private set; }
    public GameObject LB_FoodDesCount { get; private set; }

    
    private GameObject FR_MessageBoxTwo;
    private GameObject FR_Helicopter;//飛行機


    #region 飛行機
    private GameObject Heli_Arr_Y;//箭头Y
    private GameObject Heli_Arr_G;//箭头G
    private UILabel LB_HeliTime;
    public UIProgressBar PB_HeliOil;
    #endregion

    #region 购买按钮
    public GameObject BT_MoneyAdd { get; private set; }
    public GameObject BT_OilAdd { get; private set; }
    public GameObject BT_BulletsAdd { get; private set; }
    public GameObject BT_FoodAdd { get; private set; }
    private FloatText fText;
    #endregion

    #region 阵型按钮
    public GameObject BT_Formation1 { get; private set; }
    public GameObject BT_Formation2 { get; private set; }
    public GameObject BT_Formation3 { get; private set; }  
    #endregion

    #region 英雄排序Toggle
    public UIToggle TG_HeliAuto { get; private set; }
    #endregion

    #region 飞机相关
    public GameObject BT_Heli { get; private set; }

    public GameObject Pointer { get; private set; }

    public Transform Pointer_B { get; private set; }
    public GameObject Pointer_EFT { get; private set; }
    #endregion

    #region 杀敌数
    private UILabel LB_KillNum;
    #endregion

    private UILabel LB_RageTime;
    private UISprite PB_Rage;

    #region 狂暴红色
    private GameObject Mask;
    /// <summary>
    /// A negative value means no fade loop is running; 1 asks AlphaAni to fade the package icon in
    /// and 0 to fade it out. ShowBackPack and AlphaAni both read and write it.
    /// </summary>
    private float targetAlpha = -1;
    /// <summary>
    /// Running bullet count lowered by DesBullets; it starts at the same 10000 as lastBulletsCount.
    /// </summary>
    private int all = 10000;
    #endregion

    #region 记录相关
    private UILabel LB_Record_Score_W;
    private UILabel LB_Record_Score_Y;
    #endregion
    #endregion

    protected override void InitializeSPUI()
    {
        Mask = GetbyPath("Anchor_Center/Mask");

        BT_Escape = GetbyPath("Anchor_Center/BT_Escape");
        BT_SettingOK = GetbyPath("Anchor_Center/BT_OK");
        BT_SetFormation = GetbyPath("Anchor_Center/BT_SetFromation");
        BT_Package = GetbyPath("Anchor_Center/BT_Package").GetComponent<UISprite>();
        BT_SignalBomb = GetbyPath("Anchor_Center/BT_SignalBomb");
        LB_FoodDesCount = GetbyPath("Anchor_Center/TP_FoodDes/LB_Count");
        fText = GetbyPath("Anchor_Center/GD/TA_Bullets/Float").GetComponent<FloatText>();

        #region 详情了解
        FR_MessageBoxTwo = GetbyPath("Anchor_Center/MessageBox");
        #endregion

        #region 飞机相关
        FR_Helicopter = GetbyPath("Anchor_Center/Helicopter");
        // These lookups pass FR_Helicopter as a second argument and use short child names instead
        // of full Anchor_Center paths; Pointer_B does the same under Pointer.
        PB_HeliOil = GetbyPath("PB_Oil", FR_Helicopter).GetComponent<UIProgressBar>();
        LB_HeliTime = GetbyPath("Time", FR_Helicopter).GetComponent<UILabel>();

        BT_Heli = GetbyPath("BT_Come", FR_Helicopter);
        Heli_Arr_G = GetbyPath("ArrG", FR_Helicopter);
        Heli_Arr_Y = GetbyPath("ArrY", FR_Helicopter);
        Pointer = GetbyPath("Pointer", FR_Helicopter);
        Pointer_EFT = GetbyPath("Pointer_EFT", FR_Helicopter);
        Pointer_B = GetbyPath("B", Pointer).transform;
        TG_HeliAuto = GetbyPath("TG", FR_Helicopter).GetComponent<UIToggle>();
        #endregion

        #region 阵型按钮
        BT_Formation1 = GetbyPath("Anchor_Center/Formations/0");
        BT_Formation2 = GetbyPath("Anchor_Center/Formations/1");
        BT_Formation3 = GetbyPath("Anchor_Center/Formations/2");
        #endregion

        #region 详情确定和退出按钮
        // Both handlers read OKToDo/CancelToDo when clicked, not when wired, so each
        // ShowMessageBox call changes what runs; the box hides itself after the callback.
        UIEventListener.Get(FR_MessageBoxTwo.transform.FindChild("BT_Cancel").gameObject).onClick +=
            (go) => {
                CancelToDo(go); FR_MessageBoxTwo.SetActive(false);
            };

        UIEventListener.Get(FR_MessageBoxTwo.transform.FindChild("BT_OK").gameObject).onClick +=
            (go) => {
                OKToDo(go); FR_MessageBoxTwo.SetActive(false);
            };
        #endregion

        LB_KillNum = GetbyPath("Anchor_Center/LB_Kill").GetComponent<UILabel>();
        
        BT_MoneyAdd = GetbyPath("Anchor_Center/GD/TA_Money/BT_Add");
        BT_OilAdd = GetbyPath("Anchor_Center/GD/TA_Oil/BT_Add");
        BT_BulletsAdd = GetbyPath("Anchor_Center/GD/TA_Bullets/BT_Add");
        BT_FoodAdd = GetbyPath("Anchor_Center/GD/TA_Food/BT_Add");

        LB_RageTime = GetbyPath("Anchor_Center/ProgressBar/Thumb/LB").GetComponent<UILabel>();
        PB_Rage = GetbyPath("Anchor_Center/ProgressBar/Thumb/T").GetComponent<UISprite>();

        LB_Record_Score_W = GetbyPath("Anchor_Center/LB_Record_W").GetComponent<UILabel>();
        LB_Record_Score_Y = GetbyPath("Anchor_Center/LB_Record_Y").GetComponent<UILabel>();

        // The signal bomb stays hidden until ShowSingleBomb(true), and the battle bar starts
        // empty.
        BT_SignalBomb.SetActive(false);
        SetBattleProgress(0);
    }


    void DesBullets()
    {
        // Integer Random.Range excludes its upper bound, so 1 to 19 is removed; e.g. 10000 with a
        // roll of 7 gives 9993 and a floating "-7".
        all = all -  UnityEngine.Random.Range(1, 20);
        SetBullets(all);
    }

    public void ShowBackPack()
    {
        // If no fade loop is active, one is started. Otherwise only the target is raised, so the
        // running loop fades back in or keeps holding instead of a second coroutine fighting it.
        if (targetAlpha < 0)
        {
            targetAlpha = 1;
            StartCoroutine(AlphaAni());
        }
        else
        {
            targetAlpha = 1;
        }

    }

    public void SetKillNum(int num)
    {
        LB_KillNum.text = num.ToString();
        // The label is shown on the first update.
        if (!LB_KillNum.gameObject.activeInHierarchy)
        {
            LB_KillNum.gameObject.SetActive(true);
        }
    }

    IEnumerator AlphaAni()
    {
        // Hold time at full opacity, in seconds, before the icon starts fading out.
        float time = 3;
        while (targetAlpha >= 0)
        {
            while (BT_Package.color.a > targetAlpha)
            {
                // Alpha moves by Time.deltaTime each frame, so a full fade takes about one second.
                BT_Package.color -= new Color(0, 0, 0, Time.deltaTime);
                // Once under 0.1 it snaps to fully transparent white, so the zero-alpha exit check
                // below is reached.
                if (BT_Package.color.a < 0.1f) BT_Package.color = new Color32(255, 255, 255, 0);
                yield return 0;
            }
            while (BT_Package.color.a < targetAlpha)
            {
                BT_Package.color += new Color(0, 0, 0, Time.deltaTime);
                // Snapping to exactly Color.white is what makes the exact equality with 1 below
                // possible.
                if (1 - BT_Package.color.a < 0.1f) BT_Package.color = Color.white;
                yield return 0;
            }
            if (BT_Package.color.a == 1)
            {
                // The hold counts down only while fully opaque; after about 3 seconds the target
                // drops to 0 and the next pass fades out.
                time -= Time.deltaTime;
                if (time <= 0)
                {
                    time = 3;
                    targetAlpha = 0;
                }
            }
            if (BT_Package.color.a <= 0)
            {
                // Resetting to -1 lets ShowBackPack start a fresh loop next time.
                targetAlpha = -1;
                yield break;
            }
            yield return 0;
        }
    }

    /// <summary>
    /// Formation button highlighted last, so the next highlight can restore its normal look.
    /// </summary>
    GameObject lastChoosed;

    public void HIghtLightSelected(int index)
    {
        if (lastChoosed != null)
        {
            lastChoosed.transform.FindChild("SP_BG").gameObject.SetActive(false);
            // The previous button's sprite is rebuilt from its GameObject name parsed as an int,
            // so formation children must be named 0, 1, 2 as in the lookup path; e.g. name "1"
            // gives "XZ-2".
            lastChoosed.transform.FindChild("Num").GetComponent<UISprite>().spriteName =
            "XZ-" + (int.Parse(lastChoosed.name) + 1);
            lastChoosed.transform.FindChild("Num").GetComponent<UISprite>().MakePixelPerfect();
        }
        
        GameObject go = GetbyPath("Anchor_Center/Formations/" + index);
        
        go.transform.FindChild("SP_BG").gameObject.SetActive(true);
        // The selected button gets its background and the "SZ-" sprite, e.g. index 2 gives "SZ-3";
        // MakePixelPerfect resizes the widget to the new sprite.
        go.transform.FindChild("Num").GetComponent<UISprite>().spriteName = "SZ-" + (index + 1);
        go.transform.FindChild("Num").GetComponent<UISprite>().MakePixelPerfect();
        
        lastChoosed = go;
    }

    public void SetBombCount(int num)
    {
        // Counts of 0 or 1 show no text, 2 and up show e.g. "x3"; at 0 or below the button is
        // tinted black.
        if (num <=1 ) SetLabelText(GetbyPath("Label", BT_SignalBomb), string.Empty);
        else SetLabelText(GetbyPath("Label", BT_SignalBomb), "x" + num);
        if (num <= 0) BT_SignalBomb.GetComponent<UIWidget>().color = Color.black;
    }

    //为吃的添加一个值
    public void SetFoodDesNum(int num)
    {
        LB_FoodDesCount.GetComponent<UILabel>().text = num.ToString();
    }

    #region 防止刷新文本
    public void SetBullets(int count)
    {
        // Negative counts are ignored, leaving the label and the baseline unchanged.
        if (count<0)
        {
            return;
        }
        SetLabelText(GetbyPath("Anchor_Center/GD/TA_Bullets/LB_Num"), count);
        // The float shows the drop since the recorded baseline; e.g. baseline 120 and count 115
        // shows "-5", after which 115 becomes the baseline.
        fText.AddString("-" + (lastBulletsCount - count), 0, 0, false);
        lastBulletsCount = count;
    }
    /// <summary>
    /// Baseline for the next floating difference; SetResInfo resets it without showing a float.
    /// </summary>
    private int lastBulletsCount = 10000;
    #endregion

    public void SetResInfo(int oil, long money, int food, int bullets)
    {
        SetLabelText(GetbyPath("Anchor_Center/GD/TA_Oil/LB_Num"), oil);
        SetLabelText(GetbyPath("Anchor_Center/GD/TA_Money/LB_Num"), money);
        SetLabelText(GetbyPath("Anchor_Center/GD/TA_Food/LB_Num"), food);
        SetLabelText(GetbyPath("Anchor_Center/GD/TA_Bullets/LB_Num"), bullets);
        // The bullets label is set directly here, and the baseline is re-based so this change
        // produces no floating text.
        lastBulletsCount = bullets;
    }

    public void SetFightInfo(string time, int batch, int num)
    {
        SetLabelText(GetbyPath("Anchor_Center/FR_FightInfo/LimitTime/LB_Time"), time);
        SetLabelText(GetbyPath("Anchor_Center/FR_FightInfo/LimitTime/LB_Batch"), batch);
        SetLabelText(GetbyPath("Anchor_Center/FR_FightInfo/LimitTime/LB_Num"), num);
    }

    public void SetBattleProgress(float progress)
    {
        // NGUI progress bar values run from 0 to 1.
        GetbyPath("Anchor_Center/ProgressBar").GetComponent<UIProgressBar>().value = progress;
    }

    //最后撤退回计时
    private float finalPGTime;
    private float finalCountTime;
    private float _PGTimeInterval = 0.05f;
    /// <summary>
    /// When shown, two repeating invokes start at once: SetProgress every 0.05 seconds and
    /// SetTimeCount every second, both counting from time.
    /// </summary>
    public void SetRetreatWithTime(bool show, float time)
    {
        GetbyPath("Anchor_Center/BT_Retreat/PG_Retreat").SetActive(show);
        GetbyPath("Anchor_Center/LB_Time").SetActive(show);
        if (show)
        {
            finalPGTime = time;
            finalCountTime = time;
            InvokeRepeating("SetProgress", 0, _PGTimeInterval);
            InvokeRepeating("SetTimeCount", 0, 1);

        }
    }

    void SetProgress()
    {
        GameObject go = GetbyPath("Anchor_Center/BT_Retreat/PG_Retreat");
        // Each tick removes 1 / (time / 0.05) of the fill; e.g. time 5 gives 100 ticks of 0.01,
        // emptying a full bar in about 5 seconds.
        go.GetComponent<UISprite>().fillAmount -= 1 / (finalPGTime / _PGTimeInterval);
        if (go.GetComponent<UISprite>().fillAmount <= 0)
        {
            // The parent is the BT_Retreat button, so the whole button disappears when the fill
            // runs out.
            go.transform.parent.gameObject.SetActive(false);
            CancelInvoke("SetProgress");
        }
    }

    void SetTimeCount()
    {
        GameObject go = GetbyPath("Anchor_Center/LB_Time");
        // The label is written before the check. With time 3 it shows 3, 2, 1, 0, and on the tick
        // the count reaches -1 it is set and hidden in the same call.
        SetLabelText(go, (int)finalCountTime);
        if (finalCountTime < 0)
        {
            go.SetActive(false);
            CancelInvoke("SetTimeCount");
        }
        finalCountTime--;
    }

    void ShowSuspendFR(GameObject sender)
    {
        // The sender parameter is unused; it matches the UIEventListener.VoidDelegate signature so
        // these can be click handlers.
        GetbyPath("Anchor_Center/FR_Suspend").SetActive(true);
        GetbyPath("Anchor_Center/BT_Continue").SetActive(true);
    }

    void HideSuspendFR(GameObject sender)
    {
        GetbyPath("Anchor_Center/FR_Suspend").SetActive(false);
        GetbyPath("Anchor_Center/BT_Continue").SetActive(false);
    }

    bool isRed = false;
    public void OnTweenOver(EventDelegate.Callback cb)
    {
        // NGUI's AddOnFinished appends, so each call adds another callback to the hero panel's
        // slide tween.
        GetbyPath("Anchor_Center/FR_ChooseM").GetComponent<TweenPosition>().AddOnFinished(cb);
    }
    public void ShowSecectMercenary(bool Show)
    {
        // Off-screen and on-screen y positions of the hero panel; showing slides from -450 up to
        // -252, hiding slides back.
        Vector3 def = new Vector3(0, -450, 0);
        Vector3 off = new Vector3(0, -252, 0);
        GameObject go = GetbyPath("Anchor_Center/FR_ChooseM");
        // The tween is disabled, given new endpoints, reset to its start and re-enabled, so it
        // replays from the beginning even if it was mid-slide.
        go.GetComponent<TweenPosition>().enabled = false;
        if (Show)
        {
            go.GetComponent<TweenPosition>().from = def;
            go.GetComponent<TweenPosition>().to =off;
        }
        else
        {
            go.GetComponent<TweenPosition>().from = off;
            go.GetComponent<TweenPosition>().to = def;
        }
        go.GetComponent<TweenPosition>().ResetToBeginning();
        go.GetComponent<TweenPosition>().enabled = true;
    }

    public Dictionary<int, GameObject> heroList = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> list = new Dictionary<int, GameObject>();
    #region 英雄列表处理
    public Dictionary<int,GameObject> SetHeroList(List<UIHeroHead> infos)
    {
        // Bubble may sort or replace the list through ref before items are built, so the item
        // order follows it.
        Bubble(ref infos);
        // The same dictionary instance is cleared and refilled each call, so a caller holding the
        // previous result sees it change.
        list.Clear();
        foreach (Transform child in transform.Find("Anchor_Center/FR_ChooseM/SV_Hero/GD"))
        {
            // Only active children are destroyed, so an inactive HeroItem template stays available
            // for cloning below.
            if(child.gameObject.activeInHierarchy)
            Destroy(child.gameObject);
        }

        foreach (UIHeroHead info in infos)
        {
            GameObject go = Instantiate(GetbyPath("Anchor_Center/FR_ChooseM/SV_Hero/GD/HeroItem"));
            GetbyPath("LB_Level", go).GetComponent<UILabel>().text = info.level.ToString();
            GetbyPath("PG_HP", go).GetComponent<UIProgressBar>().value = info.hp;
            GetbyPath("SP_Hero", go).GetComponent<UISprite>().spriteName = info.icon;
            if (info.hp <= 0)
            {
                // Heroes with no HP remaining get their portrait tinted red.
                GetbyPath("SP_Hero", go).GetComponent<UISprite>().color = Color.red;
            }
            GetbyPath("SP_Choose", go).SetActive(info.inThisPos);
            GetbyPath("SP_Stu", go).SetActive(info.inFormation);
            go.transform.parent = GetbyPath("Anchor_Center/FR_ChooseM/SV_Hero/GD/HeroItem").transform.parent;
            // Each clone is named and keyed by hero id; a duplicate id overwrites the earlier
            // entry in the dictionary.
            go.name = info.id.ToString();
            NormalizeTransform(go);
            go.SetActive(true);
            list[info.id] = go;
        }
        // The grid is flagged to reposition its children, and the horizontal scroll bar returns to
        // the start.
        GetbyPath("Anchor_Center/FR_ChooseM/SV_Hero/GD").gameObject.GetComponent<UIGrid>().repositionNow = true;
        GetbyPath("Anchor_Center/FR_ChooseM/SV_Hero").gameObject.GetComponent<UIScrollView>().horizontalScrollBar.value = 0;
        return list;
    }
    #endregion
    public void SetRedScreen(bool show)
    {
        if (show)
        {
            // isRed skips redundant SetActive calls when the state is unchanged.
            if (!isRed)
            {
                Mask.SetActive(true);

                isRed = true;
            }
        }
        else
        {
            if (isRed)
            {
                Mask.SetActive(false);
                isRed = false;
            }
        }
    }

    /// <summary>
    /// Callbacks stored by ShowMessageBox and run by the message-box buttons wired in
    /// InitializeSPUI.
    /// </summary>
    private UIEventListener.VoidDelegate OKToDo, CancelToDo;

    //显示提示信息
    public void ShowMessageBox(UIEventListener.VoidDelegate fbtEvt, UIEventListener.VoidDelegate sbtEvt, string messge)
    {
        // fbtEvt becomes the OK action and sbtEvt the Cancel action; they stay until the next
        // ShowMessageBox call replaces them.
        FR_MessageBoxTwo.transform.FindChild("L").GetComponent<UILabel>().text = messge;
        FR_MessageBoxTwo.SetActive(true);
        OKToDo = fbtEvt;
        CancelToDo = sbtEvt;
    }


    //单人轰炸
    public void ShowSingleBomb(bool show, int count = 0)
    {
        // The count is applied before showing, so the label and tint are current when the button
        // appears; showing also re-enables its collider.
        SetBombCount(count);
        BT_SignalBomb.SetActive(show);
        if (show)
        {
            BT_SignalBomb.GetComponent<BoxCollider>().enabled = true;
        }
    }

    #region 飛行機所需的方法

    //设置指示
    public void SetHeliTag(float val)
    {
        Transform t = transform.FindChild("Anchor_Center/Helicopter/PB_Oil/flag").transform;
        Transform t2 = transform.FindChild("Anchor_Center/Helicopter/PB_Oil/flag2").transform;
        // Flags sit at 108 * fraction - 33 on local y, flag2 at half the fraction; e.g. val 0.5
        // places flag at 21 and flag2 at -6, and val 0 places both at -33.
        t.localPosition = new Vector3(18, 108 * val - 33f, 0);
        t2.localPosition = new Vector3(18, 108 * (val / 2) - 33f, 0);
    }

    public void SetButtonState(bool canClick, float restTime)
    {
        // The collider and tint follow canClick; a positive restTime shows the label and starts a
        // countdown.
        BT_Heli.GetComponent<BoxCollider>().enabled = canClick;
        if (canClick)
        {
            BT_Heli.GetComponent<UISprite>().color = Color.white;
        }
        else
        {
            BT_Heli.GetComponent<UISprite>().color = Color.black;
        }
        if (restTime > 0)
        {
            LB_HeliTime.gameObject.gameObject.SetActive(true);
            StartCoroutine(CountHeliTime(restTime));
        }
        else
        {
            LB_HeliTime.gameObject.gameObject.SetActive(false);
        }
    }
    public void SetButtonState(int state, float restTime)
    {
        //0=禁止 1=绿色 2=黄色
        switch (state)
        {
            case 0: BT_Heli.GetComponent<BoxCollider>().enabled = false; BT_Heli.GetComponent<UISprite>().color = Color.black;
                Heli_Arr_G.SetActive(false); Heli_Arr_Y.SetActive(false);
                break;
            case 1: BT_Heli.GetComponent<BoxCollider>().enabled = true; BT_Heli.GetComponent<UISprite>().color = Color.white;
                Heli_Arr_G.SetActive(true); Heli_Arr_Y.SetActive(false);
                break;
            case 2: BT_Heli.GetComponent<BoxCollider>().enabled = true; BT_Heli.GetComponent<UISprite>().color = Color.white;
                Heli_Arr_G.SetActive(false); Heli_Arr_Y.SetActive(true);
                break;
            case 3: BT_Heli.GetComponent<BoxCollider>().enabled = true; BT_Heli.GetComponent<UISprite>().color = Color.white;
                Heli_Arr_G.SetActive(false); Heli_Arr_Y.SetActive(true);
                break;
        }
        if (restTime > 0)
        {
            if (state == 1)
            {
                LB_HeliTime.GetComponentInChildren<UIWidget>().color = Color.white;
                // The label takes an arrow widget's color: state 0 and 1 copy the yellow arrow,
                // state 3 the green one.
                LB_HeliTime.color = Heli_Arr_Y.GetComponent<UIWidget>().color;
            }
            else if (state == 3)
            {
                LB_HeliTime.GetComponentInChildren<UIWidget>().color = Color.white;
                LB_HeliTime.color = Heli_Arr_G.GetComponent<UIWidget>().color;
            }
            else if (state == 0)
            {
                LB_HeliTime.transform.GetChild(0).GetComponent<UIWidget>().color = Color.black;
                LB_HeliTime.color = Heli_Arr_Y.GetComponent<UIWidget>().color;
            }
            LB_HeliTime.gameObject.gameObject.SetActive(true);
            // The previous countdown is stopped first, so only one coroutine writes the label.
            if (routine != null)
                StopCoroutine(routine);
            routine = StartCoroutine(CountHeliTime(restTime));
        }
        else
        {
            LB_HeliTime.gameObject.gameObject.SetActive(false);
            if (routine != null)
                StopCoroutine(routine);
        }
    }
    /// <summary>
    /// Handle of the countdown started by the int overload of SetButtonState.
    /// </summary>
    Coroutine routine;

    //倒计时
    IEnumerator CountHeliTime(float time)
    {
        // Rounds up and ticks once per second; e.g. 2.3 shows 3, 2, 1, 0, each for a second, then
        // hides the label.
        int _time = Mathf.CeilToInt(time);
        LB_HeliTime.text = _time.ToString();
        yield return new WaitForSeconds(1);
        while (_time > 0)
        {
            _time--;
            LB_HeliTime.text = _time.ToString();
            yield return new WaitForSeconds(1);
        }
        LB_HeliTime.gameObject.gameObject.SetActive(false);
    }
    public void UpdateOilVal(float val)
    {
        PB_HeliOil.value = val;
    }

    #endregion

    #region 方块

    public void ShowAuto(bool show, bool canAuto, int minLevel)
    {
        // When hidden, nothing else changes.
        TG_HeliAuto.gameObject.SetActive(show);
        if (show)
        {
            var go = GetbyPath("Anchor_Center/Helicopter/TG/TG_MASK");
            // If auto is not allowed, the mask is shown and its collider enabled so clicks on the
            // toggle area show a localized message; the toggle's own collider is enabled only when
            // canAuto.
            go.GetComponent<BoxCollider>().enabled = !canAuto;
            if (!canAuto)
            {
                go.SetActive(true);
                UIEventListener.Get(go).onClick += (GameObject go1) =>
                {
                    string messge = Language.Instance.GetWord(1002709);
                    Globals.MUIManager.CreatMessageLabel(messge);
                };
            }
            TG_HeliAuto.GetComponent<BoxCollider>().enabled = canAuto;
        }
        

    }
    #endregion
    #region 怒气值
    public void SetRageProgress(string restTime, float val)
    {
        LB_RageTime.text = restTime;
        // UISprite fill runs from 0 to 1.
        PB_Rage.fillAmount = val;
    }
    #endregion

    #region 记录相关

    public void ShowRecord(int score, bool isNew)
    {
        // The first call resets to the white label showing 0 and hides the yellow one.
        if (!init)
        {
            LB_Record_Score_Y.gameObject.SetActive(false);
            LB_Record_Score_W.gameObject.SetActive(true);
            LB_Record_Score_W.text = 0.ToString();
            init = true;
        }

        // Labels swap only when isNew differs from the previous call; e.g. (50, false) then (80,
        // true) shows white 50, then switches to yellow 80.
        if(newed != isNew)
        {
            if(isNew)
            {
                if (!LB_Record_Score_Y.gameObject.activeInHierarchy)
                {
                    LB_Record_Score_Y.gameObject.SetActive(true);
                }
                if (LB_Record_Score_W.gameObject.activeInHierarchy)
                {
                    LB_Record_Score_W.gameObject.SetActive(false);
                }
            }
            else
            {
                if (LB_Record_Score_Y.gameObject.activeInHierarchy)
                {
                    LB_Record_Score_Y.gameObject.SetActive(false);
                }
                if (!LB_Record_Score_W.gameObject.activeInHierarchy)
                {
                    LB_Record_Score_W.gameObject.SetActive(true);
                }
            }
            newed = isNew;
        }

        // The score goes to the yellow label for a new record and to the white label otherwise.
        if(isNew)
        {
            LB_Record_Score_Y.text = score.ToString();
        }
        else
        {
            LB_Record_Score_W.text = score.ToString();
        }
    }

    /// <summary>
    /// newed remembers the last isNew value; init marks that the first-call reset has run.
    /// </summary>
    bool newed = false;
    bool init = false;

    #endregion
}
