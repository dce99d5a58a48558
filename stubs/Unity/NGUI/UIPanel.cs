// Stand-in for NGUI's UIPanel: alpha, depth and the size of its clip region as state (nothing is
// drawn or clipped). clipWidth/clipHeight are the stand-in's fields a prefab layout can set; without
// them the panel is as large as the screen.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] protected float mAlpha = 1f;
	[SerializeField] protected int mDepth;
	[SerializeField] protected float clipWidth;
	[SerializeField] protected float clipHeight;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public float width { get { return clipWidth > 0f ? clipWidth : Screen.width; } }

	public float height { get { return clipHeight > 0f ? clipHeight : Screen.height; } }
}
