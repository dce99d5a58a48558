/*
 * Runs the main map screen. It wires button clicks to the panels they open and subscribes to
 * event-manager notifications that refresh the resource-point buttons, the unread badges, the oil
 * well, random events and the dead tide. InitializeUI must run first: it fetches spui and mapDraw
 * and fills resourcePoints, which most other methods read. InitGameMap and OnResume then run the
 * same refresh sequence, stopping at the first check that hands control to another screen. Dead
 * tide playback moves an effect along a Bezier path, marks resource points it passes as fallen and
 * reports them to the server. A coroutine saves the map camera position every second so
 * SetRespointButton can restore it.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;


/// <summary>
/// Main map panel logic; the visual widgets live in the SPUI_Main component on the same GameObject.
/// </summary>
public class UI_Main : UI_Logic
{
    /// <summary>
    /// View component fetched in InitializeUI; every method that touches spui depends on that call
    /// having run.
    /// </summary>
    private SPUI_Main spui;
    private UI_MapDrawer mapDraw;
    /// <summary>
    /// Subscriber handles are kept so OnDestroy can unsubscribe them. InitializeUI assigns most of
    /// them; CurveShow creates sb_deadTideOver and sb_deadTideOverIMT, and their handlers
    /// unsubscribe on their first call.
    /// </summary>
    private ISubscriber sb_respointOilWillRefresh;
    private ISubscriber sb_unlinimitedRefresh;
    private ISubscriber sb_deadTideStart;
    private ISubscriber sb_deadTideOver;
    private ISubscriber sb_deadTideShow;
    private ISubscriber sb_deadTideOverIMT;
    private ISubscriber sb_newRadioMsg;
    private ISubscriber sb_newAchieveMsg;
    private ISubscriber sb_newMAChatMsg;
    private ISubscriber sb_newP2PChatMsg;
    private ISubscriber sb_freshOilWell;
    private ISubscriber sb_freshRdmEvent;
    private ISubscriber sb_gameOver;
    private ISubscriber sb_payOver;
    /// <summary>
    /// Set on the first StartGuidance call, even when guidance is disabled, so the guidance manager
    /// is initialised at most once per instance.
    /// </summary>
    private bool hasInitGuidance;
    private ISubscriber subOpenEvent;
    private ISubscriber subOpenEventDrop;
    /// <summary>
    /// Seconds since the dead tide started, captured by ShowWeve so CurveShow can fast-forward to
    /// the current point of the path.
    /// </summary>
    private float walkingWeavePassTime;
    /// <summary>
    /// Handle to the running OilTimeCount coroutine, so ShowOilWell can stop the old countdown
    /// before starting a new one.
    /// </summary>
    private IEnumerator routineOilTime;

    /// <summary>
    /// Filled by InitPostion; maps each map area to its button. SetRespointButton, FindFallPoint,
    /// GetResButton and CameraLookPos(int) use the dictionary indexer, so a missing key throws
    /// KeyNotFoundException.
    /// </summary>
    public Dictionary<EMapArea, UnityEngine.GameObject> resourcePoints = new Dictionary<EMapArea, GameObject>();
    /// <summary>
    /// Buttons returned by spui.SetEvent; the list is replaced on every ShowRandEvents call.
    /// </summary>
    public List<UnityEngine.GameObject> EventList = new List<GameObject>();
    public Transform PathRoot
    {
        get
        {
            // Looked up by relative path on every access; returns null if the hierarchy has no
            // such child.
            return transform.FindChild("Anchor_Center/MapPanel");
        }
    }
    public Transform PathPoint
    {
        get
        {
            return spui.PathPoins;
        }
    }
    public void PlayPathPointAni(bool play)
    {
        spui.EnablePathTargetAni(play);
    }
    /// <summary>
    /// Order matters here. spui and mapDraw are fetched before anything uses them, and
    /// routineCamPos is created before EnableMain or OnResume can stop or restart it.
    /// </summary>
    public override void InitializeUI()
    {
        this.NeedBlurEffect = false;
        spui = this.gameObject.GetComponent<SPUI_Main>();
        mapDraw = this.gameObject.GetComponent<UI_MapDrawer>();
        Globals.MUIManager.uicameraMap = spui.mapCamera.GetComponent<UICamera>();
        UIEventListener.Get(spui.BT_Backpack).onClick += BTClick_Backpack;
        UIEventListener.Get(spui.BT_Colloction).onClick += BTClick_Collection;
        UIEventListener.Get(spui.BT_Mercenary).onClick += BTClick_Mercenary;
        UIEventListener.Get(spui.BT_People).onClick += BTClick_People;
        UIEventListener.Get(spui.BT_Achievement).onClick += BTAchievement;
        UIEventListener.Get(spui.BT_Radio).onClick += BTClickRadio;
        UIEventListener.Get(spui.BT_Rangking).onClick += BTRank;
        UIEventListener.Get(spui.BT_Setting).onClick += BTClick_Setting;
        UIEventListener.Get(spui.BT_Discount).onClick += BTClick_Discount;
        UIEventListener.Get(spui.BT_Wave).onClick += ShowWeveUI;
        UIEventListener.Get(spui.BT_JiDi).onClick += ClickJIDi;

        // The three resource add buttons share ClickTrade, which tells them apart by comparing the
        // sender with each button.
        UIEventListener.Get(spui.BT_BulletsAdd).onClick += ClickTrade;
        UIEventListener.Get(spui.BT_FoodAdd).onClick += ClickTrade;
        UIEventListener.Get(spui.BT_MoneyAdd).onClick += ClickTrade;
        UIEventListener.Get(spui.BT_OilAdd).onClick += ClickPurchase;
        UIEventListener.Get(spui.BT_Airport).onClick += BTClickAirportRemould;
        UIEventListener.Get(spui.BT_Diary).onClick += BTClick_Diary;
        UIEventListener.Get(spui.BT_Notice).onClick += BTClick_Notice; 

        // Each Subscribe returns a handle whose Handler is assigned on the next line; the handle
        // is kept for OnDestroy.
        sb_unlinimitedRefresh = EventManager.Subscribe(EventNames.Unlimited.RefreshInfo);
        sb_unlinimitedRefresh.Handler = ReshUnlimitedTime;
        sb_respointOilWillRefresh = EventManager.Subscribe(EventNames.ResPoint.MapState);
        sb_respointOilWillRefresh.Handler = SetRespointButton;
        sb_deadTideStart = EventManager.Subscribe(EventNames.DeadTide.DeadTideStart);
        sb_deadTideStart.Handler = ShowWeve;
        sb_deadTideShow = EventManager.Subscribe(EventNames.DeadTide.DeadTideShow);
        sb_deadTideShow.Handler = ShowPreDeadTide;

        subOpenEvent = EventManager.Subscribe(EventNames.RandomEvent.Open);
        subOpenEvent.Handler = AddEventUI;
        subOpenEventDrop = EventManager.Subscribe(EventNames.RandomEvent.OpenDrop);
        subOpenEventDrop.Handler = AddEventUI2;


        sb_newRadioMsg = EventManager.Subscribe(EventNames.Radio.NewMsg);
        sb_newRadioMsg.Handler = CheckNewRadio;
        sb_newAchieveMsg = EventManager.Subscribe(EventNames.AchievenMent.NewMsg);
        sb_newAchieveMsg.Handler = CheckNewAchieve;
        sb_newMAChatMsg = EventManager.Subscribe(EventNames.Chat.NewMAMessage);
        sb_newMAChatMsg.Handler = CheckNewMAChat;
        sb_freshRdmEvent = EventManager.Subscribe(EventNames.RandomEvent.MapFresh);
        sb_freshRdmEvent.Handler = ShowRandEvents;
        // Peer-to-peer chat messages reuse CheckNewRadio because the radio badge also covers
        // unread friend chats.
        sb_newP2PChatMsg = EventManager.Subscribe(EventNames.Chat.NewP2PMessage);
        sb_newP2PChatMsg.Handler = CheckNewRadio;
        sb_freshOilWell = EventManager.Subscribe(EventNames.OilWell.MapState);
        sb_freshOilWell.Handler = ShowOilWell;
        sb_gameOver = EventManager.Subscribe(EventNames.Other.GameOver);
        sb_gameOver.Handler = CheckGameOver;
        sb_payOver = EventManager.Subscribe(EventNames.SDK.UWP_Pay_Over);
        sb_payOver.Handler = OnPayOver;
        // The enumerator is kept in a field so EnableMain and OnResume can stop and start this
        // same instance.
        routineCamPos = RecoredCamPos();


        StartCoroutine(routineCamPos);

        // Must run before anything reads resourcePoints, including SetRespointButton in
        // InitGameMap.
        InitPostion();

        Globals.UIState = Globals.EUIState.Other;

        GMShow();

        FreshDiscount();

        SDKSender.InitSDK_PAY();
    }

    /// <summary>
    /// First-entry refresh after the map loads. The later checks each return early when they open
    /// another screen, so SetDeadWeaveButton and ShowWeve run only if none of them took over.
    /// </summary>
    public void InitGameMap()
    {
        Globals.MUIManager.LoadChildrenPanel();
        mapDraw.Init();

        Globals.MSoundManager.PlayBGM("BG_Main");

        SetCountDown();
        // Handlers take event args but ignore them, so direct calls pass null.
        SetRespointButton(null);
        CheckFuntionState();

        // Returns true after clearing all UI and showing the game-over screen; no other screen
        // should open after that.
        if (CheckGameOver2(null))
        {
            return;
        }

        CheckNewRadio(null);
        CheckNewAchieve(null);
        CheckNewMAChat(null);
        ShowSystemNotice();
        StartGuidance();
        ShowDiary();
        ShowRandEvents();
        // Opens the first auto-show random event if there is one; the guidance and dead-tide steps
        // are then skipped.
        if (AutoShowRandomEvent())
        {
            return;
        }

        if (OnEnterMainUI())
        {
            return;
        }

        if (CheckFirstDead())
        {
            return;
        }

        SetDeadWeaveButton();
        ShowWeve(null);
    }


    /// <summary>
    /// Runs its body only once; later calls from OnResume do nothing.
    /// </summary>
    private void StartGuidance()
    {
        if (!hasInitGuidance)
        {
            if (GameDefine.Setting_UseGuidance)
            {
                Globals.MGuidanceManager.Initi(this);
                Globals.MGuidanceManager.ShowCurrentGuidance();
            }

            hasInitGuidance = true;
        }
    }

    /// <summary>
    /// Acts only when checkBunchGuidance(36) is true. If any mercenary has HP below 1, it starts
    /// branch 36 at step 0 and returns true so the caller stops its refresh chain. An empty
    /// mercenary dictionary returns false.
    /// </summary>
    private bool CheckFirstDead()
    {
        if (Globals.MGuidanceManager.checkBunchGuidance(36))
        {
            foreach (var a in PlayerData.Instance.MercenaryDic.Values)
            {
                if (a.HP < 1)
                {
                    Globals.MGuidanceManager.BranchGuidance(36, 0);
                    return true;
                }
            }
            return false;
        }
        return false;
    }


    /// <summary>
    /// Shows the diary button once guidance reaches step 100610, or always when guidance is
    /// disabled, and lights its badge if today's sign-in is still 0.
    /// </summary>
    private void ShowDiary()
    {
        if (GameDefine.Setting_UseGuidance)
        {
            if (Globals.MGuidanceManager.CurrentStep >= 100610)
            {
                var signData = PlayerData.Instance.SignUp;
                var passtime = Globals.MTimeManager.PassTime(PlayerData.Instance.BasicData.StartGameDate);
                // Integer day index in a 7-day cycle, from 1 to 7. For example, 2.5 days elapsed
                // gives 2, so currentDay is 3 and Signed[2] is read. Eight days elapsed wraps back
                // to day 2.
                signData.currentDay = (passtime / GameDefine.Day2Second) % 7 + 1;
                bool hasNew = signData.Signed[signData.currentDay - 1] == 0;
                spui.SignNew(hasNew);
                spui.BT_Diary.SetActive(true);
            }
            else
            {
                spui.BT_Diary.SetActive(false);
            }
        }
        else
        {
            spui.BT_Diary.SetActive(true);
        }
        // Re-lays the grid after toggling the button so the remaining buttons close the gap.
        spui.BT_Diary.transform.parent.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Shows the notice button with its new badge only when notices are enabled and at least one
    /// exists; returns whether it was shown.
    /// </summary>
    private bool ShowSystemNotice()
    {
        if (GameDefine.UseSystemNotice && PlayerData.Instance.AllSystemNotice.Count > 0)
        {
            spui.NoticeNew(PlayerData.Instance.HasNewNotice);
            spui.BT_Notice.SetActive(true);
            return true;
        }
        else
        {
            spui.BT_Notice.SetActive(false);
            return false;
        }
    }

    /// <summary>
    /// With exactly one discount, its StartRestTime is passed for display; with zero or several, 0
    /// is passed along with the count.
    /// </summary>
    public void FreshDiscount()
    {
        var display = 0;
        var count = PlayerData.Instance.AllDiscount.Count;
        if (count == 1)
        {
            foreach (var item in PlayerData.Instance.AllDiscount)
            {
                display = item.Value.StartRestTime;
            }
        }
        spui.ShowDiscount(count, display);
        // Discount and diary buttons share this grid, so it is re-laid after the discount display
        // changes.
        spui.BT_Diary.transform.parent.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// The click is ignored until the IAP manager reports that it is initialised.
    /// </summary>
    private void BTClick_Discount(UnityEngine.GameObject go)
    {
        if (Globals.MIAPManager.IsInitialized)
        {
            Globals.MUIManager.AddUI<UI_Discount>(null);
        }
    }

    public void FreshMapOpen()
    {
        mapDraw.CheckState();
    }
    /// <summary>
    /// Refreshes the wave button only when no other UI is open over the main screen.
    /// </summary>
    private void ShowPreDeadTide(object[] args = null)
    {
        if (Globals.MUIManager.OnlyUIMain())
        {
            SetDeadWeaveButton();
        }
    }

    private void CheckNewMAChat(object[] args = null)
    {
        spui.BT_JiDi.transform.FindChild("Msg").gameObject.SetActive(Globals.MChatManager.CurrentMAChatData.HasNew);
    }

    /// <summary>
    /// The radio badge is lit when the radio has new messages or any friend chat has unread
    /// messages. Friend chats are only scanned if the radio has none.
    /// </summary>
    private void CheckNewRadio(object[] args = null)
    {
        bool hasNewRadio = Globals.MRadioManager.HasNew();
        if (!hasNewRadio)
        {
            foreach (var item in Globals.MChatManager.FriendChatInfo.Values)
            {
                if (item.HasNew)
                {
                    hasNewRadio = true;
                    break;
                }
            }
        }
        spui.RadioNew(hasNewRadio);
    }

    /// <summary>
    /// An achievement counts as new when it is complete (Numerator equals Denominator) but not yet
    /// claimed.
    /// </summary>
    private void CheckNewAchieve(object[] args = null)
    {
        var hasNew = false;
        foreach (var item in PlayerData.Instance.Achievement.AchivementInID.Values)
        {
            if (!item.HasGet && item.Numerator == item.Denominator)
            {
                hasNew = true;
                break;
            }
        }
        spui.AchieveNew(hasNew);
    }

    /// <summary>
    /// Binds each map area to its button and names the button after the area's integer value.
    /// ClickResPoint, LoadFightScence and BTClick_Unlimtied parse that name back with int.Parse.
    /// </summary>
    private void InitPostion()
    {
        resourcePoints.Clear();
        resourcePoints[EMapArea.NongChang] = spui.BT_BieShu;
        resourcePoints[EMapArea.GongLu] = spui.BT_GongLu;
        resourcePoints[EMapArea.SenLin] = spui.BT_ShuLin; 
        resourcePoints[EMapArea.LiangCang] = spui.BT_GuCang;
        resourcePoints[EMapArea.ChaoShi] = spui.BT_XiaoZhen;
        resourcePoints[EMapArea.C] = spui.BT_C;
        resourcePoints[EMapArea.XiaoHe] = spui.BT_XiaoHe;
        resourcePoints[EMapArea.ZhongZhiDi] = spui.BT_ZhongZhiDi;
        resourcePoints[EMapArea.ZouLang] = spui.BT_GuoDao;
        resourcePoints[EMapArea.JingBei] = spui.BT_JingBei;
        resourcePoints[EMapArea.ZongDu] = spui.BT_ZongDu;
        resourcePoints[EMapArea.DaMen] = spui.BT_DaMen;
        resourcePoints[EMapArea.JueDou] = spui.BT_JueDou;
        resourcePoints[EMapArea.YangShi] = spui.BT_YangShi;
        resourcePoints[EMapArea.TanPan] = spui.BT_TanPan;
        resourcePoints[EMapArea.YiYuan] = spui.BT_YiYuan;
        resourcePoints[EMapArea.ZhongXinGuangChang] = spui.BT_ZhongXinGuangChang;

        foreach (var item in resourcePoints)
        {
            // For example, an area whose enum value is 5 gets a button named "5".
            item.Value.name = ((int)item.Key).ToString();
            UIEventListener.Get(item.Value).onClick += ClickResPoint;
        }
    }
    /// <summary>
    /// Ids 2 and 3 move to fixed map positions; any other id moves to the origin. The move is
    /// always animated.
    /// </summary>
    public void MoveToMapDrawer(int id)
    {
        Vector3 pos;

        switch (id)
        {
            case 2:
                pos = new Vector3(-1916, -404, 0);
                break;
            case 3:
                pos = new Vector3(-2, -480, 0);
                break;
            default:
                pos = Vector3.zero;
                break;
        }
        SetCameraPos(pos);
    }

    public void CheckFuntionState()
    {
        ShowUnlimitedMode(Globals.MGuidanceManager.IsFunctionOpen(GuidanceManager.EModelOpen.Unlimted));
    }
    public void ShowUnlimitedMode(bool open)
    {
        spui.OpenUnlimitedMode(open);
    }
    public UnityEngine.GameObject GetResButton(EMapArea resPoint)
    {
        return resourcePoints[resPoint];
    }
    /// <summary>
    /// Refreshes the resource bar, clears countdowns and redraws every button from
    /// ResourcePointDic, which must contain an entry for each area key. It then jumps the camera,
    /// without animation, to the last position saved by RecoredCamPos.
    /// </summary>
    public void SetRespointButton(object[] args = null)
    {
        UpdateResInfo();
        spui.ClaarCountDown();
        foreach (var item in resourcePoints)
        {
            var resPoint = PlayerData.Instance.ResourcePointDic[(int)item.Key];
            SetButton(resPoint, item.Value);
        }
        ShowOilWell();

        SetCameraPos(Globals.MPlayerPrefsManager.GetMapCameraPos(), false);
    }

    /// <summary>
    /// Tween duration is the squared distance to the clamped target divided by 4,000,000, clamped
    /// to 0.2–1 s. For example, a move from (0,0) to (-1000,-500) gives 1,250,000 / 4,000,000 =
    /// 0.3125 s, while short hops take 0.2 s. With ani false, the camera is set to pos exactly as
    /// given, without CameraLookPos clamping.
    /// </summary>
    public void SetCameraPos(Vector3 pos, bool ani = true)
    {
        float distence = Mathf.Clamp(((Vector2)spui.mapCamera.transform.localPosition - CameraLookPos(pos)).sqrMagnitude / 4000000f, 0.2f, 1);

        if (ani)
        {
            var tween = spui.mapCamera.transform.DOLocalMove(
                CameraLookPos(pos), distence);
            tween.Play();
        }
        else
        {
            spui.mapCamera.transform.localPosition = pos;
        }
    }

    /// <summary>
    /// Draws one button by point type. Main points show their state, plus level-up, train and
    /// recover timers when Colorful. Secondary points show safe and gather timers once attacked.
    /// Endless points are always drawn red and show the unlimited-mode safe timer.
    /// </summary>
    private void SetButton(ResourcePoint resPoint, UnityEngine.GameObject bt)
    {
        // Only Main points pass isRed as true.
        var isRed = resPoint.resPoinType == EResPointType.Main ? true : false;
        if (resPoint.resPoinType == EResPointType.Main)
        {
            spui.SetResPointState(bt, isRed, (SPUI_Main.EResPointColor)resPoint.resPoinStatus,resPoint.attackedOnce);
            if (resPoint.resPoinStatus == EResPointStatus.Colorful)
            {
                var passTimeLevelUpTime = Globals.MTimeManager.PassTime(resPoint.startLevelTime);
                var passTimeTrainTime = Globals.MTimeManager.PassTime(resPoint.startTrainTime);
                var passTimeRecoverTime = Globals.MTimeManager.PassTime(resPoint.startRecoverTime);
                spui.SetMainResSate(bt, passTimeLevelUpTime, resPoint.allLevelUpTime, passTimeTrainTime, resPoint.allTrainTime,passTimeRecoverTime,resPoint.allRecoverTime);

                
            }
            
        }

        if (resPoint.resPoinType == EResPointType.Secondary)
        {
            if(resPoint.resPoinStatus == EResPointStatus.Colorful)
            {
                spui.SetResPointState(bt, isRed, (SPUI_Main.EResPointColor)resPoint.resPoinStatus, resPoint.attackedOnce);
            }
            
            if (!resPoint.attackedOnce)
            {
                // Writes into the shared ResourcePoint, so a never-attacked secondary point has
                // its safe timer reset to zero in player data.
                resPoint.startSafeTime = 0;
                resPoint.safeTime = 0;
            }
            else
            {
                var passTimeSafeTime = Globals.MTimeManager.PassTime(resPoint.startSafeTime);
                var passTimeGatherTime = Globals.MTimeManager.PassTime(resPoint.startGatherTime);
                spui.SetSecondaryResSate(bt, passTimeSafeTime, resPoint.safeTime, passTimeGatherTime, resPoint.allGatherTime, resPoint.startGatherTime,resPoint.gatherVal <= 0);
            }
            // Colorful secondary points get their state set before the timers, others after.
            if (resPoint.resPoinStatus != EResPointStatus.Colorful)
            {
                spui.SetResPointState(bt, isRed, (SPUI_Main.EResPointColor)resPoint.resPoinStatus, resPoint.attackedOnce);
            }
        }
        if(resPoint.resPoinType == EResPointType.Endless)
        {
            spui.SetResPointState(bt, isRed, SPUI_Main.EResPointColor.Red, false);

            var passTimeSafeTime = Globals.MTimeManager.PassTime(PlayerData.Instance.UnlimitedModeData.StartSafeTime);
            var allsafeTime = PlayerData.Instance.UnlimitedModeData.AllSafeTime;

            spui.SetUnlimitedResSate(bt, passTimeSafeTime, allsafeTime);
        }
    }

    /// <summary>
    /// Same refresh chain as InitGameMap, plus map-open and discount refresh. Stopping before
    /// starting keeps a single camera-recording coroutine running.
    /// </summary>
    public override void OnResume()
    {
        SetCountDown();
        SetRespointButton(null);
        CheckFuntionState();
        StopCoroutine(routineCamPos);

        StartCoroutine(routineCamPos);
        CheckNewRadio(null);
        CheckNewAchieve(null);
        CheckNewMAChat(null);
        ShowSystemNotice();
        FreshMapOpen();
        StartGuidance();
        ShowDiary();
        ShowRandEvents(null);
        FreshDiscount();
        if (CheckGameOver2(null))
        {
            return;
        }

        if (AutoShowRandomEvent())
        {
            return;
        }

        if (OnEnterMainUI())
        {
            return;
        }

        if (CheckFirstDead())
        {
            return;
        }

        SetDeadWeaveButton();
        ShowWeve(null);
    }

    /// <summary>
    /// Reads whether guidance is waiting before notifying EnterMainUI, so the return value reflects
    /// the state before the notification's handlers run.
    /// </summary>
    bool OnEnterMainUI()
    {
        var hasCur = Globals.MGuidanceManager.WaitingGuidace();
        EventManager.Notify(EventNames.Guidance.EnterMainUI);
        return hasCur;
    }

    /// <summary>
    /// Skipped while the GameObject is inactive. No mercenaries ends the game as BattleFiled;
    /// hunger at or above function parameter 85 ends it as Famine. Both clear all UI first.
    /// </summary>
    bool CheckGameOver2(object[] args)
    {
        if (!this.gameObject.activeInHierarchy)
        {
            return false;
        }

        if (PlayerData.Instance.MercenaryDic.Count == 0)
        {
            Globals.MUIManager.DeleteAllUI();
            Globals.MUIManager.AddUI<UI_GameOver>((UI_GameOver sender) =>
            {
                sender.ShowTexture(UI_GameOver.OverType.BattleFiled);
            });
            return true;
        }

        if (PlayerData.Instance.BasicData.HungryVal >= Globals.MDataTableManager.GetFuncPara(85))
        {
            Globals.MUIManager.DeleteAllUI();
            Globals.MUIManager.AddUI<UI_GameOver>((UI_GameOver sender) =>
            {
                sender.ShowTexture(UI_GameOver.OverType.Famine);
            });
            return true;
        }
        return false;
    }

    /// <summary>
    /// Event-handler wrapper; the bool result is discarded.
    /// </summary>
    void CheckGameOver(object[] args)
    {
        CheckGameOver2(args);
    }

    public void UpdateResInfo()
    {
        spui.SetResInfo(PlayerData.Instance.BasicData.Oil,
        PlayerData.Instance.BasicData.Money,
        PlayerData.Instance.BasicData.Food,
        PlayerData.Instance.BasicData.Bullets);
    }

    /// <summary>
    /// The point id comes from the button name set in InitPostion. Main and Secondary points open
    /// their detail panel when Colorful and the fight setup when Red or Green. Endless points open
    /// unlimited mode when Colorful or Red. Any other status does nothing.
    /// </summary>
    public void ClickResPoint(UnityEngine.GameObject sender)
    {
        var id = int.Parse(sender.name);
        ResourcePoint resPoint = PlayerData.Instance.ResourcePointDic[id];
        switch (resPoint.resPoinType)
        {
            case EResPointType.Main:
                if (resPoint.resPoinStatus == EResPointStatus.Colorful)
                {
                    Globals.MUIManager.AddUI<UI_MainRes>((UI_MainRes guiPage) =>
                    {
                        guiPage.ClickedBuildingInMain(id, 0);
                    });
                }
                else if (resPoint.resPoinStatus == EResPointStatus.Red || resPoint.resPoinStatus == EResPointStatus.Green)
                    LoadFightScence(sender);
                
                break;
            case EResPointType.Secondary:
                if (resPoint.resPoinStatus == EResPointStatus.Colorful)
                {
                    Globals.MUIManager.AddUI<UI_SecondaryRes>((UI_SecondaryRes guiPage) =>
                    {
                        guiPage.ClickedBuilding(id);
                    });
                }
                else if(resPoint.resPoinStatus == EResPointStatus.Red || resPoint.resPoinStatus == EResPointStatus.Green)
                    LoadFightScence(sender);
                break;
            case EResPointType.Endless:
                if (resPoint.resPoinStatus == EResPointStatus.Colorful || resPoint.resPoinStatus == EResPointStatus.Red)
                    BTClick_Unlimtied(sender);
                break;
        }
    }
    /// <summary>
    /// Opens UI_Unlimited configured with the clicked button's point id.
    /// </summary>
    void LoadFightScence(UnityEngine.GameObject sender)
    {
        var  _resPoint = int.Parse(sender.name);
        Globals.MUIManager.AddUI<UI_Unlimited>((UI_Unlimited guiPage) =>
        {
              guiPage.SetBaseInfo(_resPoint);
        });
    }

    /// <summary>
    /// TryParse means buttons whose names are not integers are ignored.
    /// </summary>
    void BTClickEvent(UnityEngine.GameObject sender)
    {
        var id = 0;
        if(int.TryParse(sender.name,out id))
        {
            OnClickEvent(id);
        }
    }

    /// <summary>
    /// The current event id is stored first because AddEventUI and AddEventUI2 read it later.
    /// Battle events reuse an open UI_Unlimited rather than adding a second one, and int.Parse
    /// throws if BattleField is not numeric. Other events go straight to the server with 0.
    /// </summary>
    private void OnClickEvent(int id)
    {
        PlayerData.Instance.RandomEventData.currentEventID = id;
        var evtInfo = Globals.MDataTableManager.GetConfig<EventsInfoConfig>().GetConfigElementByID(id);
        if (evtInfo.IsBatleEvent)
        {
            var ui = Globals.MUIManager.GetUI<UI_Unlimited>();
            if (null != ui)
            {
                ui.SetFightTypeInfo(EFightType.RANDOM_EVENT, id);
                ui.SetBaseInfo(int.Parse(evtInfo.BattleField));
            }
            else
            {
                Globals.MUIManager.AddUI<UI_Unlimited>((UI_Unlimited guiPage) =>
                {
                    guiPage.SetFightTypeInfo(EFightType.RANDOM_EVENT, id);
                    guiPage.SetBaseInfo(int.Parse(evtInfo.BattleField));
                });
            }
        }
        else
        {
            NetSender.Instance.OnHandleRandomEvent(PlayerData.Instance.RandomEventData.currentEventID, 0);
        }
    }

    /// <summary>
    /// Handler for RandomEvent.Open; forwards the event args to the panel's Fresh. AddEventUI2 does
    /// the same for OpenDrop via FreshDrop.
    /// </summary>
    private void AddEventUI(object[] args)
    {
        Globals.MUIManager.AddUI<UI_Event>((UI_Event guiPage) =>
        {
            guiPage.CurrentEventId = PlayerData.Instance.RandomEventData.currentEventID;
            guiPage.Fresh(args);
        });
    }


    private void AddEventUI2(object[] args)
    {
        Globals.MUIManager.AddUI<UI_Event>((UI_Event guiPage) =>
        {
            guiPage.CurrentEventId = PlayerData.Instance.RandomEventData.currentEventID;
            guiPage.FreshDrop(args);
        });
    }

    void BTAchievement(UnityEngine.GameObject sender)
    {
        Globals.MUIManager.AddUI<UI_Achievement>();
    }

    void BTClickRadio(UnityEngine.GameObject sender)
    {
        Globals.MUIManager.AddUI<UI_Radio>();
    }

    void BTClick_Backpack(UnityEngine.GameObject sender)
    {
        Globals.MUIManager.AddUI<UI_Backpack>();
    }
    void BTClick_Collection(UnityEngine.GameObject sender)
    {
        Globals.MUIManager.AddUI<UI_Collection>();
    }
    /// <summary>
    /// Opens the mercenary panel in its Main state; ChooseOneMer is passed -1.
    /// </summary>
    void BTClick_Mercenary(UnityEngine.GameObject sender)
    {
        Globals.MUIManager.AddUI<UI_Mercenary>((UI_Mercenary ui) =>
        {
            ui.currentUI = UI_Mercenary.EUIStatus.Main;
            ui.ChooseOneMer(-1);
        });
    }
    void BTClick_People(UnityEngine.GameObject sender)
    {
        Globals.MUIManager.AddUI<UI_People>();
    }
    void BTRank(UnityEngine.GameObject sender)
    {
        Globals.MUIManager.AddUI<UI_Rank>();

    }
    void BTClickAirportRemould(UnityEngine.GameObject sender)
    {
        Globals.MUIManager.AddUI<UI_AirportRemould>();
    }

    void BTClick_Setting(UnityEngine.GameObject sender)
    {
        Globals.MUIManager.AddUI<UI_Setting>();
    }
    void BTClick_Diary(UnityEngine.GameObject sender)
    {
        Globals.MUIManager.AddUI<UI_Sign>((UI_Sign ui) =>
        {
            ui.ShowSign();
        });
    }

    void BTClick_Notice(UnityEngine.GameObject sender)
    {
        Globals.MUIManager.AddUI<UI_Notice>();
    }

    /// <summary>
    /// Like LoadFightScence, but sets up unlimited-mode info for the parsed point id.
    /// </summary>
    void BTClick_Unlimtied(UnityEngine.GameObject sender)
    {
        var _resPoint = int.Parse(sender.name);
        Globals.MUIManager.AddUI<UI_Unlimited>((UI_Unlimited ui) =>
        {
            ui.SetUnlimitedInfo(_resPoint);
        });
    }

    void ClickJIDi(UnityEngine.GameObject go)
    {
        Globals.MUIManager.AddUI<UI_MilitaryAction>();
    }

    /// <summary>
    /// Hide runs first, then activeInHierarchy is checked. The camera coroutine is started only
    /// when the object is inactive and show is requested, and stopped only when it is active and
    /// hide is requested.
    /// </summary>
    public void EnableMain(bool show)
    {
        Hide(!show);

        if ((!this.gameObject.activeInHierarchy) && show)
        {
            StartCoroutine(routineCamPos);
        }
        else if (this.gameObject.activeInHierarchy && (!show))
        {
            StopCoroutine(routineCamPos);
        }
    }

    /// <summary>
    /// Hides or shows one frame later than EnableMain would.
    /// </summary>
    private IEnumerator enMain(bool show)
    {
        yield return null;
        Hide(!show);


    }
    private IEnumerator routineCamPos;

    /// <summary>
    /// Polls once per second and writes to prefs only when the camera has moved since the last
    /// write.
    /// </summary>
    private IEnumerator RecoredCamPos()
    {
        var pos = spui.mapCamera.transform.localPosition;
        while (true)
        {
            if (pos != spui.mapCamera.transform.localPosition)
            {
                pos = spui.mapCamera.transform.localPosition;
                Globals.MPlayerPrefsManager.SetMapCameraPos(pos);
            }
            yield return new WaitForSeconds(1);
        }
    }
    /// <summary>
    /// Stops any running countdown first. A well still being dug shows its active state and starts
    /// a countdown, but only while active, because a coroutine cannot start on an inactive
    /// GameObject. Removing OpenOilWell before adding it leaves a single handler when the same
    /// object is returned again.
    /// </summary>
    private void ShowOilWell(object[] args = null)
    {
        if (routineOilTime != null)
        {
            StopCoroutine(routineOilTime);
            routineOilTime = null;
        }
        if (PlayerData.Instance.OilWellData.Show)
        {
            UnityEngine.GameObject go;

            if (Globals.MTimeManager.PassTime(PlayerData.Instance.OilWellData.StartDigTime) < PlayerData.Instance.OilWellData.KeepDigTime)
            {
                var pos = FormatPos(PlayerData.Instance.OilWellData.Pos);
                go = spui.ShowOilWell(pos, true);
                UIEventListener.Get(go).onClick -= OpenOilWell;
                UIEventListener.Get(go).onClick += OpenOilWell;
                if (this.gameObject.activeInHierarchy)
                {
                    routineOilTime = OilTimeCount();
                    StartCoroutine(routineOilTime);
                }
            }
            else
            {
                var pos = FormatPos(PlayerData.Instance.OilWellData.Pos);
                go = spui.ShowOilWell(pos, false);
                UIEventListener.Get(go).onClick -= OpenOilWell;
                UIEventListener.Get(go).onClick += OpenOilWell;
            }
            
        }
        else
        {
            spui.HideOilWell();
        }
    }

    private void OpenOilWell(UnityEngine.GameObject go)
    {
        Globals.MUIManager.AddUI<UI_OilWell>();
    }

    /// <summary>
    /// Recomputes the remaining dig time every frame and writes it through the reused
    /// StringBuilder. The loop ends once the remaining time goes negative, leaving the last text
    /// shown.
    /// </summary>
    IEnumerator OilTimeCount()
    {
        StringBuilder sb = new StringBuilder();
        var startResTime = PlayerData.Instance.OilWellData.KeepDigTime - Globals.MTimeManager.PassTime(PlayerData.Instance.OilWellData.StartDigTime);
        while(startResTime >= 0)
        {
            HelpUtil.FormatTime(startResTime, ref sb);
            spui.SetOilTimeCount(sb.ToString());
            yield return 0;
            startResTime = PlayerData.Instance.OilWellData.KeepDigTime - Globals.MTimeManager.PassTime(PlayerData.Instance.OilWellData.StartDigTime);
        }
    }

    /// <summary>
    /// TYPE_MEABLE is both the default and the money button's type; the food and bullets buttons
    /// override it.
    /// </summary>
    void ClickTrade(UnityEngine.GameObject go)
    {
        byte tp = (byte)Trade.TYPE.TYPE_MEABLE;
        if(go == spui.BT_MoneyAdd)
        {
            tp = (byte)Trade.TYPE.TYPE_MEABLE;
        }
        else if (go == spui.BT_FoodAdd)
        {
            tp = (byte)Trade.TYPE.TYPE_FOOD;
        }
        else if (go == spui.BT_BulletsAdd)
        {
            tp = (byte)Trade.TYPE.TYPE_AMMO;
        }
        Globals.MUIManager.AddUI<UI_Trade>((UI_Trade uipage) =>
        {
            uipage.FreshUI(tp);
        });
    }
    void ClickPurchase(UnityEngine.GameObject go)
    {
        if(Globals.MIAPManager.IsInitialized)
        {
            Globals.MUIManager.AddUI<UI_Purchase>();
        }
    }
    /// <summary>
    /// In warning status with at least two path points, the wave button is placed at the path
    /// start. Its y is clamped to -611..128; its x is 419 beyond the right edge, -2340 beyond the
    /// left, else 0. bt_pos_x holds that y clamped to -540..0, and offset_y is the remainder. For
    /// example, a start of (500,-600) gives button (419,-600) and BranchGuidance(20, (0,-540),
    /// -60).
    /// </summary>
    private void SetDeadWeaveButton()
    {
        if (PlayerData.Instance.DeadTideData.status == DeadTide.DEAD_TIDE_STATUS.DEAD_TIDE_STATUS_WARNING)
        {
            if (PlayerData.Instance.DeadTideData.path.Count > 1 )
            {
                float min_x = 0;
                float min_y = 0;
                float bt_pos_x = 0;
                Vector2 first_pos = PlayerData.Instance.DeadTideData.path[0];


                float fix_bt_pos_x = 0;


                if (first_pos.x > 419f)
                {
                    fix_bt_pos_x = 419f;
                    min_x = 0f;
                }
                if (first_pos.x < -2340)
                {
                    fix_bt_pos_x = -2340;
                    min_x = -1920;
                }
                if (first_pos.y > 128)
                {
                    min_y = 128;
                }
                else if (first_pos.y < -611)
                {
                    min_y = -611;
                }
                else
                {
                    min_y = first_pos.y;
                }
                spui.BT_Weave.transform.localPosition = new Vector2(fix_bt_pos_x, min_y);

                if (min_y < -540)
                {
                    bt_pos_x = -540;
                }else if (min_y > 0f)
                {
                    bt_pos_x = 0;
                }
                else
                {
                    bt_pos_x = min_y;
                }
                float offset_y = min_y - bt_pos_x;
                Globals.MGuidanceManager.BranchGuidance(20, new Vector2(min_x,bt_pos_x), offset_y);
            }
            // Remaining warning time in whole seconds, truncated by the int cast.
            var disperseTime = (int)(PlayerData.Instance.DeadTideData.keepTime - Globals.MTimeManager.PassTime(PlayerData.Instance.DeadTideData.startTime));
            spui.CanOptWaveBt(true, disperseTime);
        }
        else
        {
            spui.CanOptWaveBt(false, 0);
        }
    }

    public void ShowWeveUI(UnityEngine.GameObject go)
    {
        Globals.MUIManager.AddUI<UI_Wave>();
    }

    /// <summary>
    /// Plays the tide only when the main screen is alone and the tide is in progress, starting from
    /// the elapsed time so the effect resumes mid-path.
    /// </summary>
    private void ShowWeve(object[] arg)
    {
        if (!Globals.MUIManager.OnlyUIMain())
        {
            return;
        }
        if (PlayerData.Instance.DeadTideData.status == DeadTide.DEAD_TIDE_STATUS.DEAD_TIDE_STATUS_DO)
        {
            walkingWeavePassTime = Globals.MTimeManager.PassTime(PlayerData.Instance.DeadTideData.startTime);
            StartCoroutine(CurveShow(walkingWeavePassTime));

        }
    }
    /// <summary>
    /// Runs the whole path synchronously with no yields, collecting every resource point within 90
    /// units of it regardless of status. It overwrites fallRespint, leaves EF_Weave at the path
    /// end, and returns the ids comma-joined, e.g. "3,7".
    /// </summary>
    public string TestDead()
    {
        PlayerData.Instance.DeadTideData.fallRespint.Clear();
        Bezier bezier = new Bezier(PlayerData.Instance.DeadTideData.path);
        var passTimeD = 0f;
        float speed = 50;
        var index = 0f;
        var t = 0f;
        Vector2 currentPos = new Vector2();
        while (index < bezier.finalList.Count)//遍历所有片段
        {
            passTimeD += Time.fixedDeltaTime;
            t = index - (int)index;//t范围0~0.999,把index当前值的小数算出来；传入GetCurrentPoint中的也是小数，也就是换算单位后的穿过的路程
            currentPos = bezier.finalList[(int)index].GetCurrentPoint(t);//获取曲线上点的坐标
            spui.EF_Weave.transform.localPosition = currentPos;
            index += Time.fixedDeltaTime * speed / bezier.finalList[(int)index].total_length;//计算速度指定效果图的速度值越大，效果图走的越快，由于是贝塞尔曲线，
            FindFallPoint2(currentPos);
        }

        var joined = string.Empty;
        var needcount = PlayerData.Instance.DeadTideData.fallRespint.Count;
        int i = 0;
        foreach (var item in PlayerData.Instance.DeadTideData.fallRespint)
        {
            i++;
            if (i != needcount)
                joined += item + ",";
            else
                joined += item;
        }

        Debug.Log(joined);
        return joined;
    }


    /// <summary>
    /// Records nearby points only; unlike FindFallPoint, it sends nothing to the server and changes
    /// no point status.
    /// </summary>
    private void FindFallPoint2(Vector2 nowPos)
    {
        foreach (var item in resourcePoints)
        {
            if (PlayerData.Instance.DeadTideData.fallRespint.Contains((int)item.Key))
            {
                continue;
            }

            // 8100 is 90 squared; comparing squared distances avoids a square root.
            if (Vector2.SqrMagnitude((Vector2)item.Value.transform.localPosition - nowPos) < 8100)
            {
                
                PlayerData.Instance.DeadTideData.fallRespint.Add((int)item.Key);
            }
        }
    }

    /// <summary>
    /// index counts segments, and its fractional part is the position within the current segment.
    /// Each step adds fixedDeltaTime*50/segment length, so a 500-long segment with fixedDeltaTime
    /// 0.02 takes 500 steps. Steps whose simulated time is within passTime skip the yield and all
    /// run in one frame, marking points already passed. The visuals start on the first step after
    /// that.
    /// </summary>
    private IEnumerator CurveShow(float passTime)
    {
        // Removes the guidance overlay unless branch 20 has already been recorded.
        if (!PlayerData.Instance.Guidance.BranchRecord[20])
        {
            Globals.MUIManager.DeleteUI<UI_Guidance>();
        }

        PlayerData.Instance.DeadTideData.fallRespint.Clear();
        bool show = false;
        Bezier bezier = new Bezier(PlayerData.Instance.DeadTideData.path);
        var passTimeD = 0f;
        float speed = 50;
        var index = 0f;
        var t = 0f;
        Vector2 currentPos = new Vector2();
        // With one segment or fewer, nothing is animated and the else branch below reports the
        // tide over at once.
        if (bezier.finalList.Count > 1)
        {

            while (index < bezier.finalList.Count)//遍历所有片段
            {
                passTimeD += Time.fixedDeltaTime;
                t = index - (int)index;//t范围0~0.999,把index当前值的小数算出来；传入GetCurrentPoint中的也是小数，也就是换算单位后的穿过的路程
                currentPos = bezier.finalList[(int)index].GetCurrentPoint(t);//获取曲线上点的坐标
                spui.EF_Weave.transform.localPosition = currentPos;
                index += Time.fixedDeltaTime * speed / bezier.finalList[(int)index].total_length;//计算速度指定效果图的速度值越大，效果图走的越快，由于是贝塞尔曲线，
                FindFallPoint(currentPos);
                if (passTimeD <= passTime)
                {
                    continue;
                }
                else
                {
                    if (!show)
                    {
                        Globals.MSoundManager.PlayBGM("BG_Wave");
                        show = true;
                        spui.EF_Weave.SetActive(true);
                        var time = 2f;
                        spui.MapFade(true, time);
                        Globals.MUIManager.OnlyDriveMap(true);
                        spui.HideWeaveBt(true);
                        
                    }
                }
                yield return new WaitForFixedUpdate();
            }
        }
        // After playback, the map stays faded for 10 s before being restored. Here the
        // DeadTideOver handler is registered before the request is sent; in the immediate case the
        // request goes first and DeadTideOverIMT is subscribed after.
        if (show)
        {
            yield return new WaitForSeconds(10);
            ZombieGone();
            sb_deadTideOver = EventManager.Subscribe(EventNames.DeadTide.DeadTideOver);
            sb_deadTideOver.Handler = ShowWaveOverUI;
            NetSender.Instance.OnDeadTideOver();

        }
        else
        {
            NetSender.Instance.OnDeadTideOver();
            sb_deadTideOverIMT = EventManager.Subscribe(EventNames.DeadTide.DeadTideOverIMT);
            sb_deadTideOverIMT.Handler = ShowWaveOverUI2;
        }
    }


    /// <summary>
    /// Unsubscribes itself first, so each CurveShow run handles one notification; the wave result
    /// panel opens only when the main screen is alone.
    /// </summary>
    private void ShowWaveOverUI(object[] objs)
    {
        sb_deadTideOver.Unsubscribe();
        if (Globals.MUIManager.OnlyUIMain())
        {
            Globals.MUIManager.AddUI<UI_Wave>();
        }
    }
    private void ShowWaveOverUI2(object[] objs)
    {
        sb_deadTideOverIMT.Unsubscribe();
        if (Globals.MUIManager.OnlyUIMain())
        {
            Globals.MUIManager.AddUI<UI_Wave>();
        }
    }

    /// <summary>
    /// Skips UnableToAttack points, ZhongXinGuangChang and points already fallen. A point within 90
    /// units falls: the server is notified, the id is recorded and the point turns green locally.
    /// The refuge point is only tinted via GreenButton2 unless refugeWillFall is set; it is not
    /// recorded, so it is rechecked on every later step.
    /// </summary>
    private void FindFallPoint(Vector2 nowPos)
    {
        int respoint = 0;
        foreach (var item in resourcePoints)
        {
            respoint = (int)item.Key;

            if (PlayerData.Instance.ResourcePointDic[respoint].resPoinStatus == EResPointStatus.UnableToAttack || item.Key == EMapArea.ZhongXinGuangChang)
            {
                continue;
            }
            if (PlayerData.Instance.DeadTideData.fallRespint.Contains(respoint))
            {
                continue;
            }

            if (Vector2.SqrMagnitude((Vector2)item.Value.transform.localPosition - nowPos) < 8100)
            {
                if (respoint == PlayerData.Instance.DeadTideData.refugetRespoint&&!PlayerData.Instance.DeadTideData.refugeWillFall)
                {
                    spui.GreenButton2(item.Value);
                    continue;
                }

                NetSender.Instance.OnMapFallByDeadTide(respoint);
                PlayerData.Instance.DeadTideData.fallRespint.Add(respoint);
                spui.GreenButton(item.Value);
                PlayerData.Instance.ResourcePointDic[respoint].resPoinStatus = EResPointStatus.Green;
            }
        }
    }

    /// <summary>
    /// Turns click colliders on or off for the listed panel buttons, then lets the view toggle its
    /// own widgets.
    /// </summary>
    public void EnableResPointEventOil(bool show)
    {
        spui.BT_Mercenary.GetComponent<BoxCollider>().enabled = show;
        spui.BT_Backpack.GetComponent<BoxCollider>().enabled = show;
        spui.BT_Colloction.GetComponent<BoxCollider>().enabled = show;
        spui.BT_People.GetComponent<BoxCollider>().enabled = show;
        spui.BT_Achievement.GetComponent<BoxCollider>().enabled = show;
        spui.BT_Radio.GetComponent<BoxCollider>().enabled = show;
        spui.BT_Rangking.GetComponent<BoxCollider>().enabled = show;
        spui.BT_Setting.GetComponent<BoxCollider>().enabled = show;
        spui.BT_BulletsAdd.GetComponent<BoxCollider>().enabled = show;
        spui.BT_MoneyAdd.GetComponent<BoxCollider>().enabled = show;
        spui.BT_FoodAdd.GetComponent<BoxCollider>().enabled = show;
        spui.BT_OilAdd.GetComponent<BoxCollider>().enabled = show;
        spui.BT_Airport.GetComponent<BoxCollider>().enabled = show;
        spui.BT_Discount.GetComponent<BoxCollider>().enabled = show;
        spui.BT_Diary.GetComponent<BoxCollider>().enabled =show;
        spui.BT_Notice.GetComponent<BoxCollider>().enabled = show;


        spui.EnableUIResPointEventOil(show);
    }

    /// <summary>
    /// Undoes the visual changes CurveShow made when the tide became visible and restores the main
    /// BGM.
    /// </summary>
    private void ZombieGone()
    {
        spui.MapFade(false, 2);
        Globals.MUIManager.OnlyDriveMap(false);
        spui.HideWeaveBt(false);
        Globals.MSoundManager.PlayBGM("BG_Main");
    }

    /// <summary>
    /// Opens only the first auto-show event in dictionary enumeration order and reports whether one
    /// was found.
    /// </summary>
    private bool AutoShowRandomEvent()
    {
        bool trggered = false;
        foreach (var item in PlayerData.Instance.RandomEventData.RdmEvts.Values)
        {
            if (item.AutoShow)
            {
                trggered = true;
                OnClickEvent(item.ID);
                break;
            }
        }

        return trggered;
    }

    /// <summary>
    /// Does nothing while inactive. Auto-show events are excluded because AutoShowRandomEvent opens
    /// them. Positions are clamped by FormatPos, and difficulty is filled only for battle events
    /// whose battlefield exists in ResourcePointDic.
    /// </summary>
    public void ShowRandEvents(object[] args = null)
    {
        if (!this.gameObject.activeInHierarchy)
        {
            return;
        }

        var eventUIs = new List<SPUI_Main.EventUI>();

        foreach (var item in PlayerData.Instance.RandomEventData.RdmEvts.Values)
        {
            if (item.AutoShow)
            {
                continue;
            }
            var evtUI = new SPUI_Main.EventUI();
            evtUI.id = item.ID;
            evtUI.isFight = item.isBattleEvent;
            evtUI.pos = FormatPos(item.eventLocation);
            if (evtUI.isFight && PlayerData.Instance.ResourcePointDic.ContainsKey(item.BattleField))
            {
                evtUI.diff = PlayerData.Instance.ResourcePointDic[item.BattleField].Diffculty;
            }
            eventUIs.Add(evtUI);
        }

        EventList = spui.SetEvent(eventUIs);

        foreach (var item in EventList)
        {
            UIEventListener.Get(item).onClick += BTClickEvent;
        }
    }
    /// <summary>
    /// Refreshes only the ZhongXinGuangChang button's unlimited-mode safe timer.
    /// </summary>
    private void ReshUnlimitedTime(object[] args)
    {
        var passTimeSafeTime = Globals.MTimeManager.PassTime(PlayerData.Instance.UnlimitedModeData.StartSafeTime);
        var allsafeTime = PlayerData.Instance.UnlimitedModeData.AllSafeTime;
        spui.SetUnlimitedResSate(spui.BT_ZhongXinGuangChang, passTimeSafeTime, allsafeTime);
    }

    /// <summary>
    /// Shows the time elapsed since the game started.
    /// </summary>
    void SetCountDown()
    {
        var passTime = Globals.MTimeManager.PassTime(PlayerData.Instance.BasicData.StartGameDate);
        spui.SetTime(passTime);
    }
    /// <summary>
    /// Null checks cover handles that were never assigned.
    /// </summary>
    void OnDestroy()
    {
        if (sb_respointOilWillRefresh != null)
        {
            sb_respointOilWillRefresh.Unsubscribe();
        }

        if (sb_unlinimitedRefresh != null)
        {
            sb_unlinimitedRefresh.Unsubscribe();
        }

        if (sb_deadTideStart != null)
            sb_deadTideStart.Unsubscribe();
        if (sb_deadTideShow != null)
            sb_deadTideShow.Unsubscribe();
        if (sb_freshRdmEvent != null)
            sb_freshRdmEvent.Unsubscribe();
        if (sb_newRadioMsg != null)
            sb_newRadioMsg.Unsubscribe();
        if (sb_newAchieveMsg != null)
            sb_newAchieveMsg.Unsubscribe();
        if (sb_newMAChatMsg != null)
            sb_newMAChatMsg.Unsubscribe();
        if (sb_newP2PChatMsg != null)
            sb_newP2PChatMsg.Unsubscribe();
        if (sb_freshOilWell != null)
            sb_freshOilWell.Unsubscribe();
        if (sb_gameOver != null)
            sb_gameOver.Unsubscribe();
        if (sb_payOver != null)
            sb_payOver.Unsubscribe();
        if (subOpenEvent != null)
            subOpenEvent.Unsubscribe();
        if (subOpenEventDrop != null)
            subOpenEventDrop.Unsubscribe();
    }

    /// <summary>
    /// Clamps x to -1919..1 and y to -540..1; for example, (500,-700) becomes (1,-540).
    /// </summary>
    public Vector2 CameraLookPos(Vector2 org)
    {
        float x = Mathf.Clamp(org.x, -1919, 1);
        float y = Mathf.Clamp(org.y, -540, 1);
        return new Vector2(x, y);
    }

    /// <summary>
    /// Same clamp applied to a resource point button's local position; the id must be a key in
    /// resourcePoints.
    /// </summary>
    public Vector2 CameraLookPos(int respoint)
    {
        var org = (Vector2)resourcePoints[(EMapArea)respoint].transform.localPosition;
        return CameraLookPos(org);
    }

    /// <summary>
    /// The GM button is shown and wired only when GMLEVEL is above 0.
    /// </summary>
    void GMShow()
    {
        var show = PlayerData.Instance.BasicData.GMLEVEL > 0;
        spui.BT_GM.SetActive(show);
        if (show)
        {
            UIEventListener.Get(spui.BT_GM).onClick += ShowGMUI;
        }
    }

    public void ShowGMUI(UnityEngine.GameObject go)
    {
        Globals.MUIManager.AddUI<UI_GMTool>(null);
    }

    /// <summary>
    /// Clamps x to -2360..445 and y to -700..143; for example, (500,200) becomes (445,143) and
    /// (0,0) is unchanged.
    /// </summary>
    private Vector2 FormatPos(Vector2 startPoint)
    {
        Vector2 a = startPoint;
        if (startPoint.x > 445)
        {
            a.x = 445;
        }
        if (startPoint.x < -2360)
        {
            a.x = -2360;
        }
        if (startPoint.y < -700)
        {
            a.y = -700;
        }
        else if(startPoint.y > 143)
        {
            a.y = 143;
        }
        return a;
    }

    /// <summary>
    /// After a purchase completes, refreshes the resource bar and discount display.
    /// </summary>
    private void OnPayOver(object[] args)
    {
        UpdateResInfo();
        FreshDiscount();
    }
}
