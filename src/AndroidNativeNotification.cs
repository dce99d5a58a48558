/*
 * Bridges local notifications to a static Java receiver class through AndroidJavaClass:
 * SendNotification passes the main activity class name with the title, content, delay and loop
 * flag, and CancelNotification asks the receiver to clear queued notifications.
 */
using UnityEngine;

internal class AndroidNativeNotification
{
	static string fullClassName = "com.evrivia.nativepush.NPReceiver";
	static string mainActivityClassName = "com.evrivia.plugin.MainActivity";

	public AndroidNativeNotification()
	{
	}

	//显示通知
	public static void SendNotification(string title, string content, int delay, bool loop = false)
	{
		AndroidJavaClass jc = new AndroidJavaClass(AndroidNativeNotification.fullClassName);
		if (jc != null)
		{
			jc.CallStatic("ShowNotification", mainActivityClassName, title, content, delay, loop);
		}
	}

	//删除本地消息队列
	//没有删除全部通知的功能，目前只能通过此方法清除消息队列
	public static void CancelNotification()
	{
		AndroidJavaClass jc = new AndroidJavaClass(AndroidNativeNotification.fullClassName);
		if (jc != null)
		{
			jc.CallStatic("ClearNotification");
		}
	}
}
