// Stand-in for the game server's outgoing messages: each frame laid out field for field as the client's parser for its id reads it.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GameServer
{
	/// <summary>
	/// Frames built from an account's state and a request's own fields. The client's parser of
	/// each is named; lengths are fixed by those parsers (e.g. a resource point record is 138
	/// bytes, a mercenary record 143 bytes plus its two strings).
	/// </summary>
	public static partial class GameMessages
	{
		public const int NameWidth = 64;
		public const int IpWidth = 16;
		public const int SignDays = 7;
		public const int GuideBranches = 64;

		/// <summary>LS2C_SERVER_LIST_RES, read by CServerListRes: i32 result, u16 n, n × (char[16] ip, u16 port).</summary>
		public static WireWriter ServerList(IList<KeyValuePair<string, int>> servers)
		{
			WireWriter w = new WireWriter(MsgIds.ServerListRes).I32(0).U16((ushort)servers.Count);
			foreach (KeyValuePair<string, int> s in servers) w.Fixed(s.Key, IpWidth).U16((ushort)s.Value);
			return w;
		}

		/// <summary>GS2C_RETURN_RSA_PUBLIC_KEY, read by CMsgMsgReturnRsaPublicKey: u16 length, DER SubjectPublicKeyInfo.</summary>
		public static WireWriter RsaPublicKey(byte[] der)
		{
			return new WireWriter(MsgIds.ReturnRsaPublicKey).U16((ushort)der.Length).Bytes(der);
		}

		/// <summary>GS2C_LOGIN_RES / GS2C_FAST_LOGIN_RES (CLoginRes) and GS2C_CREATE_ROLE_RES (CCreateRoleRes): i32 result, u64 role id.</summary>
		public static WireWriter RoleReply(ushort id, int result, ulong roleId)
		{
			return new WireWriter(id).I32(result).U64(roleId);
		}

		/// <summary>GS2C_SERVER_TIME, read by CMsgServerTime: i64 Unix seconds.</summary>
		public static WireWriter ServerTime(long now)
		{
			return new WireWriter(MsgIds.ServerTime).I64(now);
		}

		/// <summary>GS2C_ROLE_BASIC_INFO, read by CMsgBasicRes (141 bytes with the id).</summary>
		public static WireWriter BasicInfo(AccountState s)
		{
			string sign = (s.SignRecord ?? "").PadRight(SignDays, '0').Substring(0, SignDays);
			return new WireWriter(MsgIds.RoleBasicInfo)
				.U16(1)
				.I32(s.Oil)
				.I64(s.Money)
				.I32(s.Bullets)
				.I32(s.Food)
				.I32(s.People)
				.F32(s.Hunger)
				.I64(s.EnterGameTime)
				.Fixed(s.Name, NameWidth)
				.I32(s.Morale)
				.U16(s.CurrentFormation)
				.I32(s.PlaneOil)
				.I32(s.ChatCount)
				.I64(s.ChatTimePre)
				.I32(s.BuyRewardBag)
				.I32(s.RewardBagTime)
				.Fixed(sign, SignDays);
		}

		/// <summary>GS2C_ROLE_FORMATION_INFO, read by CMsgFormation: u16 n, n × (5 × i32 mercenary, i32 battle id, u8 crypt type, u8 crypt key).</summary>
		public static WireWriter Formation(AccountState s)
		{
			WireWriter w = new WireWriter(MsgIds.RoleFormationInfo).U16((ushort)s.Formations.Count);
			foreach (int[] team in s.Formations)
			{
				for (int i = 0; i < 5; i++) w.I32(team != null && i < team.Length ? team[i] : 0);
				w.I32(0).U8(0).U8(0);
			}
			return w;
		}

		/// <summary>GS2C_ROLE_BAG_INFO, read by CMsgItem: u16 n, n × (i32 item, i32 count).</summary>
		public static WireWriter Bag(AccountState s)
		{
			WireWriter w = new WireWriter(MsgIds.RoleBagInfo).U16((ushort)s.Items.Count);
			foreach (ItemStack item in s.Items) w.I32(item.Id).I32(item.Count);
			return w;
		}

		/// <summary>GS2C_ITEM_PKG_INFO, read by CMsgResourceItem: u16 n, n × (i32 box id, i32 map area, u8 kind, char[64] name).</summary>
		public static WireWriter Packages(AccountState s)
		{
			WireWriter w = new WireWriter(MsgIds.ItemPkgInfo).U16((ushort)s.Packages.Count);
			foreach (PackageState p in s.Packages) w.I32(p.Id).I32(p.ResPointId).U8(p.Type).Fixed(p.Name, NameWidth);
			return w;
		}

		/// <summary>GS2C_COLLECTION_INFO, read by CMsgCollection: u16 n, n × (i32 collection id, i32 count).</summary>
		public static WireWriter Collections(AccountState s)
		{
			WireWriter w = new WireWriter(MsgIds.CollectionInfo).U16((ushort)s.Collections.Count);
			foreach (ItemStack c in s.Collections) w.I32(c.Id).I32(c.Count);
			return w;
		}

		/// <summary>GS2C_ZOMBIE_MANUAL_INFO, read by CMsgZombieManualInfo: u16 n, u8 new, n × i32 zombie id (it reads the low two bytes).</summary>
		public static WireWriter ZombieManual(AccountState s)
		{
			WireWriter w = new WireWriter(MsgIds.ZombieManualInfo).U16((ushort)s.ZombieManual.Met.Count).Bool(s.ZombieManual.HasNew);
			foreach (int id in s.ZombieManual.Met) w.I32(id);
			return w;
		}

		/// <summary>GS2C_FIGHT_PLANE_INFO, read by CMsgFightPlanetInfo: u16 n, n × (i32 plane id, u16 level, i32 fuel).</summary>
		public static WireWriter FightPlanes(AccountState s)
		{
			WireWriter w = new WireWriter(MsgIds.FightPlaneInfo).U16((ushort)s.Planes.Count);
			foreach (PlaneState p in s.Planes) w.I32(p.Id).U16(p.Level).I32(p.Oil);
			return w;
		}

		/// <summary>GS2C_ROLE_MERCENARY_INFO, read by CMsgMercenary: u16 n, n × mercenary record.</summary>
		public static WireWriter Mercenaries(AccountState s)
		{
			WireWriter w = new WireWriter(MsgIds.RoleMercenaryInfo).U16((ushort)s.Mercenaries.Count);
			foreach (MercenaryState m in s.Mercenaries) Mercenary(w, m);
			return w;
		}

		/// <summary>One mercenary record (also the body of GS2C_MERCENARY_INFO, CMsgMercenaryInfo).</summary>
		public static void Mercenary(WireWriter w, MercenaryState m)
		{
			uint[] collections = m.Collections ?? new uint[0];
			ushort filled = 0;
			for (int i = 0; i < 5 && i < collections.Length; i++) if (collections[i] != 0) filled++;
			byte[] used = Encoding.UTF8.GetBytes(m.UsedWeapons ?? "");
			byte[] emotions = Encoding.UTF8.GetBytes(m.Emotions ?? "");
			w.I32(m.Id).I32(m.Exp).I32(m.BodyLevel).I32(m.Hp)
				.I64(m.HeadShotTrainStart).I32(m.WeaponMasterExp).I32(m.HeadShotLevel).I32(m.WeaponId).I32(m.Level)
				.I64(m.DeathTime).I32(m.EmotionId).I64(m.EmotionStart).I32(m.EmotionKeepTime)
				.U32((uint)m.Status).U8(m.Clue).I64(m.Money).U32(m.Bullion)
				.U16(filled);
			for (int i = 0; i < 5; i++) w.U32(i < collections.Length ? collections[i] : 0);
			w.I32(m.Kills).I32(m.MaxShot).I32(m.HeadShots).I32(m.SkillUses).I32(m.Dying)
				.I32(m.Battles).I32(m.Gathers).I32(m.CollectionsFound).I32(m.GamblingWins)
				.U16((ushort)used.Length).U16((ushort)emotions.Length).Bytes(used).Bytes(emotions);
		}

		/// <summary>GS2C_MERCENARY_CLUE_INFO, read by CMsgMercenaryClueInfo: i32 mercenary, i32 clues activated.</summary>
		public static WireWriter MercenaryClueInfo(int mercenaryId, int count)
		{
			return new WireWriter(MsgIds.MercenaryClueInfo).I32(mercenaryId).I32(count);
		}

		/// <summary>GS2C_FRESH_ITEMS, read by CMsgFreshItem: i32 result, i32 item, u16 count (0: gone from the bag).</summary>
		public static WireWriter FreshItem(int itemId, int count)
		{
			return new WireWriter(MsgIds.FreshItem).I32(0).I32(itemId).U16((ushort)count);
		}

		/// <summary>GS2C_ROLE_RESOURCE_POINT_INFO, read by CMsgResourcePoint: u16 n, n × 138-byte record.</summary>
		public static WireWriter ResourcePoints(AccountState s)
		{
			WireWriter w = new WireWriter(MsgIds.RoleResourcePointInfo).U16((ushort)s.ResourcePoints.Count);
			foreach (ResPointState p in s.ResourcePoints)
			{
				int[] gathering = p.Gathering ?? new int[0];
				w.I32(p.Id).U8((byte)p.Type).U8((byte)p.Status).Bool(p.AttackedOnce)
					.F32(p.FcWhenFall).I32(p.CurrentStage).I64(p.SafeStart).I32(p.SafeTime)
					.I32(p.ActivePieces).I32(p.People).I64(p.UpgradeStart).I32(p.UpgradeTime).U16(p.Level)
					.I64(p.TrainStart).I32(p.TrainTime).I32(p.TrainMercenary).Bool(p.TrainSpeedUp)
					.I64(p.RecoverStart).I32(p.RecoverTime).I32(p.RecoverMercenary);
				for (int i = 0; i < 5; i++) w.I32(i < gathering.Length ? gathering[i] : 0);
				w.I64(p.GatherStart).I32(p.GatherTime).I32(p.GatherValue).I32(p.ResourceId)
					.I32(p.BestBattlePoint).I64(p.FoodTime).I32(p.FoodBefore);
			}
			return w;
		}

		/// <summary>GS2C_ACCOUNT_INFO, read by CMsgAccountInfoRes: u16 GM privilege, u32 player id.</summary>
		public static WireWriter AccountInfo(Account account)
		{
			return new WireWriter(MsgIds.AccountInfo).U16(account.State.GmPrivilege).U32(account.PlayerId);
		}

		/// <summary>GS2C_GUIDE_INFO, read by CMsgGuideInfo: u16 (skipped by the client; 1 here), u16 main step, char[64] branch flags.</summary>
		public static WireWriter GuideInfo(AccountState s)
		{
			string flags = s.Guide.BranchFlags ?? "";
			if (flags.Length > GuideBranches) flags = flags.Substring(0, GuideBranches);
			return new WireWriter(MsgIds.GuideInfo).U16(1).U16(s.Guide.MainStep).Fixed(flags.PadRight(GuideBranches, '0'), GuideBranches);
		}

		/// <summary>GS2C_FRESH_DEAD_TIDE, read by CMsgFreshDeadTide: u8 status, i32 keep time, i64 base, i32 refuge, u16 n, n × (f32 x, f32 y).</summary>
		public static WireWriter DeadTide(AccountState s)
		{
			return DeadTide(s.DeadTide);
		}

		public static WireWriter DeadTide(DeadTideState t)
		{
			WireWriter w = new WireWriter(MsgIds.FreshDeadTide).U8((byte)t.Status).I32(t.KeepTime).I64(t.BaseTime).I32(t.RefugeId).U16((ushort)t.Path.Count);
			foreach (float[] point in t.Path) w.F32(point[0]).F32(point[1]);
			return w;
		}

		/// <summary>GS2C_SET_NAME_RES, read by CMsgSetNameRes: i32 result (0 the name is set), u16 length, UTF-8 name.</summary>
		public static WireWriter SetNameRes(int result, string name)
		{
			return new WireWriter(MsgIds.SetNameRes).I32(result).Str16(name);
		}

		/// <summary>GS2C_UPDATE_GUIDE_MAIN_RES, read by CMsgUpdateMainGuideRes: the id only.</summary>
		public static WireWriter UpdateGuideMainRes()
		{
			return new WireWriter(MsgIds.UpdateGuideMainRes);
		}

		/// <summary>
		/// GS2C_UNLIMITED_INFO, read by CMsgUnlimitedMode: u16 count (1), i32 current, recent and best
		/// kills, i32 kills of the player before, i32 stage, i32 factor (read as an integer), i64
		/// safe start, i32 safe time, i32 victories. A safe start of 0 is the account's start.
		/// </summary>
		public static WireWriter UnlimitedInfo(AccountState s)
		{
			UnlimitedState u = s.Unlimited;
			return new WireWriter(MsgIds.UnlimitedInfo).U16(1)
				.I32(u.CurrentKill).I32(u.RecentKill).I32(u.BestKill).I32(u.PrevPlayerKill).I32(u.StageId)
				.I32((int)u.Param).I64(u.SafeStart != 0 ? u.SafeStart : s.EnterGameTime).I32(u.SafeTime).I32(u.Victories);
		}

		/// <summary>
		/// The login pushes, in the order the client's handlers need: the time first; the boxes after
		/// the bag (which the client rebuilds from scratch); mercenaries
		/// before resource points (a gathering slot names a mercenary); account info (player ID,
		/// then the chat connection) and guide info (reads point 3000017) after the points; the
		/// helicopters, the oil well (status 0 hides it; the client shows one by default) and the
		/// random events before the dead tide, which comes last: its handler opens the map (only the
		/// clues found of mercenaries not recruited yet follow it, before any screen can show them).
		/// </summary>
		public static byte[][] LoginPushes(Account account, long now)
		{
			AccountState s = account.State;
			return new[]
			{
				ServerTime(now).ToFrame(),
				BasicInfo(s).ToFrame(),
				Formation(s).ToFrame(),
				Bag(s).ToFrame(),
				Packages(s).ToFrame(),
				Collections(s).ToFrame(),
				ZombieManual(s).ToFrame(),
				FightPlanes(s).ToFrame(),
				Mercenaries(s).ToFrame(),
				ResourcePoints(s).ToFrame(),
				AccountInfo(account).ToFrame(),
				GuideInfo(s).ToFrame(),
				OilWellInfo(s).ToFrame(),
				RandomEvents(s).ToFrame(),
				UnlimitedInfo(s).ToFrame(),
				DeadTide(s).ToFrame(),
			}.Concat(s.Clues.Select(c => MercenaryClueInfo(c.MercenaryId, c.Count).ToFrame())).ToArray();
		}
	}
}
