/*
 * Holds the game's global settings and builds per-publisher defaults for them. The static
 * constructor picks resource paths, feature flags, language and login type from `Publisher`.
 * Player options live in a single `LocalData` instance behind the `Setting_*` and `PushSetting_*`
 * properties, and these setters change memory only. The data reaches disk through
 * `WriteConfigFile` as JSON and comes back through `ReadConfigFile`, so a change is lost unless a
 * write follows it. Guidance progress is kept apart from this, in `PlayerPrefs`, under a key for
 * each player.
 */
using System;
using System.IO;
using UnityEngine;

public class GameDefine
{
	public enum ELoginMethod
	{
		DeviceID,
		ThirdPlatfrom
	}
	/// <summary>
	/// Gives client-side names to server-to-client message ids; each member takes its numeric value
	/// from the matching `MSGID_ENUM_TYPE` member, narrowed to `ushort`.
	/// </summary>
	internal enum MsgID_Server : ushort
	{
		MSG_S2C_MERCENARY_ALL = (ushort)MSGID_ENUM_TYPE.GS2C_ROLE_MERCENARY_INFO,
		MSG_S2C_RESOURCE_POINT_INFO = (ushort)MSGID_ENUM_TYPE.GS2C_ROLE_RESOURCE_POINT_INFO,
		MSG_S2C_OILWELL_INFO = (ushort)MSGID_ENUM_TYPE.GS2C_OIL_WELL_INFO,
		MSG_S2C_DEADTIDE_INFO = (ushort)MSGID_ENUM_TYPE.GS2C_DEAD_TIDE_INFO,
		MSG_S2C_UNLIMITED_MODE_INFO = (ushort)MSGID_ENUM_TYPE.GS2C_UNLIMITED_INFO,
		MSG_S2C_GUIDE_INFO = (ushort)MSGID_ENUM_TYPE.GS2C_GUIDE_INFO,
		MSG_S2C_COLLECTION_ALL = (ushort)MSGID_ENUM_TYPE.GS2C_COLLECTION_INFO,
		MSG_S2C_RADIO_INFO = (ushort)MSGID_ENUM_TYPE.GS2C_RADIO_INFO,
		MSG_S2C_RADIO_INFO_STATE = (ushort)MSGID_ENUM_TYPE.GS2C_RADIO_IGNORE,
		MSG_S2C_ACHIEVEMENT_INFO = (ushort)MSGID_ENUM_TYPE.GS2C_ACHIEVEMENT_INFO,
		MSG_S2C_ACHIEVEMENT_FRESH = (ushort)MSGID_ENUM_TYPE.GS2C_ACHIEVEMENT_REFRESH,
		MSG_S2C_ADD_NEW_POINT_RANK_RES = (ushort)MSGID_ENUM_TYPE.GS2C_RANK_RES,
		MSG_S2C_ZOMBIE_MANUAL_INFO = (ushort)MSGID_ENUM_TYPE.GS2C_ZOMBIE_MANUAL_INFO,
		MSG_S2C_FIGHT_PLANET_INFO = (ushort)MSGID_ENUM_TYPE.GS2C_FIGHT_PLANE_INFO,
		MSG_S2C_ACHIEVEMENT_UPGRADE_PLAN_RES = (ushort)MSGID_ENUM_TYPE.GS2C_UPGRADE_PLANE_RES,
		MSG_S2C_MILITARY_ACTION_INFO = (ushort)MSGID_ENUM_TYPE.GS2C_MILITARY_ACTION_INFO,
		MSG_S2C_MILITARY_INFO_RES = (ushort)MSGID_ENUM_TYPE.GS2C_GET_MA_GROUP_RES,
		MSG_S2C_GET_MILITARY_SCORE_RES = (ushort)MSGID_ENUM_TYPE.GS2C_GET_MA_REWARD_RES,
		MSG_S2C_RES_ITEM_ADD = (ushort)MSGID_ENUM_TYPE.GS2C_ITEM_PKG_INFO,
		MSG_S2C_RES_ITEM_ONE = (ushort)MSGID_ENUM_TYPE.GS2C_ITEM_PKG_ONE,
		MSG_S2C_DELETE_ROLL_RES = (ushort)MSGID_ENUM_TYPE.GS2C_DELETE_ROLE_RES,
	}
	internal enum MsgID_ZombieManual_Req : ushort { REQ_UNLOCK_MANUAL = (ushort)MSGID_ENUM_TYPE.C2GS_UNLOCK_ZOMBIE_MANUAL }

