// Stand-in for the game server's answers to the backpack, the private store, the population screen, the oil trade and the zombie handbook, from the account's state, the request's fields and the config rows the client also reads (ConfigTables).
using System;
using System.Collections.Generic;

namespace GameServer
{
	public sealed partial class GameWorldServer
	{
		private void RegisterBackpack()
		{
			Register(MsgIds.SaleItemsReq, OnSaleItems);
			Register(MsgIds.UseItemsReq, OnUseItems);
			Register(MsgIds.BuyItemsReq, OnBuyItems);
			Register(MsgIds.DrivePeopleReq, OnDrivePeople);
			Register(MsgIds.TradeReq, OnTrade);
			Register(MsgIds.ReadZombieManual, OnReadZombieManual);
		}

		/// <summary>
		/// C2GS_SALE_ITEMS_REQ (5): i32 item, u16 count. The items leave the bag for ItemConfig's
		/// Price each. GS2C_SALE_ITEMS_RES, read by CMsgSaleItemRes: i32 result, i32 item, i32 count
		/// left, i64 money.
		/// </summary>
		private void OnSaleItems(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int id = request.I32();
			int count = request.U16();
			int price = ConfigTables.Int(ConfigTables.Row("ItemConfig", "Id", id), "Price");
			lock (account)
			{
				AccountState s = account.State;
				ItemStack stack = AccountItems.Stack(s.Items, id);
				int result = AccountItems.ResultOk;
				if (stack == null) result = AccountItems.ResultNoSuchItem;
				else if (count < 1 || stack.Count < count) result = AccountItems.ResultNotEnoughItems;
				else if (price <= 0) result = AccountItems.ResultFailed;
				if (result == AccountItems.ResultOk)
				{
					AccountItems.Take(s.Items, id, count);
					s.Money += (long)price * count;
				}
				session.Send(new WireWriter(MsgIds.SaleItemsRes).I32(result).I32(id).I32(AccountItems.Count(s.Items, id)).I64(s.Money));
			}
		}

		/// <summary>
		/// C2GS_USE_ITEMS_REQ (26): i32 item, i32 count. A box (item AccountItems.ResourceBoxItem, the count its
		/// own id) leaves the account and gives what it holds; a bag item of ItemConfig FuncType 1
		/// gives, for each used, the "item,count;..." of its Function. GS2C_USE_ITEMS_RES, read by
		/// CMsgUseItemRes: i32 result, i32 item, u16 count left, u16 n, n × (i32 item, i32 count).
		/// </summary>
		private void OnUseItems(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int id = request.I32();
			int count = request.I32();
			Dictionary<string, string> row = ConfigTables.Row("ItemConfig", "Id", id);
			lock (account)
			{
				AccountState s = account.State;
				List<ItemStack> given = new List<ItemStack>();
				int result = AccountItems.ResultOk;
				PackageState box = id == AccountItems.ResourceBoxItem ? s.Packages.Find(p => p.Id == count) : null;
				if (box != null)
				{
					s.Packages.Remove(box);
					given.AddRange(box.Items);
				}
				else
				{
					ItemStack stack = AccountItems.Stack(s.Items, id);
					if (stack == null) result = AccountItems.ResultNoSuchItem;
					else if (count < 1 || stack.Count < count) result = AccountItems.ResultNotEnoughItems;
					else if (ConfigTables.Int(row, "FuncType") != 1) result = AccountItems.ResultFailed;
					if (result == AccountItems.ResultOk)
					{
						AccountItems.Take(s.Items, id, count);
						foreach (ItemStack content in ConfigTables.Stacks(ConfigTables.Text(row, "Function"))) given.Add(new ItemStack { Id = content.Id, Count = content.Count * count });
					}
				}
				foreach (ItemStack g in given) AccountItems.Give(s, g.Id, g.Count);
				WireWriter w = new WireWriter(MsgIds.UseItemsRes).I32(result).I32(id).U16((ushort)AccountItems.Count(s.Items, id)).U16((ushort)given.Count);
				foreach (ItemStack g in given) w.I32(g.Id).I32(g.Count);
				session.Send(w);
			}
		}

