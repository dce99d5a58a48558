/*
 * Turns game actions into outgoing request packets. Each method creates one packet, copies its
 * arguments into the packet's fields, and passes it to Send on one of three Globals connections.
 * Where a field needs it, ints are narrowed to ushort or byte and bools become 1 or 0. The server
 * list request uses Globals.MLSNetManager, chat login and military-action chat use
 * Globals.MCSNetManager, and every other request uses Globals.MNetManager. The class keeps no
 * state, but a few methods read or write PlayerData, GameDefine or Umeng analytics as a side
 * effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



public class NetSender {
	/// <summary>
	/// Created once during type initialization; the class has no fields, so the single instance
	/// only groups the senders.
	/// </summary>
	private static readonly NetSender m_sInstance = new NetSender();
	public static NetSender Instance { get { return m_sInstance; } }



	#region Game Server request function


	public void OnServerListReq() {
		CServerListReq pPacket = new CServerListReq();
		// Platform type, server id and platform uid all come from GameDefine, so those must be set
		// before the server list is requested.
		pPacket.SetPlatform((ushort)GameDefine.PlatformType);
		pPacket.SetServerId((ushort)GameDefine.ServerId);
		pPacket.SetPlatformUid(GameDefine.PlatformId);
		Globals.MLSNetManager.Send(pPacket);
	}

	public void OnLoginChatReq() {
		CLoginChatReq pPacket = new CLoginChatReq();
		pPacket.SetPlatform((ushort)GameDefine.PlatformType);
		// The chat login fills its server id from GameDefine.Publisher rather than
		// GameDefine.ServerId, and goes to the chat connection instead of the game connection.
		pPacket.SetServerId((ushort)GameDefine.Publisher);
		pPacket.SetPlatformUid(GameDefine.PlatformId);
		Globals.MCSNetManager.Send(pPacket);
	}

	public void OnFastLoginChatReq() {
		CFastLoginChatReq pPacket = new CFastLoginChatReq();
		// The fast logins send PlayerData.Instance.BasicData.ServerID as the role id, read at call
		// time, so the basic player data must already be loaded.
		pPacket.SetRoleId(PlayerData.Instance.BasicData.ServerID);
		Globals.MCSNetManager.Send(pPacket);
	}

	public void OnLoginReq() {
		CLoginReq pPacket = new CLoginReq();
		// Same three identity fields as the chat login, with the server id again taken from
		// GameDefine.Publisher, but sent on the game connection.
		pPacket.SetServerId((ushort)GameDefine.Publisher);
		pPacket.SetPlatform((ushort)GameDefine.PlatformType);
		pPacket.SetPlatformUid(GameDefine.PlatformId);
		Globals.MNetManager.Send(pPacket);
	}

	public void OnFastLoginReq() {
        Debug.Log("fast login");
		CFastLoginReq pPacket = new CFastLoginReq();
		pPacket.SetRoleId(PlayerData.Instance.BasicData.ServerID);
		Globals.MNetManager.Send(pPacket);
	}

	public void OnSaleItem(int itemId, int count) {
		CMsgSaleItemReq pPacket = new CMsgSaleItemReq();
		pPacket.m_nID = itemId;
		// The cast keeps only the low 16 bits: a count of 70000 is sent as 4464, and -1 wraps to
		// 65535. OnBuyItem narrows its count the same way.
		pPacket.m_wCount = (ushort)count;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnBuyItem(int itemId, int count = 1) {
		CMsgBuyItemReq pPacket = new CMsgBuyItemReq();
		pPacket.m_nID = itemId;
		pPacket.m_wCount = (ushort)count;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnUseItem(int itemId, int count = 1) {
		CMsgUseItemReq pPacket = new CMsgUseItemReq();
		pPacket.m_nID = itemId;
		// Unlike the sale and buy requests, the count is assigned without a cast, so it is not
		// narrowed here.
		pPacket.m_wCount = count;
		Globals.MNetManager.Send(pPacket);
	}

	/// <summary>
	/// The item id arrives already as ushort; this packet type differs from the CMsgActiveMapPiece
	/// sent by OnAcitveMapPiece.
	/// </summary>
	public void OnActiveMapPiece(ushort itemId) {
		CMsgActiveMapPieceReq pPacket = new CMsgActiveMapPieceReq();
		pPacket.m_nID = itemId;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnStrengthenWeaponReq(int mercenaryID) {
		CMsgStrengthenWeaponReq pPacket = new CMsgStrengthenWeaponReq();
		pPacket.m_nMercenaryId =mercenaryID;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnRefromWeaponReq(int mercenrayId, int weaponId) {
		CMsgReformWeaponReq pPacket = new CMsgReformWeaponReq();
		pPacket.m_nMercenaryId = mercenrayId;
		pPacket.m_nWeaponId = weaponId;
		Globals.MNetManager.Send(pPacket);
	}

	/// <summary>
	/// Item id and item count travel with the mercenary id; nothing in this method checks that the
	/// player holds that many items.
	/// </summary>
	public void OnWeaponMasterReq(int mercenaryId, int itemId, int itemNum) {
		CMsgWeaponMasterReq pPacket = new CMsgWeaponMasterReq();
		pPacket.m_nMercenaryId = mercenaryId;
		pPacket.m_nItemId = itemId;
		pPacket.m_nItemNum = itemNum;
		Globals.MNetManager.Send(pPacket);
	}
		

	public void OnUpgradPhysiqueReq(int mercenaryId, int durgId) {
		CMsgBodyLvReq pPacket = new CMsgBodyLvReq();
		pPacket.m_nMercenaryId = mercenaryId;
		pPacket.m_nDrugId = durgId;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnHeadShotTrainReq(int mercenaryId) {
		CMsgHeadShotReq pPacket = new CMsgHeadShotReq();
		pPacket.m_nMercenaryId = mercenaryId;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnCompleteHeadShotTrainReq(int mercenaryId, bool bBuyOil=false) {
		CMsgHeadShotCompleteReq pPacket = new CMsgHeadShotCompleteReq();
		pPacket.m_nMercenaryId = mercenaryId;
		// The optional bBuyOil flag becomes 1 or 0 in a ushort field; every request here with a
		// bBuyOil parameter encodes it this way.
		pPacket.m_wBuyOil = (ushort)(bBuyOil ? 1 : 0);
		Globals.MNetManager.Send(pPacket);
	}
		
	public void OnActiveClueReq(int mercenaryId) {
		CMsgActiveClueReq pPacket = new CMsgActiveClueReq();
		pPacket.m_nMercenaryId = mercenaryId;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnRescueMercenaryReq(int mercenaryId) {
		CMsgRescueMercenaryReq pPacket = new CMsgRescueMercenaryReq();
		pPacket.m_nMercenaryId = mercenaryId;
		Globals.MNetManager.Send(pPacket);
	}

	/// <summary>
	/// Starting an upgrade and completing it are separate requests keyed by the same resource point
	/// id; OnPointLvUpCompeleteReq sends the completion.
	/// </summary>
	public void OnPointLvUpReq(int resPointId) {
		CMsgResPointUpgradeReq pPacket = new CMsgResPointUpgradeReq();
		pPacket.m_nResPointId = resPointId;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnPointLvUpCompeleteReq(int resPointId, bool bBuyOil = false) {
		CMsgResPointUpgradeCompleteReq pPacket = new CMsgResPointUpgradeCompleteReq();
		pPacket.m_nResPointId = resPointId;
		pPacket.m_wBuyOil = (ushort)(bBuyOil ? 1 : 0);
		Globals.MNetManager.Send(pPacket);
    }

	public void OnResPointTrainReq(int resPointId,int mercenaryId,int trainTime,bool doubleExp=false) {
		CMsgResPointTrainReq pPacket = new CMsgResPointTrainReq();
		pPacket.m_nResPointId = resPointId;
		pPacket.m_nMercenaryId = mercenaryId;
		pPacket.m_nTrainTime = trainTime;
		// The double experience choice is encoded like bBuyOil, as ushort 1 or 0.
		pPacket.m_wDoubleExp = (ushort)(doubleExp ? 1 : 0);
		Globals.MNetManager.Send(pPacket);
	}

	public void OnResPointTrainCompeleteReq(int resPointId,bool bBuyOil=false) {
		CMsgResPointTrainCompleteReq pPacket = new CMsgResPointTrainCompleteReq();
		pPacket.m_nResPointId = resPointId;
		pPacket.m_wBuyOil = (ushort)(bBuyOil ? 1 : 0);
		Globals.MNetManager.Send(pPacket);
	}

	public void OnRecoverMercenary(int resPointId, int mercenaryId) {
		CMsgResPointRecoverReq pPacket = new CMsgResPointRecoverReq();
		pPacket.m_nMercenaryId = mercenaryId;
		pPacket.m_nResPointId = resPointId;
		Globals.MNetManager.Send(pPacket);
	}

	/// <summary>
	/// Completing a recovery is keyed by resource point id only, without the mercenary id.
	/// </summary>
	public void OnRecoverMercenarCompeletey(int resPointId,bool bBuyOil=false) {
		CMsgResPointRecoverCompleteReq pPacket = new CMsgResPointRecoverCompleteReq();
		pPacket.m_nResPointId = resPointId;
		pPacket.m_wBuyOil = (ushort)(bBuyOil ? 1 : 0);
		Globals.MNetManager.Send(pPacket);
	}

	/// <summary>
	/// Up to five mercenary ids are spread over the fixed fields m_nMercId1 to m_nMercId5 in list
	/// order. Ids beyond the fifth are dropped, and with fewer ids the later fields keep the
	/// packet's default. The people count is sent separately and is not derived from the list size.
	/// </summary>
	public void OnGather(int resPointId, List<int> mercenaryIds, int people) {
		CMsgResPointGatherReq pPacket = new CMsgResPointGatherReq();
		pPacket.m_nResPointId = resPointId;
		// i is 1-based: it is incremented before the switch, so the first list item goes to
		// m_nMercId1.
		int i = 0;
		foreach (int item in mercenaryIds) {
			i++;
			switch (i) {
				case 1:
					pPacket.m_nMercId1 = item;
					break;
				case 2:
					pPacket.m_nMercId2 = item;
					break;
				case 3:
					pPacket.m_nMercId3 = item;
					break;
				case 4:
					pPacket.m_nMercId4 = item;
					break;
				case 5:
					pPacket.m_nMercId5 = item;
					break;
				default:
					break;
			}
		}

		pPacket.m_nPeopleNum = people;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnGatherComplete(int resPointId, bool bBuyOil = false) {
		CMsgResPointGatherCompleteReq pPacket = new CMsgResPointGatherCompleteReq();
		pPacket.m_nResPointId = resPointId;
		pPacket.m_wBuyOil = (ushort)(bBuyOil ? 1 : 0);
		Globals.MNetManager.Send(pPacket);
	}

	public void OnDrivePeople(int people) {
		CMsgDrivePeople pPacket = new CMsgDrivePeople();
		pPacket.m_nPeopleCount = people;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnSetName(string name) {
		CMsgSetName pPacket = new CMsgSetName();
		pPacket.m_sName = name;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnBattleStart(EFightType type, int resPointID) {
		CMsgBattleStart pPacket = new CMsgBattleStart();

		// The enum is narrowed to a byte, so EFightType values must fit in 0 to 255 to arrive
		// intact.
		pPacket.byType = (byte)type;
		pPacket.nRespointID = resPointID;
		Globals.MNetManager.Send(pPacket);
	}
		

	/// <summary>
	/// team must hold at least five entries, or indexing it throws IndexOutOfRangeException;
	/// entries past the fifth are ignored.
	/// </summary>
	public void OnSetFromation(byte index, int[] team) {
		CMsgSetFormation pPacket = new CMsgSetFormation();
		pPacket.wIndex = index;
		for (int i = 0; i < 5; i++) {
			pPacket.m_Formation[i] = team[i];
		}

		Globals.MNetManager.Send(pPacket);
	}

	/// <summary>
	/// Reports a finished battle in three parts. A header carries result, bullets, helicopter
	/// calls, drop count (gleenSkillNum narrowed to ushort) and battle points. Then comes one
	/// FightedMercenary per fought hero, and finally one monster status block per stage wave.
	/// </summary>
	public void OnBattleOver(int resPointID, byte fightType, short rlt, int bulletCost, Dictionary<int, FightedHero> fightedDic, NormalStageData stageData, int gleenSkillNum, int callHelicopterCount, int battlePoints) {
		CMsgBattleResultReq pPacket = new CMsgBattleResultReq();

			pPacket.nResPointID = resPointID;
		pPacket.m_Bullets = bulletCost;
		// Side effect before sending: PlayerData.Instance.BattleWin is set true only when rlt is
		// 1, and false for any other result code.
		PlayerData.Instance.BattleWin = rlt == 1 ? true : false;
		pPacket.nCallPlane = callHelicopterCount;
		pPacket.m_byWin = rlt;
		pPacket.wDropCount = (ushort)gleenSkillNum;
		pPacket.nBattlePoint = battlePoints;
		// The mercenary count equals the number of dictionary entries, matching the loop below,
		// which adds one entry per value.
		pPacket.m_wMercenaryCount = (ushort)fightedDic.Count;
	
        foreach (var item in fightedDic.Values) {
			var info = new FightedMercenary();
			// A negative final hp is clamped to 0 on the caller's FightedHero object itself, so
			// the dictionary passed in is changed too.
			if (item.finallHp < 0) {
				item.finallHp = 0;
			}

			// The sent experience is the total, not the gain alone: start 120 and gain 30 send
			// 150.
			info.m_nExp = item.addExp + item.startExp;
			info.m_nHp = item.finallHp;
			// Every hero id must be a key in PlayerData.Instance.MercenaryDic, or the lookup
			// throws KeyNotFoundException. The battle statistics come from that record, not from
			// FightedHero.
			info.nKillZombie = PlayerData.Instance.MercenaryDic[item.id].StatisitcsData.killNum;
			info.nMaxShot = PlayerData.Instance.MercenaryDic[item.id].StatisitcsData.maxCIR;
			info.nShotHead = PlayerData.Instance.MercenaryDic[item.id].StatisitcsData.headShotCount;
			info.nUseSpecialSkill = PlayerData.Instance.MercenaryDic[item.id].StatisitcsData.skillCount;
			info.nGamblingWin = PlayerData.Instance.MercenaryDic[item.id].StatisitcsData.guessWinCount;
			info.nEmotionNum = PlayerData.Instance.MercenaryDic[item.id].StatisitcsData.emotionInBattle;
			info.m_nEmotionID = PlayerData.Instance.MercenaryDic[item.id].CurrentEmotion;
			info.m_nId = item.id;

			// Emotions activated in battle are the tail of ActivedEmontion after the count
			// recorded at the start. With 2 at the start and 5 now, the count is 3, and entries 2,
			// 3 and 4 are copied to slots 0, 1 and 2.
			info.m_addedEmotionCount = (byte)(PlayerData.Instance.MercenaryDic[item.id].ActivedEmontion.Count - item.StartEmitonActivedCount);
			info.m_addedEmotion = new byte[info.m_addedEmotionCount];
			if (info.m_addedEmotionCount > 0) {
                for (int i = item.StartEmitonActivedCount; i < PlayerData.Instance.MercenaryDic[item.id].ActivedEmontion.Count; i++) {
					info.m_addedEmotion[i-item.StartEmitonActivedCount] = (byte)PlayerData.Instance.MercenaryDic[item.id].ActivedEmontion[i];
				}
			}

			pPacket.m_listMercenary.Add(info);
		}
	
		pPacket.m_wMonsterGroupCount = (ushort)stageData.allMonster.monsterWaves.Count;
		int count = 0;

        // monsterState is consumed as one flat run of statuses in wave order, and each wave takes
        // the next slice. Waves of 3 and 4 monsters get positions 0 to 2 and 3 to 6, while count
        // tracks where the next slice starts.
        foreach (var item in stageData.allMonster.monsterWaves) {
			var info = new BattleMonsterResultInfo();
			info.wGroupId = item.id;
			info.wMonsterCount = (ushort)item.monsters.Count;
			info.szMonsterStatus = new byte[info.wMonsterCount];
			// BlockCopy offsets count bytes, and monsterState must hold at least as many bytes as
			// all waves' monsters together, or the copy throws ArgumentException.
			Buffer.BlockCopy(stageData.monsterState.ToArray(), count, info.szMonsterStatus, 0, info.wMonsterCount);
			count += info.wMonsterCount;
			pPacket.m_listMonsterInfo.Add(info);
		}

		Globals.MNetManager.Send(pPacket);
	}

	public void OnGiveUpOilWell() {
		CMsgGiveUpOilWell pPacket = new CMsgGiveUpOilWell();
		Globals.MNetManager.Send(pPacket);
	}
	public void OnCompleteOilWell(){
		CMsgCompleteOilWell pPacket = new CMsgCompleteOilWell();
		Globals.MNetManager.Send(pPacket);
	}	

	public void OnDigOilWell(int depth)
	{
		CMsgDigOilWellReq pPacket = new CMsgDigOilWellReq();
		pPacket.m_nDepth = depth;
		Globals.MNetManager.Send(pPacket);
	}

	 public void OnOilWellTips()
	{
		CMsgOilWellTips pPacket = new CMsgOilWellTips();
		Globals.MNetManager.Send(pPacket);
	}

	/// <summary>
	/// Each plane gets one ClientPlaneInfo with one status byte per parachute: 1 if clicked, 0 if
	/// not. A plane with three parachutes where only the second was clicked sends 0, 1, 0.
	/// </summary>
	public void OnPlaneInfo(AirplaneData data) {
		CMsgClientPlaneInfo pPacket = new CMsgClientPlaneInfo();
		// The plane count is cast to byte, so it matches the list only while there are at most 255
		// planes.
		pPacket.m_byPlaneCount = (byte)data.PlaneList.Count;
        foreach (var item in data.PlaneList) {
			var info = new ClientPlaneInfo();
			info.m_byType = (byte)item.planeType;
			info.m_szStatus = new byte[item.parachuteList.Count];
            for (int i = 0; i < item.parachuteList.Count; i++) {
				info.m_szStatus[i] = (byte)(item.parachuteList[i].clicked ?1:0);
			}
			pPacket.m_listPlaneInfo.Add(info);
		}

		Globals.MNetManager.Send(pPacket);
	}

	/// <summary>
	/// Sends a different packet type from OnActiveMapPiece, with the int piece id narrowed to
	/// ushort.
	/// </summary>
	public void OnAcitveMapPiece(int pieceId) {
		CMsgActiveMapPiece pPacket = new CMsgActiveMapPiece();
		pPacket = new CMsgActiveMapPiece();
		pPacket.m_pieceId = (ushort)pieceId;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnResetUnlimitedMode(int resPointID) {
		CMsgUnlimitedModeReset pPacket = new CMsgUnlimitedModeReset();
		pPacket.m_nResPointID = resPointID;
		Globals.MNetManager.Send(pPacket);
    }

	#region deadtide

	public void OnMapFallByDeadTide(int respointID) {
		CMsgMapFallByDeadTide pPacket = new CMsgMapFallByDeadTide();
		// These dead tide requests set needResponse to false, as do the chat record, military chat
		// and own-rank requests further down; the top-rank request does not.
		pPacket.needResponse = false;
		pPacket.m_nResPointID = respointID;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnDeadTideSetRefuge(int respointID) {
		CMsgDeadTideSetRefuge pPacket = new CMsgDeadTideSetRefuge();
		pPacket.needResponse = false;
		pPacket.m_nResPointID = respointID;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnDeadTideOver() {
		CMsgDeadTideDone pPacket = new CMsgDeadTideDone();
		pPacket.needResponse = false;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnDeadTideGetState() {
		CMsgDeadTideGetState pPacket = new CMsgDeadTideGetState();
		pPacket.needResponse = false;
		Globals.MNetManager.Send(pPacket);
	}

	/// <summary>
	/// The two test requests carry no fields and leave needResponse at its default, unlike the
	/// other dead tide requests.
	/// </summary>
	public void OnDeadTideTest() {
		CMsgDeadTideTest pPacket = new CMsgDeadTideTest();
		Globals.MNetManager.Send(pPacket);
	}

	public void OnDeadTideTestFastShow() {
		CMsgDeadTideTestFastShow pPacket = new CMsgDeadTideTestFastShow();
		Globals.MNetManager.Send(pPacket);
	}

	#endregion

	#region guide

	public void OnDeleteRole() {
		CMsgDeleteRole pPacket = new CMsgDeleteRole();
		Globals.MNetManager.Send(pPacket);
	}

	public void OnGuideSubUpdate(byte id) {
		CMsgUpdateGuideSubReq pPacket = new CMsgUpdateGuideSubReq();
		pPacket.m_wID = id;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnGuideMainUpdate(ushort id) {
		// The local guide step is updated before Send is called, and the same step number is then
		// reported to Umeng as the user level. The sub-step update uses a byte id instead of a
		// ushort.
		GameDefine.GuidanceStep = id;
		CMsgUpdateGuideMainReq pPacket = new CMsgUpdateGuideMainReq();
		pPacket.m_wID = id;
		Globals.MNetManager.Send(pPacket);

		Umeng.GA.SetUserLevel(id);
	}
	#endregion


	public void OnBuyCollecton(int collectionID, int mercenaryId, int money, int bullion) {
		CMsgBuyCollectionReq pPacket = new CMsgBuyCollectionReq();
		pPacket.nCollectionId = collectionID;
		pPacket.nMercenaryId = mercenaryId;
		// money is an int copied into llMoney; bullion is sent alongside it, for one collection
		// and one mercenary.
		pPacket.llMoney = money;
		pPacket.nBullion = bullion;
		Globals.MNetManager.Send(pPacket);
	}


	/// <summary>
	/// Key -1 marks the player's own money and fills llPlayerMoney. Every other key is a mercenary
	/// id, added to m_ListMercenaryMoney with its amount. Without a -1 key, llPlayerMoney keeps its
	/// default.
	/// </summary>
	public void OnAccountGamblingMoney(Dictionary<int, long> info) {
		CMsgGamblingMoney pPacket = new CMsgGamblingMoney();
		foreach (var item in info) {
			if (item.Key == -1) {
				pPacket.llPlayerMoney = item.Value;
			} else {
				var moneyInfo = new MercenaryMoney();
				moneyInfo.nMercenaryId = item.Key;
				moneyInfo.llMoney = item.Value;

				pPacket.m_ListMercenaryMoney.Add(moneyInfo);
			}
		}
		Globals.MNetManager.Send(pPacket);
	}

	public void OnHandleRandomEvent(int id, ushort openIndex = 0) {
		CMsgHandleRandomEvent pPacket = new CMsgHandleRandomEvent();
		pPacket.eventId = id;
		pPacket.optionIndex = openIndex;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnRadioMsgUpdate(int id, byte updataType) {
		CMsgUpdateRadio pPacket = new CMsgUpdateRadio();
		pPacket.id = id;
		pPacket.byUpdateType = updataType;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnRadioIngnore(byte id, bool ign) {
		CMsgIgnoreRadio pPacket = new CMsgIgnoreRadio();
		pPacket.wType = id;
		// The ignore flag is sent as a bool rather than as a 1/0 number like bBuyOil.
		pPacket.bIngnore = ign;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnAchievementGet(int id) {
		CMsgAchievementGetReward pPacket = new CMsgAchievementGetReward();
		pPacket.nAchievementId = id;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnAchievementUpdate(ushort id, int value) {
		CMsgAchievementUpdate pPacket = new CMsgAchievementUpdate();
		pPacket.wAchievementType = id;
		pPacket.nValue = value;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnRankInfos(byte typeContent, byte arrType) {
		CMsgRankReq pPacket = new CMsgRankReq();
		pPacket.byType = typeContent;
		pPacket.byGetType = arrType;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnTrade(byte tp, int val) {
		CMsgTradeReq pPacket = new CMsgTradeReq();
		pPacket.byType = tp;
		pPacket.wCount = val;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnUnlockZombieManual(List<int> newMonster) {
		CMsgUnlockZombieManual pPacket = new CMsgUnlockZombieManual();
		pPacket.nZombiedIds = newMonster;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnSetCurrentFormationIndex(byte index) {
		CMsgSetCurrentFormationReq pPacket = new CMsgSetCurrentFormationReq();
		// Selects the current formation by the same byte index that OnSetFromation uses to store
		// one.
		pPacket.wIndex = index;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnUpgradeFightPlane(int id) {
		CMsgUpgradePlane pPacket = new CMsgUpgradePlane();
		pPacket.nId = id;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnUpdateFightOilPlane(int id, int oil) {
		CMsgUpdatePlaneOilReq pPacket = new CMsgUpdatePlaneOilReq();
		pPacket.nPlaneId = id;
		pPacket.nUseOil = oil;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnMilitaryActApllay() {
		CMsgMilitaryActApply pPacket = new CMsgMilitaryActApply();
		Globals.MNetManager.Send(pPacket);
	}

	public void OnMilitaryGetGroupInfo() {
		CMsgGetMAGroupInfo pPacket = new CMsgGetMAGroupInfo();
		Globals.MNetManager.Send(pPacket);
	}

	public void OnMilitaryGetRwdInfo() {
		CMsgGetMAReward pPacket = new CMsgGetMAReward();
		Globals.MNetManager.Send(pPacket);
	}

	#region gm

	/// <summary>
	/// The GM command type and float parameter array are passed through as given, with no length or
	/// range checks here.
	/// </summary>
	public void OnGMCommone(ushort id, float[] paras) {
		CMsgGMReq pPacket = new CMsgGMReq();
		pPacket.wCmdType = id;
		pPacket.fPrams = paras;
		Globals.MNetManager.Send(pPacket);
	}

	#endregion

	public void OnChatGetRecord() {
		CMsgChatRecordReq pPacket = new CMsgChatRecordReq();
		pPacket.needResponse = false;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnChatP2PReq(string info, ulong id = 0) {
		CMsgChatP2PReq pPacket = new CMsgChatP2PReq();
		pPacket.ddRoleId = id;
		pPacket.strChatInfo = info;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnChatMilitaryActionReq(string info) {
		CMsgChatMilitaryAction pPacket = new CMsgChatMilitaryAction();
		pPacket.needResponse = false;
		pPacket.strChatInfo = info;
		// Military action chat is the only chat message here sent through Globals.MCSNetManager;
		// chat record and peer-to-peer chat use the game connection.
		Globals.MCSNetManager.Send(pPacket);
	}

	public void OnGetBattleRankMyReq(int resPointID) {
		CMsgGetBattleRankMyReq pPacket = new CMsgGetBattleRankMyReq();
		pPacket.needResponse = false;
		pPacket.nResPointId = resPointID;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnGetBattleRankTopReq(int resPointID) {
		CMsgGetBattleRankTopReq pPacket = new CMsgGetBattleRankTopReq();
		pPacket.nResPointId = resPointID;
		Globals.MNetManager.Send(pPacket);
	}

	public void OnConnnectReq() {
		CMsgConnnectReq pPacket = new CMsgConnnectReq();
		Globals.MNetManager.Send(pPacket);
	}

	public void OnSendAesKey(byte[] keys) {
		CMsgSendAesKey pPacket = new CMsgSendAesKey();
		pPacket.byKey = keys;
		Globals.MNetManager.Send(pPacket);
	}


	public void OnSendPayOrder(string tradno,string uid,int itemId)
	{
		CMsgOrderReq pPacket = new CMsgOrderReq();
		pPacket.nItemId = itemId;
		pPacket.strTradeNo = tradno;
		pPacket.strUid = uid;
		Globals.MNetManager.Send(pPacket);
	}
	public void OnBlindAccount(PlatformType platform,byte[] arrPlatformUid)
	{
		CMsgBindAccountReq pPacket = new CMsgBindAccountReq();
		// The platform enum is narrowed to ushort, and the uid bytes go through SetPlatformUid
		// rather than a direct field.
		pPacket.wPlatform =(ushort)platform;
		pPacket.SetPlatformUid(arrPlatformUid);
		Globals.MNetManager.Send(pPacket);
	}

	public void GetResorceFood(int restID)
	{
		CMsgC2GSGetResFoodReq pPacket = new CMsgC2GSGetResFoodReq();
		pPacket.nResPointId = restID;
		Globals.MNetManager.Send(pPacket);
	}

	public void ReadZombieManual(){
		CMsgC2GSReadZombieManual pPacket = new CMsgC2GSReadZombieManual();
		Globals.MNetManager.Send(pPacket);
	}

	public void SignMissingReq(byte day)
	{
		MsgSignMissingReq pPacket = new MsgSignMissingReq();
		// The missed day is a byte; SignReq below sends a sign-in request with no fields.
		pPacket.byDay = day;
		Globals.MNetManager.Send(pPacket);
	}

	public void SignReq()
	{
		MsgSignReq pPacket = new MsgSignReq();
		Globals.MNetManager.Send(pPacket);
	}




	public void GoogleOrderReq(int id, string token)
	{
		Debug.LogFormat("purchaser {0}",id);
		MsgGoogleOrderReq pPacket = new MsgGoogleOrderReq();
		// The purchase id is narrowed to ushort for the packet, while the AllGoods lookup below
		// uses the full int id.
		pPacket.wItemId = (ushort)id;
		pPacket.token = token;
		Globals.MNetManager.Send(pPacket);

		// Analytics are recorded after Send, and only for ids present in
		// Globals.MIAPManager.AllGoods. They report that item's Price once with PaySource.Source9.
		if(Globals.MIAPManager.AllGoods.ContainsKey(id)) {
			Umeng.GA.Pay(Globals.MIAPManager.AllGoods[id].Price, Umeng.GA.PaySource.Source9, 1);
		}
	}

	/// <summary>
	/// Same flow as GoogleOrderReq, but the payment is reported to Umeng with PaySource.AppStore.
	/// </summary>
	public void IOSOrderReq(int id, string token)
	{
		Debug.LogFormat("purchaser {0}",id);
		MsgIOSOrderReq pPacket = new MsgIOSOrderReq();
		pPacket.wItemId = (ushort)id;
		pPacket.token = token;
		Globals.MNetManager.Send(pPacket);

		if(Globals.MIAPManager.AllGoods.ContainsKey(id)) {
			Umeng.GA.Pay(Globals.MIAPManager.AllGoods[id].Price, Umeng.GA.PaySource.AppStore, 1);
		}
	}

	/// <summary>
	/// The exchange code string is sent unchanged, with no trimming or validation here.
	/// </summary>
	public void GetExchage(string code)
	{
		MsgExchangeCodeReq pPacket = new MsgExchangeCodeReq();
		pPacket.code = code;
		Globals.MNetManager.Send(pPacket);
	}

	#endregion
}
