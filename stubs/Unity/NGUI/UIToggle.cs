// Stand-in for NGUI's UIToggle: a checkbox or, with a group number, one of a set of radio buttons.
// A tap (OnClick) flips it; a change runs onChange with UIToggle.current set.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	private static readonly List<UIToggle> all = new List<UIToggle>();

	public static UIToggle current;

	/// <summary>Toggles with the same non-zero group are radio buttons: turning one on turns the others off.</summary>
	public int group;

	/// <summary>Whether a tap may turn off the only toggle of a group that is on.</summary>
	public bool optionCanBeNone;

	/// <summary>The state (set by a prefab layout as the starting value).</summary>
	[SerializeField] private bool startsActive;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	public bool value
	{
		get { return startsActive; }
		set { Set(value); }
	}

	private void Set(bool state)
	{
		if (state == startsActive) return;
		startsActive = state;
		if (!gameObject.InScene) return;
		if (state && group != 0)
		{
			foreach (UIToggle other in all.ToArray())
			{
				if (other != this && other != null && other.group == group && other.startsActive) other.Set(false);
			}
		}
		UIToggle previous = current;
		current = this;
		try
		{
			EventDelegate.Execute(onChange);
		}
		finally
		{
			current = previous;
		}
	}

	private void OnClick()
	{
		if (!enabled) return;
		if (startsActive && group != 0 && !optionCanBeNone) return;
		value = !startsActive;
	}

	private void Awake()
	{
		if (!all.Contains(this)) all.Add(this);
	}

	private void OnDestroy() { all.Remove(this); }
}
