// Stand-in for the game server's store and account services: orders (store purchases and free packs), the daily sign-in, notices, gift codes, deleting a role and the GM commands.
using System.Collections.Generic;
using System.Text;

namespace GameServer
{
	/// <summary>
	/// Amounts come from the client's own config rows (ClientConfig): PurchaseConfig's Oil,
	/// DiscountConfig's items, price and RealReward, SignUpConfig's prize, ConfigConfig 2501's
	/// make-up prices. Notices, gift codes and the GM's test wave come from ServiceData.json.
	/// </summary>
	public sealed partial class GameWorldServer
	{
		private const byte Refused = 1;
		private const byte CodeUsed = 1;
		private const byte CodeUnknown = 2;
		private const int SecondsADay = 86400;
		/// <summary>SignUpConfig's row given when the seventh day of the record is signed.</summary>
		private const int SignBonusRow = 100;
		private const int GiftBagItems = 6;

		private enum GmCommand : ushort
		{
			EventTrigger = 1,
			ChangeFlag = 2,
			QueryFlag = 3,
			ResetFlags = 4,
			BattleStart = 5,
		}

		public ServiceData Services { get; set; } = ServiceData.Load(ServiceData.DefaultFile);

		private void RegisterStore()
		{
			Register(MsgIds.OrderReq, OnOrder);
			Register(MsgIds.GoogleOrderReq, OnGoogleOrder);
			Register(MsgIds.IosOrderReq, OnIosOrder);
			Register(MsgIds.SignReq, OnSign);
			Register(MsgIds.SignMissingReq, OnSignMissing);
			Register(MsgIds.ExchangeCodeReq, OnExchangeCode);
			Register(MsgIds.DeleteRole, OnDeleteRole);
			Register(MsgIds.GmReq, OnGm);
			Register(MsgIds.DeadTideTest, OnDeadTideTest);
		}

		/// <summary>
		/// Pushed at login before the dead tide: the packs on offer (GS2C_GIFT_BAG_INFO, read by
		/// MsgGiftPkgInfoRes: u16 n, n × (i32 id, char[64] name, i32 seconds left, i32 pay id (the
		/// row's Price, 0: free), 6 × (i32 item, i32 count))) and each notice (GS2C_NOTICE_INFO, read
		/// by MsgNoticeInfo: i32 id, char[64] title, i64 time, i32 length, UTF-8 text).
		/// </summary>
		private List<byte[]> StorePushes(AccountState s)
		{
			List<byte[]> frames = new List<byte[]>();
			WireWriter bags = new WireWriter(MsgIds.GiftBagInfo).U16((ushort)s.GiftBags.Count);
			foreach (GiftBagState bag in s.GiftBags)
			{
				Dictionary<string, string> row = ConfigTables.Row("DiscountConfig", "ID", bag.Id);
				string[] ids = row == null ? new string[0] : ConfigTables.Text(row, "ItemID").Split(';');
				string[] counts = row == null ? new string[0] : ConfigTables.Text(row, "ItemNumber").Split(';');
				bags.I32(bag.Id).Fixed(ConfigTables.Word("DiscountConfig", "Name", bag.Id), GameMessages.NameWidth).I32(bag.RemainTime).I32(ConfigTables.Int(row, "Price"));
				for (int i = 0; i < GiftBagItems; i++) bags.I32(i < ids.Length ? int.Parse(ids[i]) : 0).I32(i < ids.Length ? int.Parse(counts[i]) : 0);
			}
			frames.Add(bags.ToFrame());
			foreach (Notice n in Services.Notices)
			{
				byte[] text = Encoding.UTF8.GetBytes(n.Content ?? "");
				frames.Add(new WireWriter(MsgIds.NoticeInfo).I32(n.Id).Fixed(n.Title, GameMessages.NameWidth).I64(n.Time).I32(text.Length).Bytes(text).ToFrame());
			}
			return frames;
		}

