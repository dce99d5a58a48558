/*
 * Links the game-server session to the rest of the client. It reacts to login, connection errors
 * and network errors with loading indicators, message boxes and reconnect attempts, parks outgoing
 * messages while disconnected, and turns received packets into typed messages. Send appends to
 * sendList when connected and to sendListTemp otherwise, and it remembers the latest message that
 * needs a response in tempNeedResponseMsg. On a network error, SaveTempMsgList puts that pending
 * message at the front of sendListTemp and empties sendList; SendTempMessage later moves the
 * parked messages back. OnRecvData chooses a message type from the leading 2-byte id, parses the
 * packet and queues it in recvList. OnHandleMessage then hands messages to NetReceiver methods
 * chosen by the same id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static CommonPlugins.Net;
using UnityEngine;

public class GSNetMgr : NetMgr
{
    private bool findError = false;
    /// <summary>
    /// The most recently sent message that expects an answer. Send sets it, OnRecvData clears it
    /// when a message with confirmRev arrives (the dead-tide refresh excepted), and SaveTempMsgList
    /// parks it for replay after a network error. Only one is held, so a second such send replaces
    /// the first before it is answered.
    /// </summary>
    private CGameMessage tempNeedResponseMsg;
    /// <summary>
    /// True when the next network error may reconnect without asking the player. OnNetError sets it
    /// to false after starting an automatic reconnect, and OnHandleMessage sets it back to true
    /// when a message is handled. So two errors with nothing handled in between lead to a message
    /// box, unless BattleManager.Instance.isOver is false.
    /// </summary>
    private bool autoRecoon = true;
    public GSNetMgr()
    {

    }

    /// <summary>
    /// Sets needEncrypt before anything is sent on the new session. It then hides the loading
    /// indicator, sends the connect request through NetSender and starts the heartbeat.
    /// </summary>
    protected override void OnLogin()
    {
        needEncrypt = true;
        ShowUILoading(false);
        NetSender.Instance.OnConnnectReq();
        StartSendHeartBeat();
     }

    /// <summary>
    /// Shows an OK message box built from two localized strings chosen by id. Pressing OK calls
    /// CoonectionAgain, so the next connection attempt starts only after the player confirms.
    /// </summary>
    protected override void OnCoonError()
    {
        ShowUILoading(false);
        string strMessage = Language.Instance.GetWord(1004004);
        string strTitle = Language.Instance.GetWord(1004002);
        Globals.MUIManager.CreatMessageBox(CoonectionAgain, strTitle, strMessage, UIMessageBoxType.OK);
    }

    /// <summary>
    /// Callback for the message box from OnCoonError. The loading indicator is shown before
    /// CoonAgain so that it covers the whole attempt.
    /// </summary>
    void CoonectionAgain(GameObject go)
    {
        ShowUILoading(true);
        CoonAgain();
    }

    /// <summary>
    /// Callback for the message box from the manual branch of OnNetError. It works like
    /// CoonectionAgain but calls ReCoon instead of CoonAgain.
    /// </summary>
    void ReCoonection(GameObject go)
    {
        ShowUILoading(true);
        ReCoon();
    }

    /// <summary>
    /// Handles a dropped session. An error while MNet is still connecting, or while its state has
    /// the numeric value 0, is ignored without saving anything. Otherwise the pending message is
    /// saved first, so it survives whichever branch follows.
    /// </summary>
    protected override void OnNetError()
    {
        if (MNet.EConnectState == ConnectionState.Connecting || (int)MNet.EConnectState == 0)
        {
            return;
        }
        SaveTempMsgList();
        // While a battle is not over, the flag is forced back to true, so each error during that
        // time reconnects automatically and no box is shown.
        if (!BattleManager.Instance.isOver)
        {
            autoRecoon = true;
        }
        // Example: a message is handled (flag true), then the link drops, so ReCoon starts and the
        // flag becomes false. If the link drops again before any message is handled, and isOver is
        // true, the else branch disconnects and asks the player instead.
        if (autoRecoon)
        {
            ShowUILoading(true);
            ReCoon();
            autoRecoon = false;
        }
        else
        {
            // Disconnect is called before the box appears. ReCoonection starts a fresh attempt
            // when the player presses OK.
            MNet.Disconnect();
            ShowUILoading(false);
            string strMessage = Language.Instance.GetWord(1004004);
            string strTitle = Language.Instance.GetWord(1004002);
            Globals.MUIManager.CreatMessageBox(ReCoonection, strTitle, strMessage, UIMessageBoxType.OK);
        }
    }

    /// <summary>
    /// Only the connect request is sent here. Messages parked in sendListTemp stay there until
    /// SendTempMessage is called.
    /// </summary>
    protected override void OnReCoonOK()
    {
        NetSender.Instance.OnConnnectReq();
    }


    /// <summary>
    /// While MNet is not connected, the message is parked in sendListTemp and does not become the
    /// pending message, whatever its needResponse flag. Once connected, it is appended to sendList.
    /// </summary>
    public override void Send(CGameMessage msg)
    {
        if (MNet.EConnectState != ConnectionState.Connected)
        {
            Debug.Log("Add temp List " + msg.m_wMsgId);
            sendListTemp.Add(msg);
            return;
        }
        sendList.Add(msg);
        // Connect requests are excluded here and in SendTempMessage. OnLogin and OnReCoonOK each
        // send a fresh one through NetSender.
        if (msg.needResponse && msg.m_wMsgId != (ushort)MSGID_ENUM_TYPE.C2GS_CONNECT_REQ)
        {
            tempNeedResponseMsg = msg;
        }
    }

    /// <summary>
    /// Called only from OnNetError. It puts the pending message at index 0 of sendListTemp unless a
    /// message with the same id is already parked. Ids are compared, not references, so a parked
    /// request of the same kind, even with different field values, keeps the pending one out.
    /// </summary>
    private void SaveTempMsgList()
    {
        if (tempNeedResponseMsg != null)
        {
            for (int i = 0; i < sendListTemp.Count; i++)
            {
                if (sendListTemp[i].m_wMsgId == tempNeedResponseMsg.m_wMsgId)
                {
                    return;
                }
            }
            // Index 0 puts the pending message ahead of any messages Send parked while
            // disconnected.
            sendListTemp.Insert(0, tempNeedResponseMsg);
            Debug.Log("Add temp List " + tempNeedResponseMsg.m_wMsgId);
        }
        // Clearing sendList means messages queued for the lost connection are not sent later. Only
        // what sits in sendListTemp is carried over.
        sendList.Clear();
    }

    /// <summary>
    /// Moves parked messages back into sendList. Each one is inserted at index 0, which reverses
    /// their order and puts them all ahead of anything already queued. For example, sendListTemp
    /// [P, A, B] with sendList [X] becomes [B, A, P, X]. An empty sendListTemp returns at once
    /// without logging.
    /// </summary>
    public void SendTempMessage()
    {
        if (sendListTemp.Count <= 0)
        {
            return;
        }
        Debug.Log("temp send");
        foreach (CGameMessage msg in sendListTemp)
        {
            // Connect requests parked while disconnected are dropped rather than moved, since
            // OnLogin and OnReCoonOK send their own.
            if (msg.m_wMsgId != (ushort)MSGID_ENUM_TYPE.C2GS_CONNECT_REQ)
            {
                sendList.Insert(0, msg);
            }
        }
        // Cleared after the loop because a list cannot be modified while foreach is enumerating
        // it.
        sendListTemp.Clear();
    }


    /// <summary>
    /// Turns one received packet into a typed message. The first two bytes of data are the id, in
    /// the platform's byte order, which matches the ParseBytes overrides that read the id again
    /// from index 0. Unlike outgoing packets, this data starts directly with the id and has no
    /// 4-byte length head.
    /// </summary>
    protected override void OnRecvData(byte[] data)
    {
        if (findError)
        {
            findError = false;
        }


        // Any exception is swallowed by the empty catch, and the packet is lost with no log entry.
        // BitConverter throwing on a buffer shorter than the fields being read is one example.
        try
        {
            ushort wMsgId = BitConverter.ToUInt16(data, 0);
            CGameMessage msg = null;

            // Each id here must create the same type that the matching case in OnHandleMessage
            // casts to. Otherwise the cast there throws and the message is lost.
            switch (wMsgId)
            {
                case (ushort)GameMsgOfServer.G_SERVER_LIST:
                    msg = new CServerListRes();
                    break;
                case (ushort)GameMsg.G_ILLEGAL:
                    msg = new CIllegalMsgRes();
                    break;
                // CMsgResponse has confirmRev off, so it passes the check below without clearing
                // the pending message.
                case (ushort)GameMsgOfServer.G_MSG_RESPONSE:
                    msg = new CMsgResponse();
                    break;
                
                case (ushort)GameMsgOfServer.G_MSG_SERVER_TIME:
                    msg = new CMsgServerTime();
                    break;

                // Both login ids build CLoginRes, and OnHandleMessage sends both to OnLoginRes.
                case (ushort)GameMsgOfServer.G_LOGIN_RES:
                    msg = new CLoginRes();
                    break;
                case (ushort)GameMsgOfServer.G_LOGIN_V_RES:
                    msg = new CLoginRes();
                    break;
                case (ushort)GameMsgOfServer.G_CREATE_ROLE_RES:
                    msg = new CCreateRoleRes();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_BASIC_RES:
                    msg = new CMsgBasicRes();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_FORMATION:
                    msg = new CMsgFormation();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_ITEM:
                    msg = new CMsgItem();
                    break;
					
				case (ushort)GameMsgOfServer.G_MSG_RESOURCE_ITEM:
                    msg = new CMsgResourceItem();
                    break;
					
				case (ushort)GameMsgOfServer.G_MSG_RESOURCE_ITEM_ONE:
                    msg = new CMsgResourceItemOne();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_MERCENARY:
                    msg = new CMsgMercenary();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_RESOURCE_POINT:
                    msg = new CMsgResourcePoint();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_COLLECTION:
                    msg = new CMsgCollection();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_SALE_ITEM_RES:
                    msg = new CMsgSaleItemRes();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_FRESH_ITEM_RES:
                    msg = new CMsgFreshItem();
                    break;

                case (ushort)GameMsgOfServer.G_MSG_STRENGTHED_WEAPON_RES:
                    msg = new CMsgStrengthenWeaponRes();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_REFORM_WEAPON_RES:
                    msg = new CMsgReformWeaponRes();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_WEAPON_MASTER_RES:
                    msg = new CMsgWeaponMasterRes();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_BODY_LV_RES:
                    msg = new CMsgBodyLvRes();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_HEAD_SHOT_RES:
                    msg = new CMsgHeadShotRes();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_HEAD_SHOT_COMPELTE_RES:
                    msg = new CMsgHeadShotCompleteRes();
                    break;
                case (ushort)GameMsgOfServer.G_ACTIVE_MERCENARY_RES:
                    msg = new CMsgActiveClueRes();
                    break;
                case (ushort)GameMsgOfServer.G_GET_NEW_MERCENARY_RES:
                    msg = new CMsgNewMercenaryRes();
                    break;
                case (ushort)GameMsgOfServer.G_G_MSG_RESCUE_MERCENARY_RES:
                    msg = new CMsgRescueMercenaryRes();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_RESOURCE_POINT_UPGRATE_RES:
                    msg = new CMsgResPointUpgradeRes();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_RESOURCE_POINT_UPGRATE_COMPLETE_RES:
                    msg = new CMsgResPointUpgradeCompleteRes();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_RESOURCE_POINT_TRAIN_RES:
                    msg = new CMsgResPointTrainRes();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_RESOURCE_POINT_TRAIN_COMPLETE_RES:
                    msg = new CMsgResPointTrainCompleteRes();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_RESOURCE_POINT_RECOVER_RES:
                    msg = new CMsgResPointRecoverRes();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_RESOURCE_POINT_RECOVER_COMPELTE_RES:
                    msg = new CMsgResPointRecoverCompleteRes();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_RESOURCE_POINT_GATHER_RES:
                    msg = new CMsgResPointGatherRes();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_RESOURCE_POINT_GATHER_COMPLETE_RES:
                    msg = new CMsgResPointGatherCompleteRes();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_DRIVE_PEOPLE:
                    msg = new CMsgDrivePeople();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_SET_HUNGRY_VAL:
                    msg = new CMsgSetHungryVal();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_BATTLE_RESULT_RES:
                    msg = new CMsgBattleResultRes();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_SET_NAME_RES:
                    msg = new CMsgSetNameRes();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_USE_ITEM_RES:
                    msg = new CMsgUseItemRes();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_BUY_ITEM_RES:
                    msg = new CMsgBuyItemRes();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_RESPONSE_DATA_RES:
                    msg = new CMsgClientResponseData();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_DELETE_MERCENARY:
                    msg = new CMsgDeleteMercenary();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_EMOTION_RES:
                    msg = new CMsgEmotionRes();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_MERCENARY_INFO:
                    msg = new CMsgMercenaryInfo();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_MERCENARY_CLUE_INFO:
                    msg = new CMsgMercenaryClueInfo();
                    break;

                case (ushort)GameMsgOfServer.G_MSG_BATTLE_START_RES:
                    msg = new CMsgBattleStartRes();
                    break;
                case (ushort)GameMsgOfServer.G_G_MSG_BATTLE_MONSTER_INFO:
                    msg = new CMsgBattleMonsterInfo();
                    break;

                case (ushort)GameMsgOfServer.G_OILWELL_FRESH:
                    msg = new CMsgOilWellFresh();
                    break;

                case (ushort)GameMsgOfServer.G_MSG_GIVE_UP_OIL_WELL:
                    msg = new CMsgGiveUpOilWell();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_DIG_OIL_WELL_RES:
                    msg = new CMsgDigOilWellRes();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_OIL_WELL_TIPS :
                    msg = new CMsgOilWellTips();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_OIL_WELL_INFO:
                    msg = new CMsgOilWellInfo();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_FRESH_OIL_WELL_STATUS:
                    msg = new CMsgFreshOilWellStatus();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_FRESH_OIL_WELL:
                    msg = new CMsgFreshOilWell();
                    break;

                case (ushort)GameMsgOfServer.G_MSG_CMOLETE_OIL_WELL_RES:
                    msg = new CMsgCompleteOilWellRes();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_DEAD_TIDE_INFO:
                    msg = new CMsgDeadTideInfo();
                    break;

                // G_MSG_FRESH_DEAD_TIDE is the one id excluded by name from clearing the pending
                // message below.
                case (ushort)GameMsgOfServer.G_MSG_FRESH_DEAD_TIDE:
                    msg = new CMsgFreshDeadTide();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_FRESH_DEAD_TIDE_ITEM:
                    msg = new CMsgFreshDeadTideItems();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_DEAD_TIDE_SET_REFUGE_RES:
                    msg = new CMsgDeadTideSetRefugeRes();
                    break;

                case (ushort)GameMsgOfServer.G_MSG_FRESH_RANDOM_EVENT:
                    msg = new CMsgFreshRandomEvent();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_HANDLE_RANDOM_EVENT_RES:
                    msg = new CMsgHandleRandomEventRes();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_HAND_RANDOM_EVENT_ITEM:
                    msg = new CMsgHandRandomEventItem();
                    break;


                case (ushort)GameMsgOfServer.G_MSG_UNLIMITED_MODE_RES:
                    msg = new CMsgUnlimitedMode();
                    break;

                case (ushort)GameMsgOfServer.G_MSG_ROLE_OIL:
                    msg = new CMsgRoleOil();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_ROLE_MONEY:
                    msg = new CMsgRoleMoney();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_ROLE_BULLET:
                    msg = new CMsgRoleBullet();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_ROLE_FOOD:
                    msg = new CMsgRoleFood();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_ROLE_MONEY_BULLET:
                    msg = new CMsgRoleMoneyBullet();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_ROLE_MONEY_FOOD:
                    msg = new CMsgRoleMoneyFood();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_ROLE_BULLET_FOOD:
                    msg = new CMsgRoleBulletFood();
                    break;

                case (ushort)GameMsgOfServer.G_MSG_ROLE_MONEY_BULLET_FOOD:
                    msg = new CMsgRoleMoneyBulletFood();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_AIRPLANE:
                    msg = new CMsgServerPlaneInfo();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_RESOURCE_STATUS_RES:
                    msg = new CMsgResPointChangeStatus();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_MERCENARY_STATUS:
                    msg = new CMsgMercenaryStatus();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_FRESH_UNLIMITED_RESULT:
                    msg = new CMsgFreshUnlimitedMode();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_ACTIVE_MAP_RES:
                    msg = new CMsgActiveMapPieceRes();
                    break;

                case (ushort)GameMsgOfServer.G_MSG_GUIDE_INFO:
                    msg = new CMsgGuideInfo();
                    break;

                case (ushort)GameMsgOfServer.G_MSG_BUY_COLLECTION_RES:
                    msg = new CMsgBuyCollectionRes();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_RADIO_STATE:
                    msg = new CMsgRadioState();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_RADIO_INFO:
                    msg = new CMsgRadioMsgInfo();
                    break;

                case (ushort)GameMsgOfServer.G_MSG_ACHIEVEMENT_INFO:
                    msg = new CMsgAchievementInfo();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_ACHIEVEMENT_FRESH:
                    msg = new CMsgAchievementFresh();
                    break;
                //rank
                case (ushort)GameMsgOfServer.G_MSG_RANK_RES:
                    msg = new CMsgRankRes();
                    break;

                case (ushort)GameMsgOfServer.G_MSG_ACHIEVEMENT_GET_REEWARD_RES:
                    msg = new CMsgAchieveGetRewardRes();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_TRADE_RES:
                    msg = new CMsgTradeRes();
                    break;


                case (ushort)GameMsgOfServer.G_MSG_ZOMBIE_MANUAL_INFO:
                    msg = new CMsgZombieManualInfo();
                    break;
                    case (ushort)GameMsgOfServer.G_MSG_FIGHT_PLANE_INFO:
                    msg = new CMsgFightPlanetInfo();
                    break;

                    case (ushort)GameMsgOfServer.G_MSG_UPGRADE_PLAN:
                    msg = new CMsgUpgradePlanRes();
                    break;

                case (ushort)GameMsgOfServer.G_MSG_MILITARY_ACTION_INFO:
                    msg = new CMsgMilitaryActionInfo();
                    break;

                case (ushort)GameMsgOfServer.G_MSG_MILITARY_ACTION_GROUP_INFO:
                    msg = new CMsgMAGroupInfo();
                    break;

                case (ushort)GameMsgOfServer.G_MSG_GET_MA_REWARD_RES:
                    msg = new CMsgGetMARewardRes();
                    break;

                case (ushort)GameMsgOfServer.G_MSG_GM_RES:
                   msg = new CMsgGMRes();
                   break;

                   case (ushort)GameMsgOfServer.G_MSG_ACCOUNT_INFO:
                   msg = new CMsgAccountInfoRes();
                   break;

		   case (ushort)GameMsgOfServer.G_MSG_REFRESH_CHAT_RES:
                   msg = new CMsgRefreshChatRes();
                   break;
		   
		   case (ushort)GameMsgOfServer.G_MSG_BROADCAST_P2P_INFO:
                   msg = new CMsgMyP2pChatInfoRes();
                   break;
		   
		   case (ushort)GameMsgOfServer.G_MSG_CHAT_P2P_INFO:
                   msg = new CMsgOtherP2pChatInfoRes();
                   break;
		   
		   case (ushort)GameMsgOfServer.G_MSG_BROADCAST_MA_INFO:
                   msg = new CMsgMAChatInfoRes();
                   break;
		   
		   case (ushort)GameMsgOfServer.G_MSG_CHAT_P2P_RES:
                   msg = new CMsgChatP2PRes();
                   break;

                   //battle rank
                   case (ushort)GameMsgOfServer.G_MSG_BATTLE_RANK_RES:
                   msg = new CMsgBattleRankMyRes();
                   break;
                   case (ushort)GameMsgOfServer.G_MSG_BATTLE_RANK1_RES:
                   msg = new CMsgBattleRankTopRes();
                   break;
                   case (ushort)GameMsgOfServer.G_MSG_REFRESH_BATTLE_RANK:
                   msg = new CMsgRefreshBattleRank();
                   break;

                   // In OnHandleMessage, this reply is handed to NetReceiver.OnAesKeyReturn.
                   case (ushort)GameMsgOfServer.G_MSG_RETURN_RSA_PUBLIC_KEY:
                   msg = new CMsgMsgReturnRsaPublicKey();
                   break;

                   case (ushort)GameMsgOfServer.G_MSG_DELETE_ROLE_RES:
                   msg = new CMsgDeleteRoleRes();
                   break;
                case (ushort)GameMsgOfServer.G_MSG_ORDER_RES:
                    msg = new CMsgOrderRes();
                    break;
                case (ushort)GameMsgOfServer.G_MSG_BIND_ACCOUNT_RES:
                    msg = new CMsgBindAccountRes();
                    break;

                case (ushort)GameMsgOfServer.G_MSG_UPDATE_MAIN_GUIDE_RES:
                    msg = new CMsgUpdateMainGuideRes();
                    break;

                case (ushort)GameMsgOfServer.G_LOGOUT:
                    msg = new CLogout();
                    break;
                // This id is recognized but builds no message. msg stays null, nothing is queued,
                // and unlike the default case nothing is logged.
                case (ushort)GameMsgOfServer.G_MSG_GET_SERVER_PLANE:
                    break;

			case (ushort)GameMsgOfServer.G_MSG_GIFT_PKG:
                   msg = new MsgGiftPkgInfoRes();
                   break;
			
			case (ushort)GameMsgOfServer.G_MSG_GET_RESOURCE_FOOD:
                   msg = new MsgGetResourceFoodRes();
                   break;
                    
                    case (ushort)GameMsgOfServer.G_MSG_NOTICE_RES:
                   msg = new MsgNoticeInfo();
                   break;

                    // The two sign ids share MsgSignRes here but go to different handlers in
                    // OnHandleMessage.
                    case (ushort)GameMsgOfServer.G_MSG_SIGN:
                    case (ushort)GameMsgOfServer.G_MSG_SIGN_MISSING:
                   msg = new MsgSignRes();
                   break;

                    

                    // Both order ids build MsgGoogleOrderRes and reach one handler.
                    case (ushort)GameMsgOfServer.G_MSG_GOOGLE_ORDER:
                    case (ushort)GameMsgOfServer.G_MSG_GOOGLE_ORDER_CONFIRM:
                   msg = new MsgGoogleOrderRes();
                   break;
                    case (ushort)GameMsgOfServer.G_MSG_EXCHANGE_CODE:
                   msg = new MsgExchangeCodeRes();
                   break;
                // An unknown id is logged as four hex digits and the packet is dropped. For
                // example, id 26 prints as 001A.
                default:
                    UnityEngine.Debug.LogError("Game Server , Unknown packet type: " + wMsgId.ToString("X4"));
                    break;
            }
            if (msg != null)
            {


                //处理接收神需要删除的消息
                if (msg.confirmRev && msg.m_wMsgId != (ushort)GameMsgOfServer.G_MSG_FRESH_DEAD_TIDE)
                {
                    // This check runs before ParseBytes, so it uses the id set by the constructor.
                    // Once cleared, the answered request is no longer parked for replay by
                    // SaveTempMsgList. G_MSG_FRESH_DEAD_TIDE and CMsgResponse do not clear it.
                    tempNeedResponseMsg = null;
                }



                // ParseBytes overwrites m_wMsgId with the id in the data, and that id is what
                // OnHandleMessage switches on. If parsing throws, the catch drops the packet, but
                // the pending message may already have been cleared above.
                msg.ParseBytes(data);
				
                // No handling happens here; the message waits in recvList.
                recvList.Enqueue(msg);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Dispatches one parsed message, by its m_wMsgId, to the NetReceiver method for its kind,
    /// casting to the type OnRecvData created. Before dispatch, it updates the reconnect flag and
    /// the loading indicator.
    /// </summary>
    protected override void OnHandleMessage(CGameMessage msg)
    {
        // Any exception is caught, including an InvalidCastException from a case whose type
        // does not match OnRecvData. The message is dropped and the exception is logged.
        try
        {
            // autoRecoon is false only after OnNetError has started an automatic reconnect. The
            // first message handled afterwards sets it back to true and hides the loading
            // indicator shown for that reconnect, passing 0.2f to ShowUILoading.
            if (!autoRecoon)
            {
                autoRecoon = true;
                ShowUILoading(false, 0.2f);
            }
            // Messages with confirmRev also reset sendTime to 0 and hide the loading indicator.
            // CMsgResponse has confirmRev off and leaves both alone.
            if (msg.confirmRev)
            {
                sendTime = 0;
                ShowUILoading(false);
            }



            switch (msg.m_wMsgId)
            {
                case (ushort)GameMsgOfServer.G_SERVER_LIST:
                    NetReceiver.Instance.OnServerList((CServerListRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_ILLEGAL:
                    NetReceiver.Instance.OnIllegalMessage((CIllegalMsgRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_RESPONSE:
                    NetReceiver.Instance.OnMessageResponse((CMsgResponse)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_SERVER_TIME:
                    NetReceiver.Instance.OnServreTime((CMsgServerTime)msg);
                    break;
                case (ushort)GameMsgOfServer.G_LOGIN_RES:
                    NetReceiver.Instance.OnLoginRes((CLoginRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_LOGIN_V_RES:
                    NetReceiver.Instance.OnLoginRes((CLoginRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_CREATE_ROLE_RES:
                    NetReceiver.Instance.OnCreateRoleRes((CCreateRoleRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_BASIC_RES:
                    NetReceiver.Instance.OnBasicInfo((CMsgBasicRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_FORMATION:
                    NetReceiver.Instance.OnFormationInfo((CMsgFormation)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_ITEM:
                    NetReceiver.Instance.OnBagInfo((CMsgItem)msg);
                    break;
				
				case (ushort)GameMsgOfServer.G_MSG_RESOURCE_ITEM:
                    NetReceiver.Instance.OnResourceBoxInfo((CMsgResourceItem)msg);
                    break;
					
				case (ushort)GameMsgOfServer.G_MSG_RESOURCE_ITEM_ONE:
                    NetReceiver.Instance.OnResourceBoxOne((CMsgResourceItemOne)msg);
                    break;
                // G_MSG_MERCENARY calls an OnMercenaryInfo that takes CMsgMercenary.
                // G_MSG_MERCENARY_INFO calls one that takes CMsgMercenaryInfo.
                case (ushort)GameMsgOfServer.G_MSG_MERCENARY:
                    NetReceiver.Instance.OnMercenaryInfo((CMsgMercenary)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_RESOURCE_POINT:
                    NetReceiver.Instance.OnResourcePointInfo((CMsgResourcePoint)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_COLLECTION:
                    NetReceiver.Instance.OnCollectionInfo((CMsgCollection)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_SALE_ITEM_RES:
                    NetReceiver.Instance.OnSaleItemRes((CMsgSaleItemRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_FRESH_ITEM_RES:
                    NetReceiver.Instance.OnRefreshItem((CMsgFreshItem)msg);
                    break;

                case (ushort)GameMsgOfServer.G_MSG_STRENGTHED_WEAPON_RES:
                    NetReceiver.Instance.OnStrengthenWeapon((CMsgStrengthenWeaponRes)msg);
                    break;

                case (ushort)GameMsgOfServer.G_MSG_REFORM_WEAPON_RES:
                    NetReceiver.Instance.OnRefromWeapon((CMsgReformWeaponRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_WEAPON_MASTER_RES:
                    NetReceiver.Instance.OnWeaponMaster((CMsgWeaponMasterRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_BODY_LV_RES:
                    NetReceiver.Instance.OnBodyLvMaster((CMsgBodyLvRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_HEAD_SHOT_RES:
                    NetReceiver.Instance.OnStartHeadShot((CMsgHeadShotRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_HEAD_SHOT_COMPELTE_RES:
                    NetReceiver.Instance.OnHeadShotCompelete((CMsgHeadShotCompleteRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_ACTIVE_MERCENARY_RES:
                    NetReceiver.Instance.RecActiveMercenaryClue((CMsgActiveClueRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_G_MSG_RESCUE_MERCENARY_RES:
                    NetReceiver.Instance.OnRescueMercenary((CMsgRescueMercenaryRes)msg);
                    break;

                case (ushort)GameMsgOfServer.G_MSG_RESOURCE_POINT_UPGRATE_RES:
                    NetReceiver.Instance.OnResPointLvUp((CMsgResPointUpgradeRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_RESOURCE_POINT_UPGRATE_COMPLETE_RES:
                    NetReceiver.Instance.OnResPointLvUpCompelete((CMsgResPointUpgradeCompleteRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_RESOURCE_POINT_TRAIN_RES:
                    NetReceiver.Instance.OnTrainMercenary((CMsgResPointTrainRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_RESOURCE_POINT_TRAIN_COMPLETE_RES:
                    NetReceiver.Instance.OnCompeleteTrainMer((CMsgResPointTrainCompleteRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_RESOURCE_POINT_RECOVER_RES:
                    NetReceiver.Instance.OnRecoverMercenary((CMsgResPointRecoverRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_RESOURCE_POINT_RECOVER_COMPELTE_RES:
                    NetReceiver.Instance.OnRecoverMerenaryCompelete((CMsgResPointRecoverCompleteRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_RESOURCE_POINT_GATHER_RES:
                    NetReceiver.Instance.OnStartGather((CMsgResPointGatherRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_RESOURCE_POINT_GATHER_COMPLETE_RES:
                    NetReceiver.Instance.OnCompeleteGather((CMsgResPointGatherCompleteRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_DRIVE_PEOPLE:
                    NetReceiver.Instance.OnDrivePeople((CMsgDrivePeople)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_SET_HUNGRY_VAL:
                    NetReceiver.Instance.OnRefreshHuangryVal((CMsgSetHungryVal)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_BATTLE_RESULT_RES:
                    NetReceiver.Instance.OnBattleResultRes((CMsgBattleResultRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_SET_NAME_RES:
                    NetReceiver.Instance.OnSetName((CMsgSetNameRes)msg);
                    break;

                case (ushort)GameMsgOfServer.G_MSG_USE_ITEM_RES:
                    NetReceiver.Instance.OnUseItem((CMsgUseItemRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_BUY_ITEM_RES:
                    NetReceiver.Instance.OnBuyItem((CMsgBuyItemRes)msg);
                    break;
                // This message still goes through the autoRecoon and confirmRev steps above, but
                // no handler is called.
                case (ushort)GameMsgOfServer.G_MSG_RESPONSE_DATA_RES:
                    break;
                case (ushort)GameMsgOfServer.G_MSG_DELETE_MERCENARY:
                    NetReceiver.Instance.OnDeleteMercenary((CMsgDeleteMercenary)msg);
                    break;
                // Emotion replies likewise reach no handler.
                case (ushort)GameMsgOfServer.G_MSG_EMOTION_RES:
                    break;
                case (ushort)GameMsgOfServer.G_MSG_MERCENARY_INFO:
                    NetReceiver.Instance.OnMercenaryInfo((CMsgMercenaryInfo)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_MERCENARY_CLUE_INFO:
                    NetReceiver.Instance.OnMercenaryClueInfo((CMsgMercenaryClueInfo)msg);
                    break;

                case (ushort)GameMsgOfServer.G_MSG_BATTLE_START_RES:
                    NetReceiver.Instance.OnBattleStart((CMsgBattleStartRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_G_MSG_BATTLE_MONSTER_INFO:
                    NetReceiver.Instance.OnMonsterInfo((CMsgBattleMonsterInfo)msg);
                    break;

                case (ushort)GameMsgOfServer.G_OILWELL_FRESH:
                    NetReceiver.Instance.OnOilWellFresh((CMsgOilWellFresh)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_CMOLETE_OIL_WELL_RES:
                    NetReceiver.Instance.OnCompeleteOilWellRes((CMsgCompleteOilWellRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_GIVE_UP_OIL_WELL:
                    NetReceiver.Instance.OnGiveUpOilWell((CMsgGiveUpOilWell)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_DIG_OIL_WELL_RES:
                    NetReceiver.Instance.OnDigOilWellRes((CMsgDigOilWellRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_FRESH_OIL_WELL_STATUS:
                    NetReceiver.Instance.OnFreshOilWellStatus((CMsgFreshOilWellStatus)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_OIL_WELL_TIPS:
                    NetReceiver.Instance.OnOilWellTips((CMsgOilWellTips)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_OIL_WELL_INFO:
                    NetReceiver.Instance.OnOilWellInfo((CMsgOilWellInfo)msg);
                    break;

                case (ushort)GameMsgOfServer.G_MSG_DEAD_TIDE_SET_REFUGE_RES:
                    NetReceiver.Instance.OnDeadTideRefugeWillFall((CMsgDeadTideSetRefugeRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_FRESH_DEAD_TIDE:
                    NetReceiver.Instance.OnFreshDeadTide((CMsgFreshDeadTide)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_FRESH_DEAD_TIDE_ITEM:
                    NetReceiver.Instance.OnFreshDeadTideItems((CMsgFreshDeadTideItems)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_FRESH_RANDOM_EVENT:
                    NetReceiver.Instance.OnFreshRandomEvent((CMsgFreshRandomEvent)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_HANDLE_RANDOM_EVENT_RES:
                    NetReceiver.Instance.OnHandleRandomEventRes((CMsgHandleRandomEventRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_HAND_RANDOM_EVENT_ITEM:
                    NetReceiver.Instance.OnHandRandomEventItem((CMsgHandRandomEventItem)msg);
                    break;


                case (ushort)GameMsgOfServer.G_MSG_UNLIMITED_MODE_RES:
                    NetReceiver.Instance.OnUnlimitedStart((CMsgUnlimitedMode)msg);
                    break;


                case (ushort)GameMsgOfServer.G_MSG_AIRPLANE:
                    NetReceiver.Instance.OnAirplane((CMsgServerPlaneInfo)msg);
                    break;

                case (ushort)GameMsgOfServer.G_MSG_RESOURCE_STATUS_RES:
                    NetReceiver.Instance.OnResPointStatus((CMsgResPointChangeStatus)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_MERCENARY_STATUS:
                    NetReceiver.Instance.OnMercenaryStatus((CMsgMercenaryStatus)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_FRESH_UNLIMITED_RESULT:
                    NetReceiver.Instance.OnUnlimitedFresh((CMsgFreshUnlimitedMode)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_ACTIVE_MAP_RES:
                    NetReceiver.Instance.OnActiveMap((CMsgActiveMapPieceRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_GUIDE_INFO:
                    NetReceiver.Instance.OnGuideInfo((CMsgGuideInfo)msg);
                    break;

                case (ushort)GameMsgOfServer.G_MSG_BUY_COLLECTION_RES:
                    NetReceiver.Instance.OnBuyCollectionRes((CMsgBuyCollectionRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_RADIO_STATE:
                    NetReceiver.Instance.OnRadioStateInfo((CMsgRadioState)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_RADIO_INFO:
                    NetReceiver.Instance.OnRadioInfo((CMsgRadioMsgInfo)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_ACHIEVEMENT_INFO:
                    NetReceiver.Instance.OnAchievementInfo((CMsgAchievementInfo)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_ACHIEVEMENT_FRESH:
                    NetReceiver.Instance.OnAchievementFresh((CMsgAchievementFresh)msg);
                    break;
                //rank
                case (ushort)GameMsgOfServer.G_MSG_RANK_RES:
                    NetReceiver.Instance.OnRankListFresh((CMsgRankRes)msg);
                    break;

                case (ushort)GameMsgOfServer.G_MSG_ACHIEVEMENT_GET_REEWARD_RES:
                    NetReceiver.Instance.OnAchievementGetRewardRes((CMsgAchieveGetRewardRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_TRADE_RES:
                    NetReceiver.Instance.OnTrade((CMsgTradeRes)msg);
                    break;


                case (ushort)GameMsgOfServer.G_MSG_ZOMBIE_MANUAL_INFO:
                    NetReceiver.Instance.OnZombieManualInfo((CMsgZombieManualInfo)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_FIGHT_PLANE_INFO:
                    NetReceiver.Instance.OnFightPlaneInfo((CMsgFightPlanetInfo)msg);
                    break;
                
                case (ushort)GameMsgOfServer.G_MSG_UPGRADE_PLAN:
                    NetReceiver.Instance.OnUpgradePlanInfo((CMsgUpgradePlanRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_MILITARY_ACTION_INFO:
                    NetReceiver.Instance.OnMilitaryActionInfo((CMsgMilitaryActionInfo)msg);
                    break;

                case (ushort)GameMsgOfServer.G_MSG_MILITARY_ACTION_GROUP_INFO:
                    NetReceiver.Instance.OnMilitaryGroupRes((CMsgMAGroupInfo)msg);
                    break;

                case (ushort)GameMsgOfServer.G_MSG_GET_MA_REWARD_RES:
                    NetReceiver.Instance.OnMilitaryRwdRes((CMsgGetMARewardRes)msg);
                    break;



                       case (ushort)GameMsgOfServer.G_MSG_GM_RES:
                    NetReceiver.Instance.OnGMRecv((CMsgGMRes)msg);

                    break;

                       case (ushort)GameMsgOfServer.G_MSG_ACCOUNT_INFO:
                       NetReceiver.Instance.OnAccountInfoRecv((CMsgAccountInfoRes)msg);
                           break;
			   
			case (ushort)GameMsgOfServer.G_MSG_REFRESH_CHAT_RES:
                    NetReceiver.Instance.OnFreshsChatRes((CMsgRefreshChatRes)msg);

                    break;
					
			case (ushort)GameMsgOfServer.G_MSG_BROADCAST_P2P_INFO:
                    NetReceiver.Instance.OnFreshsChatP2PMine((CMsgMyP2pChatInfoRes)msg);

                    break;
					
			case (ushort)GameMsgOfServer.G_MSG_CHAT_P2P_INFO:
                    NetReceiver.Instance.OnFreshsChatP2PFriend((CMsgOtherP2pChatInfoRes)msg);

                    break;
					
			case (ushort)GameMsgOfServer.G_MSG_BROADCAST_MA_INFO:
                    NetReceiver.Instance.OnFreshsChatMA((CMsgMAChatInfoRes)msg);

                    break;
					
			case (ushort)GameMsgOfServer.G_MSG_CHAT_P2P_RES:
                    NetReceiver.Instance.OnRecevSendBack((CMsgChatP2PRes)msg);

                    break;

                    //Battle Rank
                    case (ushort)GameMsgOfServer.G_MSG_BATTLE_RANK_RES:
                    NetReceiver.Instance.OnBattleMyRank((CMsgBattleRankMyRes)msg);

                    break;

                    case (ushort)GameMsgOfServer.G_MSG_BATTLE_RANK1_RES:
                    NetReceiver.Instance.OnBattleTopRank((CMsgBattleRankTopRes)msg);

                    break;

                    case (ushort)GameMsgOfServer.G_MSG_REFRESH_BATTLE_RANK:
                    NetReceiver.Instance.OnFreshBattleRankAccount((CMsgRefreshBattleRank)msg);

                    break;

                    case (ushort)GameMsgOfServer.G_MSG_RETURN_RSA_PUBLIC_KEY:
                    NetReceiver.Instance.OnAesKeyReturn((CMsgMsgReturnRsaPublicKey)msg);
                    break;

                    case (ushort)GameMsgOfServer.G_MSG_DELETE_ROLE_RES:
                    NetReceiver.Instance.OnDeleteRoleReturn((CMsgDeleteRoleRes)msg);
                    break;

                case (ushort)GameMsgOfServer.G_MSG_ORDER_RES:
                    NetReceiver.Instance.OnOrderBack((CMsgOrderRes)msg);
                    break;
                case (ushort)GameMsgOfServer.G_MSG_BIND_ACCOUNT_RES:
                    NetReceiver.Instance.OnBindAccoutBack((CMsgBindAccountRes)msg);
                    break;

                case (ushort)GameMsgOfServer.G_MSG_UPDATE_MAIN_GUIDE_RES:
                    NetReceiver.Instance.OnUpdateMainGuideRes((CMsgUpdateMainGuideRes)msg);
                    break;

                // OnLogOut takes no argument, so the parsed logout message is not passed on.
                case (ushort)GameMsgOfServer.G_LOGOUT:
                    NetReceiver.Instance.OnLogOut();
                    break;

			case (ushort)GameMsgOfServer.G_MSG_GIFT_PKG:
                    NetReceiver.Instance.OnGiftInfo((MsgGiftPkgInfoRes)msg);
                    break;
			
			case (ushort)GameMsgOfServer.G_MSG_GET_RESOURCE_FOOD:
                    NetReceiver.Instance.OnFreshResourcePointFood((MsgGetResourceFoodRes)msg);
                    break;
                    
                    case (ushort)GameMsgOfServer.G_MSG_NOTICE_RES:
                    NetReceiver.Instance.OnNoticeInfo((MsgNoticeInfo)msg);
                    break;
                    // G_MSG_SIGN and G_MSG_SIGN_MISSING both arrive as MsgSignRes but reach
                    // OnSignBack and OnSignMissingBack respectively.
                    case (ushort)GameMsgOfServer.G_MSG_SIGN:
                   NetReceiver.Instance.OnSignBack((MsgSignRes)msg);
                   break;

                   case (ushort)GameMsgOfServer.G_MSG_SIGN_MISSING:
                   NetReceiver.Instance.OnSignMissingBack((MsgSignRes)msg);
                   break;
                   // The order and order-confirm ids share OnGoogleOrderRes, which receives a
                   // MsgGoogleOrderRes for both.
                   case (ushort)GameMsgOfServer.G_MSG_GOOGLE_ORDER:
                   case (ushort)GameMsgOfServer.G_MSG_GOOGLE_ORDER_CONFIRM:
                   NetReceiver.Instance.OnGoogleOrderRes((MsgGoogleOrderRes)msg);
                   break;

                   case (ushort)GameMsgOfServer.G_MSG_EXCHANGE_CODE:
                   NetReceiver.Instance.OnExchangeCodeRes((MsgExchangeCodeRes)msg);
                   break;


                // Reached for any id that OnRecvData built a message for but that has no case
                // here. The id is logged in hex and the message is dropped.
                default:
                    UnityEngine.Debug.LogError("Game Server , Unknown packet type: " + msg.m_wMsgId.ToString("X4"));
                    break;
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }
}
