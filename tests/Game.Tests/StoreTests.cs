/*
 * Exercises the store, sign-in, notice, settings, gift-code, delete-game, game-over and GM-tool
 * flows from the map, and checks both the client screens and the account state the test servers
 * hold. Each test builds its host through Host(), which resets PlayerData first, then logs in to
 * the map, taps through UI paths and compares labels with the AccountState read back through
 * Account and Count. Purchases are answered by Store: a tap made without AnswerNextPurchasePaid
 * beforehand is expected to be answered unpaid, so each paid case arms Store just before its tap.
 * Restart acts as the next launch on the same servers, which lets a test check what was saved to
 * the account or to Setting.txt.
 */
using GameServer;
using UnityEngine.Purchasing;

public class StoreTests
{
	/// <summary>
	/// UI path prefixes shared by several tests: the message box, the settings panel, the sign-in
	/// page, and the reward drop panel that both sign-ins and gift codes open.
	/// </summary>
	private const string Box = "UI_MessageBox/Anchor_Center/FR_MessageBox/";
	private const string Setting = "UI_Setting/Anchor_Center/";
	private const string Sign = "UI_Sign/Anchor_Center/FR_Sign/T/";
	private const string Reward = "UI_Event/Anchor_Center/Drop/";

	/// <summary>Servers and a player with the client data a new process starts with.</summary>
	private static GameHost Host()
	{
		// The reset comes before the host is built, so client data from an earlier test in this
		// process doesn't carry into this one.
		PlayerData.RestData();
		return new GameHost();
	}

	private static bool Says(GameHost host, string text)
	{
		// Toasts are looked for among every label under the top anchor; a missing anchor counts as
		// no message instead of throwing.
		GameObject top = host.Player.Find("UI_Message/Anchor_Top");
		return top != null && top.GetComponentsInChildren<UILabel>().Any(l => l.text == text);
	}

	private static AccountState Account(GameHost host)
	{
		// Single() fails the test unless the servers hold exactly one account, so this suits only
		// tests that have one account at a time.
		return host.Servers.Accounts.All().Single().State;
	}

	private static int Count(AccountState s, int item)
	{
		// Single throws when the account has no stack with that item id, which fails the calling
		// test.
		return s.Items.Single(i => i.Id == item).Count;
	}

	[Fact]
	public void BuyOil_TheStoreAnswersUnpaidAndOnlyAPaidAnswerAddsThePacksOil()
	{
		using (GameHost host = Host())
		{
			host.LoginToMap();
			Assert.True(host.Player.Click(GameHost.Map + "GD/TA_Oil/BT_Add"));
			host.Player.Run(0.2f);
			// The pack labels are read before buying: the second pack adds 600 oil and costs 4.99.
			Assert.Equal("0.99", host.Label("UI_Purchase/Anchor_Center/GD/Item1/LB_Price"));
			Assert.Equal("600", host.Label("UI_Purchase/Anchor_Center/GD/Item2/LB_Count"));
			Assert.Equal("4.99", host.Label("UI_Purchase/Anchor_Center/GD/Item2/LB_Price"));

			Assert.True(host.Player.Click("UI_Purchase/Anchor_Center/GD/Item2"));
			// This first tap is answered unpaid, so the oil on screen and on the account stays at
			// 100.
			Assert.True(host.Player.RunUntil(() => Says(host, "The purchase was not completed."), 5));
			Assert.Equal("100", host.Label(GameHost.Map + "GD/TA_Oil/LB_Num"));
			Assert.Equal(100, Account(host).Oil);

			// With the next answer armed as paid, the same pack takes oil from 100 to 100 + 600 =
			// 700 on both the client and the account.
			Store.AnswerNextPurchasePaid();
			Assert.True(host.Player.Click("UI_Purchase/Anchor_Center/GD/Item2"));
			Assert.True(host.Player.RunUntil(() => host.Label(GameHost.Map + "GD/TA_Oil/LB_Num") == "700", 5));
			Assert.Equal(700, Account(host).Oil);
		}
	}

