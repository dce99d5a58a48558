// Stand-in for the game's game server: the RSA/AES key exchange of the client's UEncrypt, login and role creation with the state pushes, then one handler a request.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Buffers.Binary;
using System.Security.Cryptography;
using System.Text;

namespace GameServer
{
	/// <summary>
	/// Each connection starts plain: C2GS_CONNECT_REQ is answered with the RSA public key,
	/// C2GS_SEND_AES_KEY brings the client's AES key (RSA PKCS#1 v1.5), and from then on every
	/// client frame is AES-256-ECB/PKCS7 after its length. What the server sends stays plain.
	/// Requests are handled through the table (Register); the ones here are those of the login
	/// path and the account state they touch.
	/// </summary>
	public sealed partial class GameWorldServer : TcpService
	{
		private readonly RSA rsa = RSA.Create(2048);

		public Accounts Accounts { get; private set; }
		/// <summary>The public key as sent: DER SubjectPublicKeyInfo.</summary>
		public byte[] PublicKey { get; private set; }
		/// <summary>Unix seconds now; tests may set their own clock.</summary>
		public Func<long> Clock { get; set; } = () => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

		/// <summary>How many times a client got into its account (login, fast login or a new role).</summary>
		public int Logins;

		public GameWorldServer(Accounts accounts, int port) : base("game", port)
		{
			Accounts = accounts;
			PublicKey = rsa.ExportSubjectPublicKeyInfo();
			Register(MsgIds.ConnectReq, OnConnect);
			Register(MsgIds.SendAesKey, OnAesKey);
			Register(MsgIds.LoginReq, OnLogin);
			Register(MsgIds.FastLoginReq, OnFastLogin);
			Register(MsgIds.CreateRoleReq, OnCreateRole);
			Register(MsgIds.HeartBeat, OnHeartBeat);
			Register(MsgIds.SetNameReq, OnSetName);
			Register(MsgIds.UpdateGuideMain, OnGuideMain);
			Register(MsgIds.UpdateGuideSub, OnGuideSub);
			Register(MsgIds.BindAccountReq, OnBindAccount);
			RegisterRefuge();
			RegisterBackpack();
			RegisterMapEvents();
			RegisterMercenary();
			RegisterSocial();
			RegisterAirport();
			RegisterStore();
			RegisterBattle();
		}

		/// <summary>
		/// Before the AES key only the two plain requests are taken; anything else is a frame
		/// sealed with a key this connection does not have (the client can send one or two with
		/// its old key after a reconnect) and is dropped.
		/// </summary>
		protected override byte[] Decode(Session session, byte[] payload)
		{
			if (session.AesKey == null)
			{
				ushort id = BinaryPrimitives.ReadUInt16LittleEndian(payload);
				if (id == MsgIds.ConnectReq || id == MsgIds.SendAesKey) return payload;
				Log("frame of " + payload.Length + " bytes before the key exchange from " + session.Remote + ", dropped");
				return null;
			}
			try
			{
				using (Aes aes = Aes.Create())
				{
					aes.Key = session.AesKey;
					return aes.DecryptEcb(payload, PaddingMode.PKCS7);
				}
			}
			catch (CryptographicException e)
			{
				Log("frame of " + payload.Length + " bytes from " + session.Remote + " does not decrypt (" + e.Message + "), dropped");
				return null;
			}
		}

		/// <summary>C2GS_CONNECT_REQ (133, no fields) → GS2C_RETURN_RSA_PUBLIC_KEY.</summary>
		private void OnConnect(Session session, WireReader request)
		{
			session.Send(GameMessages.RsaPublicKey(PublicKey));
		}

		/// <summary>C2GS_SEND_AES_KEY (134): u16 length, the RSA-sealed 32-byte key. No reply.</summary>
		private void OnAesKey(Session session, WireReader request)
		{
			byte[] sealedKey = request.Bytes(request.U16());
			byte[] key = rsa.Decrypt(sealedKey, RSAEncryptionPadding.Pkcs1);
			if (key.Length != 32)
			{
				Log("AES key of " + key.Length + " bytes from " + session.Remote + ", not 32; ignored");
				return;
			}
			session.AesKey = key;
		}

		/// <summary>
		/// C2GS_LOGIN_REQ (2): u16 platform, u16 server id, char[64] platform id. An unknown
		/// account gets role id 0 (the client then asks to create one); a known one its role id
		/// and the state pushes.
		/// </summary>
		private void OnLogin(Session session, WireReader request)
		{
			ushort platform = request.U16();
			request.U16();
			string platformId = request.Fixed(64);
			Account account = Accounts.Find(platform, platformId);
			if (account == null)
			{
				session.Send(GameMessages.RoleReply(MsgIds.LoginRes, 0, 0));
				return;
			}
			session.Account = account;
			Interlocked.Increment(ref Logins);
			SendWithPushes(session, GameMessages.RoleReply(MsgIds.LoginRes, 0, account.RoleId));
		}

