using System.Collections.Generic;
using System.Security;
using Mono.Xml;
using UnityEngine;

/// <summary>
/// The game's words, read from the table Config/Language (through ResourceManager, so a downloaded
/// bundle replaces the shipped file). A row is ID and Text, plus Table and Field for the words of a
/// config table's row. A word that is missing reads as an empty string.
/// </summary>
public class Language
{
	private static Language _instance;

	private readonly Dictionary<string, string> words = new Dictionary<string, string>();

	public static Language Instance
	{
		get
		{
			if (_instance == null)
			{
				ReadConfigFile();
			}
			return _instance;
		}
	}

	public static void ReadConfigFile()
	{
		Language language = new Language();
		Object asset = Globals.MResourceManager != null ? Globals.MResourceManager.Load("Config/Language") : Resources.Load("Config/Language");
		TextAsset text = asset as TextAsset;
		if (text == null)
		{
			Debug.LogError("Language: Config/Language not found");
		}
		else
		{
			SecurityParser parser = new SecurityParser();
			parser.LoadXml(text.text);
			SecurityElement root = parser.ToXml();
			if (root.Children != null)
			{
				foreach (SecurityElement row in root.Children)
				{
					language.words[Key(row.Attribute("Table"), row.Attribute("Field"), row.Attribute("ID"))] = row.Attribute("Text") ?? string.Empty;
				}
			}
		}
		_instance = language;
	}

	private static string Key(string table, string field, string id)
	{
		return string.IsNullOrEmpty(table) ? id : table + "." + field + "." + id;
	}

	private string Find(string key)
	{
		string word;
		return words.TryGetValue(key, out word) ? word : string.Empty;
	}

	public string GetWord(int id)
	{
		return Find(id.ToString());
	}

	public string GetWord(uint id)
	{
		return GetWord((int)id);
	}

	public string GetWord(string className, string field, int id)
	{
		return Find(Key(className, field, id.ToString()));
	}
}
