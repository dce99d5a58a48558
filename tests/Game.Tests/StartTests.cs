/*
 * Drives the game's start-up in a hosted player against local test servers, and checks what the
 * start screen, the first-run bundle copy, table loading, the terms prompt, saved settings, sound
 * and the version check leave behind. Each test makes its own GameHost in a using block, so its
 * servers and data folder end with the test. StartToLogin runs start-up through to the login
 * screen, while Start alone lets a test watch the stages before it. A second StartToLogin on the
 * same host acts as the next launch and reads the files the first one wrote under host.Data.
 */
using System.Globalization;
using System.Text.RegularExpressions;

public class StartTests
{
	/// <summary>
	/// Path prefix of the terms-of-service panel; the terms tests and the sound test all tap
	/// controls under it.
	/// </summary>
	private const string Provision = "UI_Provision/Anchor_Center/";

	[Fact]
	public void Start_ShowsVersionAndButtonsWithNothingLeftLoading()
	{
		using (GameHost host = new GameHost())
		{
			host.StartToLogin();
			Assert.Equal("V 0.1.0", host.Label("UI_Start/Anchor_Center/Start/LB_Version"));
			Assert.NotNull(host.Player.Find("UI_Start/Anchor_Center/Start/BT_Start"));
			Assert.Equal("googlePlay01", host.Player.Find("UI_Start/Anchor_Center/Start/BT_FB").GetComponent<UISprite>().spriteName);
			Assert.Null(host.Player.Find("UI_Upgrade"));
		}
	}

	[Fact]
	public void FirstStart_CopiesShippedBundlesWithProgressReadsServerListAndLoadsTables()
	{
		using (GameHost host = new GameHost())
		{
			host.Start();
			// Start does not wait, so the upgrade screen's initializing stage can be seen before
			// StartToLogin finishes the run; 10 is the wait limit in seconds given to RunUntil.
			Assert.True(host.Player.RunUntil(() => host.Player.Find("UI_Upgrade/Initializing") != null, 10));
			host.StartToLogin();
			Assert.True(File.Exists(Path.Combine(host.Data, "ABs", "AssetBundles")));
			Assert.True(File.Exists(Path.Combine(host.Data, "ABs", "_FileSize.txt")));
			Assert.Equal("127.0.0.1", GameDefine.Setting_LoginServerIp);
			Assert.Equal(17, Globals.MDataTableManager.GetConfig<MapAreaConfig>()._dictMapAreaObject.Count);
		}
	}

	[Fact]
	public void Tables_OnADeviceWithADecimalComma_ReadTheirDecimalPointsAlike()
	{
		// The current culture is saved here and put back in the finally block, so the German
		// culture, whose decimal separator is a comma, stays inside this test.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			using (GameHost host = new GameHost())
			{
				host.StartToLogin();
				// Each expected value has a decimal point in the tables, so these asserts pass
				// only if table parsing does not follow the comma culture set above.
				Assert.Equal(1.2f, Globals.MDataTableManager.GetFuncPara(125));
				Assert.Equal(1.5, Globals.MDataTableManager.GetConfig<CashTradeConfig>().GetConfigElementByID(7).TradeRate);
				Assert.Equal(1.5f, Globals.MDataTableManager.GetConfig<MonsterConfig>().GetConfigElementByID(1).Speed);
			}
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void Terms_AgreeIsSavedAndSkippedAtTheNextStart()
	{
		using (GameHost host = new GameHost())
		{
			host.StartToLogin();
			Assert.StartsWith("Terms of Service", host.Label(Provision + "Panel/LB"));
			Assert.True(host.Player.Click(Provision + "BT_OK"));
			host.Player.Run(0.2f);
			Assert.Null(host.Player.Find("UI_Provision"));
			Assert.Contains("\"Agreement\": true", File.ReadAllText(Path.Combine(host.Data, "Setting.txt")));

			// The second StartToLogin is the next launch: the saved agreement should keep the
			// terms panel away, and the extra half second gives the panel time to appear if it
			// were going to.
			host.StartToLogin();
			host.Player.Run(0.5f);
			Assert.Null(host.Player.Find("UI_Provision"));
		}
	}

	[Fact]
	public void Terms_DeclineQuits()
	{
		using (GameHost host = new GameHost())
		{
			host.StartToLogin();
			Assert.True(host.Player.Click(Provision + "BT_Cancel"));
			host.Player.Run(0.2f);
			Assert.True(host.Player.QuitRequested);
		}
	}

	[Fact]
	public void Settings_WrittenAtFirstStartAndChangedValueReadAtTheNext()
	{
		using (GameHost host = new GameHost())
		{
			host.StartToLogin();
			string file = Path.Combine(host.Data, "Setting.txt");
			// The regex rewrites only the MusicVol value in the saved JSON, whatever digits and
			// dots follow it, so the next start has to read 0.3 back from the file.
			string text = Regex.Replace(File.ReadAllText(file), "\"MusicVol\": [0-9.]+", "\"MusicVol\": 0.3");
			File.WriteAllText(file, text);

			host.StartToLogin();
			Assert.Equal(0.3f, GameDefine.Setting_MusicVol);
			// The BGM AudioSource volume is a float, so it is compared to three decimal places.
			Assert.Equal(0.3f, GameObject.Find("BGM").GetComponent<AudioSource>().volume, 3);
		}
	}

	[Fact]
	public void Sound_LoginMusicPlaysAndATapPlaysTheButtonSound()
	{
		using (GameHost host = new GameHost())
		{
			host.StartToLogin();
			AudioSource bgm = GameObject.Find("BGM").GetComponent<AudioSource>();
			Assert.Equal("BG_Login", bgm.clip.name);
			Assert.True(bgm.isPlaying);

			// TG_2 is tapped only to trigger the button sound, and one frame is enough for the
			// SoundButton object to be made.
			Assert.True(host.Player.Click(Provision + "TG_2"));
			host.Player.Frame();
			GameObject sound = GameObject.Find("SoundButton");
			Assert.NotNull(sound);
			Assert.Equal("SoundButton", sound.GetComponent<AudioSource>().clip.name);
		}
	}

	[Fact]
	public void VersionCheck_WithoutResourceServer_ShowsRetryThatTriesAgain()
	{
		using (GameHost host = new GameHost(startServers: false))
		{
			host.Start();
			string button = "UI_MessageBox/Anchor_Center/FR_MessageBox/Buttons/Button(Clone)";
			Assert.True(host.Player.RunUntil(() => host.Player.Find(button) != null, 20));
			Assert.Equal("Retry", host.Label(button + "/Label"));

			// The servers start only after the retry box shows, so tapping Retry must run the
			// version check again; the box is expected to be gone once the terms panel appears.
			host.StartServers();
			Assert.True(host.Player.Click(button));
			Assert.True(host.Player.RunUntil(() => host.Player.Find("UI_Provision") != null, 20));
			Assert.Null(host.Player.Find(button));
		}
	}
}