	/// <summary>
	/// The static constructor's switch reads this value once, so with `TW` as shown the TW branch
	/// sets paths, flags, language and login type.
	/// </summary>
	public static EPublisher Publisher = EPublisher.TW;

	public static string DefineVersion = "0.1.0";

	public static ELanguage Language = ELanguage.en_US;

	public static ELoginType LoginType = ELoginType.FaceBook;

	public static string ResourceWebPath;

	public static bool UseHotUpgrade = true;

	public static bool UseDownloadScene;

	public static bool UseSystemNotice;

	public static bool UseProvision;

	public static bool UseExchangeCode;

	public static bool UseTestPurchase;

	public static float GameSpeed = 1f;

	/// <summary>
	/// 24 * 60 * 60 = 86400 seconds.
	/// </summary>
	public const int Day2Second = 86400;

	public static bool Setting_UseGuidance = true;

	public static bool PushSetting_FindOil;

	public static string Setting_LoginServerIp;

	public static int Setting_LoginServerPort = 5001;

	/// <summary>
	/// Joined to a persistent-data directory by `ReadConfigFile` and `WriteConfigFile`; the leading
	/// slash supplies the separator.
	/// </summary>
	private static readonly string LocalDataPath = "/Setting.txt";

	/// <summary>
	/// Shared store for every `Setting_*`, `PushSetting_*`, `Version`, `NoticeIDs` and
	/// `Setting_LastLogin` property; `ReadConfigFile` overwrites it in place and `WriteConfigFile`
	/// serializes it.
	/// </summary>
	private static LocalData _locaData = new LocalData();

	public static string m_strChatServerAddr;

	public static int m_nChatServerPort;

	public static string m_strGameServerAddr;

	public static int m_nGameServerPort;

	public static int m_nGameServerId;

	public static ulong m_ddRoleId;

	public static byte[] PlatformId;

	/// <summary>
	/// Stored in `PlayerPrefs` under the current player's ID followed by "GUIDANCE", so each player
	/// has their own step. For an ID of 42 the key is "42GUIDANCE". An unset key reads as 0.
	/// `PlayerData.Instance.BasicData` must already exist when this is read or written.
	/// </summary>
	public static int GuidanceStep
	{
		get
		{
			return PlayerPrefs.GetInt(PlayerData.Instance.BasicData.ID + "GUIDANCE");
		}
		set
		{
			PlayerPrefs.SetInt(PlayerData.Instance.BasicData.ID + "GUIDANCE", value);
		}
	}

	/// <summary>
	/// Unlike the other settings, this reads the file before each get and writes the file after
	/// each set. Because `WriteConfigFile` serializes the whole `LocalData`, setting this also
	/// saves any pending in-memory changes to the other settings.
	/// </summary>
	public static ELoginMethod LastLogin
	{
		get
		{
			GameDefine.ReadConfigFile();
			return (ELoginMethod)GameDefine.Setting_LastLogin;
		}
		set
		{
			GameDefine.Setting_LastLogin = (int)value;
			GameDefine.WriteConfigFile();
		}
	}

	public static bool Setting_IsDesinger
	{
		get
		{
			return GameDefine._locaData.IsDesinger;
		}
		set
		{
			GameDefine._locaData.IsDesinger = value;
		}
	}

