/*
 * Runs the mercenary management screen on top of the SPUI_Mercenary view. InitializeUI wires the
 * buttons and event subscriptions, then builds one overview and one head entry per row of
 * MercenaryConfig. Clicking a head sets `selected`, and clicking a tab sets `currentUI`; the
 * matching Refresh method then reads `selected.mercenary` and pushes the values into `spui`.
 * Actions check item counts locally and then send a NetSender request. The server's reply arrives
 * as an EventManager event, whose handler refreshes the panel and the head list. Shared state
 * (`selected`, `currentUI`, `currentCollect`, `buyCollentrcd`, `weaponMasterItem`,
 * `headShotNeedTime`) ties requests to their replies, and ClickClose releases the subscriptions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Screen logic for the mercenary list and its tabs; every handler assumes InitializeUI has already
/// run, because spui, the config caches and the subscriptions are all created there.
/// </summary>
public class UI_Mercenary : UI_Logic
{
    /// <summary>
    /// View component taken from the same GameObject in InitializeUI; every refresh and panel
    /// switch goes through it.
    /// </summary>
    SPUI_Mercenary spui;
    /// <summary>
    /// One overview per MercenaryConfig row, keyed by config ID and created in InitAllMercenary.
    /// FreshAllMercenary only updates existing entries, so it needs every configured ID to be
    /// present already.
    /// </summary>
    Dictionary<int, MercenaryOverview> overviewMercenary = new Dictionary<int, MercenaryOverview>();
    private Dictionary<int, GameObject> buttons = new Dictionary<int, GameObject>();
    /// <summary>
    /// Head data keyed by the mercenary ID as a decimal string. FreshAllMercenary, FreshState and
    /// ChooseOneMer all index it this way, and an ID that is not a key throws KeyNotFoundException.
    /// </summary>
    Dictionary<string, SPUI_Mercenary.MercenaryHead> headButtons = new Dictionary<string, SPUI_Mercenary.MercenaryHead>();

    /// <summary>
    /// Last tab chosen. It starts as None, which ClickMercenaryHead's switch has no case for, so
    /// selecting a healthy owned mercenary shows no tab until ClickButton, JumpTo or the
    /// new-mercenary greeting sets a real tab.
    /// </summary>
    public EUIStatus currentUI = EUIStatus.None;
    /// <summary>
    /// In this class, assigned only in ClickMercenaryHead. Almost every refresh and action handler
    /// dereferences it, so a head must be chosen before any tab or action button is used.
    /// </summary>
    public MercenaryOverview selected;

    /// <summary>
    /// c1 and c2 are loaded in InitializeUI and passed to HelpUtil.CD2Oil, which turns the
    /// remaining headshot-training time into an oil cost.
    /// </summary>
    private float c1;
    private int c2;

    /// <summary>
    /// The ten subscriptions below are created in InitializeUI and released together in ClickClose;
    /// a new subscription needs a line in both places.
    /// </summary>
    ISubscriber subStrengthWeapon;
    ISubscriber subHeadShotCompelete;
    ISubscriber subUpgradBodyLv;
    ISubscriber subWeaponMaster;
    ISubscriber subStartHeadShot;
    ISubscriber subActiveMercenaryClue;
    ISubscriber subRescueMercenary;
    ISubscriber subDeleteMercenary;
    ISubscriber subAddMercenary;
    ISubscriber subFreshMercenaryState;

    /// <summary>
    /// Collection config cached in InitializeUI for icon, price and type lookups in the collection
    /// panel.
    /// </summary>
    CollectionConfig CollectionCfg;
    UI_CollectionDetail ui_clcDetail;
    /// <summary>
    /// ID of the collection last clicked, parsed from the object's name; the purchase flow and its
    /// reply handler both read it.
    /// </summary>
    int currentCollect;
    //金币兑换记录
    private struct GoldAmount
    {
        /// <summary>
        /// Collection ID of one bullion-type item examined while covering a money shortfall.
        /// </summary>
        public int id;
        /// <summary>
        /// Number of units of that item counted before the running total reached the price.
        /// </summary>
        public int num;
    }
    /// <summary>
    /// Details of the purchase just confirmed, filled inside the confirm callback. The
    /// FreshCollection event handler reads them to apply the trade to local PlayerData; a second
    /// confirm before the reply overwrites the first.
    /// </summary>
    private BuyCollectionRcd buyCollentrcd;
    /// <summary>
    /// Created inside each purchase confirm callback and released by the FreshCollection(object[])
    /// handler, so it is live only while a purchase reply is pending.
    /// </summary>
    ISubscriber sub_freshcollection;

    struct BuyCollectionRcd
    {
        /// <summary>
        /// Mercenary that receives the payment and gives up the item.
        /// </summary>
        public int mercenaryId;
        public int collectionId;
        public int money;
        /// <summary>
        /// Bullion units sent with the request; 0 when money alone pays.
        /// </summary>
        public int bullion;
    }
    EmotionConfig EmotionCfg;
    /// <summary>
    /// Set by JumpTo. On close, the screen then closes itself and re-shows the backpack instead of
    /// returning to the main screen.
    /// </summary>
    bool FromBackpack = false;

    /// <summary>
    /// Upgrade chain of the current weapon, rebuilt by NextWeapon on each RefreshWeaponUI.
    /// </summary>
    public List<int> NextWeaponList = new List<int>();

    /// <summary>
    /// Caps for the physique bars, read once from function parameters in InitializeUI.
    /// </summary>
    float maxHp;
    float maxAttack;
    float maxMelee;
    float maxDodge;

    /// <summary>
    /// Divisors for the eight radar axes, loaded on first use by IntSummarryParms.
    /// </summary>
    private float[] summarryParms;

    /// <summary>
    /// Field initializer, so the config is fetched when the component is constructed, before
    /// InitializeUI runs.
    /// </summary>
    WeaponMasterConfig _weaponMasterCfg = Globals.MDataTableManager.GetConfig<WeaponMasterConfig>();
    /// <summary>
    /// Item that the next weapon-master level consumes, stored by RefreshWeaponMasterUI. The One
    /// and All buttons spend this ID, so they depend on that tab having been refreshed for the
    /// current mercenary.
    /// </summary>
    int weaponMasterItem;
    /// <summary>
    /// Set by WeaponMaterAll; WeaponMaster reads it to choose how the level-up highlight and mask
    /// are handled.
    /// </summary>
    private bool _useAll;

    /// <summary>
    /// Full headshot training duration (the config time multiplied by 3600), stored by
    /// RefreshHeadShotUI. The oil countdown and the instant-complete button both subtract PassTime
    /// from it.
    /// </summary>
    private int headShotNeedTime;
 
    /// <summary>
    /// Emotion rows from EmotionConfig, cached in InitializeUI for building the icon list and the
    /// emotion tab.
    /// </summary>
    private Dictionary<int, EmotionConfig.EmotionObject> EmoObjs;


    /// <summary>
    /// Tab identifiers. ClickButton assigns Main through Statistics; ClickMercenaryHead redraws
    /// only those ten, and any other value leaves the panel as it is.
    /// </summary>
    public enum EUIStatus
    {
        Main,
        FightLv,
        Physique,
        Emotion,
        Weapon,
        WeaponTrain,
        HeadShot,
        Exploration,
        Summary,
        Statistics,
        Clue,
        ConvertDrug,
        Rescue,
        None,
    }

    /// <summary>
    /// Setup order matters: spui must be fetched before listeners are attached, and EmotionCfg must
    /// be loaded before InitAllMercenary reads emotion icons for the heads. EmoObjs must be loaded
    /// before SetAllEmotion.
    /// </summary>
    public override void InitializeUI()
    {
        spui = this.gameObject.GetComponent<SPUI_Mercenary>();

        UIEventListener.Get(spui.BT_Close).onClick += ClickClose;
        UIEventListener.Get(spui.BT_WP_Strengthen).onClick += StrengthenWPClick;
        UIEventListener.Get(spui.BT_CU_GetMercenary).onClick += GetMercenary;

        UIEventListener.Get(spui.BT_Main).onClick += ClickButton;
        UIEventListener.Get(spui.BT_FightLv).onClick += ClickButton;
        UIEventListener.Get(spui.BT_Physique).onClick += ClickButton;
        UIEventListener.Get(spui.BT_Emotion).onClick += ClickButton;
        UIEventListener.Get(spui.BT_WeaponTrain).onClick += ClickButton;
        UIEventListener.Get(spui.BT_Weapon).onClick += ClickButton;
        UIEventListener.Get(spui.BT_HeadShot).onClick += ClickButton;
        UIEventListener.Get(spui.BT_Exploration).onClick += ClickButton;
        UIEventListener.Get(spui.BT_Summary).onClick += ClickButton;
        UIEventListener.Get(spui.BT_Statistics).onClick += ClickButton;
        UIEventListener.Get(spui.BT_HS_StartUpgrad).onClick += UpgreadHeadShot;
        UIEventListener.Get(spui.BT_HS_Upgrad).onClick += UpgreadHeadShotNow;
        UIEventListener.Get(spui.BT_Phy_Use).onClick += ClickPhyUp;
        UIEventListener.Get(spui.BT_WPM_ONE).onClick += WeaponMaterOne;
        UIEventListener.Get(spui.BT_WPM_ALL).onClick += WeaponMaterAll;
        // Pressing the weapon-master item icon is forwarded to the UI manager's PressGameObj
        // rather than handled here.
        UIEventListener.Get(spui.BT_WPM_ITEM_TIP).onPress += Globals.MUIManager.PressGameObj;
        UIEventListener.Get(spui.BT_RC_Rescue).onClick += ResueMercenary;
        // All clue buttons share one handler, and ActiveClue tells them apart by comparing the
        // sender.
        foreach (var item in spui.BT_Clues)
        {
            UIEventListener.Get(item).onClick += ActiveClue;
        }

        // Iterating a Transform yields its child transforms. Each child's name must be a
        // collection ID, because ClickCollection parses it with int.Parse.
        foreach (var item in spui.CollectionsRoot)
        {
            UIEventListener.Get((item as Transform).gameObject).onClick += ClickCollection;
        }

        // Caps for the physique tab bars; these are not recomputed later.
        maxHp = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.MercenaryMaxHP);
        maxMelee = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.MercenaryMaxMelee);
        maxAttack = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.MercenaryMaxAttack);
        maxDodge = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.MercenaryMaxDodge);
        EmotionCfg = Globals.MDataTableManager.GetConfig<EmotionConfig>();
        EmoObjs = Globals.MDataTableManager.GetConfig<EmotionConfig>()._dictEmotionObject;
        // InitAllMercenary must come first: RefreshAll → FreshAllMercenary indexes
        // overviewMercenary and headButtons by every configured ID and would throw on a missing
        // entry.
        InitAllMercenary();
        RefreshAll();
        // The emotion icon list is built once here from every emotion row; later refreshes only
        // update the current emotion.
        SetAllEmotion();
        // 强化武器
        subStrengthWeapon = EventManager.Subscribe(EventNames.Mercenary.StrengthenWeapon);
        // Server reply to OnStrengthenWeaponReq; args carry the success flag and the strength
        // gained.
        subStrengthWeapon.Handler = AfterStrengthen;

        // 完成爆头训练
        subHeadShotCompelete = EventManager.Subscribe(EventNames.Mercenary.HeadShotCompelete);
        // Fires when headshot training finishes, including after the instant completion paid with
        // oil.
        subHeadShotCompelete.Handler = CompeleteHeadShot;

        // 升级体质
        subUpgradBodyLv = EventManager.Subscribe(EventNames.Mercenary.UpgradBodyLv);
        // Reply to OnUpgradPhysiqueReq.
        subUpgradBodyLv.Handler = CompeleteUpgradBodyLv;

        // 武器大师
        subWeaponMaster = EventManager.Subscribe(EventNames.Mercenary.WeaponMaster);
        // Reply to OnWeaponMasterReq; args[0] is compared with the new WeaponMasterLv to detect a
        // level-up.
        subWeaponMaster.Handler = WeaponMaster;

        //爆头训练
        subStartHeadShot = EventManager.Subscribe(EventNames.Mercenary.StartHeadShot);
        // RefreshHeadShotUI takes an optional object[] so it can serve both as this event handler
        // and as a direct call.
        subStartHeadShot.Handler = RefreshHeadShotUI;

        //检视线索
        subActiveMercenaryClue = EventManager.Subscribe(EventNames.Mercenary.ActiveMercenaryClue);
        // Reply to OnActiveClueReq; args[0] selects the clue animation.
        subActiveMercenaryClue.Handler = ShowClue;

        //救治流民
        subRescueMercenary = EventManager.Subscribe(EventNames.Mercenary.RescueMercenary);
        // Reply to OnRescueMercenaryReq.
        subRescueMercenary.Handler = ResueSucceed;

        // 添加删除流民
        subDeleteMercenary = EventManager.Subscribe(EventNames.Mercenary.DeleteMercenary);
        // Both add and delete rebuild the head list from PlayerData; delete also reselects the
        // first head.
        subDeleteMercenary.Handler = DeleteMercenary;

        subAddMercenary = EventManager.Subscribe(EventNames.Mercenary.AddMercenary);
        subAddMercenary.Handler = AddMercenary;

        subFreshMercenaryState = EventManager.Subscribe(EventNames.Mercenary.FreshState);
        // Updates only the status markers on the owned heads.
        subFreshMercenaryState.Handler = FreshState;

        CollectionCfg = Globals.MDataTableManager.GetConfig<CollectionConfig>();

        // Tuning values for converting remaining training time into oil.
        c1 = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.RestTunePara1);
        c2 = Globals.MDataTableManager.GetFuncParaInt(FunctionPara.FunctionParamerter.RestTunePara2);

    }

    /// <summary>
    /// Opens a mercenary from the backpack. It first selects the mercenary, which redraws the old
    /// tab, then clicks the tab for the backpack page. Example: page Weapon selects the mercenary
    /// and then runs ClickButton(BT_Weapon), which sets currentUI to Weapon and redraws the weapon
    /// tab.
    /// </summary>
    public void JumpTo(int page, int mercenaryId)
    {
        // Makes ClickClose return to the backpack.
        FromBackpack = true;
        ChooseOneMer(mercenaryId);
        switch (page)
        {
            // Emotion and PhysiqueUp pages both open the physique tab.
            case (int)UI_Backpack.EBackpackType.Emotion:
                ClickButton(spui.BT_Physique);
                break;
            case (int)UI_Backpack.EBackpackType.PhysiqueUp:
                ClickButton(spui.BT_Physique);
                break;
            case (int)UI_Backpack.EBackpackType.WeaponMaster:
                ClickButton(spui.BT_WeaponTrain);
                break;
            case (int)UI_Backpack.EBackpackType.Weapon:
                ClickButton(spui.BT_Weapon);
                break;
            // Reform jumps open the weapon tab, where the reform button lives.
            case (int)UI_Backpack.EBackpackType.ReformWeapon:
                ClickButton(spui.BT_Weapon);
                break;
            case (int)UI_Backpack.EBackpackType.Medui:
                ClickButton(spui.BT_HeadShot);
                break;
            // Only records Main for later head clicks; nothing is redrawn here because
            // ChooseOneMer has already run.
            case (int)UI_Backpack.EBackpackType.Clue:
                currentUI = EUIStatus.Main;
                break;
            default:
                break;
        }
    }

    public void RefreshAll()
    {
        FreshAllMercenary();
    }

    /// <summary>
    /// Builds one overview and one head per configured mercenary, owned or not. It then asks the
    /// view to create the head objects and attaches the click listener once per head.
    /// </summary>
    private void InitAllMercenary()
    {
        overviewMercenary.Clear();
        // Iteration follows the config dictionary, so head order is whatever order that dictionary
        // yields.
        var mercenarys = Globals.MDataTableManager.GetConfig<MercenaryConfig>()._dictMercenaryObject;
        foreach (var config in mercenarys.Values)
        {
            MercenaryOverview mo = new MercenaryOverview();
            mo.ID = config.ID;
            mo.ResName = Globals.MDataTableManager.GetConfig<MercenaryEffectConfig>().GetConfigElementByID(config.MercenaryRes).ResName;
            mo.name = config.Name;
            mo.weaponType = Globals.MDataTableManager.GetConfig<WeaponConfig>().GetConfigElementByID(config.InitialWeapon).Type;

            // Owned means PlayerData.MercenaryDic has the config ID; mo.mercenary is then that
            // entry, and all tab refreshes read from it.
            if(PlayerData.Instance.MercenaryDic.ContainsKey(config.ID))
            {
                mo.achived = true;
                mo.mercenary = PlayerData.Instance.MercenaryDic[config.ID];
            }

            // Unowned mercenaries show clue progress: clue items in the bag plus clues already
            // activated. Example: 2 in the bag and 1 activated gives clueCount 3.
            if(!mo.achived)
            {
                mo.ClueItemID = config.ClueId;
                var cluesInBag = PlayerData.Instance.GetItemNum(config.ClueId);
                var cluesActived = PlayerData.Instance.GetActivedCluesNum(config.ID);
                mo.clue1 = config.Clue1;
                mo.clue2 = config.Clue2;
                mo.clue3 = config.Clue3;
                mo.clueCount = cluesInBag + cluesActived;
            }
            overviewMercenary[config.ID] = mo;

            //准备界面数据

            var head = new SPUI_Mercenary.MercenaryHead();
            head.archived = mo.achived;
            head.icon = mo.ResName;
            head.id = mo.ID;
            head.clueCount = mo.clueCount;
            head.weaponType = mo.weaponType;
            if(head.archived)
            {
                head.level = mo.mercenary.Lv;
                // HP as a fill fraction, e.g. HP 30 of HPCeiling 120 gives 0.25.
                head.hp = (float)mo.mercenary.HP / (float)mo.mercenary.HPCeiling;
                head.maxHp = mo.mercenary.HPCeiling;
                head.name = mo.mercenary.Name;
                head.fc = mo.mercenary.FC;
                int emotionId = mo.mercenary.CurrentEmotion;
                // Emotion time and icon are set only when an emotion ID is above zero; otherwise
                // the head keeps its defaults.
                if(emotionId > 0)
                {
                    var emotionInfo = EmotionCfg.GetConfigElementByID(emotionId);
                    // Remaining emotion time is the duration minus the time passed since it
                    // started, e.g. 600 − 250 = 350.
                    head.emoRestTime = mo.mercenary.CurrentEmotionContinueTime - Globals.MTimeManager.PassTime(mo.mercenary.CurrentEmotionStartTime);
                    head.emoIcon = emotionInfo.Icon;
                }
                // Status code from State2Int: 3 gather, 2 recover, 1 train, 0 otherwise.
                head.status = State2Int(mo.mercenary.MercenaryStates);
            }
            else
            {
                // Unowned heads always show status 0.
                head.status = 0;
            }

            // Key is the ID as a string, matching the lookups in FreshAllMercenary, FreshState and
            // ChooseOneMer.
            headButtons[head.id.ToString()] = head;
        }


        // The view creates or fills the head objects here; the loop below reads each head's obj,
        // so this call must come before the listeners are attached.
        spui.SetMercenaryHead(ref headButtons);
        foreach (var field in headButtons.Values)
        {
            // Listeners are added only here, once per head. FreshAllMercenary reuses the same
            // objects without adding more, so clicks do not fire twice.
            UIEventListener.Get(field.obj).onClick += ClickMercenaryHead;
        }
    }

    /// <summary>
    /// Redraws every head from current PlayerData by updating the entries InitAllMercenary created,
    /// so no new head objects or listeners are made. It is called after almost every server reply.
    /// </summary>
    private void FreshAllMercenary()
    {
        var mercenarys = Globals.MDataTableManager.GetConfig<MercenaryConfig>();
        foreach (var config in mercenarys._dictMercenaryObject)
        {
            // Throws if the config gained an ID after InitAllMercenary ran, because entries are
            // only looked up here, never created.
            MercenaryOverview mo = overviewMercenary[config.Value.ID];
            mo.ID = config.Value.ID;
            mo.ResName = Globals.MDataTableManager.GetConfig<MercenaryEffectConfig>().GetConfigElementByID(config.Value.MercenaryRes).ResName;
            mo.name = config.Value.Name;
            mo.weaponType = Globals.MDataTableManager.GetConfig<WeaponConfig>().GetConfigElementByID(config.Value.InitialWeapon).Type;

            if (PlayerData.Instance.MercenaryDic.ContainsKey(config.Value.ID))
            {
                mo.achived = true;
                mo.mercenary = PlayerData.Instance.MercenaryDic[config.Value.ID];
            }
            else
            {
                // Unlike InitAllMercenary, this resets ownership, so a removed mercenary falls
                // back to the clue view; mo.mercenary is left as it was.
                mo.achived = false;
            }

            // Clue fields are only updated while the mercenary is unowned; owned entries keep the
            // clue values they last had.
            if (!mo.achived)
            {
                mo.ClueItemID = config.Value.ClueId;
                var cluesInBag = PlayerData.Instance.GetItemNum(config.Value.ClueId);
                var cluesActived = PlayerData.Instance.GetActivedCluesNum(config.Value.ID);
                mo.clue1 = config.Value.Clue1;
                mo.clue2 = config.Value.Clue2;
                mo.clue3 = config.Value.Clue3;
                mo.clueCount = cluesInBag + cluesActived;
            }

            //准备界面数据
            var head = headButtons[config.Value.ID.ToString()];
            head.archived = mo.achived;
            head.icon = mo.ResName;
            head.id = mo.ID;
            head.clueCount = mo.clueCount;
            head.weaponType = mo.weaponType;
            if (head.archived)
            {
                head.level = mo.mercenary.Lv;
                head.hp = (float)mo.mercenary.HP / (float)mo.mercenary.HPCeiling;
                head.maxHp = mo.mercenary.HPCeiling;
                head.name = mo.mercenary.Name;
                head.fc = mo.mercenary.FC;
                int emotionId = mo.mercenary.CurrentEmotion;
                if (emotionId > 0)
                {
                    var emotionInfo = EmotionCfg.GetConfigElementByID(emotionId);
                    head.emoRestTime = mo.mercenary.CurrentEmotionContinueTime - Globals.MTimeManager.PassTime(mo.mercenary.CurrentEmotionStartTime);
                    head.emoIcon = emotionInfo.Icon;
                }
                head.status = State2Int(mo.mercenary.MercenaryStates);
            }
            else
            {
                head.status = 0;
            }

            
        }

        // The view redraws all heads from the updated dictionary.
        spui.SetMercenaryHead(ref headButtons);
    }

    /// <summary>
    /// Updates only the state icons, and only for owned mercenaries; each owned ID must already be
    /// a key in headButtons.
    /// </summary>
    private void FreshState(object[] args)
    {
        int state = 0;
        foreach (var m in PlayerData.Instance.MercenaryDic.Values)
        {
            state = State2Int(m.MercenaryStates);
            spui.SetState(headButtons[m.ID.ToString()].obj, state);
        }
    }

    /// <summary>
    /// Maps a mercenary state to the view's icon code. GATHER gives 3, RECOVER 2 and TRAIN 1; every
    /// other state gives 0, the same code unowned heads use.
    /// </summary>
    private int State2Int(EMercenaryStates states)
    {
        if (states == EMercenaryStates.GATHER)
        {
            return 3;
        }
        else if (states == EMercenaryStates.RECOVER)
        {
            return 2;
        }
        else if (states == EMercenaryStates.TRAIN)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// 切换到第一个雇佣兵
    /// </summary>
    public void ChooseOneMer(int id = -1)
    {
        // With id −1, only the first loop pass acts (hasChoosed blocks the rest). It uses child 0
        // of that head's parent, so the choice follows sibling order under that parent, not
        // dictionary order.
        bool hasChoosed = false;
        if (id == -1)
        {
            foreach (var head in headButtons.Values)
            {
                if (!hasChoosed)
                {
                    // ClickMercenaryHead loads the data and spui.ClickHead shows the selection
                    // highlight; both are needed for the head to look and act selected.
                    ClickMercenaryHead(head.obj.transform.parent.GetChild(0).gameObject);
                    spui.ClickHead(head.obj.transform.parent.GetChild(0).gameObject);
                    hasChoosed = true;
                }
            }
        }
        else
        {
            // Selects a specific mercenary; the ID must be a headButtons key or the lookup throws.
            ClickMercenaryHead(headButtons[id.ToString()].obj);
            spui.ClickHead(headButtons[id.ToString()].obj);
        }
    }

    //切换雇佣兵
    private void ClickMercenaryHead(GameObject sender)
    {
        // Closes any tooltip left from the previous mercenary.
        Globals.MUIManager.HideTips();

        // The head object's name must be the mercenary ID, because it is parsed and used to look
        // up the overview.
        selected = overviewMercenary[int.Parse(sender.name)];
        // Any rescue music is stopped on every switch and restarted below only for a downed
        // mercenary.
        Globals.MSoundManager.StopBGM2();
        // Three views: unowned shows clue progress, owned with HP at or below 0 shows the rescue
        // panel, and otherwise the tab in currentUI is redrawn for the new mercenary.
        if (!selected.achived)
        {
            // currentUI is left unchanged here and in the rescue branch, so switching back to a
            // healthy mercenary reopens the last tab.
            spui.CluePanel();
            RefresCuleUI();

            Globals.MGuidanceManager.BranchGuidance((byte)EBranchType_Mercenary.CheckClue, 0);
        }
        else if (selected.mercenary.HP <= 0)
        {
            Globals.MSoundManager.PlayBGM2("SoundRescueInterface");
            RefreshRescueUI();
        }
        else
        {
            // Summary and Statistics trigger no guidance step, unlike the other tabs.
            switch (currentUI)
            {
                case EUIStatus.Main:
                    spui.ClickButton(spui.BT_Main);
                    RefreshMainUI(selected);
                    Globals.MGuidanceManager.BranchGuidance((byte)EBranchType_Mercenary.MainInfo, 0);
                    break;
                case EUIStatus.Summary:
                    spui.ClickButton(spui.BT_Summary);
                    RefreshSumarryUI(selected);
                    break;
                case EUIStatus.FightLv:
                    spui.ClickButton(spui.BT_FightLv);
                    RefreshFightLvUI(selected);
                    Globals.MGuidanceManager.BranchGuidance((byte)EBranchType_Mercenary.CombatPower, 0);
                    break;
                case EUIStatus.Exploration:
                    spui.ClickButton(spui.BT_Exploration);
                    RefreshExplorationUI(selected);
                    Globals.MGuidanceManager.BranchGuidance((byte)EBranchType_Mercenary.Exploration, 0);
                    break;
                case EUIStatus.Physique:
                    spui.ClickButton(spui.BT_Physique);
                    RefreshPhysiqueUI(selected);
                    Globals.MGuidanceManager.BranchGuidance((byte)EBranchType_Mercenary.Constitution, 0);
                    break;
                case EUIStatus.Emotion:
                    spui.ClickButton(spui.BT_Emotion);
                    RefreshEmotionUI();
                    Globals.MGuidanceManager.BranchGuidance((byte)EBranchType_Mercenary.Sentiment, 0);
                    break;
                case EUIStatus.Weapon:
                    spui.ClickButton(spui.BT_Weapon);
                    RefreshWeaponUI();
                    Globals.MGuidanceManager.BranchGuidance((byte)EBranchType_Mercenary.Weapons, 0);
                    break;
                case EUIStatus.WeaponTrain:
                    spui.ClickButton(spui.BT_WeaponTrain);
                    RefreshWeaponMasterUI();
                    Globals.MGuidanceManager.BranchGuidance((byte)EBranchType_Mercenary.WeaponTraining, 0);
                    break;
                case EUIStatus.HeadShot:
                    spui.ClickButton(spui.BT_HeadShot);
                    RefreshHeadShotUI();
                    Globals.MGuidanceManager.BranchGuidance((byte)EBranchType_Mercenary.HeadshotTraining, 0);
                    break;
                case EUIStatus.Statistics:
                    spui.ClickButton(spui.BT_Statistics);
                    RefreshStatisticsUI(selected);
                    break;
            }
        }

        // The title uses the overview name, which is set for owned and unowned mercenaries alike.
        spui.SetTitle(selected.name);
    }

    //切换类别
    public void ClickButton(GameObject sender)
    {
        // Tooltips are closed when switching to any tab except Main.
        if (sender != spui.BT_Main)
        {
            Globals.MUIManager.HideTips();
        }
        if (sender == spui.BT_Main)
        {
            // Clicking Main while it is already current does nothing; the other tabs redraw on
            // every click.
            if (currentUI == EUIStatus.Main)
            {
                return;
            }

            // The tab is recorded before the health check. Clicking a tab while a clue or rescue
            // panel is shown saves the choice but returns before the view switches, and the next
            // healthy selection opens it.
            currentUI = EUIStatus.Main;

            // Tabs are drawn only for an owned mercenary with HP above 0; otherwise the method
            // returns before spui.ClickButton and SetTitle.
            if (selected.achived && selected.mercenary.HP > 0)
            {
                RefreshMainUI(selected);
            }
            else
            {
                return;
            }

            Globals.MGuidanceManager.BranchGuidance((byte)EBranchType_Mercenary.MainInfo, 0);

        }
        else if (sender == spui.BT_FightLv)
        {
            // FightLv, Physique, Emotion, HeadShot, Weapon, WeaponTrain and Exploration follow the
            // same pattern: record the tab, redraw it if the mercenary is owned and alive, then
            // trigger its guidance step.
            currentUI = EUIStatus.FightLv;
            if (selected.achived && selected.mercenary.HP > 0)
            {
                RefreshFightLvUI(selected);
            }
            else
            {
                return;
            }
            Globals.MGuidanceManager.BranchGuidance((byte)EBranchType_Mercenary.CombatPower, 0);
        }
        else if (sender == spui.BT_Physique)
        {
            currentUI = EUIStatus.Physique;
            if (selected.achived && selected.mercenary.HP > 0)
            {
                RefreshPhysiqueUI(selected);
            }
            else
            {
                return;
            }

            Globals.MGuidanceManager.BranchGuidance((byte)EBranchType_Mercenary.Constitution, 0);

        }
        else if (sender == spui.BT_Emotion)
        {
            currentUI = EUIStatus.Emotion;
            if (selected.achived && selected.mercenary.HP > 0)
            {
                RefreshEmotionUI();
            }
            else
            {
                return;
            }

            Globals.MGuidanceManager.BranchGuidance((byte)EBranchType_Mercenary.Sentiment, 0);
        }
        else if (sender == spui.BT_HeadShot)
        {
            currentUI = EUIStatus.HeadShot;
            if (selected.achived && selected.mercenary.HP > 0)
            {
                RefreshHeadShotUI();
            }
            else
            {
                return;
            }
            
            Globals.MGuidanceManager.BranchGuidance((byte)EBranchType_Mercenary.HeadshotTraining, 0);
        }
        else if (sender == spui.BT_Weapon)
        {
            currentUI = EUIStatus.Weapon;
            if (selected.achived && selected.mercenary.HP > 0)
            {
                RefreshWeaponUI();
            }
            else
            {
                return;
            }

            Globals.MGuidanceManager.BranchGuidance((byte)EBranchType_Mercenary.Weapons, 0);
        }
        else if (sender == spui.BT_WeaponTrain)
        {
            currentUI = EUIStatus.WeaponTrain;
            if (selected.achived && selected.mercenary.HP > 0)
            {
                RefreshWeaponMasterUI();
            }
            else
            {
                return;
            }
            
            Globals.MGuidanceManager.BranchGuidance((byte)EBranchType_Mercenary.WeaponTraining, 0);
        }
        else if (sender == spui.BT_Exploration)
        {
            currentUI = EUIStatus.Exploration;
            if (selected.achived && selected.mercenary.HP > 0)
            {
                RefreshExplorationUI(selected);
            }
            else
            {
                return;
            }

            Globals.MGuidanceManager.BranchGuidance((byte)EBranchType_Mercenary.Exploration, 0);
        }
        else if (sender == spui.BT_Summary)
        {
            // Summary and Statistics skip the guidance step.
            currentUI = EUIStatus.Summary;
            if (selected.achived && selected.mercenary.HP > 0)
            {
                RefreshSumarryUI(selected);
            }
            else
            {
                return;
            }
        }
        else if (sender == spui.BT_Statistics)
        {
            currentUI = EUIStatus.Statistics;
            if (selected.achived && selected.mercenary.HP > 0)
            {
                RefreshStatisticsUI(selected);
            }
            else
            {
                return;
            }
        }

        // Reached only after a successful redraw. It highlights the tab in the view and sets the
        // title from the mercenary's own Name.
        spui.ClickButton(sender);
        spui.SetTitle(selected.mercenary.Name);
    }

    //刷新界面
    private void RefreshMainUI(MercenaryOverview mercen)
    {
        //------------------基础------------------------
        //经验条
        string exp = string.Format("{0}/{1}", (mercen.mercenary.Exp - mercen.mercenary.ThisLevelExp), (mercen.mercenary.NextLevelExp - mercen.mercenary.ThisLevelExp));
        // The level text is language word 1000122 followed by the level number.
        string lv = string.Format("{0}{1}", Language.Instance.GetWord(1000122), mercen.mercenary.Lv);
        string fc = string.Empty;

        // Combat power text is filled only when GameDefine.Setting_IsDesinger is set; otherwise an
        // empty string is passed.
        if (GameDefine.Setting_IsDesinger)
        {
            fc = mercen.mercenary.FC.ToString();
        }

        string hp = string.Format("{0}/{1}", mercen.mercenary.HP.ToString(), mercen.mercenary.HPCeiling.ToString());
        int attack = mercen.mercenary.WeaponAttack;
        // Attack speed is divided by the AttackSpeedRate parameter and truncated to an int, e.g.
        // 1.5 / 0.5 gives 3.
        int attackSpeed = (int)(mercen.mercenary.AttackSpeed(false) / Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.AttackSpeedRate));
        int accuracy = mercen.mercenary.HitValue; //精准率
        int dodge = mercen.mercenary.Dodge; //回避值
        int critical = mercen.mercenary.CritlcalValue;
        int headShot = mercen.mercenary.HeadShotValue;
        string skillNameText = string.Format("{0}{1}{2}", Language.Instance.GetWord(1000120), ":", mercen.mercenary.USKName);
        // Experience progress within the current level, the same numbers as the exp text: Exp
        // 1500, ThisLevelExp 1200 and NextLevelExp 2000 give 300/800 = 0.375.
        float exper = ((float)(mercen.mercenary.Exp - mercen.mercenary.ThisLevelExp) / (float)(mercen.mercenary.NextLevelExp - mercen.mercenary.ThisLevelExp));
        float hpfill = ((float)mercen.mercenary.HP / (float)mercen.mercenary.HPCeiling);

        // At or above LevelUpConfig.MaxLevel the view is told this is the top level.
        bool maxLv = mercen.mercenary.Lv >= Globals.MDataTableManager.GetConfig<LevelUpConfig>().MaxLevel ? true : false;

        var config = Globals.MDataTableManager.GetConfig<MercenaryConfig>().GetConfigElementByID(mercen.mercenary.ID);
        string words = config.Words;
        // Config Words are split on '|' into the lines the view shows; a string with no '|' gives
        // one line.
        string[] wordLs = words.Split('|');

        spui.RefreshMain(mercen.mercenary.ResName, mercen.mercenary.weapon.ResName, lv, exp, fc, hp, attack, attackSpeed, accuracy, dodge, critical, headShot, skillNameText, mercen.mercenary.ResName,
            mercen.mercenary.USKDesc, exper, hpfill, maxLv, wordLs);

        //------------情绪--------------
        int rest = 0;
        // Emotion values are read from selected rather than the parameter; both callers pass
        // selected. With no emotion, the icon stays empty and rest stays 0.
        string emoIcon = string.Empty;
        int emo = selected.mercenary.CurrentEmotion;
        if (emo > 0)
        {
            var emotion = EmotionCfg.GetConfigElementByID(emo);
            // Remaining emotion time is the duration minus the time passed since it started.
            rest = selected.mercenary.CurrentEmotionContinueTime - Globals.MTimeManager.PassTime(selected.mercenary.CurrentEmotionStartTime);
            emoIcon = emotion.Icon;
        }
        spui.RefreshMainEMO(emoIcon, rest);

        // The collection shelf is redrawn with the main tab on every RefreshMainUI.
        FreshCollection(mercen);
    }

    /// <summary>
    /// Lists only the collections the mercenary holds at least one of, each with its icon name plus
    /// "B", together with the mercenary's Money.
    /// </summary>
    private void FreshCollection(MercenaryOverview mercen)
    {
        Dictionary<int, string> collectionIds = new Dictionary<int, string>();
        foreach (var item in mercen.mercenary.Collections)
        {
            // Entries with a count of 0 are left out, so they do not appear on the shelf.
            if (item.Value > 0)
            {
                collectionIds[item.Key] = CollectionCfg.GetConfigElementByID(item.Key).Icon + "B";
            }
        }
        spui.SetColletction(collectionIds, mercen.mercenary.Money);
    }

    //收藏品
    private void ClickCollection(GameObject go)
    {
        // The clicked object's name must be a collection ID; it is kept in currentCollect for the
        // purchase and its reply.
        currentCollect = int.Parse(go.name);
        // The detail window is created on first use and reused afterwards. Its Buy listener is
        // attached only at creation, so it never fires twice.
        if (null == ui_clcDetail)
        {
            Globals.MUIManager.AddUI<UI_CollectionDetail>(null);
            ui_clcDetail = Globals.MUIManager.GetUI<UI_CollectionDetail>();
            UIEventListener.Get(ui_clcDetail.BT_Buy).onClick += ClickBuyCollection;
        }
        var clcObj = CollectionCfg.GetConfigElementByID(currentCollect);
        // Shows the count the selected mercenary holds; the clicked ID must be a key in that
        // mercenary's Collections or the indexer throws.
        ui_clcDetail.Show(clcObj.Name, clcObj.Desc, clcObj.Icon + "A", clcObj.Rare, clcObj.Type, selected.mercenary.Collections[currentCollect],
            true);
    }

    /// <summary>
    /// Prices the shown collection from the mercenary's wealth. It then either offers a money
    /// purchase, offers money plus bullion, shows a refusal, or refuses outright. Nothing changes
    /// locally until the server's FreshCollection event arrives.
    /// </summary>
    private void ClickBuyCollection(GameObject go)
    {
        //1 计算分解系数
        float transRatio = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.ItemResolve_Ratio);

        //2 预处理价格
        int bullionlimit = Globals.MDataTableManager.GetFuncParaInt(FunctionPara.FunctionParamerter.ItemResolve_Cost);
        // minRatio and ratioOri shape the discounted price below; bullionlimit is the Money level
        // at or below which the full value is charged.
        float minRatio = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.ItemResolve_MinRatio);
        float ratioOri = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.ItemResolve_Coef);
        // Total value of everything the mercenary holds: the count times the config value for each
        // collection. Example: two items worth 100 and one worth 300 give 500.
        long selectedMoneyvar = 0;
        foreach (var item in selected.mercenary.Collections)
        {
            selectedMoneyvar += item.Value * CollectionCfg.GetConfigElementByID(item.Key).value;
        }

        // Ratio of the mercenary's Money to that holding value, e.g. 250 / 500 = 0.5. With no
        // holdings the divisor is 0 and the float result is Infinity (or NaN when Money is also
        // 0), and either makes transCoef < transRatio false.
        float transCoef = (float)selected.mercenary.Money / selectedMoneyvar;

        //4 金币兑换                
        int saleMoney = 0;
        // A sale is offered only if the mercenary's Money is below bullionlimit or the ratio is
        // below transRatio; otherwise message 1001405 refuses it.
        if (selected.mercenary.Money < bullionlimit || transCoef < transRatio)
        {
            //已持有金币小于阈值（价格底线）或者兑换系数小于某个值，则直接显示
            //计算要花费的金额        

            if (selected.mercenary.Money <= bullionlimit)
            {
                // At or below the limit the price is the collection's full config value. Money
                // exactly equal to the limit reaches this point only through the ratio test, and
                // still pays full value.
                saleMoney = CollectionCfg.GetConfigElementByID(currentCollect).value;
            }
            else
            {
                // Otherwise the value is scaled by minRatio − (transRatio − transCoef) × ratioOri
                // and truncated. Example: value 1000, minRatio 0.8, transRatio 0.6, transCoef 0.5
                // and ratioOri 2 give 1000 × 0.6 = 600.
                saleMoney = (int)(CollectionCfg.GetConfigElementByID(currentCollect).value * (minRatio - (transRatio - transCoef) * ratioOri));
            }
                

            //金钱够
            if (PlayerData.Instance.BasicData.Money >= saleMoney)
            {
                // Enough player money: the confirm sends the request with 0 bullion and records
                // the trade for the reply handler.
                Globals.MUIManager.CreatMBSuerDo((GameObject obj) =>
                    {
                        // Subscribing inside the confirm means a cancelled dialog leaves no
                        // pending handler.
                        sub_freshcollection = EventManager.Subscribe(EventNames.Mercenary.FreshCollection);
                        sub_freshcollection.Handler = FreshCollection;
                        NetSender.Instance.OnBuyCollecton(currentCollect, selected.mercenary.ID, saleMoney, 0);
                        if (buyCollentrcd.Equals(null))
                        {
                            buyCollentrcd = new BuyCollectionRcd();
                        }
                        // The record is filled after the request is sent; the reply is handled
                        // later by FreshCollection(object[]), which reads these fields.
                        buyCollentrcd.mercenaryId = selected.mercenary.ID;
                        buyCollentrcd.collectionId = currentCollect;
                        buyCollentrcd.money = saleMoney;
                        buyCollentrcd.bullion = 0;
                    },
                   selected.name + "\n" + string.Format(Language.Instance.GetWord(1001403), saleMoney), 0);
            }
            else
            {
                //金币够
                if (currentCollect == PlayerData.Instance.DataReadOnly.BullionID)
                {
                    // When the item on sale is the bullion itself, a shortfall cannot be covered
                    // with bullion. The confirm only shows message 1001407, and the method stops.
                    Globals.MUIManager.CreatMBSuerDo((GameObject obj) =>
                    {
                        Globals.MUIManager.CreatMessageLabel(1001407);
                    },
                   selected.name + "\n" + string.Format(Language.Instance.GetWord(1001403), saleMoney), 0);
                    return;
                }
                //金钱不够，金币够
                //遍历背包
                List<int> collections = new List<int>();
                // Candidates for covering the shortfall are the player's collections whose config
                // Type is 1.
                foreach (var item in PlayerData.Instance.Collections)
                {
                    if (CollectionCfg.GetConfigElementByID(item.Key).Type == 1)
                    {
                        collections.Add(item.Key);
                    }
                }
                // 假如里面有多个金币， 排个序
                if (collections.Count > 1)
                {
                    // Bubble sort by RareInt, ascending, so the lowest-rarity candidate comes
                    // first. Example: [A(RareInt 3), B(1)] becomes [B, A].
                    int tempId = 0;
                    for (int i = collections.Count; i > 0; i--)
                    {
                        for (int j = 0; j < i - 1; j++)
                        {
                            if (CollectionCfg.GetConfigElementByID(collections[j]).RareInt > CollectionCfg.GetConfigElementByID(collections[j + 1]).RareInt)
                            {
                                tempId = collections[j];
                                collections[j] = collections[j + 1];
                                collections[j + 1] = tempId;
                            }
                        }
                    }
                }
                List<GoldAmount> plus = new List<GoldAmount>();//兑换记录


                // Adds unit values to the player's money one unit at a time until the price is
                // met. Example: money 400, price 600 and unit value 150 give 550 after one unit
                // and 700 after two, so num is 2.
                long tempMoney = PlayerData.Instance.BasicData.Money;
                bool enough = false;//是否够了， 够了就打断
                for (int i = 0; i < collections.Count; i++)
                {
                    GoldAmount ga = new GoldAmount();
                    ga.id = collections[i];
                    // The stored count of this collection limits how many units can be counted.
                    uint level = PlayerData.Instance.Collections[collections[i]];
                    for (int j = 1; j <= level; j++)
                    {
                        ga.num = j;
                        tempMoney += CollectionCfg.GetConfigElementByID(collections[i]).value;
                        if (tempMoney >= saleMoney)
                        {
                            enough = true;
                            break;
                        }
                    }
                    // One record per candidate examined; num is the last unit count reached for
                    // that candidate.
                    plus.Add(ga);
                    if (enough) break;
                }

                // If all candidates together fall short, the confirm only shows message 1001407.
                if (!enough)
                {
                    if (currentCollect != PlayerData.Instance.DataReadOnly.BullionID)
                    {
                        Globals.MUIManager.CreatMBSuerDo((GameObject obj) =>
                        {
                            Globals.MUIManager.CreatMessageLabel(1001407);
                        },
                       selected.name + "\n" + string.Format(Language.Instance.GetWord(1001403), saleMoney), 0);
                        return;
                    }

                }
                else
                {
                    // The request and the record carry only plus[0].num, the units counted for the
                    // first (lowest RareInt) candidate, and the dialog text shows that same
                    // number.
                    Globals.MUIManager.CreatMBSuerDo((GameObject obj) =>
                        {
                            sub_freshcollection = EventManager.Subscribe(EventNames.Mercenary.FreshCollection);
                            sub_freshcollection.Handler = FreshCollection;
                            NetSender.Instance.OnBuyCollecton(currentCollect, selected.mercenary.ID, saleMoney, plus[0].num);

                            if (buyCollentrcd.Equals(null))
                            {
                                buyCollentrcd = new BuyCollectionRcd();
                            }
                            buyCollentrcd.mercenaryId = selected.mercenary.ID;
                            buyCollentrcd.collectionId = currentCollect;
                            buyCollentrcd.money = saleMoney;
                            buyCollentrcd.bullion = plus[0].num;
                        },
                       selected.name + "\n" + string.Format(Language.Instance.GetWord(1001404), plus[0].num, saleMoney), 0);
                }

            }
        }
        else
        {
            Globals.MUIManager.CreatOneBtMessageBox(Language.Instance.GetWord(1001405), 0);
        }

    }

    /// <summary>
    /// Server confirmation of a collection purchase. It plays feedback, releases its own
    /// subscription, applies buyCollentrcd to local PlayerData, and redraws the shelf.
    /// </summary>
    private void FreshCollection(object[] args)
    {
        Globals.MSoundManager.PlaySound("SoundPurchaseItems");
        string a = string.Format(Language.Instance.GetWord(1001406), Globals.MDataTableManager.GetConfig<CollectionConfig>().GetConfigElementByID(currentCollect).Name);
        Globals.MUIManager.CreatMessageLabel(a);
        ////////////清数据
        sub_freshcollection.Unsubscribe();

        //添加主角数据

        PlayerData.Instance.BasicData.Money -= buyCollentrcd.money;
        //扣金币
        if (buyCollentrcd.bullion > 0)
        {

            // Bullion spent is taken from the player. The key is removed when the amount held is
            // at or below the amount spent, e.g. 2 held and 2 spent; otherwise it is reduced, e.g.
            // 5 − 2 leaves 3.
            if ((long)PlayerData.Instance.Collections[PlayerData.Instance.DataReadOnly.BullionID]
                <= buyCollentrcd.bullion)
            {
                // 金币没有了
                PlayerData.Instance.Collections.Remove(PlayerData.Instance.DataReadOnly.BullionID);
            }
            else
            {
                PlayerData.Instance.Collections[PlayerData.Instance.DataReadOnly.BullionID] -= (uint)buyCollentrcd.bullion;

            }
        }

        // The player gains one unit of the bought collection, creating the key if needed.
        if (PlayerData.Instance.Collections.ContainsKey(buyCollentrcd.collectionId))
        {
            PlayerData.Instance.Collections[buyCollentrcd.collectionId] += 1;
        }
        else
        {
            PlayerData.Instance.Collections[buyCollentrcd.collectionId] = 1;
        }

        // The mercenary receives the money and the bullion. The bullion key is created even when 0
        // bullion was used.
        PlayerData.Instance.MercenaryDic[buyCollentrcd.mercenaryId].Money += buyCollentrcd.money;
        if (PlayerData.Instance.MercenaryDic[buyCollentrcd.mercenaryId].Collections.ContainsKey(PlayerData.Instance.DataReadOnly.BullionID))
        {
            PlayerData.Instance.MercenaryDic[buyCollentrcd.mercenaryId].Collections[PlayerData.Instance.DataReadOnly.BullionID] += (uint)buyCollentrcd.bullion;
        }
        else
        {
            PlayerData.Instance.MercenaryDic[buyCollentrcd.mercenaryId].Collections[PlayerData.Instance.DataReadOnly.BullionID] = (uint)buyCollentrcd.bullion;
        }
        // The mercenary gives up one unit; the key is removed at the last unit. The mercenary must
        // still hold the item, or the indexer throws.
        if (PlayerData.Instance.MercenaryDic[buyCollentrcd.mercenaryId].Collections[buyCollentrcd.collectionId] > 1)
        {
            PlayerData.Instance.MercenaryDic[buyCollentrcd.mercenaryId].Collections[buyCollentrcd.collectionId] -= 1;

        }
        else
        {
            PlayerData.Instance.MercenaryDic[buyCollentrcd.mercenaryId].Collections.Remove(buyCollentrcd.collectionId);
        }


        ///////////刷界面
        FreshCollection(selected);
    }


    /// <summary>
    /// Radar chart: each of eight stats is divided by its cap. Example: HitValue 50 with
    /// SummaryParm3 200 gives 0.25 on axis 0.
    /// </summary>
    private void RefreshSumarryUI(MercenaryOverview mercen)
    {
        // Caps are loaded on first use and kept for the rest of the screen's life.
        if (summarryParms == null) IntSummarryParms();
        // Axis order: hit, attack speed %, weapon attack %, survival, HP ceiling, dodge, headshot,
        // critical %. The caps are SummaryParm3, 2, 1, 6, 8, 7, 5 and 4 in that order.
        float[] radarValues = new float[8];
        radarValues[0] = mercen.mercenary.HitValue / summarryParms[2];
        radarValues[1] = mercen.mercenary.AttackSpeedPercent / summarryParms[1];
        radarValues[2] = mercen.mercenary.WeaponAttackPercent / summarryParms[0];
        radarValues[3] = (float)mercen.mercenary.survivalValue / summarryParms[5];
        radarValues[4] = (float)mercen.mercenary.HPCeiling / summarryParms[7];
        radarValues[5] = (float)mercen.mercenary.Dodge / summarryParms[6];
        radarValues[6] = (float)mercen.mercenary.HeadShotValue / summarryParms[4];
        radarValues[7] = mercen.mercenary.CritlcalValuePercent / summarryParms[3];
        //准备Radar 数值
        spui.RefreshSummary(mercen.mercenary.Name, mercen.mercenary.Desc, radarValues);
    }

    /// <summary>
    /// Nine lifetime counters, passed to the view in this fixed order.
    /// </summary>
    private void RefreshStatisticsUI(MercenaryOverview mercen)
    {

        int[] parms = new int[9];
        parms[0] = mercen.mercenary.StatisitcsData.killNum;
        parms[1] = mercen.mercenary.StatisitcsData.maxCIR;
        parms[2] = mercen.mercenary.StatisitcsData.headShotCount;
        parms[3] = mercen.mercenary.StatisitcsData.skillCount;
        parms[4] = mercen.mercenary.StatisitcsData.deadCount;
        parms[5] = mercen.mercenary.StatisitcsData.battleCount;
        parms[6] = mercen.mercenary.StatisitcsData.exporCount;
        parms[7] = mercen.mercenary.StatisitcsData.collectionCount;
        parms[8] = mercen.mercenary.StatisitcsData.guessWinCount;
        spui.RefreshStatistics(parms);

    }
    /// <summary>
    /// Loads SummaryParm1..8 into slots 0..7; RefreshSumarryUI assumes this order.
    /// </summary>
    private void IntSummarryParms()
    {
        summarryParms = new float[8];
        summarryParms[0] = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.SummaryParm1);
        summarryParms[1] = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.SummaryParm2);
        summarryParms[2] = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.SummaryParm3);
        summarryParms[3] = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.SummaryParm4);
        summarryParms[4] = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.SummaryParm5);
        summarryParms[5] = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.SummaryParm6);
        summarryParms[6] = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.SummaryParm7);
        summarryParms[7] = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.SummaryParm8);
    }

    //--------战斗指数------------
    private void RefreshFightLvUI(MercenaryOverview mercen)
    {
        // −1 tells the view there is no next value, which is the case at LevelUpConfig.MaxLevel.
        int nextAccury = -1;
        if (Globals.MDataTableManager.GetConfig<LevelUpConfig>().MaxLevel > mercen.mercenary.Lv)
        {
            nextAccury = mercen.mercenary.NextHitValue;
        }

        // Experience is given relative to the current level, as on the main tab.
        spui.RefreshFightLv(mercen.mercenary.HitValue,
            nextAccury,
            mercen.mercenary.Lv,
            mercen.mercenary.Exp - mercen.mercenary.ThisLevelExp,
            mercen.mercenary.NextLevelExp - mercen.mercenary.ThisLevelExp
            );
    }

    //--------生存指数------------
    private void RefreshExplorationUI(MercenaryOverview mercen)
    {
        // Same −1 rule as the fight tab, for the survival value.
        int nextSurvivial = -1;

        if (Globals.MDataTableManager.GetConfig<LevelUpConfig>().MaxLevel > mercen.mercenary.Lv)
        {
            nextSurvivial = mercen.mercenary.NextSurvivalValue;
        }

        spui.RefreshExploration(mercen.mercenary.Lv,
            mercen.mercenary.survivalValue,
            nextSurvivial);
    }

    //--------体质界面-------

    public void RefreshPhysiqueUI(MercenaryOverview mercen = null)
    {
        // The argument is replaced by selected, so callers may pass null (CompeleteUpgradBodyLv
        // does).
        mercen = selected;
        //基础
        int type = (int)mercen.mercenary.BodyType;
        // Text ID is 1000200 plus the body type number, e.g. type 3 gives 1000203; the name and
        // description both use it.
        string phyName = Language.Instance.GetWord(1000200 + type);
        string phyDes = Language.Instance.GetWord(1000200 + type);

        //生命
        SPUI_Mercenary.Attribute hp = new SPUI_Mercenary.Attribute();
        hp.now = mercen.mercenary.HPCeiling;
        hp.next = mercen.mercenary.NextHPCeiling;
        hp.max = maxHp;
        //近战攻击
        SPUI_Mercenary.Attribute range = new SPUI_Mercenary.Attribute();//远
        SPUI_Mercenary.Attribute melee = new SPUI_Mercenary.Attribute();//近

        // For a Dao weapon, Attack fills the melee bar and the ranged bar is 0. Otherwise
        // MeleeAttack/10 fills melee (e.g. 250 gives 25) and Attack fills ranged.
        if (selected.mercenary.weapon.WeaponAttackType == WeaponData.EWeaponAttackType.Dao)
        {
            melee.now = mercen.mercenary.Attack;
            melee.next = mercen.mercenary.NextAttack;
            melee.max = maxMelee;
            range.now = 0;
            range.next = 0;
            range.max = maxAttack;
        }
        else
        {
            melee.now = mercen.mercenary.MeleeAttack / 10;
            melee.next = mercen.mercenary.NextMeleeAttack / 10;
            melee.max = maxMelee;

            range.now = mercen.mercenary.Attack;
            range.next = mercen.mercenary.NextAttack;
            range.max = maxAttack;
        }


        //回避值
        SPUI_Mercenary.Attribute dodge = new SPUI_Mercenary.Attribute();
        dodge.now = mercen.mercenary.Dodge;
        dodge.next = mercen.mercenary.NextDodge;
        dodge.max = maxDodge;


        // Medicine ID that matches this body type; Body2Med must contain the type or the lookup
        // throws.
        int medius = PlayerData.Instance.DataReadOnly.Body2Med[type];
        List<SPUI_Mercenary.ItemUIData> items = new List<SPUI_Mercenary.ItemUIData>();

        // 服药    
        foreach (var id in PlayerData.Instance.DataReadOnly.Body2Med.Values)
        {
            SPUI_Mercenary.ItemUIData item = new SPUI_Mercenary.ItemUIData();
            item.id = id;
            item.itemCount = PlayerData.Instance.GetItemNum(id);
            item.itemIcon = Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(id).Icon;
            items.Add(item);
        }
        //加入起源溶剂
        SPUI_Mercenary.ItemUIData transItem = new SPUI_Mercenary.ItemUIData();
        // The TransMed item is appended as the last slot.
        transItem.id = PlayerData.Instance.DataReadOnly.TransMed;
        transItem.itemCount = PlayerData.Instance.GetItemNum(transItem.id);
        transItem.itemIcon = Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(transItem.id).Icon;
        items.Add(transItem);
        spui.RefreshPhysique(phyName, phyDes, mercen.mercenary.BodyLv,
            hp, melee, range, dodge, medius, items, PlayerData.Instance.DataReadOnly.MaxBodyLevel, PlayerData.Instance.DataReadOnly.TransMed);
    }

    private void ClickPhyUp(GameObject go)
    {
        // Does nothing once BodyLv has reached MaxBodyLevel.
        if (selected != null && selected.mercenary.BodyLv < PlayerData.Instance.DataReadOnly.MaxBodyLevel)
        {
            int idBag = 0;
            bool isGloble = false;   //是否是全局药剂
            // The view reports which medicine slot is chosen and whether it is the global
            // (TransMed) choice.
            spui.GetChoosePlane(out isGloble, out idBag);

            int medieusId = PlayerData.Instance.DataReadOnly.Body2Med[(int)selected.mercenary.BodyType];
            // With the global choice, the mercenary's own body medicine is refused (1000331). The
            // player then needs at least one TransMed (1000329) and at least one of the chosen
            // medicine (1000330).
            if (isGloble) //全局
            {
                if (medieusId == idBag)
                {
                    Globals.MUIManager.CreatMessageLabel(1000331);
                    return;
                }
                if (PlayerData.Instance.GetItemNum(PlayerData.Instance.DataReadOnly.TransMed) <= 0)//没有起源溶剂
                {
                    Globals.MUIManager.CreatMessageLabel(1000329);
                    return;
                }
                if (PlayerData.Instance.GetItemNum(idBag) <= 0) //没有动物药剂
                {
                    Globals.MUIManager.CreatMessageLabel(1000330);
                    return;
                }
            }
            else //正常升级
            {
                // The normal upgrade only needs one of the chosen medicine.
                if (PlayerData.Instance.GetItemNum(idBag) <= 0)//没有药剂
                {
                    Globals.MUIManager.CreatMessageLabel(1000328);
                    return;
                }
            }
            // Only the request is sent; counts and BodyLv change when UpgradBodyLv arrives.
            NetSender.Instance.OnUpgradPhysiqueReq(selected.mercenary.ID, idBag);
        }
    }
    /// <summary>
    /// 成功升级后刷新界面
    /// </summary>
    /// <param name="args"></param>
    private void CompeleteUpgradBodyLv(object[] args)
    {
        // The physique tab is redrawn before the highlight, so LightOnePoint uses the new BodyLv.
        Globals.MSoundManager.PlaySound("SoundSwallow");
        RefreshPhysiqueUI(null);
        Globals.MUIManager.GetUI<UI_Message>().CreatLightPoint(spui.LightOnePoint(selected.mercenary.BodyLv, SPUI_Mercenary.PointType.BodyLv));
        FreshAllMercenary();
    }

    //--------武器界面-------
    public void RefreshWeaponUI()
    {
        // Builds the weapon line: used weapons as Old, the current one as Now, then the upgrade
        // chain as New. It adds seven stat bars, the strengthen and reform items, and ensures the
        // reform button has one listener.
        MercenaryOverview mercen = selected;
        // Cleared first because NextWeapon only appends; otherwise each refresh would repeat the
        // chain.
        NextWeaponList.Clear();
        NextWeapon(mercen.mercenary.weapon.ID);
        WeaponEffectConfig wpEffect = Globals.MDataTableManager.GetConfig<WeaponEffectConfig>();
        WeaponConfig wpCfg = Globals.MDataTableManager.GetConfig<WeaponConfig>();

        List<SPUI_Mercenary.WeaponUIData> wpUIDataLs = new List<SPUI_Mercenary.WeaponUIData>();

        // UsedWeapon may be null or empty, in which case the line starts at the current weapon.
        if (mercen.mercenary.UsedWeapon != null && mercen.mercenary.UsedWeapon.Count > 0)
        {
            foreach (var wpId in mercen.mercenary.UsedWeapon)
            {
                SPUI_Mercenary.WeaponUIData wpData = new SPUI_Mercenary.WeaponUIData();
                wpData.state = SPUI_Mercenary.WeaponUIData.State.Old;
                int wpResid = wpCfg.GetConfigElementByID(wpId).WeaponRes;
                wpData.icon = wpEffect.GetConfigElementByID(wpResid).ResName;
                wpData.name = wpCfg.GetConfigElementByID(wpId).Name;
                wpUIDataLs.Add(wpData);
            }
        }

        SPUI_Mercenary.WeaponUIData nowUIData = new SPUI_Mercenary.WeaponUIData();
        nowUIData.state = SPUI_Mercenary.WeaponUIData.State.Now;
        nowUIData.icon = mercen.mercenary.weapon.ResName;
        nowUIData.name = mercen.mercenary.weapon.Name;
        wpUIDataLs.Add(nowUIData);

        if (NextWeaponList.Count > 0)
        {
            foreach (var wpId in NextWeaponList)
            {
                SPUI_Mercenary.WeaponUIData wpData = new SPUI_Mercenary.WeaponUIData();
                wpData.state = SPUI_Mercenary.WeaponUIData.State.New;
                int wpResid = wpCfg.GetConfigElementByID(wpId).WeaponRes;
                wpData.icon = wpEffect.GetConfigElementByID(wpResid).ResName;
                wpData.name = wpCfg.GetConfigElementByID(wpId).Name;
                wpUIDataLs.Add(wpData);
            }
        }

        // Bar order: damage, speed, critical, range, reload, ammo cost, cartridge; each takes its
        // cap from a function parameter.
        List<SPUI_Mercenary.Attribute> perform = new List<SPUI_Mercenary.Attribute>();

        SPUI_Mercenary.Attribute dmg = new SPUI_Mercenary.Attribute();
        dmg.now = mercen.mercenary.weapon.Attack;
        dmg.max = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.WeaponStatusMaxValue_Dmg);
        perform.Add(dmg);

        SPUI_Mercenary.Attribute speed = new SPUI_Mercenary.Attribute();
        speed.now = mercen.mercenary.weapon.AttackSpeed;
        speed.max = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.WeaponStatusMaxValue_Speed);
        perform.Add(speed);

        SPUI_Mercenary.Attribute critial = new SPUI_Mercenary.Attribute();
        critial.now = mercen.mercenary.weapon.Critical;
        critial.max = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.WeaponStatusMaxValue_Critial);
        perform.Add(critial);

        SPUI_Mercenary.Attribute distance = new SPUI_Mercenary.Attribute();
        distance.now = mercen.mercenary.weapon.Range;
        distance.max = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.WeaponStatusMaxValue_Distance);
        perform.Add(distance);

        SPUI_Mercenary.Attribute reload = new SPUI_Mercenary.Attribute();
        reload.now = mercen.mercenary.reloadTime;
        reload.max = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.WeaponStatusMaxValue_Reload);
        perform.Add(reload);

        SPUI_Mercenary.Attribute cost = new SPUI_Mercenary.Attribute();
        cost.now = mercen.mercenary.weapon.AmmoCost;
        cost.max = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.WeaponStatusMaxValue_AmmoCost);
        perform.Add(cost);

        SPUI_Mercenary.Attribute cartridge = new SPUI_Mercenary.Attribute();
        cartridge.now = mercen.mercenary.weapon.Cartridge;
        cartridge.max = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.Weapon_Cartridge_MagzieSize);
        perform.Add(cartridge);

        int strenghtItem = PlayerData.Instance.GetItemNum(mercen.mercenary.weapon.StrengthenItem);
        string stStItem = Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(mercen.mercenary.weapon.StrengthenItem).Icon;
        int startrength = 0;
        // StrengthenRatio is indexed by the weapon's Level and gives 0 past the end. The result is
        // divided by 10000, e.g. 2500 gives 0.25.
        if (mercen.mercenary.weapon.Level < mercen.mercenary.weapon.StrengthenRatio.Length)
            startrength = mercen.mercenary.weapon.StrengthenRatio[mercen.mercenary.weapon.Level];
        float stval = startrength / 10000f;
        string reItem = string.Empty;
        int reItemCount = 0;
        // A ReformItem of 0 means none, so the icon stays empty and the count stays 0.
        if (mercen.mercenary.weapon.ReformItem != 0)
        {
            reItem = Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(mercen.mercenary.weapon.ReformItem).Icon;
            reItemCount = PlayerData.Instance.GetItemNum(mercen.mercenary.weapon.ReformItem);
        }

        spui.RefreshWeapon(wpUIDataLs, strenghtItem, stStItem, reItemCount, reItem, mercen.mercenary.weapon.Level, stval, perform);
        // Removing before adding keeps exactly one listener however often the tab is redrawn.
        if (spui.BT_WP_Reform != null)
        {
            UIEventListener.Get(spui.BT_WP_Reform).onClick -= RefromWeapon;
            UIEventListener.Get(spui.BT_WP_Reform).onClick += RefromWeapon;
        }
    }

    /// <summary>
    /// Follows the first ID of each '|'-separated NextWeapon entry, appending as it goes. Example:
    /// "12|13" appends 12 and then continues from 12's entry. It relies on the chain ending in an
    /// empty entry.
    /// </summary>
    public void NextWeapon(int id)
    {
        string nextWeapons = Globals.MDataTableManager.GetConfig<WeaponConfig>().GetConfigElementByID(id).NextWeapon;
        if (string.IsNullOrEmpty(nextWeapons))
        {
            return;
        }
        else
        {
            int nextWeapId = int.Parse(nextWeapons.Split('|')[0]);
            NextWeaponList.Add(nextWeapId);
            NextWeapon(nextWeapId);//递归调用 把所有武器id 加入列表
        }
    }

    //强化界面
    public void StrengthenWPClick(GameObject sender)
    {
        // At least one strengthen item is needed; the server decides success.
        if (PlayerData.Instance.GetItemNum(selected.mercenary.weapon.StrengthenItem) <= 0)
        {
            Globals.MUIManager.CreatMessageLabel(1000326);
            return;
        }
        NetSender.Instance.OnStrengthenWeaponReq(selected.mercenary.ID);
    }

    private void AfterStrengthen(object[] args)
    {
        // args[0] is the success flag and, on success, args[1] is the int strength gained.
        bool success = (bool)args[0];
        if (success)
        {
            Globals.MSoundManager.PlaySound("SoundEnhanceWeaponSuccess");

            int value = (int)args[1];
            spui.AddStrengthenVal(value);
            Globals.MUIManager.GetUI<UI_Message>().CreatLightPoint(spui.LightOnePoint(selected.mercenary.weapon.Level, SPUI_Mercenary.PointType.WeaponStrengthen));
        }
        else
        {
            Globals.MSoundManager.PlaySound("SoundEnhanceWeaponFail");
            Globals.MUIManager.CreatMessageLabel(1000325);
        }

        // Both outcomes redraw the tab and the heads, since the item count changed either way.
        RefreshWeaponUI();
        FreshAllMercenary();
    }


    public void RefromWeapon(GameObject sender)
    {
        // Compares the first two IDs in the current weapon's NextWeapon array with the current
        // weapon; the array needs at least two entries.
        int[] nextWeapons = selected.mercenary.weapon.NextWeapon;
        List<SPUI_Mercenary.CompareWeapon> weapons = new List<SPUI_Mercenary.CompareWeapon>();
        WeaponData weaponOne = new WeaponData(nextWeapons[0], 0);
        WeaponData weaponTwo = new WeaponData(nextWeapons[1], 0);


        SPUI_Mercenary.CompareWeapon cmpWPOne = new SPUI_Mercenary.CompareWeapon();
        cmpWPOne.name = weaponOne.Name;
        cmpWPOne.icon = weaponOne.Icon;
        cmpWPOne.id = weaponOne.ID;
        cmpWPOne.dmg = new SPUI_Mercenary.Attribute();
        cmpWPOne.dmg.next = weaponOne.Attack;
        cmpWPOne.dmg.now = selected.mercenary.weapon.Attack;
        cmpWPOne.dmg.max = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.WeaponStatusMaxValue_Dmg);

        cmpWPOne.sp = new SPUI_Mercenary.Attribute();
        cmpWPOne.sp.next = weaponOne.AttackSpeed;
        cmpWPOne.sp.now = selected.mercenary.weapon.AttackSpeed;
        cmpWPOne.sp.max = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.WeaponStatusMaxValue_Speed);

        cmpWPOne.cirit = new SPUI_Mercenary.Attribute();
        cmpWPOne.cirit.next = weaponOne.Critical;
        cmpWPOne.cirit.now = selected.mercenary.weapon.Critical;
        cmpWPOne.cirit.max = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.WeaponStatusMaxValue_Critial);

        cmpWPOne.distance = new SPUI_Mercenary.Attribute();
        cmpWPOne.distance.next = weaponOne.Range;
        cmpWPOne.distance.now = selected.mercenary.weapon.Range;
        cmpWPOne.distance.max = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.WeaponStatusMaxValue_Distance);

        cmpWPOne.reload = new SPUI_Mercenary.Attribute();
        // Predicted reload time is AfterReload + ReloadTime × Reload. Example: 0.5 + 2 × 1.2 =
        // 2.9.
        cmpWPOne.reload.next = selected.mercenary.AfterReload + weaponOne.ReloadTime * selected.mercenary.Reload;
        cmpWPOne.reload.now = selected.mercenary.reloadTime;
        cmpWPOne.reload.max = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.WeaponStatusMaxValue_Reload);

        cmpWPOne.expend = new SPUI_Mercenary.Attribute();
        cmpWPOne.expend.next = weaponOne.AmmoCost;
        cmpWPOne.expend.now = selected.mercenary.weapon.AmmoCost;
        cmpWPOne.expend.max = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.Weapon_Cartridge_MagzieSize);

        cmpWPOne.clip = new SPUI_Mercenary.Attribute();
        cmpWPOne.clip.next = weaponOne.Cartridge;
        cmpWPOne.clip.now = selected.mercenary.weapon.Cartridge;
        cmpWPOne.clip.max = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.Weapon_Cartridge_MagzieSize);

        SPUI_Mercenary.CompareWeapon cmpWPTwo = new SPUI_Mercenary.CompareWeapon();
        cmpWPTwo.name = weaponTwo.Name;
        cmpWPTwo.icon = weaponTwo.Icon;
        cmpWPTwo.id = weaponTwo.ID;
        cmpWPTwo.dmg = new SPUI_Mercenary.Attribute();
        cmpWPTwo.dmg.next = weaponTwo.Attack;
        cmpWPTwo.dmg.now = selected.mercenary.weapon.Attack;
        cmpWPTwo.dmg.max = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.WeaponStatusMaxValue_Dmg);

        cmpWPTwo.sp = new SPUI_Mercenary.Attribute();
        cmpWPTwo.sp.next = weaponTwo.AttackSpeed;
        cmpWPTwo.sp.now = selected.mercenary.weapon.AttackSpeed;
        cmpWPTwo.sp.max = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.WeaponStatusMaxValue_Speed);

        cmpWPTwo.cirit = new SPUI_Mercenary.Attribute();
        cmpWPTwo.cirit.next = weaponTwo.Critical;
        cmpWPTwo.cirit.now = selected.mercenary.weapon.Critical;
        cmpWPTwo.cirit.max = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.WeaponStatusMaxValue_Critial);

        cmpWPTwo.distance = new SPUI_Mercenary.Attribute();
        cmpWPTwo.distance.next = weaponTwo.Range;
        cmpWPTwo.distance.now = selected.mercenary.weapon.Range;
        cmpWPTwo.distance.max = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.WeaponStatusMaxValue_Distance);

        cmpWPTwo.reload = new SPUI_Mercenary.Attribute();
        cmpWPTwo.reload.next = selected.mercenary.AfterReload + weaponTwo.ReloadTime * selected.mercenary.Reload;
        cmpWPTwo.reload.now = selected.mercenary.reloadTime;
        cmpWPTwo.reload.max = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.WeaponStatusMaxValue_Reload);

        cmpWPTwo.expend = new SPUI_Mercenary.Attribute();
        cmpWPTwo.expend.next = weaponTwo.AmmoCost;
        cmpWPTwo.expend.now = selected.mercenary.weapon.AmmoCost;
        cmpWPTwo.expend.max = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.Weapon_Cartridge_MagzieSize);

        cmpWPTwo.clip = new SPUI_Mercenary.Attribute();
        cmpWPTwo.clip.next = weaponTwo.Cartridge;
        cmpWPTwo.clip.now = selected.mercenary.weapon.Cartridge;
        cmpWPTwo.clip.max = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.Weapon_Cartridge_MagzieSize);

        weapons.Add(cmpWPOne);
        weapons.Add(cmpWPTwo);

        // The comparison list and the selected mercenary are handed to the reform window once it
        // has been added.
        Globals.MUIManager.AddUI<UI_ReformWeapon>(
            (UI_ReformWeapon guiPage) => { guiPage.WeaponInfos(weapons, selected); });
    }

    //重装成功
    public void ReformSucceed()
    {
        // A ReloadTime of 0 selects the melee reform sound; anything else selects the ranged
        // sound.
        if (selected.mercenary.weapon.ReloadTime == 0)
        {
            Globals.MSoundManager.PlaySound("SoundReformMeleeWeapon");
        }
        else
        {
            Globals.MSoundManager.PlaySound("SoundReformRangeWeapon");
        }
        RefreshWeaponUI();
        FreshAllMercenary();
    }

    //----------武器大师
    public void RefreshWeaponMasterUI()
    {
        //当前第几级
        int weaponType = (int)selected.mercenary.weapon.WeaponType;
        // Weapon master rows are indexed by weapon type and level; the next level's row is looked
        // up by level + 1.
        int currentLv = selected.mercenary.WeaponMasterLv;

        // Null when no row exists for the next level.
        WeaponMasterConfig.WeaponMasterObject nextConfig = _weaponMasterCfg.GetConfigElementByIndex(weaponType, currentLv + 1);

        //当前步骤
        SPUI_Mercenary.Attribute dmg = new SPUI_Mercenary.Attribute();
        SPUI_Mercenary.Attribute sp = new SPUI_Mercenary.Attribute();
        SPUI_Mercenary.Attribute crit = new SPUI_Mercenary.Attribute();
        dmg.now = selected.mercenary.WeaponAttackPercent;
        dmg.max = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.WeaponMasterParm1);

        sp.now = selected.mercenary.AttackSpeedPercent;
        sp.max = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.WeaponMasterParm2);

        crit.now = selected.mercenary.CritlcalValuePercent;
        crit.max = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.WeaponMasterParm3);

        // The top level is fixed at 10 here, whatever the config holds.
        bool maxLevel = currentLv >= 10 ? true : false;//判断是否满级
        //假如有下一个等级
        if (null != nextConfig)
        {
            dmg.next = selected.mercenary.NextWeaponAttackPercent;
            sp.next = selected.mercenary.NextAttackSpeedPercent;
            crit.next = selected.mercenary.NextCritlcalValuePercent;
        }


        //下一个等级图片

        SPUI_Mercenary.Attribute exper = new SPUI_Mercenary.Attribute();
        int count = 0;
        string icon = string.Empty;//训练大师物品Icon
        int itemId = 0;
        // Below level 10 this reads nextConfig.Item, so rows for levels 1 to 10 must exist for
        // each weapon type.
        if (!maxLevel)
        {
            itemId = nextConfig.Item;
            int nextExp = nextConfig.Exp;
            int currExp;
            // Experience is shown relative to the current level's threshold, with 0 as the base at
            // level 0. Example: level 3 at 300, level 4 at 500 and WeaponMasterExp 380 give
            // 80/200.
            if (currentLv == 0)
            {
                currExp = 0;

            }
            else
            {
                currExp = _weaponMasterCfg.GetConfigElementByIndex(weaponType, currentLv).Exp;
            }


            exper.now = selected.mercenary.WeaponMasterExp - currExp;
            exper.max = nextExp - currExp;

            // Stored for the One and All buttons, which spend this item.
            weaponMasterItem = itemId;
            count = PlayerData.Instance.GetItemNum(itemId);
            icon = Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(itemId).Icon;
        }
        spui.RefreshWeaponManster(exper, dmg, sp, crit, currentLv, itemId, icon, count, maxLevel);
    }

    private void WeaponMaterOne(GameObject sender)
    {
        // Spends one item; the server applies it and answers with the WeaponMaster event.
        int count = PlayerData.Instance.GetItemNum(weaponMasterItem);
        if (count <= 0)
        {
            Globals.MUIManager.CreatMessageLabel(1000327);
            return;
        }

        NetSender.Instance.OnWeaponMasterReq(selected.mercenary.ID, weaponMasterItem, 1);
    }

    /// <summary>
    /// Spends up to the number of items needed to reach the top level, after a confirm dialog.
    /// </summary>
    private void WeaponMaterAll(GameObject sender)
    {
        //获取顶级
        int maxLevel = _weaponMasterCfg.GetMaxWeaponMasterLv((int)selected.mercenary.weapon.WeaponType);
        //顶级所需经验
        int totoalExp = _weaponMasterCfg.GetConfigElementByIndex((int)selected.mercenary.weapon.WeaponType, maxLevel).Exp;
        //训练所需个数
        int maxItem = (int)((totoalExp - selected.mercenary.WeaponMasterExp) / Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.WeaponMasterParm4)) + 1;
        // Set before the count check, so it stays set even when the method returns early.
        _useAll = true;
        int count = PlayerData.Instance.GetItemNum(weaponMasterItem);
        if (count <= 0)
        {
            Globals.MUIManager.CreatMessageLabel(1000327);
            return;
        }

        // Capped by the number of items held. Example: 620 exp left and Parm4 100 give 6 + 1 = 7
        // needed; with 4 held, 4 are sent.
        count = Mathf.Min(count, maxItem);
        Globals.MUIManager.CreatMBSuerDo(go =>
        {
            int mercenaryId =selected.mercenary.ID;
            // The message mask is set to close by hand before the batch request is sent.
            Globals.MUIManager.GetUI<UI_Message>().CloseMaskByHand = true;
            NetSender.Instance.OnWeaponMasterReq(mercenaryId, weaponMasterItem, count);
        }, Language.Instance.GetWord(1000313), 0);

    }

    /// <summary>
    /// args[0] is compared with the updated WeaponMasterLv; a positive difference means at least
    /// one level was gained.
    /// </summary>
    private void WeaponMaster(object[] args)
    {
        // Redraws first so the highlight and bars use the updated level.
        RefreshWeaponMasterUI();

        if (selected.mercenary.WeaponMasterLv - (int)args[0] > 0)
        {
            Globals.MSoundManager.PlaySound("SoundLecelUp");
            if (_useAll)
            {
                Globals.MUIManager.GetUI<UI_Message>().CreatLightPoint(spui.LightOnePoint(selected.mercenary.WeaponMasterLv, SPUI_Mercenary.PointType.WeaponMaster));
            }
            else
            {
                // For a single-item level-up the mask is shown and set to close by hand before the
                // highlight.
                Globals.MUIManager.GetUI<UI_Message>().ShowMask(true);
                Globals.MUIManager.GetUI<UI_Message>().CloseMaskByHand = true;
                Globals.MUIManager.GetUI<UI_Message>().CreatLightPoint(spui.LightOnePoint(selected.mercenary.WeaponMasterLv, SPUI_Mercenary.PointType.WeaponMaster));
            }
        }
        else
        {
            // With no level gained, the mask is hidden.
            Globals.MUIManager.GetUI<UI_Message>().ShowMask(false);
        }

        FreshAllMercenary();
    }
    /// <summary>
    /// Shows the headshot level, the next value, the item cost, the duration and the elapsed time.
    /// It then starts the oil-cost countdown.
    /// </summary>
    private void RefreshHeadShotUI(object[] args = null)
    {
        int wpLevel = selected.mercenary.HeadShotLv;
        int currenty = selected.mercenary.HeadShotValue;
        int next = selected.mercenary.NextHeadShotValue;
        int costItemid = 0;
        int costItemCount = 0;
        int needTime = 0;
        int itemCount = 0;
        string itemIcon = string.Empty;
        // Below MaxHeadShotLevel, the next level's row supplies the item, amount and time; at the
        // top level they stay 0 and the icon stays empty.
        if (wpLevel < PlayerData.Instance.DataReadOnly.MaxHeadShotLevel)
        {
            var config = Globals.MDataTableManager.GetConfig<HeadShotTrainingConfig>().GetConfigElementByID(wpLevel + 1);
            costItemid = config.ItemID;
            costItemCount = config.Amount;
            needTime = config.Time;
            itemCount = PlayerData.Instance.GetItemNum(costItemid);
            itemIcon = Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(costItemid).Icon;

        }

        SPUI_Mercenary.Attribute attribute = new SPUI_Mercenary.Attribute();
        attribute.now = currenty;
        attribute.next = next;
        attribute.max = Globals.MDataTableManager.GetFuncPara(FunctionPara.FunctionParamerter.Weapon_Cartridge_MagzieSize);

        // −1 tells the view training has not started (StartHeadShotTrain ≤ 0).
        int passTime = -1;
        if(selected.mercenary.StartHeadShotTrain > 0)
        {
            passTime = Globals.MTimeManager.PassTime(selected.mercenary.StartHeadShotTrain);
        }

        // The config time multiplied by 3600 is stored for the countdown and for the
        // instant-complete button.
        headShotNeedTime = needTime * 3600;

        spui.RefreshHeadShot(wpLevel, attribute, needTime * 3600, passTime, itemCount, costItemCount, itemIcon);
        // A new countdown coroutine is started on every redraw.
        StartCoroutine(RefreshHeadShotOilCost());
    }

    IEnumerator RefreshHeadShotOilCost()
    {
        // Recomputes the remaining time each fixed update and shows its oil cost, stopping when it
        // reaches 0.
        int needTime = headShotNeedTime - Globals.MTimeManager.PassTime(selected.mercenary.StartHeadShotTrain);
        while(needTime > 0)
        {
            spui.RefreshHeadShotOil(HelpUtil.CD2Oil(needTime, c1, c2));
            yield return new WaitForFixedUpdate();
            needTime = headShotNeedTime - Globals.MTimeManager.PassTime(selected.mercenary.StartHeadShotTrain);
        }
    }

    private void UpgreadHeadShot(GameObject sender)
    {
        // The next level's row is looked up before the top-level check, so it must resolve even at
        // the maximum.
        var weaponTrainConfig = Globals.MDataTableManager.GetConfig<HeadShotTrainingConfig>().GetConfigElementByID(selected.mercenary.HeadShotLv + 1);
        int itemCount = weaponTrainConfig.Amount;
        int hasItemCount = PlayerData.Instance.GetItemNum(weaponTrainConfig.ItemID);
        // Checks are made in order: top level reached (1000322), then too few items (1000323);
        // only then is the request sent.
        if (selected.mercenary.HeadShotLv >= PlayerData.Instance.DataReadOnly.MaxHeadShotLevel)
        {
            Globals.MUIManager.CreatMessageLabel(1000322);
        }
        else if (hasItemCount < itemCount)
        {
            Globals.MUIManager.CreatMessageLabel(1000323);
        }
        else
        {
            NetSender.Instance.OnHeadShotTrainReq(selected.mercenary.ID);
        }
    }

    private void UpgreadHeadShotNow(GameObject sender)
    {
        // Remaining time converted with the same CD2Oil formula the countdown shows.
        var needTime = headShotNeedTime - Globals.MTimeManager.PassTime(selected.mercenary.StartHeadShotTrain);
        int needOil = HelpUtil.CD2Oil(needTime, c1, c2);
        int hasOil = PlayerData.Instance.BasicData.Oil;
        // Not enough oil shows word 1000041 and sends nothing.
        if (needOil > hasOil)
        {
            Globals.MUIManager.CreatMessageLabel(Language.Instance.GetWord(1000041));
            return;
        }
        // On confirm, asks the server to finish now; the cost text is word 1000324 filled with the
        // oil amount.
        Globals.MUIManager.CreatMBSuerDo(go =>
            {
                NetSender.Instance.OnCompleteHeadShotTrainReq(selected.mercenary.ID, true);
            }, string.Format(Language.Instance.GetWord(1000324), needOil), 0);
    }

    private void CompeleteHeadShot(object[] args)
    {
        // Redraws before the highlight so it targets the new HeadShotLv; the main UI's resource
        // display is updated as well.
        Globals.MSoundManager.PlaySound("SoundLecelUp");
        RefreshHeadShotUI();
        Globals.MUIManager.GetUI<UI_Message>().CreatLightPoint(spui.LightOnePoint(selected.mercenary.HeadShotLv, SPUI_Mercenary.PointType.HeadShot));
        Globals.MUIManager.GetUI<UI_Main>().UpdateResInfo();
        FreshAllMercenary();
    }

    //线索
    public void RefresCuleUI()
    {
        // Three clue texts from the overview, plus the count already activated; TryGetValue leaves
        // 0 when the ID has none.
        List<string> clues = new List<string>();
        clues.Add(selected.clue1);
        clues.Add(selected.clue2);
        clues.Add(selected.clue3);
        int activedClueCount = 0;

        PlayerData.Instance.MercenaryClues.TryGetValue(selected.ID, out activedClueCount);

        // The trace title is word 1002302 filled with the zone name from the mercenary's Trace ID.
        int zoneId = Globals.MDataTableManager.GetConfig<MercenaryConfig>().GetConfigElementByID(selected.ID).Trace;
        string zoneName = Globals.MDataTableManager.GetConfig<ZoneConfig>().GetConfigElementByID(zoneId).Name; ;
        string traceTitle = string.Format(Language.Instance.GetWord(1002302), zoneName);
        spui.RefreshCule(PlayerData.Instance.GetItemNum(selected.ClueItemID), activedClueCount, clues, traceTitle);
    }

    private void ActiveClue(GameObject sender)
    {
        // Only the first three clue buttons are checked; any of them sends the same request for
        // the selected mercenary.
        for (int i = 0; i < 3; i++)
        {
            if (sender == spui.BT_Clues[i])
            {
                NetSender.Instance.OnActiveClueReq(selected.ID);
                return;
            }
        }
    }

    private void ShowClue(object[] args)
    {
        // The server has spent a clue, so the local bag is reduced by one and the entry removed
        // when it reaches 0.
        if (PlayerData.Instance.ItemDic.ContainsKey(selected.ClueItemID))
        {
            Globals.MSoundManager.PlaySound("SoundUseCharacterClues");
            PlayerData.Instance.ItemDic[selected.ClueItemID].Count--;
            if (PlayerData.Instance.ItemDic[selected.ClueItemID].Count <= 0)
            {
                PlayerData.Instance.ItemDic.Remove(selected.ClueItemID);
            }
        }


        // args[0] chooses the clue animation, and the view gets the updated bag count.
        spui.PlayOneAnimtion((int)args[0], PlayerData.Instance.GetItemNum(selected.ClueItemID));
    }

    /// <summary>
    /// Waits one second before rebuilding the clue panel.
    /// </summary>
    IEnumerator RefreshClue()
    {
        yield return new WaitForSeconds(1f);
        RefresCuleUI();
    }

    private void GetMercenary(GameObject sender)
    {
        // Sends the same request as a clue button for the selected mercenary.
        NetSender.Instance.OnActiveClueReq(selected.ID);
    }

    public void ShowNewMercenary(int logicId)
    {
        Globals.MSoundManager.PlaySound("SoundWelcome");
        // The new mercenary must already be in MercenaryDic under logicId.
        var merData = PlayerData.Instance.MercenaryDic[logicId];
        var greeting = spui.NewMercenary(merData.ResName, merData.weapon.ResName);
        //第一次来电问候 点击切换到主界面
        UIEventListener.Get(greeting).onClick += delegate (GameObject go)
           {
               currentUI = EUIStatus.Main;
               ChooseOneMer(merData.ID);
           };
    }
    //--------------------救助流民---------------
    public void RefreshRescueUI()
    {
        // The view gets the body and weapon art, plus a flag that is true when DeadPos equals 1.
        spui.RescuePanel(selected.mercenary.ResName, selected.mercenary.weapon.ResName,
            selected.mercenary.mercenaryEffect.DeadPos == 1 ? true : false);
        int firstAidKit = PlayerData.Instance.GetItemNum(PlayerData.Instance.DataReadOnly.FirstAidKit);
        string firstAidKitIcon = Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(PlayerData.Instance.DataReadOnly.FirstAidKit).Icon;
        // Time left is the Mercenary_Dead_Time_Continue parameter × 60 minus the time passed since
        // DeadTime. Example: 30 × 60 − 600 = 1200.
        int restTime = Globals.MDataTableManager.GetFuncParaInt(FunctionPara.FunctionParamerter.Mercenary_Dead_Time_Continue) * 60 - Globals.MTimeManager.PassTime(selected.mercenary.DeadTime);

        spui.RefreshRescie(firstAidKit, firstAidKitIcon, restTime);
    }

    private void ResueMercenary(GameObject go)
    {
        // A first-aid kit is required (1000332); the server does the rescue.
        if(PlayerData.Instance.GetItemNum(PlayerData.Instance.DataReadOnly.FirstAidKit) <= 0)
        {
            Globals.MUIManager.CreatMessageLabel(1000332);
            return;
        }
        NetSender.Instance.OnRescueMercenaryReq(selected.mercenary.ID);
    }

    private void ResueSucceed(object[] args)
    {
        // Rescue music is stopped and the heads redrawn. One kit is then removed locally so the
        // view shows the new count.
        Globals.MSoundManager.StopBGM2();
        Globals.MSoundManager.PlaySound("RescueDyingRole");
        RefreshAll();
        PlayerData.Instance.UseItem(PlayerData.Instance.DataReadOnly.FirstAidKit, 1);
        spui.RescueOK(PlayerData.Instance.GetItemNum(PlayerData.Instance.DataReadOnly.FirstAidKit));
        // Reselection is delayed to let the rescue result play.
        StartCoroutine( IResueSucceed() );

    }

    private IEnumerator IResueSucceed()
    {
        yield return new WaitForSeconds(3f);
        // Reselects only if the rescue button is still active, so a player who has moved on is not
        // pulled back.
        if (spui.BT_RC_Rescue.activeInHierarchy)
        {
            ChooseOneMer(selected.mercenary.ID);
        }
    }


    private void ClickClose(GameObject go)
    {
        // Closes the detail window and hides the light and tips before the subscriptions are
        // released.
        Globals.MSoundManager.StopBGM2();
        Globals.MUIManager.DeleteUI<UI_CollectionDetail>();
        if (Globals.MUIManager.GetUI<UI_Message>().lightPfb != null)
        {
            Globals.MUIManager.GetUI<UI_Message>().lightPfb.SetActive(false);
        }
        Globals.MUIManager.HideTips();
        // All ten subscriptions from InitializeUI are released here; sub_freshcollection is
        // released by its own handler.
        subStrengthWeapon.Unsubscribe();
        subHeadShotCompelete.Unsubscribe();
        subUpgradBodyLv.Unsubscribe();
        subWeaponMaster.Unsubscribe();
        subStartHeadShot.Unsubscribe();
        subActiveMercenaryClue.Unsubscribe();
        subRescueMercenary.Unsubscribe();
        subAddMercenary.Unsubscribe();
        subDeleteMercenary.Unsubscribe();
        subFreshMercenaryState.Unsubscribe();
        // Screens opened through JumpTo go back to the backpack; otherwise control returns to the
        // main screen.
        if (FromBackpack)
        {
            Close();
            Globals.MUIManager.GetUI<UI_Backpack>().Hide(false);
        }
        else
        {
            RetrunMain(null);
        }
    }
    private void RefreshEmotionUI()
    {

        // The emotion row is looked up before the check for an emotion being present.
        int emo = selected.mercenary.CurrentEmotion;
        var emotion = Globals.MDataTableManager.GetConfig<EmotionConfig>().GetConfigElementByID(emo);
        int rest = selected.mercenary.CurrentEmotionContinueTime - Globals.MTimeManager.PassTime(selected.mercenary.CurrentEmotionStartTime);
        // Current emotion details are shown only while an emotion is set and its time has not run
        // out; otherwise the view clears them.
        if (emo > 0 && rest > 0)
        {
            spui.SetEmotion(emotion.Icon, emotion.Name, emotion.Function, rest);
        }
        else
        {
            spui.SetEmotionEmpty();
        }
        // 当前激活的情绪
        spui.SetEmotion(selected.mercenary.ActivedEmontion);
        foreach (var item in EmoObjs.Values)
        {
            SPUI_Mercenary.EmotionIcon ic = new SPUI_Mercenary.EmotionIcon();
            if (selected.mercenary.ActivedEmontion.Contains(ic.id))
            {
                ic.IsActived = true;
            }
            else
            {
                ic.IsActived = false;
            }
            // For the row matching CurrentEmotion, its name, icon and EmotionBuff description go
            // to the view.
            if(selected.mercenary.CurrentEmotion == item.ID)
            {
                var emoInfo = EmoObjs[item.ID];
                spui.CurrentEmotionInfo(emoInfo.Name, emoInfo.Icon, EmotionBuff.EmotionDesc(emoInfo.Function));
            }
        }

    }
    private void SetAllEmotion()
    {
        // One icon per emotion row, with EmotionBuff's text for its Function; this runs once at
        // InitializeUI.
        List<SPUI_Mercenary.EmotionIcon> emoICs = new List<SPUI_Mercenary.EmotionIcon>();
        foreach (var item in EmoObjs.Values)
        {
            SPUI_Mercenary.EmotionIcon ic = new SPUI_Mercenary.EmotionIcon();
            ic.id = item.ID;
            ic.icon = item.Icon;
            ic.name = item.Name;
            ic.Info = EmotionBuff.EmotionDesc(item.Function);
            emoICs.Add(ic);
        }
        spui.SetEmotionIcon(emoICs);
    }

    private void DeleteMercenary(object[] args)
    {
        // Rebuilds the heads from PlayerData and selects the first one, since the deleted
        // mercenary may have been selected.
        RefreshAll();
        ChooseOneMer(-1);
    }

    private void AddMercenary(object[] args)
    {
        // args[0] is the new mercenary's ID; the heads are rebuilt before the greeting reads it
        // from MercenaryDic.
        RefreshAll();
        ShowNewMercenary((int)args[0]);
    }
}
