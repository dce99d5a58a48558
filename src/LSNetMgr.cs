/*
 * Drives the login-server connection. OnLogin subscribes to the server-list event and requests the
 * list. The reply is decoded in OnRecvData, queued, and routed in OnHandleMessage to NetReceiver.
 * When the list event fires, ConnGameServer drops this connection and unsubscribes. It then either
 * starts the game-server manager or shows a box whose button restarts the game. Connection and
 * network errors both show a box whose button reconnects.
 */
#region

using System;
using System.Net.Sockets;
using UnityEngine;

#endregion

public class LSNetMgr : NetMgr
{
    private ISubscriber sbAfterGetServerList;

    public LSNetMgr() : base()
    {
    }

    protected override void OnLogin()
    {
        sbAfterGetServerList = EventManager.Subscribe(EventNames.Net.ServerList);
        sbAfterGetServerList.Handler = ConnGameServer;

        NetSender.Instance.OnServerListReq();
    }

    protected override void OnCoonError()
    {        
        ReconnectLoginServerByHand();
    }

    void ReconnectLoginServerByHand()
    {        
        ShowUILoading(false,0);
        string title = Language.Instance.GetWord(1004004);
        string str = Language.Instance.GetWord(1004002);
        Globals.MUIManager.CreatMessageBox(CoonectionAgain, str, title);
    }

    void CoonectionAgain(GameObject go)
    {
        ShowUILoading(true, 0);
        CoonAgain();
    }

    protected override void OnNetError()
    {        
        ReconnectLoginServerByHand();
    }

    protected override void OnReCoonOK()
    {
        ShowUILoading(false, 0);
    }

    protected override void OnHandleMessage(CGameMessage msg)
    {
        // Only replies with confirmRev set reset sendTime; several reply types turn it off in
        // their constructors.
        if (msg.confirmRev == true)
        {
            sendTime = 0;
        }
        switch (msg.m_wMsgId)
        {
            case (ushort)MSG_ID.MSG_SERVER_LIST_RES:
                NetReceiver.Instance.OnServerList(msg as CServerListRes);
                break;
        }
    }

    protected override void OnRecvData(byte[] data)
    {
        UInt16 nMsgId = BitConverter.ToUInt16(data, 0);
        CGameMessage tRecvMsg = null;

        // Only the server-list reply is decoded here; any other message id is dropped without
        // being queued.
        switch (nMsgId)
        {
            case (ushort)MSG_ID.MSG_SERVER_LIST_RES:
                tRecvMsg = new CServerListRes();
                break;
        }

        if (tRecvMsg != null)
        {
            tRecvMsg.ParseBytes(data);
            recvList.Enqueue(tRecvMsg);
        }
    }

    public override void Send(CGameMessage msg)
    {
        // Only appends to sendList; nothing is written to the socket here.
        sendList.Add(msg);
    }

    private void ConnGameServer(object[] args)
    {
        Discoonnect();
        sbAfterGetServerList.Unsubscribe();
        // args[0] must be a boxed UInt16, since unboxing to any other type throws. Fewer than 2
        // servers leads to the restart box. The game-server address comes from GameDefine, not
        // from the received list.
        UInt16 serverCount = (UInt16)args[0];
        if (serverCount >= 2)
        {
            ConnGame();
        }
        else
        {
            NoServerQuitAPP(serverCount);
        }
    }

    void NoServerQuitAPP(int serverCount)
    {
        string title = Language.Instance.GetWord(1004001);
        string str = Language.Instance.GetWord(1004003);
        Globals.MUIManager.CreatMessageBox(Restart, str, title);
    }

    void Restart(GameObject sender)
    {
        Main.StartGame();
    }

    private void ConnGame()
    {
        ShowUILoading(true,0);
        Globals.MNetManager.Init(GameDefine.m_strGameServerAddr, GameDefine.m_nGameServerPort);
    }
}
