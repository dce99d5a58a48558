// Stand-in for the game server's copy of the config tables: the client's own src/Resources/Config files (tables and event files), copied beside the server (Config/), read as rows of attributes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace GameServer
{
	/// <summary>Each table is read once, on first use. Thread-safe.</summary>
	public static class ConfigTables
	{
		private static readonly Dictionary<string, List<Dictionary<string, string>>> tables = new Dictionary<string, List<Dictionary<string, string>>>();
		private static readonly ConcurrentDictionary<string, XElement> files = new ConcurrentDictionary<string, XElement>();

		public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Config"); } }

		/// <summary>The root element of Config/&lt;name&gt;.xml ("Event/1"...), null when there is no such file.</summary>
		public static XElement Load(string name)
		{
			return files.GetOrAdd(name, n =>
			{
				string file = Path.Combine(Folder, n + ".xml");
				return File.Exists(file) ? XElement.Load(file) : null;
			});
		}

		/// <summary>The rows of Config/&lt;table&gt;.xml, each its attributes by name.</summary>
		public static List<Dictionary<string, string>> Rows(string table)
		{
			lock (tables)
			{
				List<Dictionary<string, string>> rows;
				if (tables.TryGetValue(table, out rows)) return rows;
				rows = new List<Dictionary<string, string>>();
				string file = Path.Combine(Folder, table + ".xml");
				if (!File.Exists(file)) Console.Error.WriteLine("game: config table " + file + " is missing, read as empty");
				else
				{
					foreach (XElement item in XDocument.Load(file).Root.Elements())
					{
						Dictionary<string, string> row = new Dictionary<string, string>();
						foreach (XAttribute a in item.Attributes()) row[a.Name.LocalName] = a.Value;
						rows.Add(row);
					}
				}
				tables[table] = rows;
				return rows;
			}
		}

		/// <summary>The first row whose attributes have these values (name, value, name, value...), or null.</summary>
		public static Dictionary<string, string> Row(string table, params object[] match)
		{
			foreach (Dictionary<string, string> row in Rows(table))
			{
				bool all = true;
				for (int i = 0; i + 1 < match.Length && all; i += 2)
				{
					string value;
					all = row.TryGetValue((string)match[i], out value) && value == Convert.ToString(match[i + 1], CultureInfo.InvariantCulture);
				}
				if (all) return row;
			}
			return null;
		}

		/// <summary>An integer field; 0 when the row or the field is missing or not a number.</summary>
		public static int Int(Dictionary<string, string> row, string field)
		{
			string v;
			int n;
			return row != null && row.TryGetValue(field, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : 0;
		}

		/// <summary>A text field; "" when the row or the field is missing.</summary>
		public static string Text(Dictionary<string, string> row, string field)
		{
			string v;
			return row != null && row.TryGetValue(field, out v) ? v : "";
		}

		public static float Number(Dictionary<string, string> row, string field)
		{
			return float.Parse(row[field], CultureInfo.InvariantCulture);
		}

		/// <summary>As the client's GetFuncParaInt: the parameter cut to a whole number.</summary>
		public static int FuncParaInt(int id)
		{
			return (int)Param(id);
		}

		/// <summary>MapAreaConfig's Location of a map area, 0 when unknown.</summary>
		public static int Location(int areaId)
		{
			return Int(Row("MapAreaConfig", "Id", areaId), "Location");
		}

		/// <summary>"id,count;id,count" (the drops of an event node) as stacks.</summary>
		public static List<ItemStack> Stacks(string text)
		{
			List<ItemStack> stacks = new List<ItemStack>();
			foreach (string part in (text ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] pair = part.Split(',');
				int id, count;
				if (pair.Length == 2 && int.TryParse(pair[0].Trim(), out id) && int.TryParse(pair[1].Trim(), out count)) stacks.Add(new ItemStack { Id = id, Count = count });
			}
			return stacks;
		}

		/// <summary>A word of a table's text field (Language.xml), or "" when there is none.</summary>
		public static string Word(string table, string field, int id)
		{
			return Text(Row("Language", "Table", table, "Field", field, "ID", id), "Text");
		}

		/// <summary>
		/// A drop string (items "id,num,weight" joined by ';', then "_rate_count", groups joined by
		/// '|') read as certain drops: each group's single entry, num × count of it. The client
		/// draws such a string by chance, so rows the server reads hold one entry a group at rate
		/// 10000, which both read alike.
		/// </summary>
		public static List<ItemStack> CertainDrops(string drops)
		{
			List<ItemStack> items = new List<ItemStack>();
			foreach (string group in (drops ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] parts = group.Split('_');
				string[] entry = parts[0].Split(',');
				items.Add(new ItemStack { Id = int.Parse(entry[0]), Count = int.Parse(entry[1]) * int.Parse(parts[2]) });
			}
			return items;
		}
		/// <summary>ConfigConfig's function parameter; a missing one is 0.01, as the client's ConfigConfig reads it.</summary>
		public static float Param(int id)
		{
			Dictionary<string, string> row = Row("ConfigConfig", "Id", id);
			return row == null ? 0.01f : Number(row, "ParamValue");
		}
	}
}
