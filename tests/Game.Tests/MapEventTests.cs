/*
 * Exercises map features (random events, a fight event, the dead tide, the oil well and map
 * pieces). Each test seeds the server's new-account template before login, drives the client UI,
 * then checks both what the client shows and the stored account. NewAccount returns that template,
 * so edits to it matter only before LoginToMap creates the account. Account returns the single
 * stored account afterwards. Tap retries a click until it lands, and Dig runs the oil-well dig
 * dialog with a chosen number of depth steps.
 */
using GameServer;

public class MapEventTests
{
	private const string Event = "UI_Event/Anchor_Center/";
	private const string Well = "UI_OilWell/Anchor_Center/";
	private const string Amount = "UI_AmountSet/Anchor_Center/";
	private const string Box = "UI_MessageBox/Anchor_Center/FR_MessageBox/";

	/// <summary>What a new account starts from (changed before the login makes it).</summary>
	private static AccountState NewAccount(GameHost host)
	{
		// Edits here apply only to accounts created after them, so tests make them before
		// LoginToMap.
		return host.Servers.Accounts.NewAccount;
	}

	/// <summary>The one account the test's login made.</summary>
	private static AccountState Account(GameHost host)
	{
		// Index 0 holds because each test's login makes exactly one account. Called before login,
		// the list is empty and this throws.
		return host.Servers.Accounts.All()[0].State;
	}

	private static void Tap(GameHost host, string path, float seconds = 5)
	{
		// Click returns false until the target exists and takes the tap, so retrying lets screens
		// appear. The message names the path that never became tappable.
		Assert.True(host.Player.RunUntil(() => host.Player.Click(path), seconds), "no tappable " + path);
	}

	private static void Dig(GameHost host, int steps)
	{
		Tap(host, GameHost.Map + "MapPanel/OilWell");
		Tap(host, Well + "Start/BT_Mine");
		// Each right step deepens the dig and raises its cost. As the tests show, one step means
		// 100 m and 60 oil to finish now, and five steps mean 500 m and 300 oil.
		for (int i = 0; i < steps; i++) Tap(host, Amount + "BT_Right");
		Tap(host, Amount + "BT_OK");
		// The Runing panel's OK button appears only once the dig has started.
		Assert.True(host.Player.RunUntil(() => host.Player.Find(Well + "Runing/BT_OK") != null, 5));
	}