		/// <summary>
		/// C2GS_ORDER_REQ (135): u16 trade number length, u16 uid length, i32 item, then both strings
		/// (only when neither is empty) → GS2C_ORDER_RES, read by CMsgOrderRes: u8 result, i32 item.
		/// Only a pack on offer whose DiscountConfig Price is 0 is taken without the store.
		/// </summary>
		private void OnOrder(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			request.U16();
			request.U16();
			int item = request.I32();
			byte result;
			lock (account)
			{
				Dictionary<string, string> row = ConfigTables.Row("DiscountConfig", "ID", item);
				result = row != null && ConfigTables.Int(row, "Price") == 0 ? TakePack(account.State, row) : Refused;
			}
			session.Send(new WireWriter(MsgIds.OrderRes).U8(result).I32(item));
		}

		/// <summary>C2GS_GOOGLE_ORDER_REQ (141): u16 product, u16 length, UTF-8 store token.</summary>
		private void OnGoogleOrder(Session session, WireReader request)
		{
			ushort product = request.U16();
			PaidOrder(session, request, product, request.Bytes(request.U16()));
		}

		/// <summary>CSGS_IOS_ORDER_REQ (143): u16 product, u16 length, the store receipt's bytes.</summary>
		private void OnIosOrder(Session session, WireReader request)
		{
			ushort product = request.U16();
			PaidOrder(session, request, product, request.Bytes(request.U16()));
		}

		/// <summary>
		/// A purchase the store answered paid, with its token → GS2C_GOOGLE_ORDER_RES, read by
		/// MsgGoogleOrderRes: u16 product, u8 result. Below 100 an oil offer (PurchaseConfig's Oil),
		/// from 100 a paid pack on offer (DiscountConfig's RealReward).
		/// </summary>
		private void PaidOrder(Session session, WireReader request, ushort product, byte[] token)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			byte result = Refused;
			lock (account)
			{
				if (token.Length == 0)
				{
					Log("order of " + product + " without a store token, refused");
				}
				else if (product < 100)
				{
					Dictionary<string, string> row = ConfigTables.Row("PurchaseConfig", "ID", product);
					if (row != null)
					{
						account.State.Oil += ConfigTables.Int(row, "Oil");
						result = 0;
					}
				}
				else
				{
					Dictionary<string, string> row = ConfigTables.Row("DiscountConfig", "ID", product);
					if (row != null && ConfigTables.Int(row, "Price") != 0) result = TakePack(account.State, row);
				}
			}
			session.Send(new WireWriter(MsgIds.GoogleOrderRes).U16(product).U8(result));
		}

		/// <summary>The pack's (DiscountConfig row) RealReward lands and it is no longer offered; Refused when it is not on offer.</summary>
		private static byte TakePack(AccountState s, Dictionary<string, string> row)
		{
			GiftBagState bag = s.GiftBags.Find(b => b.Id == ConfigTables.Int(row, "ID"));
			if (bag == null) return Refused;
			s.GiftBags.Remove(bag);
			foreach (ItemStack item in ConfigTables.CertainDrops(ConfigTables.Text(row, "RealReward"))) AccountItems.Give(s, item.Id, item.Count);
			return 0;
		}

		/// <summary>Today in the week of sign-in (1..7), counted from the day the account was made, as the client counts it.</summary>
		private int SignDay(AccountState s)
		{
			return (int)((Clock() - s.EnterGameTime) / SecondsADay % GameMessages.SignDays) + 1;
		}

		/// <summary>C2GS_SIGN_REQ (139, no fields): today is signed → GS2C_SIGN_RES with its prize.</summary>
		private void OnSign(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			WireWriter reply = new WireWriter(MsgIds.SignRes);
			lock (account) Sign(account.State, SignDay(account.State), '1', 0, reply);
			session.Send(reply);
		}

