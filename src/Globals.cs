/*
 * Gathers the game's managers into static fields so any code can reach them. When Unity calls
 * `Awake`, most of them are fetched as components from this GameObject. `AirportManager` and
 * `ChatManager` are instead made with `new`. Until `Awake` runs, every field is null. A manager
 * component missing from the object also leaves its field null, since `GetComponent` returns null.
 * Another `Globals` instance waking later would overwrite all of them.
 */
using UnityEngine;

public class Globals : MonoBehaviour
{
	public enum EGameState
	{
		Init,
		HasLogin
	}

	public enum EUIState
	{
		NotInit,
		Fight,
		Other
	}

	public static DataTableManager MDataTableManager;

	public static UIManager MUIManager;

	public static ScenesManager MScenesManager;

	public static ResourceManager MResourceManager;

	public static TimeManager MTimeManager;

	public static PlayerPrefsManager MPlayerPrefsManager;

	public static SoundManager MSoundManager;

	public static DownloadManager MDownloadManager;

	public static GuidanceManager MGuidanceManager;

	public static RadioManager MRadioManager;

	public static AirportManager MAirportManager;

	public static MilitaryActionManager MMilitaryActionManager;

	public static DeadTideManager MDeadTideManager;

	public static GambleManager MGambleManager;

	public static ChatManager MChatManager;

	public static VersionManager MVersionManager = null;

	public static CSNetMgr MCSNetManager;

	public static LSNetMgr MLSNetManager;

	public static GSNetMgr MNetManager;

	public static IAPManager MIAPManager;

	public static ThirdPlatformLogin MGoogleLogin;

	/// <summary>
	/// Starts as `Init`, the enum's default value, until other code changes it.
	/// </summary>
	public static Globals.EGameState GameState;

	/// <summary>
	/// Starts as `NotInit`, the enum's default value.
	/// </summary>
	public static Globals.EUIState UIState;

	public Globals()
	{
	}

	private void Awake()
	{
		Globals.MVersionManager = base.GetComponent<VersionManager>();
		Globals.MDataTableManager = base.gameObject.GetComponent<DataTableManager>();
		Globals.MUIManager = base.gameObject.GetComponent<UIManager>();
		Globals.MScenesManager = base.gameObject.GetComponent<ScenesManager>();
		Globals.MResourceManager = base.gameObject.GetComponent<ResourceManager>();
		Globals.MTimeManager = base.gameObject.GetComponent<TimeManager>();
		Globals.MPlayerPrefsManager = base.gameObject.GetComponent<PlayerPrefsManager>();
		Globals.MCSNetManager = base.GetComponent<CSNetMgr>();
		Globals.MSoundManager = base.GetComponent<SoundManager>();
		Globals.MDownloadManager = base.GetComponent<DownloadManager>();
		Globals.MGuidanceManager = base.GetComponent<GuidanceManager>();
		Globals.MRadioManager = base.GetComponent<RadioManager>();
		Globals.MMilitaryActionManager = base.GetComponent<MilitaryActionManager>();
		Globals.MDeadTideManager = base.GetComponent<DeadTideManager>();
		Globals.MGambleManager = base.GetComponent<GambleManager>();
		Globals.MAirportManager = new AirportManager();
		Globals.MChatManager = new ChatManager();
		Globals.MLSNetManager = base.GetComponent<LSNetMgr>();
		Globals.MNetManager = base.GetComponent<GSNetMgr>();
		Globals.MIAPManager = base.GetComponent<IAPManager>();
		Globals.MGoogleLogin = base.GetComponent<ThirdPlatformLogin>();
	}
}
