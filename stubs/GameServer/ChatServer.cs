// Stand-in for the game's chat server: login, fast login and heartbeats, and the military action's group chat between the accounts, plain frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace GameServer
{
	/// <summary>
	/// A chat connection knows its account by its chat login (the platform id, as at the game
	/// server) or fast login (the role id). A group line goes to the group the writer signed up
	/// with (the accounts whose military action is the same cycle): to the members connected now,
	/// and into every member's chat record.
	/// </summary>
	public sealed class ChatServer : TcpService
	{
		/// <summary>How many chat logins were answered.</summary>
		public int LoggedIn;
		/// <summary>How many group lines were asked to be sent.</summary>
		public int GroupLines;

		public Accounts Accounts { get; private set; }
		/// <summary>Unix seconds now; tests may set their own clock.</summary>
		public Func<long> Clock { get; set; } = () => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

		public ChatServer(Accounts accounts, int port) : base("chat", port)
		{
			Accounts = accounts;
			Register(MsgIds.ChatLoginReq, OnLogin);
			Register(MsgIds.ChatFastLoginReq, OnFastLogin);
			Register(MsgIds.ChatMaChatReq, OnGroupChat);
			Register(MsgIds.HeartBeat, OnHeartBeat);
		}

		/// <summary>C2CS_LOGIN_REQ (0xD401): u16 platform, u16 server id, char[64] platform id → CS2C_LOGIN_RES, read by CMsgChatLoginRes: i32 result.</summary>
		private void OnLogin(Session session, WireReader request)
		{
			ushort platform = request.U16();
			request.U16();
			session.Account = Accounts.Find(platform, request.Fixed(64));
			Interlocked.Increment(ref LoggedIn);
			session.Send(new WireWriter(MsgIds.ChatLoginRes).I32(session.Account == null ? 1 : 0));
		}

		/// <summary>C2CS_FAST_LOGIN_REQ (0xD402): u64 role id → CS2C_FAST_LOGIN_RES, read by CMsgChatFastLoginRes: i32 result.</summary>
		private void OnFastLogin(Session session, WireReader request)
		{
			session.Account = Accounts.FindByRole(request.U64());
			session.Send(new WireWriter(MsgIds.ChatFastLoginRes).I32(session.Account == null ? 1 : 0));
		}

		/// <summary>
		/// C2CS_MA_CHAT_REQ (0xD403): u16 length, text → CS2C_MA_CHAT_RES (u16 result, 0 sent; i32
		/// seconds muted, read by CMsgMaChatRes), and CS2C_REFRESH_MA_CHAT to the group's other
		/// members. A writer in no group gets result 2, which the client drops.
		/// </summary>
		private void OnGroupChat(Session session, WireReader request)
		{
			Interlocked.Increment(ref GroupLines);
			Account from = session.Account;
			string text = request.Str16();
			int cycle = -1;
			if (from != null) lock (from) cycle = from.State.MilitaryAction.Cycle;
			if (cycle < 0 || text.Length == 0)
			{
				session.Send(new WireWriter(MsgIds.ChatMaChatRes).U16(2).I32(0));
				return;
			}
			List<Account> group = new List<Account>();
			foreach (Account a in Accounts.All())
			{
				lock (a) if (a.State.MilitaryAction.Cycle == cycle) group.Add(a);
			}
			long now = Clock();
			string name = GameWorldServer.ShownName(from);
			foreach (Account a in group)
			{
				lock (a) a.State.Chats.Add(new ChatLine { Kind = ChatKind.Group, Peer = from.PlayerId, PeerName = name, Time = now, Text = text });
			}
			session.Send(new WireWriter(MsgIds.ChatMaChatRes).U16(0).I32(0));
			byte[] line = GameMessages.RefreshMaChat(new ChatLine { Kind = ChatKind.Group, Peer = from.PlayerId, PeerName = name, Time = now, Text = text }).ToFrame();
			foreach (Session other in Sessions())
			{
				if (other != session && other.Account != null && other.Account != from && group.Contains(other.Account)) other.Send(line);
			}
		}

		/// <summary>MSGID_HEART_BEAT: answered with the same id, which CSNetMgr takes as its heartbeat reply and drops.</summary>
		private void OnHeartBeat(Session session, WireReader request)
		{
			session.Send(new WireWriter(MsgIds.HeartBeat));
		}
	}
}