		/// <summary>
		/// C2GS_SIGN_MISSING_REQ (140): u8 day (1..7) → an earlier day of the week, not signed, is
		/// made up for oil: ConfigConfig 2501's list of prices, the next one for each day made up
		/// before (the last one past its end) → GS2C_SIGN_MISSING_RES.
		/// </summary>
		private void OnSignMissing(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int day = request.U8();
			WireWriter reply = new WireWriter(MsgIds.SignMissingRes);
			lock (account)
			{
				string[] prices = ConfigTables.Text(ConfigTables.Row("ConfigConfig", "Id", 2501), "ParamValue").Split(',');
				int madeUp = (account.State.SignRecord ?? "").Split('2').Length - 1;
				int price = 0;
				int.TryParse(prices[System.Math.Min(madeUp, prices.Length - 1)], out price);
				if (day >= SignDay(account.State) || account.State.Oil < price) reply.U8(Refused).U16(0);
				else Sign(account.State, day, '2', price, reply);
			}
			session.Send(reply);
		}

		/// <summary>
		/// Marks the day (1..7) in the record and gives its SignUpConfig prize (RealPrize: the item,
		/// Num: how many), and the bonus row's once the seven days are signed. The reply, read by
		/// MsgSignRes: u8 result, u16 n, n × (i32 item, i32 count).
		/// </summary>
		private void Sign(AccountState s, int day, char mark, int oil, WireWriter reply)
		{
			StringBuilder record = new StringBuilder((s.SignRecord ?? "").PadRight(GameMessages.SignDays, '0'));
			if (day < 1 || day > GameMessages.SignDays || record[day - 1] != '0')
			{
				reply.U8(Refused).U16(0);
				return;
			}
			record[day - 1] = mark;
			s.SignRecord = record.ToString();
			s.Oil -= oil;
			List<Dictionary<string, string>> prizes = new List<Dictionary<string, string>> { ConfigTables.Row("SignUpConfig", "ID", day) };
			if (s.SignRecord.IndexOf('0') < 0) prizes.Add(ConfigTables.Row("SignUpConfig", "ID", SignBonusRow));
			prizes.RemoveAll(p => p == null);
			reply.U8(0).U16((ushort)prizes.Count);
			foreach (Dictionary<string, string> prize in prizes)
			{
				int item = ConfigTables.Int(prize, "RealPrize");
				int count = ConfigTables.Int(prize, "Num");
				AccountItems.Give(s, item, count);
				reply.I32(item).I32(count);
			}
		}

		/// <summary>
		/// C2GS_EXCHANGE_CODE_REQ (142): char[16] code → GS2C_EXCHANGE_CODE_RES, read by
		/// MsgExchangeCodeRes: u8 result (0 given, 1 used before, 2 no such code), u16 n, n × (i32
		/// item, i32 count).
		/// </summary>
		private void OnExchangeCode(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			string code = request.Fixed(16);
			GiftCode gift = Services.GiftCodes.Find(g => g.Code == code);
			WireWriter reply = new WireWriter(MsgIds.ExchangeCodeRes);
			lock (account)
			{
				if (gift == null) reply.U8(CodeUnknown).U16(0);
				else if (account.State.UsedGiftCodes.Contains(code)) reply.U8(CodeUsed).U16(0);
				else
				{
					account.State.UsedGiftCodes.Add(code);
					reply.U8(0).U16((ushort)gift.Items.Count);
					foreach (ItemStack item in gift.Items)
					{
						AccountItems.Give(account.State, item.Id, item.Count);
						reply.I32(item.Id).I32(item.Count);
					}
				}
			}
			session.Send(reply);
		}

		/// <summary>
		/// C2GS_DELETE_ROLE (0x1FFF, no fields): the account is removed, so the next login makes a new
		/// one → GS2C_DELETE_ROLE_RES, read by CMsgDeleteRoleRes: u8 result.
		/// </summary>
		private void OnDeleteRole(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			Accounts.Remove(account);
			session.Account = null;
			session.Send(new WireWriter(MsgIds.DeleteRoleRes).U8(0));
		}

