// Stand-in for NGUI's UIButton: a tap (OnClick, see UICamera.Notify) runs its onClick list while
// the button is enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>Enabled, active, and its collider (if any) on.</summary>
	public bool isEnabled
	{
		get
		{
			if (!isActiveAndEnabled) return false;
			Collider c = GetComponent<Collider>();
			return c == null || c.enabled;
		}
		set
		{
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
			else enabled = value;
		}
	}

	private void OnClick()
	{
		if (!isEnabled) return;
		UIButton previous = current;
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = previous;
		}
	}
}
