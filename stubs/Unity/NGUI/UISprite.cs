// Stand-in for NGUI's UIBasicSprite and UISprite: a sprite of an atlas, by name, with a fill amount
// (state only, nothing is drawn).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	[SerializeField] protected float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UISprite : UIBasicSprite
{
	[SerializeField] protected UIAtlas mAtlas;
	[SerializeField] protected string mSpriteName = "";

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }

	/// <summary>The atlas entry of the sprite, or null.</summary>
	public UISpriteData GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }

	/// <summary>Takes the size of the sprite in its atlas, when the atlas has it.</summary>
	public override void MakePixelPerfect()
	{
		UISpriteData data = GetAtlasSprite();
		if (data == null) return;
		width = data.width;
		height = data.height;
	}
}
