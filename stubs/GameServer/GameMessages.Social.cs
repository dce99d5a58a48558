// Stand-in for the game servers' outgoing messages of the achievements, radio, chat, military action, leaderboards and airport: each frame laid out as the client's parser for its id reads it.
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>A row of a ranking list (leaderboard or military action group).</summary>
	public sealed class RankRow
	{
		public uint PlayerId;
		public string Name;
		public int Points;
		public int Rank;
		public long SignTime;
	}

	public static partial class GameMessages
	{
		/// <summary>The chat server's name slot (CMsgRefreshMAChatRes reads 16 bytes).</summary>
		public const int ChatNameWidth = 16;

		/// <summary>
		/// GS2C_RADIO_INFO, read by CMsgRadioMsgInfo: u16 n, n × (i32 id, u16 type, u8 new, i64 time,
		/// u16 d, d × i32, u16 text length, then the text and a char[64] title when the length is not 0).
		/// </summary>
		public static WireWriter RadioInfo(AccountState s)
		{
			WireWriter w = new WireWriter(MsgIds.RadioInfo).U16((ushort)s.Radio.Count);
			foreach (RadioState r in s.Radio)
			{
				int[] p = r.Params ?? new int[0];
				w.I32(r.Id).U16(r.Type).Bool(r.IsNew).I64(r.Time == 0 ? s.EnterGameTime : r.Time).U16((ushort)p.Length);
				foreach (int v in p) w.I32(v);
				w.Str16(r.Text);
				if (!string.IsNullOrEmpty(r.Text)) w.Fixed(r.Title, NameWidth);
			}
			return w;
		}

		/// <summary>GS2C_RADIO_IGNORE, read by CMsgRadioState: u16 count, u16 n, n × u16 muted type.</summary>
		public static WireWriter RadioIgnore(AccountState s)
		{
			WireWriter w = new WireWriter(MsgIds.RadioIgnore).U16((ushort)s.MutedRadioTypes.Count).U16((ushort)s.MutedRadioTypes.Count);
			foreach (ushort type in s.MutedRadioTypes) w.U16(type);
			return w;
		}

		/// <summary>GS2C_ACHIEVEMENT_INFO, read by CMsgAchievementInfo: u16 n, n × (i32 id, i32 progress, u8 claimed).</summary>
		public static WireWriter AchievementInfo(AccountState s)
		{
			WireWriter w = new WireWriter(MsgIds.AchievementInfo).U16((ushort)s.Achievements.Count);
			foreach (AchievementState a in s.Achievements) w.I32(a.Id).I32(a.Progress).Bool(a.Claimed);
			return w;
		}

		/// <summary>GS2C_ACHIEVEMENT_REFRESH, read by CMsgAchievementFresh: i32 id, i32 progress, u8 claimed.</summary>
		public static WireWriter AchievementRefresh(AchievementState a)
		{
			return new WireWriter(MsgIds.AchievementRefresh).I32(a.Id).I32(a.Progress).Bool(a.Claimed);
		}

		/// <summary>GS2C_MILITARY_ACTION_INFO, read by CMsgMilitaryActionInfo: u8 signed up, u8 status, i32 seconds left, u8 reward waiting.</summary>
		public static WireWriter MilitaryActionInfo(bool applied, byte status, int remain, bool canGetAward)
		{
			return new WireWriter(MsgIds.MilitaryActionInfo).Bool(applied).U8(status).I32(remain).Bool(canGetAward);
		}

		/// <summary>GS2C_GET_MA_GROUP_RES, read by CMsgMAGroupInfo: u16 n, n × (u64 role, char[64] name, i32 kills, i64 sign-up time).</summary>
		public static WireWriter MilitaryGroup(List<RankRow> rows)
		{
			WireWriter w = new WireWriter(MsgIds.GetMaGroupRes).U16((ushort)rows.Count);
			foreach (RankRow r in rows) w.U64(r.PlayerId).Fixed(r.Name, NameWidth).I32(r.Points).I64(r.SignTime);
			return w;
		}

		/// <summary>GS2C_RANK_RES, read by CMsgRankRes: u16 n, n × (u64 role, char[64] name, i32 points, i32 rank).</summary>
		public static WireWriter RankRes(List<RankRow> rows)
		{
			WireWriter w = new WireWriter(MsgIds.RankRes).U16((ushort)rows.Count);
			foreach (RankRow r in rows) w.U64(r.PlayerId).Fixed(r.Name, NameWidth).I32(r.Points).I32(r.Rank);
			return w;
		}

		/// <summary>GS2C_REFRESH_CHAT, read by CMsgRefreshChatRes: u8 mine, u16 type (1 private, 2 group), u64 role, char[64] name, i64 time, u16 length, text.</summary>
		public static WireWriter RefreshChat(ChatLine line)
		{
			return new WireWriter(MsgIds.RefreshChat).Bool(line.Mine).U16(line.Kind == ChatKind.Private ? (ushort)1 : (ushort)2)
				.U64(line.Peer).Fixed(line.PeerName, NameWidth).I64(line.Time).Str16(line.Text);
		}

		/// <summary>
		/// A line of the chat record: GS2C_MY_P2P_CHAT_INFO (CMsgMyP2pChatInfoRes: u64 role, i64 time,
		/// u16 length, text) for a private line of the account's own, GS2C_OTHER_P2P_CHAT_INFO or
		/// GS2C_MA_CHAT_INFO (u64 role, char[64] name, i64 time, u16 length, text) for the others.
		/// </summary>
		public static WireWriter ChatRecord(ChatLine line)
		{
			if (line.Kind == ChatKind.Private && line.Mine) return new WireWriter(MsgIds.MyP2PChatInfo).U64(line.Peer).I64(line.Time).Str16(line.Text);
			return new WireWriter(line.Kind == ChatKind.Private ? MsgIds.OtherP2PChatInfo : MsgIds.MaChatInfo)
				.U64(line.Peer).Fixed(line.PeerName, NameWidth).I64(line.Time).Str16(line.Text);
		}

		/// <summary>CS2C_REFRESH_MA_CHAT, read by CMsgRefreshMAChatRes: u8 mine, u16 type (2 group), u64 role, char[16] name, i64 time, u16 length, text.</summary>
		public static WireWriter RefreshMaChat(ChatLine line)
		{
			return new WireWriter(MsgIds.ChatRefreshMaChat).Bool(false).U16(2).U64(line.Peer).Fixed(line.PeerName, ChatNameWidth).I64(line.Time).Str16(line.Text);
		}

		/// <summary>GS2C_ILLEGUAL_MSG, read by CIllegalMsgRes: u16 the refused request's id. The client does nothing with it but stops waiting.</summary>
		public static WireWriter Refused(ushort requestId)
		{
			return new WireWriter(MsgIds.IllegalMsg).U16(requestId);
		}
	}
}
