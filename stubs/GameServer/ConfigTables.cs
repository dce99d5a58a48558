// Stand-in servers' reading of the game's config tables: the same src/Resources/Config/<Table>.xml rows the client reads, copied beside the server (Config/).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace GameServer
{
	/// <summary>
	/// A table is root Items, one Item a row, attributes only. Tables are read once and kept;
	/// a missing table or attribute reads as empty.
	/// </summary>
	public static class ConfigTables
	{
		private static readonly Dictionary<string, List<Dictionary<string, string>>> tables = new Dictionary<string, List<Dictionary<string, string>>>();

		public static string Folder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Config");

		/// <summary>The rows of a table, in file order.</summary>
		public static List<Dictionary<string, string>> Rows(string table)
		{
			lock (tables)
			{
				List<Dictionary<string, string>> rows;
				if (tables.TryGetValue(table, out rows)) return rows;
				rows = new List<Dictionary<string, string>>();
				string file = Path.Combine(Folder, table + ".xml");
				if (File.Exists(file))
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

		/// <summary>The row whose key attribute has this value, or null.</summary>
		public static Dictionary<string, string> Row(string table, string key, int value)
		{
			string text = value.ToString(CultureInfo.InvariantCulture);
			foreach (Dictionary<string, string> row in Rows(table))
			{
				string v;
				if (row.TryGetValue(key, out v) && v == text) return row;
			}
			return null;
		}

		public static int Int(Dictionary<string, string> row, string attribute)
		{
			string v;
			int n;
			return row != null && row.TryGetValue(attribute, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : 0;
		}

		public static double Number(Dictionary<string, string> row, string attribute)
		{
			string v;
			double n;
			return row != null && row.TryGetValue(attribute, out v) && double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out n) ? n : 0;
		}

		public static string Text(Dictionary<string, string> row, string attribute)
		{
			string v;
			return row != null && row.TryGetValue(attribute, out v) ? v : "";
		}

		/// <summary>A ConfigConfig parameter (the client's GetFuncPara) as a number; 0 when absent.</summary>
		public static double Param(int id)
		{
			return Number(Row("ConfigConfig", "Id", id), "ParamValue");
		}
	}
}