	public static float Setting_MusicVol
	{
		get
		{
			return GameDefine._locaData.MusicVol;
		}
		set
		{
			GameDefine._locaData.MusicVol = value;
		}
	}

	public static float Setting_SoundVol
	{
		get
		{
			return GameDefine._locaData.SoundVol;
		}
		set
		{
			GameDefine._locaData.SoundVol = value;
		}
	}

	public static bool Setting_MusicMute
	{
		get
		{
			return GameDefine._locaData.MusicMute;
		}
		set
		{
			GameDefine._locaData.MusicMute = value;
		}
	}

	public static bool Setting_SoundMute
	{
		get
		{
			return GameDefine._locaData.SoundMute;
		}
		set
		{
			GameDefine._locaData.SoundMute = value;
		}
	}

	public static bool Setting_KeepBirght
	{
		get
		{
			return GameDefine._locaData.KeepBright;
		}
		set
		{
			GameDefine._locaData.KeepBright = value;
		}
	}

	public static bool PushSetting_Trained
	{
		get
		{
			return GameDefine._locaData.TrainedPush;
		}
		set
		{
			GameDefine._locaData.TrainedPush = value;
		}
	}

	public static bool PushSetting_Explored
	{
		get
		{
			return GameDefine._locaData.ExploredPush;
		}
		set
		{
			GameDefine._locaData.ExploredPush = value;
		}
	}

	public static bool PushSetting_Healed
	{
		get
		{
			return GameDefine._locaData.HealedPush;
		}
		set
		{
			GameDefine._locaData.HealedPush = value;
		}
	}

	public static bool PushSetting_Zombies
	{
		get
		{
			return GameDefine._locaData.ZombiesPush;
		}
		set
		{
			GameDefine._locaData.ZombiesPush = value;
		}
	}

	public static bool PushSetting_OilExploited
	{
		get
		{
			return GameDefine._locaData.OilExploitedPush;
		}
		set
		{
			GameDefine._locaData.OilExploitedPush = value;
		}
	}

	public static bool PushSetting_RefugeUpdated
	{
		get
		{
			return GameDefine._locaData.RefugeUpdatedPush;
		}
		set
		{
			GameDefine._locaData.RefugeUpdatedPush = value;
		}
	}

	public static bool PushSetting_Agreement
	{
		get
		{
			return GameDefine._locaData.Agreement;
		}
		set
		{
			GameDefine._locaData.Agreement = value;
		}
	}

	/// <summary>
	/// Hands out the stored array itself, so changing its elements changes `_locaData` directly.
	/// </summary>
	public static int[] Version
	{
		get
		{
			return GameDefine._locaData.Version;
		}
		set
		{
			GameDefine._locaData.Version = value;
		}
	}

	public static int[] NoticeIDs
	{
		get
		{
			return GameDefine._locaData.NoticeIDs;
		}
		set
		{
			GameDefine._locaData.NoticeIDs = value;
		}
	}

	public static int Setting_LastLogin
	{
		get
		{
			return GameDefine._locaData.LastLogin;
		}
		set
		{
			GameDefine._locaData.LastLogin = value;
		}
	}

	public static string AssetbundlePath
	{
		get
		{
			return Application.persistentDataPath + "/ABs/";
		}
	}

	public static string ConfigWebPath
	{
		get
		{
			return "file://" + Application.persistentDataPath.Replace('/', '\\') + "\\Config\\";
		}
	}

	public static string ABsVersionPath
	{
		get
		{
			// `Random.Range` on ints excludes its upper bound, so the `vs` query value runs from 1
			// to 9999. This gives most calls a different URL for the same list file.
			return GameDefine.ResourceWebPath + "/AssetBundle/Android/ServerList.txt" + "?vs=" + UnityEngine.Random.Range(1, 10000).ToString();
		}
	}

