// Stand-in for NGUI's UILabel and NGUIText.Alignment: the text and its look kept as state (nothing
// is drawn), plus the project's own TextID (the word id that SPUI_Panel fills the text from).
using UnityEngine;

public static class NGUIText
{
	public enum Alignment
	{
		Automatic,
		Left,
		Center,
		Right,
		Justified,
	}
}

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
		Outline8,
	}

	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	/// <summary>The project's addition: a word id (Language) that SPUI_Panel puts in the text when above 0.</summary>
	public int TextID;

	[SerializeField] protected string mText = "";
	[SerializeField] protected UIFont mFont;
	[SerializeField] protected int mFontSize = 16;
	[SerializeField] protected NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
	[SerializeField] protected Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] protected Effect mEffectStyle = Effect.None;
	[SerializeField] protected bool mApplyGradient;
	[SerializeField] protected Color mGradientTop = Color.white;
	[SerializeField] protected Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);

	public string text { get { return mText; } set { mText = value ?? ""; } }

	public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }

	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }

	public NGUIText.Alignment alignment { get { return mAlignment; } set { mAlignment = value; } }

	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; } }

	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }

	public bool applyGradient { get { return mApplyGradient; } set { mApplyGradient = value; } }

	public Color gradientTop { get { return mGradientTop; } set { mGradientTop = value; } }

	public Color gradientBottom { get { return mGradientBottom; } set { mGradientBottom = value; } }
}
