// Stand-in for the game server's outgoing messages of the map events (random events, the dead tide, the oil well, map pieces): each laid out as the client's parser reads it.
using System.Collections.Generic;

namespace GameServer
{
	public static partial class GameMessages
	{
		/// <summary>GS2C_FRESH_RANDOM_EVENT, read by CMsgFreshRandomEvent: u16 n, n × (i32 event, u8 fresh type (1 add, else remove), f32 x, f32 y); the account's events, added.</summary>
		public static WireWriter RandomEvents(AccountState s)
		{
			WireWriter w = new WireWriter(MsgIds.FreshRandomEvent).U16((ushort)s.RandomEvents.Count);
			foreach (RandomEventState e in s.RandomEvents) w.I32(e.Id).U8(1).F32(e.X).F32(e.Y);
			return w;
		}

		/// <summary>GS2C_HANDLE_RANDOM_EVENT_RES, read by CMsgHandleRandomEventRes: u16 node (0 ends the event), u16 n, n × u16 option.</summary>
		public static WireWriter RandomEventNode(int node, IList<int> options)
		{
			WireWriter w = new WireWriter(MsgIds.HandleRandomEventRes).U16((ushort)node).U16((ushort)options.Count);
			foreach (int option in options) w.U16((ushort)option);
			return w;
		}

		/// <summary>Item lists (GS2C_HANDLE_RANDOM_EVENT_ITEM read by CMsgHandRandomEventItem, GS2C_DEADTIDE_DONE_RES by CMsgFreshDeadTideItems): u16 n, n × (i32 item, i32 count).</summary>
		public static WireWriter Items(ushort id, IList<ItemStack> items)
		{
			WireWriter w = new WireWriter(id).U16((ushort)items.Count);
			foreach (ItemStack item in items) w.I32(item.Id).I32(item.Count);
			return w;
		}

		/// <summary>GS2C_DEADTIDE_SET_REFUGE_RES, read by CMsgDeadTideSetRefugeRes: u8 will fall, 0 (the refuge holds).</summary>
		public static WireWriter DeadTideSetRefugeRes()
		{
			return new WireWriter(MsgIds.DeadTideSetRefugeRes).U8(0);
		}

		/// <summary>
		/// GS2C_OIL_WELL_INFO, read by CMsgOilWellInfo: u16 count (1), u8 status, u8 mode, u8 layer,
		/// u8 tip, i32 depth, i32 dest depth, i32 current oil, i32 last storage, i32 fresh time,
		/// i32 exploit minutes, i64 start, i32 max total oil, f32 x, f32 y, u16 n, n × u16 oil of
		/// each layer dug (the first at 100 m).
		/// </summary>
		public static WireWriter OilWellInfo(AccountState s)
		{
			OilWellState well = s.OilWell;
			int dug = well.CurrentDepth / 100;
			int total = 0;
			foreach (int oil in well.Layers) total += oil;
			WireWriter w = new WireWriter(MsgIds.OilWellInfo).U16(1)
				.U8(well.Status).U8(0).U8(0).U8(well.Tip)
				.I32(well.CurrentDepth).I32(well.DestDepth).I32(0).I32(0).I32(0)
				.I32(well.ExploitMinutes).I64(well.StartTime).I32(total)
				.F32(well.X).F32(well.Y)
				.U16((ushort)dug);
			for (int i = 0; i < dug; i++) w.U16((ushort)LayerOil(well, i));
			return w;
		}

		/// <summary>The oil of the well's layer (0 the first 100 m).</summary>
		public static int LayerOil(OilWellState well, int layer)
		{
			return layer < well.Layers.Count ? well.Layers[layer] : 0;
		}

		/// <summary>GS2C_DIG_OIL_WELL_RES, read by CMsgDigOilWellRes: i32 result, i32 depth dug, i32 food, i64 start, i32 exploit minutes.</summary>
		public static WireWriter DigOilWellRes(int result, int depth, AccountState s)
		{
			return new WireWriter(MsgIds.DigOilWellRes).I32(result).I32(depth).I32(s.Food).I64(s.OilWell.StartTime).I32(s.OilWell.ExploitMinutes);
		}

		/// <summary>GS2C_OIL_WELL_COMPLETE_RES, read by CMsgCompleteOilWellRes: i32 result, i32 oil now, u16 n, n × (i32 depth, u16 oil) of the layers this dig reached.</summary>
		public static WireWriter CompleteOilWellRes(int result, int oil, IList<KeyValuePair<int, int>> layers)
		{
			WireWriter w = new WireWriter(MsgIds.CompleteOilWellRes).I32(result).I32(oil).U16((ushort)layers.Count);
			foreach (KeyValuePair<int, int> layer in layers) w.I32(layer.Key).U16((ushort)layer.Value);
			return w;
		}

		/// <summary>GS2C_ACTIVE_MAP_PIECE_RES, read by CMsgActiveMapPieceRes: u16 location, u16 pieces drawn.</summary>
		public static WireWriter ActiveMapPieceRes(int location, int pieces)
		{
			return new WireWriter(MsgIds.ActiveMapPieceRes).U16((ushort)location).U16((ushort)pieces);
		}
	}
}
