// Stand-in for the game server's map events: random events walked through their Config/Event files, the dead tide's states, the oil well's digs and the map pieces.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace GameServer
{
	/// <summary>
	/// The events live in the account's state (the data file says which there are from the
	/// account's start, and when the dead tide warns and comes). Amounts come from the tables the
	/// client reads: ConfigConfig 61/62 (food and minutes a 100 m of digging), 109/110 (oil a
	/// second of a dig finished now), ItemConfig (a map piece's location), MapAreaConfig (the
	/// points of a location) and the event files. An event file's Node and Option elements carry
	/// a Next attribute, the node that follows (0 or none ends the event; the client reads only
	/// the first child of a node and no Next); the first node starts the event; a Drops node gives
	/// its items and goes on to its Next.
	/// </summary>
	public sealed partial class GameWorldServer
	{
		private void RegisterMapEvents()
		{
			Register(MsgIds.HandleRandomEvent, OnHandleRandomEvent);
			Register(MsgIds.DeadTideGetState, OnDeadTideGetState);
			Register(MsgIds.DeadTideSetRefuge, OnDeadTideSetRefuge);
			Register(MsgIds.MapFallByDeadTide, OnMapFallByDeadTide);
			Register(MsgIds.DeadTideDone, OnDeadTideDone);
			Register(MsgIds.DigOilWellReq, OnDigOilWell);
			Register(MsgIds.CompleteOilWellReq, OnCompleteOilWell);
			Register(MsgIds.GiveUpOilWellReq, OnGiveUpOilWell);
			Register(MsgIds.OilWellTips, OnOilWellTips);
			Register(MsgIds.ActiveMapPiece, OnActiveMapPiece);
		}

		#region random events

		/// <summary>
		/// C2GS_HANDLE_RANDOM_EVENT (53): i32 event, u16 option → GS2C_HANDLE_RANDOM_EVENT_RES with
		/// the node reached (0: the event is over and leaves the map), then
		/// GS2C_HANDLE_RANDOM_EVENT_ITEM with what the Drops nodes passed gave.
		/// </summary>
		private void OnHandleRandomEvent(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int id = request.I32();
			ushort option = request.U16();
			XElement file = ConfigTables.Load("Event/" + id);
			List<byte[]> frames = new List<byte[]>();
			lock (account)
			{
				AccountState s = account.State;
				RandomEventState e = s.RandomEvents.Find(x => x.Id == id);
				if (e == null || file == null)
				{
					Log("random event " + id + (e == null ? " is not on this account's map" : " has no Config/Event file") + ", ended");
					if (e != null) s.RandomEvents.Remove(e);
					frames.Add(GameMessages.RandomEventNode(0, new int[0]).ToFrame());
				}
				else
				{
					XElement current = Node(file, e.Node);
					int next;
					if (e.Node == 0) next = file.Elements("Node").Select(n => (int?)n.Attribute("Id")).FirstOrDefault() ?? 0;
					else if (current != null && current.Element("Options") != null)
					{
						XElement chosen = current.Element("Options").Elements("Option").FirstOrDefault(o => (int?)o.Attribute("Id") == option);
						if (chosen == null)
						{
							Log("random event " + id + " node " + e.Node + " has no option " + option + ", shown again");
							session.Send(GameMessages.RandomEventNode(e.Node, Options(current)));
							return;
						}
						next = (int?)chosen.Attribute("Next") ?? 0;
					}
					else next = current == null ? 0 : (int?)current.Attribute("Next") ?? 0;

					List<ItemStack> drops = new List<ItemStack>();
					XElement node = Node(file, next);
					while (node != null && node.Element("Drops") != null)
					{
						drops.AddRange(ConfigTables.Stacks((string)node.Element("Drops").Attribute("Content")));
						next = (int?)node.Attribute("Next") ?? 0;
						node = Node(file, next);
					}
					foreach (ItemStack drop in drops) AccountItems.Give(s, drop.Id, drop.Count);
					if (node == null)
					{
						s.RandomEvents.Remove(e);
						frames.Add(GameMessages.RandomEventNode(0, new int[0]).ToFrame());
					}
					else
					{
						e.Node = next;
						frames.Add(GameMessages.RandomEventNode(next, Options(node)).ToFrame());
					}
					if (drops.Count > 0) frames.Add(GameMessages.Items(MsgIds.HandleRandomEventItem, drops).ToFrame());
				}
			}
			session.Send(frames.ToArray());
		}

		/// <summary>The node of an event file with this id (null for 0 or none).</summary>
		private static XElement Node(XElement file, int id)
		{
			if (id == 0) return null;
			return file.Elements("Node").FirstOrDefault(n => (int?)n.Attribute("Id") == id);
		}

		private static List<int> Options(XElement node)
		{
			List<int> ids = new List<int>();
			if (node.Element("Options") != null)
			{
				foreach (XElement o in node.Element("Options").Elements("Option")) ids.Add((int)o.Attribute("Id"));
			}
			return ids;
		}

		#endregion

		#region dead tide

		/// <summary>
		/// A state whose KeepTime has run out moves on: Safe to Warning (for WarningTime seconds),
		/// Warning to Do (the wave, from the moment the warning ended).
		/// </summary>
		private static void AdvanceDeadTide(DeadTideState t, long now)
		{
			if (t.Status == DeadTideStatus.Safe && t.KeepTime > 0 && now >= t.BaseTime + t.KeepTime)
			{
				t.BaseTime += t.KeepTime;
				t.Status = DeadTideStatus.Warning;
				t.KeepTime = t.WarningTime;
			}
			if (t.Status == DeadTideStatus.Warning && t.KeepTime > 0 && now >= t.BaseTime + t.KeepTime)
			{
				t.BaseTime += t.KeepTime;
				t.Status = DeadTideStatus.Do;
				t.KeepTime = 0;
			}
		}

		/// <summary>C2GS_DEADTIDE_GET_STATE (41, no fields; the client's state ran out) → GS2C_FRESH_DEAD_TIDE.</summary>
		private void OnDeadTideGetState(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			WireWriter reply;
			lock (account)
			{
				AdvanceDeadTide(account.State.DeadTide, Clock());
				reply = GameMessages.DeadTide(account.State);
			}
			session.Send(reply);
		}

		/// <summary>C2GS_DEADTIDE_SET_REFUGE (38): i32 main point → kept as the refuge; GS2C_DEADTIDE_SET_REFUGE_RES.</summary>
		private void OnDeadTideSetRefuge(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int point = request.I32();
			lock (account)
			{
				ResPointState p = account.State.ResourcePoints.Find(r => r.Id == point);
				if (p == null || p.Type != ResPointType.Main)
				{
					Log("refuge " + point + " is not a main point, ignored");
					return;
				}
				account.State.DeadTide.RefugeId = point;
			}
			session.Send(GameMessages.DeadTideSetRefugeRes());
		}

		/// <summary>C2GS_MAP_FALL_BY_DEADTIDE (36): i32 point the wave took → the point is Green (the client shows it so itself; no reply).</summary>
		private void OnMapFallByDeadTide(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int point = request.I32();
			lock (account)
			{
				ResPointState p = account.State.ResourcePoints.Find(r => r.Id == point);
				if (account.State.DeadTide.Status != DeadTideStatus.Do || p == null || p.Status == ResPointStatus.UnableToAttack)
				{
					Log("point " + point + " cannot fall to the dead tide now, ignored");
					return;
				}
				p.Status = ResPointStatus.Green;
			}
		}

		/// <summary>
		/// C2GS_DEADTIDE_DONE (37, no fields): the wave is over → its items added to the account,
		/// GS2C_DEADTIDE_DONE_RES with them, then GS2C_FRESH_DEAD_TIDE, Safe.
		/// </summary>
		private void OnDeadTideDone(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			byte[][] frames;
			lock (account)
			{
				AccountState s = account.State;
				if (s.DeadTide.Status != DeadTideStatus.Do)
				{
					Log("dead tide done while " + s.DeadTide.Status + ", ignored");
					return;
				}
				foreach (ItemStack item in s.DeadTide.Items) AccountItems.Give(s, item.Id, item.Count);
				WireWriter items = GameMessages.Items(MsgIds.DeadTideDoneRes, s.DeadTide.Items);
				s.DeadTide.Status = DeadTideStatus.Safe;
				s.DeadTide.BaseTime = Clock();
				s.DeadTide.KeepTime = 0;
				frames = new[] { items.ToFrame(), GameMessages.DeadTide(s).ToFrame() };
			}
			session.Send(frames);
		}

		#endregion

		#region oil well

		/// <summary>True when a dig runs (it may have run out of time).</summary>
		private static bool Digging(OilWellState w)
		{
			return w.DestDepth > w.CurrentDepth;
		}

		/// <summary>Ends the running dig: the well is at its new depth and the oil of the layers reached is the account's. Those layers as (depth, oil).</summary>
		private static List<KeyValuePair<int, int>> CompleteDig(AccountState s)
		{
			OilWellState w = s.OilWell;
			List<KeyValuePair<int, int>> layers = new List<KeyValuePair<int, int>>();
			for (int depth = w.CurrentDepth + 100; depth <= w.DestDepth; depth += 100)
			{
				int oil = GameMessages.LayerOil(w, depth / 100 - 1);
				layers.Add(new KeyValuePair<int, int>(depth, oil));
				s.Oil += oil;
			}
			w.CurrentDepth = w.DestDepth;
			w.StartTime = 0;
			w.ExploitMinutes = 0;
			return layers;
		}

		/// <summary>A dig whose time has run out is complete when the next one is asked for.</summary>
		private static void FinishElapsedDig(AccountState s, long now)
		{
			OilWellState w = s.OilWell;
			if (Digging(w) && now >= w.StartTime + w.ExploitMinutes * 60L) CompleteDig(s);
		}

		/// <summary>
		/// C2GS_DIG_OIL_WELL_REQ (30): i32 metres to dig (100 a step) → each step costs ConfigConfig
		/// 61 food and takes 62 minutes; GS2C_DIG_OIL_WELL_RES (a refusal when there is no well, a
		/// dig runs or the food is short).
		/// </summary>
		private void OnDigOilWell(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int depth = request.I32();
			WireWriter reply;
			lock (account)
			{
				AccountState s = account.State;
				long now = Clock();
				FinishElapsedDig(s, now);
				int steps = depth / 100;
				int food = steps * ConfigTables.FuncParaInt(61);
				if (s.OilWell.Status == 0 || Digging(s.OilWell) || steps <= 0 || food > s.Food)
				{
					Log("dig of " + depth + " m refused (well " + s.OilWell.Status + ", digging " + Digging(s.OilWell) + ", food " + s.Food + " of " + food + ")");
					reply = GameMessages.DigOilWellRes(AccountItems.ResultFailed, 0, s);
				}
				else
				{
					s.Food -= food;
					s.OilWell.DestDepth = s.OilWell.CurrentDepth + steps * 100;
					s.OilWell.StartTime = now;
					s.OilWell.ExploitMinutes = steps * ConfigTables.FuncParaInt(62);
					reply = GameMessages.DigOilWellRes(0, steps * 100, s);
				}
			}
			session.Send(reply);
		}

		/// <summary>
		/// C2GS_COMPLETE_OIL_WELL_REQ (32, no fields): the dig finished now for the oil the client
		/// showed (its HelpUtil.CD2Oil: the seconds left × ConfigConfig 109, rounded up, × 110) →
		/// GS2C_OIL_WELL_COMPLETE_RES with the oil now held and the layers reached.
		/// </summary>
		private void OnCompleteOilWell(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			WireWriter reply;
			lock (account)
			{
				AccountState s = account.State;
				OilWellState w = s.OilWell;
				long left = w.StartTime + w.ExploitMinutes * 60L - Clock();
				int cost = left <= 0 ? 0 : (int)Math.Ceiling(left * ConfigTables.Param(109)) * ConfigTables.FuncParaInt(110);
				if (!Digging(w) || cost > s.Oil)
				{
					Log("finishing the dig now refused (digging " + Digging(w) + ", oil " + s.Oil + " of " + cost + ")");
					reply = GameMessages.CompleteOilWellRes(AccountItems.ResultFailed, s.Oil, new KeyValuePair<int, int>[0]);
				}
				else
				{
					s.Oil -= cost;
					List<KeyValuePair<int, int>> layers = CompleteDig(s);
					reply = GameMessages.CompleteOilWellRes(0, s.Oil, layers);
				}
			}
			session.Send(reply);
		}

		/// <summary>C2GS_GIVE_UP_OIL_WELL_REQ (31, no fields): the well is given up and leaves the map → GS2C_GIVE_UP_OIL_WELL_RES (the id alone).</summary>
		private void OnGiveUpOilWell(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			lock (account) account.State.OilWell = new OilWellState();
			session.Send(new WireWriter(MsgIds.GiveUpOilWellRes));
		}

		/// <summary>C2GS_OIL_WELL_TIPS (33): u8 tip → the well's tip was seen and is cleared. No reply.</summary>
		private void OnOilWellTips(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			lock (account) account.State.OilWell.Tip = 0;
		}

		#endregion

		#region map pieces

		/// <summary>
		/// C2GS_ACTIVE_MAP_PIECE (35): u16 piece item → one taken from the bag, and one more piece
		/// drawn on each secondary point of the item's location (its ItemConfig Function, FuncType
		/// 4); GS2C_ACTIVE_MAP_PIECE_RES with the location's pieces (unchanged when refused).
		/// </summary>
		private void OnActiveMapPiece(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int item = request.U16();
			Dictionary<string, string> row = ConfigTables.Row("ItemConfig", "Id", item);
			int location;
			if (row == null || ConfigTables.Text(row, "FuncType") != "4" || !int.TryParse(ConfigTables.Text(row, "Function"), out location))
			{
				Log("item " + item + " is no map piece, ignored");
				return;
			}
			WireWriter reply;
			lock (account)
			{
				AccountState s = account.State;
				List<ResPointState> points = s.ResourcePoints.FindAll(p => p.Type == ResPointType.Secondary && ConfigTables.Location(p.Id) == location);
				int held = AccountItems.Count(s.Items, item);
				if (held > 0 && points.Count > 0)
				{
					AccountItems.Give(s, item, -1);
					foreach (ResPointState p in points) p.ActivePieces++;
				}
				else Log("map piece " + item + " refused (held " + held + ", points of location " + location + ": " + points.Count + ")");
				reply = GameMessages.ActiveMapPieceRes(location, points.Count == 0 ? 0 : points.Max(p => p.ActivePieces));
			}
			session.Send(reply);
		}

		#endregion
	}
}
