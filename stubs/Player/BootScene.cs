// Stand-in for the game's boot scene (Unity scenes are not written): the objects that the code
// expects to find when it starts, and on request the designers' TestConfig check.
using UnityEngine;

public static class BootScene
{
	public const string Name = "Boot";

	/// <summary>The boot scene also carries TestConfig (the designers' table check), disabled until the tables are read.</summary>
	public static bool WithTestConfig;

	private static TestConfig testConfig;

	/// <summary>
	/// The managers wake first and their object is then put under the starter, so that the starter
	/// keeps them across scene loads (its Awake calls DontDestroyOnLoad) while UIManager.Start still
	/// runs before Starter.Start. BGM, BGM2 and Plane sit under the starter too; xx5 and
	/// Camera_denglu belong to the login screen and go with the first scene change.
	/// </summary>
	public static void Build()
	{
		GameObject globals = new GameObject("Globals");
		globals.SetActive(false);
		globals.AddComponent<Globals>();
		globals.AddComponent<VersionManager>();
		globals.AddComponent<DataTableManager>();
		globals.AddComponent<UIManager>();
		globals.AddComponent<ScenesManager>();
		globals.AddComponent<ResourceManager>();
		globals.AddComponent<TimeManager>();
		globals.AddComponent<PlayerPrefsManager>();
		globals.AddComponent<CSNetMgr>();
		globals.AddComponent<SoundManager>();
		globals.AddComponent<DownloadManager>();
		globals.AddComponent<GuidanceManager>();
		globals.AddComponent<RadioManager>();
		globals.AddComponent<MilitaryActionManager>();
		globals.AddComponent<DeadTideManager>();
		globals.AddComponent<GambleManager>();
		globals.AddComponent<LSNetMgr>();
		globals.AddComponent<GSNetMgr>();
		globals.AddComponent<IAPManager>();
		globals.AddComponent<ThirdPlatformLogin>();

		GameObject starter = new GameObject("Starter");
		starter.SetActive(false);
		starter.AddComponent<Starter>();
		foreach (string audio in new[] { "BGM", "BGM2", "Plane" })
		{
			GameObject go = new GameObject(audio);
			go.AddComponent<AudioSource>();
			go.transform.SetParent(starter.transform, false);
		}

		if (WithTestConfig)
		{
			testConfig = globals.AddComponent<TestConfig>();
			testConfig.enabled = false;
		}

		globals.SetActive(true);
		starter.SetActive(true);
		globals.transform.SetParent(starter.transform, false);

		new GameObject("xx5").AddComponent<Animator>();
		new GameObject("Camera_denglu").AddComponent<Animator>();
	}

	/// <summary>As a designer ticks it in the editor: TestConfig is enabled once the config tables can be read.</summary>
	public static void EnableTestConfigWhenTablesAreRead()
	{
		if (testConfig == null || testConfig.enabled || Globals.MDataTableManager == null || Globals.MDataTableManager.GetConfig<ConfigConfig>() == null) return;
		testConfig.enabled = true;
	}
}
