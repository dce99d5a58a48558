// Stand-in for NGUI's UITexture: a widget showing a whole texture (state only, nothing is drawn).
using UnityEngine;

public class UITexture : UIBasicSprite
{
	[SerializeField] protected Texture mTexture;
	[SerializeField] protected Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

	public Rect uvRect { get { return mRect; } set { mRect = value; } }

	/// <summary>Takes the texture's size, when it has one.</summary>
	public override void MakePixelPerfect()
	{
		if (mTexture == null || mTexture.width <= 0 || mTexture.height <= 0) return;
		width = Mathf.RoundToInt(mTexture.width * mRect.width);
		height = Mathf.RoundToInt(mTexture.height * mRect.height);
	}
}
