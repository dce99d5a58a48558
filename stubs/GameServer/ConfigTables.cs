// Stand-in for the game server's copy of the config tables: the client's own src/Resources/Config files, copied beside the server, read as they are.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace GameServer
{
	/// <summary>
	/// The tables the client reads (Config/&lt;Table&gt;.xml, Config/Event/&lt;id&gt;.xml), so that the
	/// amounts the server applies are the ones the client shows. Files are read once.
	/// </summary>
	public static class ConfigTables
	{
		private static readonly ConcurrentDictionary<string, XElement> files = new ConcurrentDictionary<string, XElement>();

		public static string Folder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Config");

		/// <summary>The root element of Config/&lt;name&gt;.xml ("ItemConfig", "Event/1"...), null when there is no such file.</summary>
		public static XElement Load(string name)
		{
			return files.GetOrAdd(name, n =>
			{
				string file = Path.Combine(Folder, n + ".xml");
				return File.Exists(file) ? XElement.Load(file) : null;
			});
		}

		/// <summary>The row of a table whose attribute key has this value, or null.</summary>
		public static XElement Row(string table, string key, int value)
		{
			XElement root = Load(table);
			if (root == null) return null;
			string text = value.ToString(CultureInfo.InvariantCulture);
			return root.Elements().FirstOrDefault(e => (string)e.Attribute(key) == text);
		}

		/// <summary>ConfigConfig's ParamValue of a function parameter (the client's GetFuncPara); 0 when missing.</summary>
		public static float FuncPara(int id)
		{
			XElement row = Row("ConfigConfig", "Id", id);
			float value;
			if (row == null || !float.TryParse((string)row.Attribute("ParamValue"), NumberStyles.Float, CultureInfo.InvariantCulture, out value)) return 0f;
			return value;
		}

		/// <summary>As the client's GetFuncParaInt: the parameter cut to a whole number.</summary>
		public static int FuncParaInt(int id)
		{
			return (int)FuncPara(id);
		}

		/// <summary>MapAreaConfig's Location of a map area, 0 when unknown.</summary>
		public static int Location(int areaId)
		{
			XElement row = Row("MapAreaConfig", "Id", areaId);
			int location;
			return row != null && int.TryParse((string)row.Attribute("Location"), out location) ? location : 0;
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
	}
}