		/// <summary>
		/// C2GS_BUY_ITEMS_REQ (27), the GM private store: i32 item, u16 count. A GM account pays
		/// ItemConfig's Price for each from its money and gets the items. GS2C_BUY_ITEMS_RES, read by
		/// CMsgBuyItemRes: i32 result, i32 item, u16 count bought.
		/// </summary>
		private void OnBuyItems(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int id = request.I32();
			int count = request.U16();
			Dictionary<string, string> row = ConfigTables.Row("ItemConfig", "Id", id);
			long cost = (long)Math.Max(0, ConfigTables.Int(row, "Price")) * count;
			lock (account)
			{
				AccountState s = account.State;
				int result = AccountItems.ResultOk;
				if (s.GmPrivilege == 0) result = AccountItems.ResultFailed;
				else if (row == null) result = AccountItems.ResultNoSuchItem;
				else if (count < 1 || s.Money < cost) result = AccountItems.ResultFailed;
				if (result == AccountItems.ResultOk)
				{
					s.Money -= cost;
					AccountItems.Give(s, id, count);
				}
				session.Send(new WireWriter(MsgIds.BuyItemsRes).I32(result).I32(id).U16((ushort)(result == AccountItems.ResultOk ? count : 0)));
			}
		}

		/// <summary>
		/// C2GS_DRIVE_PEOPLE_REQ (23): i32 people to drive away. GS2C_DRIVE_PEOPLE_RES, read by
		/// CMsgDrivePeople: i32 people left (unchanged when the count is not between 1 and the people).
		/// </summary>
		private void OnDrivePeople(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int count = request.I32();
			lock (account)
			{
				AccountState s = account.State;
				if (count > 0 && count <= s.People) s.People -= count;
				session.Send(new WireWriter(MsgIds.DrivePeopleRes).I32(s.People));
			}
		}

		/// <summary>
		/// C2GS_TRADE_REQ (101): u8 kind (1 food, 2 bullets, 3 money, 4 plane fuel), i32 oil. Each oil
		/// gives what the client shows: ConfigConfig 1602, 1603, 1605 rounded up, and for money
		/// ConfigConfig 1604 times the TradeRate of the last CashTradeConfig row whose Day the
		/// account's day has reached, rounded up. GS2C_TRADE_RES, read by CMsgTradeRes: u8 kind,
		/// i32 oil now, u64 amount given (0, the oil kept, when the account has not that much oil).
		/// </summary>
		private void OnTrade(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			byte kind = request.U8();
			int oil = request.I32();
			lock (account)
			{
				AccountState s = account.State;
				long day = Math.Max(0, Clock() - s.EnterGameTime) / SecondsADay;
				long rate = TradeRate(kind, day);
				ulong given = 0;
				if (oil > 0 && oil <= s.Oil && rate > 0)
				{
					given = (ulong)(rate * oil);
					s.Oil -= oil;
					switch (kind)
					{
						case 1: s.Food += (int)given; break;
						case 2: s.Bullets += (int)given; break;
						case 3: s.Money += (long)given; break;
						case 4: s.PlaneOil += (int)given; break;
					}
				}
				session.Send(new WireWriter(MsgIds.TradeRes).U8(kind).I32(s.Oil).U64(given));
			}
		}

