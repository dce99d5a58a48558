/*
 * Drives the backpack, collection, handbook, refugee, trade and private-store screens by clicking
 * widget paths on the running client, then checks both the labels shown and the account state the
 * server keeps. Each test builds its own GameHost, logs in to the map, and walks paths built from
 * the panel prefixes below. Tap fails the test at the first click that does not land. State and
 * Held read the server's first account as the player's.
 */
using GameServer;

public class BackpackTests
{
	private const string Bag = "UI_Backpack/Anchor_Center/";
	private const string Amount = "UI_AmountSet/Anchor_Center/";
	private const string Album = "UI_Collection/FR/";
	private const string Book = "UI_HandBook/FR/";
	private const string People = "UI_People/Anchor_Center/";
	private const string Trade = "UI_Trade/Anchor_Center/";
	private const string Box = "UI_MessageBox/Anchor_Center/FR_MessageBox/";
	private const string Message = "UI_Message/Anchor_Top/FR_MessageLabel(Clone)/Label";

	/// <summary>
	/// Index 0 is taken as the player's account because each test logs in only once on a fresh
	/// host.
	/// </summary>
	private static AccountState State(GameHost host)
	{
		return host.Servers.Accounts.All()[0].State;
	}

	/// <summary>
	/// A used-up or sold-out item has no stack, so it counts as 0 instead of failing on null.
	/// </summary>
	private static int Held(GameHost host, int item)
	{
		ItemStack stack = State(host).Items.Find(i => i.Id == item);
		return stack == null ? 0 : stack.Count;
	}

	/// <summary>
	/// The path is the assert message, so a failed run names the widget that could not be clicked.
	/// </summary>
	private static void Tap(GameHost host, string path, int times = 1)
	{
		for (int i = 0; i < times; i++) Assert.True(host.Player.Click(path), path);
	}

