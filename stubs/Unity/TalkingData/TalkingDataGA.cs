// Stand-in for TalkingData Game Analytics (TalkingDataGA, TDGAAccount, TDGAVirtualCurrency): there
// is no analytics service here; calls are logged. The device id is made once at random and kept in
// a file under Application.persistentDataPath.
using System;
using System.IO;
using UnityEngine;

public static class TalkingDataGA
{
	private const string DeviceIdFile = "talkingdata_device_id";

	public static void OnStart(string appId, string channelId)
	{
		Debug.Log("TalkingDataGA.OnStart " + appId + " " + channelId);
	}

	public static void OnEnd()
	{
		Debug.Log("TalkingDataGA.OnEnd");
	}

	/// <summary>This device's id: read back from its file, made (random) the first time.</summary>
	public static string GetDeviceId()
	{
		string path = Path.Combine(Application.persistentDataPath, DeviceIdFile);
		if (File.Exists(path))
		{
			string kept = File.ReadAllText(path).Trim();
			if (kept.Length > 0) return kept;
		}
		string id = Guid.NewGuid().ToString("N");
		File.WriteAllText(path, id);
		return id;
	}
}

public class TDGAAccount
{
	private TDGAAccount(string accountId) { this.accountId = accountId; }

	public string accountId { get; private set; }

	public static TDGAAccount SetAccount(string accountId)
	{
		Debug.Log("TDGAAccount.SetAccount " + accountId);
		return new TDGAAccount(accountId);
	}
}

public static class TDGAVirtualCurrency
{
	public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
	{
		Debug.Log("TDGAVirtualCurrency.OnChargeRequest " + orderId + " " + iapId + " " + currencyAmount + " " + currencyType + " " + virtualCurrencyAmount + " " + paymentType);
	}

	public static void OnChargeSuccess(string orderId)
	{
		Debug.Log("TDGAVirtualCurrency.OnChargeSuccess " + orderId);
	}
}
