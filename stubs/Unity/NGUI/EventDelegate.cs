// Stand-in for NGUI's EventDelegate: a callback kept in the List<EventDelegate> that NGUI components
// run on an event (UIButton.onClick, UIToggle.onChange, UITweener.onFinished...).
using System;
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	private Callback callback;

	public EventDelegate() { }

	public EventDelegate(Callback call) { callback = call; }

	public bool isValid { get { return callback != null; } }

	public void Set(Callback call) { callback = call; }

	/// <summary>Runs the callback; false when there is none.</summary>
	public bool Execute()
	{
		if (callback == null) return false;
		callback();
		return true;
	}

	public override bool Equals(object obj)
	{
		if (ReferenceEquals(this, obj)) return true;
		Callback other = obj as Callback;
		if (other != null) return callback != null && callback.Equals(other);
		EventDelegate ed = obj as EventDelegate;
		if (ed != null) return callback != null && callback.Equals(ed.callback);
		return false;
	}

	public override int GetHashCode() { return callback != null ? callback.GetHashCode() : 0; }

	public override string ToString() { return callback != null ? callback.Method.Name : "[delegate]"; }

	/// <summary>Runs every delegate of the list; one removed by an earlier one in the same run is skipped.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null || list.Count == 0) return;
		foreach (EventDelegate del in list.ToArray())
		{
			if (del == null || !list.Contains(del)) continue;
			del.Execute();
		}
	}

	public static bool IsValid(List<EventDelegate> list)
	{
		if (list == null) return false;
		foreach (EventDelegate del in list)
		{
			if (del != null && del.isValid) return true;
		}
		return false;
	}

	/// <summary>Adds the callback unless the list already holds it; returns the entry.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate del in list)
		{
			if (del != null && del.Equals(callback)) return del;
		}
		EventDelegate added = new EventDelegate(callback);
		list.Add(added);
		return added;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null || ev == null) return;
		foreach (EventDelegate del in list)
		{
			if (del != null && del.Equals(ev)) return;
		}
		list.Add(ev);
	}

	/// <summary>Makes the callback the list's only entry.</summary>
	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear();
		if (del != null) list.Add(del);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] != null && list[i].Equals(callback))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}

	public static bool Remove(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null || ev == null) return false;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] != null && list[i].Equals(ev))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}