	[Fact]
	public void RandomEvent_StoryOptionAndRewardInTheBag_MarkerGoes()
	{
		using (GameHost host = new GameHost())
		{
			// Seeds event 1 at a set map position. Its marker is found under EventRoot by that id.
			NewAccount(host).RandomEvents.Add(new RandomEventState { Id = 1, X = -700, Y = -40 });
			host.LoginToMap();
			Tap(host, GameHost.Map + "MapPanel/EventRoot/1");
			Assert.True(host.Player.RunUntil(() => host.Label(Event + "Desc/L") != null, 5));
			Assert.Equal("A truck lies on its side by the road. Its cab is shut, and nothing moves around it.", host.Label(Event + "Desc/L"));

			// Tapping the description moves the story on to its option buttons.
			Tap(host, Event + "Desc");
			Assert.True(host.Player.RunUntil(() => host.Label(Event + "Options/1/L") != null, 5));
			Assert.Equal("Search the truck", host.Label(Event + "Options/1/L"));
			Assert.Equal("Leave it be", host.Label(Event + "Options/2/L"));

			Tap(host, Event + "Options/1");
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Event + "Drop/PL_Close/BT_Close") != null, 10));
			Assert.Equal("Under the seat you find tins of food, still sealed.", host.Label(Event + "Desc/L"));
			Assert.Equal("Canned food", host.Label(Event + "Drop/Panel/GD/Item(Clone)/Name"));
			Assert.Equal("3", host.Label(Event + "Drop/Panel/GD/Item(Clone)/Count"));
			Tap(host, Event + "Drop/PL_Close/BT_Close");
			// Closing the drop panel is what ends the event screen.
			Assert.True(host.Player.RunUntil(() => host.Player.Find("UI_Event") == null, 5));

			Assert.Null(host.Player.Find(GameHost.Map + "MapPanel/EventRoot/1"));
			// The reward must reach both places: three of item 103 in the client's bag and in the
			// stored account. The event must also be removed from the stored list.
			Assert.Equal(3, PlayerData.Instance.GetItemNum(103));
			Assert.Equal(3, Account(host).Items.Find(i => i.Id == 103).Count);
			Assert.Empty(Account(host).RandomEvents);
		}
	}

	[Fact]
	public void FightEvent_OnTheMapEventsAccount_GoesOnToARandomEventFight()
	{
		using (GameHost host = new GameHost(false))
		{
			// Uses a separate seed file whose account already carries event 2, a fight event that
			// this test opens.
			host.StartServers(Path.Combine(AppContext.BaseDirectory, "MapEvents.json"));
			host.LoginToMap();
			Assert.Equal("xue_1", host.Player.Find(GameHost.Map + "MapPanel/EventRoot/2/Down").GetComponent<UISprite>().spriteName);

			Tap(host, GameHost.Map + "MapPanel/EventRoot/2");
			Assert.True(host.Player.RunUntil(() => host.Label("UI_Unlimited/Anchor_Center/Normal/Title/LB_Name") == "Highway · Easy", 5));
			Tap(host, "UI_Unlimited/Anchor_Center/BT_Fight");
			Assert.True(host.Player.RunUntil(() => host.Player.Find("UI_Fight/Anchor_Center/BT_Escape") != null, 20));
			// Compares both values at once: the fight must start as a random-event fight at
			// resource point 3000002.
			Assert.Equal((EFightType.RANDOM_EVENT, 3000002), (BattleManager.Instance.FightType, BattleManager.Instance.ResPointID));
		}
	}

	[Fact]
	public void DeadTide_WarningRefugeSweepAndItsLossesAndGains()
	{
		using (GameHost host = new GameHost())
		{
			AccountState start = NewAccount(host);
			// The tide starts in its warning phase. Its Items are signed deltas applied when it
			// ends. Item 3 at -100 takes food from 1000 to 900, and item 1 at +500 takes money
			// from 10000 to 10500, as the labels below confirm.
			start.DeadTide = new DeadTideState
			{
				Status = DeadTideStatus.Warning,
				KeepTime = 8,
				Path = { new float[] { -1060, 60 }, new float[] { -980, 60 }, new float[] { -900, 60 } },
				Items = { new ItemStack { Id = 3, Count = -100 }, new ItemStack { Id = 1, Count = 500 } },
			};
			// The endless mode open: the hospital is no refuge (the refuge screen has the three main points).
			start.ResourcePoints.Find(p => p.Id == 3000016).Type = ResPointType.Endless;
			start.ResourcePoints.Find(p => p.Id == 3000017).Status = ResPointStatus.Red;
			host.LoginToMap();

			Tap(host, GameHost.Map + "WaveTime");
			Assert.True(host.Player.RunUntil(() => host.Player.Find("UI_Wave/Anchor_Center/Start") != null, 5));
			Assert.Equal("The dead tide is coming! Choose a refuge for your people.", host.Label("UI_Wave/Anchor_Center/Start/BG/Title"));
			Assert.Equal("Farmhouse", host.Label("UI_Wave/Anchor_Center/Start/NAMES/0"));
			Tap(host, "UI_Wave/Anchor_Center/Start/BTS/BT_Farm");
			// Choosing the farm must be stored on the server as refuge 3000001.
			Assert.True(host.Player.RunUntil(() => Account(host).DeadTide.RefugeId == 3000001, 5));
			Tap(host, "UI_Wave/Anchor_Center/BT_Close");

			string highway = GameHost.Map + "MapPanel/ResPoint/3000002/Warn/hand";
			Assert.Equal("redHand", host.Player.Find(highway).GetComponent<UISprite>().spriteName);
			// As the tide sweeps past, the highway's hand turns from red to green, and the stored
			// status must follow.
			Assert.True(host.Player.RunUntil(() => host.Player.Find(highway).GetComponent<UISprite>().spriteName == "greenHand", 20));
			Assert.True(host.Player.RunUntil(() => Account(host).ResourcePoints.Find(p => p.Id == 3000002).Status == ResPointStatus.Green, 5));

			Assert.True(host.Player.RunUntil(() => host.Player.Find("UI_Wave/Anchor_Center/Over") != null, 20));
			Assert.Equal("Your people sheltered in the refuge and came through safely.", host.Label("UI_Wave/Anchor_Center/Over/BG/L"));
			Assert.Equal("100", host.Label("UI_Wave/Anchor_Center/Over/SV_Item/GD_Item/3/LB_Amount"));
			// A negative amount is drawn with the hong_jiantou sprite.
			Assert.Equal("hong_jiantou", host.Player.Find("UI_Wave/Anchor_Center/Over/SV_Item/GD_Item/3/SP_Des").GetComponent<UISprite>().spriteName);
			Assert.Equal("500", host.Label("UI_Wave/Anchor_Center/Over/SV_Item/GD_Item/1/LB_Amount"));
			Tap(host, "UI_Wave/Anchor_Center/BT_Close");

			Assert.True(host.Player.RunUntil(() => host.Player.Find("UI_Wave") == null, 5));
			Assert.Equal("900", host.Label(GameHost.Map + "GD/TA_Food/LB_Num"));
			Assert.Equal("10500", host.Label(GameHost.Map + "GD/TA_Money/LB_Num"));
			// The refuge's collider is enabled again after the tide, so the farm can be tapped.
			Assert.True(host.Player.Find(GameHost.Map + "MapPanel/ResPoint/3000001").GetComponent<BoxCollider>().enabled);
			// With the tide over, the wave timer leaves the map and the stored status becomes
			// Safe.
			Assert.Null(host.Player.Find(GameHost.Map + "WaveTime"));
			AccountState account = Account(host);
			Assert.Equal(DeadTideStatus.Safe, account.DeadTide.Status);
			Assert.Equal(900, account.Food);
			Assert.Equal(10500, account.Money);
		}
	}

	[Fact]
	public void OilWell_DigFinishNowForOilThenGiveUp()
	{
		using (GameHost host = new GameHost())
		{
			// Tip 1 with one layer of 120 makes the first opening show the last dig's result.
			// Dismissing it must clear Tip on the server.
			NewAccount(host).OilWell = new OilWellState { Status = 1, X = -1400, Y = 40, Tip = 1, Layers = { 120 } };
			host.LoginToMap();
			Tap(host, GameHost.Map + "MapPanel/OilWell");
			Assert.True(host.Player.RunUntil(() => host.Label(Box + "Label") == "The last dig is done. The oil it found is in your stores.", 5));
			Tap(host, Box + "Close(Clone)");
			Assert.True(host.Player.RunUntil(() => Account(host).OilWell.Tip == 0, 5));
			Tap(host, Well + "BT_Close");

			Dig(host, 1);
			Assert.Equal("60", host.Label(Well + "Runing/TA_Oil/LB_Num"));
			Tap(host, Well + "Runing/BT_OK");
			Assert.True(host.Player.RunUntil(() => host.Label(Box + "Label") == "Finish the dig now for 60 oil?", 5));
			Tap(host, Box + "Buttons/Button(Clone)[2]");
			// Finishing now costs 60 oil and adds the layer's 120: 100 - 60 + 120 = 160 stored
			// oil, at depth 100.
			Assert.True(host.Player.RunUntil(() => host.Label(Well + "LB_Depth") == "Depth: 100 m", 5));
			Assert.Equal("Oil found: 120", host.Label(Well + "LB_Oil"));
			Assert.Equal(160, Account(host).Oil);
			Assert.Equal(100, Account(host).OilWell.CurrentDepth);

			Tap(host, Well + "Start/BT_GiveUp");
			Tap(host, Box + "Buttons/Button(Clone)[2]");
			Assert.True(host.Player.RunUntil(() => host.Player.Find("UI_OilWell") == null, 5));
			Assert.Null(host.Player.Find(GameHost.Map + "MapPanel/OilWell"));
			Assert.Equal("160", host.Label(GameHost.Map + "GD/TA_Oil/LB_Num"));
			// Food ended at 900, against the 1000 a new account starts with.
			Assert.Equal("900", host.Label(GameHost.Map + "GD/TA_Food/LB_Num"));
			// Giving up sets the stored well status to 0 and removes the well from the map.
			Assert.Equal(0, Account(host).OilWell.Status);
		}
	}

	[Fact]
	public void MapPieces_DrawTheTownOpen()
	{
		using (GameHost host = new GameHost())
		{
			AccountState start = NewAccount(host);
			// One piece item 301, and points 3000012 to 3000015 each one piece short at 11, so
			// drawing the piece completes area 3.
			start.Items.Add(new ItemStack { Id = 301, Count = 1 });
			foreach (ResPointState p in start.ResourcePoints.FindAll(p => p.Id >= 3000012 && p.Id <= 3000015)) p.ActivePieces = 11;
			host.LoginToMap();
			string drawer = GameHost.Map + "MapPanel/AreaMask/3/P/MapPG/";
			Assert.Equal("1", host.Label(drawer + "LB"));
			// Point 3000011 stays hidden until the area is drawn open.
			Assert.Null(host.Player.Find(GameHost.Map + "MapPanel/ResPoint/3000011"));

			Tap(host, drawer + "3");
			Assert.True(host.Player.RunUntil(() => host.Player.Find("UI_MapLoader") != null, 5));
			Assert.True(host.Player.RunUntil(() => host.Player.Find("UI_MapLoader") == null && host.Player.Find(GameHost.Map + "MapPanel/ResPoint/3000011") != null, 10));
			Assert.Null(host.Player.Find(drawer + "3"));
			Assert.Equal(0, PlayerData.Instance.GetItemNum(301));
			Assert.Null(Account(host).Items.Find(i => i.Id == 301));
			// Drawing spends item 301 on both sides and raises ActivePieces on every point in the
			// area from 11 to 12.
			Assert.All(Account(host).ResourcePoints.FindAll(p => p.Id >= 3000012 && p.Id <= 3000015), p => Assert.Equal(12, p.ActivePieces));
		}
	}

	[Fact]
	public void FinishNowWithoutTheOil_ShowsTheRefusalAndSendsNothing()
	{
		using (GameHost host = new GameHost())
		{
			// A fresh well with no tip and no layers. The account holds only 100 oil, less than a
			// five-step finish costs.
			NewAccount(host).OilWell = new OilWellState { Status = 1, X = -1400, Y = 40 };
			host.LoginToMap();
			Dig(host, 5);
			// Five steps put the finish-now cost at 300 oil, above the 100 held.
			Assert.Equal("300", host.Label(Well + "Runing/TA_Oil/LB_Num"));

			Tap(host, Well + "Runing/BT_OK");
			Assert.True(host.Player.RunUntil(() => host.Label("UI_Message/Anchor_Top/FR_MessageLabel(Clone)/Label") == "You do not have enough oil to finish the dig now.", 5));
			// Runs a while longer to show that no confirm box follows the refusal.
			host.Player.Run(1);
			Assert.Null(host.Player.Find(Box + "Label"));
			Assert.Equal(100, Account(host).Oil);
			// DestDepth 500 shows the dig itself started. Oil unchanged and CurrentDepth still 0
			// show that no finish request took effect.
			Assert.Equal(500, Account(host).OilWell.DestDepth);
			Assert.Equal(0, Account(host).OilWell.CurrentDepth);
		}
	}
}