	[Fact]
	public void DiscountPacks_TheFreePackLandsAndThePaidOneGoesToTheStore()
	{
		using (GameHost host = Host())
		{
			host.LoginToMap();
			Assert.True(host.Player.Click(GameHost.Map + "Right/BT_Discount"));
			host.Player.Run(0.2f);
			// The first discount pack holds 3 of item 101 and is bought without any store answer;
			// with the 5 a new account holds, the count becomes 8 on both client and server.
			Assert.Equal("3", host.Label("UI_Discount/Anchor_Center/FR_Packages/GD/101/LB_Count"));
			Assert.True(host.Player.Click("UI_Discount/Anchor_Center/BT_Buy"));
			Assert.True(host.Player.RunUntil(() => host.Player.Find("UI_Discount") == null, 5));
			Assert.True(Says(host, "Purchase complete."));
			Assert.Equal(8, PlayerData.Instance.ItemDic[101].Count);
			Assert.Equal(8, Count(Account(host), 101));

			// Once the free pack is taken, the discount screen offers the paid pack 102; its store
			// answer is unpaid, and 102 is left as the account's only gift bag.
			Assert.True(host.Player.Click(GameHost.Map + "Right/BT_Discount"));
			host.Player.Run(0.2f);
			Assert.Equal("Medical supplies", host.Label("UI_Discount/Anchor_Center/LB_PackageName"));
			Assert.Equal("Buy 1.99", host.Label("UI_Discount/Anchor_Center/BT_Buy/Label"));
			Assert.True(host.Player.Click("UI_Discount/Anchor_Center/BT_Buy"));
			Assert.True(host.Player.RunUntil(() => Says(host, "The purchase was not completed."), 5));
			Assert.Equal(102, Account(host).GiftBags.Single().Id);
		}
	}

