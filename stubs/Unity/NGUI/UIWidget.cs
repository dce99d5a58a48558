// Stand-in for NGUI's UIWidget: colour, alpha, depth, size and pivot kept as state (nothing is drawn).
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth;

	public Color color { get { return mColor; } set { mColor = value; } }

	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public virtual int width { get { return mWidth; } set { mWidth = value < 0 ? 0 : value; } }

	public virtual int height { get { return mHeight; } set { mHeight = value < 0 ? 0 : value; } }

	public Vector2 localSize { get { return new Vector2(width, height); } }

	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	/// <summary>Where the pivot lies across a rectangle: x 0 left .. 1 right, y 0 bottom .. 1 top.</summary>
	internal static Vector2 PivotOffset(Pivot p)
	{
		float x = (p == Pivot.TopLeft || p == Pivot.Left || p == Pivot.BottomLeft) ? 0f
			: (p == Pivot.TopRight || p == Pivot.Right || p == Pivot.BottomRight) ? 1f : 0.5f;
		float y = (p == Pivot.TopLeft || p == Pivot.Top || p == Pivot.TopRight) ? 1f
			: (p == Pivot.BottomLeft || p == Pivot.Bottom || p == Pivot.BottomRight) ? 0f : 0.5f;
		return new Vector2(x, y);
	}

	/// <summary>Sizes a BoxCollider on the object to the widget's rectangle.</summary>
	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null) return;
		Vector2 po = PivotOffset(mPivot);
		box.center = new Vector3((0.5f - po.x) * width, (0.5f - po.y) * height, 0f);
		box.size = new Vector3(width, height, 0f);
	}

	/// <summary>Sets the size to the content's own pixel size (nothing to do for a plain widget).</summary>
	public virtual void MakePixelPerfect() { }
}
