using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Battle preparation for a resource point, a random-event battle or the endless (unlimited) mode:
/// formation 1 to 3, five slots, point info, rank, bet, and the start of the fight.
/// </summary>
public class UI_Unlimited : UI_Logic
{
    private SPUI_Unlimited spui;

    private ISubscriber sb_battleStart;
    private ISubscriber sb_freshMyRank;
    private ISubscriber sb_unlimitedRefresh;

    private EFightType fightType = EFightType.RESOURCE_POINT;
    /// <summary>
    /// Random-event battles: the event id given by SetFightTypeInfo.
    /// </summary>
    private int fightParam;
    private int resPointID;

    /// <summary>
    /// Row of PlayerData.Teams shown in the slots; the buttons are named 1 to 3, the rows 0 to 2.
    /// </summary>
    private byte formationIndex;
    private bool formationLoaded;
    private bool waitBattle;
    private bool guidanceDrag;

    private Dictionary<int, GameObject> heroButtons;

    public override void InitializeUI()
    {
        spui = gameObject.GetComponent<SPUI_Unlimited>();
        UIEventListener.Get(spui.BT_Close).onClick += CloseUI;
        UIEventListener.Get(spui.BT_Fight).onClick += Click_StartBattle;
        UIEventListener.Get(spui.BT_Formation1).onClick += ClickFormation;
        UIEventListener.Get(spui.BT_Formation2).onClick += ClickFormation;
        UIEventListener.Get(spui.BT_Formation3).onClick += ClickFormation;
        UIEventListener.Get(spui.BT_Rank).onClick += ClickRank;
        UIEventListener.Get(spui.BT_Guess).onClick += ClickGuess;
        UIEventListener.Get(spui.BT_Reset).onClick += ClickReset;

        sb_battleStart = EventManager.Subscribe(EventNames.Battle.Start);
        sb_battleStart.Handler = OnBattleStart;
        sb_freshMyRank = EventManager.Subscribe(EventNames.ResPointRankInfo.FreshMy);
        sb_freshMyRank.Handler = FreshMyRank;
        sb_unlimitedRefresh = EventManager.Subscribe(EventNames.Unlimited.RefreshInfo);
        sb_unlimitedRefresh.Handler = RefreshUnlimited;

        spui.Finger.SetActive(false);

        SetMercenary();
        formationIndex = PlayerData.Instance.SelectedTeam;
        ClickFormation(GetFormationButton(formationIndex));
    }

    #region info
    /// <summary>
    /// Normal panel for a resource point, or for the battlefield of a random event when
    /// SetFightTypeInfo ran first.
    /// </summary>
    public void SetBaseInfo(int resPoint)
    {
        resPointID = resPoint;
        ResourcePoint point = PlayerData.Instance.ResourcePointDic[resPoint];
        spui.ShowUI(0);
        bool isMain = point.resPoinType == EResPointType.Main;
        spui.SetBattleInfo(isMain, point.maparea.Name, point.nResPrefer, point.Diffculty, point.GetTotalAmountVal());
        if (!isMain)
        {
            NetSender.Instance.OnGetBattleRankMyReq(resPoint);
        }

        Globals.MGambleManager.CheckPeopleInGameble();
        SetGuessState();
    }

    /// <summary>
    /// Endless panel: kills and the safe-time countdown, no bet.
    /// </summary>
    public void SetUnlimitedInfo(int resPoint)
    {
        fightType = EFightType.UNLIMITED_MODE;
        resPointID = resPoint;
        spui.ShowUI(1);
        RefreshUnlimited();
    }

    public void SetFightTypeInfo(EFightType type, int param)
    {
        fightType = type;
        fightParam = param;
    }

    private void RefreshUnlimited(params object[] args)
    {
        if (fightType != EFightType.UNLIMITED_MODE)
        {
            return;
        }
        UnlimitedData data = PlayerData.Instance.UnlimitedModeData;
        int restTime = data.AllSafeTime - Globals.MTimeManager.PassTime(data.StartSafeTime);
        spui.SetInfo(data.currentKilling, data.recentKilling, data.bestKilling, data.pretKilling, restTime);
    }

