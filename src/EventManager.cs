/*
 * Routes named events to handlers through one static map from name to a list of subscribers:
 * Subscribe returns a handle the caller fills with a Handler, Notify hands its arguments to every
 * handle under that name, and Unsubscribe detaches the handle.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Publish/subscribe by event name (the EventNames constants).
/// </summary>
public static class EventManager
{
	private class Subscriber : ISubscriber
	{
		private readonly string eventName;

		public Subscriber(string eventName)
		{
			this.eventName = eventName;
		}

		public Action<object[]> Handler { get; set; }

		/// <summary>
		/// Removes only this handle; a second call does nothing, and an emptied list stays in the
		/// map.
		/// </summary>
		public void Unsubscribe()
		{
			List<Subscriber> list;
			if (subscribers.TryGetValue(eventName, out list))
			{
				list.Remove(this);
			}
		}
	}

	private static readonly Dictionary<string, List<Subscriber>> subscribers = new Dictionary<string, List<Subscriber>>();

	public static ISubscriber Subscribe(string eventName)
	{
		List<Subscriber> list;
		if (!subscribers.TryGetValue(eventName, out list))
		{
			list = new List<Subscriber>();
			subscribers[eventName] = list;
		}
		Subscriber subscriber = new Subscriber(eventName);
		list.Add(subscriber);
		return subscriber;
	}

	public static void Notify(string eventName, params object[] args)
	{
		List<Subscriber> list;
		if (!subscribers.TryGetValue(eventName, out list))
		{
			return;
		}
		foreach (Subscriber subscriber in list.ToArray())
		{
			// Dispatch runs over a copy of the list, so handlers may subscribe or unsubscribe
			// meanwhile; Contains skips a handle that an earlier handler removed during this call,
			// and handles still without a Handler are skipped.
			if (subscriber.Handler != null && list.Contains(subscriber))
			{
				subscriber.Handler(args);
			}
		}
	}
}