		/// <summary>
		/// C2GS_GM_REQ (122): u16 command, u16 n, n × f32 → GS2C_GM_RES, read by CMsgGMRes: u16
		/// result, u16 n, n × f32. A GM account (GmPrivilege above 0) sets a flag (index, value),
		/// queries one (index → its value) or resets them all, sets a point's battle (point, count,
		/// stage: the next fight there is that NormalStageConfig stage; no battle reply carries a
		/// count) or triggers a random event (EventsInfoConfig id: it stands at EventLocationConfig's
		/// place, pushed as at login); an unknown point, stage or event fails, as does any command
		/// from an account that is not a GM.
		/// </summary>
		private void OnGm(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			GmCommand command = (GmCommand)request.U16();
			float[] args = new float[request.U16()];
			for (int i = 0; i < args.Length; i++) args[i] = request.F32();
			WireWriter reply = new WireWriter(MsgIds.GmRes);
			WireWriter events = null;
			lock (account)
			{
				Dictionary<int, float> flags = account.State.GmFlags;
				float value;
				ResPointState point;
				if (account.State.GmPrivilege == 0) reply.U16(AccountItems.ResultFailed).U16(0);
				else if (command == GmCommand.ChangeFlag && args.Length == 2)
				{
					flags[(int)args[0]] = args[1];
					reply.U16(0).U16(0);
				}
				else if (command == GmCommand.QueryFlag && args.Length == 1)
				{
					flags.TryGetValue((int)args[0], out value);
					reply.U16(0).U16(1).F32(value);
				}
				else if (command == GmCommand.ResetFlags)
				{
					flags.Clear();
					reply.U16(0).U16(0);
				}
				else if (command == GmCommand.BattleStart && args.Length == 3 && BattleTables.HasStage((int)args[2]) && (point = account.State.ResourcePoints.Find(p => p.Id == (int)args[0])) != null)
				{
					point.CurrentStage = (int)args[2];
					reply.U16(0).U16(0);
				}
				else if (command == GmCommand.EventTrigger && args.Length == 1 && ConfigTables.Row("EventsInfoConfig", "ID", (int)args[0]) != null)
				{
					Dictionary<string, string> place = ConfigTables.Row("EventLocationConfig");
					if (!account.State.RandomEvents.Exists(e => e.Id == (int)args[0])) account.State.RandomEvents.Add(new RandomEventState { Id = (int)args[0], X = ConfigTables.Number(place, "X"), Y = ConfigTables.Number(place, "Y") });
					reply.U16(0).U16(0);
					events = GameMessages.RandomEvents(account.State);
				}
				else
				{
					Log("GM command " + (ushort)command + " (" + string.Join(", ", args) + ") is not kept by the stand-in or names no point, stage or event it has, failed");
					reply.U16(AccountItems.ResultFailed).U16(0);
				}
			}
			session.Send(reply);
			if (events != null) session.Send(events);
		}

		/// <summary>
		/// C2GS_DEADTIDE_TEST (39, no fields), a GM's test wave → GS2C_FRESH_DEAD_TIDE: the account's
		/// dead tide as it is, with the test path of ServiceData; the account keeps its own path.
		/// </summary>
		private void OnDeadTideTest(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			DeadTideState wave;
			lock (account)
			{
				if (account.State.GmPrivilege == 0)
				{
					Log("dead tide test from an account that is not a GM, ignored");
					return;
				}
				DeadTideState t = account.State.DeadTide;
				wave = new DeadTideState { Status = t.Status, KeepTime = t.KeepTime, BaseTime = t.BaseTime, RefugeId = t.RefugeId, Path = Services.DeadTideTestPath };
			}
			session.Send(GameMessages.DeadTide(wave));
		}
	}
}
