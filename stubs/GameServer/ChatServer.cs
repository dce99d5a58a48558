// Stand-in for the game's chat server: login, fast login and heartbeats, plain frames.
using System.Threading;

namespace GameServer
{
	public sealed class ChatServer : TcpService
	{
		/// <summary>How many chat logins were answered.</summary>
		public int LoggedIn;

		public ChatServer(int port) : base("chat", port)
		{
			Register(MsgIds.ChatLoginReq, OnLogin);
			Register(MsgIds.ChatFastLoginReq, OnFastLogin);
			Register(MsgIds.HeartBeat, OnHeartBeat);
		}

		/// <summary>C2CS_LOGIN_REQ (0xD401): u16 platform, u16 server id, char[64] platform id → CS2C_LOGIN_RES, read by CMsgChatLoginRes: i32 result.</summary>
		private void OnLogin(Session session, WireReader request)
		{
			Interlocked.Increment(ref LoggedIn);
			session.Send(new WireWriter(MsgIds.ChatLoginRes).I32(0));
		}

		/// <summary>C2CS_FAST_LOGIN_REQ (0xD402): u64 role id → CS2C_FAST_LOGIN_RES, read by CMsgChatFastLoginRes: i32 result.</summary>
		private void OnFastLogin(Session session, WireReader request)
		{
			session.Send(new WireWriter(MsgIds.ChatFastLoginRes).I32(0));
		}

		/// <summary>MSGID_HEART_BEAT: answered with the same id, which CSNetMgr takes as its heartbeat reply and drops.</summary>
		private void OnHeartBeat(Session session, WireReader request)
		{
			session.Send(new WireWriter(MsgIds.HeartBeat));
		}
	}
}