	public static int ServerId
	{
		get
		{
			// Starts at 1, set by the static constructor.
			return GameDefine.m_nGameServerId;
		}
		set
		{
			GameDefine.m_nGameServerId = value;
		}
	}

	public static PlatformType PlatformType;

	public GameDefine()
	{
	}

	/// <summary>
	/// Clears the current player's guidance step and calls `PlayerPrefs.Save` to flush it to
	/// storage at once.
	/// </summary>
	public static void RestData()
	{
		GameDefine.GuidanceStep = 0;
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Gives a display name for the login platform. FaceBook maps to "Facebook". GoogleIOS maps to
	/// "Google Play" on Android and to "Game Center" on any other runtime platform. Every other
	/// login type gets an empty string.
	/// </summary>
	public static string GetPlatformName()
	{
		if (GameDefine.LoginType == ELoginType.FaceBook)
		{
			return "Facebook";
		}
		if (GameDefine.LoginType == ELoginType.GoogleIOS)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				return "Google Play";
			}
			return "Game Center";
		}
		else
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Loads saved settings into `_locaData`. `JsonUtility.FromJsonOverwrite` changes only the
	/// fields present in the JSON, so fields missing from an older file keep their current values.
	/// </summary>
	public static void ReadConfigFile()
	{
		try
		{
			string path = DeviceInfo.PersistentDataPath + GameDefine.LocalDataPath;
			// A missing file is created from the current in-memory values, which are the
			// `LocalData` defaults unless something was set earlier.
			if (!FileSyn.FileExists(path))
			{
				GameDefine.WriteConfigFile();
			}
			else
			{
				using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
				{
					using (StreamReader streamReader = new StreamReader(fileStream))
					{
						string json = streamReader.ReadToEnd();
						JsonUtility.FromJsonOverwrite(json, GameDefine._locaData);
					}
				}
			}
		}
		catch (Exception ex)
		{
			Debug.LogWarning("Open config file failed, Exception:" + ex.Message);
			// On any read or parse failure, the file is replaced with the in-memory data, so a
			// broken file is overwritten rather than read again.
			GameDefine.WriteConfigFile();
		}
	}

	public static void WriteConfigFile()
	{
		try
		{
			// `FileMode.Create` truncates an existing file, so each write replaces the whole file
			// with pretty-printed JSON. Failures are only logged, and the in-memory values stay as
			// they were.
			using (FileStream fileStream = new FileStream(Application.persistentDataPath + GameDefine.LocalDataPath, FileMode.Create, FileAccess.Write))
			{
				using (StreamWriter streamWriter = new StreamWriter(fileStream))
				{
					streamWriter.Write(JsonUtility.ToJson(GameDefine._locaData, true));
				}
			}
		}
		catch (Exception ex)
		{
			Debug.LogError("Write config file failed, Exception:" + ex.Message);
		}
	}

	/// <summary>
	/// Maps TW to the Android platform type and SC to the WSA platform type; every other publisher
	/// gets the designer type.
	/// </summary>
	public static PlatformType GetDefultPlatform()
	{
		if (GameDefine.Publisher == EPublisher.TW)
		{
			return PlatformType.PLATFORMTYPE_FD_ANDROID;
		}
		if (GameDefine.Publisher == EPublisher.SC)
		{
			return PlatformType.PLATFORMTYPE_FD_WSA;
		}
		return PlatformType.PLATFORMTYPE_DESIGNER;
	}

	/// <summary>
	/// Converts the SDK's device id string to a byte array through
	/// `SystemConfig.StringToUTF8ByteArray`.
	/// </summary>
	public static byte[] GetDeviceID()
	{
		return SystemConfig.StringToUTF8ByteArray(SDKSender.GetDeviceId());
	}

