// Stand-in servers' reading of the client's own config tables (src/Resources/Config/*.xml, copied beside the server into Config/): the rows an answer takes its amounts from.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace GameServer
{
	/// <summary>
	/// Tables are read when asked (they are small): root Items, one element a row, attributes only,
	/// as the client reads them. A table without its file has no rows.
	/// </summary>
	public static class ClientConfig
	{
		public static string Folder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Config");

		/// <summary>The row whose key attribute is id, or null.</summary>
		public static XElement Row(string table, string key, int id)
		{
			string file = Path.Combine(Folder, table + ".xml");
			if (!File.Exists(file)) return null;
			XElement found = null;
			foreach (XElement row in XDocument.Load(file).Root.Elements())
			{
				if ((string)row.Attribute(key) == id.ToString()) found = row;
			}
			return found;
		}

		/// <summary>A word of a table's text field (Language.xml), or "" when there is none.</summary>
		public static string Word(string table, string field, int id)
		{
			string file = Path.Combine(Folder, "Language.xml");
			if (!File.Exists(file)) return "";
			foreach (XElement row in XDocument.Load(file).Root.Elements())
			{
				if ((string)row.Attribute("Table") == table && (string)row.Attribute("Field") == field && (string)row.Attribute("ID") == id.ToString()) return (string)row.Attribute("Text") ?? "";
			}
			return "";
		}

		/// <summary>ConfigConfig's ParamValue of a parameter id, or "" when there is none.</summary>
		public static string Param(int id)
		{
			XElement row = Row("ConfigConfig", "Id", id);
			return row == null ? "" : (string)row.Attribute("ParamValue") ?? "";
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
	}
}