    private void FreshMyRank(object[] args)
    {
        CMsgBattleRankMyRes msg = (CMsgBattleRankMyRes)args[0];
        spui.SetRankInfo(msg.nMyBestScore, msg.nMyBestRank, msg.nBestScore, msg.nBestName);
    }

    /// <summary>
    /// Every owned mercenary is listed; busy ones show their state and dead ones are tinted.
    /// </summary>
    private void SetMercenary()
    {
        EmotionConfig emotionCfg = Globals.MDataTableManager.GetConfig<EmotionConfig>();
        List<UIHeroHead> heads = new List<UIHeroHead>();
        int search = 0, train = 0, recover = 0, dead = 0;
        foreach (MercenaryData data in PlayerData.Instance.MercenaryDic.Values)
        {
            UIHeroHead head = new UIHeroHead();
            head.id = data.ID;
            head.name = data.Name;
            head.icon = data.ResName;
            head.level = data.Lv;
            head.fc = data.FC;
            head.hp = 1.0f * data.HP / data.HPCeiling;
            head.state = State2Int(data.MercenaryStates);
            for (int i = 0; i < PlayerData.Instance.Teams.GetLength(1); i++)
            {
                if (PlayerData.Instance.Teams[PlayerData.Instance.SelectedTeam, i] == data.ID)
                {
                    head.inFormation = true;
                }
            }
            if (data.CurrentEmotion > 0)
            {
                head.emoIcon = emotionCfg.GetConfigElementByID(data.CurrentEmotion).Icon;
                head.emoRestTime = data.CurrentEmotionContinueTime - Globals.MTimeManager.PassTime(data.CurrentEmotionStartTime);
            }
            heads.Add(head);

            if (data.MercenaryStates == EMercenaryStates.GATHER)
            {
                search++;
            }
            else if (data.MercenaryStates == EMercenaryStates.TRAIN)
            {
                train++;
            }
            else if (data.MercenaryStates == EMercenaryStates.RECOVER)
            {
                recover++;
            }
            else if (data.MercenaryStates == EMercenaryStates.DYING)
            {
                dead++;
            }
        }
        heroButtons = spui.SetMercenaryHead(heads);
        spui.SetMercenaryState(search, train, recover, dead);
    }

    /// <summary>
    /// Status sprite codes of the view: 2 training, 4 recovering, 8 exploring, 0 none.
    /// </summary>
    private int State2Int(EMercenaryStates states)
    {
        if (states == EMercenaryStates.TRAIN)
        {
            return 2;
        }
        else if (states == EMercenaryStates.RECOVER)
        {
            return 4;
        }
        else if (states == EMercenaryStates.GATHER)
        {
            return 8;
        }
        return 0;
    }
    #endregion

    #region formation
    private GameObject GetFormationButton(byte index)
    {
        if (index == 1)
        {
            return spui.BT_Formation2;
        }
        else if (index == 2)
        {
            return spui.BT_Formation3;
        }
        return spui.BT_Formation1;
    }

    /// <summary>
    /// Keeps the edits of the formation being left (sent to the server if changed), then shows the
    /// chosen one.
    /// </summary>
    private void ClickFormation(GameObject go)
    {
        if (formationLoaded && StoreFormation())
        {
            NetSender.Instance.OnSetFromation(formationIndex, spui.GetFormation());
        }
        formationIndex = (byte)(int.Parse(go.name) - 1);

        Dictionary<int, int> team = new Dictionary<int, int>();
        for (int i = 0; i < PlayerData.Instance.Teams.GetLength(1); i++)
        {
            int id = PlayerData.Instance.Teams[formationIndex, i];
            if (id > 0 && heroButtons.ContainsKey(id))
            {
                team[i] = id;
            }
        }
        spui.SetDefaultFormation(team);
        spui.ClickFormation(go);
        formationLoaded = true;
    }

    /// <summary>
    /// Copies the five slots into PlayerData.Teams; true when the row changed.
    /// </summary>
    private bool StoreFormation()
    {
        int[] team = spui.GetFormation();
        bool changed = false;
        for (int i = 0; i < team.Length; i++)
        {
            if (PlayerData.Instance.Teams[formationIndex, i] != team[i])
            {
                PlayerData.Instance.Teams[formationIndex, i] = team[i];
                changed = true;
            }
        }
        return changed;
    }
    #endregion

