// Stand-in for the game server's refuge and gathering requests: building upgrade, training, healing, food at the main points, exploration of the secondary points.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace GameServer
{
	/// <summary>
	/// A job starts with its end time and the mercenaries it holds; finishing it applies it: when
	/// its time is over, or at once for the oil that the remaining time costs (the client's
	/// HelpUtil.CD2Oil with the same ConfigConfig parameters); finishing early without oil stops it
	/// with what the time passed gave. Amounts come from the client's config rows (MainAreaConfig
	/// by the point's location and level, MercenaryConfig, LevelUpConfig, ConfigConfig), what a
	/// gathering finds from Gathering.json beside the server (items by the point's resource id).
	/// </summary>
	public sealed partial class GameWorldServer
	{
		/// <summary>The item an upgrade takes, one a level (the client's DataReadOnly.BuildingMaterial).</summary>
		private const int BuildingMaterial = 101;

		private static Dictionary<int, List<ItemStack>> gatherFinds;

		private void RegisterRefuge()
		{
			Register(MsgIds.RespointUpgradeReq, OnUpgrade);
			Register(MsgIds.RespointUpgradeCompleteReq, OnUpgradeComplete);
			Register(MsgIds.RespointTrainReq, OnTrain);
			Register(MsgIds.RespointTrainCompleteReq, OnTrainComplete);
			Register(MsgIds.RespointRecoverReq, OnRecover);
			Register(MsgIds.RespointRecoverCompleteReq, OnRecoverComplete);
			Register(MsgIds.RespointGatherReq, OnGather);
			Register(MsgIds.RespointGatherCompleteReq, OnGatherComplete);
			Register(MsgIds.GetRespointFoodReq, OnGetFood);
		}

		/// <summary>C2GS_RESPOINT_UPGRADE_REQ (14): i32 point → GS2C_RESPOINT_UPGRADE_RES: i32 result, i32 point, i64 start, i32 seconds.</summary>
		private void OnUpgrade(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int id = request.I32();
			int result = AccountItems.ResultFailed;
			long start = 0;
			int time = 0;
			lock (account)
			{
				AccountState s = account.State;
				ResPointState p = MainPoint(s, id);
				if (p != null && p.UpgradeStart == 0 && Area(p.Id, p.Level + 1) != null)
				{
					result = AccountItems.ResultNotEnoughItems;
					if (AccountItems.Count(s.Items, BuildingMaterial) > 0)
					{
						AccountItems.Take(s.Items, BuildingMaterial, 1);
						p.UpgradeStart = start = Clock();
						p.UpgradeTime = time = (int)ConfigTables.Number(Area(p.Id, p.Level), "Time");
						result = 0;
					}
				}
			}
			session.Send(new WireWriter(MsgIds.RespointUpgradeRes).I32(result).I32(id).I64(start).I32(time));
		}

		/// <summary>C2GS_RESPOINT_UPGRADE_COMPLETE_REQ (15): i32 point, u16 buy → GS2C_RESPOINT_UPGRADE_COMPLETE_RES: i32 result, i32 point, i64 start (0), i32 level, i32 oil left.</summary>
		private void OnUpgradeComplete(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int id = request.I32();
			bool buy = request.U16() != 0;
			int result = AccountItems.ResultFailed;
			int level = 0;
			int oil = 0;
			lock (account)
			{
				AccountState s = account.State;
				ResPointState p = MainPoint(s, id);
				if (p != null && p.UpgradeStart != 0)
				{
					int rest = (int)(p.UpgradeStart + p.UpgradeTime - Clock());
					result = Finish(s, rest, buy, 105, 106);
					if (result == 0)
					{
						p.Level++;
						p.UpgradeStart = 0;
						p.UpgradeTime = 0;
					}
				}
				if (p != null) level = p.Level;
				oil = s.Oil;
			}
			session.Send(new WireWriter(MsgIds.RespointUpgradeCompleteRes).I32(result).I32(id).I64(0).I32(level).I32(oil));
		}

		/// <summary>
		/// C2GS_RESPOINT_TRAIN_REQ (16): i32 point, i32 mercenary, i32 hours, u16 double experience →
		/// GS2C_RESPOINT_TRAIN_RES: i32 result, i32 point, i32 mercenary, i64 start, i32 seconds,
		/// u16 double, i32 food left, i32 bullets left. Each hour costs ConfigConfig 49 food, and 50
		/// bullets when doubled.
		/// </summary>
		private void OnTrain(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int id = request.I32();
			int mercenary = request.I32();
			int hours = request.I32();
			ushort twice = request.U16();
			int result = AccountItems.ResultFailed;
			long start = 0;
			int food, bullets;
			lock (account)
			{
				AccountState s = account.State;
				ResPointState p = MainPoint(s, id);
				MercenaryState m = s.Mercenaries.Find(x => x.Id == mercenary);
				int foodCost = hours * (int)ConfigTables.Param(49);
				int bulletCost = twice != 0 ? hours * (int)ConfigTables.Param(50) : 0;
				if (p != null && p.TrainStart == 0 && m != null && m.Status == MercenaryStatus.Active && hours > 0)
				{
					result = AccountItems.ResultNotEnoughItems;
					if (s.Food >= foodCost && s.Bullets >= bulletCost)
					{
						s.Food -= foodCost;
						s.Bullets -= bulletCost;
						p.TrainStart = start = Clock();
						p.TrainTime = hours * 3600;
						p.TrainMercenary = mercenary;
						p.TrainSpeedUp = twice != 0;
						m.Status = MercenaryStatus.Train;
						result = 0;
					}
				}
				food = s.Food;
				bullets = s.Bullets;
			}
			session.Send(new WireWriter(MsgIds.RespointTrainRes).I32(result).I32(id).I32(mercenary).I64(start).I32(result == 0 ? hours * 3600 : 0).U16(twice).I32(food).I32(bullets));
		}

		/// <summary>
		/// C2GS_RESPOINT_TRAIN_COMPLETE_REQ (17): i32 point, u16 buy → GS2C_RESPOINT_TRAIN_COMPLETE_RES:
		/// i32 result, i32 point, i32 mercenary, i64 start (0), i32 seconds (0), i32 experience, i32
		/// oil left. The point's MainAreaConfig Exp is what an hour gives (twice when doubled).
		/// </summary>
		private void OnTrainComplete(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int id = request.I32();
			bool buy = request.U16() != 0;
			int result = AccountItems.ResultFailed;
			int mercenary = 0;
			int exp = 0;
			int oil;
			lock (account)
			{
				AccountState s = account.State;
				ResPointState p = MainPoint(s, id);
				MercenaryState m = p == null ? null : s.Mercenaries.Find(x => x.Id == p.TrainMercenary);
				if (m != null && p.TrainStart != 0)
				{
					int rest = (int)(p.TrainStart + p.TrainTime - Clock());
					result = Finish(s, rest, buy, 111, 112);
					if (result == 0)
					{
						int seconds = buy ? p.TrainTime : p.TrainTime - Math.Max(rest, 0);
						m.Exp = Math.Min(m.Exp + (int)(seconds / 3600f * ConfigTables.Number(Area(p.Id, p.Level), "Exp") * (p.TrainSpeedUp ? 2 : 1)), MaxExp());
						m.Status = MercenaryStatus.Active;
						p.TrainStart = 0;
						p.TrainTime = 0;
						p.TrainMercenary = 0;
						p.TrainSpeedUp = false;
					}
					mercenary = m.Id;
					exp = m.Exp;
				}
				oil = s.Oil;
			}
			session.Send(new WireWriter(MsgIds.RespointTrainCompleteRes).I32(result).I32(id).I32(mercenary).I64(0).I32(0).I32(exp).I32(oil));
		}

		/// <summary>
		/// C2GS_RESPOINT_RECOVER_REQ (18): i32 point, i32 mercenary → GS2C_RESPOINT_RECOVER_RES: i32
		/// result, i32 point, i32 mercenary, i64 start, i32 seconds: the missing health at the point's
		/// MainAreaConfig HP an hour.
		/// </summary>
		private void OnRecover(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int id = request.I32();
			int mercenary = request.I32();
			int result = AccountItems.ResultFailed;
			long start = 0;
			int time = 0;
			lock (account)
			{
				AccountState s = account.State;
				ResPointState p = MainPoint(s, id);
				MercenaryState m = s.Mercenaries.Find(x => x.Id == mercenary);
				if (p != null && p.RecoverStart == 0 && m != null && m.Status == MercenaryStatus.Active && m.Hp < HpCeiling(m))
				{
					p.RecoverStart = start = Clock();
					p.RecoverTime = time = (int)((HpCeiling(m) - m.Hp) * 3600f / ConfigTables.Number(Area(p.Id, p.Level), "HP"));
					p.RecoverMercenary = mercenary;
					m.Status = MercenaryStatus.Recover;
					result = 0;
				}
			}
			session.Send(new WireWriter(MsgIds.RespointRecoverRes).I32(result).I32(id).I32(mercenary).I64(start).I32(time));
		}

		/// <summary>C2GS_RESPOINT_RECOVER_COMPLETE_REQ (19): i32 point, u16 buy → GS2C_RESPOINT_RECOVER_COMPLETE_RES: i32 result, i32 point, i32 mercenary, i64 start (0), i32 health, i32 oil left.</summary>
		private void OnRecoverComplete(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int id = request.I32();
			bool buy = request.U16() != 0;
			int result = AccountItems.ResultFailed;
			int mercenary = 0;
			int hp = 0;
			int oil;
			lock (account)
			{
				AccountState s = account.State;
				ResPointState p = MainPoint(s, id);
				MercenaryState m = p == null ? null : s.Mercenaries.Find(x => x.Id == p.RecoverMercenary);
				if (m != null && p.RecoverStart != 0)
				{
					int rest = (int)(p.RecoverStart + p.RecoverTime - Clock());
					result = Finish(s, rest, buy, 113, 114);
					if (result == 0)
					{
						int healed = (int)((p.RecoverTime - rest) / 3600f * ConfigTables.Number(Area(p.Id, p.Level), "HP"));
						m.Hp = rest <= 0 || buy ? HpCeiling(m) : Math.Min(m.Hp + healed, HpCeiling(m));
						m.Status = MercenaryStatus.Active;
						p.RecoverStart = 0;
						p.RecoverTime = 0;
						p.RecoverMercenary = 0;
					}
					mercenary = m.Id;
					hp = m.Hp;
				}
				oil = s.Oil;
			}
			session.Send(new WireWriter(MsgIds.RespointRecoverCompleteRes).I32(result).I32(id).I32(mercenary).I64(0).I32(hp).I32(oil));
		}

		/// <summary>
		/// C2GS_RESPOINT_GATHER_REQ (21): i32 point, 5 × i32 mercenary (0 = none), i32 people →
		/// GS2C_RESPOINT_GATHER_RES: i32 result, i32 point, 5 × i32 mercenary, i32 people, i64 start,
		/// i32 seconds. The time is the one the client shows: the point's gather value over the
		/// team's survival values and ConfigConfig 43 a person, in minutes, in steps of 10 seconds.
		/// </summary>
		private void OnGather(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int id = request.I32();
			int[] team = new int[5];
			for (int i = 0; i < 5; i++) team[i] = request.I32();
			int people = request.I32();
			int result = AccountItems.ResultFailed;
			long start = 0;
			int time = 0;
			lock (account)
			{
				AccountState s = account.State;
				ResPointState p = s.ResourcePoints.Find(x => x.Id == id && x.Type == ResPointType.Secondary && x.Status == ResPointStatus.Colorful);
				List<MercenaryState> members = new List<MercenaryState>();
				bool free = true;
				foreach (int mercenary in team)
				{
					if (mercenary == 0) continue;
					MercenaryState m = s.Mercenaries.Find(x => x.Id == mercenary && x.Status == MercenaryStatus.Active);
					if (m == null) free = false;
					else members.Add(m);
				}
				int idle = s.People;
				foreach (ResPointState other in s.ResourcePoints) idle -= other.People;
				if (p != null && p.GatherStart == 0 && free && members.Count > 0 && people >= 0 && people <= idle)
				{
					int sum = (int)(people * ConfigTables.Param(43));
					foreach (MercenaryState m in members)
					{
						sum += Survival(m);
						m.Status = MercenaryStatus.Gather;
					}
					p.Gathering = team;
					p.People = people;
					p.GatherStart = start = Clock();
					p.GatherTime = time = sum > 0 ? 10 * (int)Math.Ceiling(p.GatherValue * 60f / sum) : 0;
					result = 0;
				}
			}
			WireWriter w = new WireWriter(MsgIds.RespointGatherRes).I32(result).I32(id);
			foreach (int mercenary in team) w.I32(result == 0 ? mercenary : 0);
			session.Send(w.I32(result == 0 ? people : 0).I64(start).I32(time));
		}

		/// <summary>
		/// C2GS_RESPOINT_GATHER_COMPLETE_REQ (22): i32 point, u16 buy → GS2C_RESPOINT_GATHER_COMPLETE_RES:
		/// i32 result, i32 point, 5 × (i32 mercenary, u16 bullion, u16 keepsakes, 5 × u32 keepsake,
		/// i32 money), i32 people, i64 start, i32 seconds, i32 oil left, i32 gather value, u16 n,
		/// n × (i32 item, i32 count). A gathering called back early finds nothing. Before guide step
		/// 1300 finishing now is free, as the client has it.
		/// </summary>
		private void OnGatherComplete(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int id = request.I32();
			bool buy = request.U16() != 0;
			int result = AccountItems.ResultFailed;
			int[] team = new int[5];
			int people = 0, time = 0, oil, value = 0;
			long start = 0;
			List<ItemStack> found = new List<ItemStack>();
			lock (account)
			{
				AccountState s = account.State;
				ResPointState p = s.ResourcePoints.Find(x => x.Id == id && x.Type == ResPointType.Secondary);
				if (p != null && p.GatherStart != 0)
				{
					int rest = (int)(p.GatherStart + p.GatherTime - Clock());
					result = Finish(s, rest, buy, 107, s.Guide.MainStep > 1300 ? 108 : 0);
					if (result == 0)
					{
						if (rest <= 0 || buy)
						{
							List<ItemStack> finds;
							if (GatherFinds().TryGetValue(p.ResourceId, out finds)) found = finds;
							foreach (ItemStack item in found) AccountItems.Give(s, item.Id, item.Count);
						}
						foreach (MercenaryState m in s.Mercenaries) if (Array.IndexOf(p.Gathering, m.Id) >= 0) m.Status = MercenaryStatus.Active;
						team = p.Gathering;
						people = p.People;
						start = p.GatherStart;
						time = p.GatherTime;
						p.Gathering = new int[5];
						p.People = 0;
						p.GatherStart = 0;
						p.GatherTime = 0;
					}
				}
				if (p != null) value = p.GatherValue;
				oil = s.Oil;
			}
			WireWriter w = new WireWriter(MsgIds.RespointGatherCompleteRes).I32(result).I32(id);
			foreach (int mercenary in team)
			{
				w.I32(mercenary).U16(0).U16(0);
				for (int i = 0; i < 5; i++) w.U32(0);
				w.I32(0);
			}
			w.I32(people).I64(start).I32(time).I32(oil).I32(value).U16((ushort)found.Count);
			foreach (ItemStack item in found) w.I32(item.Id).I32(item.Count);
			session.Send(w);
		}

		/// <summary>
		/// C2GS_GET_RESPOINT_FOOD_REQ (137): i32 point → GS2C_FRESH_RESPOINT_FOOD: i32 point, i32 food
		/// taken, i64 time taken, i32 food left over (0). What the point made since FoodTime: its
		/// MainAreaConfig Food an hour, on top of FoodBefore.
		/// </summary>
		private void OnGetFood(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int id = request.I32();
			int got = 0;
			long time = 0;
			int before = 0;
			lock (account)
			{
				AccountState s = account.State;
				ResPointState p = MainPoint(s, id);
				if (p != null)
				{
					time = p.FoodTime;
					before = p.FoodBefore;
				}
				if (p != null && p.FoodTime > 0)
				{
					long now = Clock();
					got = (int)(p.FoodBefore + (now - p.FoodTime) / 3600f * ConfigTables.Number(Area(p.Id, p.Level), "Food"));
					s.Food += got;
					p.FoodTime = time = now;
					p.FoodBefore = before = 0;
				}
			}
			session.Send(new WireWriter(MsgIds.FreshRespointFood).I32(id).I32(got).I64(time).I32(before));
		}

		/// <summary>A colourful main point of the account, or null.</summary>
		private static ResPointState MainPoint(AccountState s, int id)
		{
			return s.ResourcePoints.Find(x => x.Id == id && x.Type == ResPointType.Main && x.Status == ResPointStatus.Colorful);
		}

		/// <summary>The MainAreaConfig row of a main point's location (MapAreaConfig) at a level, or null past the table.</summary>
		private static Dictionary<string, string> Area(int point, int level)
		{
			Dictionary<string, string> map = ConfigTables.Row("MapAreaConfig", "Id", point);
			return map == null ? null : ConfigTables.Row("MainAreaConfig", "ID", map["Location"], "Level", level);
		}

		/// <summary>
		/// May a job with this many seconds left finish now? Early and bought, its oil is taken (the
		/// client's CD2Oil: rest × parameter c1, rounded up, × parameter c2; c2 0 is free).
		/// </summary>
		private static int Finish(AccountState s, int rest, bool buy, int c1, int c2)
		{
			if (rest <= 0 || !buy) return 0;
			int oil = (int)Math.Ceiling(rest * ConfigTables.Param(c1)) * (c2 == 0 ? 0 : (int)ConfigTables.Param(c2));
			if (oil > s.Oil) return AccountItems.ResultNotEnoughItems;
			s.Oil -= oil;
			return 0;
		}

		/// <summary>The client's HPCeiling: MercenaryConfig HP + HPInc × body level.</summary>
		private static int HpCeiling(MercenaryState m)
		{
			Dictionary<string, string> row = ConfigTables.Row("MercenaryConfig", "ID", m.Id);
			return (int)(ConfigTables.Number(row, "HP") + ConfigTables.Number(row, "HPInc") * m.BodyLevel);
		}

		/// <summary>The client's survivalValue at the level of the mercenary's experience (LevelUpConfig; ConfigConfig 17 its growth).</summary>
		private static int Survival(MercenaryState m)
		{
			Dictionary<string, string> row = ConfigTables.Row("MercenaryConfig", "ID", m.Id);
			int level = 0;
			while (ConfigTables.Row("LevelUpConfig", "Id", level + 1) is Dictionary<string, string> next && ConfigTables.Number(next, "EXP") <= m.Exp) level++;
			float skill = ConfigTables.Number(row, "SurvivalSkill");
			return (int)(skill + skill * (level * ConfigTables.Param(17)) + ConfigTables.Number(row, "SurvivalSkillInc") * (level * level));
		}

		private static int MaxExp()
		{
			int max = 0;
			foreach (Dictionary<string, string> row in ConfigTables.Rows("LevelUpConfig")) max = Math.Max(max, (int)ConfigTables.Number(row, "EXP"));
			return max;
		}

		/// <summary>Gathering.json beside the server: the items a gathering finds, by resource id.</summary>
		private static Dictionary<int, List<ItemStack>> GatherFinds()
		{
			if (gatherFinds == null) gatherFinds = JsonSerializer.Deserialize<Dictionary<int, List<ItemStack>>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Gathering.json")), Accounts.Json);
			return gatherFinds;
		}
	}
}
