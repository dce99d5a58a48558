// Stand-in for Umeng game analytics (Umeng.GA): there is no analytics service here; calls are
// logged, and the last user level is kept.
using UnityEngine;

namespace Umeng
{
	public enum UMNumber
	{
		One = 1
	}

	public static class GA
	{
		public enum PaySource
		{
			AppStore = 1,
			Source9 = 9
		}

		/// <summary>The level last reported with SetUserLevel.</summary>
		public static int UserLevel { get; private set; }

		public static void SetUserLevel(int level)
		{
			UserLevel = level;
			Debug.Log("Umeng.GA.SetUserLevel " + level);
		}

		public static void Pay(double cash, PaySource source, double coin)
		{
			Debug.Log("Umeng.GA.Pay " + cash + " " + source + " " + coin);
		}

		public static void Event(string eventId)
		{
			Debug.Log("Umeng.GA.Event " + eventId);
		}

		public static void Buy(string item, UMNumber amount, double price)
		{
			Debug.Log("Umeng.GA.Buy " + item + " " + (int)amount + " " + price);
		}
	}
}