		/// <summary>C2GS_FAST_LOGIN_REQ (3): u64 role id → GS2C_FAST_LOGIN_RES (an unknown role gets result 1) and the pushes.</summary>
		private void OnFastLogin(Session session, WireReader request)
		{
			Account account = Accounts.FindByRole(request.U64());
			if (account == null)
			{
				session.Send(GameMessages.RoleReply(MsgIds.FastLoginRes, 1, 0));
				return;
			}
			session.Account = account;
			Interlocked.Increment(ref Logins);
			SendWithPushes(session, GameMessages.RoleReply(MsgIds.FastLoginRes, 0, account.RoleId));
		}

		/// <summary>C2GS_CREATE_ROLE_REQ (4): u16 platform, u16 region, char[64] platform id → GS2C_CREATE_ROLE_RES and the pushes.</summary>
		private void OnCreateRole(Session session, WireReader request)
		{
			ushort platform = request.U16();
			request.U16();
			string platformId = request.Fixed(64);
			Account account = Accounts.Create(platform, platformId, Clock());
			session.Account = account;
			SendWithPushes(session, GameMessages.RoleReply(MsgIds.CreateRoleRes, 0, account.RoleId));
		}

		private void SendWithPushes(Session session, WireWriter reply)
		{
			LogOutOthers(session);
			byte[][] pushes;
			byte[][] social;
			List<byte[]> store;
			lock (session.Account)
			{
				RefreshChatCount(session.Account.State);
				pushes = GameMessages.LoginPushes(session.Account, Clock());
				social = SocialLoginPushes(session.Account);
				store = StorePushes(session.Account.State);
			}
			// The dead tide, last, opens the map: the other pushes come before it.
			List<byte[]> frames = new List<byte[]> { reply.ToFrame() };
			frames.AddRange(pushes[..^1]);
			frames.AddRange(social);
			frames.AddRange(store);
			frames.Add(pushes[^1]);
			session.Send(frames.ToArray());
			DeliverPendingChats(session);
		}

		/// <summary>
		/// An account is played from one connection at a time: another connection still holding it
		/// gets GS2C_LOGOUT (read by CLogout: the id alone) and loses the account.
		/// </summary>
		private void LogOutOthers(Session session)
		{
			foreach (Session other in Sessions())
			{
				if (other == session || other.Account != session.Account) continue;
				other.Account = null;
				other.Send(new WireWriter(MsgIds.Logout));
			}
		}

		/// <summary>MSGID_HEART_BEAT: the game client has no reader for an answer (it would log an unknown packet), so none.</summary>
		private void OnHeartBeat(Session session, WireReader request)
		{
		}

		/// <summary>
		/// C2GS_BIND_ACCOUNT (136): u16 platform, char[64] platform id → that id now logs in to
		/// this account; GS2C_BIND_ACCOUNT_RES, read by CMsgBindAccountRes: u8 result, 0 bound, 1
		/// when the id logs in to another account (which keeps it).
		/// </summary>
		private void OnBindAccount(Session session, WireReader request)
		{
			if (session.Account == null) return;
			ushort platform = request.U16();
			Account bound = Accounts.Bind(platform, request.Fixed(64), session.Account);
			session.Send(new WireWriter(MsgIds.BindAccountRes).U8((byte)(bound == session.Account ? 0 : 1)));
		}

		/// <summary>
		/// C2GS_SET_NAME_REQ (25): u16 length, UTF-8 name → stored, GS2C_SET_NAME_RES with result 0;
		/// a name another account holds is refused (MSG_FAILED) and not stored.
		/// </summary>
		private void OnSetName(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			string name = request.Str16();
			if (Accounts.All().Exists(a => a != account && a.State.Name == name))
			{
				session.Send(GameMessages.SetNameRes(AccountItems.ResultFailed, name));
				return;
			}
			lock (account) account.State.Name = name;
			session.Send(GameMessages.SetNameRes(0, name));
		}

		/// <summary>C2GS_UPDATE_GUIDE_MAIN (64): u16 step → stored, GS2C_UPDATE_GUIDE_MAIN_RES.</summary>
		private void OnGuideMain(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			ushort step = request.U16();
			lock (account) account.State.Guide.MainStep = step;
			session.Send(GameMessages.UpdateGuideMainRes());
		}

		/// <summary>C2GS_UPDATE_GUIDE_SUB (65): u16 branch index → that branch flag set done. No reply.</summary>
		private void OnGuideSub(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			ushort branch = request.U16();
			if (branch >= GameMessages.GuideBranches)
			{
				Log("guide branch " + branch + " is past the " + GameMessages.GuideBranches + " flags, ignored");
				return;
			}
			lock (account)
			{
				StringBuilder flags = new StringBuilder((account.State.Guide.BranchFlags ?? "").PadRight(branch + 1, '0'));
				flags[branch] = '1';
				account.State.Guide.BranchFlags = flags.ToString();
			}
		}

		/// <summary>The connection's account, or null (logged) when the request came before a login.</summary>
		private Account LoggedIn(Session session, WireReader request)
		{
			if (session.Account == null) Log("request " + request.Id + " before login from " + session.Remote + ", ignored");
			return session.Account;
		}
	}
}
