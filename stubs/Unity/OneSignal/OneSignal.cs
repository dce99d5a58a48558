// Stand-in for the OneSignal Unity SDK (2.x API): there is no push service here. Calls are logged;
// IdsAvailable answers with no ids and PostNotification fails, as on a device without push service.
using System.Collections.Generic;
using UnityEngine;

public class OneSignal
{
	public enum LOG_LEVEL { NONE, FATAL, ERROR, WARN, INFO, DEBUG, VERBOSE }

	public delegate void NotificationOpened(OSNotificationOpenedResult result);

	public delegate void IdsAvailableCallback(string playerID, string pushToken);

	public delegate void OnPostNotificationSuccess(Dictionary<string, object> response);

	public delegate void OnPostNotificationFailure(Dictionary<string, object> response);

	/// <summary>The handler for an opened notification (none is ever opened here).</summary>
	internal static NotificationOpened notificationOpened;

	public static UnityBuilder StartInit(string appID)
	{
		Debug.Log("OneSignal.StartInit " + appID);
		return new UnityBuilder { appID = appID };
	}

	/// <summary>Calls back on a later frame with no player id and no push token.</summary>
	public static void IdsAvailable(IdsAvailableCallback inIdsAvailableDelegate)
	{
		Debug.Log("OneSignal.IdsAvailable: no push service, no ids");
		if (inIdsAvailableDelegate != null) PlayerLoop.RunOnMainThread(() => inIdsAvailableDelegate(null, null));
	}

	public static void ClearOneSignalNotifications()
	{
		Debug.Log("OneSignal.ClearOneSignalNotifications");
	}

	/// <summary>Nothing can be posted: the failure callback gets an error entry on a later frame.</summary>
	public static void PostNotification(Dictionary<string, object> data, OnPostNotificationSuccess inOnPostNotificationSuccess, OnPostNotificationFailure inOnPostNotificationFailure)
	{
		Debug.Log("OneSignal.PostNotification " + OneSignalPush.MiniJSON.Json.Serialize(data));
		if (inOnPostNotificationFailure == null) return;
		PlayerLoop.RunOnMainThread(() => inOnPostNotificationFailure(new Dictionary<string, object> { { "error", "no push service on this device" } }));
	}

	public class UnityBuilder
	{
		internal string appID;

		public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate)
		{
			notificationOpened = inNotificationOpenedDelegate;
			return this;
		}

		public void EndInit()
		{
			Debug.Log("OneSignal.EndInit " + appID);
		}
	}
}

/// <summary>What an opened notification reports (none is ever opened here).</summary>
public class OSNotificationOpenedResult
{
}
