// Stand-in for the game server's trade of oil for food, bullets, money or plane fuel, at the rates of the ConfigConfig and CashTradeConfig rows the client shows.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public sealed partial class GameWorldServer
	{
		private void RegisterTrade()
		{
			Register(MsgIds.TradeReq, OnTrade);
		}

		/// <summary>
		/// What one oil buys, as UI_Trade shows it: food ConfigConfig 1602, bullets 1603, plane fuel
		/// 1605, money 1604 times the CashTradeConfig rate of the account's day (the last row whose
		/// Day is not past it), each rounded up.
		/// </summary>
		private static int TradeRate(byte type, AccountState s, long now)
		{
			switch (type)
			{
				case 1: return (int)Math.Ceiling(ConfigTables.Param(1602));
				case 2: return (int)Math.Ceiling(ConfigTables.Param(1603));
				case 4: return (int)Math.Ceiling(ConfigTables.Param(1605));
				case 3:
					long day = Math.Max(0, now - s.EnterGameTime) / 86400;
					double rate = 1;
					foreach (Dictionary<string, string> row in ConfigTables.Rows("CashTradeConfig"))
					{
						if (ConfigTables.Int(row, "Day") > day) break;
						rate = ConfigTables.Number(row, "TradeRate");
					}
					return (int)Math.Ceiling((float)(ConfigTables.Param(1604) * rate));
				default: return 0;
			}
		}

		/// <summary>
		/// C2GS_TRADE_REQ (101): u8 1 food / 2 bullets / 3 money / 4 plane fuel, i32 oil → the oil
		/// leaves, the goods arrive; GS2C_TRADE_RES (u8 type, i32 oil now, u64 goods added). More oil
		/// than the account holds is refused.
		/// </summary>
		private void OnTrade(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			byte type = request.U8();
			int oil = request.I32();
			long value;
			int left;
			lock (account)
			{
				AccountState s = account.State;
				int rate = TradeRate(type, s, Clock());
				if (oil < 1 || oil > s.Oil || rate <= 0)
				{
					session.Send(GameMessages.Refused(request.Id));
					return;
				}
				value = (long)oil * rate;
				s.Oil -= oil;
				switch (type)
				{
					case 1: s.Food += (int)value; break;
					case 2: s.Bullets += (int)value; break;
					case 3: s.Money += value; break;
					case 4: s.PlaneOil += (int)value; break;
				}
				left = s.Oil;
			}
			session.Send(new WireWriter(MsgIds.TradeRes).U8(type).I32(left).U64((ulong)value));
		}
	}
}