	/// <summary>
	/// The Drug tab lists 102 but not the crate 201, and the Other tab selects the crate. Using it
	/// lists 2 of item 101 and raises food from 1000 to 1100. Back on the All tab, 101 shows 7, so
	/// 5 were held before, and the crate's stack is gone both on screen and on the server.
	/// </summary>
	[Fact]
	public void Backpack_TabsSortItemsAndAGiftBoxGivesItsContents()
	{
		using (GameHost host = new GameHost())
		{
			host.LoginToMap();
			Tap(host, GameHost.Map + "ListBottom/BT_Package");
			Tap(host, Bag + "BTS/BT_Drug");
			Assert.NotNull(host.Player.Find(Bag + "FR_Goods/GD/102"));
			Assert.Null(host.Player.Find(Bag + "FR_Goods/GD/201"));
			Tap(host, Bag + "BTS/BT_Other");
			Assert.Equal("Other", host.Label(Bag + "BTS/BT_Select/Label"));
			Tap(host, Bag + "FR_Goods/GD/201");
			Assert.Equal("Supply crate", host.Label(Bag + "Info/LB_Name"));
			Tap(host, Bag + "BT_Use");
			// The gift list is polled for up to 5 seconds rather than read at once after BT_Use.
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Bag + "GiftUseInfo/Root/GiftInfoList/GD/101") != null, 5));
			Assert.Equal("2", host.Label(Bag + "GiftUseInfo/Root/GiftInfoList/GD/101/LB_Count"));
			Assert.Equal("1100", host.Label(Bag + "Info/LB_Food"));
			Tap(host, Bag + "GiftUseInfo/Root/BT_Close");
			Tap(host, Bag + "BTS/BT_All");
			Assert.Equal("7", host.Label(Bag + "FR_Goods/GD/101/LB_Count"));
			Assert.Null(host.Player.Find(Bag + "FR_Goods/GD/201"));
			Assert.Equal(0, Held(host, 201));
			Assert.Equal(7, Held(host, 101));
			Assert.Equal(1100, State(host).Food);
		}
	}

	/// <summary>
	/// Three BT_Right taps set the amount to 3, and the preview reads 30, so one item 101 sells for
	/// 10. The 5 held drop to 2 and money rises from 10000 to 10030, in the bag and on the server
	/// alike.
	/// </summary>
	[Fact]
	public void Backpack_SellingThreeTakesThemAndPaysTheirPrice()
	{
		using (GameHost host = new GameHost())
		{
			host.LoginToMap();
			Tap(host, GameHost.Map + "ListBottom/BT_Package");
			Tap(host, Bag + "FR_Goods/GD/101");
			Tap(host, Bag + "BT_Sale");
			Tap(host, Amount + "BT_Right", 3);
			Assert.Equal("30", host.Label(Amount + "FR_Sale/LB_Money"));
			Tap(host, Amount + "BT_OK");
			// Waiting for UI_AmountSet to close gives the sale time to finish before the counts
			// are read.
			Assert.True(host.Player.RunUntil(() => host.Player.Find("UI_AmountSet") == null, 5));
			Assert.Equal("2", host.Label(Bag + "FR_Goods/GD/101/LB_Count"));
			Assert.Equal("10030", host.Label(Bag + "Info/LB_Money"));
			Assert.Equal(2, Held(host, 101));
			Assert.Equal(10030, State(host).Money);
		}
	}

	/// <summary>
	/// The album spans 2 pages. The first entry on page 2 opens a detail panel whose name, rarity
	/// label and sprite name belong to that keepsake.
	/// </summary>
	[Fact]
	public void Collection_PagesAndShowsAKeepsakesDetails()
	{
		using (GameHost host = new GameHost())
		{
			host.LoginToMap();
			Tap(host, GameHost.Map + "ListBottom/BT_Colloction");
			Assert.Equal("5", host.Label(Album + "LB_GlodNum"));
			Assert.Equal("540", host.Label(Album + "LB_Val"));
			Assert.Equal("1/2", host.Label(Album + "LB_Page"));
			Tap(host, Album + "BT_Right");
			Assert.Equal("2/2", host.Label(Album + "LB_Page"));
			Tap(host, Album + "FR_Items/GD/1");
			Assert.Equal("Family photo", host.Label("UI_CollectionDetail/FR_Detail/TW/LB_Name"));
			Assert.Equal("Common", host.Label("UI_CollectionDetail/FR_Detail/TW/LB_Degree"));
			Assert.Equal("PhotoA", host.Player.Find("UI_CollectionDetail/FR_Detail/TW/Normal/SP_Icon").GetComponent<UISprite>().spriteName);
		}
	}

	/// <summary>
	/// The NewZombie badge leaves the album as soon as the handbook opens. The account's HasNew
	/// flag is polled for up to 5 seconds at the end. The page label wraps the current page number
	/// in a colour tag. The second zombie lights its third move-speed point. The third zombie has
	/// no description and no AttributeInfo panel.
	/// </summary>
	[Fact]
	public void HandBook_PagesThroughTheZombiesAndReadingClearsTheNewBadge()
	{
		using (GameHost host = new GameHost())
		{
			host.LoginToMap();
			Tap(host, GameHost.Map + "ListBottom/BT_Colloction");
			Assert.NotNull(host.Player.Find(Album + "NewZombie"));
			Tap(host, Album + "BT_Zombies");
			Assert.Null(host.Player.Find(Album + "NewZombie"));
			Assert.Equal("[DCA200]1[-]/3", host.Label(Book + "LB_Page"));
			Assert.Equal("A slow walker. Dangerous in numbers.", host.Label(Book + "LB_Des"));
			Tap(host, Book + "BT_Right");
			Assert.Equal("A runner. It closes in before you reload.", host.Label(Book + "LB_Des"));
			Assert.NotNull(host.Player.Find(Book + "AttributeInfo/LB_MoveSpeed/Point/P3/On"));
			Tap(host, Book + "BT_Right");
			Assert.Equal("[DCA200]3[-]/3", host.Label(Book + "LB_Page"));
			Assert.Equal("", host.Label(Book + "LB_Des"));
			Assert.Null(host.Player.Find(Book + "AttributeInfo"));
			Assert.True(host.Player.RunUntil(() => !State(host).ZombieManual.HasNew, 5));
		}
	}

	/// <summary>
	/// 20 people cost 48 food a day. Driving two away previews 44 in the amount panel, and once the
	/// count label reads 18, the cost label and the server's People match that preview.
	/// </summary>
	[Fact]
	public void People_ShowsTheRoomAndDrivingTwoAwayLowersTheCount()
	{
		using (GameHost host = new GameHost())
		{
			host.LoginToMap();
			Tap(host, GameHost.Map + "ListBottom/BT_Refugee");
			Assert.Equal("20", host.Label(People + "People/Val"));
			Assert.Equal("48 food a day", host.Label(People + "Cost/Val"));
			Assert.NotNull(host.Player.Find(People + "room/Civilian(Clone)"));
			Tap(host, People + "BT_ShowDrive");
			Tap(host, Amount + "BT_Right", 2);
			Assert.Equal("44", host.Label(Amount + "FR_Drive/LB_Food"));
			Tap(host, Amount + "BT_OK");
			Assert.True(host.Player.RunUntil(() => host.Label(People + "People/Val") == "18", 5));
			Assert.Equal("44 food a day", host.Label(People + "Cost/Val"));
			Assert.Equal(18, State(host).People);

			// PushHunger sends a hunger of 50 to the client, which must show as a half-full
			// SL_Fall bar within 5 seconds.
			host.Servers.Game.PushHunger(host.Servers.Accounts.All()[0], 50);
			Assert.True(host.Player.RunUntil(() => host.Player.Find(People + "SL_Fall").GetComponent<UIProgressBar>().value == 0.5f, 5));
		}
	}

	/// <summary>
	/// TA_Food's add button opens the trade at 10 food per oil. Typing 30 previews 300, and the
	/// confirm box repeats both numbers. After its second button, oil goes from 100 to 70 and food
	/// from 1000 to 1300, on the map and on the server.
	/// </summary>
	[Fact]
	public void Trade_OilForFoodAtTheRateShown()
	{
		using (GameHost host = new GameHost())
		{
			host.LoginToMap();
			Tap(host, GameHost.Map + "GD/TA_Food/BT_Add");
			Assert.Equal("10", host.Label(Trade + "LB_Up"));
			Assert.True(host.Player.Type(Trade + "Input", "30"));
			Assert.Equal("300", host.Label(Trade + "LB/Label"));
			Tap(host, Trade + "BT_Trade");
			Assert.Equal("Trade 30 oil for 300 food?", host.Label(Box + "Label"));
			Tap(host, Box + "Buttons/Button(Clone)[2]");
			Assert.True(host.Player.RunUntil(() => host.Player.Find("UI_Trade") == null, 5));
			Assert.Equal("70", host.Label(GameHost.Map + "GD/TA_Oil/LB_Num"));
			Assert.Equal("1300", host.Label(GameHost.Map + "GD/TA_Food/LB_Num"));
			Assert.Equal(70, State(host).Oil);
			Assert.Equal(1300, State(host).Food);
		}
	}

	/// <summary>
	/// The client checks the typed amount against its own copy of the oil. So PushCounts must reach
	/// PlayerData before BT_Trade is tapped, which the wait on BasicData.Oil ensures. The refusal
	/// shows the message Oil instead of the confirm box. Half a second later the server still has
	/// 50 oil and 1000 food.
	/// </summary>
	[Fact]
	public void Trade_MoreOilThanHeldIsRefusedByTheClient()
	{
		using (GameHost host = new GameHost())
		{
			host.LoginToMap();
			Tap(host, GameHost.Map + "GD/TA_Food/BT_Add");
			Assert.True(host.Player.Type(Trade + "Input", "80"));
			// The oil is spent elsewhere while the trade is open: the 80 typed are now more than held.
			Account account = host.Servers.Accounts.All()[0];
			lock (account) account.State.Oil = 50;
			host.Servers.Game.PushCounts(account);
			Assert.True(host.Player.RunUntil(() => PlayerData.Instance.BasicData.Oil == 50, 5));
			Tap(host, Trade + "BT_Trade");
			Assert.Equal("Oil", host.Label(Message));
			Assert.Null(host.Player.Find(Box + "Label"));
			host.Player.Run(0.5f);
			Assert.Equal(50, State(host).Oil);
			Assert.Equal(1000, State(host).Food);
		}
	}

	/// <summary>
	/// GmPrivilege is set on NewAccount before login, so the account made for this run carries it.
	/// The store opens from the settings' agreement button. One 102 at the 30 shown brings the bag
	/// to 4 and money from 10000 to 9970.
	/// </summary>
	[Fact]
	public void PrivateStore_GmBuysAnItemIntoTheBag()
	{
		using (GameHost host = new GameHost())
		{
			host.Servers.Accounts.NewAccount.GmPrivilege = 1;
			host.LoginToMap();
			Tap(host, GameHost.Map + "Right/BT_Setting");
			Tap(host, "UI_Setting/Anchor_Center/BT_AGREEMENT");
			Tap(host, "UI_PrivateStore/Anchor_Center/FR_Goods/GD/102");
			Assert.Equal("30", host.Label("UI_PrivateStore/Anchor_Center/LB_Val"));
			Tap(host, "UI_PrivateStore/Anchor_Center/BT_Sale");
			// The purchase counts as done once the thank-you message shows, so the bag is opened
			// only after it.
			Assert.True(host.Player.RunUntil(() => host.Label(Message) == "Thank you for your patronage!", 5));
			Tap(host, "UI_PrivateStore/Anchor_Center/BT_Close");
			Tap(host, GameHost.Map + "ListBottom/BT_Package");
			Assert.Equal("4", host.Label(Bag + "FR_Goods/GD/102/LB_Count"));
			Assert.Equal("9970", host.Label(Bag + "Info/LB_Money"));
			Assert.Equal(4, Held(host, 102));
			Assert.Equal(9970, State(host).Money);
		}
	}
}
