/*
 * Walks the new-player tutorial against servers seeded from TutorialAccount.json, starting each
 * test at a chosen Guide.MainStep so that it covers one stretch of the guide. Host builds the host
 * without servers, resets PlayerData and starts the servers from that file. Tap and TapTip wait
 * for the loading overlay to go, and for a given tip word, before tapping, so no tap lands while a
 * server reply is pending. Progress is checked both on screen and in the account's Guide state,
 * and Restart checks that a stretch resumes on the next launch.
 */
using GameServer;

public class TutorialTests
{
	/// <summary>
	/// Paths into the story panel and the guidance overlay; Highlight is the outlined mask item the
	/// guide asks the player to tap next.
	/// </summary>
	private const string Drama = "UI_Drama/Anchor_Center/";
	private const string Input = Drama + "Name/Show/Input";
	private const string Card = Drama + "Name/Tween/";
	private const string Tip = "UI_Guidance/Anchor_Center/TipPanel";
	private const string TipText = Tip + "/Tip/Tip/SP_BG/Label";
	private const string Highlight = "UI_Guidance/Anchor_Center/MASK/MASKITEM(Clone)/OUTLINE";

	/// <summary>The servers with new accounts made from the tutorial's account file (the tutorial's first step, no branch done).</summary>
	private static GameHost Host()
	{
		PlayerData.RestData();
		// Passing false keeps the servers from starting with their default accounts, so they can
		// be started from the tutorial's account file instead.
		GameHost host = new GameHost(false);
		host.StartServers(Path.Combine(AppContext.BaseDirectory, "TutorialAccount.json"));
		return host;
	}

	private static AccountState Account(GameHost host)
	{
		// The naming test adds an account for another-device to hold a name; skipping it leaves
		// the tested player's account as the single match.
		return host.Servers.Accounts.All().Single(a => a.PlatformId != "another-device").State;
	}

	/// <summary>A tap once the game is not waiting for the server (its loading overlay blocks taps).</summary>
	private static void Tap(GameHost host, string path, float seconds = 5)
	{
		// The tap is tried again through the wait until it succeeds, so an overlay or a panel
		// still opening only delays it; on timeout the message names the path.
		Assert.True(host.Player.RunUntil(() => host.Player.Find("UI_WaiteLoading") == null && host.Player.Click(path), seconds), "no tappable " + path);
	}

	private static void TapTip(GameHost host, int word, float seconds = 5)
	{
		// On timeout the message includes the guide's current step, so a stuck tutorial shows
		// where it stopped.
		Assert.True(host.Player.RunUntil(() => host.Label(TipText) == Language.Instance.GetWord(word), seconds), "no tip " + word + " at step " + Globals.MGuidanceManager.CurrentStep);
		Tap(host, Tip);
	}