	[Fact]
	public void DailySignIn_SignsTodayMakesUpAMissedDayForOilAndShowsTheDiary()
	{
		using (GameHost host = Host())
		{
			// EnterGameTime is set 2 days and 1 hour back (2 * 86400 + 3600 seconds), so today is
			// the third sign-in day and the first two days count as missed.
			host.Servers.Accounts.NewAccount.EnterGameTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 2 * 86400 - 3600;
			host.LoginToMap();
			Assert.True(host.Player.Click(GameHost.Map + "Right/BT_Diary"));
			host.Player.Run(0.2f);
			Assert.Equal("Sign in", host.Label(Sign + "BT_Use/Label"));
			Assert.True(host.Player.Click(Sign + "BT_Use"));
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Reward + "PL_Close/BT_Close") != null, 5));
			Assert.Equal("First-aid kit", host.Label(Reward + "Panel/GD/Item(Clone)/Name"));
			// SignRecord holds one character per day; signing today sets the third character to 1,
			// giving 0010000.
			Assert.Equal("0010000", Account(host).SignRecord);
			Assert.Equal(4, Count(Account(host), 102));
			Assert.True(host.Player.Click(Reward + "PL_Close/BT_Close"));

			// Tapping a missed day shows its make-up cost, 10 oil; signing it puts 2 in the first
			// place, giving 2010000, and takes oil from 100 to 90 on both account and client.
			Assert.True(host.Player.Click(Sign + "Grid/1/Icon"));
			Assert.Equal("10", host.Label(Sign + "TA_Oil/LB_Num"));
			Assert.True(host.Player.Click(Sign + "BT_Use"));
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Reward + "PL_Close/BT_Close") != null, 5));
			Assert.Equal("qd-dui", host.Player.Find(Sign + "Grid/1/Sign").GetComponent<UISprite>().spriteName);
			// Once a day is signed, its calendar icon is expected to match the icon of the reward
			// it gave.
			Assert.Equal(host.Player.Find(Reward + "Panel/GD/Item(Clone)/Icon").GetComponent<UISprite>().spriteName, host.Player.Find(Sign + "Grid/1/Icon").GetComponent<UISprite>().spriteName);
			Assert.Equal("2010000", Account(host).SignRecord);
			Assert.Equal(90, Account(host).Oil);
			Assert.Equal(90, PlayerData.Instance.BasicData.Oil);
			Assert.True(host.Player.Click(Reward + "PL_Close/BT_Close"));

			// Back on the tips page turns the book to the diary, which is expected to show the
			// player's name.
			Assert.True(host.Player.Click("UI_Sign/Anchor_Center/FR_Book/Tips/BT_Back"));
			Assert.True(host.Player.RunUntil(() => host.Player.Find("UI_Sign/Anchor_Center/FR_Book/Diary") != null, 3));
			Assert.Equal("Rick", host.Label("UI_Sign/Anchor_Center/FR_Book/Diary/LB_Name"));
		}
	}

	[Fact]
	public void Notices_TheServersNoticesShowAndOnceReadAreNotNewAfterARestart()
	{
		using (GameHost host = Host())
		{
			host.LoginToMap();
			// The NEW marker shows while the server's notices are unread; after they are opened
			// and closed, a restart must not bring it back, so the read state has to outlast the
			// launch.
			Assert.NotNull(host.Player.Find(GameHost.Map + "BT_Notice/NEW"));
			Assert.True(host.Player.Click(GameHost.Map + "BT_Notice"));
			host.Player.Run(0.2f);
			Assert.Equal("Supply drop", host.Label("UI_Notice/Anchor_Center/Panel/Table/Item(Clone)/LB_Title"));
			// Item(Clone)[2] is the second row of that name, so the two notices are expected in
			// this order.
			Assert.Equal("Welcome, survivor", host.Label("UI_Notice/Anchor_Center/Panel/Table/Item(Clone)[2]/LB_Title"));
			Assert.True(host.Player.Click("UI_Notice/Anchor_Center/BT_Close"));

			host.Restart();
			Assert.NotNull(host.Player.Find(GameHost.Map + "BT_Notice"));
			Assert.Null(host.Player.Find(GameHost.Map + "BT_Notice/NEW"));
		}
	}

	[Fact]
	public void Settings_MutedMusicSoundVolumeAndKeepBrightAreSavedOnCloseAndUsedAtTheNextStart()
	{
		using (GameHost host = Host())
		{
			host.LoginToMap();
			Assert.True(host.Player.Click(GameHost.Map + "Right/BT_Setting"));
			host.Player.Run(0.2f);
			// Three changes are made: music muted with its toggle, sound slid to 0.2 and
			// keep-bright turned off. Setting.txt is read after BT_Close, where the test expects
			// them to be saved.
			Assert.True(host.Player.Click(Setting + "SL_Music/Toggle"));
			Assert.True(host.Player.Slide(Setting + "SL_Sound/Slider", 0.2f));
			Assert.True(host.Player.Click(Setting + "BT_Bright"));
			Assert.True(host.Player.Click(Setting + "BT_Close"));
			string saved = File.ReadAllText(Path.Combine(host.Data, "Setting.txt"));
			Assert.Contains("\"MusicMute\": true", saved);
			Assert.Contains("\"SoundVol\": 0.2", saved);
			Assert.Contains("\"KeepBright\": false", saved);

			host.Restart();
			// After the restart, muted music shows as a BGM volume of 0 and keep-bright off leaves
			// the system sleep timeout; the reopened panel must show the toggle off, the slider at
			// 0.2 and the bright button black.
			Assert.Equal(0f, GameObject.Find("BGM").GetComponent<AudioSource>().volume);
			Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
			Assert.True(host.Player.Click(GameHost.Map + "Right/BT_Setting"));
			host.Player.Run(0.2f);
			Assert.False(host.Player.Find(Setting + "SL_Music/Toggle").GetComponent<UIToggle>().value);
			Assert.Equal(0.2f, host.Player.Find(Setting + "SL_Sound/Slider").GetComponent<UISlider>().value);
			Assert.Equal(Color.black, host.Player.Find(Setting + "BT_Bright").GetComponent<UISprite>().color);
		}
	}

	[Fact]
	public void PushPreferences_TwoTurnedOffAreKeptInTheSettingsFile()
	{
		using (GameHost host = Host())
		{
			host.LoginToMap();
			Assert.True(host.Player.Click(GameHost.Map + "Right/BT_Setting"));
			// No close is tapped here: the two push toggles are expected in Setting.txt as soon as
			// they change, and the untouched healed push stays true.
			Assert.True(host.Player.Click(Setting + "BT_Push"));
			host.Player.Run(0.2f);
			Assert.True(host.Player.Click("UI_PushSetting/Anchor_Center/LB_Trained/Toggle"));
			Assert.True(host.Player.Click("UI_PushSetting/Anchor_Center/LB_Zombies/Toggle"));
			Assert.False(host.Player.Find("UI_PushSetting/Anchor_Center/LB_Zombies/Toggle").GetComponent<UIToggle>().value);
			string saved = File.ReadAllText(Path.Combine(host.Data, "Setting.txt"));
			Assert.Contains("\"TrainedPush\": false", saved);
			Assert.Contains("\"ZombiesPush\": false", saved);
			Assert.Contains("\"HealedPush\": true", saved);
		}
	}

	[Fact]
	public void GiftCode_GivesItsItemsOnceAndTheServersRefusalShowsTheSecondTime()
	{
		using (GameHost host = Host())
		{
			host.LoginToMap();
			Assert.True(host.Player.Click(GameHost.Map + "Right/BT_Setting"));
			Assert.True(host.Player.Click(Setting + "BT_AGREEMENT"));
			host.Player.Run(0.2f);
			// The code's reward is 5 of item 101, which on top of the new account's 5 gives 10;
			// closing the reward also closes the settings panel.
			Assert.True(host.Player.Type("UI_Exchange/Anchor_Center/Input", "SURVIVOR2024"));
			Assert.True(host.Player.Click("UI_Exchange/Anchor_Center/BT_Sure"));
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Reward + "PL_Close/BT_Close") != null, 5));
			Assert.Equal("5", host.Label(Reward + "Panel/GD/Item(Clone)/Count"));
			Assert.Equal(10, Count(Account(host), 101));
			Assert.True(host.Player.Click(Reward + "PL_Close/BT_Close"));
			host.Player.Run(0.2f);
			Assert.Null(host.Player.Find("UI_Setting"));

			// The same code a second time is sent to the server, whose refusal shows as a message,
			// and the count stays at 10.
			Assert.True(host.Player.Click(GameHost.Map + "Right/BT_Setting"));
			Assert.True(host.Player.Click(Setting + "BT_AGREEMENT"));
			Assert.True(host.Player.Type("UI_Exchange/Anchor_Center/Input", "SURVIVOR2024"));
			Assert.True(host.Player.Click("UI_Exchange/Anchor_Center/BT_Sure"));
			Assert.True(host.Player.RunUntil(() => Says(host, "This gift code has already been used."), 5));
			Assert.Equal(10, Count(Account(host), 101));
		}
	}

	[Fact]
	public void GiftCode_ShorterThanFiveCharactersIsRefusedByTheClientAndNothingIsSent()
	{
		using (GameHost host = Host())
		{
			host.LoginToMap();
			bool sent = false;
			// This handler for the exchange request records whether any request reaches the game
			// server; a four-letter code must be refused before sending.
			host.Servers.Game.Register(MsgIds.ExchangeCodeReq, (session, request) => sent = true);
			Assert.True(host.Player.Click(GameHost.Map + "Right/BT_Setting"));
			Assert.True(host.Player.Click(Setting + "BT_AGREEMENT"));
			Assert.True(host.Player.Type("UI_Exchange/Anchor_Center/Input", "ABCD"));
			Assert.True(host.Player.Click("UI_Exchange/Anchor_Center/BT_Sure"));
			host.Player.Run(0.5f);
			Assert.True(Says(host, "This gift code is not valid."));
			Assert.False(sent);
		}
	}

	[Fact]
	public void DeleteGame_ConfirmedReturnsToTheStartScreenAndTheNextLoginMakesANewAccount()
	{
		using (GameHost host = Host())
		{
			host.LoginToMap();
			// The role ID is kept to prove that the account made after the deletion is a new one.
			ulong role = PlayerData.Instance.BasicData.ServerID;
			Assert.True(host.Player.Click(GameHost.Map + "Right/BT_Setting"));
			Assert.True(host.Player.Click(Setting + "BT_Delete"));
			host.Player.Run(0.2f);
			// Button(Clone)[2] is the message box's second button, which goes on with the
			// deletion.
			Assert.True(host.Player.Click(Box + "Buttons/Button(Clone)[2]"));
			Assert.True(host.Player.RunUntil(() => host.Player.Find("UI_GameOver/FR1") != null, 8));
			Assert.StartsWith("You have walked away", host.Player.Find("UI_GameOver/FR1/LB_Des").GetComponent<UILabel>().text);
			Assert.True(host.Player.Click("UI_GameOver/FR1"));
			Assert.True(host.Player.Click("UI_GameOver/FR2/BT_OK"));
			Assert.True(host.Player.RunUntil(() => host.Player.Find("UI_Start/Anchor_Center/Start/BT_Start") != null, 10));
			// Deletion removes the account on the server, so the next login makes a new one with a
			// different ServerID.
			Assert.Equal(0, host.Servers.Accounts.Count);

			host.LoginToMap();
			Assert.NotEqual(role, PlayerData.Instance.BasicData.ServerID);
			Assert.Equal(1, host.Servers.Accounts.Count);
		}
	}

	[Fact]
	public void NoMercenaries_TheGameOverScreenShowsAtLogin()
	{
		using (GameHost host = Host())
		{
			// Clearing the new account's mercenaries makes the login lead to the game-over screen
			// instead of the main map.
			host.Servers.Accounts.NewAccount.Mercenaries.Clear();
			host.StartToLogin();
			host.Player.Click("UI_Provision/Anchor_Center/BT_OK");
			Assert.True(host.Player.Click("UI_Start/Anchor_Center/Start/BT_Start"));
			Assert.True(host.Player.RunUntil(() => host.Player.Find("UI_GameOver/FR1") != null, 20));
			Assert.Equal("Your last mercenary has fallen. No one is left to hold the refuge.", host.Player.Find("UI_GameOver/FR1/LB_Des").GetComponent<UILabel>().text);
			Assert.Null(host.Player.Find("UI_Main/Anchor_Center"));
		}
	}

	[Fact]
	public void GmTool_SetsAFlagQueriesItRunsDeadTideTestWavesSetsABattleAndTriggersAnEvent()
	{
		using (GameHost host = Host())
		{
			// GmPrivilege 1 on the new account lets the GM button be tapped on the map.
			host.Servers.Accounts.NewAccount.GmPrivilege = 1;
			host.LoginToMap();
			Assert.True(host.Player.Click(GameHost.Map + "MapPanel/ResPoint/BT_GM"));
			host.Player.Run(0.2f);
			// Pressing battle with the fields still empty must give the stage-or-params error
			// before valid input is typed.
			Assert.True(host.Player.Click("UI_GMTool/Anchor_Center/Battle/BT_Battle"));
			Assert.True(Says(host, "Stage Error OR Prams Error"));
			// The Highway area with stage 5 and param 1 is expected to set CurrentStage 5 on
			// resource point 3000002.
			Assert.True(host.Player.Type("UI_GMTool/Anchor_Center/Battle/List_Res", "Highway"));
			Assert.True(host.Player.Type("UI_GMTool/Anchor_Center/Battle/IP_Stage", "5"));
			Assert.True(host.Player.Type("UI_GMTool/Anchor_Center/Battle/IP_Pram", "1"));
			Assert.True(host.Player.Click("UI_GMTool/Anchor_Center/Battle/BT_Battle"));
			Assert.True(host.Player.RunUntil(() => Says(host, "成功设置战斗信息"), 5));
			Assert.Equal(5, Account(host).ResourcePoints.Single(p => p.Id == 3000002).CurrentStage);

			// Triggering event 1 puts its marker EventRoot/1 on the map, and that marker is tapped
			// after the tool closes to show the event's text.
			Assert.True(host.Player.Type("UI_GMTool/Anchor_Center/Event/IP_ID", "1"));
			Assert.True(host.Player.Click("UI_GMTool/Anchor_Center/Event/BT_Tirgger"));
			Assert.True(host.Player.RunUntil(() => Says(host, "成功触发事件") && host.Player.Find(GameHost.Map + "MapPanel/EventRoot/1") != null, 5));
			// Flag 3 set to 7 is stored as 7f in GmFlags[3], and the check on index 3 reports the
			// same 7 inside colour markup.
			Assert.True(host.Player.Type("UI_GMTool/Anchor_Center/Flag/IP_ChangeIndex", "3"));
			Assert.True(host.Player.Type("UI_GMTool/Anchor_Center/Flag/IP_ChangeVal", "7"));
			Assert.True(host.Player.Click("UI_GMTool/Anchor_Center/Flag/BT_Change"));
			Assert.True(host.Player.RunUntil(() => Says(host, "成功设置flag"), 5));
			Assert.Equal(7f, Account(host).GmFlags[3]);

			Assert.True(host.Player.Type("UI_GMTool/Anchor_Center/Flag/IP_CheckIndex", "3"));
			Assert.True(host.Player.Click("UI_GMTool/Anchor_Center/Flag/BT_Check"));
			Assert.True(host.Player.RunUntil(() => Says(host, "要查询的Flag现在被标记为：[00ff00]7[-]"), 5));

			// Two test waves are expected to leave three entries in the dead-tide path.
			Assert.True(host.Player.Type("UI_GMTool/Anchor_Center/Waves/IP_Num", "2"));
			Assert.True(host.Player.Click("UI_GMTool/Anchor_Center/Waves/BT_Test"));
			Assert.True(host.Player.RunUntil(() => Says(host, "OK"), 5));
			Assert.Equal(3, PlayerData.Instance.DeadTideData.path.Count);

			Assert.True(host.Player.Click("UI_GMTool/Anchor_Center/BT_Close"));
			// The tap is retried inside RunUntil until the event marker takes it or 5 seconds
			// pass.
			Assert.True(host.Player.RunUntil(() => host.Player.Click(GameHost.Map + "MapPanel/EventRoot/1"), 5));
			Assert.True(host.Player.RunUntil(() => host.Label("UI_Event/Anchor_Center/Desc/L") == "A truck lies on its side by the road. Its cab is shut, and nothing moves around it.", 5));
		}
	}
}