	/// <summary>
	/// Runs after the field initializers and sets many of the same values again. It then applies
	/// the publisher branch last, so the branch's values win. A publisher with no case keeps the
	/// base values, including `UseHotUpgrade` true and a null `ResourceWebPath` and
	/// `Setting_LoginServerIp`.
	/// </summary>
	static GameDefine()
	{
		UseDownloadScene = false;
		UseSystemNotice = false;
		UseProvision = false;
		UseExchangeCode = false;
		UseTestPurchase = false;
		GameSpeed = 1f;
		Setting_UseGuidance = true;
		Setting_LoginServerPort = 5001;
		LocalDataPath = "/Setting.txt";
		_locaData = new LocalData();
		GameDefine.m_strChatServerAddr = null;
		GameDefine.m_nChatServerPort = 0;
		GameDefine.m_strGameServerAddr = null;
		GameDefine.m_nGameServerPort = 0;
		GameDefine.m_nGameServerId = 1;
		GameDefine.m_ddRoleId = 0uL;
		switch (GameDefine.Publisher)
		{
		case EPublisher.Developer:
			GameDefine.UseTestPurchase = true;
			GameDefine.ResourceWebPath = "http://203.0.113.10";
			// Only this branch and the MelbeTra branch set a login server IP; every other
			// publisher leaves it null.
			GameDefine.Setting_LoginServerIp = "192.168.3.97";
			GameDefine.UseHotUpgrade = false;
			GameDefine.UseDownloadScene = false;
			GameDefine.UseExchangeCode = false;
			GameDefine.UseProvision = false;
			GameDefine.Setting_UseGuidance = true;
			GameDefine.UseSystemNotice = true;
			GameDefine.Language = ELanguage.en_US;
			GameDefine.LoginType = ELoginType.FaceBook;
			GameDefine.DefineVersion = "0.1.0";
			break;
		case EPublisher.SC:
			GameDefine.ResourceWebPath = "http://cdn.example";
			GameDefine.UseHotUpgrade = true;
			GameDefine.UseDownloadScene = false;
			GameDefine.UseExchangeCode = false;
			GameDefine.UseProvision = false;
			GameDefine.UseSystemNotice = false;
			GameDefine.Language = ELanguage.en_US;
			GameDefine.LoginType = ELoginType.FaceBook;
			GameDefine.DefineVersion = "0.1.0";
			// This branch logs an error every time the class is initialized with SC as the
			// publisher.
			Debug.LogError("請設置正確的版本號");
			break;
		case EPublisher.TW:
			GameDefine.ResourceWebPath = "http://resources.example";
			GameDefine.UseHotUpgrade = true;
			GameDefine.UseDownloadScene = false;
			GameDefine.UseExchangeCode = true;
			GameDefine.UseProvision = true;
			GameDefine.UseSystemNotice = true;
			GameDefine.Language = ELanguage.zh_TW;
			GameDefine.LoginType = ELoginType.GoogleIOS;
			GameDefine.DefineVersion = "0.1.0";
			break;
		case EPublisher.OutLine:
			GameDefine.ResourceWebPath = "http://203.0.113.11";
			GameDefine.UseHotUpgrade = true;
			GameDefine.UseDownloadScene = false;
			GameDefine.UseExchangeCode = false;
			GameDefine.UseProvision = false;
			GameDefine.UseSystemNotice = false;
			GameDefine.Language = ELanguage.en_US;
			GameDefine.LoginType = ELoginType.GoogleIOS;
			GameDefine.DefineVersion = "0.1.0";
			break;
		case EPublisher.MelbeTra:
			GameDefine.ResourceWebPath = "http://203.0.113.12";
			GameDefine.UseHotUpgrade = false;
			GameDefine.Setting_LoginServerIp = "203.0.113.13";
			GameDefine.UseDownloadScene = false;
			GameDefine.UseExchangeCode = true;
			GameDefine.UseProvision = true;
			GameDefine.UseSystemNotice = true;
			GameDefine.Language = ELanguage.zh_TW;
			GameDefine.LoginType = ELoginType.GoogleIOS;
			GameDefine.DefineVersion = "0.1.0";
			break;
		}
	}
}