		/// <summary>What one oil gives of a trade kind on a game day (0 for a kind there is none of), as UI_Trade works it out.</summary>
		private static long TradeRate(byte kind, long day)
		{
			switch (kind)
			{
				case 1: return (long)Math.Ceiling(ConfigTables.Param(1602));
				case 2: return (long)Math.Ceiling(ConfigTables.Param(1603));
				case 4: return (long)Math.Ceiling(ConfigTables.Param(1605));
				case 3:
					double rate = 1;
					foreach (Dictionary<string, string> row in ConfigTables.Rows("CashTradeConfig"))
					{
						if (ConfigTables.Int(row, "Day") > day) break;
						double.TryParse(ConfigTables.Text(row, "TradeRate"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out rate);
					}
					return (long)Math.Ceiling((float)(ConfigTables.Param(1604) * rate));
			}
			return 0;
		}

		/// <summary>C2GS_READ_ZOMBIE_MANUAL (138, no fields, no reply): the handbook has been read, no zombie is new.</summary>
		private void OnReadZombieManual(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			lock (account) account.State.ZombieManual.HasNew = false;
		}

		/// <summary>
		/// The account's hunger changes (the server's own doing): stored, and GS2C_SET_HUNGRY_VAL,
		/// read by CMsgSetHungryVal (f32 hunger), goes to the connection playing it.
		/// </summary>
		public void PushHunger(Account account, float hunger)
		{
			lock (account) account.State.Hunger = hunger;
			PushToPlayingSession(account, new WireWriter(MsgIds.SetHungryVal).F32(hunger));
		}

		/// <summary>
		/// The account's counts (oil, money, food...) were changed on the server's side: GS2C_ROLE_BASIC_INFO
		/// again, to the connection playing it.
		/// </summary>
		public void PushCounts(Account account)
		{
			WireWriter w;
			lock (account) w = GameMessages.BasicInfo(account.State);
			PushToPlayingSession(account, w);
		}

		private void PushToPlayingSession(Account account, WireWriter frame)
		{
			byte[] bytes = frame.ToFrame();
			foreach (Session session in Sessions())
			{
				if (session.Account == account) session.Send(bytes);
			}
		}
	}

	/// <summary>The account's items as the backpack handlers change them, and the client's result codes.</summary>
	public static class AccountItems
	{
		/// <summary>Result codes of the client's NET_ERROR_DEF.</summary>
		public const int ResultOk = 0;
		public const int ResultFailed = 0xFFFF;
		public const int ResultNoSuchItem = 0x102;
		public const int ResultNotEnoughItems = 0x103;

		/// <summary>The item id the client sends with a box's own id as the count when it uses a box (its DataReadOnly.ResourceBoxID).</summary>
		public const int ResourceBoxItem = 1501;

		/// <summary>Item ids that are the account's counts rather than bag items, as the client's NetReceiver.AddItem takes them.</summary>
		private const int MoneyItem = 1, OilItem = 2, FoodItem = 3, BulletsItem = 4, PlaneOilItem = 5, PeopleItem = 9901;

		/// <summary>
		/// An item count added to the account as the client's HelpUtil.AddItem books it: the account's
		/// counts for the resource ids (not below 0), else bag items (a stack at 0 leaves the bag).
		/// </summary>
		public static void Give(AccountState s, int id, int count)
		{
			switch (id)
			{
				case MoneyItem: s.Money = Math.Max(0, s.Money + count); return;
				case OilItem: s.Oil = Math.Max(0, s.Oil + count); return;
				case FoodItem: s.Food = Math.Max(0, s.Food + count); return;
				case BulletsItem: s.Bullets = Math.Max(0, s.Bullets + count); return;
				case PlaneOilItem: s.PlaneOil = Math.Max(0, s.PlaneOil + count); return;
				case PeopleItem: s.People = Math.Max(0, s.People + count); return;
			}
			ItemStack stack = Stack(s.Items, id);
			if (stack == null)
			{
				if (count <= 0) return;
				s.Items.Add(stack = new ItemStack { Id = id });
			}
			stack.Count += count;
			if (stack.Count <= 0) s.Items.Remove(stack);
		}

		public static ItemStack Stack(List<ItemStack> items, int id)
		{
			return items.Find(i => i.Id == id);
		}

		public static int Count(List<ItemStack> items, int id)
		{
			ItemStack stack = Stack(items, id);
			return stack == null ? 0 : stack.Count;
		}

		/// <summary>Takes items out of a stack; an emptied stack leaves the list.</summary>
		public static void Take(List<ItemStack> items, int id, int count)
		{
			ItemStack stack = Stack(items, id);
			stack.Count -= count;
			if (stack.Count <= 0) items.Remove(stack);
		}
	}
}
