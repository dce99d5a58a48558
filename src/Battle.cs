/*
 * Runs one battle scene. InitBattle pulls the stage, fight type and monster manager from
 * BattleManager, spawns the mercenaries of PlayerData.BattleTeam, and starts coroutines that spawn
 * monster waves on a timer, watch for a loss and expire emotion buffs. A battle ends through
 * ChekWin, CheckGameOver or the escape button, all leading to GameOver and then StartGameOver,
 * which writes results back, reports them over NetSender and waits for the Battle.Account event
 * before AccountBattle builds the result screen. While paused, Update turns taps on slot markers
 * into ClickPosition, which edits BattleTeam and mercenarys together, and SetColor dims and
 * restores the scene. AddResouse is a separate preload step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using DG.Tweening;

/// <summary>
/// 战斗系统
/// </summary>
public class Battle : MonoBehaviour
{
    /// <summary>
    /// Replaced in InitBattle by BattleManager's fight type, so the initial value applies only
    /// before InitBattle runs.
    /// </summary>
    [HideInInspector]
    public EFightType FightType = EFightType.RESOURCE_POINT;

    /// <summary>
    /// Formation slot (0 to 4) to its spawned Hero. Values can be null after formation edits, so
    /// every loop over it checks for null.
    /// </summary>
    public Dictionary<int, Hero> mercenarys = new Dictionary<int, Hero>();
    /// <summary>
    /// Slot index to the marker object built by CreateFromationPos; its children Collider,
    /// ColliderBody, can, cannot and noMercenary are toggled by the formation code.
    /// </summary>
    private Dictionary<int, GameObject> posList = new Dictionary<int, GameObject>();
    /// <summary>
    /// Keyed by mercenary ID, not by slot. Start exp is recorded at spawn, AddExp accumulates
    /// addExp, StartGameOver fills finallHp, and AccountBattle applies the results.
    /// </summary>
    private Dictionary<int, FightedHero> fightedDic = new Dictionary<int, FightedHero>();
    /// <summary>
    /// Copy of BattleTeam taken each time formation editing opens.
    /// </summary>
    private Dictionary<int, int> BattleTeamlOld = new Dictionary<int, int>();
    /// <summary>
    /// Holds the dictionary PlayerData.Instance.BattleTeam referred to when this component was
    /// created, so slot edits made through this field change that player data.
    /// </summary>
    private Dictionary<int, int> BattleTeam = PlayerData.Instance.BattleTeam;
    /// <summary>
    /// Whether each slot may hold a mercenary during formation editing; recomputed by GetPosState,
    /// all open by default.
    /// </summary>
    public bool[] formationPosState = new bool[5] { true, true, true, true, true };
    /// <summary>
    /// Original material colors, cached the first time the whole scene is tinted so
    /// SetColor(Color.white) can restore them.
    /// </summary>
    private Dictionary<Renderer, Color> secensColor = new Dictionary<Renderer, Color>();
    /// <summary>
    /// Set together with BattleManager.isPause. The spawn coroutine stalls while it is true, and
    /// Update handles taps only while it is true.
    /// </summary>
    private bool battlePause;
    

    private NormalStageData stageData;
    /// <summary>
    /// Passed to every CreatOneZombie call.
    /// </summary>
    private float FCfactor;


    private MonsterManager zombieManager;
    private UI_Fight uiFight;

    private bool gameOver;
    /// <summary>
    /// -1 for escape, 0 for loss, 1 for win; passed on to AccountGamble.
    /// </summary>
    private short reslutINT;

    /// <summary>
    /// Created at the end of StartGameOver and dropped at the start of AccountBattle, so the
    /// account handler runs once.
    /// </summary>
    private ISubscriber sub;

    public delegate void BronZombie(int index);
    /// <summary>
    /// Raised after each monster spawn with the running spawn count.
    /// </summary>
    public event BronZombie OnZombieBron;

    /// <summary>
    /// True only for a win (result code 1).
    /// </summary>
    private bool Result;
    /// <summary>
    /// Counts GlennShow events from every hero; each newly spawned hero is handed the current
    /// count.
    /// </summary>
    private int GlennShowTimes;

    /// <summary>
    /// Handle of the CheckGameOver coroutine, kept so ChekWin can stop the loss check once the
    /// player has won.
    /// </summary>
    private Coroutine routine;

    /// <summary>
    /// 初始化战场
    /// </summary>
    public void InitBattle()
    {
        // The battle state becomes FIGHTING here; StartGameOver moves it to ACCOUNT after the end
        // delay.
        BattleManager.Instance.BattleState = EBattleState.FIGHTING;

        Globals.MNetManager.ShowUILoading();

        // Must come before the unlimited-mode kill count below, because uiFight is assigned here.
        RegisterUI();

        FightType = BattleManager.Instance.FightType;
        FCfactor = BattleManager.Instance.FCfactor;
        stageData = BattleManager.Instance.MStageData;
        zombieManager = BattleManager.Instance.MMonsterManager;

        // The monster manager is configured before BornMonster. CreateMonster runs synchronously
        // up to its first yield, so with a zero wave and monster delay the first monster is
        // created inside this call.
        zombieManager.monsterState = stageData.monsterState;
        zombieManager.GlennDrops = stageData.GlennSkillDrop;
        zombieManager.fightType = FightType;
        zombieManager.buffManager = gameObject.AddComponent<EmotionBuff>();

        BornMonster();
        // Its return value, whether any mercenary spawned, is not used here.
        Formation();

        // Markers are built hidden and are shown only when formation editing opens.
        CreateFromationPos();
        // The loss watcher is stored in routine so ChekWin can stop it after a win.
        routine = StartCoroutine(CheckGameOver());
        // Runs for the lifetime of this component; nothing here stops it.
        StartCoroutine(BuffCollction());

        if (FightType == EFightType.UNLIMITED_MODE)
        {
            uiFight.SetKillNum(PlayerData.Instance.UnlimitedModeData.currentKilling);
        }

        Globals.MSoundManager.SetMonsterVal(1f);
        // Static counter reset for this battle; AccountBattle reports its final value.
        EmotionBuff.emoCount = 0;
        EventManager.Notify(EventNames.Guidance.EnterBattle, new object[0]);
        Globals.UIState = Globals.EUIState.Fight;
    }

    public void AddResouse()
    {
        // Config tables are fetched once and reused for every lookup below.
        MonsterConfig tempMC = Globals.MDataTableManager.GetConfig<MonsterConfig>();
        MonsterEffectConfig tempEC = Globals.MDataTableManager.GetConfig<MonsterEffectConfig>();
        WeaponEffectConfig tempWCFG = Globals.MDataTableManager.GetConfig<WeaponEffectConfig>();
        MercenaryEffectConfig tempMRF = Globals.MDataTableManager.GetConfig<MercenaryEffectConfig>();

        // Queues each monster's prefab and its two hit effects for every monster of every wave. A
        // monster ID missing from MonsterConfig is logged and skipped.
        foreach (NormalStageData.MonsterWave monsterWave in BattleManager.Instance.MStageData.allMonster.monsterWaves)
        {
            foreach (NormalStageData.MonsterItem monsterItem in monsterWave.monsters)
            {
                MonsterConfig.MonsterObject tempMonster = tempMC.GetConfigElementByID(monsterItem.monterID);
                if (tempMonster != null)
                {
                    int tempInt = tempMC.GetConfigElementByID(monsterItem.monterID).MonsterRes;
                    Globals.MResourceManager.AddFightPerLoad("ZombiePrefab/" + tempEC.GetConfigElementByID(tempInt).ResName);
                    Globals.MResourceManager.AddFightPerLoad("Effects/" + tempEC.GetConfigElementByID(tempInt).AttackTargetEffect);
                    Globals.MResourceManager.AddFightPerLoad("Effects/" + tempEC.GetConfigElementByID(tempInt).HeavyAttackTargetEffect);
                }
                else
                {
                    Debug.LogError("did not found monster " + monsterItem.monterID);
                }
            }
        }


        // For each occupied slot 0 to 4, queues the equipped weapon's five effects and the
        // mercenary's extra skill effects.
        for (int i = 0; i < 5; i++)
        {
            int tempID = 0;
            if (PlayerData.Instance.BattleTeam.TryGetValue(i, out tempID))
            {
                WeaponEffectConfig.WeaponEffectObject tempWCM = tempWCFG.GetConfigElementByID(PlayerData.Instance.MercenaryDic[tempID].weapon.ID);
                // UniqueSkillEffectExtra is split on '|', and its parts are queued as full paths
                // without the "Effects/" prefix. Empty parts are skipped, so "a|b|" queues only
                // "a" and "b".
                string[] ss = tempMRF.GetConfigElementByID(Globals.MDataTableManager.GetConfig<MercenaryConfig>().GetConfigElementByID(tempID).MercenaryRes).UniqueSkillEffectExtra.Split('|');
                Globals.MResourceManager.AddFightPerLoad("Effects/" + tempWCM.FireEffect);
                Globals.MResourceManager.AddFightPerLoad("Effects/" + tempWCM.TraceEffect);
                Globals.MResourceManager.AddFightPerLoad("Effects/" + tempWCM.NormalAttackEffect);
                Globals.MResourceManager.AddFightPerLoad("Effects/" + tempWCM.HeadShotEffect);
                Globals.MResourceManager.AddFightPerLoad("Effects/" + tempWCM.CriticalEffect);
                foreach (string s in ss)
                {
                    if (!string.IsNullOrEmpty(s))
                    {
                        Globals.MResourceManager.AddFightPerLoad(s);
                    }
                }
            }
        }

        Globals.MResourceManager.AddFightPerLoad(FightEffects.PlaneEffectBomb);
        Globals.MResourceManager.AddFightPerLoad(FightEffects.PlaneEffectExpilotion);

        // Loads everything queued above in one step, so all AddFightPerLoad calls must come first.
        Globals.MResourceManager.LoadPerFightRes();
        #region 每场战斗必用声音
        // Entries are written before CreatSoundPool, which is called after them.
        Globals.MSoundManager.soundfight["FT_ChongFeng"] = 5;
        Globals.MSoundManager.soundfight["FT_BaoZha"] = 3;
        Globals.MSoundManager.soundfight["FT_ShouQiang"] = 2;
        Globals.MSoundManager.soundfight["behit"] = 4;
        Globals.MSoundManager.CreatSoundPool();
        #endregion
    }
    #region =================UI  Call  Back  Function================================
    public void RegisterUI()
    {
        uiFight = Globals.MUIManager.GetUI<UI_Fight>();

        uiFight.ChooseFormation(PlayerData.Instance.SelectedTeam);
        if (uiFight != null)
        {
            // Opening formation editing pauses the fight, recomputes locked slots, shows the
            // markers and snapshots the current team.
            uiFight.EClicksetformation += () =>
            {
                PauseBattle(true);

                GetPosState();
                ShowFromationPos(true);

                BattleTeamlOld.Clear();
                foreach (int key in BattleTeam.Keys)
                {
                    BattleTeamlOld[key] = BattleTeam[key];
                }
            };
            // Unpauses before applying, so the new formation's effects are set up with the battle
            // running again.
            uiFight.EClicksetformationok += () =>
            {
                PauseBattle(false);
                BTSetFormationOKClick();
            };
            // Escape ends the battle with result -1 after a 0.5 second delay. The unpause that
            // follows lets that scaled-time delay run.
            uiFight.EClickEscape += () =>
            {
                GameOver(false, true);
                PauseBattle(false);
            };
            uiFight.ClickPause += (bool pause) => PauseBattle(pause);

            uiFight.EChooseFormation += BTSelectFormation;
            // The toggle tracks whether the mercenary panel is open and stops camera movement
            // while it is. It also clears clickEmpty so ShowMercenaryPanel works again.
            uiFight.MercenaryPanelCallback(new EventDelegate.Callback(() =>
            {
                MercenarPanelShow = !MercenarPanelShow;
                CameraMove._instance.canMove = !MercenarPanelShow;

                if (clickEmpty)
                {
                    clickEmpty = false;
                }
            }));
        }
    }
    #endregion

    private void PauseBattle(bool pause)
    {
        // The global flag, the local flag and each hero's pause flag are set at once; only
        // Time.timeScale waits a frame.
        BattleManager.Instance.isPause = pause;
        battlePause = pause;
        StartCoroutine(pauseBattle(pause));

        foreach (Hero virtualHero in mercenarys.Values)
        {
            virtualHero.pause = pause;
        }
    }

    IEnumerator pauseBattle(bool pause)
    {
        // Waits one frame before changing the time scale.
        yield return 0;
        if (pause)
        {
            Time.timeScale = 0f;
        }
        else
        {
            // Resuming uses the game speed factor, so a GameSpeed of 1.5 gives a time scale of
            // 1.5.
            Time.timeScale = 1 * GameDefine.GameSpeed;
        }
    }

    /// <summary>
    /// 结算本场战斗成绩
    /// </summary>
    /// <param name="win"></param>
    private void GameOver(bool win, bool escape = false)
    {
        // Setting gameOver first stops ChekWin and CheckGameOver from ending the battle again and
        // blocks further signal plane checks.
        gameOver = true;
        BattleManager.Instance.isOver = gameOver;

        // Result codes and delays: escape is -1 after 0.5 s, win is 1 after 3 s, loss is 0 after 1
        // s.
        if (escape)
        {
            StartCoroutine(StartGameOver(-1, 0.5f));
        }
        else if (win)
        {
            StartCoroutine(StartGameOver(1, 3f));
        }
        else
        {
            StartCoroutine(StartGameOver(0, 1f));
        }

        // Monsters are cleared at once, before the delayed result handling runs.
        zombieManager.ClearZombieDic();
    }

    IEnumerator StartGameOver(short rlt, float time)
    {
        // Escape is disabled before the delay, so the player cannot leave twice.
        uiFight.CanNotEcape();
        reslutINT = rlt;
        Result = rlt == 1;
        // On a loss or escape (code below 1), every hero object is hidden and destroyed before the
        // delay.
        if (rlt < 1)
        {
            foreach (Hero virtualHero in mercenarys.Values)
            {
                if (virtualHero != null)
                {
                    virtualHero.gameObject.SetActive(false);
                    UnityEngine.Object.Destroy(virtualHero.gameObject);
                }
            }
        }

        // WaitForSeconds counts scaled time, so the delay advances only while Time.timeScale is
        // above zero.
        yield return new WaitForSeconds(time);
        BattleManager.Instance.BattleState = EBattleState.ACCOUNT;

        #region 将死亡队员从编队中踢出
        // Slots are collected first and zeroed afterwards, because writing to a Dictionary while
        // enumerating it throws. Empty slots and mercenaries at 0 HP or below keep their key with
        // value 0.
        List<int> fallPos = new List<int>();
        foreach (KeyValuePair<int, int> data in PlayerData.Instance.BattleTeam)
        {
            if (data.Value <= 0 || PlayerData.Instance.MercenaryDic[data.Value].HP <= 0)
            {
                fallPos.Add(data.Key);
            }
        }

        foreach (int data in fallPos)
        {
            PlayerData.Instance.BattleTeam[data] = 0;
        }

        #endregion

        #region 记录历史最高记录
        // The resource point's personal record is written only when the new record beats the last
        // one.
        int lastRec = BattleManager.Instance.MAccountVa.LastRecord();
        int nowRec = BattleManager.Instance.MAccountVa.FinalRecord();
        if (nowRec > lastRec)
        {
            PlayerData.Instance.ResourcePointDic[BattleManager.Instance.ResPointID].PersonalRecord = nowRec;
        }
        #endregion


        #region 将雇佣兵血量更新
        // Copies each fought mercenary's current HP into fightedDic, skipping IDs no longer in
        // MercenaryDic.
        foreach (KeyValuePair<int, FightedHero> data in fightedDic)
        {
            if (PlayerData.Instance.MercenaryDic.ContainsKey(data.Key))
            {
                data.Value.finallHp = PlayerData.Instance.MercenaryDic[data.Key].HP;
            }
        }
        #endregion

        // Sends the result code with ammo used, per-mercenary results, Glenn skill shows,
        // helicopter calls and the new record.
        NetSender.Instance.OnBattleOver(BattleManager.Instance.ResPointID, (byte)FightType, rlt,
                                     BattleManager.Instance.AmmoCostAll, fightedDic, stageData,
                                     zombieManager.GlennSKillShow, BattleManager.Instance.MHelicopter.callCount, nowRec);

        BattleManager.Instance.MHelicopter.AccountGame();
        BattleManager.Instance.MSignalPlane.AccountPlane();

        // Accounting waits for the Battle.Account event; lastRec and nowRec are captured by the
        // handler.
        sub = EventManager.Subscribe(EventNames.Battle.Account);
        sub.Handler = (object[] args) =>
        {
            AccountBattle(lastRec, nowRec);
        };

    }

    void AccountBattle(int lastRec, int nowRec)
    {
        // Unsubscribes before any other work, so a repeated Account event does not run this twice.
        sub.Unsubscribe();
        CameraMove._instance.canMove = false;

        List<SPUI_Account.HeroDeiails> heros = new List<SPUI_Account.HeroDeiails>();
        #region 雇佣兵战斗结果
        // For each fought mercenary, applies final HP, records death time and death count at 0 HP
        // or below, counts the battle, and sets Exp to start plus gained, capped at MaxExp.
        foreach (KeyValuePair<int, FightedHero> fighter in fightedDic)
        {
            int mid = fighter.Key;
            MercenaryData temp = PlayerData.Instance.MercenaryDic[mid];
            SPUI_Account.HeroDeiails heroData = new SPUI_Account.HeroDeiails();

            heroData.icon = temp.ResName;
            temp.HP = fighter.Value.finallHp;
            if (temp.HP <= 0)
            {
                temp.DeadTime = Globals.MTimeManager.ServerLongTimeNow();
                temp.StatisitcsData.deadCount++;
            }
            temp.StatisitcsData.battleCount++;

            temp.Exp = fightedDic[mid].startExp + fightedDic[mid].addExp;
            heroData.level = temp.Lv;

            if (temp.Exp > Globals.MDataTableManager.GetConfig<LevelUpConfig>().MaxExp)
            {
                temp.Exp = Globals.MDataTableManager.GetConfig<LevelUpConfig>().MaxExp;
            }

            // Exp bar values: if the mercenary started at MaxExp, both are 1. Otherwise expBefore
            // is the fractional part of the start progress, and expNow is the new progress minus
            // the start's integer part. Start 3.4 and new 4.1 give 0.4 and 1.1.
            if (fightedDic[mid].startExp >= Globals.MDataTableManager.GetConfig<LevelUpConfig>().MaxExp)
            {
                heroData.expBefore = 1;
                heroData.expNow = 1;
            }
            else
            {
                float tempStart = Globals.MDataTableManager.GetConfig<LevelUpConfig>().GetProgressByExp(fightedDic[mid].startExp);
                heroData.expBefore = tempStart - (int)tempStart;
                heroData.expNow = Globals.MDataTableManager.GetConfig<LevelUpConfig>().GetProgressByExp(temp.Exp) - (int)tempStart;
            }

            // Reaching MaxExp pins the bar at full.
            if (temp.Exp >= Globals.MDataTableManager.GetConfig<LevelUpConfig>().MaxExp)
            {
                heroData.expNow = 1;
            }

            heroData.exp = fightedDic[mid].addExp;
            heroData.hp = fightedDic[mid].finallHp;

            heros.Add(heroData);
        }

        #endregion

        #region 掉落物品统计
        List<SPUI_Account.ItemDeiails> mitemlist = new List<SPUI_Account.ItemDeiails>();

        // The signal plane adds its drops into the monster manager's drop dictionary, which is
        // passed by ref.
        BattleManager.Instance.MSignalPlane.AccountDrops(ref zombieManager.allDropItem);

        ItemConfig.ItemObject temp2;
        SPUI_Account.ItemDeiails item;
        item = new SPUI_Account.ItemDeiails();
        // Item 4 is listed only when the bullet count changed during the battle. Starting at 100
        // and ending at 80 gives num 20 and isUp false.
        if (PlayerData.Instance.BasicData.Bullets != zombieManager.StartBullets)
        {
            temp2 = Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(4);
            item.icon = temp2.Icon;
            item.id = 4;
            item.rank = temp2.Rank;
            item.num = Mathf.Abs(PlayerData.Instance.BasicData.Bullets - zombieManager.StartBullets);
            item.isUp = PlayerData.Instance.BasicData.Bullets - zombieManager.StartBullets >= 0 ? true : false;
            mitemlist.Add(item);
        }

        // Every other drop is listed as a gain; key 4 is skipped because the bullet entry above
        // already covers it.
        foreach (KeyValuePair<int, int> data in zombieManager.allDropItem)
        {
            if (data.Key == 4)//不重复显示子弹
                continue;
            temp2 = Globals.MDataTableManager.GetConfig<ItemConfig>().GetConfigElementByID(data.Key);
            SPUI_Account.ItemDeiails temp;
            temp = new SPUI_Account.ItemDeiails();
            temp.icon = temp2.Icon;
            temp.num = data.Value;
            temp.id = data.Key;
            temp.rank = temp2.Rank;
            temp.isUp = true;
            mitemlist.Add(temp);
        }
        #endregion

        Globals.MUIManager.GetUI<UI_Fight>().UpdateResInfo();
        // Drop totals are added to the gamble manager before the account UI opens.
        SetDropItemNum(mitemlist);
        Globals.MUIManager.AddUI<UI_Account>((guiPage) =>
        {
            guiPage.SetInformation(heros, mitemlist, Result, lastRec, nowRec, FightType);
        });

        // Gamble accounting is skipped in unlimited mode and otherwise receives the -1, 0 or 1
        // result code.
        if (BattleManager.Instance.FightType != EFightType.UNLIMITED_MODE)
        {
            Globals.MGambleManager.AccountGamble(reslutINT);
        }

        // Newly met zombie types are reported only when there is at least one.
        if (zombieManager.NewZombie.Count > 0)
        {
            NetSender.Instance.OnUnlockZombieManual(zombieManager.NewZombie);
        }

        //统计是否解锁无聊至死的成就
        NetSender.Instance.OnAchievementUpdate(16, EmotionBuff.emoCount);
        //统计杀戮机器成就
        NetSender.Instance.OnAchievementUpdate(32, zombieManager.skillCount);
    }

    /// <summary>
    /// Adds the shown coin, food and ammo amounts to the gamble manager's drop totals, outside
    /// unlimited mode only. Ammo counts only a gain in bullets (isUp), not a loss.
    /// </summary>
    private void SetDropItemNum(List<SPUI_Account.ItemDeiails> showItems)
    {
        // Each shown item is looked up in the config, and the branches test the config entry's Id
        // rather than item.id.
        ItemConfig itemConfig = Globals.MDataTableManager.GetConfig<ItemConfig>();
        if (FightType != EFightType.UNLIMITED_MODE)
        {
            ItemConfig.ItemObject tempItem;
            foreach (var item in showItems)
            {
                tempItem = itemConfig.GetConfigElementByID(item.id);
                if (tempItem.Id == 1)//金币
                {
                    Globals.MGambleManager.DropMoneyNum += item.num;
                }
                else if (tempItem.Id == 3)//食物
                {
                    Globals.MGambleManager.DropFoodNum += item.num;
                }
                else if (tempItem.Id == 4 && item.isUp)//弹药
                {
                    Globals.MGambleManager.DropAmmoNum += item.num;
                }
            }
        }
    }

    #region ===============怪物创建相关=============

    void BornMonster()
    {
        // Started as a coroutine so wave timing runs across frames; it reaches ChekWin only after
        // the last monster is created.
        StartCoroutine(CreateMonster());
    }

    /// <summary>
    /// Number of monsters created so far this battle, reset by CreateMonster.
    /// </summary>
    public int zombieIndex { get; private set; }

    IEnumerator CreateMonster()
    {
        // Clears any monsters left over before the count restarts at zero.
        zombieManager.ClearZombieDic();

        zombieIndex = 0;
        float nextTime = 0;
        // timeCount measures time since the last spawn or wave start; passTime is the running
        // total used for the progress bar.
        float timeCount = 0;//两个雇佣兵出怪间隔
        float passTime = 0;//总时间

        int weaveIndex = 0;
        // Each wave first waits its preTime, then each monster waits its own timef, measured from
        // the previous spawn. weaveIndex counts waves from 1.
        foreach (NormalStageData.MonsterWave weave in stageData.allMonster.monsterWaves)
        {
            weaveIndex++;
            nextTime = weave.preTime;
            // The pre-wave wait is not scaled by RageSpeedMtp and does not move the progress bar.
            // A preTime of 0 skips it.
            while (nextTime > 0 && timeCount <= nextTime)
            {

                passTime += Time.deltaTime;
                timeCount += Time.deltaTime;

                while (battlePause)
                {
                    yield return 0;
                }
                yield return 0;
            }

            foreach (NormalStageData.MonsterItem monster in weave.monsters)
            {
                nextTime = monster.timef;
                // Monster delays advance faster with RageSpeedMtp; a timef of 2 with a multiplier
                // of 2 takes about 1 second at a time scale of 1.
                while (nextTime > 0 && timeCount <= nextTime)
                {

                    while (battlePause)
                    {
                        yield return 0;
                    }
                    timeCount += Time.deltaTime * BattleManager.Instance.MMonsterManager.RageSpeedMtp;
                    passTime += Time.deltaTime * BattleManager.Instance.MMonsterManager.RageSpeedMtp;
                    if (Globals.MUIManager.GetUI<UI_Fight>() != null)
                    {
                        Globals.MUIManager.GetUI<UI_Fight>().SetProgress(passTime / stageData.allTime);
                    }

                    yield return 0;
                }

                // The last argument is true only for monsters of the second wave onward.
                zombieManager.CreatOneZombie(monster, FCfactor, weaveIndex > 1);
                zombieIndex++;

                //信号弹检查召唤条件
                if (PlayerData.Instance.Guidance.BranchRecord[(byte)EGuidanceGroup.SIGNAL_PLANE] && !gameOver)
                {
                    BattleManager.Instance.MSignalPlane.CheckShow(zombieIndex);
                }

                if (OnZombieBron != null)
                {
                    OnZombieBron(zombieIndex);
                }
                // Reset so the next monster's delay counts from this spawn.
                nextTime = 0;
                timeCount = 0;
            }
            // Reset so the next wave's preTime counts from the end of this wave.
            nextTime = 0;
            timeCount = 0;
        }

        // Win checking starts only after every monster has been created, so an empty field between
        // waves is not a win.
        StartCoroutine(ChekWin());//检测玩家获胜
    }

    IEnumerator ChekWin()
    {
        // Polls every frame until the monster manager finds no monster left.
        while (zombieManager.FindFirstZombie() != null)//先等所有僵尸死亡
        {
            yield return 0;
        }

        // Stops the loss watcher so it cannot report a loss after the win.
        if (routine != null)
            StopCoroutine(routine);

        if (!gameOver)
        {
            GameOver(true, false);
        }
    }
    #endregion

    #region ===============雇佣兵创建==============

    /// <summary>
    /// 编队数据获取
    /// </summary>
    bool Formation()
    {
        // Spawns a hero for each slot 0 to 4 whose mercenary is ACTIVE. It returns true if at
        // least one was spawned, then refreshes the team-wide effects.
        bool bresult = false;

        for (int i = 0; i < 5; i++)
        {
            int intResult = 0;

            if (PlayerData.Instance.BattleTeam.TryGetValue(i, out intResult))
            {
                if (PlayerData.Instance.MercenaryDic[intResult].MercenaryStates == EMercenaryStates.ACTIVE)
                {
                    bresult = true;
                    mercenarys[i] = BronMercenary(PlayerData.Instance.MercenaryDic[intResult], NormalStageData.McyPos(i), i);
                }

            }
        }
        SetOscarEffect();
        HideBethEffect();
        return bresult;
    }

    private void SetOscarEffect()
    {
        // The first pass checks whether a hero with ID 1020 is on the field; the second tells
        // every other hero to show or hide the effect. The 1020 hero itself is not changed.
        bool oscarIn = false;
        foreach (Hero item in mercenarys.Values)
        {
            if (item != null && item.mercenaryData.ID == 1020)
            {
                oscarIn = true;
                break;
            }
        }

        foreach (Hero item in mercenarys.Values)
        {
            if (item != null && item.mercenaryData.ID != 1020)
            {
                item.ShowOscarEffect(oscarIn);
            }
        }
    }

    private void HideBethEffect()
    {
        // Returns early when the player does not own mercenary 1016, or when a 1016 hero is on the
        // field. Otherwise it removes that hero's buff, sound and effect from the team.
        if (!PlayerData.Instance.MercenaryDic.ContainsKey(1016))
        {
            return;
        }
        bool bonlyBeth = false;
        string strBeffectp = string.Empty;
        foreach (Hero item in mercenarys.Values)
        {
            if (item != null && item.mercenaryData.ID == 1016)
            {
                bonlyBeth = true;
                break;
            }
        }
        if (bonlyBeth)
        {
            return;
        }

        int intMercenaryRes = Globals.MDataTableManager.GetConfig<MercenaryConfig>().GetConfigElementByID(1016).MercenaryRes;
        // Here the same UniqueSkillEffectExtra field is split on ',' and only its first part names
        // the effect to remove.
        strBeffectp = Globals.MDataTableManager.GetConfig<MercenaryEffectConfig>().
            GetConfigElementByID(intMercenaryRes).UniqueSkillEffectExtra.Split(',')[0];


        zombieManager.buffManager.RemoveBethBuff();
        Globals.MSoundManager.StopSound("SoundSinging");
        foreach (Hero item in mercenarys.Values)
        {
            if (item != null && item.mercenaryData.ID != 1016)
            {
                item.RemoveBuffEffect(strBeffectp);
            }
        }
    }
    /// <summary>
    /// 雇佣兵创建
    /// </summary>
    /// <param name="mercenaryData"></param>
    /// <param name="pos"></param>
    Hero BronMercenary(MercenaryData data, Vector3 pos, int formationIndex)
    {

        // The object is named after the mercenary ID; GetFromOldFormation and the hero list depend
        // on that name.
        GameObject mercenary = Globals.MResourceManager.CreatGameObjectAtWord("MercenaryPrefab/" + data.ResName, pos, Vector3.zero);
        mercenary.name = data.ID.ToString();
        Hero mController = mercenary.AddComponent<Hero>();

        mController.GlennSKillNum = stageData.GlennSkill;
        mController._glennSKillNum = GlennShowTimes;
        mController.pos = formationIndex;

        // Spawning the same ID again replaces its entry, so startExp is re-read from data.Exp and
        // addExp restarts at 0.
        fightedDic[data.ID] = new FightedHero(data.ID, data.Exp);
        fightedDic[data.ID].StartEmitonActivedCount = data.ActivedEmontion.Count;
        //雇佣兵死亡回调
        mController.GlennShow += () => { GlennShowTimes++; };
        // On death, a hero that is the monster manager's oscar leaves mercenarys and the oscar
        // bonus is cleared. Every dying hero is marked DYING and the 1016 effect is re-evaluated.
        mController.heroDead += () =>
        {
            if (mController == zombieManager.oscar)
            {
                mercenarys.Remove(mController.pos);
                zombieManager.oscarsLove = 0;
                zombieManager.oscar = null;
                SetOscarEffect();
            }
            mController.mercenaryData.MercenaryStates = EMercenaryStates.DYING;
            HideBethEffect();
        };

        // The hero's fire, skill and target search go straight to the monster manager.
        mController.heroFire += zombieManager.HeroFire;
        mController.heroSkill += zombieManager.HeroSkill;
        mController.findMonster += zombieManager.FindMonster;

        mController.InitData(data.ID);
        // Heroes spawned during formation editing start paused to match the battle.
        mController.pause = battlePause;

        // For mercenary 1011, one of two arrow children is enabled depending on whether exactly
        // two weapons are in use.
        if (data.ID == 1011)
        {
            if (data.UsedWeapon.Count == 2)
            {
                mercenary.transform.FindChild("Z_Arrow_03/Arrow").gameObject.SetActive(true);
            }
            else
            {
                mercenary.transform.FindChild("Z_Arrow_01_02/Arrow").gameObject.SetActive(true);
            }
        }

        if (data.ID == 1020)//Oscar
        {
            zombieManager.oscar = mController;
            // SkillParm is parsed with the invariant culture, so "0.5" reads the same whatever the
            // device locale is.
            zombieManager.oscarsLove = float.Parse(mController.heroFightData.SkillParm, System.Globalization.CultureInfo.InvariantCulture);//Oscar产生友情值
        }
        return mController;
    }

    public void AddExp(int exp)
    {
        // Adds exp to every mercenary currently in BattleTeam that has a fightedDic entry; zero
        // slots and never-spawned IDs are skipped.
        foreach (int id in BattleTeam.Values)
        {
            if (fightedDic.ContainsKey(id))
            {
                fightedDic[id].addExp += exp;
            }
        }
    }

    IEnumerator CheckGameOver()
    {

        // Polls IsFall every frame; a loss is declared only if the battle has not already ended.
        while (!zombieManager.IsFall())
        {
            yield return 0;
        }
        if (!gameOver)
        {
            GameOver(false, false);
        }
    }

    #endregion

    /// <summary>
    /// 以下为点击感叹号 开始布阵
    /// </summary>
    #region =============================点击布阵

    /// <summary>
    /// 获取玩家编队解锁位置信息
    /// </summary>
    private void GetPosState()
    {
        // A value of 5 returns at once and leaves the previous slot states unchanged. Otherwise
        // all slots are reopened and then locked by threshold: above 0 locks 0 and 1, above 2
        // locks 2, above 3 locks 3 and 4. A value of 3 locks slots 0 to 2.
        int posState = zombieManager.GetPosState();
        if (posState == 5)
        {
            return;
        }
        for (int i = 0; i < 5; i++)
        {
            formationPosState[i] = true;
        }
        if (posState > 0)
        {
            formationPosState[0] = false;
            formationPosState[1] = false;
        }
        if (posState > 2)
        {
            formationPosState[2] = false;
        }
        if (posState > 3)
        {
            formationPosState[3] = false;
            formationPosState[4] = false;
        }

    }

    private void CreateFromationPos()
    {
        posList.Clear();
        for (int i = 0; i < 5; i++)
        {
            // Each marker is placed at its slot position and named by its slot index;
            // ClickPosition parses that name back into the slot.
            GameObject dataObject1 = Resources.Load("Effects/xuanRen") as GameObject;
            GameObject cloneGoods1 = GameObject.Instantiate(dataObject1) as GameObject;
            cloneGoods1.transform.localPosition = NormalStageData.McyPos(i);
            cloneGoods1.name = i + "";
            // Flat trigger on the ground, tagged UI3D so Update's raycast can pick it; the tap is
            // passed on as its parent marker.
            GameObject colliderDW = new GameObject();
            colliderDW.AddComponent<BoxCollider>();
            colliderDW.GetComponent<BoxCollider>().size = new Vector3(1.83f, 0.15f, 1.21f);
            colliderDW.name = "Collider";
            colliderDW.transform.parent = cloneGoods1.transform;
            colliderDW.transform.localScale = Vector3.one;
            colliderDW.transform.localPosition = Vector3.zero;
            colliderDW.transform.localEulerAngles = new Vector3(20f, 0, 0);
            colliderDW.tag = "UI3D";
            colliderDW.GetComponent<BoxCollider>().isTrigger = true;
            colliderDW.SetActive(false);

            // Upright body-sized trigger raised 1.21 units, so taps on a standing hero also count
            // as taps on the slot.
            GameObject colliderBodyDW = new GameObject();
            colliderBodyDW.AddComponent<BoxCollider>();
            colliderBodyDW.GetComponent<BoxCollider>().size = new Vector3(1f, 2.5f, 1f);
            colliderBodyDW.name = "ColliderBody";
            colliderBodyDW.transform.parent = cloneGoods1.transform;
            colliderBodyDW.transform.localScale = Vector3.one;
            colliderBodyDW.transform.localPosition = new Vector3(0, 1.21f, 0);
            colliderBodyDW.transform.localEulerAngles = Vector3.zero;
            colliderBodyDW.tag = "UI3D";
            colliderBodyDW.GetComponent<BoxCollider>().isTrigger = true;
            colliderBodyDW.SetActive(false);

            cloneGoods1.SetActive(false);
            posList[i] = cloneGoods1;
        }

    }

    /// <summary>
    /// 点击感叹号显示
    /// </summary>
    /// <param name="show"></param>
    private void ShowFromationPos(bool show)
    {
        // The scene is dimmed on both show and hide; BTSetFormationOKClick restores colors
        // afterwards.
        ScenceDark();
        for (int i = 0; i < 5; i++)
        {
            GameObject collider = posList[i].transform.FindChild("Collider").gameObject;
            GameObject colliderBody = posList[i].transform.FindChild("ColliderBody").gameObject;
            if (show)
            {
                collider.SetActive(true);

                // A slot counts as occupied when its key exists in BattleTeam, even if its value
                // is 0.
                if (PlayerData.Instance.BattleTeam.ContainsKey(i))
                {
                    colliderBody.SetActive(true);
                    posList[i].transform.FindChild("noMercenary").gameObject.SetActive(false);
                }
                // Locked slots stay visible with the "cannot" child, but both colliders are turned
                // off so they cannot be tapped.
                if (!formationPosState[i])
                {
                    colliderBody.SetActive(false);
                    collider.SetActive(false);
                    posList[i].SetActive(show);
                    posList[i].transform.FindChild("can").gameObject.SetActive(false);
                    posList[i].transform.FindChild("cannot").gameObject.SetActive(true);
                    posList[i].transform.FindChild("noMercenary").gameObject.SetActive(false);
                }
                else
                {
                    posList[i].SetActive(show);
                }

            }
            else
            {
                // Hiding resets every marker to its default children and deactivates it.
                colliderBody.SetActive(false);
                collider.SetActive(false);
                posList[i].transform.FindChild("noMercenary").gameObject.SetActive(true);
                posList[i].transform.FindChild("can").gameObject.SetActive(true);
                posList[i].transform.FindChild("cannot").gameObject.SetActive(false);
                posList[i].SetActive(show);
            }
        }
    }
    /// <summary>
    /// Toggled by the UI panel callback; while true, Update ignores taps on markers.
    /// </summary>
    bool MercenarPanelShow;
    #region======显示布阵详情面板===
    /// <summary>
    /// Selection arrow, created on first use and moved under the chosen marker.
    /// </summary>
    GameObject arr;

    void ClickPosition(Transform trans)
    {
        // The clicked slot stays white and the others turn gray.
        int currentPos = int.Parse(trans.name);
        for (int i = 0; i < 5; i++)
        {
            if (i == currentPos)
            {
                SetColor(Color.white, posList[currentPos].transform);
                continue;
            }
            SetColor(Color.gray, posList[i].transform);
        }
        Hero selectedHero = null;
        int selectMerID = -1;
        if (mercenarys.TryGetValue(currentPos, out selectedHero))
        {
            if (selectedHero != null)
            {
                // The currently placed mercenary's ID is passed to the hero list; -1 means the
                // slot is empty.
                selectMerID = BattleTeam[currentPos];
            }
        }

        ShowMercenaryPanel(true, trans, selectedHero);

        // Current team IDs, zeros included, are passed to the UI list.
        List<int> middleIDInt = new List<int>();
        foreach (int id in BattleTeam.Values)
        {
            middleIDInt.Add(id);
        }
        Dictionary<int, GameObject> itemList = Globals.MUIManager.GetUI<UI_Fight>().SetHeroList(middleIDInt, selectMerID);

        foreach (GameObject fighter in itemList.Values)
        {
            // Each list item's name is parsed as a mercenary ID. Clicks are ignored while the
            // panel is closed and for DYING, GATHER, RECOVER or TRAIN mercenaries.
            UIEventListener.Get(fighter).onClick += (_fighter) =>
            {
                if (!Globals.MUIManager.GetUI<UI_Fight>().ShowPanel)
                {
                    return;
                }
                int fmID = int.Parse(_fighter.name);
                if (PlayerData.Instance.MercenaryDic[fmID].MercenaryStates == EMercenaryStates.DYING
                    || PlayerData.Instance.MercenaryDic[fmID].MercenaryStates == EMercenaryStates.GATHER
                    || PlayerData.Instance.MercenaryDic[fmID].MercenaryStates == EMercenaryStates.RECOVER
                    || PlayerData.Instance.MercenaryDic[fmID].MercenaryStates == EMercenaryStates.TRAIN)
                {
                    return;
                }
                int searchPos = -1;
                if (selectedHero != null)
                {
                    // Picking the hero already in this slot removes it from the slot and from
                    // BattleTeam.
                    if (fmID == BattleTeam[currentPos])//点击该位置自身
                    {
                        posList[currentPos].transform.FindChild("ColliderBody").gameObject.SetActive(false);
                        Destroy(selectedHero.gameObject);
                        BattleTeam.Remove(currentPos);
                        posList[currentPos].transform.FindChild("noMercenary").gameObject.SetActive(true);
                        ShowMercenaryPanel(false, null);
                        return;
                    }
                    // Finds which slot already holds the picked mercenary; if several match, the
                    // last one wins.
                    foreach (int key in BattleTeam.Keys)
                    {
                        if (fmID == BattleTeam[key])
                        {
                            searchPos = key;
                        }
                    }

                    // The picked mercenary is on the field, so both slots swap team IDs, Hero
                    // references, pos values and positions.
                    if (searchPos >= 0)//有此人存在时交换
                    {
                        int temp1 = BattleTeam[currentPos];
                        BattleTeam[currentPos] = BattleTeam[searchPos];
                        BattleTeam[searchPos] = temp1;

                        Hero temp2 = mercenarys[currentPos];
                        mercenarys[currentPos] = mercenarys[searchPos];
                        mercenarys[searchPos] = temp2;
                        mercenarys[currentPos].pos = currentPos;
                        mercenarys[searchPos].pos = searchPos;

                        Vector3 temp = mercenarys[currentPos].transform.localPosition;
                        mercenarys[currentPos].transform.localPosition = mercenarys[searchPos].transform.localPosition;
                        mercenarys[searchPos].transform.localPosition = temp;
                        ShowMercenaryPanel(false, null);
                    }
                    else
                    {
                        // The picked mercenary is not on the field, so the current hero is
                        // destroyed and a new one is spawned at this slot.
                        Destroy(selectedHero.gameObject);
                        BattleTeam.Remove(currentPos);
                        mercenarys[currentPos] = BronMercenary(PlayerData.Instance.MercenaryDic[fmID], trans.localPosition, currentPos);
                        BattleTeam[currentPos] = fmID;
                        ShowMercenaryPanel(false, null);
                    }
                    return;
                }

                foreach (int key in BattleTeam.Keys)
                {
                    if (fmID == BattleTeam[key])
                    {
                        searchPos = key;
                    }
                }
                // The slot is empty and the picked mercenary is elsewhere, so it moves here and
                // its old slot is removed from both dictionaries.
                if (searchPos >= 0)
                {
                    BattleTeam[currentPos] = BattleTeam[searchPos];
                    BattleTeam.Remove(searchPos);

                    mercenarys[currentPos] = mercenarys[searchPos];
                    mercenarys[searchPos] = null;
                    mercenarys[currentPos].transform.localPosition = trans.localPosition;
                    mercenarys.Remove(searchPos);
                    mercenarys[currentPos].pos = currentPos;
                }
                else
                {
                    // The slot is empty and the mercenary is not on the field, so a new hero is
                    // spawned here.
                    mercenarys[currentPos] = BronMercenary(PlayerData.Instance.MercenaryDic[fmID], trans.localPosition, currentPos);
                    BattleTeam[currentPos] = fmID;
                }
                posList[currentPos].transform.FindChild("ColliderBody").gameObject.SetActive(true);
                posList[currentPos].transform.FindChild("noMercenary").gameObject.SetActive(false);
                ShowMercenaryPanel(false, null);
            };
        }
    }



    /// <summary>
    /// 查找雇佣兵在以前布阵中的位置
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private int GetFromOldFormation(int id)
    {
        // Matches on the GameObject name set in BronMercenary; it returns the last matching slot,
        // or -1 when none match.
        int result = -1;
        for (int i = 0; i < 5; i++)
        {
            if (mercenarys.ContainsKey(i) && mercenarys[i] != null && mercenarys[i].gameObject.name == id.ToString())
            {
                result = i;
            }
        }
        return result;
    }
    /// <summary>
    /// 队伍状况切换
    /// </summary>
    /// <param name="index"></param>
    void BTSelectFormation(int index)
    {

        int id = 0;
        GetPosState();
        Dictionary<int, Hero> newMercenarys = new Dictionary<int, Hero>();
        // The slot count comes from the second dimension of Teams, which must not exceed the five
        // entries of formationPosState.
        for (int i = 0; i < PlayerData.Instance.Teams.GetLength(1); i++)
        {
            if (!formationPosState[i])
            {
                PlayerData.Instance.BattleTeam[i] = 0;
            }
            else
            {
                id = PlayerData.Instance.Teams[index, i];
                // A slot is filled only when it is unlocked and the team's ID is a positive,
                // ACTIVE mercenary; otherwise its BattleTeam value becomes 0.
                if (id > 0 && PlayerData.Instance.MercenaryDic[id].MercenaryStates == EMercenaryStates.ACTIVE && formationPosState[i])
                {
                    PlayerData.Instance.BattleTeam[i] = id;
                    int num = GetFromOldFormation(id);
                    if (num < 0)
                    {
                        newMercenarys[i] = BronMercenary(PlayerData.Instance.MercenaryDic[id], NormalStageData.McyPos(i), i);
                    }
                    else
                    {
                        // A hero already on the field is reused and moved. Its old entry is set to
                        // null so the cleanup below does not destroy it.
                        newMercenarys[i] = mercenarys[num];
                        newMercenarys[i].pos = i;
                        newMercenarys[i].transform.position = NormalStageData.McyPos(i);
                        mercenarys[num] = null;

                    }
                }
                else
                {
                    PlayerData.Instance.BattleTeam[i] = 0;
                }
            }
        }
        // Destroys every hero not carried into the new formation, then replaces the dictionary.
        foreach (var item in mercenarys)
        {
            if (item.Value != null)
            {
                Destroy(item.Value.gameObject);
            }
        }
        mercenarys = newMercenarys;
        // Without 1020 in the team, the monster manager's oscar bonus is cleared before effects
        // are refreshed.
        if (!BattleTeam.ContainsValue(1020))
        {
            zombieManager.oscarsLove = 0;
            zombieManager.oscar = null;
        }
        SetOscarEffect();
    }
    /// <summary>
    /// 阵型保存完毕
    /// </summary>
    void BTSetFormationOKClick()
    {
        // ShowFromationPos dims the scene, then SetColor(Color.white) restores every cached
        // renderer color.
        ShowFromationPos(false);
        SetColor(Color.white);

        //布阵保存后环境效果
        if (!BattleTeam.ContainsValue(1020))
        {
            zombieManager.oscarsLove = 0;
            zombieManager.oscar = null;
        }
        SetOscarEffect();
        HideBethEffect();
    }
    #endregion

    #endregion

    #region ================雇佣兵详情面板相关================
    void ShowMercenaryPanel(bool show, Transform trans, Hero merPfb = null)
    {
        // While clickEmpty is true this does nothing. It becomes true after any hide and is
        // cleared by the panel toggle in RegisterUI.
        if (clickEmpty)
        {
            return;
        }
        //越界这么修改的 如果再有问题 要在此修改
        Globals.MUIManager.GetUI<UI_Fight>().ShowMercenaryPanel(show);
        if (arr == null)
        {
            arr = Instantiate(Resources.Load("Effects/xuanRen_jianTou_01")) as GameObject;
        }
        // On hide, trans is null, so the arrow moves to the scene root before being deactivated.
        arr.transform.parent = trans;
        if (merPfb)
        {
            // The arrow sits higher (3.3) over a standing hero than over an empty marker (1.5).
            arr.transform.localPosition = new Vector3(0, 3.3f, 0);
        }
        else
        {
            arr.transform.localPosition = new Vector3(0, 1.5f, 0);
        }
        arr.SetActive(show);
        if (!show)
        {
            ScenceDark();
        }
        else
        {
            // While the panel is open, the scene is dimmed and only the selected hero and its
            // marker stay white.
            Color color = new Color(0.4f, 0.4f, 0.4f, 1);
            SetColor(color);
            if (merPfb != null)
            {
                SetColor(Color.white, merPfb.transform);
            }
            SetColor(Color.white, arr.transform.parent);
        }
        if (show)
        {
            // Here a slot value of 0 counts as empty, so only slots with a real ID get a body
            // collider.
            for (int i = 0; i < 5; i++)
            {
                int intResult = 0;
                BattleTeam.TryGetValue(i, out intResult);
                bool isActive = intResult == 0 ? false : true;
                posList[i].transform.FindChild("ColliderBody").gameObject.SetActive(isActive);
            }

        }
        if (!show && !clickEmpty)
        {
            clickEmpty = true;
        }
    }
    #endregion

    #region ======其它变色相关=============

    private void ScenceDark()//场景变暗
    {
        // Dims every renderer to 40% gray, then brings mercenaries tagged "Mercenary" and all five
        // markers back to white.
        Color color = new Color(0.4f, 0.4f, 0.4f, 1);
        SetColor(color);
        GameObject[] obj = GameObject.FindGameObjectsWithTag("Mercenary");
        for (int i = 0; i < obj.Length; i++)
        {
            SetColor(Color.white, obj[i].transform);
        }
        for (int i = 0; i < 5; i++)
        {
            SetColor(Color.white, posList[i].transform);
        }
    }

    /// <summary>
    /// 改变场景颜色
    /// </summary>
    /// <param name="color"></param>
    void SetColor(Color32 color, Transform tran = null)
    {
        // With no transform, every renderer in the scene is affected; otherwise only renderers in
        // tran's subtree, tran included.
        Renderer[] meshs = null;
        if (tran == null)
        {
            meshs = (Renderer[])FindObjectsOfType(typeof(Renderer));
        }
        else
        {
            meshs = FindGameObjInType<Renderer>(tran.gameObject).ToArray();
        }
        foreach (Renderer mesh in meshs)
        {
            // A non-white scene-wide tint caches original colors first. A scene-wide white
            // restores from that cache, so each renderer must have been cached by an earlier
            // non-white pass.
            if (tran == null && color != Color.white)
            {
                GetColor(mesh);
            }
            if (tran == null && color == Color.white)
            {
                SetColorMini(mesh, secensColor[mesh]);
            }
            else
            {
                SetColorMini(mesh, color);
            }
        }
    }

    void SetColorMini(Renderer mesh, Color32 color)
    {

        // Renderer.material gives the renderer its own material instance, so the tint changes only
        // that object. Materials without _Color are skipped.
        if (mesh.material.HasProperty("_Color"))
        {
            mesh.material.color = color;
        }
    }

    void GetColor(Renderer mesh)
    {
        // Only the first seen color is kept, so repeated dimming never overwrites the original. A
        // material without _Color is stored as white.
        if (secensColor.ContainsKey(mesh))
        {
            return;
        }
        if (mesh.material.HasProperty("_Color"))
        {
            secensColor[mesh] = mesh.material.color;
        }
        else
        {
            secensColor[mesh] = Color.white;
        }
    }

    List<T> FindGameObjInType<T>(GameObject obj) where T : Component
    {
        List<T> temp = new List<T>();

        // GetAllChildren adds the root first and then its descendants depth first, so the root's
        // own component is included.
        List<Transform> tranList = new List<Transform>();
        GetAllChildren(obj.transform, ref tranList);

        foreach (Transform tran in tranList)
        {
            if (tran.gameObject.GetComponent<T>() != null)
            {
                temp.Add(tran.gameObject.GetComponent<T>());
            }
        }

        return temp;
    }

    void GetAllChildren(Transform root, ref List<Transform> list)
    {
        list.Add(root);
        // Enumerating a Transform yields its direct children; recursion covers deeper levels.
        foreach (Transform tran in root)
        {
            GetAllChildren(tran, ref list);
        }
    }


    public IEnumerator BuffCollction()
    {
        while (true)
        {
            // Every frame, removes each recorded emotion buff whose elapsed time since
            // EmotionStartTime has reached its EmotionKeepTime.
            for (int i = 0; i < EmotionBuff.allBuffRecored.Count; i++)
            {
                if (Globals.MTimeManager.PassTime(EmotionBuff.allBuffRecored[i].EmotionStartTime) >= EmotionBuff.allBuffRecored[i].EmotionKeepTime)
                {
                    EmotionBuff.RomveBuff(EmotionBuff.allBuffRecored[i], EmotionBuff.allBuffRecored[i].EmotionID);
                }
            }
            yield return 0;
        }
    }
    #endregion


    /// <summary>
    /// Unscaled time of the last press; scaled time is frozen while paused.
    /// </summary>
    float mouseDownTime;
    /// <summary>
    /// Set after the mercenary panel hides; ShowMercenaryPanel stays inert until the panel toggle
    /// clears it.
    /// </summary>
    bool clickEmpty = false;
    // 点击地图上雇佣兵产生面板
    void Update()
    {
        // Taps are handled only while paused, which is when formation editing is open.
        if (battlePause)
        {
            if (Input.GetMouseButtonDown(0))
            {
                mouseDownTime = Time.realtimeSinceStartup;
            }
            if (Input.GetMouseButtonUp(0))
            {
                // A press counts as a tap only if released within 0.2 seconds, timed with
                // realtimeSinceStartup because Time.timeScale is 0.
                float pressDuration = Mathf.Abs(Time.realtimeSinceStartup - mouseDownTime);
                if (pressDuration > 0 && pressDuration < 0.2f)
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;
                    // A hit on a UI3D trigger within 100 units passes the marker (the collider's
                    // parent) to ClickPosition, unless the mercenary panel is open.
                    if (Physics.Raycast(ray, out hit, 100f) && hit.collider.tag == "UI3D" && !MercenarPanelShow)
                    {
                        ClickPosition(hit.collider.transform.parent);
                    }

                    if (MercenarPanelShow)
                    {
                        Vector3 mousePos = Input.mousePosition;
                        // With the panel open, a tap that hits neither an NGUI element nor any
                        // collider within 1000 units closes it.
                        if (!UICamera.Raycast(mousePos) && !Physics.Raycast(ray, out hit, 1000f))
                        {
                            ShowMercenaryPanel(false, null);
                        }
                    }
                }
            }
        }
    }

}
