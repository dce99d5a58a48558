// Stand-in for the game server's battle data: the client's own config tables (Config/*.xml, copied
// beside the server from src/Resources/Config), read for the stages' monster waves, their drops
// and the items' kinds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;

namespace GameServer
{
	/// <summary>One monster of a wave as GS2C_BATTLE_MONSTER_INFO sends it, with the drops it carries.</summary>
	public sealed class WaveMonster
	{
		public ushort Time;
		public int MonsterId;
		public float X;
		public byte Line;
		public List<ItemStack> Drops = new List<ItemStack>();
	}

	public sealed class Wave
	{
		public ushort Group;
		public ushort PreTime;
		public List<WaveMonster> Monsters = new List<WaveMonster>();
	}

	/// <summary>
	/// NormalStageConfig: SpawnInitial "(x:line)_(monster:weight_...)|..." is the first wave;
	/// SpawnBattle "seconds_(group:weight_...)|..." the waves after it, each one MonsterGroupConfig
	/// row picked by weight, whose Spawn "seconds_(monster:weight_...)_line|..." lists its monsters;
	/// DropList "item,count,weight;..._rate_draws|..." (rate out of 10000) what each monster drops.
	/// ItemConfig: FuncType 15, 13, 14 are money, food and bullets worth Function each; StoreLimit caps.
	/// </summary>
	public sealed class BattleTables
	{
		public const int Money = 15, Food = 13, Bullets = 14;

		private readonly Dictionary<int, XElement> stages = new Dictionary<int, XElement>();
		private readonly Dictionary<int, XElement> groups = new Dictionary<int, XElement>();
		private readonly Dictionary<int, XElement> items = new Dictionary<int, XElement>();
		private readonly Random random = new Random();

		public BattleTables()
		{
			Read("NormalStageConfig", "Id", stages);
			Read("MonsterGroupConfig", "Id", groups);
			Read("ItemConfig", "Id", items);
		}

		private static void Read(string table, string key, Dictionary<int, XElement> rows)
		{
			XElement root = ConfigTables.Load(table);
			if (root == null) return;
			foreach (XElement row in root.Elements())
			{
				rows[int.Parse((string)row.Attribute(key), CultureInfo.InvariantCulture)] = row;
			}
		}

		public bool HasStage(int id) { return stages.ContainsKey(id); }

		/// <summary>The waves of a stage, monsters numbered by their order in the wave.</summary>
		public List<Wave> BuildWaves(int stageId)
		{
			XElement stage = stages[stageId];
			List<Wave> waves = new List<Wave>();
			string dropList = (string)stage.Attribute("DropList");
			Wave first = new Wave();
			foreach (string entry in Split((string)stage.Attribute("SpawnInitial"), '|'))
			{
				string[] place = Inside(entry, 0).Split(':');
				WaveMonster m = new WaveMonster();
				m.X = float.Parse(place[0], CultureInfo.InvariantCulture);
				m.Line = byte.Parse(place[1], CultureInfo.InvariantCulture);
				m.MonsterId = Pick(Inside(entry, entry.IndexOf(')') + 1));
				m.Drops = RollDrops(dropList);
				first.Monsters.Add(m);
			}
			if (first.Monsters.Count > 0) waves.Add(first);
			foreach (string entry in Split((string)stage.Attribute("SpawnBattle"), '|'))
			{
				Wave wave = new Wave();
				wave.Group = (ushort)Pick(Inside(entry, 0));
				wave.PreTime = Millis(entry.Substring(0, entry.IndexOf('_')));
				foreach (string spawn in Split((string)groups[wave.Group].Attribute("Spawn"), '|'))
				{
					WaveMonster m = new WaveMonster();
					m.Time = Millis(spawn.Substring(0, spawn.IndexOf('_')));
					m.MonsterId = Pick(Inside(spawn, 0));
					m.Line = byte.Parse(spawn.Substring(spawn.LastIndexOf('_') + 1), CultureInfo.InvariantCulture);
					m.Drops = RollDrops(dropList);
					wave.Monsters.Add(m);
				}
				waves.Add(wave);
			}
			return waves;
		}

		/// <summary>The item's kind (FuncType), what one is worth (Function) and its cap (StoreLimit); kind -1 for an unknown item.</summary>
		public void Item(int id, out int kind, out int worth, out int limit)
		{
			XElement row;
			kind = -1;
			worth = 0;
			limit = 0;
			if (!items.TryGetValue(id, out row)) return;
			kind = int.Parse((string)row.Attribute("FuncType"), CultureInfo.InvariantCulture);
			int.TryParse((string)row.Attribute("Function"), NumberStyles.Integer, CultureInfo.InvariantCulture, out worth);
			limit = int.Parse((string)row.Attribute("StoreLimit"), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A drop list as the client's RandomHelper.GetDropList reads it: groups "id,count,weight;..._rate_picks"
		/// split by '|'; a group drops with rate/10000, picking by weight (an id of 0 is nothing).
		/// </summary>
		public List<ItemStack> RollDrops(string dropList)
		{
			Dictionary<int, int> drops = new Dictionary<int, int>();
			foreach (string group in Split(dropList, '|'))
			{
				string[] parts = group.Split('_');
				string[] choices = parts[0].Split(';');
				if (random.Next(10000) >= int.Parse(parts[1], CultureInfo.InvariantCulture)) continue;
				for (int draw = int.Parse(parts[2], CultureInfo.InvariantCulture); draw > 0; draw--)
				{
					int total = 0;
					foreach (string c in choices) total += int.Parse(c.Split(',')[2], CultureInfo.InvariantCulture);
					int roll = random.Next(total);
					foreach (string c in choices)
					{
						string[] f = c.Split(',');
						roll -= int.Parse(f[2], CultureInfo.InvariantCulture);
						if (roll >= 0) continue;
						int id = int.Parse(f[0], CultureInfo.InvariantCulture);
						if (id <= 0) break;
						int count;
						drops.TryGetValue(id, out count);
						drops[id] = count + int.Parse(f[1], CultureInfo.InvariantCulture);
						break;
					}
				}
			}
			List<ItemStack> list = new List<ItemStack>();
			foreach (KeyValuePair<int, int> d in drops) list.Add(new ItemStack { Id = d.Key, Count = d.Value });
			return list;
		}

		/// <summary>"id:weight_id:weight" → one id, by weight.</summary>
		private int Pick(string choices)
		{
			List<int[]> options = new List<int[]>();
			int total = 0;
			foreach (string c in choices.Split('_'))
			{
				string[] f = c.Split(':');
				int[] o = { int.Parse(f[0], CultureInfo.InvariantCulture), int.Parse(f[1], CultureInfo.InvariantCulture) };
				options.Add(o);
				total += o[1];
			}
			int roll = random.Next(Math.Max(total, 1));
			foreach (int[] o in options)
			{
				roll -= o[1];
				if (roll < 0) return o[0];
			}
			return options[0][0];
		}

		/// <summary>The text inside the first parentheses at or after from.</summary>
		private static string Inside(string text, int from)
		{
			int open = text.IndexOf('(', from);
			return text.Substring(open + 1, text.IndexOf(')', open) - open - 1);
		}

		private static ushort Millis(string seconds)
		{
			return (ushort)Math.Round(float.Parse(seconds, CultureInfo.InvariantCulture) * 1000f);
		}

		private static string[] Split(string text, char by)
		{
			return string.IsNullOrEmpty(text) ? new string[0] : text.Split(by);
		}
	}
}
