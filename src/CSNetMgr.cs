/*
 * Drives the chat-server connection on top of NetMgr. After login it sends the chat login request
 * and starts heartbeats. On errors it reconnects, and after a successful reconnect it sends a
 * fast-login request. Incoming bytes are turned into typed messages by their leading two-byte id
 * and queued on recvList. OnHandleMessage then dispatches each message to the matching NetReceiver
 * handler.
 */
using System;
using UnityEngine;


/// <summary>
/// 聊天网络管理
/// </summary>
public class CSNetMgr : NetMgr
{
    public CSNetMgr() : base()
    {

    }

    protected override void OnLogin()
    {
        NetSender.Instance.OnLoginChatReq();
        StartSendHeartBeat();
    }

    protected override void OnCoonError()
    {
        CoonAgain();
    }

    protected override void OnNetError()
    {
        ReCoon();
    }

    protected override void OnReCoonOK()
    {
        NetSender.Instance.OnFastLoginChatReq();
    }

    /// <summary>
    /// 发送消息
    /// </summary>
    /// <param name="msg"></param>
    public override void Send(CGameMessage msg)
    {
        // 特殊协议，开场报告，建议不要放在这里，
        if (msg.m_wMsgId == (ushort)GAMEMESSAGE.MSG_USER_BATTLE_BEGIN_REQ)
        {
            // The battle-begin request jumps the queue: inserting at index 0 puts it ahead of
            // every message already waiting in sendList, while all other messages keep first-in,
            // first-out order.
            this.sendList.Insert(0, msg);
        }
        else
        {
            this.sendList.Add(msg);
        }
    }

    /// <summary>
    /// 接收信息
    /// </summary>
    /// <param name="data"></param>
    protected override void OnRecvData(byte[] data)
    {
        try
        {
            // 读取信息类型
            GAMEMESSAGE msgType = (GAMEMESSAGE)(System.BitConverter.ToUInt16(data, 0));
            CGameMessage InMsg = null;

            // 初始化消息结构
            switch (msgType)
            {
                case GAMEMESSAGE.MSG_CHAT_LOGIN_RES:
                    InMsg = new CMsgChatLoginRes();
                    break;
                case GAMEMESSAGE.MSG_CHAT_FASTLOGIN_RES:
                    InMsg = new CMsgChatFastLoginRes();
                    break;
                case GAMEMESSAGE.MSG_CHAT_INVITEMA_REFRESH_RES:
                    InMsg = new CMsgRefreshMAChatRes();
                    break;
                case GAMEMESSAGE.MSG_CHAT_REQUESTMA_RES:
                    InMsg = new CMsgMaChatRes();
                    break;
                // Heartbeat replies leave InMsg null, so they end here and are never queued for
                // OnHandleMessage.
                case GAMEMESSAGE.MSG_HEARTBEAT_RES:
                    break;
                default:
                    // Ids are printed as four hex digits, so id 26 logs as 001A, and the packet is
                    // then dropped.
                    Debug.LogError("Chat Server," + "Unknown packet type: " + ((ushort)msgType).ToString("X4"));
                    break;
            }
            // Only packets of a known type are parsed from offset 0 and queued; an exception while
            // reading or parsing leaves the packet unqueued with nothing logged.
            if (InMsg != null)
            {
                InMsg.ParseBytes(data, 0);
                this.recvList.Enqueue(InMsg);
            }
        }
        catch
        {
        }
    }
    
    protected override void OnHandleMessage(CGameMessage msg)
    {
        try
        {
            // For a message flagged confirmRev, sendTime is zeroed and the inherited loading
            // indicator is hidden before the message is dispatched.
            if (msg.confirmRev)
            {
                sendTime = 0;
                ShowUILoading(false, 0);
            }

            // These cases must stay in step with the switch in OnRecvData, since each cast relies
            // on that switch having created the matching type for the same id.
            switch (msg.m_wMsgId)
            {
                case (ushort)GAMEMESSAGE.MSG_CHAT_LOGIN_RES:
                    NetReceiver.Instance.OnLoginChatServer((CMsgChatLoginRes)msg);
                    break;
                case (ushort)GAMEMESSAGE.MSG_CHAT_FASTLOGIN_RES:
                    NetReceiver.Instance.OnFastLoginChatServer((CMsgChatFastLoginRes)msg);
                    break;
                case (ushort)GAMEMESSAGE.MSG_CHAT_INVITEMA_REFRESH_RES:
                    NetReceiver.Instance.OnMAChatFresh((CMsgRefreshMAChatRes)msg);
                    break;
                case (ushort)GAMEMESSAGE.MSG_CHAT_REQUESTMA_RES:
                    NetReceiver.Instance.OnMAChatRes((CMsgMaChatRes)msg);
                    break;
                default:
                    Debug.LogError("Chat Server," + "Unknown packet type: " + ((int)msg.m_wMsgId).ToString("X4"));
                    break;
            }
        }
        catch (Exception e)
        {
            // Exceptions thrown by a receiver handler are logged here rather than propagated to
            // the caller.
            Debug.LogException(e);
        }
    }

}
