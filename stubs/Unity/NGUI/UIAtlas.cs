// Stand-in for NGUI's UIAtlas, UISpriteData and UIFont: an atlas is a texture and the rectangles of
// its sprites; a bitmap font is only referred to. A prefab layout can describe an atlas with the
// stand-in's own fields spriteTable ("name x y w h" entries separated by ';') and textureSize.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class UISpriteData
{
	public string name = "Sprite";
	public int x;
	public int y;
	public int width;
	public int height;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();
	[SerializeField] private Texture mTexture;
	[SerializeField] private string spriteTable;
	[SerializeField] private Vector2 textureSize;
	[NonSerialized] private string parsedTable;

	/// <summary>The atlas texture; a blank one of textureSize when none was given.</summary>
	public Texture texture
	{
		get
		{
			if (mTexture == null && textureSize.x > 0f && textureSize.y > 0f)
			{
				mTexture = new Texture2D((int)textureSize.x, (int)textureSize.y);
				mTexture.name = name;
			}
			return mTexture;
		}
		set { mTexture = value; }
	}

	/// <summary>The sprite of that name, or null.</summary>
	public UISpriteData GetSprite(string spriteName)
	{
		if (string.IsNullOrEmpty(spriteName)) return null;
		ParseTable();
		foreach (UISpriteData s in spriteList)
		{
			if (s != null && s.name == spriteName) return s;
		}
		return null;
	}

	public List<string> GetListOfSprites()
	{
		ParseTable();
		List<string> names = new List<string>();
		foreach (UISpriteData s in spriteList)
		{
			if (s != null) names.Add(s.name);
		}
		return names;
	}

	private void ParseTable()
	{
		if (string.IsNullOrEmpty(spriteTable) || spriteTable == parsedTable) return;
		parsedTable = spriteTable;
		foreach (string entry in spriteTable.Split(';'))
		{
			string[] p = entry.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (p.Length < 5) continue;
			UISpriteData s = new UISpriteData();
			s.name = p[0];
			s.x = int.Parse(p[1], CultureInfo.InvariantCulture);
			s.y = int.Parse(p[2], CultureInfo.InvariantCulture);
			s.width = int.Parse(p[3], CultureInfo.InvariantCulture);
			s.height = int.Parse(p[4], CultureInfo.InvariantCulture);
			spriteList.RemoveAll(old => old != null && old.name == s.name);
			spriteList.Add(s);
		}
	}
}

public class UIFont : MonoBehaviour
{
}
