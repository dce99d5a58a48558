// Stand-in for the game server's achievements, radio, private chat, military action and leaderboards: answered from the accounts' state, the request's fields and the config rows the client also reads.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public sealed partial class GameWorldServer
	{
		/// <summary>Unix seconds the military action's first cycle began (the first time it is asked for).</summary>
		private long militaryEpoch;

		private static readonly Random random = new Random();

		private void RegisterSocial()
		{
			Register(MsgIds.UpdateRadio, OnUpdateRadio);
			Register(MsgIds.UpdateIgnoreRadio, OnIgnoreRadio);
			Register(MsgIds.AchievementGetReward, OnAchievementReward);
			Register(MsgIds.AchievementUpdateProgress, OnAchievementProgress);
			Register(MsgIds.RankReq, OnRank);
			Register(MsgIds.MilitaryActionSign, OnMilitaryApply);
			Register(MsgIds.GetMaGroupReq, OnMilitaryGroup);
			Register(MsgIds.GetMaReward, OnMilitaryReward);
			Register(MsgIds.ChatP2P, OnChatP2P);
			Register(MsgIds.ChatRecordReq, OnChatRecord);
		}

		/// <summary>The pushes of these features at login, sent before the dead tide (which opens the map).</summary>
		private byte[][] SocialLoginPushes(Account account)
		{
			AccountState s = account.State;
			MilitaryPhase phase = Military(Clock());
			MilitaryActionState ma = s.MilitaryAction;
			return new[]
			{
				GameMessages.RadioInfo(s).ToFrame(),
				GameMessages.RadioIgnore(s).ToFrame(),
				GameMessages.AchievementInfo(s).ToFrame(),
				GameMessages.MilitaryActionInfo(ma.Cycle == phase.Cycle, phase.Status, phase.Remain, RewardWaiting(ma, phase)).ToFrame(),
			};
		}

		/// <summary>A player's name as others see it; an account not named yet shows its player ID.</summary>
		public static string ShownName(Account account)
		{
			return string.IsNullOrEmpty(account.State.Name) ? "Survivor " + account.PlayerId : account.State.Name;
		}

		public Account FindByPlayerId(uint playerId)
		{
			return Accounts.All().FirstOrDefault(a => a.PlayerId == playerId);
		}

		/// <summary>The game connection the account plays on now, or null.</summary>
		private Session Online(Account account)
		{
			return Sessions().FirstOrDefault(s => s.Account == account);
		}

		#region Radio
		/// <summary>C2GS_UPDATE_RADIO (85): u8 1 read / 2 delete, i32 message id. No reply.</summary>
		private void OnUpdateRadio(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			byte update = request.U8();
			int id = request.I32();
			lock (account)
			{
				RadioState message = account.State.Radio.FirstOrDefault(r => r.Id == id);
				if (message == null) return;
				if (update == 1) message.IsNew = false;
				else if (update == 2) account.State.Radio.Remove(message);
			}
		}

		/// <summary>C2GS_UPDATE_IGNORERADIO (86): u8 1 mute / 2 unmute, u16 radio type. No reply.</summary>
		private void OnIgnoreRadio(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			bool mute = request.U8() == 1;
			ushort type = request.U16();
			lock (account)
			{
				account.State.MutedRadioTypes.Remove(type);
				if (mute) account.State.MutedRadioTypes.Add(type);
			}
		}
		#endregion

		#region Achievements
		/// <summary>An achievement's goal: the first number of its RequirePara, 1 when it has none (as the client reads it).</summary>
		private static int Goal(Dictionary<string, string> row)
		{
			string para = ConfigTables.Text(row, "RequirePara");
			int goal;
			return para.Length > 0 && int.TryParse(para.Split(',')[0], out goal) ? goal : 1;
		}

		private static AchievementState Progress(AccountState s, int id)
		{
			AchievementState a = s.Achievements.FirstOrDefault(x => x.Id == id);
			if (a == null)
			{
				a = new AchievementState { Id = id };
				s.Achievements.Add(a);
			}
			return a;
		}

		/// <summary>
		/// C2GS_ACHIEVEMENT_UPDATE_PROGRESS (91): u16 requirement type, i32 count. Every achievement of
		/// that AchievementConfig RequireType not yet claimed moves on by the count, up to its goal;
		/// each that moved is pushed (GS2C_ACHIEVEMENT_REFRESH).
		/// </summary>
		private void OnAchievementProgress(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int type = request.U16();
			int count = request.I32();
			List<byte[]> pushes = new List<byte[]>();
			lock (account)
			{
				foreach (Dictionary<string, string> row in ConfigTables.Rows("AchievementConfig"))
				{
					if (ConfigTables.Int(row, "RequireType") != type) continue;
					AchievementState a = Progress(account.State, ConfigTables.Int(row, "ID"));
					int goal = Goal(row);
					if (a.Claimed || a.Progress >= goal) continue;
					a.Progress = Math.Min(goal, a.Progress + count);
					pushes.Add(GameMessages.AchievementRefresh(a).ToFrame());
				}
			}
			if (pushes.Count > 0) session.Send(pushes.ToArray());
		}

		/// <summary>
		/// C2GS_ACHIEVEMENT_GET_REWARD (90): i32 achievement id → GS2C_ACHIEVEMENT_GET_REWARD_RES (i32 id)
		/// when its goal is reached and it was not claimed: it is claimed and its Morale is the
		/// account's. Otherwise refused (GS2C_ILLEGUAL_MSG).
		/// </summary>
		private void OnAchievementReward(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int id = request.I32();
			Dictionary<string, string> row = ConfigTables.Row("AchievementConfig", "ID", id);
			lock (account)
			{
				AchievementState a = account.State.Achievements.FirstOrDefault(x => x.Id == id);
				if (row == null || a == null || a.Claimed || a.Progress < Goal(row))
				{
					session.Send(GameMessages.Refused(request.Id));
					return;
				}
				a.Claimed = true;
				account.State.Morale += ConfigTables.Int(row, "Morale");
			}
			session.Send(new WireWriter(MsgIds.AchievementGetRewardRes).I32(id));
		}
		#endregion

		#region Leaderboards
		/// <summary>
		/// What a board (RankingConfig ID) counts for an account: 1 the seconds survived since the
		/// account began, 2 its mercenaries' kills, 3 its morale; other boards count nothing.
		/// </summary>
		private static int BoardPoints(int board, AccountState s, long now)
		{
			switch (board)
			{
				case 1: return (int)Math.Max(0, now - s.EnterGameTime);
				case 2: return Kills(s);
				case 3: return s.Morale;
				default: return 0;
			}
		}

		private static int Kills(AccountState s)
		{
			return s.Mercenaries.Sum(m => m.Kills);
		}

		/// <summary>Rows shown of a board: the first 50, or (asked for the player's own place) five either side of it.</summary>
		public const int BoardTop = 50;
		public const int BoardAround = 5;

		/// <summary>
		/// C2GS_RANK_REQ (96): u8 board, u8 0 the ranking / 1 around the player → GS2C_RANK_RES: every
		/// account the server holds, by the board's points, highest first.
		/// </summary>
		private void OnRank(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int board = request.U8();
			bool around = request.U8() == 1;
			long now = Clock();
			List<RankRow> rows = new List<RankRow>();
			foreach (Account a in Accounts.All())
			{
				lock (a) rows.Add(new RankRow { PlayerId = a.PlayerId, Name = ShownName(a), Points = BoardPoints(board, a.State, now) });
			}
			rows = rows.OrderByDescending(r => r.Points).ThenBy(r => r.PlayerId).ToList();
			for (int i = 0; i < rows.Count; i++) rows[i].Rank = i + 1;
			int mine = rows.FindIndex(r => r.PlayerId == account.PlayerId);
			int first = around ? Math.Max(0, mine - BoardAround) : 0;
			int count = around ? Math.Min(rows.Count, mine + BoardAround + 1) - first : Math.Min(BoardTop, rows.Count);
			session.Send(GameMessages.RankRes(rows.GetRange(first, count)));
		}
		#endregion

		#region Military action
		/// <summary>The client's MILITARY_ACTION_STATUS.</summary>
		public const byte MilitarySigning = 2;
		public const byte MilitaryStarted = 3;

		public struct MilitaryPhase
		{
			/// <summary>Cycles since the first: each is a sign-up phase, then the action.</summary>
			public int Cycle;
			public byte Status;
			/// <summary>Seconds left of the phase.</summary>
			public int Remain;
		}

		/// <summary>
		/// The phase at a time: cycles of ConfigConfig 1903 days of sign-up then 1904 days of action
		/// (the lengths the client counts down), from the first time the server is asked.
		/// </summary>
		public MilitaryPhase Military(long now)
		{
			if (militaryEpoch == 0) militaryEpoch = now;
			long sign = (long)ConfigTables.Param(1903) * SecondsADay;
			long length = sign + (long)ConfigTables.Param(1904) * SecondsADay;
			long elapsed = Math.Max(0, now - militaryEpoch);
			if (length <= 0) return new MilitaryPhase { Cycle = 0, Status = MilitarySigning, Remain = int.MaxValue };
			long at = elapsed % length;
			return new MilitaryPhase
			{
				Cycle = (int)(elapsed / length),
				Status = at < sign ? MilitarySigning : MilitaryStarted,
				Remain = (int)(at < sign ? sign - at : length - at),
			};
		}

		/// <summary>The account signed up to a cycle that is over and has not taken its reward.</summary>
		private static bool RewardWaiting(MilitaryActionState ma, MilitaryPhase phase)
		{
			return ma.Cycle >= 0 && ma.Cycle < phase.Cycle && !ma.Claimed;
		}

		/// <summary>The group of a cycle: the accounts that signed up to it, with their kills since, ranked as the client ranks them (equal kills share a rank).</summary>
		public List<RankRow> MilitaryGroup(int cycle)
		{
			List<RankRow> rows = new List<RankRow>();
			if (cycle < 0) return rows;
			foreach (Account a in Accounts.All())
			{
				lock (a)
				{
					MilitaryActionState ma = a.State.MilitaryAction;
					if (ma.Cycle != cycle) continue;
					rows.Add(new RankRow { PlayerId = a.PlayerId, Name = ShownName(a), Points = Math.Max(0, Kills(a.State) - ma.KillsAtSign), SignTime = ma.SignTime });
				}
			}
			rows = rows.OrderByDescending(r => r.Points).ThenBy(r => r.SignTime).ToList();
			int rank = 0;
			for (int i = 0; i < rows.Count; i++)
			{
				if (i == 0 || rows[i].Points < rows[i - 1].Points) rank++;
				rows[i].Rank = rank;
			}
			return rows;
		}

		/// <summary>
		/// C2GS_MILITARY_ACTION_SIGN (117, no fields): during the sign-up phase, with no reward
		/// waiting, the account joins this cycle's group → GS2C_GET_MA_GROUP_RES. Otherwise refused.
		/// </summary>
		private void OnMilitaryApply(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			long now = Clock();
			MilitaryPhase phase = Military(now);
			lock (account)
			{
				MilitaryActionState ma = account.State.MilitaryAction;
				if (phase.Status != MilitarySigning || ma.Cycle == phase.Cycle || RewardWaiting(ma, phase))
				{
					session.Send(GameMessages.Refused(request.Id));
					return;
				}
				account.State.MilitaryAction = new MilitaryActionState { Cycle = phase.Cycle, SignTime = now, KillsAtSign = Kills(account.State) };
			}
			session.Send(GameMessages.MilitaryGroup(MilitaryGroup(phase.Cycle)));
		}

		/// <summary>C2GS_GET_MA_GROUP_REQ (118, no fields) → GS2C_GET_MA_GROUP_RES: the group of the cycle the account signed up to (empty if none).</summary>
		private void OnMilitaryGroup(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int cycle;
			lock (account) cycle = account.State.MilitaryAction.Cycle;
			session.Send(GameMessages.MilitaryGroup(MilitaryGroup(cycle)));
		}

		/// <summary>
		/// C2GS_GET_MA_REWARD (119, no fields) → GS2C_GET_MA_REWARD_RES (u8 result, 0 given): when the
		/// cycle signed up to is over and its reward not taken, the MilitaryRewardConfig row of the
		/// account's rank in the group is added to it. Otherwise result 1.
		/// </summary>
		private void OnMilitaryReward(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			MilitaryPhase phase = Military(Clock());
			int cycle;
			lock (account)
			{
				if (!RewardWaiting(account.State.MilitaryAction, phase))
				{
					session.Send(new WireWriter(MsgIds.GetMaRewardRes).U8(1));
					return;
				}
				cycle = account.State.MilitaryAction.Cycle;
			}
			RankRow mine = MilitaryGroup(cycle).FirstOrDefault(r => r.PlayerId == account.PlayerId);
			Dictionary<string, string> row = ConfigTables.Row("MilitaryRewardConfig", "ID", mine == null ? 1 : mine.Rank);
			lock (account)
			{
				account.State.MilitaryAction.Claimed = true;
				foreach (ItemStack item in BattleTables.RollDrops(ConfigTables.Text(row, "Reward"))) AccountItems.Give(account.State, item.Id, item.Count);
			}
			session.Send(new WireWriter(MsgIds.GetMaRewardRes).U8(0));
		}

		#endregion

		#region Private chat
		/// <summary>The daily count of write-only messages comes back each day at ConfigConfig 88 o'clock (the hour the client refreshes it), to ConfigConfig 1005.</summary>
		private void RefreshChatCount(AccountState s)
		{
			DateTime now = DateTimeOffset.FromUnixTimeSeconds(Clock()).LocalDateTime;
			DateTime dayStart = now.Date.AddHours(ConfigTables.Param(88));
			if (now < dayStart) dayStart = dayStart.AddDays(-1);
			long start = new DateTimeOffset(dayStart).ToUnixTimeSeconds();
			if (s.ChatTimePre >= start) return;
			s.ChatCount = (int)ConfigTables.Param(1005);
			s.ChatTimePre = Clock();
		}

		/// <summary>
		/// C2GS_CHAT_P2P (128): u64 the other player's ID (0: a write-only message to whoever the
		/// server picks, one of the day's count), u16 length, text → GS2C_CHAT_P2P_RES (u8 result, 0
		/// sent). The line goes to the other account at once when it plays, else at its next login.
		/// </summary>
		private void OnChatP2P(Session session, WireReader request)
		{
			Account from = LoggedIn(session, request);
			if (from == null) return;
			uint toId = (uint)request.U64();
			string text = request.Str16();
			if (text.Length == 0)
			{
				session.Send(new WireWriter(MsgIds.ChatP2PRes).U8(1));
				return;
			}
			Account to;
			lock (from)
			{
				RefreshChatCount(from.State);
				if (toId == 0)
				{
					List<Account> others = Accounts.All().Where(a => a != from).ToList();
					to = from.State.ChatCount > 0 && others.Count > 0 ? others[random.Next(others.Count)] : null;
					if (to != null) from.State.ChatCount--;
				}
				else
				{
					to = FindByPlayerId(toId);
				}
			}
			if (to == null)
			{
				session.Send(new WireWriter(MsgIds.ChatP2PRes).U8(1));
				return;
			}
			long now = Clock();
			lock (from) from.State.Chats.Add(new ChatLine { Kind = ChatKind.Private, Mine = true, Peer = to.PlayerId, PeerName = ShownName(to), Time = now, Text = text });
			ChatLine line = new ChatLine { Kind = ChatKind.Private, Peer = from.PlayerId, PeerName = ShownName(from), Time = now, Text = text, Delivered = false };
			lock (to) to.State.Chats.Add(line);
			session.Send(new WireWriter(MsgIds.ChatP2PRes).U8(0));
			Session online = Online(to);
			if (online != null) DeliverPendingChats(online);
		}

		/// <summary>Pushes the private lines that have not reached the account's client yet (GS2C_REFRESH_CHAT).</summary>
		private void DeliverPendingChats(Session session)
		{
			Account account = session.Account;
			if (account == null) return;
			List<byte[]> frames = new List<byte[]>();
			lock (account)
			{
				foreach (ChatLine line in account.State.Chats)
				{
					if (line.Delivered) continue;
					line.Delivered = true;
					line.DeliveredTo = session;
					frames.Add(GameMessages.RefreshChat(line).ToFrame());
				}
			}
			if (frames.Count > 0) session.Send(frames.ToArray());
		}

		/// <summary>
		/// C2GS_CHAT_RECORD_REQ (130, no fields; a client without chat files asks): the account's chat
		/// lines (GS2C_MY_P2P_CHAT_INFO, GS2C_OTHER_P2P_CHAT_INFO, GS2C_MA_CHAT_INFO), but for those
		/// pushed to this connection at its login, which the client already holds.
		/// </summary>
		private void OnChatRecord(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			List<byte[]> frames = new List<byte[]>();
			lock (account)
			{
				foreach (ChatLine line in account.State.Chats)
				{
					if (line.Delivered && line.DeliveredTo != session) frames.Add(GameMessages.ChatRecord(line).ToFrame());
				}
			}
			if (frames.Count > 0) session.Send(frames.ToArray());
		}
		#endregion
	}
}