    #region buttons
    private void ClickRank(GameObject go)
    {
        string name = PlayerData.Instance.ResourcePointDic[resPointID].maparea.Name;
        int id = resPointID;
        Globals.MUIManager.AddUI<UI_ResPointRank>((uipage) =>
        {
            uipage.SetResPointName(name, id);
        });
    }

    private void ClickGuess(GameObject go)
    {
        Globals.MUIManager.AddUI<UI_Gamble>((uipage) =>
        {
            uipage.SetUIState(false);
        });
    }

    private void ClickReset(GameObject go)
    {
        NetSender.Instance.OnResetUnlimitedMode(resPointID);
    }

    /// <summary>
    /// The bet button works only while both sides have bettors; its effect shows until the player
    /// has bet.
    /// </summary>
    public void SetGuessState()
    {
        bool can = Globals.MGambleManager.CanPlay;
        spui.BT_Guess.GetComponent<BoxCollider>().enabled = can;
        spui.BT_Guess.GetComponent<UISprite>().color = can ? Color.white : Color.black;
        EnableGuessEFT(can && !Globals.MGambleManager.GambleDateDic.ContainsKey(-1));
    }

    public void EnableGuessEFT(bool show)
    {
        spui.EFT_GBUT.SetActive(show);
    }

    /// <summary>
    /// Reopened after a battle: no opening tween.
    /// </summary>
    public void CantTween()
    {
        Transform center = transform.FindChild("Anchor_Center");
        TweenScale tween = center.GetComponent<TweenScale>();
        if (tween != null)
        {
            tween.enabled = false;
        }
        center.localScale = Vector3.one;
    }

    /// <summary>
    /// Guidance: the finger shows until a mercenary has been dragged into a slot.
    /// </summary>
    public void ShowGuidance(bool show)
    {
        spui.Finger.SetActive(show);
        if (show && !guidanceDrag)
        {
            spui.OnDragOver += GuidanceDragOver;
        }
        else if (!show && guidanceDrag)
        {
            spui.OnDragOver -= GuidanceDragOver;
        }
        guidanceDrag = show;
    }

    private void GuidanceDragOver()
    {
        foreach (int id in spui.GetFormation())
        {
            if (id > 0)
            {
                ShowGuidance(false);
                Globals.MGuidanceManager.NextGuidance();
                return;
            }
        }
    }

    private void CloseUI(GameObject go)
    {
        RemoveSubscriber();
        RetrunMain(go);
    }

    private void RemoveSubscriber()
    {
        if (sb_battleStart != null)
        {
            sb_battleStart.Unsubscribe();
            sb_battleStart = null;
        }
        if (sb_freshMyRank != null)
        {
            sb_freshMyRank.Unsubscribe();
            sb_freshMyRank = null;
        }
        if (sb_unlimitedRefresh != null)
        {
            sb_unlimitedRefresh.Unsubscribe();
            sb_unlimitedRefresh = null;
        }
    }

    void OnDestroy()
    {
        RemoveSubscriber();
    }
    #endregion

    #region battle
    /// <summary>
    /// Saves the slots as the current formation and team, then sends the formation (28) and the
    /// battle start (29). The fight is built when Battle.Start arrives.
    /// </summary>
    public void Click_StartBattle(GameObject go)
    {
        if (waitBattle)
        {
            return;
        }
        int[] team = spui.GetFormation();
        bool hasHero = false;
        foreach (int id in team)
        {
            MercenaryData data;
            if (id > 0 && PlayerData.Instance.MercenaryDic.TryGetValue(id, out data) && data.MercenaryStates == EMercenaryStates.ACTIVE)
            {
                hasHero = true;
            }
        }
        if (!hasHero)
        {
            Globals.MUIManager.CreatMessageLabel(1000472);
            return;
        }

        StoreFormation();
        spui.GetFormation(ref PlayerData.Instance.BattleTeam);
        if (PlayerData.Instance.SelectedTeam != formationIndex)
        {
            PlayerData.Instance.SelectedTeam = formationIndex;
            NetSender.Instance.OnSetCurrentFormationIndex(formationIndex);
        }
        NetSender.Instance.OnSetFromation(formationIndex, team);

        waitBattle = true;
        NetSender.Instance.OnBattleStart(fightType, resPointID);
    }

