/*
 * Applies decoded server replies to client state and turns them into UI events, one public handler
 * per message type, all reached through the single shared instance. Most handlers first pass the
 * result code to CheckErroInfo and stop on failure, then write into PlayerData.Instance,
 * GameDefine or a Globals manager, and finally call EventManager.Notify so views can refresh.
 * Several handlers depend on what an earlier message stored: OnServerList saves the chat address
 * that OnAccountInfoRecv connects to, OnAirplane saves the plane that OnMonsterInfo passes into a
 * battle, and OnBasicInfo and OnBagInfo clear collections that other handlers only add to. Private
 * helpers such as AddItem, SetItmeCount, DeleteItem and CostOilRecored share the item, resource
 * and oil bookkeeping.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Umeng;

public class NetReceiver
{
    /// <summary>
    /// Created eagerly when the class is first used, so every caller of Instance gets this same
    /// object and shares its one instance field, airplane.
    /// </summary>
    public static readonly NetReceiver m_sInstance = new NetReceiver();
    public static NetReceiver Instance
    {
        get { return m_sInstance; }
    }
    #region 公用
    /// <summary>
    /// Empty handler: receiving this message changes no state and raises no event.
    /// </summary>
    public void OnIllegalMessage(CIllegalMsgRes msg)
    { }
    public void OnMessageResponse(CMsgResponse msg)
    { }
    public void OnServreTime(CMsgServerTime msg)
    {
        // The server timestamp is handed unchanged to the time manager; later calls such as
        // PassTime and ServerLongTimeNow read time through that manager.
        Globals.MTimeManager.SetLoginTime(msg.m_llServerTime);
    }
    public void OnServerList(CServerListRes msg)
    {
        // Needs at least two entries: index 0 is taken as the game server and index 1 as the chat
        // server. With zero or one entry nothing is stored and no event fires, so addresses from
        // an earlier list stay in place.
        if (msg.m_listServerInfo.Count < 2)
        {
            return;
        }
        GameDefine.m_strGameServerAddr = msg.m_listServerInfo[0].m_sIPAddr;
        GameDefine.m_nGameServerPort = msg.m_listServerInfo[0].m_wPort;
        GameDefine.m_strChatServerAddr = msg.m_listServerInfo[1].m_sIPAddr;
        GameDefine.m_nChatServerPort = msg.m_listServerInfo[1].m_wPort;
        // m_wNum, not the list length, goes to listeners, so the two can differ.
        EventManager.Notify(EventNames.Net.ServerList, new object[] { msg.m_wNum });
    }
    public void OnLoginRes(CLoginRes msg)
    {
        // On failure the game restarts from Main.StartGame instead of leaving the client half
        // logged in.
        if (!CheckErroInfo(msg.m_nResult))
        {
            Main.StartGame();
            return;
        }
        // A role id of zero means the account has no role yet: GameDefine is reset and a
        // create-role request is sent, whose reply comes back through OnCreateRoleRes.
        if (msg.m_ddRoleId == 0)
        {
            GameDefine.RestData();
            CCreateRoleReq temCCreateRoleReq = new CCreateRoleReq();
            temCCreateRoleReq.SetPlatform((ushort)GameDefine.PlatformType);   //设置账号平台
            temCCreateRoleReq.wRegion = (ushort)GameDefine.Publisher;		// 大区ID
            temCCreateRoleReq.SetPlatformUid(GameDefine.PlatformId);			// 账户ID
            Globals.MNetManager.Send(temCCreateRoleReq);
            GA.Event("Ceate Role");
        }
        else
        {
            // A non-zero id is stored as the player's server id and also passed, as text, to
            // SDKSender.TalkingDataSetUser.
            PlayerData.Instance.BasicData.ServerID = msg.m_ddRoleId;

            SDKSender.TalkingDataSetUser(msg.m_ddRoleId.ToString());
       
        }
    }
    public void OnCreateRoleRes(CCreateRoleRes msg)
    {
        if (!CheckErroInfo(msg.m_nResult))
        {
            return;
        }
        // A successful reply with a zero or negative role id leaves ServerID unchanged.
        if (msg.m_ddRoleId > 0)
        {
            PlayerData.Instance.BasicData.ServerID = msg.m_ddRoleId;
        }
    }
    public void OnBasicInfo(CMsgBasicRes msg)
    {
        // Values are copied field by field from the server's basic record; nothing is added to the
        // old values, so this replaces any local totals.
        PlayerData.Instance.BasicData.Oil = msg.m_BasicRes.nOil;
        PlayerData.Instance.BasicData.Money = msg.m_BasicRes.lMoney;
        PlayerData.Instance.BasicData.Food = msg.m_BasicRes.nFood;
        PlayerData.Instance.BasicData.Bullets = msg.m_BasicRes.nBullets;
        PlayerData.Instance.BasicData.People = msg.m_BasicRes.nPeople;
        PlayerData.Instance.BasicData.HungryVal = msg.m_BasicRes.fHungry;
        PlayerData.Instance.BasicData.StartGameDate = msg.m_BasicRes.tmEnterGameTime;
        PlayerData.Instance.BasicData.Name = msg.m_BasicRes.strName;
        PlayerData.Instance.BasicData.PlaneOil = msg.m_BasicRes.nPlaneOil;
        PlayerData.Instance.SelectedTeam = (byte)msg.m_BasicRes.wCurFormationIndex;
        PlayerData.Instance.TodayChatLimit = msg.m_BasicRes.nChatCount ;
        PlayerData.Instance.Chat_TimePre = msg.m_BasicRes.tmChatTimePre;
        // AllDiscount is emptied before the single bag from this message is added, so gift bags
        // stored earlier by OnGiftInfo are lost if that message arrived first.
        PlayerData.Instance.AllDiscount.Clear();
        // A bag id of zero or less means no bag; a positive id whose DiscountConfig entry is
        // missing is also skipped.
        if (msg.m_BasicRes.nBuyRewardBag > 0)
        {
            DiscountConfig.DiscountObject temDiscountObject = Globals.MDataTableManager.GetConfig<DiscountConfig>().GetConfigElementByID(msg.m_BasicRes.nBuyRewardBag);
            if (temDiscountObject != null)
            {
                DiscountData temDiscountData = new DiscountData();
                temDiscountData.id = msg.m_BasicRes.nBuyRewardBag;
                temDiscountData.StartRestTime = msg.m_BasicRes.nRewardBagTime;
                temDiscountData.pirceId = msg.m_BasicRes.nBuyRewardBag;
                temDiscountData.dataType = 0;
                temDiscountData.name = temDiscountObject.Name;
                // ItemID and ItemNumber are parallel ';'-separated lists paired by index:
                // "101;102" with "5;3" yields items (101, 5) and (102, 3). A token that fails to
                // parse leaves that field 0 because TryParse writes its default on failure.
                string[] TemIDs = temDiscountObject.ItemID.Split(';');
                string[] TemCounts = temDiscountObject.ItemNumber.Split(';');

                for (int i = 0; i < TemIDs.Length; i++)
                {
                    DiscountData.DisItem temDisItem = new DiscountData.DisItem();
                    int.TryParse(TemIDs[i], out temDisItem.id);
                    int.TryParse(TemCounts[i], out temDisItem.num);
                    temDiscountData.Items.Add(temDisItem);
                }
                // dataType 0 marks a bag built from config here, against 1 for bags sent whole in
                // OnGiftInfo; both share AllDiscount and are keyed by id.
                PlayerData.Instance.AllDiscount[temDiscountData.id] = temDiscountData;
            }
        }
        PlayerData.Instance.SignUp.Signed = msg.m_BasicRes.szSignRecord;
        // The radio manager is initialised only after basic data is in place, so it runs once per
        // basic-info message.
        Globals.MRadioManager.Init();
    }
    public void OnFormationInfo(CMsgFormation msg)
    {
        PlayerData.Instance.Teams = msg.fromation;
    }
    public void OnBagInfo(CMsgItem msg)
    {
        // The whole item dictionary is rebuilt, so resource-box entries added by OnResourceBoxInfo
        // or OnResourceBoxOne before this message are cleared too.
        PlayerData.Instance.ItemDic.Clear();
        foreach (TableItem item in msg.m_listItem)
        {
            // Item types absent from ItemConfig are dropped silently instead of being stored.
            if (!Globals.MDataTableManager.GetConfig<ItemConfig>()._dictItemObject.ContainsKey(item.nItemType))
            {
                continue;
            }
            ItemData temItemData = new ItemData(item.nItemType, 1, 0, 255, string.Empty);
            temItemData.Count = item.nItemNum;
            // Entries are keyed by LogicID from the ItemData constructor, not by the raw item
            // type, which is why lookup goes through the new object.
            PlayerData.Instance.ItemDic[temItemData.LogicID] = temItemData;
        }
    }
    public void OnResourceBoxInfo(CMsgResourceItem msg)
    {
        // Unlike OnBagInfo this does not clear first; each box is added or overwritten under its
        // LogicID with a count of 1.
        foreach (TableResourceItem item in msg.m_listItem)
        {
            // Every box shares the item type ResourceBoxID; the item id, resource point id, type
            // and name are passed to ItemData so boxes end up with distinct LogicIDs.
            ItemData temItemData = new ItemData(PlayerData.Instance.DataReadOnly.ResourceBoxID, item.nItemID, item.nResPointId,item.nType, item.szName);
            temItemData.Count = 1;
            PlayerData.Instance.ItemDic[temItemData.LogicID] = temItemData;
        }
    }
    public void OnResourceBoxOne(CMsgResourceItemOne msg)
    {
        ItemData item = new ItemData(PlayerData.Instance.DataReadOnly.ResourceBoxID, msg.nId, msg.nResPointId, msg.nType, msg.szName);
        item.Count = 1;
        PlayerData.Instance.ItemDic[item.LogicID] = item;
    }
    public void OnGuideInfo(CMsgGuideInfo msg)
    {
        // A local guidance step ahead of the server's wins; the message field itself is
        // overwritten and used from then on.
        if (GameDefine.GuidanceStep > msg.m_wGuideMainStep)
        {
            msg.m_wGuideMainStep = (ushort)GameDefine.GuidanceStep;
        }

        // A step from 700 to 900 inclusive is pulled back to 600 when mercenary 1003 is not owned,
        // e.g. 800 becomes 600.
        if (msg.m_wGuideMainStep >= 700 && msg.m_wGuideMainStep <= 900 && !PlayerData.Instance.MercenaryDic.ContainsKey(1003))
        {
            msg.m_wGuideMainStep = 600;
        }

        // Non-zero steps are shifted by 100000, so server step 650 is stored as 100650; zero stays
        // zero.
        if (msg.m_wGuideMainStep != 0)
        {
            PlayerData.Instance.Guidance.CurrentTrunkStep = msg.m_wGuideMainStep + 100000;
        }
        else
        {
            PlayerData.Instance.Guidance.CurrentTrunkStep = msg.m_wGuideMainStep;
        }
        // Below 101300 the step jumps to 101300 when resource point 3000017 is being gathered, or
        // was attacked once and has a gather value of zero or less. The point must already be in
        // ResourcePointDic.
        if (PlayerData.Instance.Guidance.CurrentTrunkStep < 101300)
        {
            ResourcePoint temRes = PlayerData.Instance.ResourcePointDic[3000017];
            bool temBool = temRes.isGathering || (temRes.attackedOnce && temRes.gatherVal <= 0);
            if (temBool)
            {
                PlayerData.Instance.Guidance.CurrentTrunkStep = 101300;
            }
        }
        // Two exact stored values are remapped: 101212 becomes 101300 and 102100 becomes 102000.
        // These run after the checks above, so a value set there can be remapped again.
        if (PlayerData.Instance.Guidance.CurrentTrunkStep == 101212)
        {
            PlayerData.Instance.Guidance.CurrentTrunkStep = 101300;
        }
        if (PlayerData.Instance.Guidance.CurrentTrunkStep == 102100)
        {
            PlayerData.Instance.Guidance.CurrentTrunkStep = 102000;
        }
        // Each character of m_sName sets one branch flag, true only for '1'; "101" gives true,
        // false, true for indexes 0 to 2.
        for (byte i = 0; i < msg.m_sName.Length; i++)
        {
            PlayerData.Instance.Guidance.BranchRecord[i] = msg.m_sName[i] == '1' ? true : false;
        }
    }
    public void OnAccountInfoRecv(CMsgAccountInfoRes msg)
    {
        PlayerData.Instance.BasicData.GMLEVEL = msg.wGMPrivilege;
        PlayerData.Instance.BasicData.ID = msg.nIncreaseId;
        // Connects to chat using the address OnServerList stored, so that message must have come
        // first or the GameDefine defaults are used.
        Globals.MCSNetManager.Init(GameDefine.m_strChatServerAddr, GameDefine.m_nChatServerPort);
        Globals.MChatManager.InitChatModel();
        Globals.MGambleManager.ReadGambleData();
    }

    public void OnSetName(CMsgSetNameRes msg)
    {
        // The completion event fires only on success; failure is only logged by CheckErroInfo.
        if (CheckErroInfo(msg.m_nResult))
        {
            EventManager.Notify(EventNames.LoginGame.CompelteSetName, new object[] { });
        }
    }

    public void OnGMRecv(CMsgGMRes msg)
    {
        if (CheckErroInfo(msg.wResult))
        {
            EventManager.Notify(EventNames.Other.GMTool, new object[] { msg.fPrams });
        }
    }

    public void OnGiftInfo(MsgGiftPkgInfoRes msg)
    {
        // Bags are merged into AllDiscount by id without clearing, with dataType 1; a bag id also
        // used by the OnBasicInfo bag replaces it.
        foreach (_tagTableGiftBag item in msg.bags)
        {
            DiscountData temDiscountData = new DiscountData();
            temDiscountData.id = item.nId;
            temDiscountData.name = item.szName;
            temDiscountData.StartRestTime = item.nRemainTime;
            temDiscountData.pirceId = item.nPayId;
            temDiscountData.dataType = 1;
            // Item type and count come straight from the message, so no config parsing is needed
            // as it is in OnBasicInfo.
            foreach (_tagTableItem temItem in item.Item)
            {
                DiscountData.DisItem temDisItem = new DiscountData.DisItem();
                temDisItem.id = temItem.nItemType;
                temDisItem.num = temItem.nItemNum;
                temDiscountData.Items.Add(temDisItem);
            }
            PlayerData.Instance.AllDiscount[temDiscountData.id] = temDiscountData;
        }
    }

    #endregion
    #region 资源点  先临时选择种方式

    public void OnStrengthenWeapon(CMsgStrengthenWeaponRes msg)
    {
        // Result 0 is the success path here, checked directly instead of through CheckErroInfo.
        if (msg.m_nResult == 0)
        {
         // Attack is read before and after Level is set and the difference is sent; going from 40
         // to 55 attack sends 15 with true.
         int temOldAttack=   PlayerData.Instance.MercenaryDic[msg.m_nMercenaryId].weapon.Attack;
            PlayerData.Instance.MercenaryDic[msg.m_nMercenaryId].weapon.Level = msg.m_wWeaponLv; 
              int   temReduceAttack= PlayerData.Instance.MercenaryDic[msg.m_nMercenaryId].weapon.Attack-temOldAttack;
            EventManager.Notify(EventNames.Mercenary.StrengthenWeapon, new object[] { true,temReduceAttack});
            return;
        }
        // Result 517 sends false to the listener without logging; any other non-zero code is only
        // logged.
        if (msg.m_nResult == 517)
        {
            EventManager.Notify(EventNames.Mercenary.StrengthenWeapon, new object[] { false});
            return;
        }
        else
        {
            CheckErroInfo(msg.m_nResult);
        }
    }
    public void OnRefromWeapon(CMsgReformWeaponRes msg)
    {
        if (!CheckErroInfo(msg.m_nResult))
        {
            return;
        }
        // The current weapon id is added to UsedWeapon before WeaponID and weapon are replaced, so
        // the old id is kept in history.
        PlayerData.Instance.MercenaryDic[msg.m_nMercenaryId].UsedWeapon.Add(PlayerData.Instance.MercenaryDic[msg.m_nMercenaryId].weapon.ID);
        PlayerData.Instance.MercenaryDic[msg.m_nMercenaryId].WeaponID = msg.m_nWeaponId;
        PlayerData.Instance.MercenaryDic[msg.m_nMercenaryId].weapon = new WeaponData(msg.m_nWeaponId);

        EventManager.Notify(EventNames.Mercenary.WeaponRefrom, new object[] { });
    }
    public void OnWeaponMaster(CMsgWeaponMasterRes msg)
    {
        if (!CheckErroInfo(msg.m_nResult))
        {
            return;
        }
        // The mastery level is captured before the experience changes, so listeners get the level
        // before this upgrade and can compare it with the new one.
        var temLastlevel = PlayerData.Instance.MercenaryDic[msg.m_nMercenaryId].WeaponMasterLv;
        // The server's remaining count for the consumed item is applied through SetItmeCount,
        // which removes it at zero.
        SetItmeCount(msg.m_nItemId, msg.m_nItemNum);
        PlayerData.Instance.MercenaryDic[msg.m_nMercenaryId].WeaponMasterExp = msg.m_nExp;

        EventManager.Notify(EventNames.Mercenary.WeaponMaster, new object[] { temLastlevel });
    }
    public void OnBodyLvMaster(CMsgBodyLvRes msg)
    {
        if (!CheckErroInfo(msg.m_nResult))
        {
            return;
        }
        SetItmeCount(msg.m_nItemId, msg.m_nItemNum);
        // Both the item and the drug are set to the absolute counts the server reports, not
        // reduced locally.
        SetItmeCount(msg.m_nDrugId, msg.m_nDrugNum);
        PlayerData.Instance.MercenaryDic[msg.m_nMercenaryId].BodyLv =msg.m_nBodyLv;
        PlayerData.Instance.MercenaryDic[msg.m_nMercenaryId].HP = msg.m_nHp;
        EventManager.Notify(EventNames.Mercenary.UpgradBodyLv, new object[] {  });
    }
    public void OnStartHeadShot(CMsgHeadShotRes msg)
    {
        if (!CheckErroInfo(msg.m_nResult))
        {
            return;
        }
        SetItmeCount(msg.m_nItemId, msg.m_nItemNum);
        
        // A non-zero start time marks training in progress; OnHeadShotCompelete sets it back to 0.
        PlayerData.Instance.MercenaryDic[msg.m_nMercenaryId].StartHeadShotTrain=msg.m_lStartHeadShotTrainTime;
        EventManager.Notify(EventNames.Mercenary.StartHeadShot, new object[] { });
    }
    /// <summary>
    /// Sets an item's count to an absolute value from the server. A count of zero or less removes
    /// the entry; otherwise the entry must already exist, since this only writes Count and never
    /// creates an ItemData.
    /// </summary>
    private void SetItmeCount(int id,int count)
    {
        if (count <= 0)
        {
            PlayerData.Instance.ItemDic.Remove(id);
        }
        else
        {
            PlayerData.Instance.ItemDic[id].Count = count;
        }
    }
    public void OnHeadShotCompelete(CMsgHeadShotCompleteRes rec)
    {
        if (!CheckErroInfo(rec.m_nResult))
        {
            return;
        }
        // Must run before Oil is overwritten so the logger sees the old value; e.g. 120 to 80 logs
        // 40.
        CostOilRecored(PlayerData.Instance.BasicData.Oil, rec.m_nOil, ECostOilType.FinishHeadShotTrain);
        PlayerData.Instance.BasicData.Oil = rec.m_nOil;
        PlayerData.Instance.MercenaryDic[rec.m_nMercenaryId].StartHeadShotTrain = 0;
        PlayerData.Instance.MercenaryDic[rec.m_nMercenaryId].HeadShotLv = rec.m_nHeadShotLv;
        EventManager.Notify(EventNames.Mercenary.HeadShotCompelete, new object[] { });

    }
    public void RecActiveMercenaryClue(CMsgActiveClueRes rec)
    {
        if (!CheckErroInfo(rec.m_nResult))
        {
            return;
        }
        // A count of 0 removes the clue entry without an event; a negative count changes nothing;
        // a positive count is stored and sent.
        if (rec.m_nActivedCluesNum == 0)
        {
            PlayerData.Instance.MercenaryClues.Remove(rec.m_nMercenaryId);
        }
        else if (rec.m_nActivedCluesNum < 0)
        {
            return;
        }
        else
        {
            PlayerData.Instance.MercenaryClues[rec.m_nMercenaryId] = rec.m_nActivedCluesNum;
            EventManager.Notify(EventNames.Mercenary.ActiveMercenaryClue, new object[]{rec.m_nActivedCluesNum}); 
        }
    } 
    public void OnRescueMercenary(CMsgRescueMercenaryRes msg)
    {
        if (!CheckErroInfo(msg.m_nResult))
        {
            return;
        }
        PlayerData.Instance.MercenaryDic[msg.m_nMercenaryId].HP = msg.m_nHp;
        // Restores HP from the server and sets the mercenary back to ACTIVE.
        PlayerData.Instance.MercenaryDic[msg.m_nMercenaryId].MercenaryStates = EMercenaryStates.ACTIVE;
        EventManager.Notify(EventNames.Mercenary.RescueMercenary, new object[] { });
    }

    public void OnResPointLvUp(CMsgResPointUpgradeRes msg)
    {
        if (!CheckErroInfo(msg.m_nResult))
        {
            return;
        }
        // Exactly one BuildingMaterial item is consumed locally; the server's cost is not read
        // from this message.
        DeleteItem(PlayerData.Instance.DataReadOnly.BuildingMaterial);
        PlayerData.Instance.ResourcePointDic[msg.m_nResPointId].startLevelTime = msg.m_lStartUpgradTime;
        
        PlayerData.Instance.ResourcePointDic[msg.m_nResPointId].allLevelUpTime = msg.m_nUpgradTime ;
       
        EventManager.Notify(EventNames.ResPoint.LevelUp, new object[] { });
    }
    public void OnResPointLvUpCompelete(CMsgResPointUpgradeCompleteRes msg)
    {
        if (!CheckErroInfo(msg.m_nResult))
        {
            return;
        }
        PlayerData.Instance.ResourcePointDic[msg.m_nResPointId].level = msg.m_nResPointLv; 
        PlayerData.Instance.ResourcePointDic[msg.m_nResPointId].startLevelTime = msg.m_lStartUpgradTime; 
        // allLevelUpTime set to 0 marks the upgrade finished while startLevelTime takes the server
        // value.
        PlayerData.Instance.ResourcePointDic[msg.m_nResPointId].allLevelUpTime = 0;
        CostOilRecored(PlayerData.Instance.BasicData.Oil, msg.m_nOil, ECostOilType.FinishUpgradeRefuge);
        PlayerData.Instance.BasicData.Oil = msg.m_nOil;
        // LevelUP runs after level is written, so it sees the new level.
        PlayerData.Instance.ResourcePointDic[msg.m_nResPointId].LevelUP();
        EventManager.Notify(EventNames.ResPoint.LevelUp, new object[] { });
     
    }
    public void OnTrainMercenary(CMsgResPointTrainRes rec)
    {
        if (!CheckErroInfo(rec.m_nResult))
        {
            return;
        }
        PlayerData.Instance.ResourcePointDic[rec.m_nResPointId].startTrainTime = rec.m_lStartTrainTime;
        PlayerData.Instance.ResourcePointDic[rec.m_nResPointId].allTrainTime =  rec.m_nTrainTime;
        PlayerData.Instance.ResourcePointDic[rec.m_nResPointId].trainingMercenary =   rec.m_nMercenaryId;
        // Any positive m_wDoubleExp turns on isSpeedUp; zero turns it off.
        PlayerData.Instance.ResourcePointDic[rec.m_nResPointId].isSpeedUp = rec.m_wDoubleExp > 0 ? true : false;
        PlayerData.Instance.MercenaryDic[rec.m_nMercenaryId].MercenaryStates = EMercenaryStates.TRAIN;
        // Food and bullets are set to the server totals left after paying for training.
        PlayerData.Instance.BasicData.Food = rec.m_nFood;
        PlayerData.Instance.BasicData.Bullets =rec.m_nBullets;
        EventManager.Notify(EventNames.ResPoint.TrainMercenary, new object[] { });
     
    }
    public void OnCompeleteTrainMer(CMsgResPointTrainCompleteRes rec)
    {
        if (!CheckErroInfo(rec.m_nResult))
        {
            return;
        }
        PlayerData.Instance.ResourcePointDic[rec.m_nResPointId].startTrainTime = rec.m_lStartTrainTime;
        PlayerData.Instance.ResourcePointDic[rec.m_nResPointId].allTrainTime = 0;
        PlayerData.Instance.ResourcePointDic[rec.m_nResPointId].isSpeedUp = false;
        // The trainee's id is read before trainingMercenary is cleared below; switching these
        // steps would look up id 0 instead.
        int temid= PlayerData.Instance.ResourcePointDic[rec.m_nResPointId].trainingMercenary;
        PlayerData.Instance.MercenaryDic[temid].MercenaryStates = EMercenaryStates.ACTIVE;
        PlayerData.Instance.MercenaryDic[temid].Exp = rec.m_nExp;
        // Experience is capped at LevelUpConfig.MaxExp; a reported 5200 with a cap of 5000 is
        // stored as 5000.
        if(PlayerData.Instance.MercenaryDic[temid].Exp > Globals.MDataTableManager.GetConfig<LevelUpConfig>().MaxExp)
        {
            PlayerData.Instance.MercenaryDic[temid].Exp = Globals.MDataTableManager.GetConfig<LevelUpConfig>().MaxExp;
        }
            

        PlayerData.Instance.ResourcePointDic[rec.m_nResPointId].trainingMercenary = 0;
        CostOilRecored(PlayerData.Instance.BasicData.Oil, rec.m_nOil, ECostOilType.FinishTrain);
        PlayerData.Instance.BasicData.Oil = rec.m_nOil;
        EventManager.Notify(EventNames.ResPoint.TrainMercenary, new object[] { });
        EventManager.Notify(EventNames.Mercenary.FreshState, new object[] { });
    }
    public void OnRecoverMercenary(CMsgResPointRecoverRes rec)
    {
		if (!CheckErroInfo(rec.m_nResult))
		{
			return;
		}
		PlayerData.Instance.ResourcePointDic[rec.m_nResPointId].startRecoverTime = rec.m_lStartRecoverTime;
       PlayerData.Instance.ResourcePointDic[rec.m_nResPointId].allRecoverTime = rec.m_nRecoverAllTime;
       // The mercenary is recorded on the point and set to RECOVER until
       // OnRecoverMerenaryCompelete sets it ACTIVE.
       PlayerData.Instance.ResourcePointDic[rec.m_nResPointId].recoveringMercenary = rec.m_nMercenaryId;
       PlayerData.Instance.MercenaryDic[rec.m_nMercenaryId].MercenaryStates = EMercenaryStates.RECOVER;
       EventManager.Notify(EventNames.ResPoint.RecoverMercenary, new object[] { });
    }
	public void OnRecoverMerenaryCompelete(CMsgResPointRecoverCompleteRes rec)
	{
		if (!CheckErroInfo(rec.m_nResult))
		{
			return;
		}
		PlayerData.Instance.ResourcePointDic[rec.m_nResPointId].startRecoverTime = rec.m_lStartRecoverTime;
		PlayerData.Instance.MercenaryDic[rec.m_nMercenary].MercenaryStates = EMercenaryStates.ACTIVE;
		PlayerData.Instance.MercenaryDic[rec.m_nMercenary].HP = rec.m_nHp;
		CostOilRecored(PlayerData.Instance.BasicData.Oil, rec.m_nOil, ECostOilType.FinishRecover);
		PlayerData.Instance.BasicData.Oil = rec.m_nOil;
		// This clears the point's gathering list, not its recoveringMercenary field.
		PlayerData.Instance.ResourcePointDic[rec.m_nResPointId].gatheringMercenary.Clear();
		EventManager.Notify(EventNames.ResPoint.RecoverMercenary, new object[] { });
		EventManager.Notify(EventNames.Mercenary.FreshState, new object[] { });
       

	}
    public void OnFreshResourcePointFood(MsgGetResourceFoodRes msg)
    {
        // A point not yet in the dictionary is skipped, but food collected is still added to the
        // player below.
        if (PlayerData.Instance.ResourcePointDic.ContainsKey(msg.nResPointId))
        {
            PlayerData.Instance.ResourcePointDic[msg.nResPointId].FoodBefore = msg.nProduceFood;
            PlayerData.Instance.ResourcePointDic[msg.nResPointId].FoodStartTime = msg.tmGetFoodTime;
        }

        // The player's total and the FreshFood event change only for a positive amount.
        if (msg.nGetFood > 0)
        {
            PlayerData.Instance.BasicData.Food += msg.nGetFood;
            EventManager.Notify(EventNames.ResPoint.FreshFood, new object[] { msg.nGetFood });
        }
    }
    public void OnStartGather(CMsgResPointGatherRes rec)
    {
        if (!CheckErroInfo(rec.m_nResult))
        {
            return;
        }
        // The gathering list is rebuilt from the five id slots; CheckGatherHero skips empty slots.
        PlayerData.Instance.ResourcePointDic[rec.m_nResPointId].startGatherTime = rec.m_lStartGatherTime;
        PlayerData.Instance.ResourcePointDic[rec.m_nResPointId].allGatherTime = rec.m_nGatherTime;
        PlayerData.Instance.ResourcePointDic[rec.m_nResPointId].peopleCount = rec.m_nPeopleNum;
        PlayerData.Instance.ResourcePointDic[rec.m_nResPointId].gatheringMercenary.Clear();
        CheckGatherHero(rec.m_nResPointId, rec.m_nMercId1);
        CheckGatherHero(rec.m_nResPointId, rec.m_nMercId2);
        CheckGatherHero(rec.m_nResPointId, rec.m_nMercId3);
        CheckGatherHero(rec.m_nResPointId, rec.m_nMercId4);
        CheckGatherHero(rec.m_nResPointId, rec.m_nMercId5);
        EventManager.Notify(EventNames.ResPoint.StartGather, new object[] { });
        EventManager.Notify(EventNames.Guidance.StartGather, new object[] { });

    }
    /// <summary>
    /// Ids of zero or less are treated as empty slots. Any other id must exist in MercenaryDic; it
    /// is added to the point, set to GATHER and gets one more gather in its statistics.
    /// </summary>
    private void CheckGatherHero(int resPointId, int id)
    {
        if (id > 0)
        {
            PlayerData.Instance.ResourcePointDic[resPointId].gatheringMercenary.Add(id);
            PlayerData.Instance.MercenaryDic[id].MercenaryStates = EMercenaryStates.GATHER;
            PlayerData.Instance.MercenaryDic[id].StatisitcsData.exporCount++;

        }
    }
    public void OnCompeleteGather(CMsgResPointGatherCompleteRes rec)
    {
        if (!CheckErroInfo(rec.m_nResult))
        {
            return;
        }
        // Zeroing the start time, crew and people count resets the point to idle.
        PlayerData.Instance.ResourcePointDic[rec.m_nResPointId].startGatherTime = 0;
        PlayerData.Instance.ResourcePointDic[rec.m_nResPointId].gatheringMercenary.Clear();
        PlayerData.Instance.ResourcePointDic[rec.m_nResPointId].peopleCount = 0;
        PlayerData.Instance.ResourcePointDic[rec.m_nResPointId].gatherVal = rec.m_nGatherVal;
        CostOilRecored(PlayerData.Instance.BasicData.Oil, rec.m_nOil, ECostOilType.FinishGather);
        PlayerData.Instance.BasicData.Oil = rec.m_nOil;

        // Heroes no longer owned are skipped; the rest return to ACTIVE and add their money.
        foreach (GatheredHero item in rec.m_listHero)
        {
            if (PlayerData.Instance.MercenaryDic.ContainsKey(item.nMercId))
            {
                PlayerData.Instance.MercenaryDic[item.nMercId].MercenaryStates = EMercenaryStates.ACTIVE;
                PlayerData.Instance.MercenaryDic[item.nMercId].Money += item.nMoney;

                // Each non-zero collection id is marked owned with value 1; repeats just write 1
                // again.
                foreach (uint temUint in item.m_listCollection)
                {
                    if (temUint > 0)
                    {
                        PlayerData.Instance.MercenaryDic[item.nMercId].Collections[(int)temUint] = 1;
                    }
                }
                // Bullion is added on top of any existing bullion entry; with no entry one is
                // created only for a positive amount, so zero bullion adds no key.
                if (PlayerData.Instance.MercenaryDic[item.nMercId].Collections.ContainsKey(PlayerData.Instance.DataReadOnly.BullionID))
                {
                    PlayerData.Instance.MercenaryDic[item.nMercId].Collections[PlayerData.Instance.DataReadOnly.BullionID] += item.wBullion;
                }
                else if (item.wBullion > 0)
                {
                    PlayerData.Instance.MercenaryDic[item.nMercId].Collections[PlayerData.Instance.DataReadOnly.BullionID] = item.wBullion;
                }

                // Statistics count every listed collection, zeros included, plus the bullion
                // amount; 3 collections and 20 bullion add 23.
                PlayerData.Instance.MercenaryDic[item.nMercId].StatisitcsData.collectionCount += item.m_listCollection.Count+item.wBullion;
            }

        }

        foreach (var item in PlayerData.Instance.ResourcePointDic[rec.m_nResPointId].gatheringMercenary)
        {
            if (item > 0)
            {
                CheckGatherHero(item);
            }
        }
        // Rewards go through AddItem, which splits basic resources from bag items and returns the
        // merged id-to-amount map for the event.
        Dictionary<int, int> temf = AddItem(rec.m_listItem);
        // Listeners get PassTime's value for the server's gather start time together with the
        // reward map.
        int tem = Globals.MTimeManager.PassTime(rec.m_lStartGatherTime);
        EventManager.Notify(EventNames.ResPoint.CompeleteGather, new object[] {temf,tem });
       

	
	}
    /// <summary>
    /// Single-argument overload: returns an owned mercenary to ACTIVE and ignores ids not in
    /// MercenaryDic.
    /// </summary>
    private void CheckGatherHero(int id)
    {
        if (PlayerData.Instance.MercenaryDic.ContainsKey(id))
        {
            PlayerData.Instance.MercenaryDic[id].MercenaryStates = EMercenaryStates.ACTIVE;

        }
    }
    public void OnDrivePeople(CMsgDrivePeople rec)
    {
        // People is set to the server count, and Amount.Close gets tag 1 (tags 2 and 3 are used by
        // selling and oil-well digging).
        PlayerData.Instance.BasicData.People = rec.m_nPeopleCount;
        EventManager.Notify(EventNames.Amount.Close, new object[] { 1 }); 
    }
    public void OnRefreshHuangryVal(CMsgSetHungryVal rec)
    {
        PlayerData.Instance.BasicData.HungryVal = rec.m_nHungryVal;
        EventManager.Notify(EventNames.People.FreshUI, new object[] { });
        // Each hungry value update also raises Other.GameOver besides refreshing the people UI.
        EventManager.Notify(EventNames.Other.GameOver, new object[] { });
    }
	public void OnRefreshItem(CMsgFreshItem msg)
	{
		// Same absolute-count rule as SetItmeCount: zero or less removes, otherwise the existing
		// entry's Count is overwritten.
		if (msg.m_wCount <= 0)
		{
			PlayerData.Instance.ItemDic.Remove(msg.m_wID);
		}
		else
		{
			PlayerData.Instance.ItemDic[msg.m_wID].Count = msg.m_wCount;
		}
        EventManager.Notify(EventNames.Package.FreshUI, new object[] { });
	}
	#endregion
	#region 道具
	public void OnBuyItem(CMsgBuyItemRes req)
	{
		if (!CheckErroInfo(req.m_nResult))
		{
			return;
		}
		// An owned item gains the bought amount; a new one gets a fresh ItemData keyed by the raw
		// item id.
		if (PlayerData.Instance.ItemDic.ContainsKey(req.m_nID))
		{
			PlayerData.Instance.ItemDic[req.m_nID].Count += req.m_wCount;
		}
		else
		{
			PlayerData.Instance.ItemDic[req.m_nID] = new ItemData(req.m_nID, 1, 0, 255, string.Empty);
			PlayerData.Instance.ItemDic[req.m_nID].Count = req.m_wCount;
		}
		// Money goes down by the entry's Price only when positive; a zero or negative Price leaves
		// Money unchanged.
		if(PlayerData.Instance.ItemDic[req.m_nID].Price>0)
		{
			PlayerData.Instance.BasicData.Money -= PlayerData.Instance.ItemDic[req.m_nID].Price;
		}
        Globals.MSoundManager.PlaySound("SoundPurchaseItems");
        Globals.MUIManager.CreatMessageLabel("Thank you for your patronage!");
	}
    public void OnUseItem(CMsgUseItemRes req)
    {
        if (!CheckErroInfo(req.m_nResult))
        {
            return;
        }
        Dictionary<int, int> temResult= AddItem(req.m_listItem);
        // An empty reward map raises no GiftUse event.
        if (temResult.Count < 1)
        {
            return;
        }
        EventManager.Notify(EventNames.Package.GiftUse, new object[] { temResult, req.m_nItemType });
    }
    /// <summary>
    /// Merges drops into player state. HelpUtil.ConvertItem turns the list into a map of id to
    /// amount; config ids 1, 2, 3, 4, 5 and 9901 add to money, oil, food, bullets, plane oil and
    /// people, and every other id adds to or creates a bag entry. For example (2, 50) adds 50 oil.
    /// The map is returned for display.
    /// </summary>
    private Dictionary<int,int> AddItem(List<DropItem> itmes)
    {
        Dictionary<int, int> temResult = HelpUtil.ConvertItem(itmes);
        ItemConfig temItemConfig = Globals.MDataTableManager.GetConfig<ItemConfig>();
        ItemConfig.ItemObject temItemObject;
        foreach (KeyValuePair<int, int> pair in temResult)
        {
            temItemObject = temItemConfig.GetConfigElementByID(pair.Key);
            // The branch compares the config object's Id, not pair.Key, and each id must be in
            // ItemConfig for this lookup.
            if (temItemObject.Id == 1)
            {
                PlayerData.Instance.BasicData.Money += pair.Value;
            }
            else if (temItemObject.Id == 2)
            {
                PlayerData.Instance.BasicData.Oil += pair.Value;
            }
            else if (temItemObject.Id == 3)
            {
                PlayerData.Instance.BasicData.Food += pair.Value;
            }
            else if (temItemObject.Id == 4)
            {
                PlayerData.Instance.BasicData.Bullets += pair.Value;
            }
            else if (temItemObject.Id == 5)
            {
                PlayerData.Instance.BasicData.PlaneOil += pair.Value;
            }
            else if (temItemObject.Id == 9901)
            {
                PlayerData.Instance.BasicData.People += pair.Value;
            }
            else if (PlayerData.Instance.ItemDic.ContainsKey(pair.Key))
            {
                PlayerData.Instance.ItemDic[pair.Key].Count += pair.Value;
            }
            else
            {
                // New bag items use the same ItemData arguments as OnBuyItem, so ids match ones
                // created there.
                PlayerData.Instance.ItemDic[pair.Key] = new ItemData(pair.Key, 1, 0, 255, string.Empty);
				PlayerData.Instance.ItemDic[pair.Key].Count = pair.Value;
            }
        }
        return temResult;
    }

    /// <summary>
    /// Takes count units, 1 by default, from an owned item: a stack of 3 minus 1 leaves 2, and a
    /// stack of 1 (or any stack not above count) is removed. Ids not owned are ignored.
    /// </summary>
    private void DeleteItem(int id, int count = 1)
    {
        if (PlayerData.Instance.ItemDic.ContainsKey(id))
        {
            if (PlayerData.Instance.ItemDic[id].Count > count)
            {
                PlayerData.Instance.ItemDic[id].Count-=count;
            }
            else
            {
                PlayerData.Instance.ItemDic.Remove(id);
            }
        }

    }
    public void OnSaleItemRes(CMsgSaleItemRes msg)
    {
        if (!CheckErroInfo(msg.m_nResult))
        {
            return;
        }
        if (msg.m_nCount <= 0)
        {
            PlayerData.Instance.ItemDic.Remove(msg.m_wID);
        }
        else
        {
            PlayerData.Instance.ItemDic[msg.m_wID].Count = msg.m_nCount;
        }
        // Money is the server's total after the sale, not an increment.
        PlayerData.Instance.BasicData.Money=msg.lMoney;
        EventManager.Notify(EventNames.Amount.Close, new object[] { 2 }); 
    }
    #endregion
    #region 雇佣兵
    public void OnMercenaryInfo(CMsgMercenary msg)
    {
        // A full roster sync: each listed mercenary is added or updated, then any local one
        // missing from the list is removed.
        List<int> temNowId = new List<int>();
        foreach (TableMercenary temData in msg.m_listMercenary)
        {

            temNowId.Add(temData.nMercenaryID);
            AddMercenary(temData);
        }
        // Removal ids are collected first so MercenaryDic is not changed while its Keys are
        // enumerated.
        List<int> temTobeData = new List<int>();
        foreach (int temId in PlayerData.Instance.MercenaryDic.Keys)
        {
            if (!temNowId.Contains(temId))
            {
                temTobeData.Add(temId);
            }
        }
        foreach (var item in temTobeData)
        {
            PlayerData.Instance.MercenaryDic.Remove(item);
            // Removed mercenaries keep their clue entry, reset to 0, while absent entries are not
            // created.
            if (PlayerData.Instance.MercenaryClues.ContainsKey(item))
            {
                PlayerData.Instance.MercenaryClues[item] = 0;
            }
        }
        // A fixed set of refresh events fires after each sync, whether or not anything changed.
        EventManager.Notify(EventNames.Mercenary.DeleteMercenary, new object[] { });
        EventManager.Notify(EventNames.Mercenary.StartHeadShot, new object[] { });
        EventManager.Notify(EventNames.Mercenary.FreshState, new object[] { });
        EventManager.Notify(EventNames.Other.GameOver, new object[] { });

    }
    public void OnDeleteMercenary(CMsgDeleteMercenary msg)
    {
        // The clue count is zeroed, not removed, matching the sync path in OnMercenaryInfo.
        PlayerData.Instance.MercenaryDic.Remove(msg.m_nMercenaryId);
        if (PlayerData.Instance.MercenaryClues.ContainsKey(msg.m_nMercenaryId))
        {
            PlayerData.Instance.MercenaryClues[msg.m_nMercenaryId] = 0;
        }
        EventManager.Notify(EventNames.Mercenary.DeleteMercenary, new object[] { });
        EventManager.Notify(EventNames.Other.GameOver, new object[] { });
    }
    /// <summary>
    /// Single-mercenary overload: updates or adds one record and passes its id to listeners.
    /// </summary>
    public void OnMercenaryInfo(CMsgMercenaryInfo msg)
    {
        AddMercenary(msg.m_Mercenary);
        EventManager.Notify(EventNames.Mercenary.AddMercenary, new object[] { msg.m_Mercenary.nMercenaryID });
    }
    public void OnMercenaryClueInfo(CMsgMercenaryClueInfo msg)
    {
        if (msg.nActivedCluesNum < 0)
        {
            PlayerData.Instance.MercenaryClues[msg.nMercenaryId] = 0;
        }
        PlayerData.Instance.MercenaryClues[msg.nMercenaryId] = msg.nActivedCluesNum;

    }
    public void OnMercenaryStatus(CMsgMercenaryStatus msg)
    {
        // The raw status number is cast straight to EMercenaryStates with no range check.
        PlayerData.Instance.MercenaryDic[msg.m_nMercenaryId].MercenaryStates = (EMercenaryStates)msg.m_dwStatus;
    }
    /// <summary>
    /// Builds or refreshes a MercenaryData from a server record. The used-weapon and emotion
    /// strings are comma lists; leading '\0' characters are trimmed first, so "\0\012,15" becomes
    /// [12, 15]. int.Parse throws on any token that is not a plain integer, including an empty one
    /// from a trailing comma.
    /// </summary>
    private void AddMercenary(TableMercenary data)
    {
        List<int> temUsedWeapon = new List<int>();
        if (!string.IsNullOrEmpty(data.sUsedWeapId))
        {
            string tem = data.sUsedWeapId;
            tem = tem.TrimStart('\0');
            if (!string.IsNullOrEmpty(tem))
            {
                string[] temIds = tem.Split(',');
                for (int i = 0; i < temIds.Length; i++)
                {
                    temUsedWeapon.Add(int.Parse(temIds[i]));
                }
            }
        }

        List<int> temEmotion = new List<int>();
        if (!string.IsNullOrEmpty(data.sEmotionData))
        {
            string tem = data.sEmotionData;
            tem = tem.TrimStart('\0');
            if (!string.IsNullOrEmpty(tem))
            {
                string[] temIds = tem.Split(',');
                for (int i = 0; i < temIds.Length; i++)
                {
                    temEmotion.Add(int.Parse(temIds[i]));
                }
            }
        }
        MercenaryData temData;
        // An existing object is updated in place, so references held elsewhere see the new values.
        if (PlayerData.Instance.MercenaryDic.ContainsKey(data.nMercenaryID))
        {
            temData = PlayerData.Instance.MercenaryDic[data.nMercenaryID];
        }
        else
        {
            temData = new MercenaryData();
            PlayerData.Instance.MercenaryDic[data.nMercenaryID] = temData;
        }
        temData.SetMercenaryData( data.nMercenaryID,  data.nWeaponId,  data.nExp,  data.nBodyLevel,  data.nHP,  data.nWeaponMasterExp,  data.nHeadShotLv,  data.nLevel, temUsedWeapon);
        temData.StartHeadShotTrain = data.tmStartHeadShotTrainTime;
        temData.DeadTime = data.tmDeathTime;
        temData.CurrentEmotion = data.nEmotionId;
        temData.CurrentEmotionContinueTime = data.nKeepOnTime;
        temData.CurrentEmotionStartTime = data.tmEmotionStartTime;
        temData.ActivedEmontion = temEmotion;
        temData.MercenaryStates =(EMercenaryStates) data.dwStatus;
        temData.StatisitcsData.killNum = data.nKillZombie;
        temData.StatisitcsData.maxCIR = data.nMaxShot ;
        temData.StatisitcsData.headShotCount = data.nShotHead;
        temData.StatisitcsData.skillCount = data.nUseSpecialSkill ;
        temData.StatisitcsData.deadCount = data.nDying ;
        temData.StatisitcsData.battleCount = data.nBattleNum ;
        temData.StatisitcsData.exporCount = data.nGatherNum ;
        temData.StatisitcsData.collectionCount = data.nFindCollection ;
        temData.StatisitcsData.guessWinCount = data.nGamblingWin ;
        temData.Money =data.lMoney;
        // Collections are rebuilt from the record: non-zero ids get 1, and positive bullion is
        // stored under BullionID.
        temData.Collections.Clear();
        foreach (uint temUint in data.m_listCollection)
        {
            if (temUint > 0)
            {
                temData.Collections[(int)temUint]       = 1;
            }
        }
        if (data.dwBullion > 0)
        {
            temData.Collections[PlayerData.Instance.DataReadOnly.BullionID] = data.dwBullion;
        }
        PlayerData.Instance.MercenaryDic[temData.ID] = temData;


    }
    #endregion

    #region 地图
    /// <summary>
    /// Merges resource points from the server, creating ones not yet known. Main points take
    /// upgrade, training, recovery and food timers; Secondary points take their gathering crew,
    /// five id slots each set to GATHER, and their gather counters. Prison and Town points also set
    /// the map-piece count for their area.
    /// </summary>
    public void OnResourcePointInfo(CMsgResourcePoint msg)
    {
        foreach (TableResourcePoint temData in msg.m_listResPoint)
        {
            ResourcePoint temRes = null;
            if (!PlayerData.Instance.ResourcePointDic.ContainsKey(temData.nResPointID))
            {
                PlayerData.Instance.ResourcePointDic[temData.nResPointID] = new ResourcePoint();
            }
            temRes = PlayerData.Instance.ResourcePointDic[temData.nResPointID];
            temRes.SetResourcePoint(temData.nResPointID, temData.byType, temData.dbLevel);
            // Raw status bytes go through ConvertRespointStatus, as in every handler that sets
            // resPoinStatus.
            temRes.resPoinStatus = ConvertRespointStatus(temData.status);
            temRes.attackedOnce = temData.byAttackedOnce == 1;
            temRes.PersonalRecord = temData.nBestBattlePoint;
            temRes.resourceID = temData.nResourceId;
            if (temRes.resPoinType == EResPointType.Main)
            {
                temRes.startLevelTime = temData.tmUpgradeStartTime;
                temRes.allLevelUpTime = temData.nUpgradeTime;
                temRes.startTrainTime = temData.tmTrainStartTime;
                temRes.trainingMercenary = temData.nTrainId;
                temRes.allTrainTime = temData.nTrainTime;
                temRes.isSpeedUp = temData.byTrainSpeedUp == 1 ? true : false;
                temRes.startRecoverTime = temData.tmRecoverStartTime;
                temRes.recoveringMercenary = temData.nRecoverId;
                temRes.allRecoverTime = temData.nRecoverTime;

                temRes.FoodStartTime = temData.tmPreGetFoodTime;
                temRes.FoodBefore = temData.nFinishUpgradeFood;

            }
            else if (temRes.resPoinType == EResPointType.Secondary)
            {
                temRes.gatheringMercenary.Clear();
                temRes.startGatherTime = temData.tmGatherStartTime;
                // Mercenary ids in these slots must already be in MercenaryDic, so the roster
                // message is expected before this one.
                if (temData.nMer1 > 0)
                {
                    temRes.gatheringMercenary.Add(temData.nMer1);
                    PlayerData.Instance.MercenaryDic[temData.nMer1].MercenaryStates = EMercenaryStates.GATHER;
                }
                if (temData.nMer2 > 0)
                {
                    PlayerData.Instance.MercenaryDic[temData.nMer2].MercenaryStates = EMercenaryStates.GATHER;
                    temRes.gatheringMercenary.Add(temData.nMer2);
                }
                if (temData.nMer3 > 0)
                {
                    PlayerData.Instance.MercenaryDic[temData.nMer3].MercenaryStates = EMercenaryStates.GATHER;
                    temRes.gatheringMercenary.Add(temData.nMer3);
                }
                if (temData.nMer4 > 0)
                {
                    PlayerData.Instance.MercenaryDic[temData.nMer4].MercenaryStates = EMercenaryStates.GATHER;
                    temRes.gatheringMercenary.Add(temData.nMer4);
                }
                if (temData.nMer5 > 0)
                {
                    PlayerData.Instance.MercenaryDic[temData.nMer5].MercenaryStates = EMercenaryStates.GATHER;
                    temRes.gatheringMercenary.Add(temData.nMer5);
                }
                temRes.peopleCount = temData.nPeopleCount;
                temRes.allGatherTime = temData.nGatherTime;
                temRes.gatherVal = temData.nStageGatherVal;
                if (temRes.areaBelong == ResourcePoint.Area.Prison || temRes.areaBelong == ResourcePoint.Area.Town)
                {
                    PlayerData.Instance.MapLocation[(byte)temRes.areaBelong] = temData.nActivePice;
                }
            }

            // These fields are set for every point type after the type-specific block; gatherVal
            // is written here again for all types.
            temRes.FCfacor = temData.fFCwhenFall;
            temRes.CurrentStage = temData.nCurrentStage;
            temRes.startSafeTime = temData.tmSafeStartTime;
            temRes.safeTime = temData.nSafeTime;
            temRes.gatherVal = temData.nStageGatherVal;
        }


        // After the merge, point 3000016 becomes a Main point when 3000017 has status None;
        // OnResPointStatus sets it to Endless in the matching case. Both ids must be in the
        // dictionary.
        if (PlayerData.Instance.ResourcePointDic[3000017].resPoinStatus == EResPointStatus.None)
        {
            PlayerData.Instance.ResourcePointDic[3000016].resPoinType = EResPointType.Main;
        }

        EventManager.Notify(EventNames.ResPoint.MapState, new object[] { });
        EventManager.Notify(EventNames.ResPoint.RecoverMercenary, new object[] { });
        EventManager.Notify(EventNames.ResPoint.LevelUp, new object[] { });
        EventManager.Notify(EventNames.ResPoint.TrainMercenary, new object[] { });
        EventManager.Notify(EventNames.ResPoint.StartGather, new object[] { });
    }
    public void OnResPointStatus(CMsgResPointChangeStatus msg)
    {
        // This check reads the status before it is overwritten below, so it applies when 3000017
        // was None before this update.
        if (msg.m_nResPointID == 3000017 && PlayerData.Instance.ResourcePointDic[msg.m_nResPointID].resPoinStatus == EResPointStatus.None)
        {
            PlayerData.Instance.ResourcePointDic[3000016].resPoinType = EResPointType.Endless;
        }
        ResourcePoint temRes = PlayerData.Instance.ResourcePointDic[msg.m_nResPointID];
        temRes.resPoinStatus = ConvertRespointStatus(msg.m_byStatus);
        temRes.activedPice = msg.m_byActivePice;
        temRes.FCfacor = msg.m_fFCwhenFall;
        temRes.safeTime = msg.m_nSafeTime;
        temRes.startSafeTime = msg.m_lSafeStartTime;
        temRes.nResPrefer = msg.nResPrefer;
        temRes.gatherVal = msg.m_nStageGatherVal;
        // A point counts as attacked once its status is not None and a safe period has started.
        if (temRes.resPoinStatus != EResPointStatus.None && msg.m_lSafeStartTime > 0)
        {
            temRes.attackedOnce = true;
        }
       
        // Red or Green status sets the trainer, recoverer and gathering mercenaries back to
        // ACTIVE, skipping ids not owned; the point's own fields for them are left as they are.
        if (temRes.resPoinStatus == EResPointStatus.Red || temRes.resPoinStatus == EResPointStatus.Green)
        {
            int temMerid = temRes.trainingMercenary;
            if (PlayerData.Instance.MercenaryDic.ContainsKey(temMerid))
            {
                PlayerData.Instance.MercenaryDic[temMerid].MercenaryStates = EMercenaryStates.ACTIVE;
            }
            int temMerid2 = temRes.recoveringMercenary;
            if (PlayerData.Instance.MercenaryDic.ContainsKey(temMerid2))
            {
                PlayerData.Instance.MercenaryDic[temMerid2].MercenaryStates = EMercenaryStates.ACTIVE;
            }
            foreach (int item in temRes.gatheringMercenary)
            {
                if (PlayerData.Instance.MercenaryDic.ContainsKey(item))
                {
                    PlayerData.Instance.MercenaryDic[item].MercenaryStates = EMercenaryStates.ACTIVE;
                }
            }
        }

        EventManager.Notify(EventNames.ResPoint.MapState, new object[] { });
    }
    /// <summary>
    /// Remaps raw status bytes onto EResPointStatus: 1 becomes 0 and 3 becomes 4, while other
    /// values pass through; 2 stays 2 and 4 stays 4.
    /// </summary>
    private EResPointStatus ConvertRespointStatus(byte status)
    {
        if (status == 1)
        {
            status = 0;
        }
        else if (status == 3)
        {
            status = 4;
        }
        return (EResPointStatus)status;
    }
    public void OnActiveMap(CMsgActiveMapPieceRes msg)
    {
        // The location is used as a key into Location2Item; one unit of that item is consumed.
        int temItemID= PlayerData.Instance.DataReadOnly.Location2Item[(byte)msg.m_wLocation];
        DeleteItem(temItemID);
        PlayerData.Instance.MapLocation[(byte)msg.m_wLocation] = msg.m_wPieceCount;
        // The OpenMap event fires only when the count reaches exactly MaxMapPiece.
        if (PlayerData.Instance.MapLocation[(byte)msg.m_wLocation] == PlayerData.Instance.DataReadOnly.MaxMapPiece)
        {
            EventManager.Notify(EventNames.Guidance.OpenMap, new object[] { (byte)msg.m_wLocation }); 
        }

    }
    #endregion

    #region 战斗
    public void OnMonsterInfo(CMsgBattleMonsterInfo msg)
    {
        NormalStageData normalStage = new NormalStageData(msg);
        // The plane stored by OnAirplane is sent with the stage; if no plane message arrived since
        // the last result, airplane is null here.
        EventManager.Notify(EventNames.Battle.Start, new object[] { normalStage, airplane });
    }
    /// <summary>
    /// Holds the plane for the next battle, set by OnAirplane and cleared by OnBattleResultRes.
    /// </summary>
    AirplaneData airplane;
    public void OnAirplane(CMsgServerPlaneInfo msg)
    {
        airplane = new AirplaneData(msg);
    }
    public void OnBattleStart(CMsgBattleStartRes msg)
    {
        if (!CheckErroInfo(msg.m_nResult))
        { 
            return; 
        }
    }
    public void OnBattleResultRes(CMsgBattleResultRes msg)
    {
        // The plane is cleared before the result check, so it is dropped even when the result is
        // an error.
        airplane = null;
        if (!CheckErroInfo(msg.m_nResult))
        {
            return;
        }
        // Random-event fights do not touch resource points; other fights update the point's
        // status, safe period and gather value.
        if (BattleManager.Instance.FightType != EFightType.RANDOM_EVENT)
        {
            if (PlayerData.Instance.ResourcePointDic.ContainsKey(msg.m_nRespointID))
            {
                // attackedOnce is set only on a win, using the BattleWin flag already held in
                // PlayerData, not a field of this message.
                if(PlayerData.Instance.BattleWin)
                {
                    PlayerData.Instance.ResourcePointDic[msg.m_nRespointID].attackedOnce = true;
                }
                PlayerData.Instance.ResourcePointDic[msg.m_nRespointID].resPoinStatus= ConvertRespointStatus(msg.m_byStatus); 
                PlayerData.Instance.ResourcePointDic[msg.m_nRespointID].startSafeTime = msg.m_tmSafeStartTime;
                PlayerData.Instance.ResourcePointDic[msg.m_nRespointID].safeTime = msg.m_nSafeTime; 
                PlayerData.Instance.ResourcePointDic[msg.m_nRespointID].gatherVal =msg.m_nStageGatherVal;
            }
            else
            {
                Debug.LogError("CMsgBattleResultRes msg.m_nRespointID = " + msg.m_nRespointID);
            }
           
        }
        EventManager.Notify(EventNames.Battle.Account, new object[] { });

        if ( PlayerData.Instance.BattleWin)
        {
            EventManager.Notify(EventNames.Guidance.FirstWin, new object[] { msg.m_nRespointID });
        }

    }
    #endregion


    #region 油井
    public void OnOilWellInfo(CMsgOilWellInfo msg)
    {
        PlayerData.Instance.OilWellData.Show= msg.m_tblOilWell.byStatus>0;
        PlayerData.Instance.OilWellData.Pos = msg.m_tblOilWell.pos;
        PlayerData.Instance.OilWellData.message = msg.m_tblOilWell.byOilWellTip;
        PlayerData.Instance.OilWellData.CurrentDepth = msg.m_tblOilWell.nCurDepth;
        PlayerData.Instance.OilWellData.TargetDepth = msg.m_tblOilWell.nDestDepth;
        // Costs scale with whole hundreds of current depth because of integer division: depth 250
        // with parameter 3 gives 2 * 3 * 60 = 360.
        PlayerData.Instance.OilWellData.TimeCost =msg.m_tblOilWell.nCurDepth/100* Globals.MDataTableManager.GetFuncParaInt(62)*60;
        PlayerData.Instance.OilWellData.FoodCost = msg.m_tblOilWell.nCurDepth / 100 * Globals.MDataTableManager.GetFuncParaInt(61);
        // A dig start time is kept only while the current depth is below the target; at or past it
        // the time is 0.
        if (msg.m_tblOilWell.nCurDepth < msg.m_tblOilWell.nDestDepth)
        {
            PlayerData.Instance.OilWellData.StartDigTime = msg.m_tblOilWell.tmStartTime;
        }
        else 
        {
            PlayerData.Instance.OilWellData.StartDigTime =0;
        }
        PlayerData.Instance.OilWellData.KeepDigTime = msg.m_tblOilWell.nExploitTime*60;
        List<WellData.WellNode> temWell=  PlayerData.Instance.OilWellData.well;
        temWell.Clear();
        int oilcout = 0;
        // Record index i stands for depth (i + 1) * 100; only amounts above 0 and below 1 << 15
        // (32768) count, so [0, 40] gives one node at depth 200 with 40 oil.
        if (msg.m_tblOilWell.listRecored != null && msg.m_tblOilWell.listRecored.Count > 0)
        {
            for (int i = 0; i < msg.m_tblOilWell.listRecored.Count; i++)
            {
                if (msg.m_tblOilWell.listRecored[i] > 0 && msg.m_tblOilWell.listRecored[i]< (1<<15))
                {
                    temWell.Add(new WellData.WellNode() { depth = (i + 1) * 100, amounts = msg.m_tblOilWell.listRecored[i] });
                    oilcout += msg.m_tblOilWell.listRecored[i];
                }
            }
        }

        PlayerData.Instance.OilWellData.OilGet = oilcout;
        EventManager.Notify(EventNames.OilWell.MapState, new object[] { });
        EventManager.Notify(EventNames.OilWell.Fresh, new object[] { });
    }
    public void OnOilWellFresh(CMsgOilWellFresh msg)
    {
        PlayerData.Instance.OilWellData.TimeCost = msg.m_nDepth / 100 * Globals.MDataTableManager.GetFuncParaInt(62) * 60;
        PlayerData.Instance.OilWellData.FoodCost = msg.m_nDepth / 100 * Globals.MDataTableManager.GetFuncParaInt(61);
        PlayerData.Instance.OilWellData.CurrentDepth = msg.m_nDepth;
        // Amounts outside 1 to 32767 are not added to oil, total or history; depth and costs are
        // still updated.
        if (msg.m_wOil > 0 && msg.m_wOil < (1 << 15))
        {
            PlayerData.Instance.BasicData.Oil += msg.m_wOil;
            PlayerData.Instance.OilWellData.OilGet += msg.m_wOil;
            PlayerData.Instance.OilWellData.well.Add(new WellData.WellNode() { depth = msg.m_nDepth, amounts = msg.m_wOil });
        }
        EventManager.Notify(EventNames.OilWell.Fresh, new object[] { });
    }
    public void OnCompeleteOilWellRes(CMsgCompleteOilWellRes msg)
    {
        if (!CheckErroInfo(msg.m_nResult))
        {
            return;
        }
        string temDeepOil = string.Empty;
        foreach (OilWellRecored temContent in msg.m_RecoredList)
        {
            temDeepOil +=";"+ temContent.wOil;
        }

        List<WellData.WellNode> temWell = PlayerData.Instance.OilWellData.well;
        temWell.Clear();
        // Oil spent to finish is logged from the old total before it is replaced.
        CostOilRecored(PlayerData.Instance.BasicData.Oil, msg.m_nOil, ECostOilType.FinishDigOilWell);
        PlayerData.Instance.BasicData.Oil = msg.m_nOil;
        PlayerData.Instance.OilWellData.StartDigTime = 0;
        PlayerData.Instance.OilWellData.KeepDigTime = 0;
        // Finishing sets the current depth to the target, and costs are recomputed from it as in
        // OnOilWellInfo.
        PlayerData.Instance.OilWellData.CurrentDepth = PlayerData.Instance.OilWellData.TargetDepth;
        PlayerData.Instance.OilWellData.TimeCost = PlayerData.Instance.OilWellData.CurrentDepth / 100 * Globals.MDataTableManager.GetFuncParaInt(62) * 60;
        PlayerData.Instance.OilWellData.FoodCost = PlayerData.Instance.OilWellData.CurrentDepth / 100 * Globals.MDataTableManager.GetFuncParaInt(61);
        // History is rebuilt from the records with the same amount range as the other oil-well
        // handlers, and the accepted amounts are added to OilGet.
        foreach (OilWellRecored item in msg.m_RecoredList)
        {
            if (item.wOil > 0 && item.wOil < (1 << 15))
            {
                temWell.Add(new WellData.WellNode() {depth= item.nDepth , amounts = item.wOil });
                PlayerData.Instance.OilWellData.OilGet += item.wOil;
            }
        }
        EventManager.Notify(EventNames.OilWell.Fresh, new object[] { });
    }
    public void OnDigOilWellRes(CMsgDigOilWellRes msg)
    {
        if (!CheckErroInfo(msg.m_nResult))
        {
            return;
        }
        PlayerData.Instance.BasicData.Food = msg.m_nCurrentFood;
        PlayerData.Instance.OilWellData.StartDigTime = msg.m_tmStartDigTime;
        PlayerData.Instance.OilWellData.KeepDigTime = msg.m_nExploitTime * 60;
        // The new target is the current depth plus the requested depth: 300 plus 200 gives 500.
        PlayerData.Instance.OilWellData.TargetDepth = PlayerData.Instance.OilWellData.CurrentDepth + msg.m_nDepth; 
        // Amount.Close gets tag 3, for the digging dialog.
        EventManager.Notify(EventNames.Amount.Close, new object[] { 3 });
        EventManager.Notify(EventNames.OilWell.Fresh, new object[] { });
    }
    public void OnFreshOilWellStatus(CMsgFreshOilWellStatus msg)
    {
        // Well data is reset before visibility and position are applied.
        PlayerData.Instance.OilWellData.Reset();
        PlayerData.Instance.OilWellData.Show = msg.m_byStatus > 0;
        PlayerData.Instance.OilWellData.Pos = msg.m_pos;
        EventManager.Notify(EventNames.OilWell.MapState, new object[] { });
    }
    public void OnGiveUpOilWell(CMsgGiveUpOilWell msg)
    {
        PlayerData.Instance.OilWellData.Reset();
        EventManager.Notify(EventNames.OilWell.GiveUp, new object[] { });

    }
    public void OnOilWellTips(CMsgOilWellTips msg)
    {
        PlayerData.Instance.OilWellData.message = msg.m_byTipsID;
        EventManager.Notify(EventNames.OilWell.ShowTip, new object[]{});
    }
    #endregion
    #region 死亡潮汐和无尽
    public void OnUnlimitedFresh(CMsgFreshUnlimitedMode msg)
    {
        PlayerData.Instance.UnlimitedModeData.StartSafeTime = msg.m_lStartSafeTime;
        PlayerData.Instance.UnlimitedModeData.AllSafeTime = msg.m_nSafeTime;
        PlayerData.Instance.UnlimitedModeData.pretKilling = msg.m_nPrePlayerKill;
        PlayerData.Instance.UnlimitedModeData.currentKilling = msg.m_nCurrentKill;
        PlayerData.Instance.UnlimitedModeData.recentKilling = msg.m_nRecentKill;
        PlayerData.Instance.UnlimitedModeData.bestKilling = msg.m_nBestKill;
        PlayerData.Instance.UnlimitedModeData.paraInc = msg.m_fParam;
        EventManager.Notify(EventNames.Unlimited.RefreshInfo, new object[] { });
    }
    public void OnUnlimitedStart(CMsgUnlimitedMode msg)
    {
        PlayerData.Instance.UnlimitedModeData.StartSafeTime=msg.m_tblUnlimitedMode.tmStartSafeTime;
        PlayerData.Instance.UnlimitedModeData.AllSafeTime = msg.m_tblUnlimitedMode.nSafeTime;
        PlayerData.Instance.UnlimitedModeData.pretKilling= msg.m_tblUnlimitedMode.nPrePlayerKill;
        PlayerData.Instance.UnlimitedModeData.currentKilling = msg.m_tblUnlimitedMode.nCurrentKill;
        PlayerData.Instance.UnlimitedModeData.recentKilling = msg.m_tblUnlimitedMode.nRecentKill;
        PlayerData.Instance.UnlimitedModeData.bestKilling= msg.m_tblUnlimitedMode.nBestKill;
       // BitConverter.GetBytes then ToSingle at offset 0 reads the first four bytes of fParam as a
       // float, unlike OnUnlimitedFresh, which assigns m_fParam directly.
       byte[] tem= BitConverter.GetBytes (msg.m_tblUnlimitedMode.fParam);
       PlayerData.Instance.UnlimitedModeData.paraInc = BitConverter.ToSingle(tem, 0);
        EventManager.Notify(EventNames.Unlimited.RefreshInfo, new object[] { });
    }
    public void OnFreshDeadTideItems(CMsgFreshDeadTideItems msg)
    {
        Debug.Log("Rec OnFreshDeadTideItems");
        // The drop list is rebuilt; entries with a zero count are skipped.
        PlayerData.Instance.DeadTideData.items.Clear();
        foreach(DropItem item in msg.m_listItem)
        {
            if (item.nItemNum == 0) continue;
            DeadTide.DopItems items = new DeadTide.DopItems();
            items.count = item.nItemNum;
            items.id = item.nItemType;
            PlayerData.Instance.DeadTideData.items.Add(items);
        }
        EventManager.Notify(EventNames.DeadTide.DeadTideOver, new object[] { });
        EventManager.Notify(EventNames.DeadTide.DeadTideOverIMT, new object[] { });
    }
    public void OnFreshDeadTide(CMsgFreshDeadTide msg)
    {
        PlayerData.Instance.DeadTideData.path= msg.m_listPath;
        PlayerData.Instance.DeadTideData.startTime = msg.m_lBase;
        PlayerData.Instance.DeadTideData.keepTime = msg.m_wKeepTime;
        PlayerData.Instance.DeadTideData.SetStatus( msg.m_byStatus);
        PlayerData.Instance.DeadTideData.refugetRespoint = msg.m_nRefugeId;
        // Every status other than DO starts the dead-tide manager's state check; DO raises the
        // start event and WARNING also raises the show event.
        if (PlayerData.Instance.DeadTideData.status != DeadTide.DEAD_TIDE_STATUS.DEAD_TIDE_STATUS_DO)
        {
            Globals.MDeadTideManager.StartCheckState();
        }
        if (PlayerData.Instance.DeadTideData.status == DeadTide.DEAD_TIDE_STATUS.DEAD_TIDE_STATUS_DO)
        {
            EventManager.Notify(EventNames.DeadTide.DeadTideStart, new object[] { });
        }
        if ( PlayerData.Instance.DeadTideData.status == DeadTide.DEAD_TIDE_STATUS.DEAD_TIDE_STATUS_WARNING)
        {
            EventManager.Notify(EventNames.DeadTide.DeadTideShow, new object[] { });
        }
        if (PlayerData.Instance.BasicData.GMLEVEL > 0)
        {
            EventManager.Notify(EventNames.Other.GMToolTestZombie, new object[] { });
        }
        // Queued messages are sent once dead-tide data arrives, and the first arrival after login
        // also marks the game HasLogin.
        Globals.MNetManager.SendTempMessage();
        if (Globals.GameState != Globals.EGameState.HasLogin)//游戏还没初始化时才进行初始化通信，否则通信落后
        {
            EventManager.Notify(EventNames.LoginGame.HasMapData, new object[] { });
            Globals.GameState = Globals.EGameState.HasLogin;
        }
       
    }

    public void OnDeadTideRefugeWillFall(CMsgDeadTideSetRefugeRes msg)
    {
        PlayerData.Instance.DeadTideData.refugeWillFall = msg.willFall;
    }
    #endregion
    #region mvp
    public void OnFreshRandomEvent(CMsgFreshRandomEvent msg)
    {
        EventsInfoConfig temconfig = Globals.MDataTableManager.GetConfig<EventsInfoConfig>();
        EventsInfoConfig.EventsInfoObject Temsudata;
        RandomEvent.RdmEvent temData;
        RandomEventInfo temInfo;
        for (int i = 0; i < msg.eventInfo.Count; i++)
        {
            temInfo = msg.eventInfo[i];
            Temsudata = temconfig.GetConfigElementByID(temInfo.nEventId);
            if (Temsudata == null)
            {
                continue;
            }
            temData = new RandomEvent.RdmEvent();
            temData.ID = temInfo.nEventId;
            // AutoShow is true for config types 2 and 6; BattleField is parsed only for battle
            // events, leaving 0 if the text is not an integer.
            temData.AutoShow = Temsudata.Tpye==2||Temsudata.Tpye==6;
            temData.isBattleEvent = Temsudata.IsBatleEvent;
            if (temData.isBattleEvent)
            {
                int.TryParse(Temsudata.BattleField, out temData.BattleField);
            }
            // Positions are clamped to the map bounds before they are stored.
            temData.eventLocation = CheckLocation(msg.eventInfo[i].ptEventLocation);
            // byFreshType 1 adds or replaces the event; any other value removes it if present.
            if (temInfo.byFreshType == 1)
            {
                PlayerData.Instance.RandomEventData.RdmEvts[temData.ID] = temData;
            }
            else
            {
                if (PlayerData.Instance.RandomEventData.RdmEvts.ContainsKey(temData.ID))
                {
                    PlayerData.Instance.RandomEventData.RdmEvts.Remove(temData.ID);
                }
            }
        }
        EventManager.Notify(EventNames.RandomEvent.MapFresh, new object[] { });
    }
    /// <summary>
    /// Clamps a position to x in [-2356, 450] and y in [-805, 207]: (-3000, 300) becomes (-2356,
    /// 207). Vector2 is a struct, so the caller's value is untouched and the clamped copy is
    /// returned.
    /// </summary>
    private Vector2 CheckLocation(Vector2 position)
    {
       
        if (position.x < -2356)
        {
            position.x = -2356;
        }
        else if (position.x > 450)
        {
            position.x = 450;
        }

        if (position.y > 207)
        {
            position.y = 207;
        }
        else if (position.y < -805)
        {
            position.y = -805;
        }

        return  position;
    }
    public void OnHandleRandomEventRes(CMsgHandleRandomEventRes msg)
    {

        object[] temp = new object[] { msg.m_wNodeId, msg.optionIds };
        // Fresh is raised if UI_Event is open, otherwise Open, with the same node and option data.
        if (Globals.MUIManager.GetUI<UI_Event>() != null)
        {
            EventManager.Notify(EventNames.RandomEvent.Fresh, temp);
        }
        else
        {
            EventManager.Notify(EventNames.RandomEvent.Open, temp);
        }

    }
    public void OnHandRandomEventItem(CMsgHandRandomEventItem msg)
    {
        Dictionary<Int32, Int32> temResult = new Dictionary<int, int>();
        // Uses the ref overload of ConvertItem into an empty map and then the same allocation
        // rules as AddItem.
        HelpUtil.ConvertItem(ref temResult, msg.items);
        ItemConfig temItemConfig = Globals.MDataTableManager.GetConfig<ItemConfig>();
        ItemConfig.ItemObject temItemObject;
        foreach (KeyValuePair<int, int> pair in temResult)
        {
            temItemObject = temItemConfig.GetConfigElementByID(pair.Key);
            if (temItemObject.Id == 1)
            {
                PlayerData.Instance.BasicData.Money += pair.Value;
            }
            else if (temItemObject.Id == 2)
            {
                PlayerData.Instance.BasicData.Oil += pair.Value;
            }
            else if (temItemObject.Id == 3)
            {
                PlayerData.Instance.BasicData.Food += pair.Value;
            }
            else if (temItemObject.Id == 4)
            {
                PlayerData.Instance.BasicData.Bullets += pair.Value;
            }
            else if (temItemObject.Id == 5)
            {
                PlayerData.Instance.BasicData.PlaneOil += pair.Value;
            }
            else if (temItemObject.Id == 9901)
            {
                PlayerData.Instance.BasicData.People += pair.Value;
            }
            else if (PlayerData.Instance.ItemDic.ContainsKey(pair.Key))
            {
                PlayerData.Instance.ItemDic[pair.Key].Count += pair.Value;
            }
            else
            {
                PlayerData.Instance.ItemDic[pair.Key] = new ItemData(pair.Key, 1, 0, 255, string.Empty);
                PlayerData.Instance.ItemDic[pair.Key].Count = pair.Value;
            }
        }
        // The drop event depends on the open window: UI_Event first, then UI_Drama, otherwise the
        // standalone drop view.
        if (Globals.MUIManager.GetUI<UI_Event>() != null)
        {

            EventManager.Notify(EventNames.RandomEvent.FreshDrop, new object[] { temResult});

        }
        else if (Globals.MUIManager.GetUI<UI_Drama>() != null)
        {
            EventManager.Notify(EventNames.Guidance.Drop, new object[] { temResult });
        }
        else
        {
            EventManager.Notify(EventNames.RandomEvent.OpenDrop, new object[] { temResult });
        }
    }

    #endregion
    #region 武器爆炸金币
    public void OnBuyCollectionRes(CMsgBuyCollectionRes msg)
    {
        EventManager.Notify(EventNames.Mercenary.FreshCollection, new object[] {  });
    }
    public void OnCollectionInfo(CMsgCollection msg)
    {
        foreach (TableCollection temData in msg.m_listItem)
        {
            // Counts are merged per collection id without clearing, so ids absent from the message
            // keep their old counts.
            PlayerData.Instance.Collections[temData.nCollectionId] = (uint)temData.nCollectionNum;
        }
    }
    #endregion
    #region 无线电信息
    public void OnRadioInfo(CMsgRadioMsgInfo msg)
    {
        foreach (TableRadio item in msg.m_listItem)
        {
            RadioMessage temR = new RadioMessage();
            temR.ID =item.nRadioId;
            // Type 6 messages are skipped; types missing from RadioMsgTypeState are logged and
            // skipped, so only known types get stored.
            if (item.wType == 6)
            {
                continue;
            }
            else if (Globals.MRadioManager.RadioMsgTypeState.ContainsKey((byte)item.wType))
            {
                // Type holds the state object from the manager's table, so messages of one type
                // share it.
                temR.Type = Globals.MRadioManager.RadioMsgTypeState[(byte)item.wType];
            }
            else
            {
                Debug.LogError(item.wType + "radio message error");
			  continue;
            }
            temR.BirthTime = item.nStartTime;
            // A message is read when byIsNew is 0.
            temR.HasRead = item.byIsNew == 0;
            temR.Params = item.arrDetailInfo;
            temR.Des = item.des;
            temR.Tilte = item.title;
            Globals.MRadioManager.AllRadioMsg[item.nRadioId] = temR;
        }
        EventManager.Notify(EventNames.Radio.NewMsg, new object[] {});
    }
    public void OnRadioStateInfo(CMsgRadioState msg)
    {
        foreach (UInt16 item in msg.m_listItem)
        {

            // Each listed type must already be in RadioMsgTypeState; its shared state is marked
            // ignored.
            Globals.MRadioManager.RadioMsgTypeState[ (byte)item].HasIngnore = true;
        }
    }
    #endregion
    #region 成就
    public void OnAchievementInfo(CMsgAchievementInfo msg)
    {
        // Achievements are reset before the progress list is applied; ids not in AchivementInID
        // are only logged.
        PlayerData.Instance.Achievement.InitData();
        int temindex = 0;
        foreach (TableAchievement item in msg.m_listItem)
        {
            if (PlayerData.Instance.Achievement.AchivementInID.ContainsKey(item.nAchievementId))
            {
                PlayerData.Instance.Achievement.AchivementInID[item.nAchievementId].Numerator = item.nProgress;
                PlayerData.Instance.Achievement.AchivementInID[item.nAchievementId].HasGet = item.byGetReward == 1;
            }
            else
            {
                Debug.Log(item.nAchievementId + "index=" + temindex + "key=" + item.nAchievementId);

            }
            temindex++;
        }

        PlayerData.Instance.Achievement.FreshData();
        EventManager.Notify(EventNames.AchievenMent.NewMsg, new object[] { });
    }
    public void OnAchievementFresh(CMsgAchievementFresh msg)
    {
        // This single update also calls InitData first, then sets one achievement's progress and
        // reward flag.
        PlayerData.Instance.Achievement.InitData();
        if (PlayerData.Instance.Achievement.AchivementInID.ContainsKey(msg.ti.nAchievementId))
        {
            PlayerData.Instance.Achievement.AchivementInID[msg.ti.nAchievementId].Numerator = msg.ti.nProgress;
            PlayerData.Instance.Achievement.AchivementInID[msg.ti.nAchievementId].HasGet = msg.ti.byGetReward == 1;
            PlayerData.Instance.Achievement.FreshData();
            EventManager.Notify(EventNames.AchievenMent.NewMsg, new object[] { });
        }
        else
        {
            Debug.LogError("CMsgAchievementFresh"+ msg.ti.nAchievementId);
        }
    }
    public void OnAchievementGetRewardRes(CMsgAchieveGetRewardRes msg)
    {
      
        // Taking a reward sets progress to the denominator, so the achievement shows as complete.
        PlayerData.Instance.Achievement.AchivementInID[msg.id].Numerator = PlayerData.Instance.Achievement.AchivementInID[msg.id].Denominator;
        PlayerData.Instance.Achievement.AchivementInID[msg.id].HasGet = true;
        PlayerData.Instance.Achievement.FreshData();
        EventManager.Notify(EventNames.AchievenMent.Fresh, new object[] {msg.id });
    }
    #endregion
    #region 机场
    public void OnFightPlaneInfo(CMsgFightPlanetInfo msg)
    {
        // The plane table is rebuilt from the message, keyed by plane id.
        PlayerData.Instance.AirportData.Planes.Clear();
        foreach (TableFightPlane item in msg.m_listItem)
        {
            Airport.FightPlane temPlane = new Airport.FightPlane();
            temPlane.MaxOIl = item.nOil;
            temPlane.ID = item.nId;
            temPlane.Level = item.wLevel;
            PlayerData.Instance.AirportData.Planes[temPlane.ID] = temPlane;
        }
    }
    public void OnUpgradeFightPlane(CMsgUpgradePlane msg)
    {
        if (msg.nId > 0)
        {
            // The level goes up by one locally; the id must be in Planes, and ids of zero or less
            // are ignored.
            PlayerData.Instance.AirportData.Planes[msg.nId].Level++;
        }
    }
    #endregion
    #region 游戏追逐1-2
    public void OnUpgradePlanInfo(CMsgUpgradePlanRes msg)
    {
        if (CheckErroInfo(msg.wResult))
        {
            EventManager.Notify(EventNames.PlanRemould.Fresh, new object[] { });
        }
    }
    #endregion

    #region 军事行动
    public void OnMilitaryActionInfo(CMsgMilitaryActionInfo msg)
    {
        PlayerData.Instance.MilActitonData.isApply = msg.m_byIsApply > 0;
       
        PlayerData.Instance.MilActitonData.remainSecond = msg.m_nRemainSecond;
        // The current server time is stored with remainSecond to mark when that count was
        // received.
        PlayerData.Instance.MilActitonData.stateChangeTime= Globals.MTimeManager.ServerLongTimeNow();
        PlayerData.Instance.MilActitonData.militaryActstatus =(MilitaryActionData.MILITARY_ACTION_STATUS)msg.m_byStatus;
        PlayerData.Instance.MilActitonData.canGetAward = msg.m_byGetAward > 0;
        Globals.MMilitaryActionManager.Init();
    }
    public void OnMilitaryGroupRes(CMsgMAGroupInfo msg)
    {
        PlayerData.Instance.MilActitonData.GroupItems = null;
        // The group array is replaced by one sized to the incoming list, in the same order.
        PlayerData.Instance.MilActitonData.GroupItems = new MilitaryActionData.MilitaryGroupItem[msg.MilitaryrankInfoList.Count];
        for (int i=0;i< PlayerData.Instance.MilActitonData.GroupItems.Length;i++)
        {
            MilitaryActionData.MilitaryGroupItem temItem = new MilitaryActionData.MilitaryGroupItem();
            temItem.id = msg.MilitaryrankInfoList[i].roleId;
            temItem.name = msg.MilitaryrankInfoList[i].roleName;
            temItem.killNum = msg.MilitaryrankInfoList[i].nKillNum;
            temItem.tmSignTime= msg.MilitaryrankInfoList[i].tmSignTime;
            PlayerData.Instance.MilActitonData.GroupItems[i] = temItem;
        }
        // The apply prompt reads isApply and canGetAward set by OnMilitaryActionInfo, so that
        // message must come first to be current.
        if (!PlayerData.Instance.MilActitonData.isApply&& !PlayerData.Instance.MilActitonData.canGetAward)
        {
            EventManager.Notify(EventNames.MilitaryRwdInfo.Apply, new object[] { });
        }
        EventManager.Notify(EventNames.MilitaryRwdInfo.FreshRank, new object[] { });
    }
    public void OnMilitaryRwdRes(CMsgGetMARewardRes msg)
    {
        if (CheckErroInfo(msg.byResult))
        {
            EventManager.Notify(EventNames.MilitaryRwdInfo.GetReward, new object[] { });
        }
    }
    #endregion
    #region 排行榜
    public void OnRankListFresh(CMsgRankRes msg)
    {
        PlayerData.Instance.RankingData.RankItemsData.Clear();
        // A separate map of the same items goes to listeners, while RankItemsData keeps them; a
        // repeated roleId keeps the last entry.
        Dictionary<ulong, RankingItem> temRankingItems = new Dictionary<ulong, RankingItem>();
        foreach (RankInfo item in msg.rankInfoList)
        {
            RankingItem temItem=new RankingItem();
            temItem.rank = item.rank;
            temItem.id = item.roleId;
            temItem.name = item.roleName;
            temItem.count =item.rankPoint;
            PlayerData.Instance.RankingData.RankItemsData[item.roleId] = temItem;
            temRankingItems[item.roleId] = temItem;
        }
       EventManager.Notify(EventNames.RankEvent.Fresh, new object[] { temRankingItems });
    }
    #endregion
    #region 兑换
    public void OnTrade(CMsgTradeRes msg)
    {
        ECostOilType temType = ECostOilType.ExchageAmmo;
        // Types 1 to 4 add llCurValue to food, bullets, money or plane oil; any other type adds
        // nothing but is still logged under ExchageAmmo.
        switch (msg.byType)
        {
            case 1:
                PlayerData.Instance.BasicData.Food += (int)msg.llCurValue;
                temType = ECostOilType.ExchageFood;
                break;
            case 2:
                PlayerData.Instance.BasicData.Bullets+=(int)msg.llCurValue;
                temType = ECostOilType.ExchageAmmo;
                break;
            case 3:
                PlayerData.Instance.BasicData.Money+=(long)msg.llCurValue;
                temType = ECostOilType.ExchageMoney;
                break;
            case 4:
                PlayerData.Instance.BasicData.PlaneOil  += (int)msg.llCurValue; ;
                temType = ECostOilType.ExchageFuel;
                break;
        }
        // The oil paid is logged from the old total before it is replaced by wCurOil.
        CostOilRecored(PlayerData.Instance.BasicData.Oil, msg.wCurOil, temType);
        PlayerData.Instance.BasicData.Oil=msg.wCurOil;
        EventManager.Notify(EventNames.Other.Trade, new object[] { });
    }
    #endregion

    #region Zombie manual
    public void OnZombieManualInfo(CMsgZombieManualInfo msg)
    {
        PlayerData.Instance.ZombieAltData.HasNewZombie = msg.hasNew;
        // The zombie id list is rebuilt from the message.
        PlayerData.Instance.ZombieAltData.ZombiesIdData.Clear();
        foreach (var item in msg.nZombiedIdsList)
        {
            PlayerData.Instance.ZombieAltData.ZombiesIdData.Add(item.zombied);
        }
    }
    #endregion
    #region 聊天
    public void OnFreshsChatRes(CMsgRefreshChatRes msg)
    {
        Debug.Log("roleID=" + msg.ddRoleId + ";content=" + msg.strChatInfo + ";name=" + msg.strName + ";isMyWorld=" + msg.bMyWord);
        EventManager.Notify(EventNames.Chat.CommonFresh, new object[] {msg });
    }
    public void OnFreshsChatP2PMine(CMsgMyP2pChatInfoRes msg)
    {
        EventManager.Notify(EventNames.Chat.P2PMessageMine, new object[] { msg });
    }
    public void OnFreshsChatP2PFriend(CMsgOtherP2pChatInfoRes msg)
    {
        EventManager.Notify(EventNames.Chat.P2PMessageFriend, new object[] { msg });
    }
    public void OnFreshsChatMA(CMsgMAChatInfoRes msg)
    {
        EventManager.Notify(EventNames.Chat.MAMessage, new object[] { msg });
    }
    public void OnRecevSendBack(CMsgChatP2PRes msg)
    {
        EventManager.Notify(EventNames.Chat.SendBack, new object[] { });
    }
    public void OnLoginChatServer(CMsgChatLoginRes msg)
    {
        if (CheckErroInfo(msg.nResult))
        {
        }
    }
    public void OnFastLoginChatServer(CMsgChatFastLoginRes msg)
    {
        if (CheckErroInfo(msg.nResult))
        {
            Debug.Log("has fast login chat sever");
        }
    }
    public void OnMAChatFresh(CMsgRefreshMAChatRes msg)
    {
        EventManager.Notify(EventNames.Chat.MAFresh, new object[] {msg });
        UnityEngine.Debug.Log("recevie msg: " +  msg.strChatInfo);
    }
    public void OnMAChatRes(CMsgMaChatRes msg)
    {
        // Result 0 raises MAResult; result 1 shows a label with RemainTime; other results do
        // nothing.
        if (msg.wResult == 0)
        {
            EventManager.Notify(EventNames.Chat.MAResult, new object[] { });
        }
        else if (msg.wResult == 1)
        {
            Globals.MUIManager.CreatMessageLabel("禁言剩余时间 : " + msg.RemainTime);
        }
    }
    #endregion
    #region 资源点战斗积分排行榜
    public void OnBattleMyRank(CMsgBattleRankMyRes msg)
    {
        EventManager.Notify(EventNames.ResPointRankInfo.FreshMy, new object[] { msg});
    }
    public void OnBattleTopRank(CMsgBattleRankTopRes msg)
    {
        EventManager.Notify(EventNames.ResPointRankInfo.FreshTop, new object[] { msg});
    }
    public void OnFreshBattleRankAccount(CMsgRefreshBattleRank msg)
    {
        EventManager.Notify(EventNames.ResPointRankInfo.Account, new object[] { msg.nMyBestRank });
    }
    #endregion

    #region 加密
    public void OnAesKeyReturn(CMsgMsgReturnRsaPublicKey msg)
    {
        // Key bytes from UEncrypt.ConvertFromPemPublicKey go to NetSender before the login
        // request, so login follows the key exchange.
        byte[] temKey = UEncrypt.ConvertFromPemPublicKey(msg.AesKey);
        NetSender.Instance.OnSendAesKey(temKey);
        NetSender.Instance.OnLoginReq();
    }

    #region 删除角色
    public void OnDeleteRoleReturn( CMsgDeleteRoleRes msg) {
        // After a role is deleted the game restarts through Main.StartGame.
        Main.StartGame();
    }
    #endregion
    #endregion

    #region UWP

    public void OnOrderBack(CMsgOrderRes msg)
    {
        // The shared overload applies the purchase; this caller then raises UWP_Pay_Over with the
        // same result and item.
        OnOrderBack(msg.byResult, msg.nItemId);
        EventManager.Notify(EventNames.SDK.UWP_Pay_Over, new object[] { msg.byResult, msg.nItemId });
    }
    /// <summary>
    /// Applies a purchase when result is 0. Ids of 100 or more are discount bags: their RealReward
    /// text goes through RandomHelper.GetDropList and every entry is added as a bag item, even ids
    /// AddItem would count as money or oil, then the bag leaves AllDiscount. Lower ids add the
    /// PurchaseConfig entry's Oil. A non-zero result only raises the event.
    /// </summary>
    private void OnOrderBack(byte result,int itemID)
    {
        Debug.Log("purchaser result =" + result + "-" + itemID);
        if (result == 0)
        {
            if (itemID>=100)
            {
                DiscountConfig.DiscountObject TemDisobj;
                if (Globals.MDataTableManager.GetConfig<DiscountConfig>()._dictDiscountObject.TryGetValue(itemID, out TemDisobj)&&TemDisobj!=null)
                {
                    string temReward = TemDisobj.RealReward;
                    Dictionary<int, int> temResult = RandomHelper.GetDropList(temReward);
                    foreach (KeyValuePair<int, int> pair in temResult)
                    {
                        if (!PlayerData.Instance.ItemDic.ContainsKey(pair.Key))
                        {
                            PlayerData.Instance.ItemDic[pair.Key] = new ItemData(pair.Key, 1, 0, 255, string.Empty);
                        }
                        PlayerData.Instance.ItemDic[pair.Key].Count += pair.Value;
                    }

                   
                }
                Globals.MUIManager.CreatMessageLabel(1003803);
                PlayerData.Instance.AllDiscount.Remove(itemID);

            }
            else
            {
                PurchaseConfig.PurchaseObject itemobj = Globals.MDataTableManager.GetConfig<PurchaseConfig>()._dictPurchaseObject[itemID];
                if (itemobj != null)
                {
                    int tempItemID = itemobj.Oil;
                    PlayerData.Instance.BasicData.Oil += tempItemID;
                    Globals.MUIManager.CreatMessageLabel(1003803);
                }
                else
                {
                    Debug.LogError("did not find " + itemID + " in PurchaseConfig");
                }
            }
        }
        EventManager.Notify(EventNames.SDK.UWP_Pay_Over, new object[] { result, itemID });
    }

    public void OnBindAccoutBack(CMsgBindAccountRes msg)
    {
        EventManager.Notify(EventNames.SDK.UWP_BIND_ACCOUNT, new object[] { msg.byResult});
    }

    public void OnLogOut()
    {
        string temMsg = Language.Instance.GetWord(1004204);
        // The confirm box restarts the game when confirmed.
        Globals.MUIManager.CreatMBSuerDo((GameObject obj) =>
        {
            Main.StartGame();
        }, "Error. " + temMsg);
    }
    #endregion
    #region 引导

    public void OnUpdateMainGuideRes(CMsgUpdateMainGuideRes msg)
    {
    }

    #endregion
    #region 公告
    public void OnNoticeInfo(MsgNoticeInfo msg)
    {
        // A notice whose ID is already stored is ignored.
        for (int i=0;i<PlayerData.Instance.AllSystemNotice.Count;i++)
        {
            if (PlayerData.Instance.AllSystemNotice[i].ID == msg.id)
            {
                return;
            }
        }
        SystemNoticeItem item = new SystemNoticeItem();
        item.Title = msg.title;
        item.Time = msg.time;
        item.ID = msg.id;
        item.Content = msg.content;
        PlayerData.Instance.AllSystemNotice.Add(item);
        bool temHasNew = true;
        // HasNewNotice is true unless the id is in GameDefine.NoticeIDs, and each new notice
        // overwrites it, so it follows the newest one only.
        for (int i = 0; i < GameDefine.NoticeIDs.Length; i++)
        {
            if (GameDefine.NoticeIDs[i] == msg.id)
            {
                temHasNew = false;
            }
        }
        PlayerData.Instance.HasNewNotice = temHasNew;
    }
    #endregion
    #region 签到

    public void OnSignBack(MsgSignRes msg)
    {
        if (!CheckErroInfo(msg.byResult))
        {
            return;
        }
        // The day index set before the request is marked 1 (signed); a day of 6 also marks index
        // 7. sigingDay is then set to byte.MaxValue so no day is pending.
        int tem = PlayerData.Instance.SignUp.sigingDay;
        PlayerData.Instance.SignUp.Signed[tem] = 1;
        if (tem == 6)
        {
            PlayerData.Instance.SignUp.Signed[7] = 1;
        }
        PlayerData.Instance.SignUp.sigingDay = byte.MaxValue;
        Dictionary<int, int> Dics = AddItem(msg.m_listItem);
        EventManager.Notify(EventNames.Other.Sign, new object[] { Dics, false });
    }
    public void OnSignMissingBack(MsgSignRes msg)
    {
        if (!CheckErroInfo(msg.byResult))
        {
            return;
        }
        int tem = PlayerData.Instance.SignUp.sigingDay;
        // Catch-up sign-ins mark the day 2, not 1, and the event's trailing flag is true.
        PlayerData.Instance.SignUp.Signed[tem] = 2;
        if (tem == 6)
        {
            PlayerData.Instance.SignUp.Signed[7] = 1;
        }
        PlayerData.Instance.SignUp.sigingDay = byte.MaxValue;
        Dictionary<int, int> Dics = AddItem(msg.m_listItem);
        EventManager.Notify(EventNames.Other.Sign, new object[] { Dics, true});
    }

    #endregion
    #region google支付
    public void OnGoogleOrderRes(MsgGoogleOrderRes msg)
    {
        OnOrderBack(msg.byResult, (int)msg.wItemId);
        EventManager.Notify(EventNames.SDK.UWP_Pay_Over, new object[] { msg.byResult, msg.wItemId });
    }

    #endregion
    #region 兑换码
    public void OnExchangeCodeRes(MsgExchangeCodeRes msg)
    {
        // Rewards are added before byResult is read; listeners get both.
        Dictionary<int, int> Dics=   AddItem(msg.m_listItem);
        EventManager.Notify(EventNames.Other.Exchange, new object[] { msg.byResult, Dics });
    }

    #endregion

    #region log 
    /// <summary>
    /// 消耗油记录
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    /// <param name="CostType"></param>
    private void CostOilRecored( int  from,int  to ,ECostOilType CostType)
    { 
 
        // Only a drop in oil is logged, with value from - to: 120 to 80 logs 40, while a rise or
        // no change logs nothing. The type goes as its name string, so names, not numbers, tell
        // the types apart.
        if (from > to)
        {
			int value = from - to;
            GA.Buy(CostType.ToString(), UMNumber.One, value);
        }
    }
  
    /// <summary>
    /// Only names reach the log through ToString, so the explicit 2 on FinishRecover does not
    /// change what is sent.
    /// </summary>
    enum ECostOilType
    {
        FinishGather,
        FinishRecover = 2,
        FinishTrain,
        FinishUpgradeRefuge,
        FinishHeadShotTrain,
        FinishDigOilWell,

        ExchageMoney,
        ExchageFood,
        ExchageAmmo,
        ExchageFuel
    }
    #endregion
    #region 公用
    /// <summary>
    /// Returns true only for MSG_SUCCESS; any other code is logged as four hex digits, e.g. 255 as
    /// "00FF", and false is returned so callers stop.
    /// </summary>
    private bool CheckErroInfo(int result)
    {
        switch ((NET_ERROR_DEF)result)
        {
            case NET_ERROR_DEF.MSG_SUCCESS:
                return true;
            default:
                Debug.LogError(result.ToString("X4"));
                break;
        }
        return false;
    }

    #endregion
}
