// Stand-in for the game server's mercenary requests: weapon strengthen and reform, weapon mastery, physique, headshot training, clues and recruiting, rescue, keepsake sales.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace GameServer
{
	/// <summary>
	/// Each request is answered from the account's state and its own fields; the amounts come from
	/// the client's config tables (src/Resources/Config, copied beside the server into Config/).
	/// Where an item is used and the client's reply handler does not set the bag itself, a
	/// GS2C_FRESH_ITEMS comes before the reply, so that the screen the reply refreshes shows it.
	/// Results are the client's NET_ERROR_DEF codes.
	/// </summary>
	public sealed partial class GameWorldServer
	{
		// The client's fixed item ids (NormalStageData's DataReadOnly): the potion of body type t
		// is 400 + t, the origin solvent lets a potion of another type work, the first-aid kit
		// rescues; the client's body level cap.
		private const int PotionBase = 400;
		private const int OriginSolvent = 406;
		private const int FirstAidKit = 1101;
		private const int BullionId = 1000;
		private const int MaxBodyLevel = 10;
		private const int MaxWeaponLevel = 5;
		private const int MaxHeadShotLevel = 10;
		/// <summary>The record's HP for a mercenary at full health (the client clamps it to its ceiling).</summary>
		private const int FullHp = 99999;

		// ConfigConfig ids (the client's FunctionPara.FunctionParamerter).
		private const int RestTunePara1 = 120;
		private const int RestTunePara2 = 121;
		private const int WeaponMasterParm4 = 145;
		private const int MercenaryDeadTimeContinue = 146;

		/// <summary>Draws the weapon strengthen rolls; fix its seed (--seed, or a test) to know them.</summary>
		public Random Rolls { get; set; } = new Random();


		private void RegisterMercenary()
		{
			Register(MsgIds.StrengthenWeaponReq, OnStrengthenWeapon);
			Register(MsgIds.ReformWeaponReq, OnReformWeapon);
			Register(MsgIds.WeaponMasterReq, OnWeaponMaster);
			Register(MsgIds.BodyLvReq, OnBodyLv);
			Register(MsgIds.HeadShotReq, OnHeadShot);
			Register(MsgIds.HeadShotCompleteReq, OnHeadShotComplete);
			Register(MsgIds.ActiveClueReq, OnActiveClue);
			Register(MsgIds.RescueMercenaryReq, OnRescueMercenary);
			Register(MsgIds.BuyCollectionReq, OnBuyCollection);
		}

		/// <summary>
		/// C2GS_STRENGTHEN_WEAPON_REQ (6): i32 mercenary. Takes one of the weapon's StrItem and rolls
		/// StrRatio[level] in 10000: a hit raises the level. GS2C_STRENGTHEN_WEAPON_RES, read by
		/// CMsgStrengthenWeaponRes: i32 result (0, or 517 a failed roll), i32 mercenary, i32 weapon, u16 level.
		/// </summary>
		private void OnStrengthenWeapon(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int id = request.I32();
			List<byte[]> frames = new List<byte[]>();
			lock (account)
			{
				MercenaryState m = FindMercenary(account.State, id);
				Dictionary<string, string> weapon = m == null ? null : ConfigTables.Row("WeaponConfig", "Id", WeaponOf(m));
				int result = 0;
				if (m == null) result = 0x0201;
				else if (weapon == null) result = 0x0203;
				else if (m.Level >= MaxWeaponLevel) result = 0x0202;
				else if (AccountItems.Count(account.State.Items, ConfigTables.Int(weapon, "StrItem")) < 1) result = 0x0204;
				else
				{
					int item = ConfigTables.Int(weapon, "StrItem");
					AccountItems.Take(account.State.Items, item, 1);
					frames.Add(GameMessages.FreshItem(item, AccountItems.Count(account.State.Items, item)).ToFrame());
					int ratio = int.Parse(ConfigTables.Text(weapon, "StrRatio").Split(',')[m.Level], CultureInfo.InvariantCulture);
					int roll;
					lock (Rolls) roll = Rolls.Next(10000);
					if (roll < ratio) m.Level++;
					else result = 517;
				}
				frames.Add(new WireWriter(MsgIds.StrengthenWeaponRes).I32(result).I32(id).I32(m == null ? 0 : WeaponOf(m)).U16((ushort)(m == null ? 0 : m.Level)).ToFrame());
			}
			session.Send(frames.ToArray());
		}

		/// <summary>
		/// C2GS_REFORM_WEAPON_REQ (7): i32 mercenary, i32 weapon. The weapon must be one of the
		/// NextWeapon of a weapon at the top strengthen level; takes one ReformItem, the old weapon
		/// goes to the used ones and the new one starts at level 0. GS2C_REFORM_WEAPON_RES, read by
		/// CMsgReformWeaponRes: i32 result, i32 mercenary, i32 weapon.
		/// </summary>
		private void OnReformWeapon(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int id = request.I32();
			int newWeapon = request.I32();
			List<byte[]> frames = new List<byte[]>();
			lock (account)
			{
				MercenaryState m = FindMercenary(account.State, id);
				Dictionary<string, string> weapon = m == null ? null : ConfigTables.Row("WeaponConfig", "Id", WeaponOf(m));
				string next = weapon == null ? "" : ConfigTables.Text(weapon, "NextWeapon");
				int result = 0;
				if (m == null) result = 0x0301;
				else if (weapon == null || !next.Split('|').Contains(newWeapon.ToString(CultureInfo.InvariantCulture)) || ConfigTables.Row("WeaponConfig", "Id", newWeapon) == null) result = 0x0302;
				else if (m.Level < MaxWeaponLevel) result = 0x0303;
				else if (AccountItems.Count(account.State.Items, ConfigTables.Int(weapon, "ReformItem")) < 1) result = 0x0305;
				else
				{
					int item = ConfigTables.Int(weapon, "ReformItem");
					AccountItems.Take(account.State.Items, item, 1);
					frames.Add(GameMessages.FreshItem(item, AccountItems.Count(account.State.Items, item)).ToFrame());
					int old = WeaponOf(m);
					m.UsedWeapons = string.IsNullOrEmpty(m.UsedWeapons) ? old.ToString(CultureInfo.InvariantCulture) : m.UsedWeapons + "," + old;
					m.WeaponId = newWeapon;
					m.Level = 0;
				}
				frames.Add(new WireWriter(MsgIds.ReformWeaponRes).I32(result).I32(id).I32(newWeapon).ToFrame());
			}
			session.Send(frames.ToArray());
		}

		/// <summary>
		/// C2GS_WEAPON_MASTER_REQ (8): i32 mercenary, i32 item, i32 count. The item must be a
		/// WeaponMasterConfig item of the weapon's type; each gives ConfigConfig WeaponMasterParm4
		/// experience. GS2C_WEAPON_MASTER_RES, read by CMsgWeaponMasterRes: i32 result,
		/// i32 mercenary, i32 item, i32 items left, i32 experience.
		/// </summary>
		private void OnWeaponMaster(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int id = request.I32();
			int item = request.I32();
			int count = request.I32();
			WireWriter reply;
			lock (account)
			{
				MercenaryState m = FindMercenary(account.State, id);
				Dictionary<string, string> weapon = m == null ? null : ConfigTables.Row("WeaponConfig", "Id", WeaponOf(m));
				int result = 0;
				if (m == null) result = 0x0402;
				else if (weapon == null || !ConfigTables.Rows("WeaponMasterConfig").Any(r => ConfigTables.Int(r, "Type") == ConfigTables.Int(weapon, "Type") && ConfigTables.Int(r, "Item") == item)) result = 0x0401;
				else if (count < 1 || AccountItems.Count(account.State.Items, item) < count) result = 0x0403;
				else
				{
					AccountItems.Take(account.State.Items, item, count);
					m.WeaponMasterExp += (int)(count * ConfigTables.Param(WeaponMasterParm4));
				}
				reply = new WireWriter(MsgIds.WeaponMasterRes).I32(result).I32(id).I32(item).I32(AccountItems.Count(account.State.Items, item)).I32(m == null ? 0 : m.WeaponMasterExp);
			}
			session.Send(reply);
		}

		/// <summary>
		/// C2GS_BODY_LV_REQ (9): i32 mercenary, i32 potion. The potion of the mercenary's own body
		/// type, or another potion with an origin solvent, raises the body level by one.
		/// GS2C_BODY_LV_RES, read by CMsgBodyLvRes: i32 result, mercenary, potion, potions left,
		/// solvent, solvents left, body level, HP.
		/// </summary>
		private void OnBodyLv(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int id = request.I32();
			int potion = request.I32();
			WireWriter reply;
			lock (account)
			{
				MercenaryState m = FindMercenary(account.State, id);
				Dictionary<string, string> config = m == null ? null : ConfigTables.Row("MercenaryConfig", "ID", m.Id);
				bool own = config != null && potion == PotionBase + ConfigTables.Int(config, "BodyType");
				int result = 0;
				if (m == null || config == null) result = 1282;
				else if (m.BodyLevel >= MaxBodyLevel || potion <= PotionBase || potion >= OriginSolvent) result = 1281;
				else if (AccountItems.Count(account.State.Items, potion) < 1 || (!own && AccountItems.Count(account.State.Items, OriginSolvent) < 1)) result = 1283;
				else
				{
					AccountItems.Take(account.State.Items, potion, 1);
					if (!own) AccountItems.Take(account.State.Items, OriginSolvent, 1);
					m.BodyLevel++;
				}
				reply = new WireWriter(MsgIds.BodyLvRes).I32(result).I32(id)
					.I32(potion).I32(AccountItems.Count(account.State.Items, potion))
					.I32(OriginSolvent).I32(AccountItems.Count(account.State.Items, OriginSolvent))
					.I32(m == null ? 0 : m.BodyLevel).I32(m == null ? 0 : m.Hp);
			}
			session.Send(reply);
		}

		/// <summary>
		/// C2GS_HEAD_SHOT_REQ (10): i32 mercenary. Takes HeadShotTrainingConfig[level + 1]'s items
		/// and starts its Time (hours) now. GS2C_HEAD_SHOT_RES, read by CMsgHeadShotRes: i32 result,
		/// i32 mercenary, i64 start, i32 seconds, i32 item, i32 items left.
		/// </summary>
		private void OnHeadShot(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int id = request.I32();
			WireWriter reply;
			lock (account)
			{
				MercenaryState m = FindMercenary(account.State, id);
				Dictionary<string, string> row = m == null ? null : ConfigTables.Row("HeadShotTrainingConfig", "ID", m.HeadShotLevel + 1);
				int result = 0;
				if (m == null) result = 1540;
				else if (m.HeadShotLevel >= MaxHeadShotLevel || m.HeadShotTrainStart != 0) result = 1539;
				else if (row == null) result = 1538;
				else if (AccountItems.Count(account.State.Items, ConfigTables.Int(row, "ItemID")) < ConfigTables.Int(row, "Amount")) result = 1537;
				else
				{
					AccountItems.Take(account.State.Items, ConfigTables.Int(row, "ItemID"), ConfigTables.Int(row, "Amount"));
					m.HeadShotTrainStart = Clock();
				}
				int item = row == null ? 0 : ConfigTables.Int(row, "ItemID");
				reply = new WireWriter(MsgIds.HeadShotRes).I32(result).I32(id)
					.I64(m == null ? 0 : m.HeadShotTrainStart).I32(row == null ? 0 : ConfigTables.Int(row, "Time") * 3600)
					.I32(item).I32(AccountItems.Count(account.State.Items, item));
			}
			session.Send(reply);
		}

		/// <summary>
		/// C2GS_HEAD_SHOT_COMPLETE_REQ (11): i32 mercenary, u16 buy with oil. A training whose time
		/// is not over ends now for the client's price of the time left (HelpUtil.CD2Oil with
		/// ConfigConfig RestTunePara1/2); the headshot level rises by one. GS2C_HEAD_SHOT_COMPLETE_RES,
		/// read by CMsgHeadShotCompleteRes: i32 result, i32 mercenary, i32 level, i32 oil.
		/// </summary>
		private void OnHeadShotComplete(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int id = request.I32();
			bool buyOil = request.U16() != 0;
			WireWriter reply;
			lock (account)
			{
				MercenaryState m = FindMercenary(account.State, id);
				Dictionary<string, string> row = m == null ? null : ConfigTables.Row("HeadShotTrainingConfig", "ID", m.HeadShotLevel + 1);
				int result = 0;
				if (m == null) result = 1540;
				else if (m.HeadShotTrainStart == 0) result = 1542;
				else if (row == null) result = 1538;
				else
				{
					int left = (int)(m.HeadShotTrainStart + ConfigTables.Int(row, "Time") * 3600 - Clock());
					int oil = left <= 0 ? 0 : (int)Math.Ceiling(left * ConfigTables.Param(RestTunePara1)) * (int)ConfigTables.Param(RestTunePara2);
					if (oil > 0 && (!buyOil || account.State.Oil < oil)) result = 1541;
					else
					{
						account.State.Oil -= oil;
						m.HeadShotLevel++;
						m.HeadShotTrainStart = 0;
					}
				}
				reply = new WireWriter(MsgIds.HeadShotCompleteRes).I32(result).I32(id).I32(m == null ? 0 : m.HeadShotLevel).I32(account.State.Oil);
			}
			session.Send(reply);
		}

		/// <summary>
		/// C2GS_ACTIVE_CLUE_REQ (12): i32 mercenary (one not recruited). Below three clues, takes
		/// one of its MercenaryConfig ClueId items and answers GS2C_ACTIVE_CLUE_RES, read by
		/// CMsgActiveClueRes: i32 result, i32 mercenary, i32 clues activated (the client takes the
		/// item off its bag itself). With three, recruits it: GS2C_MERCENARY_INFO with its new
		/// record (its initial weapon, full health).
		/// </summary>
		private void OnActiveClue(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int id = request.I32();
			WireWriter reply = null;
			lock (account)
			{
				AccountState s = account.State;
				Dictionary<string, string> config = ConfigTables.Row("MercenaryConfig", "ID", id);
				ClueState clues = s.Clues.Find(c => c.MercenaryId == id);
				int count = clues == null ? 0 : clues.Count;
				int result = 0;
				if (config == null) result = 1795;
				else if (FindMercenary(s, id) != null) result = 1793;
				else if (count >= 3)
				{
					s.Clues.Remove(clues);
					MercenaryState m = new MercenaryState { Id = id, BodyLevel = 1, Hp = FullHp, HeadShotLevel = 1, WeaponId = ConfigTables.Int(config, "InitialWeapon"), Level = 1, Status = MercenaryStatus.Active };
					s.Mercenaries.Add(m);
					reply = new WireWriter(MsgIds.MercenaryInfo);
					GameMessages.Mercenary(reply, m);
				}
				else if (AccountItems.Count(s.Items, ConfigTables.Int(config, "ClueId")) < 1) result = 1794;
				else
				{
					AccountItems.Take(s.Items, ConfigTables.Int(config, "ClueId"), 1);
					if (clues == null) s.Clues.Add(clues = new ClueState { MercenaryId = id });
					count = ++clues.Count;
				}
				if (reply == null) reply = new WireWriter(MsgIds.ActiveClueRes).I32(result).I32(id).I32(count);
			}
			session.Send(reply);
		}

		/// <summary>
		/// C2GS_RESCUE_MERCENARY_REQ (13): i32 mercenary. A dying mercenary within ConfigConfig
		/// Mercenary_Dead_Time_Continue minutes of its fall is saved with a first-aid kit (the
		/// client takes the kit off its bag itself) and is active at full health.
		/// GS2C_RESCUE_MERCENARY_RES, read by CMsgRescueMercenaryRes: i32 result, i32 mercenary, i32 HP.
		/// </summary>
		private void OnRescueMercenary(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int id = request.I32();
			WireWriter reply;
			lock (account)
			{
				MercenaryState m = FindMercenary(account.State, id);
				int result = 0;
				if (m == null) result = 2049;
				else if (m.Status != MercenaryStatus.Dying) result = 2050;
				else if (Clock() - m.DeathTime > ConfigTables.Param(MercenaryDeadTimeContinue) * 60) result = 2049;
				else if (AccountItems.Count(account.State.Items, FirstAidKit) < 1) result = 0x104;
				else
				{
					AccountItems.Take(account.State.Items, FirstAidKit, 1);
					m.Hp = FullHp;
					m.Status = MercenaryStatus.Active;
					m.DeathTime = 0;
				}
				reply = new WireWriter(MsgIds.RescueMercenaryRes).I32(result).I32(id).I32(m == null ? 0 : m.Hp);
			}
			session.Send(reply);
		}

		/// <summary>
		/// C2GS_BUY_COLLECTION (70): i32 mercenary, i32 collection, i64 money, i32 bullion (the
		/// price the client worked out). The mercenary's keepsake goes to the player's collection;
		/// the money and bullion go to the mercenary; the player gives the bullion and the money less
		/// what the bullion covers (each at its CollectionConfig value). GS2C_BUY_COLLECTION_RES, read
		/// by CMsgBuyCollectionRes: u8 done (the client reads it as isOk and applies the sale itself).
		/// </summary>
		private void OnBuyCollection(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int id = request.I32();
			int collection = request.I32();
			long money = request.I64();
			int bullion = request.I32();
			bool done = false;
			lock (account)
			{
				AccountState s = account.State;
				MercenaryState m = FindMercenary(s, id);
				int slot = m == null || m.Collections == null ? -1 : Array.IndexOf(m.Collections, (uint)collection);
				ItemStack gold = s.Collections.Find(c => c.Id == BullionId);
				long paid = Math.Max(0, money - (long)bullion * ConfigTables.Int(ConfigTables.Row("CollectionConfig", "ID", BullionId), "Value"));
				if (slot >= 0 && money >= 0 && bullion >= 0 && s.Money >= paid && (gold == null ? 0 : gold.Count) >= bullion)
				{
					m.Collections[slot] = 0;
					m.Money += money;
					m.Bullion += (uint)bullion;
					s.Money -= paid;
					if (bullion > 0) gold.Count -= bullion;
					ItemStack mine = s.Collections.Find(c => c.Id == collection);
					if (mine == null) s.Collections.Add(new ItemStack { Id = collection, Count = 1 });
					else mine.Count++;
					s.Collections.RemoveAll(c => c.Count <= 0);
					done = true;
				}
			}
			if (!done) Log("keepsake " + collection + " of mercenary " + id + " not sold for " + money + " money and " + bullion + " bullion");
			session.Send(new WireWriter(MsgIds.BuyCollectionRes).Bool(done));
		}

		private static MercenaryState FindMercenary(AccountState s, int id)
		{
			return s.Mercenaries.Find(m => m.Id == id);
		}

		/// <summary>The mercenary's weapon: its record's, or (0 or below) its initial weapon, as the client takes it.</summary>
		private static int WeaponOf(MercenaryState m)
		{
			if (m.WeaponId > 0) return m.WeaponId;
			Dictionary<string, string> config = ConfigTables.Row("MercenaryConfig", "ID", m.Id);
			return config == null ? 0 : ConfigTables.Int(config, "InitialWeapon");
		}
	}
}
