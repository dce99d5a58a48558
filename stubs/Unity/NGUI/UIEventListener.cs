// Stand-in for NGUI's UIEventListener: delegates that fire from the messages a touch sends to its
// object (see UICamera.Notify). Delegates are not serialised, so a copy of the object has none.
using System;
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);
	public delegate void ObjectDelegate(GameObject go, GameObject obj);

	[NonSerialized] public VoidDelegate onClick;
	[NonSerialized] public BoolDelegate onPress;
	[NonSerialized] public BoolDelegate onSelect;
	[NonSerialized] public VoidDelegate onDragStart;
	[NonSerialized] public VectorDelegate onDrag;
	[NonSerialized] public VoidDelegate onDragEnd;
	[NonSerialized] public ObjectDelegate onDrop;

	private void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}

	private void OnPress(bool isPressed)
	{
		if (onPress != null) onPress(gameObject, isPressed);
	}

	private void OnSelect(bool selected)
	{
		if (onSelect != null) onSelect(gameObject, selected);
	}

	private void OnDragStart()
	{
		if (onDragStart != null) onDragStart(gameObject);
	}

	private void OnDrag(Vector2 delta)
	{
		if (onDrag != null) onDrag(gameObject, delta);
	}

	private void OnDragEnd()
	{
		if (onDragEnd != null) onDragEnd(gameObject);
	}

	private void OnDrop(GameObject go)
	{
		if (onDrop != null) onDrop(gameObject, go);
	}

	/// <summary>The listener of go, added if it has none.</summary>
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
