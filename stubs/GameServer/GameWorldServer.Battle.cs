// Stand-in for the game server's battle requests: formations, the battle start with its monster
// waves and supply plane, the result and what it brings, the plane oil and parachutes, the endless
// mode, the bets' balances, the handbook and achievement reports and the points' battle ranking.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public sealed partial class GameWorldServer
	{
		/// <summary>The fight of an account between its start (29) and its end (24, 34).</summary>
		private sealed class Fight
		{
			public byte Type;
			public int Point;
			public List<Wave> Waves;
			public SupplyPlaneState Plane;
		}

		private const byte UnlimitedFight = 3;
		private const byte RandomEventFight = 2;

		private BattleTables battleTables;
		private readonly Dictionary<Account, Fight> fights = new Dictionary<Account, Fight>();

		/// <summary>The tables, read on first use (tests may copy in their own before).</summary>
		public BattleTables BattleTables
		{
			get
			{
				if (battleTables == null) battleTables = new BattleTables();
				return battleTables;
			}
		}

		private void RegisterBattle()
		{
			Register(MsgIds.SetFormationReq, OnSetFormation);
			Register(MsgIds.SetCurrentFormationReq, OnSetCurrentFormation);
			Register(MsgIds.BattleStartReq, OnBattleStart);
			Register(MsgIds.BattleResultReq, OnBattleResult);
			Register(MsgIds.ClientPlaneInfo, OnClientPlaneInfo);
			Register(MsgIds.UpdatePlaneOilReq, OnUpdatePlaneOil);
			Register(MsgIds.UnlimitedReset, OnUnlimitedReset);
			Register(MsgIds.GamblingMoney, OnGamblingMoney);
			Register(MsgIds.UnlockZombieManual, OnUnlockZombieManual);
			Register(MsgIds.BattleRankMyReq, OnBattleRankMy);
			Register(MsgIds.BattleRankTopReq, OnBattleRankTop);
		}

		/// <summary>C2GS_SET_FORMATION (28): u16 index, 5 × i32 mercenary (0 empty). No reply.</summary>
		private void OnSetFormation(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			ushort index = request.U16();
			int[] team = new int[5];
			for (int i = 0; i < 5; i++) team[i] = request.I32();
			if (index >= 3) return;
			lock (account)
			{
				while (account.State.Formations.Count <= index) account.State.Formations.Add(new int[5]);
				account.State.Formations[index] = team;
			}
		}

		/// <summary>C2GS_SET_CURRENT_FORMATION (109): u16 index. No reply.</summary>
		private void OnSetCurrentFormation(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			ushort index = request.U16();
			if (index < 3) lock (account) account.State.CurrentFormation = index;
		}

		/// <summary>
		/// C2GS_BATTLE_START_REQ (29): u8 fight type (EFightType), i32 point → GS2C_BATTLE_START_RES
		/// (i32 result), GS2C_BATTLE_PLANE_INFO when the point has a supply plane (not in the endless
		/// mode), then GS2C_BATTLE_MONSTER_INFO with the waves of the point's stage (the endless
		/// mode's stage there).
		/// </summary>
		private void OnBattleStart(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			byte type = request.U8();
			int pointId = request.I32();
			Fight fight = new Fight { Type = type, Point = pointId };
			int stage;
			lock (account)
			{
				ResPointState point = account.State.ResourcePoints.Find(p => p.Id == pointId);
				stage = type == UnlimitedFight ? account.State.Unlimited.StageId : (point != null ? point.CurrentStage : 0);
				if (point != null && type != UnlimitedFight) fight.Plane = point.Plane;
			}
			if (!BattleTables.HasStage(stage))
			{
				Log("battle at point " + pointId + ": no NormalStageConfig row " + stage);
				session.Send(new WireWriter(MsgIds.BattleStartRes).I32(1));
				return;
			}
			fight.Waves = BattleTables.BuildWaves(stage);
			lock (fights) fights[account] = fight;

			List<byte[]> frames = new List<byte[]>();
			frames.Add(new WireWriter(MsgIds.BattleStartRes).I32(0).ToFrame());
			if (fight.Plane != null) frames.Add(PlaneInfo(fight.Plane).ToFrame());
			frames.Add(MonsterInfo(fight.Waves).ToFrame());
			session.Send(frames.ToArray());
		}

		/// <summary>
		/// GS2C_BATTLE_PLANE_INFO, read by CMsgServerPlaneInfo: u8 planes; a plane: u8 type, u8
		/// signal bomb used, u8 parachutes; a parachute: u8 status, u8 n, n × (u16 item, u8 count).
		/// </summary>
		private static WireWriter PlaneInfo(SupplyPlaneState plane)
		{
			WireWriter w = new WireWriter(MsgIds.BattlePlaneInfo).U8(1).U8(plane.Type).U8(0).U8((byte)plane.Parachutes.Count);
			foreach (List<ItemStack> parachute in plane.Parachutes)
			{
				w.U8(1).U8((byte)parachute.Count);
				foreach (ItemStack item in parachute) w.U16((ushort)item.Id).U8((byte)item.Count);
			}
			return w;
		}

		/// <summary>
		/// GS2C_BATTLE_MONSTER_INFO, read by CMsgBattleMonsterInfo: u16 waves, u16 extra drop lists
		/// (none); a wave: u16 group, u16 milliseconds before it, u16 n; a monster: u16 number in the
		/// wave, u16 milliseconds after the one before, i32 monster, f32 x, u8 line, u8 n, n × (i32
		/// item, i32 count).
		/// </summary>
		private static WireWriter MonsterInfo(List<Wave> waves)
		{
			WireWriter w = new WireWriter(MsgIds.BattleMonsterInfo).U16((ushort)waves.Count).U16(0);
			foreach (Wave wave in waves)
			{
				w.U16(wave.Group).U16(wave.PreTime).U16((ushort)wave.Monsters.Count);
				for (int i = 0; i < wave.Monsters.Count; i++)
				{
					WaveMonster m = wave.Monsters[i];
					w.U16((ushort)i).U16(m.Time).I32(m.MonsterId).F32(m.X).U8(m.Line).U8((byte)m.Drops.Count);
					foreach (ItemStack d in m.Drops) w.I32(d.Id).I32(d.Count);
				}
			}
			return w;
		}

		/// <summary>
		/// C2GS_BATTLE_RESULT_REQ (24): i32 point, i16 result (1 won, 0 lost, -1 escaped), i32
		/// bullets used, i32 score, u16, i32 helicopter calls, u16 waves, u16 mercenaries; a wave: u16
		/// group, u16 n, n status bytes (0 killed); a mercenary: i32 id, exp, hp, emotion, kills, best
		/// shot, head shots, skills, bets won, emotions, u8 n, n new emotion ids. The bullets come
		/// off, the killed monsters' drops are added, the mercenaries take their experience and
		/// health (dying at 0), a won point turns Colorful and starts its safe time, the score is
		/// the point's record; the endless mode counts the kills. → GS2C_BATTLE_RESULT_RES (i32
		/// result, i32 point, u8 status, i64 safe start, i32 safe time, i32 gathering value), then
		/// GS2C_REFRESH_BATTLE_RANK (i32 rank) or, in the endless mode, GS2C_FRESH_UNLIMITED_MODE.
		/// </summary>
		private void OnBattleResult(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int pointId = request.I32();
			short result = request.I16();
			int bullets = request.I32();
			int score = request.I32();
			request.U16();
			request.I32();
			ushort waveCount = request.U16();
			ushort mercenaryCount = request.U16();
			List<byte[]> statuses = new List<byte[]>();
			for (int i = 0; i < waveCount; i++)
			{
				request.U16();
				statuses.Add(request.Bytes(request.U16()));
			}
			Fight fight;
			lock (fights)
			{
				fights.TryGetValue(account, out fight);
			}
			long now = Clock();
			List<byte[]> frames = new List<byte[]>();
			lock (account)
			{
				AccountState s = account.State;
				s.Bullets = Math.Max(0, s.Bullets - bullets);
				int kills = 0;
				for (int w = 0; fight != null && w < statuses.Count && w < fight.Waves.Count; w++)
				{
					for (int m = 0; m < statuses[w].Length && m < fight.Waves[w].Monsters.Count; m++)
					{
						if (statuses[w][m] != 0) continue;
						kills++;
						foreach (ItemStack drop in fight.Waves[w].Monsters[m].Drops) Give(s, drop);
					}
				}
				for (int i = 0; i < mercenaryCount; i++)
				{
					int id = request.I32();
					MercenaryState merc = s.Mercenaries.Find(x => x.Id == id);
					int exp = request.I32(), hp = request.I32(), emotion = request.I32();
					int killed = request.I32(), maxShot = request.I32(), headShots = request.I32(), skills = request.I32(), betsWon = request.I32();
					request.I32();
					byte[] emotions = request.Bytes(request.U8());
					if (merc == null) continue;
					merc.Exp = exp;
					merc.Hp = hp;
					merc.EmotionId = emotion;
					merc.Kills = killed;
					merc.MaxShot = maxShot;
					merc.HeadShots = headShots;
					merc.SkillUses = skills;
					merc.GamblingWins = betsWon;
					merc.Battles++;
					foreach (byte e in emotions) merc.Emotions = string.IsNullOrEmpty(merc.Emotions) ? e.ToString() : merc.Emotions + "," + e;
					if (hp <= 0)
					{
						merc.Status = MercenaryStatus.Dying;
						merc.DeathTime = now;
						merc.Dying++;
					}
				}
				ResPointState point = s.ResourcePoints.Find(p => p.Id == pointId);
				byte type = fight != null ? fight.Type : (byte)1;
				if (point != null && type != RandomEventFight && type != UnlimitedFight && result == 1)
				{
					point.Status = ResPointStatus.Colorful;
					point.AttackedOnce = true;
					point.SafeStart = now;
				}
				if (point != null && type != UnlimitedFight && score > point.BestBattlePoint) point.BestBattlePoint = score;
				frames.Add(new WireWriter(MsgIds.BattleResultRes).I32(0).I32(pointId)
					.U8((byte)(point != null ? point.Status : ResPointStatus.None))
					.I64(point != null ? point.SafeStart : 0).I32(point != null ? point.SafeTime : 0)
					.I32(point != null ? point.GatherValue : 0).ToFrame());
				if (type == UnlimitedFight)
				{
					s.Unlimited.CurrentKill += kills;
					s.Unlimited.BestKill = Math.Max(s.Unlimited.BestKill, s.Unlimited.CurrentKill);
					if (result == 1) s.Unlimited.Victories++;
					frames.Add(FreshUnlimited(s).ToFrame());
				}
			}
			if (fight != null && fight.Type != UnlimitedFight)
			{
				int rank, best;
				string bestName;
				Rank(account, pointId, out rank, out best, out bestName);
				frames.Add(new WireWriter(MsgIds.RefreshBattleRank).I32(rank).ToFrame());
			}
			session.Send(frames.ToArray());
		}

		/// <summary>Money, food and bullets by what an item is worth (ItemConfig FuncType, Function), other items into the bag; each up to its StoreLimit.</summary>
		private void Give(AccountState s, ItemStack drop)
		{
			int kind, worth, limit;
			BattleTables.Item(drop.Id, out kind, out worth, out limit);
			if (kind == BattleTables.Money) s.Money += Capped(s.Money, drop.Count, worth, limit) * worth;
			else if (kind == BattleTables.Food) s.Food += (int)Capped(s.Food, drop.Count, worth, limit) * worth;
			else if (kind == BattleTables.Bullets) s.Bullets += (int)Capped(s.Bullets, drop.Count, worth, limit) * worth;
			else
			{
				ItemStack held = s.Items.Find(x => x.Id == drop.Id);
				if (held == null) s.Items.Add(held = new ItemStack { Id = drop.Id });
				held.Count += (int)Capped(held.Count, drop.Count, 1, limit);
			}
		}

		private static long Capped(long held, int count, int worth, int limit)
		{
			if (worth <= 0) return 0;
			return Math.Max(0, Math.Min(count, (limit - held) / worth));
		}

		/// <summary>
		/// C2GS_BATTLE_PLANE_INFO (34): u8 planes; a plane: u8 type, u8 signal bomb used, u8 n, n
		/// status bytes (1 opened). The items of the opened parachutes are the account's. No reply.
		/// </summary>
		private void OnClientPlaneInfo(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			Fight fight;
			lock (fights) fights.TryGetValue(account, out fight);
			byte planes = request.U8();
			for (int p = 0; p < planes; p++)
			{
				request.U8();
				request.U8();
				byte[] opened = request.Bytes(request.U8());
				if (fight == null || fight.Plane == null || p > 0) continue;
				lock (account)
				{
					for (int i = 0; i < opened.Length && i < fight.Plane.Parachutes.Count; i++)
					{
						if (opened[i] != 1) continue;
						foreach (ItemStack item in fight.Plane.Parachutes[i]) Give(account.State, item);
					}
				}
			}
		}

		/// <summary>C2GS_UPDATE_PLANE_OIL (112): i32 plane, i32 oil used in the fight. No reply.</summary>
		private void OnUpdatePlaneOil(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			request.I32();
			int used = request.I32();
			lock (account) account.State.PlaneOil = Math.Max(0, account.State.PlaneOil - used);
		}

		/// <summary>C2GS_UNLIMITED_RESET (48): i32 point. The kills start again (the last ones kept as recent) → GS2C_FRESH_UNLIMITED_MODE.</summary>
		private void OnUnlimitedReset(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			request.I32();
			WireWriter reply;
			lock (account)
			{
				UnlimitedState u = account.State.Unlimited;
				u.RecentKill = u.CurrentKill;
				u.CurrentKill = 0;
				reply = FreshUnlimited(account.State);
			}
			session.Send(reply);
		}

		/// <summary>GS2C_FRESH_UNLIMITED_MODE, read by CMsgFreshUnlimitedMode: i32 × 5 (kills, recent, best, before, stage), f32 factor, i64 safe start, i32 safe time, i32 victories.</summary>
		private static WireWriter FreshUnlimited(AccountState s)
		{
			UnlimitedState u = s.Unlimited;
			return new WireWriter(MsgIds.FreshUnlimitedMode).I32(u.CurrentKill).I32(u.RecentKill).I32(u.BestKill).I32(u.PrevPlayerKill).I32(u.StageId)
				.F32(u.Param).I64(u.SafeStart != 0 ? u.SafeStart : s.EnterGameTime).I32(u.SafeTime).I32(u.Victories);
		}

		/// <summary>C2GS_GAMBLING_MONEY (80): i64 the player's money, u16 n, n × (i32 mercenary, i64 money) after the bets are settled. No reply.</summary>
		private void OnGamblingMoney(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			long money = request.I64();
			ushort n = request.U16();
			lock (account)
			{
				account.State.Money = money;
				for (int i = 0; i < n; i++)
				{
					int id = request.I32();
					long mercMoney = request.I64();
					MercenaryState merc = account.State.Mercenaries.Find(x => x.Id == id);
					if (merc != null) merc.Money = mercMoney;
				}
			}
		}

		/// <summary>C2GS_UNLOCK_ZOMBIE_MANUAL (106): u16 n, n × i32 zombie kind. Kept; no reply.</summary>
		private void OnUnlockZombieManual(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			ushort n = request.U16();
			lock (account)
			{
				for (int i = 0; i < n; i++)
				{
					int id = request.I32();
					if (account.State.ZombieManual.Met.Contains(id)) continue;
					account.State.ZombieManual.Met.Add(id);
					account.State.ZombieManual.HasNew = true;
				}
			}
		}

		/// <summary>C2GS_GET_BATTLE_RANK_MY (131): i32 point → GS2C_BATTLE_RANK_MY: i32 own record, i32 own rank, i32 best record, char[64] its holder.</summary>
		private void OnBattleRankMy(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int pointId = request.I32();
			int rank, best;
			string bestName;
			int mine = Rank(account, pointId, out rank, out best, out bestName);
			session.Send(new WireWriter(MsgIds.BattleRankMy).I32(mine).I32(rank).I32(best).Fixed(bestName, GameMessages.NameWidth));
		}

		/// <summary>
		/// C2GS_GET_BATTLE_RANK_TOP (132): i32 point → GS2C_BATTLE_RANK_TOP: u16 n, n × (u64 id,
		/// char[64] name, i32 record, i32 rank), best first; the id is the player ID (the client
		/// shows it as the player code and finds its own row by it).
		/// </summary>
		private void OnBattleRankTop(Session session, WireReader request)
		{
			if (LoggedIn(session, request) == null) return;
			int pointId = request.I32();
			List<KeyValuePair<Account, int>> records = Records(pointId);
			WireWriter w = new WireWriter(MsgIds.BattleRankTop).U16((ushort)records.Count);
			for (int i = 0; i < records.Count; i++)
			{
				w.U64(records[i].Key.PlayerId).Fixed(ShownName(records[i].Key), GameMessages.NameWidth).I32(records[i].Value).I32(i + 1);
			}
			session.Send(w);
		}

		/// <summary>Every account's record at the point (above 0), best first.</summary>
		private List<KeyValuePair<Account, int>> Records(int pointId)
		{
			List<KeyValuePair<Account, int>> records = new List<KeyValuePair<Account, int>>();
			foreach (Account a in Accounts.All())
			{
				lock (a)
				{
					ResPointState p = a.State.ResourcePoints.Find(x => x.Id == pointId);
					if (p != null && p.BestBattlePoint > 0) records.Add(new KeyValuePair<Account, int>(a, p.BestBattlePoint));
				}
			}
			records.Sort((x, y) => y.Value != x.Value ? y.Value.CompareTo(x.Value) : x.Key.RoleId.CompareTo(y.Key.RoleId));
			return records;
		}

		/// <summary>The account's record at the point, its rank (0: none) and the best record with its holder.</summary>
		private int Rank(Account account, int pointId, out int rank, out int best, out string bestName)
		{
			List<KeyValuePair<Account, int>> records = Records(pointId);
			rank = records.FindIndex(r => r.Key == account) + 1;
			best = records.Count > 0 ? records[0].Value : 0;
			bestName = records.Count > 0 ? ShownName(records[0].Key) : "";
			return rank > 0 ? records[rank - 1].Value : 0;
		}
	}
}
