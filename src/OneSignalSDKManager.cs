/*
 * Starts the OneSignal SDK in Start, keeps the device's player id once a push token is reported,
 * and clears shown notifications both at startup and whenever one is opened. SendNotify posts a
 * notification to that stored id after a delay, so it depends on the IdsAvailable callback having
 * already fired.
 */
using System.Collections.Generic;
using UnityEngine;
using OneSignalPush.MiniJSON;

/// <summary>
/// OneSignal 推送 测试功能
/// </summary>
public class OneSignalSDKManager : MonoBehaviour
{
    /// <summary>
    /// This is static so the static SendNotify can read it; it stays null until IdsAvailable
    /// reports a non-null push token.
    /// </summary>
    private static string userID;

    void Start()
    {
        string ONESIGNAL_APP_ID = "YOUR_ONESIGNAL_APP_ID";
        OneSignal.StartInit(ONESIGNAL_APP_ID).HandleNotificationOpened(HandleNotificationOpened).EndInit();
        OneSignal.IdsAvailable((userId, pushToken) =>
        {
            if (pushToken != null)
            {
                userID = userId;
            }
        });
        OneSignal.ClearOneSignalNotifications();
    }

    public static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
        Debug.Log("=======================sadfhasjhdflkahsdflkhasldfjkhlshdflakjsdf9999999999999");
        OneSignal.ClearOneSignalNotifications();
    }

    public static void SendNotify(string message = "哪哈啊 ", int delta = 2)
    {
        var notification = new Dictionary<string, object>();
        notification["contents"] = new Dictionary<string, string>() { { "en", message } };
        notification["include_player_ids"] =  new List<string>() { userID } ;
        // The send time is local now plus delta seconds, written with the "U" universal full
        // date/time format.
        notification["send_after"] = System.DateTime.Now.AddSeconds(delta).ToString("U");
        var extraMessage = "===========Posting test notification now.";
        OneSignal.PostNotification(notification, (responseSuccess) =>
        {
            extraMessage = "===========Notification posted successful! Delayed by about 5 secounds to give you time to press the home button to see a notification vs an in-app alert.\n" + Json.Serialize(responseSuccess);
        }, (responseFailure) =>
        {
            extraMessage = "===========Notification failed to post:\n" + Json.Serialize(responseFailure);
        });

        Debug.Log(extraMessage);
    }
}
