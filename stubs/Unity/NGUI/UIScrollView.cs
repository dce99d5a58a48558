// Stand-in for NGUI's UIScrollView: a scrolled panel whose content moves by moving its transform
// (nothing is clipped). ResetPosition puts it back where it started and its scroll bars at 0.
using System;
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
	}

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public float momentumAmount = 35f;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;

	[NonSerialized] public OnDragNotification onDragStarted;
	[NonSerialized] public OnDragNotification onDragFinished;

	[NonSerialized] private bool hasStart;
	[NonSerialized] private Vector3 startPosition;

	/// <summary>The position the view had when it woke: the content's unscrolled place.</summary>
	internal Vector3 StartPosition
	{
		get
		{
			if (!hasStart)
			{
				hasStart = true;
				startPosition = transform.localPosition;
			}
			return startPosition;
		}
	}

	private void Awake()
	{
		Vector3 unused = StartPosition;
	}

	/// <summary>Moves the content by relative (in the view's parent space).</summary>
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
	}

	/// <summary>Stops any spring and puts the content back at its start, the scroll bars at 0.</summary>
	public void ResetPosition()
	{
		SpringPanel spring = GetComponent<SpringPanel>();
		if (spring != null) spring.enabled = false;
		transform.localPosition = StartPosition;
		if (horizontalScrollBar != null) horizontalScrollBar.value = 0f;
		if (verticalScrollBar != null) verticalScrollBar.value = 0f;
	}
}

/// <summary>Stand-in for NGUI's SpringPanel: moves its object's localPosition to target each frame, then turns itself off.</summary>
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	/// <summary>Where the object goes; at rest it is where the object is.</summary>
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	[NonSerialized] public OnFinished onFinished;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	private void Awake()
	{
		// A spring that nobody aimed yet rests where the object is.
		if (target == Vector3.zero) target = transform.localPosition;
	}

	private void Update()
	{
		float delta = RealTime.deltaTime;
		Vector3 before = transform.localPosition;
		float k = 1f - (float)Math.Exp(-strength * delta);
		Vector3 after = before + (target - before) * k;
		if ((target - after).sqrMagnitude < 0.01f)
		{
			transform.localPosition = target;
			enabled = false;
			if (onFinished != null) onFinished();
			return;
		}
		transform.localPosition = after;
	}
}

/// <summary>Stand-in for NGUI's UICenterOnChild: springs the scroll view above it so that a child of this object is in the view's middle.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;

	[NonSerialized] public SpringPanel.OnFinished onFinished;

	[NonSerialized] private GameObject centered;

	public GameObject centeredObject { get { return centered; } }

	/// <summary>The project's addition: centers on the child at that sibling index.</summary>
	public void CenterOn(int index)
	{
		if (index < 0 || index >= transform.childCount) return;
		CenterOn(transform.GetChild(index));
	}

	public void CenterOn(Transform target)
	{
		if (target == null || transform.parent == null) return;
		UIScrollView view = transform.parent.GetComponentInParent<UIScrollView>();
		if (view == null) return;
		Transform vt = view.transform;
		// The child's place in the view, moved to the view's unscrolled origin.
		Vector3 inView = vt.InverseTransformPoint(target.position);
		inView = Vector3.Scale(inView, vt.localScale);
		Vector3 pos = vt.localPosition;
		Vector3 start = view.StartPosition;
		if (view.movement != UIScrollView.Movement.Vertical) pos.x = start.x - inView.x;
		if (view.movement != UIScrollView.Movement.Horizontal) pos.y = start.y - inView.y;
		centered = target.gameObject;
		SpringPanel.Begin(view.gameObject, pos, springStrength).onFinished = onFinished;
	}
}
