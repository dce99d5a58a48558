// Stand-in for NGUI's UIPopupList: a drop-down list of strings with a chosen value; a change runs
// onChange with UIPopupList.current set.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public List<string> items = new List<string>();

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected string mSelectedItem;

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			if (!gameObject.InScene) return;
			UIPopupList previous = current;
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
	}

	public void AddItem(string text) { items.Add(text); }

	public void Clear() { items.Clear(); }
}
