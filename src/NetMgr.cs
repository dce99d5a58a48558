/*
 * Abstract Unity component that keeps one socket connection through a Net object and sends queued
 * messages one at a time. Init stores the address, subscribes to Net's receive and send callbacks,
 * and starts a connect coroutine that calls the subclass's login or error hook. Each frame, Update
 * polls for incoming data, checks the response timeout, hands every message in recvList to
 * OnHandleMessage, and starts sending the head of sendList only when no send is in flight.
 * SendSucceed removes that head and clears the flag, and heartbeats join the same queue every 10
 * seconds.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using CommonPlugins;
using System.Collections;


public abstract class NetMgr : MonoBehaviour
{
	public CommonPlugins.Net MNet = new Net();

	protected int port;
	protected string ip = string.Empty;
    protected float sendTime;
    protected bool needEncrypt;

	/// <summary>
	/// The message at index 0 is the one being sent. It is removed only in SendSucceed, so a send
	/// that never completes leaves it at the head.
	/// </summary>
	protected List<CGameMessage> sendList = new List<CGameMessage>();
	protected List<CGameMessage> sendListTemp = new List<CGameMessage>();
	protected Queue<CGameMessage> recvList = new Queue<CGameMessage>();
	/// <summary>
	/// Set by SocketSend and cleared by SendSucceed or ReCoon. It keeps at most one message in
	/// flight.
	/// </summary>
	bool isSending = false;

	/// <summary>
	/// Reused for every outgoing packet. GetPacketBytes writes the full packet here from offset 0.
	/// </summary>
	private byte[] szSendBuf = new byte[8192];

    Coroutine routineHeartBeat;

	protected abstract void OnLogin ();
    protected abstract void OnCoonError();
    protected abstract void OnNetError();
	protected abstract void OnReCoonOK();
    protected abstract void OnHandleMessage(CGameMessage msg);
    protected abstract void OnRecvData(byte[] data);

	public void Init(string _ip, int _port)
	{
        ip = _ip;
        port = _port;
		// A second Init (a new login after a reconnect) must not add the handlers twice.
		MNet.OnReceive -= new Net.ReceiveCallBack(OnRecvData);
		MNet.ESendSucceed -= new Net.AfterSend(SendSucceed);
		MNet.ESendFiled -= new Net.AfterSend(OnFindNetError);
		MNet.OnReceive += new Net.ReceiveCallBack(OnRecvData);
        MNet.ESendSucceed += new Net.AfterSend(SendSucceed);
        MNet.ESendFiled += new Net.AfterSend(OnFindNetError);

        StartCoroutine(IECoon(OnLogin, OnCoonError));
    }

	/// <summary>
	/// Polls once per frame. If real time since the start passes 10 seconds, filed runs once and
	/// the loop stops. For example, a connection made at 3 seconds leaves the loop and runs
	/// succeed.
	/// </summary>
	private IEnumerator IECoon(Action succeed, Action filed)
	{
		MNet.BeginConnect (ip, port);
        float outTime = 10;
        float startTime = Time.realtimeSinceStartup;
        while (MNet.EConnectState != Net.ConnectionState.Connected)
		{
			yield return null;
            if (Time.realtimeSinceStartup - startTime > outTime)
            {
                filed();
                break;
            }
		}
        if (MNet.EConnectState == Net.ConnectionState.Connected)
			succeed ();
	}

	protected void CoonAgain()
	{
        MNet.Disconnect();
        StartCoroutine(IECoon(OnLogin, OnCoonError));
	}

    void OnFindNetError()
    {
        Debug.Log("Net Error");
        OnNetError();
    }


    /// <summary>
    /// Clearing isSending lets Update resend the head message after reconnecting, since it was
    /// never removed from sendList.
    /// </summary>
    protected void ReCoon()
    {
        isSending = false;
        MNet.Disconnect();
        StartCoroutine(IECoon(OnReCoonOK, OnNetError));
    }

	public virtual void Send(CGameMessage msg)
	{
		sendList.Add (msg);
	}


    void Update()
    {
        if (MNet.EConnectState != Net.ConnectionState.Connected)
            return;

        MNet.DoRecvMsg2();
        // A connection the peer closed went to the net error there: nothing more is sent on it.
        if (MNet.EConnectState != Net.ConnectionState.Connected)
            return;


        // sendTime is nonzero only after a needResponse message was sent. Once more than 8 seconds
        // of real time pass, it is reset so the error is reported once.
        if (sendTime > 0 && Time.realtimeSinceStartup - sendTime > 8)
        {
            sendTime = 0;
            OnFindNetError();
            return;
        }

        while (recvList.Count > 0)
        {
            OnHandleMessage(recvList.Dequeue());
        }

        if (!isSending && sendList.Count > 0)
			SocketSend ();
    }

    /// <summary>
    /// Sends sendList[0] without removing it. Completion is reported through the ESendSucceed or
    /// ESendFiled callbacks subscribed in Init.
    /// </summary>
    void SocketSend()
	{
		isSending = true;
		CGameMessage msg = sendList [0];
		if (msg.needResponse) 
		{
            ShowUILoading(1);
            sendTime = Time.realtimeSinceStartup;
        }


        bool flush = true;
        // Heartbeats are passed to SendMsg with flush set to false, while every other message uses
        // true.
        if (msg.m_wMsgId == (ushort)MSGID_ENUM_TYPE.MSGID_HEART_BEAT)
            flush = false;

        int nLen = msg.GetPacketBytes(szSendBuf, 0);

        if(needEncrypt && msg.needEncrypt)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append((MSGID_ENUM_TYPE)msg.m_wMsgId);
            sb.Append("=" + msg.m_wMsgId);

            sb.Append("\n");
            for (int i = 0; i < nLen; i++)
            {
                sb.Append(i);
                sb.Append("=");
                sb.Append(szSendBuf[i]);
                sb.Append("\t");
            }

            // Only the bytes after the header are encrypted. A fresh packet is built with a zeroed
            // header, and only the packet's total length is written into it.
            byte[] bytes = new byte[nLen - CGameMessage.MSG_HEAD_SIZE];
            //GameMessage need encrypt
            Buffer.BlockCopy(szSendBuf, CGameMessage.MSG_HEAD_SIZE, bytes, 0, bytes.Length);

            byte[] btEncryptArray = UEncrypt.AESEncrypt(bytes);
            byte[] btSendData = new byte[btEncryptArray.Length + CGameMessage.MSG_HEAD_SIZE];
            // BitConverter gives the int's 4 bytes in host byte order. For example, a 48-byte
            // ciphertext writes 48 + MSG_HEAD_SIZE there.
            byte[] tmpLen = BitConverter.GetBytes(btSendData.Length);
            Buffer.BlockCopy(tmpLen, 0, btSendData, 0, tmpLen.Length);
            Buffer.BlockCopy(btEncryptArray, 0, btSendData, CGameMessage.MSG_HEAD_SIZE, btEncryptArray.Length);

            MNet.SendMsg(btSendData, btSendData.Length, flush);
        }
        else
            MNet.SendMsg(szSendBuf, nLen, flush);

    }

    /// <summary>
    /// Runs from Net's ESendSucceed event. The Count check keeps an empty list from throwing.
    /// </summary>
    void SendSucceed()
	{
		if(sendList.Count > 0)
			sendList.RemoveAt (0);
		isSending = false;
	}

    public void ShowUILoading(float time)
    {
        ShowUILoading(true, time);
    }

	public void ShowUILoading(bool show = true, float time = 0)
	{
		Globals.MUIManager.ShowUILoading (show, time);
	}

    protected void Discoonnect()
    {
        MNet.Disconnect();
    }


    /// <summary>
    /// On resume with a live connection, the socket is checked on the next frame, unless a battle
    /// is in the FIGHTING state.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (!paused && MNet != null && MNet.EConnectState == Net.ConnectionState.Connected)
        {
            if (BattleManager.Instance.BattleState == EBattleState.FIGHTING)
                return;
            StartCoroutine(CheckNet());
        }

    }

    IEnumerator CheckNet()
    {
        yield return null;
        if (!MNet.CheckSocket())
            OnFindNetError();
    }

    /// <summary>
    /// Stops any earlier heartbeat coroutine, so only one runs at a time.
    /// </summary>
    protected void StartSendHeartBeat()
    {
        if(routineHeartBeat != null)
           StopCoroutine(routineHeartBeat);
        routineHeartBeat = StartCoroutine(SendHeartBeat());
    }

    IEnumerator SendHeartBeat()
    {
        while (true)
        {
            yield return new WaitForSeconds(10);
            if (MNet.EConnectState == Net.ConnectionState.Connected)
                OnHeartBeat();
        }
    }


    /// <summary>
    /// The heartbeat is added straight to sendList rather than through the virtual Send, so
    /// overrides of Send never see it.
    /// </summary>
    void OnHeartBeat()
    {
        var msg = new CHeartBeat();
        sendList.Add(msg);
    }
}
