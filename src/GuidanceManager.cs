/*
 * Runs the tutorial as a sequence of steps keyed by CurrentStep, an id into GuidanceConfig.
 * ShowGuidance reads the config row for the step and dispatches on its TeachType. The step may be
 * dialogue in UI_Drama, a highlight or tip in UI_Guidance, or a wait that subscribes to game
 * events or re-hooks map buttons. Progress always goes through NextGuidance. It follows the row's
 * NextStep, saves and sends trunk steps (below 200000) whose Record is set, then shows the new
 * step; a NextStep of 0 ends guidance. Click and event handlers call NextGuidance once their
 * condition holds. Initi must run first, because it loads the config and the UI_Main reference.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public partial class GuidanceManager : MonoBehaviour
{
    /// <summary>
    /// Values match the TeachType column of config rows; ShowGuidance casts TeachType to this enum,
    /// and a value without a case shows nothing.
    /// </summary>
    public enum EGdcUIType : int
    {
        BrunchOver = 0,
        Caricature = 1,
        Narrator = 2,
        NameInput = 3,
        Option = 4,
        HeroAdd = 5,
        HighLight = 6,
        Tip = 7,
        TipWithHighLight = 8,
        MoveCamera = 9,
        WaiteFor = 10,
        Path = 11,
        OpenUI = 12,
        WaiteForClickOption = 13,        //选主界面纸箱按鈕
        DropItem = 14,
        TipWithHighLight2 = 15,
    }

    public enum EModelOpen : int
    {
        Default = 0,
        Unlimted = 1,
    }

    GuidanceConfig guidanceCfg;
    /// <summary>
    /// Row for CurrentStep, replaced on every ShowGuidance. The AddUI lambdas read this field
    /// rather than a captured copy, so they use whatever row is current when they run.
    /// </summary>
    GuidanceConfig.GuidanceObject currentGuidanceData;

    /// <summary>
    /// Full type name of the panel last chosen by SetCurrentPanel; empty before the first call.
    /// </summary>
    string lastPanelName = string.Empty;

    /// <summary>
    /// Trunk steps are below 200000; branch steps are 200000 + branch index * 100.
    /// </summary>
    public int CurrentStep;

    private UI_Main uiMian;

    /// <summary>
    /// Passed to ShowUITipWithHighLight2 for TipWithHighLight2 steps.
    /// </summary>
    public GameObject TargeObj;

    /// <summary>
    /// Path prefabs created by ShowPath; DeletePathList destroys them.
    /// </summary>
    List<GameObject> pathList = new List<GameObject>();

    ISubscriber sb_drop;

    /// <summary>
    /// Mercenary count captured at step 101206; GatherClicK stops its click sequence when
    /// gatherIndex reaches it.
    /// </summary>
    int gatherNum = 0;

    /// <summary>
    /// Highlight rectangle string built by the camera-position branch overload.
    /// </summary>
    string deadTeadHight = string.Empty;

    public void Initi(UI_Main ui_main)
    {
        CurrentStep = 0;
        _tempBunrch = 0;
        _trunkStepBack = 0;
        MianGuidanceWaite = false;
        gatherNum = 0;
        guidanceCfg = Globals.MDataTableManager.GetConfig<GuidanceConfig>();
        // A saved trunk step takes priority; a value of 0 or less falls back to the table's MinID.
        CurrentStep = PlayerData.Instance.Guidance.CurrentTrunkStep;
        if (CurrentStep <= 0)
        {
            CurrentStep = guidanceCfg.MinID;
        }

        // An id that is not in the table is replaced by MaxID.
        if (!guidanceCfg._dictGuidanceObject.ContainsKey(CurrentStep))
        {
            CurrentStep = guidanceCfg.MaxID;
        }
        uiMian = ui_main;
    }

    #region //所有UI类型
    /// <summary>
    /// Jumps straight to a chosen step. When the row has Record set, it sends CurrentStep % 100000
    /// (101205 sends 1205). Unlike NextGuidance, it does not write PlayerData's CurrentTrunkStep.
    /// </summary>
    private void GotoGuidance(int id)
    {
       
        CurrentStep = id;
        if (guidanceCfg.GetConfigElementByID(CurrentStep).Record > 0)
        {
            int index = CurrentStep % 100000;

            NetSender.Instance.OnGuideMainUpdate((ushort)index);
        }
        ShowGuidance();
        uiMian.CheckFuntionState();
    }

    public void NextGuidance()
    {
        // When the current row's NextStep is 101212, an extra update of 1300 is sent before
        // advancing.
        if (CurrentStep > 0 && guidanceCfg.GetConfigElementByID(CurrentStep).NextStep == 101212)
        {
            NetSender.Instance.OnGuideMainUpdate(1300);
        }
        

        // A NextStep of 0 or below means there is no following step.
        if (guidanceCfg.GetConfigElementByID(CurrentStep).NextStep > 0)
        {
            CurrentStep = guidanceCfg.GetConfigElementByID(CurrentStep).NextStep;

            // Only trunk rows with Record set are saved and sent, as CurrentStep % 100000 (104100
            // sends 4100). Branch steps are recorded instead by BrunchOver.
            if (guidanceCfg.GetConfigElementByID(CurrentStep).Record > 0 && CurrentStep < 200000)
            {
                PlayerData.Instance.Guidance.CurrentTrunkStep = CurrentStep;
                int index = CurrentStep % 100000;

                ushort step = (ushort)index;

                NetSender.Instance.OnGuideMainUpdate(step);
            }

            ContiuneGuidance();
        }
        else
        {   //主线引导完结隐藏
            Globals.MUIManager.DeleteUI<UI_Guidance>();
        }
    }

    /// <summary>
    /// Unlike ShowCurrentGuidance, this also refreshes UI_Main's function state after showing the
    /// step.
    /// </summary>
    public void ContiuneGuidance()
    {
        ShowGuidance();
        uiMian.CheckFuntionState();
    }

    public void ShowCurrentGuidance()
    {
        ShowGuidance();
    }

    string currentGuidanceText()
    {
        // A Text id of 0 or less yields an empty string.
        string teachText = string.Empty;
        if (currentGuidanceData.Text > 0)
            teachText = Language.Instance.GetWord(currentGuidanceData.Text);
        return teachText;
    }

    /// <summary>
    /// True while WaitBackMain has a subscription pending; OnBackMain sets the field back to null.
    /// </summary>
    public bool WaitingGuidace()
    {
        return !(sb_WaitBackMain == null);
    }

    void PlayAniamtion()
    {
        Handheld.PlayFullScreenMovie("DramaMoive.mp4", UnityEngine.Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
        // Advances right after the movie call and re-enables uiMian, which the Caricature case
        // disabled.
        NextGuidance();
        uiMian.enabled = true;
    }

    void ShowGuidance()
    {
        // Branch steps leave the wait flag as it is, so a branch shown during a trunk wait does
        // not clear it.
        if (CurrentStep < 200000)
        {
            MianGuidanceWaite = false;
        }
        currentGuidanceData = guidanceCfg.GetConfigElementByID(CurrentStep);
        switch ((EGdcUIType)currentGuidanceData.TeachType)
        {
            case EGdcUIType.Caricature:
                {   //过场动画
                    uiMian.enabled = false;
                    PlayAniamtion();
                    break;
                }
            case EGdcUIType.Narrator:
                {   //旁白
                    SetCurrentPanel<UI_Drama>();
                    Globals.MUIManager.AddUI<UI_Drama>((uipage) =>
                    {
                        uipage.ShowText(currentGuidanceText(), currentGuidanceData.Texture);
                    });
                    break;
                }
            case EGdcUIType.NameInput:
                {   //输入名字
                    SetCurrentPanel<UI_Drama>();
                    Globals.MUIManager.AddUI<UI_Drama>((uipage) =>
                    {
                        uipage.ShowInputName();
                    });
                    break;
                }
            case EGdcUIType.Option:
                {   //制只选项
                    SetCurrentPanel<UI_Drama>();
                    Globals.MUIManager.AddUI<UI_Drama>((uipage) =>
                    {
                        // The option button's GameObject name is parsed by ClickOption as the next
                        // step id.
                        UIEventListener.Get(uipage.AddOption(currentGuidanceText(), currentGuidanceData.Back, currentGuidanceData.Texture)).onClick += ClickOption;
                    });
                    // Advancing at once lets consecutive Option rows each add a button to the same
                    // UI_Drama page, because SetCurrentPanel does not delete a panel of the same
                    // type.
                    NextGuidance();
                    break;
                }
            case EGdcUIType.HeroAdd:
                {   //人物出现
                    SetCurrentPanel<UI_Drama>();
                    Globals.MUIManager.AddUI<UI_Drama>((uipage) =>
                    {
                        uipage.ShowHero(currentGuidanceData.AddHero);
                    });
                    break;
                }
            case EGdcUIType.HighLight:
                {   //高亮指定区域
                    SetCurrentPanel<UI_Guidance>();
                    if (CurrentStep == 100800)
                    {
                        // At step 100800, the first child of PathPoint is moved to local
                        // 10000,10000.
                        uiMian.PathPoint.GetChild(0).localPosition = new Vector3(10000, 10000, 0);
                    }
                    Globals.MUIManager.AddUI<UI_Guidance>((uipage) =>
                    {
                        uipage.CloseOther();
                        uipage.ShowBlackFG();
                    });

                    // The clickable highlight is created only after the camera move. That is 0.6 s
                    // of real time, or at once when the row has no CamPos. ClickHighLightBt then
                    // handles the click by step id.
                    SetMapCamPos(currentGuidanceData.CamPos, () =>
                        {
                            UI_Guidance uipage = Globals.MUIManager.GetUI<UI_Guidance>();
                            GameObject highLightObj = uipage.HighLightArea(currentGuidanceData.HighLightArea);
                            UIEventListener.Get(highLightObj).onClick += ClickHighLightBt;
                        });
                    break;
                }
            case EGdcUIType.Tip:
                {   //指引提示
                    SetCurrentPanel<UI_Guidance>();

                    Globals.MUIManager.AddUI<UI_Guidance>((uipage) =>
                    {
                        uipage.ShowUITipWithHighLight(currentGuidanceText(), string.Empty, string.Empty);
                    });

                    break;
                }
            case EGdcUIType.TipWithHighLight:
                {   //指引提示同时高亮一个区域
                    SetCurrentPanel<UI_Guidance>();

                    Globals.MUIManager.AddUI<UI_Guidance>((uipage) =>
                    {
                        uipage.ShowUITipWithHighLight(currentGuidanceText(), (currentGuidanceData.HighLightArea), (currentGuidanceData.TipPos));
                    });
                    break;
                }
            case EGdcUIType.TipWithHighLight2:
                {   //指引提示同时高亮一个区域
                    SetCurrentPanel<UI_Guidance>();

                    Globals.MUIManager.AddUI<UI_Guidance>((uipage) =>
                    {
                        uipage.ShowUITipWithHighLight2(currentGuidanceText(), (currentGuidanceData.HighLightArea), (currentGuidanceData.TipPos), TargeObj);
                    });
                    break;
                }
            case EGdcUIType.MoveCamera:
                {
                    SetCurrentPanel<UI_Guidance>();

                    // The Back column holds the camera x, parsed with the invariant culture;
                    // MoveCam advances when the move has finished.
                    StartCoroutine(MoveCam(float.Parse(currentGuidanceData.Back, CultureInfo.InvariantCulture)));
                    Globals.MUIManager.AddUI<UI_Guidance>((uipage) =>
                    {
                        uipage.ShowUITipWithHighLight(string.Empty, string.Empty, string.Empty);
                    });
                    break;
                }
            case EGdcUIType.WaiteFor:
                {
                    SetCurrentPanel<UI_Logic>();
                    // WaiteGuidance chooses what to wait for from the step id.
                    WaiteGuidance();
                    break;
                }
            case EGdcUIType.Path:
                {
                    SetCurrentPanel<UI_Logic>();
                    // Back names a prefab under UI/UIPerfab/MapPath/; the path advances itself
                    // through PathBase's callback.
                    ShowPath(currentGuidanceData.Back);
                    SetMapCamPos(currentGuidanceData.CamPos);
                    break;
                }
            case EGdcUIType.OpenUI:
                {
                    SetCurrentPanel<UI_Logic>();
                    OpenUI();
                    break;
                }
            case EGdcUIType.WaiteForClickOption:
                {
                    // Unlike WaiteFor, the current panel is left as it is.
                    WaiteGuidance();
                    break;
                }
            case EGdcUIType.DropItem:
                {
                    sb_drop = EventManager.Subscribe(EventNames.Guidance.Drop);
                    sb_drop.Handler = OnDrop;
                    break;
                }
            case EGdcUIType.BrunchOver:
                {
                    _tempBunrch = 0;
                    // The branch index is recovered from the step, e.g. (201100 - 200000) / 100 =
                    // 11.
                    byte ID = (byte)((CurrentStep - 200000) / 100);
                    PlayerData.Instance.Guidance.BranchRecord[ID] = true;

                    NetSender.Instance.OnGuideSubUpdate(ID);
                    // The trunk step is restored but not shown again here.
                    CurrentStep = _trunkStepBack;

                    // Only undoes the battle freeze when the camera is locked, which branches 11
                    // to 13 set up.
                    if(CameraMove._instance != null && !CameraMove._instance.canMove)
                    {
                        Globals.MUIManager.GetUI<UI_Fight>().PasueGame(false);
                        CameraMove._instance.canMove = true;
                        BattleManager.Instance.MHelicopter.pause = false;
                    }

                    SetCurrentPanel<UI_Logic>();
                    if (ChildBranch > 0)
                    {
                        BranchGuidance(ChildBranch);
                        ChildBranch = 0;
                    }
                    break;
                }
        }
    }

    private void OnDrop(object[] args)
    {
        // Unsubscribes first, so only one drop is shown for this step; args[0] must be a
        // Dictionary<int,int>.
        sb_drop.Unsubscribe();

        SetCurrentPanel<UI_Drama>();
        Globals.MUIManager.AddUI<UI_Drama>((uipage) =>
        {
            uipage.ShowDrop((Dictionary<int, int>)args[0]);
        });

    }

    private void TestDrop()
    {
        // Builds a message with two item entries and passes it to NetReceiver as if it had been
        // received.
        CMsgHandRandomEventItem msg = new CMsgHandRandomEventItem();

        msg.items[9901] = 10;
        msg.items[9903] = 76;

        NetReceiver.Instance.OnHandRandomEventItem(msg);
    }
    #endregion

    #region
    void SetCurrentPanel<T>() where T : UI_Logic
    {

        string currentUIName = typeof(T).ToString();
        // Switching to another panel type deletes the previous UI_Drama or UI_Guidance page.
        // Staying on the same type keeps the page, and any other previous type deletes nothing.
        if ((lastPanelName != string.Empty) && lastPanelName != currentUIName)
        {
            if (lastPanelName == typeof(UI_Drama).ToString())
            {
                Globals.MUIManager.DeleteUI<UI_Drama>();
            }
            else if (lastPanelName == typeof(UI_Guidance).ToString())
            {
                Globals.MUIManager.DeleteUI<UI_Guidance>();
            }
        }
        lastPanelName = typeof(T).ToString();
    }
    #endregion

    void SetMapCamPos(string str, AfterMoveCamera after = null)
    {
        // Emptiness is tested on currentGuidanceData.CamPos; both callers pass that same string as
        // str.
        if (!string.IsNullOrEmpty(currentGuidanceData.CamPos))
        {
            string[] camePos = str.Split(',');
            // "x,y" is parsed with the invariant culture; "120.5,-40" gives (120.5, -40, 0).
            Vector3 divePos = new Vector3(float.Parse(camePos[0], CultureInfo.InvariantCulture), float.Parse(camePos[1], CultureInfo.InvariantCulture), 0);
            uiMian.SetCameraPos(divePos);
        }
        else
        {
            // With no camera position, the callback runs at once without the 0.6 s delay.
            if (after != null)
            {
                after();
            }
            return;
        }


        if (after != null)
        {
            StartCoroutine(AfterCameraMove(after));
        }
    }

    IEnumerator AfterCameraMove(AfterMoveCamera after)
    {
        float time1 = Time.realtimeSinceStartup;

        // Uses realtimeSinceStartup, so the wait still finishes while the game is paused through
        // time scale.
        while (Time.realtimeSinceStartup - time1 < 0.6f)
        {
            yield return null;
        }

        after();
    }

    private delegate void AfterMoveCamera();

    #region UI功能
    void ClickOption(GameObject go)
    {
        // The button's name must be an integer step id; int.Parse throws otherwise.
        int nextGuidanceID = int.Parse(go.name);
        GotoGuidance(nextGuidanceID);
    }

    void ShowPath(string pathPFB)
    {
        Globals.MUIManager.OnlyDriveMap(true);

        Transform pathRoot = Globals.MUIManager.GetUI<UI_Main>().PathRoot;
		// The prefab is placed under UI_Main's PathRoot at local z -10, and its scale is reset to
		// one below.
		GameObject pathPrefab = Globals.MResourceManager.CreatGameObjectAtLocal("UI/UIPerfab/MapPath/" + pathPFB, pathRoot, new Vector3(0, 0, -10), Vector3.zero);
        pathPrefab.transform.localScale = Vector3.one;
        pathList.Add(pathPrefab);

        // When the path finishes, the path-point animation is stopped and the tutorial advances.
        pathPrefab.GetComponent<PathBase>().Init(() =>
        {
            Globals.MUIManager.GetUI<UI_Main>().PlayPathPointAni(false);
            NextGuidance();
        }, Globals.MUIManager.GetUI<UI_Main>().PathPoint);

        
        Globals.MUIManager.GetUI<UI_Main>().PlayPathPointAni(true);
    }

    /// <summary>
    /// Destroys the path objects in reverse order, then clears the list.
    /// </summary>
    void DeletePathList()
    {
        // Runs even when the list is empty; PathPoint is hidden only when something was destroyed.
        Globals.MUIManager.OnlyDriveMap(false);

        int count = pathList.Count;
        if (count > 0)
        {
            for (int i = count - 1; i >= 0; i--)
            {
                DestroyImmediate(pathList[i].gameObject);
            }
            pathList.Clear();
            Globals.MUIManager.GetUI<UI_Main>().PathPoint.gameObject.SetActive(false);
        }
    }

    void ClickHighLightBt(GameObject go)
    {
        // Removed first, so a later click on the same object does not run this step's action
        // again. Steps without a case below only lose the handler.
        UIEventListener.Get(go).onClick -= ClickHighLightBt;

        switch (CurrentStep)
        {
            case 100400:
                {   //再进战斗，NextGuidance 0,说明要关闭诱导
                    Globals.MUIManager.GetUI<UI_Guidance>().CloseHighLightArea();
                    Globals.MUIManager.AddUI<UI_Unlimited>((guiPage) =>
                    {
                        guiPage.SetBaseInfo(3000016);
                    });
                    NextGuidance();
                    break;
                }
            case 100401:
                {
                    // Starts the battle, then waits for the EnterBattle event; FirstEnterBattle
                    // advances.
                    Globals.MUIManager.GetUI<UI_Unlimited>().Click_StartBattle(this.gameObject);
                    Globals.MUIManager.GetUI<UI_Guidance>().CloseHighLightArea();
                    sb_FirstEnterBattle = EventManager.Subscribe(EventNames.Guidance.EnterBattle);
                    sb_FirstEnterBattle.Handler = FirstEnterBattle;
                    break;
                }
            case 100414:
                {
                    Globals.MUIManager.GetUI<UI_Fight>().ClickHelicopterButton(null);
                    NextGuidance();
                    break;
                }
            case 100600:
                {
                    NextGuidance();
                    break;
                }
            case 100800:
                {
                    Globals.MUIManager.AddUI<UI_Unlimited>((guiPage) =>
                    {
                        guiPage.SetBaseInfo(3000017);
                        // Advances before DeletePathList, both inside the AddUI callback.
                        NextGuidance();
                        DeletePathList();
                    });
                    break;
                }
            case 100810:
                {
                    Globals.MUIManager.GetUI<UI_Unlimited>().Click_StartBattle(this.gameObject);
                    NextGuidance();
                    break;
                }
            case 101200:
                {
                    Globals.MUIManager.AddUI<UI_SecondaryRes>((guiPage) =>
                    {
                        guiPage.ForceOpen = true;
                        guiPage.ClickedBuilding(3000017);
                        NextGuidance();
                    });
                    break;
                }
            case 101206:
                {
                    // Captures the mercenary count before the first gather click.
                    gatherNum = Globals.MUIManager.GetUI<UI_SecondaryRes>().merCount;
                    GatherClicK();
                    break;
                }
            case 101207:
            case 101208:
            case 101209:
            case 101210:
                {
                    GatherClicK();
                    break;
                }
            case 101211:
                {
                    // Subscribing before the click means an event raised during
                    // ClickStartGatherDir itself is still caught.
                    waiteStartGather = EventManager.Subscribe(EventNames.Guidance.StartGather);
                    waiteStartGather.Handler = StartGather;
                    Globals.MUIManager.AddUI<UI_SecondaryRes>((guiPage) =>
                    {
                        guiPage.ClickStartGatherDir();
                    });
                    break;
                }
            case 101215:
                {
                    Globals.MUIManager.AddUI<UI_SecondaryRes>((guiPage) =>
                    {
                        guiPage.ClickCompleteGatherNow(null);
                        NextGuidance();
                    });
                    break;
                }
            case 104102:
                {
                    NextGuidance();
                    break;
                }
            case 201104:
                {
                    Globals.MUIManager.GetUI<UI_Fight>().ClickSignalBomb(this.gameObject);
                    NextGuidance();
                    break;
                }
            case 202002:
                {
                    Globals.MUIManager.GetUI<UI_Main>().ShowWeveUI(this.gameObject);
                    NextGuidance();
                    break;
                }
            case 203502:
                {
                    Globals.MUIManager.GetUI<UI_Fight>().ClickEcspe(null);
                    NextGuidance();
                    break;
                }
            case 203503:
                {
                    Globals.MUIManager.GetUI<UI_Fight>().Escape();
                    NextGuidance();
                    break;
                }
            case 203601:
                {
                    int id = 0;
                    // Picks the first mercenary with HP below 1, in dictionary order; id stays 0
                    // when there is none.
                    foreach (MercenaryData m in PlayerData.Instance.MercenaryDic.Values)
                    {
                        if (m.HP < 1)
                        {
                            id = m.ID;
                            break;
                        }
                    }
                    Globals.MUIManager.AddUI<UI_Mercenary>((ui) =>
                    {
                        ui.currentUI = global::UI_Mercenary.EUIStatus.Main;
                        ui.ChooseOneMer(id);
                    });
                    NextGuidance();
                    break;
                }
        }
    }

    /// <summary>
    /// Position of the next mercenary to click; kept across GatherClicK calls.
    /// </summary>
    int gatherIndex = 0;
    void GatherClicK()
    {
        Globals.MUIManager.GetUI<UI_SecondaryRes>().ClickMer(gatherIndex);
        ++gatherIndex;
        // Once every mercenary has been clicked, the step is moved to 101210, so the following
        // NextGuidance goes to that row's NextStep. With gatherNum 3, the third call does this.
        if (gatherIndex == gatherNum)
        {
            CurrentStep = 101210;
        }
        NextGuidance();
    }

    void FirstEnterBattle(object[] args)
    {
        // Locks the battle: formation changes off, game paused, helicopter calls disabled,
        // helicopter paused and camera fixed, before advancing.
        sb_FirstEnterBattle.Unsubscribe();

        //屏蔽跳过 更换指挥官 锁住镜头

        UI_Fight ui_fight = Globals.MUIManager.GetUI<UI_Fight>();
        if (ui_fight != null)
        {
            ui_fight.DisableChangeFormation();
            ui_fight.PasueGame(true);
            ui_fight.CanClickCallHelicopter(false);
        }
        BattleManager.Instance.MHelicopter.pause = true;
        CameraMove._instance.canMove = false;

        NextGuidance();
    }

    void SecondEnterBattle(object[] args)
    {
        sb_SecondEnterBattle.Unsubscribe();

        Globals.MUIManager.GetUI<UI_Fight>().PasueGame(true);
        BattleManager.Instance.MHelicopter.pause = true;
        CameraMove._instance.canMove = false;

        NextGuidance();
    }

	IEnumerator MoveCam(float x)
    {
        // MoveCameraToSide returns the move duration; the wait uses real time, so a paused game
        // does not stall it.
        float time = CameraMove._instance.MoveCameraToSide(x);
        float time1 = Time.realtimeSinceStartup;

        while(Time.realtimeSinceStartup - time1 < time)
        {
            yield return null;
        }

        NextGuidance();
    }

    void OnZombieBron(int index)
    {
        // Threshold from function parameter 1103. WaiteGuidance also calls this directly with the
        // current index, so zombies already spawned count.
        if(index >= Globals.MDataTableManager.GetFuncParaInt(1103))
        {
            UI_Fight ui_fight = Globals.MUIManager.GetUI<UI_Fight>();
            if (ui_fight != null)
            {
                ui_fight.PasueGame(true);
                ui_fight.CanClickCallHelicopter(true);
                CameraMove._instance.canMove = false;
                BattleManager.Instance.MHelicopter.pause = true;

                // Unhooked only after the threshold is met with UI_Fight present; otherwise it
                // keeps listening.
                BattleManager.Instance.MBattle.OnZombieBron -= OnZombieBron;
                NextGuidance();
            }
        }
    }

    void HilicopterArrived(object[] args)
    {
        waiteHilicopterArrived.Unsubscribe();

        UI_Fight ui_fight = Globals.MUIManager.GetUI<UI_Fight>();
        if (ui_fight != null)
        {
            ui_fight.PasueGame(true);
            CameraMove._instance.canMove = false;
            // The game stays paused, but the helicopter is released so its attack can start.
            BattleManager.Instance.MHelicopter.pause = false;
            NextGuidance();
        }
    }

    void HilicopterAttack(object[] args)
    {
        waiteHilicopterAttack.Unsubscribe();

        SetCurrentPanel<UI_Logic>();
        UI_Fight ui_fight = Globals.MUIManager.GetUI<UI_Fight>();
        if (ui_fight != null)
        {
            // Undoes the freeze from HilicopterArrived and resumes normal play.
            ui_fight.PasueGame(false);
            CameraMove._instance.canMove = true;
            BattleManager.Instance.MHelicopter.pause = false;
            NextGuidance();
        }
    }

    void WaiteGuidance()
    {
        // Each case sets up the condition that will call NextGuidance later; a step without a case
        // only sets the wait flag.
        switch (CurrentStep)
        {
            case 100412:
                Globals.MUIManager.GetUI<UI_Fight>().PasueGame(false);
                CameraMove._instance.canMove = true;
                BattleManager.Instance.MHelicopter.pause = false;
                BattleManager.Instance.MBattle.OnZombieBron += OnZombieBron;
                OnZombieBron(BattleManager.Instance.MBattle.zombieIndex);

                break;
            case 100416:
                UI_Fight ui_fight = Globals.MUIManager.GetUI<UI_Fight>();
                if (null != ui_fight)
                {
                    ui_fight.PasueGame(false);
                    CameraMove._instance.canMove = true;
                    BattleManager.Instance.MHelicopter.pause = false;
                    // Swaps the helicopter button to ClickHelicopter, which only shows a message,
                    // and starts the helicopter's rage. Step 100421 swaps the handler back.
                    UIEventListener.Get(ui_fight.BT_Helicopter).onClick -= ui_fight.ClickHelicopterButton;
                    UIEventListener.Get(ui_fight.BT_Helicopter).onClick += ClickHelicopter;
                    BattleManager.Instance.MHelicopter.StartRage();

                    waiteHilicopterArrived = EventManager.Subscribe(EventNames.Guidance.HelicopterArrived);
                    waiteHilicopterArrived.Handler = HilicopterArrived;
                }
                break;
            case 100420:
                {   //等待救援飞机完毕
                    if (null != Globals.MUIManager.GetUI<UI_Fight>())
                    {
                        SetCurrentPanel<UI_Guidance>();
                        Globals.MUIManager.AddUI<UI_Guidance>((uipage) =>
                        {
                            uipage.HighLightArea(currentGuidanceData.HighLightArea);
                            // Disables the UICamera on the guidance page's Anchor_Center/Camera
                            // while the highlight stays visible.
                            uipage.gameObject.transform.FindChild("Anchor_Center/Camera").GetComponent<UICamera>().enabled = false;
                        });

                        waiteHilicopterAttack = EventManager.Subscribe(EventNames.Guidance.HilicopterStartAttack);
                        waiteHilicopterAttack.Handler = HilicopterAttack;
                    }

                    break;
                }
            case 100421:
                {   //等待赢得中心城区战斗
                    // This may advance at once if the area was already attacked, before the resume
                    // lines below run.
                    WaiteCenterCityBattleWin(EMapArea.ZhongXinGuangChang);

                    // The ui_fight variable declared in case 100416 is in scope for the whole
                    // switch and is reassigned here.
                    ui_fight = Globals.MUIManager.GetUI<UI_Fight>();
                    if (ui_fight != null)
                    {
                        ui_fight.PasueGame(false);
                        CameraMove._instance.canMove = true;
                        BattleManager.Instance.MHelicopter.pause = false;
                        UIEventListener.Get(ui_fight.BT_Helicopter).onClick += ui_fight.ClickHelicopterButton;
                        UIEventListener.Get(ui_fight.BT_Helicopter).onClick -= ClickHelicopter;
                    }
                    break;
                }
            case 100808:
                {   //无限资源战斗1 继续
                    UI_Unlimited ui_unlimited = Globals.MUIManager.GetUI<UI_Unlimited>();
                    if (null != ui_unlimited)
                    {
                        ui_unlimited.ShowGuidance(true);
                    }
                    break;
                }
            case 100900:
                {
                    sb_SecondEnterBattle = EventManager.Subscribe(EventNames.Guidance.EnterBattle);
                    sb_SecondEnterBattle.Handler = SecondEnterBattle;
                    break;
                }
            case 101000:
                {
                    ui_fight = Globals.MUIManager.GetUI<UI_Fight>();
                    if (null != ui_fight)
                    {
                        ui_fight.PasueGame(false);
                        CameraMove._instance.canMove = true;
                        BattleManager.Instance.MHelicopter.pause = false;
                    }
                    WaiteBattleWin(EMapArea.YiYuan);
                    break;
                }
            case 100610:
                {
                    Globals.MUIManager.AddUI<UI_Sign>((uiPage) =>
                    {
                        uiPage.ShowDiary();
                    });
                    WaitBackMain();
                    break;
                }
            case 101300:
                {
                    WaiteClickRespoint(EMapArea.GongLu);
                    break;
                }
            case 101500:
                {
                    WaiteBattleWin(EMapArea.GongLu);
                    break;
                }
            case 101700:
                {
                    WaiteClickRespoint(EMapArea.SenLin);
                    break;
                }
            case 101800:
                {
                    WaiteBattleWin(EMapArea.SenLin);
                    break;
                }
            case 102000:
                {
                    WaiteClickRespoint(EMapArea.NongChang);
                    break;
                }
            case 104000:
                {
                    WaiteBattleWin(EMapArea.NongChang);
                    uiMian.CheckFuntionState();
                    break;
                }
            case 104300:
                {
                    WaiteClickRespoint(EMapArea.LiangCang);
                    break;
                }
            case 104400:
                {
                    // Remove-then-add leaves exactly one normal handler on the button; ClickGongLu
                    // is taken off.
                    UIEventListener.Get(uiMian.GetResButton(EMapArea.LiangCang)).onClick -= uiMian.ClickResPoint;
                    UIEventListener.Get(uiMian.GetResButton(EMapArea.LiangCang)).onClick += uiMian.ClickResPoint;
                    UIEventListener.Get(uiMian.GetResButton(EMapArea.LiangCang)).onClick -= ClickGongLu;

                    DeletePathList();
                    WaiteClickRespoint(EMapArea.ChaoShi);
                    break;
                }
            case 104500:
                {
                    WaiteBattleWin(EMapArea.ChaoShi);
                    UIEventListener.Get(uiMian.GetResButton(EMapArea.ChaoShi)).onClick -= uiMian.ClickResPoint;
                    UIEventListener.Get(uiMian.GetResButton(EMapArea.ChaoShi)).onClick += uiMian.ClickResPoint;
                    UIEventListener.Get(uiMian.GetResButton(EMapArea.ChaoShi)).onClick -= ClickGongLu;

                    break;
                }
            case 104700:
                {
                    // Waits until map area 2 is fully unlocked.
                    CheckMapOpen(2);
                    break;
                }
            case 104800:
                {
                    WaiteClickRespoint(EMapArea.XiaoHe);
                    break;
                }
            case 105100:
                {
                    WaiteClickRespoint(EMapArea.ZhongZhiDi);
                    break;
                }
            case 105400:
                {
                    WaiteClickRespoint(EMapArea.C);
                    break;
                }
            case 105700:
                {
                    WaiteClickRespoint(EMapArea.ZouLang);
                    break;
                }
            case 106000:
                {
                    WaiteClickRespoint(EMapArea.JingBei);
                    break;
                }
            case 104900:
                {
                    WaiteBattleWin(EMapArea.XiaoHe);
                    break;
                }
            case 105200:
                {
                    WaiteBattleWin(EMapArea.ZhongZhiDi);
                    break;
                }
            case 105500:
                {
                    WaiteBattleWin(EMapArea.C);
                    break;
                }
            case 105800:
                {
                    WaiteBattleWin(EMapArea.ZouLang);
                    break;
                }
            case 106100:
                {
                    WaiteBattleWin(EMapArea.JingBei);
                    break;
                }
            case 106300:
                {
                    CheckMapOpen(3);
                    break;
                }
            case 106400:
                {
                    WaiteClickRespoint(EMapArea.DaMen);
                    break;
                }
            case 106500:
                {
                    WaiteBattleWin(EMapArea.DaMen);
                    break;
                }
            case 106700:
                {
                    WaiteClickRespoint(EMapArea.JueDou);
                    break;
                }
            case 107000:
                {
                    DeletePathList();
                    WaiteClickRespoint(EMapArea.ZongDu);
                    break;
                }
            case 106800:
                {
                    WaiteBattleWin(EMapArea.JueDou);
                    break;
                }
            case 107100:
                {
                    WaiteBattleWin(EMapArea.ZongDu);
                    break;
                }
            case 107400:
                {
                    WaiteClickRespoint(EMapArea.YangShi);
                    break;
                }
            case 107600:
                {
                    WaiteBattleWin(EMapArea.YangShi);
                    break;
                }
            case 107900:
                {
                    WaiteClickRespoint(EMapArea.TanPan);
                    break;
                }
            case 108000:
                {
                    WaiteBattleWin(EMapArea.TanPan);
                    break;
                }
            case 100422:
            case 101100:
            case 101600:
            case 101900:
            case 104100:
            case 104200:
            case 104600:
            case 105000:
            case 105300:
            case 105600:
            case 105900:
            case 106200:
            case 106600:
            case 106900:
            case 107200:
            case 107700:
            case 108100:
                {
                    // Waits for the player to be back on the main UI only.
                    WaitBackMain();
                    break;
                }
        }

        // Marks the trunk as waiting; ShowGuidance clears it on the next trunk step.
        MianGuidanceWaite = true;
    }

    /// <summary>
    /// Area whose first win is awaited; shared by BattleWin and CityWin.
    /// </summary>
    EMapArea waiteMapArea;

    ISubscriber sb_WaitBackMain;
    void WaitBackMain()
    {
        // Advances at once when only the main UI is showing; otherwise waits for EnterMainUI.
        if (Globals.MUIManager.OnlyUIMain())
        {
            NextGuidance();
        }
        else
        {
            sb_WaitBackMain = EventManager.Subscribe(EventNames.Guidance.EnterMainUI);
            sb_WaitBackMain.Handler = OnBackMain;
        }
    }

    void WaiteClickRespoint(EMapArea resPoint)
    {
        // Replaces the button's normal handler with ClickGongLu, so a click advances the tutorial
        // instead of acting normally. This is used for every area, not one alone.
        UIEventListener.Get(uiMian.GetResButton(resPoint)).onClick -= uiMian.ClickResPoint;
        UIEventListener.Get(uiMian.GetResButton(resPoint)).onClick += ClickGongLu;
    }

    void OpenUI()
    {
        switch (CurrentStep)
        {
            case 101402:
                {
                    OpenPerFightUI(EMapArea.GongLu);
                    break;
                }
            case 101705:
                {
                    OpenPerFightUI(EMapArea.SenLin);
                    break;
                }
            case 102108:
            case 103007:
                {
                    OpenPerFightUI(EMapArea.NongChang);
                    break;
                }
        }
    }

    /// <summary>
    /// The EMapArea value is used as the resource point id, as in ResourcePointDic[(int)mapArea]
    /// below.
    /// </summary>
    void OpenPerFightUI(EMapArea resPoint)
    {
        DeletePathList();
        Globals.MUIManager.AddUI<UI_Unlimited>((guiPage) =>
        {
            guiPage.SetBaseInfo((int)resPoint);

            UIEventListener.Get(Globals.MUIManager.GetUI<UI_Main>().GetResButton(resPoint)).onClick -= ClickGongLu;
            UIEventListener.Get(Globals.MUIManager.GetUI<UI_Main>().GetResButton(resPoint)).onClick -= Globals.MUIManager.GetUI<UI_Main>().ClickResPoint;
            // Restores the normal handler once (remove then add) before advancing.
            UIEventListener.Get(Globals.MUIManager.GetUI<UI_Main>().GetResButton(resPoint)).onClick += Globals.MUIManager.GetUI<UI_Main>().ClickResPoint;

            NextGuidance();
        });
    }

    void ClickGongLu(GameObject go)
    {
        NextGuidance();
        // From step 104800 on, the button's name, parsed as an EMapArea number, restores its
        // normal handler. Before that, OpenPerFightUI or cases 104400 and 104500 restore it.
        if (CurrentStep >= 104800)
        {
            UIEventListener.Get(Globals.MUIManager.GetUI<UI_Main>().GetResButton((EMapArea)(int.Parse(go.name)))).onClick -= ClickGongLu;
            UIEventListener.Get(Globals.MUIManager.GetUI<UI_Main>().GetResButton((EMapArea)(int.Parse(go.name)))).onClick -= Globals.MUIManager.GetUI<UI_Main>().ClickResPoint;
            UIEventListener.Get(Globals.MUIManager.GetUI<UI_Main>().GetResButton((EMapArea)(int.Parse(go.name)))).onClick += Globals.MUIManager.GetUI<UI_Main>().ClickResPoint;
        }
    }

    void ClickHelicopter(GameObject go)
    {
        Globals.MUIManager.CreatMessageLabel(10102101);
    }

    void CityWin(object[] args)
    {
        // Wins in other areas are ignored and the subscription stays. A match also sets resource
        // point 3000016 to Endless after advancing.
        if (waiteMapArea == (EMapArea)args[0])
        {
            waiteWin.Unsubscribe();
            NextGuidance();
            PlayerData.Instance.ResourcePointDic[3000016].resPoinType = EResPointType.Endless;
        }
    }

    void WaiteCenterCityBattleWin(EMapArea mapArea)
    {
        DeletePathList();
        // An area already attacked once skips the wait and advances at once; a missing key waits.
        if (PlayerData.Instance.ResourcePointDic.ContainsKey((int)mapArea))
        {
            if (PlayerData.Instance.ResourcePointDic[(int)mapArea].attackedOnce)
            {
                NextGuidance();
                return;
            }
        }
        waiteMapArea = mapArea;
        waiteWin = EventManager.Subscribe(EventNames.Guidance.FirstWin);
        waiteWin.Handler = CityWin;
    }

    void WaiteBattleWin(EMapArea mapArea)
    {
        DeletePathList();
        if (PlayerData.Instance.ResourcePointDic.ContainsKey((int)mapArea))
        {
            if (PlayerData.Instance.ResourcePointDic[(int)mapArea].attackedOnce)
            {
                NextGuidance();
                return;
            }
        }
        waiteMapArea = mapArea;
        waiteWin = EventManager.Subscribe(EventNames.Guidance.FirstWin);
        waiteWin.Handler = BattleWin;
    }

    void BattleWin(object[] args)
    {
        if (waiteMapArea == (EMapArea)args[0])
        {
            waiteWin.Unsubscribe();
            NextGuidance();
            // Cleared so a later FirstWin event matches nothing until a new wait begins.
            waiteMapArea = 0;
        }
    }

    void StartGather(object[] args)
    {
        waiteStartGather.Unsubscribe();
        NextGuidance();
    }


    void OnBackMain(object[] args)
    {
        sb_WaitBackMain.Unsubscribe();
        // Cleared so WaitingGuidace reports false again.
        sb_WaitBackMain = null;
        NextGuidance();
    }

    void CheckMapOpen(byte area)
    {
        if (PlayerData.Instance == null)
        {
            return;
        }

        // The area counts as open when its MapLocation entry equals MaxMapPiece; otherwise the
        // OpenMap event for that area byte is awaited.
        if (PlayerData.Instance.MapLocation[area] == PlayerData.Instance.DataReadOnly.MaxMapPiece)
        {
            NextGuidance();
        }
        else
        {
            waitOpenArea = area;
            sb_WaitMapUnlock = EventManager.Subscribe(EventNames.Guidance.OpenMap);
            sb_WaitMapUnlock.Handler = OnMapUnlock;
        }
    }

    void OnMapUnlock(object[] args)
    {
        // Unlock events for other areas are ignored and leave the subscription in place.
        if (waitOpenArea == (byte)args[0])
        {
            waitOpenArea = 0;
            sb_WaitMapUnlock.Unsubscribe();
            StartCoroutine(UnlockGuidance());
        }
    }

    IEnumerator UnlockGuidance()
    {
        Globals.MUIManager.CanClickUI(false);
        // Blocks UI clicks for 6 s of scaled game time, unlike the real-time waits in
        // AfterCameraMove and MoveCam.
        yield return new WaitForSeconds(6f);
        Globals.MUIManager.CanClickUI(true);
        NextGuidance();
    }

    #endregion
}
