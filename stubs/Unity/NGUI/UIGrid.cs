// Stand-in for NGUI's UIGrid and UITable: they lay their children out in order (sibling order, or by
// name when sorted), skipping inactive ones unless hideInactive is off. A grid uses fixed cells
// (cellWidth x cellHeight, maxPerLine a line); a table uses rows of 'columns' cells sized by the
// children's widgets. Reposition lays out at once; repositionNow on the next Update or LateUpdate.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public enum Sorting
	{
		None,
		Alphabetic,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	/// <summary>Cells a line (0: one line).</summary>
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>NGUI moves the children there smoothly; here they are placed at once.</summary>
	public bool animateSmoothly;
	public bool hideInactive = true;

	[NonSerialized] private bool reposition;

	public bool repositionNow { set { if (value) reposition = true; } }

	/// <summary>A new list of the children that are laid out, in layout order.</summary>
	public List<Transform> GetChildList() { return UITable.ChildList(transform, hideInactive, sorting == Sorting.Alphabetic); }

	/// <summary>Puts trans below the grid and lays the grid out again.</summary>
	public void AddChild(Transform trans)
	{
		if (trans == null) return;
		if (trans.parent != transform) trans.parent = transform;
		Reposition();
	}

	public void Reposition()
	{
		reposition = false;
		List<Transform> list = GetChildList();
		int count = list.Count;
		if (count == 0) return;
		int perLine = maxPerLine > 0 ? maxPerLine : count;
		int lines = (count + perLine - 1) / perLine;
		int cols = arrangement == Arrangement.Horizontal ? Math.Min(perLine, count) : lines;
		int rows = arrangement == Arrangement.Horizontal ? lines : Math.Min(perLine, count);
		Vector2 po = UIWidget.PivotOffset(pivot);
		float offX = po.x * (cols - 1) * cellWidth;
		float offY = -(1f - po.y) * (rows - 1) * cellHeight;
		for (int i = 0; i < count; i++)
		{
			int col = arrangement == Arrangement.Horizontal ? i % perLine : i / perLine;
			int row = arrangement == Arrangement.Horizontal ? i / perLine : i % perLine;
			Transform t = list[i];
			t.localPosition = new Vector3(col * cellWidth - offX, -row * cellHeight - offY, t.localPosition.z);
		}
	}

	private void Start() { Reposition(); }

	private void Update()
	{
		if (reposition) Reposition();
	}

	private void LateUpdate()
	{
		if (reposition) Reposition();
	}
}

public class UITable : MonoBehaviour
{
	public enum Direction
	{
		Down,
		Up,
	}

	/// <summary>Cells a row (0: all in one row).</summary>
	public int columns;
	public Direction direction = Direction.Down;
	public UIGrid.Sorting sorting = UIGrid.Sorting.None;
	public bool hideInactive = true;
	public Vector2 padding = Vector2.zero;

	[NonSerialized] private bool reposition;

	public bool repositionNow { set { if (value) reposition = true; } }

	public List<Transform> GetChildList() { return ChildList(transform, hideInactive, sorting == UIGrid.Sorting.Alphabetic); }

	internal static List<Transform> ChildList(Transform parent, bool hideInactive, bool byName)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform t = parent.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		if (byName) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return list;
	}

	/// <summary>The size of a cell: the largest widget on the child or below it.</summary>
	private static Vector2 CellSize(Transform t)
	{
		Vector2 size = Vector2.zero;
		foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>(true))
		{
			size.x = Mathf.Max(size.x, w.width);
			size.y = Mathf.Max(size.y, w.height);
		}
		return size;
	}

	public void Reposition()
	{
		reposition = false;
		List<Transform> list = GetChildList();
		int count = list.Count;
		if (count == 0) return;
		int perRow = columns > 0 ? columns : count;
		int rows = (count + perRow - 1) / perRow;
		float[] colWidth = new float[perRow];
		float[] rowHeight = new float[rows];
		Vector2[] sizes = new Vector2[count];
		for (int i = 0; i < count; i++)
		{
			sizes[i] = CellSize(list[i]);
			colWidth[i % perRow] = Mathf.Max(colWidth[i % perRow], sizes[i].x);
			rowHeight[i / perRow] = Mathf.Max(rowHeight[i / perRow], sizes[i].y);
		}
		for (int i = 0; i < count; i++)
		{
			int col = i % perRow, row = i / perRow;
			float x = padding.x;
			for (int c = 0; c < col; c++) x += colWidth[c] + padding.x * 2f;
			float y = padding.y;
			for (int r = 0; r < row; r++) y += rowHeight[r] + padding.y * 2f;
			Transform t = list[i];
			t.localPosition = new Vector3(x, direction == Direction.Down ? -y : y, t.localPosition.z);
		}
	}

	private void Start() { Reposition(); }

	private void Update()
	{
		if (reposition) Reposition();
	}

	private void LateUpdate()
	{
		if (reposition) Reposition();
	}
}
