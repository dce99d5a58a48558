/*
 * Wraps one TCP socket. BeginConnect opens it asynchronously and reports the outcome through
 * EConnectState and CoonSucceed, while SendMsg writes a finished packet synchronously and reports
 * through ESendSucceed or ESendFiled. Reading happens only when DoRecvMsg2 is called. It pulls
 * waiting bytes into a 512 KB buffer and splits them into frames whose first 4 bytes give the
 * frame length, those 4 included. Each frame's remaining bytes are handed to OnReceive. Partial
 * frames stay buffered between calls, tracked by nPos.
 */
using System;
using System.Net.Sockets;
using UnityEngine;

namespace CommonPlugins
{
    public class Net
    {
		private Socket mSocket;

        public delegate void ReceiveCallBack(byte[] buff);
        public delegate void AfterSend();//after send data should inform msg receive manager

        public event AfterSend ESendSucceed;
        public event AfterSend CoonSucceed;
        public event AfterSend ESendFiled;

        public event ReceiveCallBack OnReceive;

        public enum ConnectionState
        {
            ConnectInit = 0,
            Connecting = 1,
            Connected = 2,
            HasLogin = 3,
            ConnectError = 4
        };
        public enum WorkingState
        {
            Sending = 0,
            Receiving = 1,
            Waitting = 2
        }
        public WorkingState EWrokingState = WorkingState.Waitting;
        public ConnectionState EConnectState;

        /// <summary>
        /// nPos counts the buffered bytes not yet consumed; nLen serves both as the read size and
        /// as the frame length.
        /// </summary>
        int nPos;
        int nLen;
        byte[] recvBuf = new byte[1024 * 512];

        public Net()
        {


        }

        /// <summary>
        /// Any state other than ConnectInit first closes the old socket through Disconnect. The
        /// connect finishes in DoAcceptTcpCliet, which can run on a thread-pool thread, so
        /// CoonSucceed handlers may not run on Unity's main thread.
        /// </summary>
        public void BeginConnect(string host, int port)
        {
			Debug.Log(host + ":" + port);
            if (EConnectState != ConnectionState.ConnectInit)
                Disconnect();

			mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			// With linger disabled, Close does not block waiting for queued data.
			mSocket.LingerState = new LingerOption(false, 0);
			mSocket.ReceiveBufferSize = 1024 * 512;
			mSocket.SendBufferSize = 8192;
			mSocket.BeginConnect(host, port, DoAcceptTcpCliet, null);
            
        }

        void DoAcceptTcpCliet(IAsyncResult iar)
        {
            // A refused or closed connection throws here, and the state tells of the failed connect.
            try
            {
                mSocket.EndConnect(iar);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
                EConnectState = ConnectionState.ConnectError;
                return;
            }
            // The state is set before CoonSucceed fires, so its handlers already see Connected.
            EConnectState = ConnectionState.Connected;

            if (CoonSucceed != null)
            {
                CoonSucceed();
            }
        }

        /// <summary>
        /// Resets the state first, so a later BeginConnect will not call this again for the same
        /// socket. When no socket exists, nothing more happens.
        /// </summary>
        public void Disconnect()
        {
            EConnectState = ConnectionState.ConnectInit;

            if (mSocket != null)
            {
                mSocket.Close();
                mSocket = null;
            }
        }
        /// <summary>
        /// A blocking send of the first length bytes of sendBuf. Any exception, including one from
        /// a null socket before connecting, is turned into ESendFiled rather than reaching the
        /// caller.
        /// </summary>
        public void SendMsg(byte[] sendBuf ,int length,bool NeedCheckError)
        {
            try
            {
                mSocket.Send(sendBuf,0,length,SocketFlags.None);
                if (ESendSucceed != null)
                {
                    ESendSucceed();
                }
            }
            catch
            {
                Debug.Log("SendMsg Error");
                if (ESendFiled != null)
                {
                    ESendFiled();
                }
            }
			

      
        }

        void DoSendMsg(IAsyncResult iar)
        {
            try
            {
                mSocket.EndSend(iar);
                if (ESendSucceed != null)
                {
                    ESendSucceed();
                }
            }
            catch
            {
                if (ESendFiled != null)
                {
                    ESendFiled();
                }
            }


        }

        public bool CheckSocket()
        {
            if (mSocket == null)
            {
                Debug.Log("msocket == none");
                return true;
            }
            // True only while the socket is connected and becomes writable within 1 microsecond.
            return mSocket.Connected && mSocket.Poll(1, SelectMode.SelectWrite);
        }

        public void DoRecvMsg2()
        {
            // The 1-microsecond poll returns at once when nothing is waiting. The frame loop below
            // still runs on bytes left from earlier calls.
            if (mSocket.Connected && mSocket.Poll(1, SelectMode.SelectRead))
            {
                // Reads at most the free space left in recvBuf. With nPos at 524,000 and 1,000
                // bytes available, only 288 are read now, and the rest waits for a later call.
                if (mSocket.Available > 1024 * 512  - nPos)
                    nLen = 1024 * 512 - nPos;
                else
                    nLen = mSocket.Available;
                nLen = mSocket.Receive(recvBuf, nPos, nLen, SocketFlags.None);
                if (nLen > 0)
                {
                    nPos += nLen;
                }
                // Readable with nothing to read: the peer closed the connection, a net error.
                else if (ESendFiled != null)
                {
                    ESendFiled();
                }
            }
            // A frame is examined only once at least 6 bytes are buffered: the 4-byte length plus
            // the 2-byte id.
            while (nPos >= 6)
            {
                nLen = BitConverter.ToInt32(recvBuf, 0);
                // A length outside 4 to 65536 throws away everything buffered, because frame
                // boundaries can no longer be found.
                if (nLen > 65536 || nLen < 4)
                {
                    nPos = 0;
                    break;
                }
                else if (nPos >= nLen)
                {
                    // With 10 bytes buffered and a length field of 8, bytes 4 to 7 go to
                    // OnReceive. The last 2 bytes move to the front and nPos becomes 2, which ends
                    // the loop until more data arrives.
                    byte[] temp = new byte[nLen - 4];
                    Buffer.BlockCopy(recvBuf, 4, temp, 0, nLen - 4);
                    if (nPos > nLen)
                        Buffer.BlockCopy(recvBuf, nLen, recvBuf, 0, nPos - nLen);
                    nPos -= nLen;

                    // Runs on the thread that called DoRecvMsg2, once per complete frame, after
                    // the buffer has been compacted.
                    OnReceive(temp);

                }
                else
                    break;
            }
        }

    }
}
