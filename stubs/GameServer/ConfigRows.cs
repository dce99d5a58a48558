// Stand-in for the game server's copy of the config tables it shares with the client: the client's own XML files (src/Resources/Config), copied beside the server, read as rows of attributes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace GameServer
{
	/// <summary>
	/// A table is Config/&lt;Table&gt;.xml beside the server: root Items, one element a row, its
	/// attributes the fields. Each table is read once; a missing file reads as no rows.
	/// </summary>
	public static class ConfigRows
	{
		private static readonly ConcurrentDictionary<string, List<Dictionary<string, string>>> tables = new ConcurrentDictionary<string, List<Dictionary<string, string>>>();

		public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Config"); } }

		/// <summary>The rows of a table, in file order.</summary>
		public static List<Dictionary<string, string>> Rows(string table)
		{
			return tables.GetOrAdd(table, Read);
		}

		/// <summary>The row whose key attribute has this value (the last one, as the client's tables keep), or null.</summary>
		public static Dictionary<string, string> Row(string table, string key, int value)
		{
			Dictionary<string, string> found = null;
			string text = value.ToString(CultureInfo.InvariantCulture);
			foreach (Dictionary<string, string> row in Rows(table))
			{
				string v;
				if (row.TryGetValue(key, out v) && v == text) found = row;
			}
			return found;
		}

		public static int Int(Dictionary<string, string> row, string field)
		{
			string v;
			int n;
			return row != null && row.TryGetValue(field, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : 0;
		}

		public static string Text(Dictionary<string, string> row, string field)
		{
			string v;
			return row != null && row.TryGetValue(field, out v) ? v : "";
		}

		/// <summary>ConfigConfig's parameter as the client's GetFuncPara reads it: 0 when absent or not a number.</summary>
		public static float FuncPara(int id)
		{
			float value;
			float.TryParse(Text(Row("ConfigConfig", "Id", id), "ParamValue"), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
			return value;
		}

		private static List<Dictionary<string, string>> Read(string table)
		{
			List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
			string file = Path.Combine(Folder, table + ".xml");
			if (!File.Exists(file))
			{
				Console.Error.WriteLine("game: config table " + file + " is missing, read as empty");
				return rows;
			}
			foreach (XElement e in XDocument.Load(file).Root.Elements())
			{
				Dictionary<string, string> row = new Dictionary<string, string>();
				foreach (XAttribute a in e.Attributes()) row[a.Name.LocalName] = a.Value;
				rows.Add(row);
			}
			return rows;
		}
	}
}