    /// <summary>
    /// args[0] the stage (NormalStageData), args[1] the signal planes (AirplaneData, may be null).
    /// </summary>
    private void OnBattleStart(object[] args)
    {
        if (!waitBattle)
        {
            return;
        }
        waitBattle = false;
        RemoveSubscriber();

        ResourcePoint point = PlayerData.Instance.ResourcePointDic[resPointID];
        BattleManager battleManager = BattleManager.Instance;
        battleManager.RestBattleParams();
        battleManager.FightType = fightType;
        battleManager.ResPointID = resPointID;
        battleManager.MStageData = (NormalStageData)args[0];
        battleManager.SignalPlaneData = (AirplaneData)args[1];
        battleManager.FCfactor = GetFCfactor(point);
        battleManager.IsWild = point.maparea.Wild;
        battleManager.AttackedOnce = point.attackedOnce;
        battleManager.FightMapType = GetFightMapType(point);
        battleManager.MAccountVa = new AccountVal(fightType == EFightType.RESOURCE_POINT && battleManager.FightMapType == EFightMapType.RedSecondary, point.PersonalRecord);
        if (fightType == EFightType.RANDOM_EVENT)
        {
            PlayerData.Instance.RandomEventData.currentEventID = fightParam;
        }

        UI_Main main = Globals.MUIManager.GetUI<UI_Main>();
        if (main != null)
        {
            main.EnableMain(false);
        }

        bool isUnlimited = fightType == EFightType.UNLIMITED_MODE;
        Battle battle = null;
        Globals.MScenesManager.LoadFightScene(resPointID, () =>
        {
            Globals.MUIManager.AddUI<UI_Fight>((uipage) =>
            {
                uipage.isUnlimited = isUnlimited;
                if (battle == null)
                {
                    battle = CreatBattle();
                }
                BattleManager.Instance.MMonsterManager = battle.gameObject.AddComponent<MonsterManager>();
                BattleManager.Instance.MHelicopter = battle.gameObject.AddComponent<Helicopter>();
                BattleManager.Instance.MSignalPlane = battle.gameObject.AddComponent<SignalPlane>();
                battle.StartCoroutine(InitBattleAfterStart(battle));
            });
        }, () =>
        {
            battle = CreatBattle();
            battle.AddResouse();
        });

        Close();
    }

    /// <summary>
    /// The helicopter and the signal plane take their data in Start, so the first wave (which
    /// may spawn at once and carry a plane's mark) comes a frame later.
    /// </summary>
    private static IEnumerator InitBattleAfterStart(Battle battle)
    {
        yield return null;
        battle.InitBattle();
    }

    /// <summary>
    /// Made after the fight scene is loaded, so the scene change back to Empty removes it.
    /// </summary>
    private static Battle CreatBattle()
    {
        GameObject battleObj = new GameObject("Battle");
        Battle battle = battleObj.AddComponent<Battle>();
        BattleManager.Instance.MBattle = battle;
        return battle;
    }

    /// <summary>
    /// Zombie strength: the endless mode's parameter, else the point's FC when it fell, else the
    /// player's own FC factor.
    /// </summary>
    private float GetFCfactor(ResourcePoint point)
    {
        if (fightType == EFightType.UNLIMITED_MODE && PlayerData.Instance.UnlimitedModeData.paraInc > 0f)
        {
            return PlayerData.Instance.UnlimitedModeData.paraInc;
        }
        if (point.FCfacor > 0f)
        {
            return point.FCfacor;
        }
        return PlayerData.Instance.FCfactor();
    }

    private EFightMapType GetFightMapType(ResourcePoint point)
    {
        bool red = point.resPoinStatus == EResPointStatus.Red;
        if (point.resPoinType == EResPointType.Main)
        {
            return red ? EFightMapType.RedMain : EFightMapType.GreenMain;
        }
        return red ? EFightMapType.RedSecondary : EFightMapType.GreenSecondary;
    }
    #endregion
}