	[Fact]
	public void NewAccount_TheStoryShowsAndTappingThroughItReachesTheName()
	{
		using (GameHost host = Host())
		{
			host.LoginToMap();
			// The three story lines must come in this order, each advanced by tapping the text,
			// and MainStep stays 0 until a name is set.
			foreach (int word in new[] { 1008101, 1008102, 1008103 })
			{
				Assert.True(host.Player.RunUntil(() => host.Label(Drama + "Text/LB_Text") == Language.Instance.GetWord(word), 10), "no story line " + word);
				Tap(host, Drama + "Text");
			}
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Input) != null, 5));
			Assert.Null(host.Player.Find(Drama + "Text"));
			Assert.Equal(0, Account(host).Guide.MainStep);
		}
	}

	[Fact]
	public void Naming_AHeldNameIsRefused_AFreeOneShowsOnTheCardWithThePlayerCode_AndComesBackAfterARestart()
	{
		using (GameHost host = Host())
		{
			// MainStep 200 starts at the naming step; a second account already holding the first
			// name lets the server's refusal be seen.
			host.Servers.Accounts.NewAccount.Guide.MainStep = 200;
			host.Servers.Accounts.Create(4, "another-device", 0).State.Name = "Mara";
			host.LoginToMap();
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Input) != null, 5));
			Assert.True(host.Player.Type(Input, "Mara"));
			// After a second, the refused name shows no card and the account's name stays empty.
			host.Player.Run(1);
			Assert.Null(host.Player.Find(Card + "LB_Name"));
			Assert.Equal("", Account(host).Name);

			Assert.True(host.Player.Type(Input, "Alex"));
			Assert.True(host.Player.RunUntil(() => host.Label(Card + "LB_Name") == "Alex", 5));
			// The card's ID is the account's PlayerId padded to ten digits, so 42 would show as
			// 0000000042.
			uint code = host.Servers.Accounts.All().Single(a => a.State == Account(host)).PlayerId;
			Assert.Equal(code.ToString().PadLeft(10, '0'), host.Label(Card + "LB_ID"));
			Assert.Null(host.Player.Find(Input));
			Assert.Equal("Alex", Account(host).Name);
			Tap(host, Drama + "Name/Tween");
			Assert.True(host.Player.RunUntil(() => host.Label(Drama + "Text/LB_Text") == Language.Instance.GetWord(1008104), 10));

			// After the restart, the name comes back from the server and the guide resumes at the
			// story line that follows naming.
			host.Restart();
			Assert.Equal("Alex", PlayerData.Instance.BasicData.Name);
			Assert.True(host.Player.RunUntil(() => host.Label(Drama + "Text/LB_Text") == Language.Instance.GetWord(1008104), 10));
			Tap(host, Drama + "Text");
			TapTip(host, 1008105);
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Highlight) != null, 5));
		}
	}

	[Fact]
	public void Walk_TheFirstFightsWithTheHelicopter_AndTheDiary_ToTheSearch()
	{
		using (GameHost host = Host())
		{
			// MainStep 400 starts right after naming; the walk goes through the first fights to
			// the search at step 1200, with heroes 1003, 1005 and 1008 in the first formation.
			host.Servers.Accounts.NewAccount.Guide.MainStep = 400;
			host.LoginToMap();
			Tap(host, Highlight);
			Tap(host, Highlight);
			TapTip(host, 1008106, 20);
			TapTip(host, 1008107, 20);
			Tap(host, Highlight);
			TapTip(host, 1008108, 20);
			int touches = 0;
			// Zombies are touched in turn by touches++ modulo their count (with three: 0, 1, 2, 0,
			// ...) until the guide reaches step 100421.
			Assert.True(host.Player.RunUntil(() =>
			{
				Monster[] zombies = UnityEngine.Object.FindObjectsOfType<Monster>();
				return host.Player.Touch(zombies[touches++ % zombies.Length].name, 2) && Globals.MGuidanceManager.CurrentStep == 100421;
			}, 15), "no attack at step " + Globals.MGuidanceManager.CurrentStep);
			// A battle's end can take long, so the result screen's OK gets 60 seconds.
			Tap(host, "UI_Account/Anchor_Center/FR_Account/BT_OK", 60);
			TapTip(host, 1008109);
			Tap(host, Highlight);
			Tap(host, "UI_Sign/Anchor_Center/FR_Book/Diary");
			Tap(host, "UI_Sign/Anchor_Center/FR_Book/Diary");
			Tap(host, "UI_Sign/Anchor_Center/FR_Sign/T/BT_Close");
			TapTip(host, 1008110);
			Tap(host, Highlight);
			Assert.Equal("Hospital · Easy", host.Label("UI_Unlimited/Anchor_Center/Normal/Title/LB_Name"));
			Tap(host, "UI_Unlimited/Anchor_Center/FR_HeroList/SV_Hero/GD/1008");
			host.Player.Run(1);
			Tap(host, Highlight);
			TapTip(host, 1008111, 20);
			Tap(host, "UI_Account/Anchor_Center/FR_Account/BT_OK", 60);
			Assert.True(host.Player.RunUntil(() => Account(host).Guide.MainStep == 1200 && host.Player.Find(Highlight) != null, 5));
			Assert.Equal(new[] { 1003, 1005, 1008, 0, 0 }, Account(host).Formations[0]);
		}
	}

	[Fact]
	public void Walk_TheSearchAndTheAreasToTheEnd_ResumingAfterARestart()
	{
		using (GameHost host = Host())
		{
			// The hospital won, the areas ahead taken before: their wins are not waited for.
			AccountState start = host.Servers.Accounts.NewAccount;
			// Points with Id 3000016 and up are also set Colorful with a SafeTime of 86400
			// seconds, one day.
			start.Guide.MainStep = 1200;
			foreach (ResPointState p in start.ResourcePoints)
			{
				p.AttackedOnce = true;
				if (p.Id >= 3000016) { p.Status = ResPointStatus.Colorful; p.SafeTime = 86400; }
			}
			host.LoginToMap();
			Tap(host, Highlight);
			Assert.True(host.Player.RunUntil(() => host.Player.Find("UI_SecondaryRes/Anchor_Center/Start/BT_Gather") != null, 5));
			TapTip(host, 1008112);
			for (int i = 0; i < 4; i++) { Tap(host, Highlight); host.Player.Run(0.1f); }
			TapTip(host, 1008113);
			// Gathering on 3000017 has started, so GatherStart is not 0; the next tips end it,
			// putting GatherStart back to 0 with MainStep at 1300.
			Assert.NotEqual(0, Account(host).ResourcePoints.Single(p => p.Id == 3000017).GatherStart);
			Tap(host, Highlight);
			TapTip(host, 1008114);
			Assert.True(host.Player.RunUntil(() => Account(host).ResourcePoints.Single(p => p.Id == 3000017).GatherStart == 0 && Account(host).Guide.MainStep == 1300, 5));

			// After a restart at step 1300 no guide overlay shows; the test opens and closes areas
			// 3000002, 3000003 and 3000001 and then expects tip 1008115.
			host.Restart();
			Assert.Null(host.Player.Find("UI_Guidance"));
			foreach (int area in new[] { 3000002, 3000003, 3000001 })
			{
				Tap(host, GameHost.Map + "MapPanel/ResPoint/" + area);
				Tap(host, "UI_Unlimited/Anchor_Center/BT_Close");
			}
			TapTip(host, 1008115);
			Tap(host, Highlight);
			// The areas are tapped in this order; the guide then ends at MainStep 8500, and the
			// same value is expected as the analytics user level.
			foreach (int area in new[] { 3000004, 3000005, 3000007, 3000008, 3000006, 3000009, 3000010, 3000012, 3000013, 3000011, 3000014, 3000015 })
			{
				Tap(host, GameHost.Map + "MapPanel/ResPoint/" + area);
				host.Player.Run(0.1f);
			}
			TapTip(host, 1008116);
			Assert.True(host.Player.RunUntil(() => Account(host).Guide.MainStep == 8500, 5));
			Assert.Equal(8500, Umeng.GA.UserLevel);
			Assert.Null(host.Player.Find("UI_Guidance"));
		}
	}

	[Fact]
	public void BranchTip_TheFirstLookAtAMercenaryShowsItOnce()
	{
		using (GameHost host = Host())
		{
			// At 8500 the main guide is done, so only branch tips remain; the first mercenary view
			// shows tip 1008201 and sets BranchFlags[2] to '1', which keeps the tip from showing
			// again.
			host.Servers.Accounts.NewAccount.Guide.MainStep = 8500;
			host.LoginToMap();
			Tap(host, GameHost.Map + "ListBottom/BT_Mercenary");
			TapTip(host, 1008201);
			Assert.True(host.Player.RunUntil(() => host.Player.Find("UI_Guidance") == null, 5));
			// The length check keeps the index from throwing while the flags string is still
			// short.
			Assert.True(host.Player.RunUntil(() => Account(host).Guide.BranchFlags.Length > 2 && Account(host).Guide.BranchFlags[2] == '1', 5));
			Tap(host, "UI_Mercenary/Anchor_Center/BT_Close");
			Tap(host, GameHost.Map + "ListBottom/BT_Mercenary");
			host.Player.Run(1);
			Assert.NotNull(host.Player.Find("UI_Mercenary"));
			Assert.Null(host.Player.Find("UI_Guidance"));
		}
	}

	[Fact]
	public void Naming_ADotOrASingleLetterGetsTheClientsRefusalAndNothingIsSent()
	{
		using (GameHost host = Host())
		{
			host.Servers.Accounts.NewAccount.Guide.MainStep = 200;
			host.LoginToMap();
			bool sent = false;
			// This handler records any name request that reaches the game server; both invalid
			// names must be refused on the client.
			host.Servers.Game.Register(MsgIds.SetNameReq, (session, request) => sent = true);
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Input) != null, 5));
			Assert.True(host.Player.Type(Input, "Al.x"));
			Assert.Equal("A name can't hold brackets, quotes, dots, signs or slashes.", host.Label("UI_Message/Anchor_Top/FR_MessageLabel(Clone)/Label"));
			Assert.True(host.Player.Type(Input, "A"));
			// The second refusal shows in the second message label, Clone[2].
			Assert.Equal("The name is too short.", host.Label("UI_Message/Anchor_Top/FR_MessageLabel(Clone)[2]/Label"));
			host.Player.Run(0.5f);
			Assert.False(sent);
			Assert.NotNull(host.Player.Find(Input));
		}
	}
}
