/*
 * Drives the mercenary screen through a fresh GameHost in each test. Open logs in and picks a
 * mercenary by the id its head icon is named after, and Tab switches the left-hand pages. Each
 * test clicks, waits with RunUntil for the screen to show the server's answer, and then checks
 * both the labels and the AccountState the server stored. The private helpers read that state from
 * the host's first account, so a check made after a click sees what the server saved, not only
 * what the client drew. Item counts read zero once a stack is gone, which is how a used-up item is
 * checked.
 */
using GameServer;

/// <summary>
/// The mercenary screen from the map's Mercenary button, on the new account: Rick (1003) with his
/// pistol fully strengthened, Lori (1005) with a rifle, Glenn (1008) carrying two keepsakes, Daryl
/// (1012) dying, and Michonne (1010) to be found by her clues.
/// </summary>
public class MercenaryTests
{
	/// <summary>
	/// UI paths are built by joining strings onto these prefixes; the children of the grid under
	/// Heads are named by mercenary id.
	/// </summary>
	private const string Merc = "UI_Mercenary/Anchor_Center/";
	private const string Heads = Merc + "FR_Right/SV_Hero/GD/";
	private const string Pages = Merc + "FR_Other/";
	private const string Box = "UI_MessageBox/Anchor_Center/FR_MessageBox/";
	/// <summary>
	/// Path of the floating message label; a second label shown while the first is still up takes
	/// the suffix [2], as in the last test.
	/// </summary>
	private const string Note = "UI_Message/Anchor_Top/FR_MessageLabel(Clone)/Label";

	/// <summary>
	/// Asserting each Click makes a test fail at the first element that can't be clicked, instead
	/// of later on a missing label.
	/// </summary>
	private static void Open(GameHost host, int mercenary)
	{
		host.LoginToMap();
		Assert.True(host.Player.Click(GameHost.Map + "ListBottom/BT_Mercenary"));
		Assert.True(host.Player.Click(Heads + mercenary));
	}

	private static void Tab(GameHost host, string tab)
	{
		Assert.True(host.Player.Click(Merc + "FR_Left/GD/" + tab));
	}

	/// <summary>
	/// A level pip counts as lit when its child named OK exists, so levelPoints is the path of the
	/// pip row and level is the name of the pip.
	/// </summary>
	private static bool Lit(GameHost host, string levelPoints, int level)
	{
		return host.Player.Find(levelPoints + "/" + level + "/OK") != null;
	}

	/// <summary>
	/// Takes the first account the servers hold; the tests here log in only the one new account.
	/// </summary>
	private static AccountState Account(GameHost host)
	{
		return host.Servers.Accounts.All()[0].State;
	}

	private static MercenaryState Mercenary(GameHost host, int id)
	{
		// Returns null when the account lacks that mercenary, which the clue test relies on to see
		// the recruit arrive.
		return Account(host).Mercenaries.Find(m => m.Id == id);
	}

	private static int Items(GameHost host, int id)
	{
		// A stack the server removed and one never held both read 0.
		ItemStack item = Account(host).Items.Find(i => i.Id == id);
		return item == null ? 0 : item.Count;
	}

	[Fact]
	public void Roster_ShowsThePickedMercenaryOnEachTab_AndSorts()
	{
		using (GameHost host = new GameHost())
		{
			// Glenn starts at 50 of 110 health.
			Open(host, 1008);
			Assert.Equal("Glenn/Info", host.Label(Merc + "LB_Title"));
			Assert.Equal("Lv.1", host.Label(Pages + "FR_Main/LB_Lv"));
			Assert.Equal("50/110", host.Label(Pages + "FR_Main/PB_Hp/Label"));
			Assert.Equal("Skill:Back streets", host.Label(Pages + "FR_Main/LB_Skill"));
			Tab(host, "BT_FightLv");
			Assert.Equal("90", host.Label(Pages + "FR_FightLv/LB_Hit"));
			Assert.Equal("0/100", host.Label(Pages + "FR_FightLv/LB_Exp"));
			Tab(host, "BT_Emotion");
			// Only the first emotion entry takes clicks, because the collider on the second is
			// off.
			Assert.True(host.Player.Find(Pages + "FR_Emotion/Emotions/1").GetComponent<BoxCollider>().enabled);
			Assert.False(host.Player.Find(Pages + "FR_Emotion/Emotions/2").GetComponent<BoxCollider>().enabled);
			Tab(host, "BT_Summary");
			Assert.Equal("A former pizza boy who knows every back street.", host.Label(Pages + "FR_Summary/LB_Info"));
			Tab(host, "BT_Statistics");
			Assert.Equal("12", host.Label(Pages + "FR_Statistics/GD/Kills/LB_Val"));
			Assert.Equal("Glenn/Statistics", host.Label(Merc + "LB_Title"));

			// The left arrow steps the sort order to recruited, after which the first child in the
			// head grid is 1010, the mercenary still to be found.
			Assert.True(host.Player.Click(Merc + "FR_Right/BT_Left"));
			Assert.Equal("Sort: recruited", host.Label(Merc + "FR_Right/LB_Sort"));
			Assert.Equal("1010", host.Player.Find(Heads.TrimEnd('/')).transform.GetChild(0).name);
			// The head label of 1010 shows its clue count inside color markup; after recruiting,
			// the clue test finds it empty.
			Assert.Equal("[DEA202]3/3[-]", host.Label(Heads + "1010/LB_Count"));
		}
	}

	[Fact]
	public void Strengthen_RaisesTheWeaponLevelOrShowsTheFailure_AndUsesThePart()
	{
		using (GameHost host = new GameHost())
		{
			// Seed 3 draws 2935 then 6975 of 10000: level 1 passes its 6000, level 2 misses its 4000.
			host.Servers.Game.Rolls = new System.Random(3);
			Open(host, 1005);
			Tab(host, "BT_Weapon");
			string weapon = Pages + "FR_Weapon/Weapon/";
			// The parts label reads owned/needed: two parts are held and one is used per try.
			Assert.Equal("2/1", host.Label(weapon + "LB_Parts"));
			Assert.Equal("Success chance 60%", host.Label(weapon + "LB_Tip"));

			Assert.True(host.Player.Click(weapon + "BT_OK"));
			// Success is seen through the second pip lighting, and the label and the server level
			// are read only after that wait.
			Assert.True(host.Player.RunUntil(() => Lit(host, weapon + "LvPoint", 2), 5));
			Assert.Equal("1/1", host.Label(weapon + "LB_Parts"));
			Assert.Equal(2, Mercenary(host, 1005).Level);

			Assert.True(host.Player.Click(weapon + "BT_OK"));
			// A failure lights nothing, so the wait is on the floating note instead.
			Assert.True(host.Player.RunUntil(() => host.Label(Note) == "The strengthening failed.", 5));
			Assert.False(Lit(host, weapon + "LvPoint", 3));
			// The part is spent on a failure too: after two tries none is left and item 305 is
			// gone from the account, while the level stays at 2.
			Assert.Equal("0/1", host.Label(weapon + "LB_Parts"));
			Assert.Equal(2, Mercenary(host, 1005).Level);
			Assert.Equal(0, Items(host, 305));
		}
	}

	[Fact]
	public void Reform_ShowsBothNextWeapons_AndTheMercenaryCarriesTheChosenOne()
	{
		using (GameHost host = new GameHost())
		{
			Open(host, 1003);
			Tab(host, "BT_Weapon");
			// The OK button on the third weapon slot opens the reform screen, whose cards are
			// named by the weapon id they offer.
			Assert.True(host.Player.Click(Pages + "FR_Weapon/SV_Weapon/GD/Weapon3/BT_OK"));
			string cards = "UI_ReformWeapon/Anchor_Center/Cwp/GD/";
			Assert.Equal("Magnum", host.Label(cards + "4/LB_Name"));
			Assert.Equal("Machine pistol", host.Label(cards + "5/LB_Name"));

			// The child of a card that carries the same id is the button that picks that weapon.
			Assert.True(host.Player.Click(cards + "5/5"));
			Assert.True(host.Player.RunUntil(() => host.Player.Find("UI_ReformWeapon") == null, 5));
			Assert.Equal("Machine pistol", host.Label(Pages + "FR_Weapon/Weapon/LB_Name"));
			// The NO marker now sits on the slot that was reformed.
			Assert.NotNull(host.Player.Find(Pages + "FR_Weapon/SV_Weapon/GD/Weapon3/NO"));
			Assert.Equal(5, Mercenary(host, 1003).WeaponId);
			// UsedWeapons is stored on the server as text.
			Assert.Equal("1", Mercenary(host, 1003).UsedWeapons);
			Assert.Equal(0, Items(host, 303));
		}
	}

	[Fact]
	public void Mastery_OneItemThenAll_RaisesTheMastery()
	{
		using (GameHost host = new GameHost())
		{
			Open(host, 1008);
			Tab(host, "BT_WeaponTrain");
			string train = Pages + "FR_WeaponTrain/";
			Assert.Equal("0/100", host.Label(train + "NotMAX/SL_EXP/Label"));
			Assert.Equal("3", host.Label(train + "NotMAX/PackItem/LB_Count"));

			Assert.True(host.Player.Click(train + "NotMAX/BT_One"));
			// One item gives 50 experience toward the 100 the first level needs.
			Assert.True(host.Player.RunUntil(() => host.Label(train + "NotMAX/SL_EXP/Label") == "50/100", 5));
			Assert.Equal("2", host.Label(train + "NotMAX/PackItem/LB_Count"));

			Assert.True(host.Player.Click(train + "NotMAX/BT_All"));
			// Using all of them asks first, and the second cloned button confirms.
			Assert.True(host.Player.Click(Box + "Buttons/Button(Clone)[2]"));
			Assert.True(host.Player.RunUntil(() => Lit(host, train + "LvPoint", 1), 5));
			Assert.Equal("0", host.Label(train + "NotMAX/PackItem/LB_Count"));
			// Worked total: 3 items at 50 each make 150 experience, past the 100 of the first
			// level, so pip 1 lights and the full 150 is kept.
			Assert.Equal(150, Mercenary(host, 1008).WeaponMasterExp);
			Assert.Equal(0, Items(host, 304));
		}
	}

	[Fact]
	public void Physique_APotionRaisesTheBodyLevel()
	{
		using (GameHost host = new GameHost())
		{
			Open(host, 1008);
			Tab(host, "BT_Physique");
			string physique = Pages + "FR_Physique/";
			Assert.False(Lit(host, physique + "LvPoint", 2));
			// Val1 is the current health, 110 at body level 1.
			Assert.Equal("110", host.Label(physique + "GD/HP/Val1"));

			Assert.True(host.Player.Click(physique + "NotMAX/BT_Use"));
			// One potion lifts the body level from 1 to 2 and the health from 110 to 120.
			Assert.True(host.Player.RunUntil(() => Lit(host, physique + "LvPoint", 2), 5));
			Assert.Equal("120", host.Label(physique + "GD/HP/Val1"));
			Assert.Equal(2, Mercenary(host, 1008).BodyLevel);
			Assert.Equal(0, Items(host, 401));
		}
	}

	[Fact]
	public void HeadShot_StartThenFinishNow_RaisesItsLevel()
	{
		using (GameHost host = new GameHost())
		{
			Open(host, 1008);
			Tab(host, "BT_HeadShot");
			string headShot = Pages + "FR_HeadShot/";
			Assert.Equal("2/2", host.Label(headShot + "FR_Start/Item/LB_Count"));

			Assert.True(host.Player.Click(headShot + "FR_Start/BT_OK"));
			// Starting takes both items at once; the wait is for the finish-now oil price to show.
			Assert.True(host.Player.RunUntil(() => host.Label(headShot + "FR_Runing/LB_Oil") == "36", 5));
			Assert.Equal(0, Items(host, 311));

			Assert.True(host.Player.Click(headShot + "FR_Runing/BT_OK"));
			Assert.Equal("Finish the training now for 36 oil?", host.Label(Box + "Label"));
			Assert.True(host.Player.Click(Box + "Buttons/Button(Clone)[2]"));
			Assert.True(host.Player.RunUntil(() => Lit(host, headShot + "LvPoint", 2), 5));
			// Level 2 needs three items and none are left, so the count is drawn in markup.
			Assert.Equal("[FF0000]0[-]/3", host.Label(headShot + "FR_Start/Item/LB_Count"));
			// The 36 oil named in the question is what leaves the account, so the map and the
			// server state both show 64.
			Assert.Equal("64", host.Label(GameHost.Map + "GD/TA_Oil/LB_Num"));
			Assert.Equal(2, Mercenary(host, 1008).HeadShotLevel);
			Assert.Equal(64, Account(host).Oil);
		}
	}

	[Fact]
	public void Clues_ActivatedWithItems_ThenTheRecruitJoinsTheRoster()
	{
		using (GameHost host = new GameHost())
		{
			Open(host, 1010);
			string clue = Pages + "FR_Clue/";
			Assert.Equal("Last seen near the prison", host.Label(clue + "LB_Count/LB_Trace"));
			for (int i = 1; i <= 3; i++)
			{
				// Each clue costs an item, and its Info child appears once the server has
				// activated it.
				Assert.True(host.Player.Click(clue + "Clue" + i));
				int shown = i;
				Assert.True(host.Player.RunUntil(() => host.Player.Find(clue + "Clue" + shown + "/Info") != null, 5));
			}
			Assert.Equal("Walkers cut down with a single clean stroke.", host.Label(clue + "Clue2/Info/L"));
			Assert.Equal(0, Items(host, 501));

			Assert.True(host.Player.Click(clue + "BT_Get"));
			// The server adds the mercenary before the player presses Join.
			Assert.True(host.Player.RunUntil(() => host.Player.Find(clue + "NewMercenary/BT_Join") != null, 5));
			Assert.NotNull(Mercenary(host, 1010));
			Assert.True(host.Player.Click(clue + "NewMercenary/BT_Join"));
			Assert.Equal("Michonne/Info", host.Label(Merc + "LB_Title"));
			Assert.Equal("", host.Label(Heads + "1010/LB_Count"));
		}
	}

	[Fact]
	public void Rescue_AFirstAidKitSavesTheDyingMercenary()
	{
		using (GameHost host = new GameHost())
		{
			Open(host, 1012);
			string rescue = Pages + "FR_Rescue/";
			// The remaining-time label counts down, so only its hour and minute are fixed.
			Assert.StartsWith("00:59:", host.Label(rescue + "LB_Time"));
			Assert.Equal("1", host.Label(rescue + "Item/LB_Count"));

			Assert.True(host.Player.Click(rescue + "BT_Rescue"));
			Assert.True(host.Player.RunUntil(() => host.Label(rescue + "LB_OK") == "Rescued!", 5));
			// The rescue fills the health bar on the head icon and returns the mercenary to Active
			// on the server.
			Assert.Equal(1f, host.Player.Find(Heads + "1012/PG_HP").GetComponent<UIProgressBar>().value);
			Assert.True(host.Player.Click(Heads + "1012"));
			Assert.Equal("Daryl/Info", host.Label(Merc + "LB_Title"));
			Assert.Equal(MercenaryStatus.Active, Mercenary(host, 1012).Status);
			Assert.Equal(0, Items(host, 1101));
		}
	}

	/// <summary>The player's money on the map and gold bars on the collection screen.</summary>
	private static (string, string) Wallet(GameHost host)
	{
		// Money is shown on the map but gold bars only on the collection screen, so that screen is
		// opened and then closed to leave the caller on the map.
		Assert.True(host.Player.Click(GameHost.Map + "ListBottom/BT_Colloction"));
		(string, string) wallet = (host.Label(GameHost.Map + "GD/TA_Money/LB_Num"), host.Label("UI_Collection/FR/LB_GlodNum"));
		Assert.True(host.Player.Click("UI_Collection/FR/BT_Close"));
		return wallet;
	}

	[Fact]
	public void Keepsake_SoldToThePlayer_TheMercenarysMoneyRisesAndTheKeepsakeGoes()
	{
		using (GameHost host = new GameHost())
		{
			// NewAccount is what the login account is made from, so these changes are in place
			// before Open logs in: 1200 money, and Lori's first keepsake slot set to 4.
			host.Servers.Accounts.NewAccount.Money = 1200;
			host.Servers.Accounts.NewAccount.Mercenaries.Find(m => m.Id == 1005).Collections[0] = 4;
			Open(host, 1008);
			string main = Pages + "FR_Main/";
			Assert.Equal("500", host.Label(main + "LB_PrivateMoney"));
			Assert.True(host.Player.Click(main + "Colletcion/3"));
			string detail = "UI_CollectionDetail/FR_Detail/TW/";
			Assert.Equal("Pocket watch", host.Label(detail + "LB_Name"));
			Assert.Equal("Rare", host.Label(detail + "LB_Degree"));

			Assert.True(host.Player.Click(detail + "BT_Buy"));
			Assert.Equal("Glenn\nI will let you have it for 500 money.", host.Label(Box + "Label"));
			Assert.True(host.Player.Click(Box + "Buttons/Button(Clone)[2]"));
			// Worked numbers: Glenn's 500 plus the 500 price makes 1000, and the player's 1200
			// less 500 leaves 700.
			Assert.True(host.Player.RunUntil(() => host.Label(main + "LB_PrivateMoney") == "1000", 5));
			Assert.Null(host.Player.Find(main + "Colletcion/3"));
			Assert.NotNull(host.Player.Find(main + "Colletcion/4"));
			Assert.Equal(1000, Mercenary(host, 1008).Money);
			// The slot that held keepsake 3 is zeroed and keepsake 4 stays.
			Assert.Equal(new uint[] { 0, 4, 0, 0, 0 }, Mercenary(host, 1008).Collections);
			Assert.Equal(700, Account(host).Money);

			// 100 short of Lori's ring at 800, the player pays a gold bar (worth 100) with the money; a new login finds the sale as the client showed it.
			long before = Mercenary(host, 1005).Money;
			Assert.True(host.Player.Click(Heads + "1005"));
			Assert.True(host.Player.Click(main + "Colletcion/4"));
			Assert.True(host.Player.Click(detail + "BT_Buy"));
			// The price is 800 money, but with only 700 held the question adds a bullion.
			Assert.Equal("Lori\nI will let you have it for 1 bullion and 800 money.", host.Label(Box + "Label"));
			Assert.True(host.Player.Click(Box + "Buttons/Button(Clone)[2]"));
			Assert.True(host.Player.RunUntil(() => host.Player.Find(main + "Colletcion/4") == null, 5));
			// Lori's label is kept to compare with what the client shows after the restart.
			string lori = host.Label(main + "LB_PrivateMoney");
			Assert.True(host.Player.Click(Merc + "BT_Close"));
			(string, string) wallet = Wallet(host);
			// All 700 money went with the bar, leaving 0 on the map.
			Assert.Equal(("0", "4"), wallet);

			host.Restart();
			// After the restart, money and bars come back from the server, so equal values show
			// the sale was saved as the client showed it.
			Assert.Equal(wallet, Wallet(host));
			Assert.True(host.Player.Click(GameHost.Map + "ListBottom/BT_Mercenary"));
			Assert.True(host.Player.Click(Heads + "1005"));
			Assert.Equal(lori, host.Label(main + "LB_PrivateMoney"));
			Assert.Null(host.Player.Find(main + "Colletcion/4"));
			// Lori gains the full 800 money plus the one bullion.
			Assert.Equal((before + 800, 1u), (Mercenary(host, 1005).Money, Mercenary(host, 1005).Bullion));
		}
	}

	[Fact]
	public void StrengthenOrHeadShotWithoutTheItems_IsRefusedAndNothingIsSent()
	{
		using (GameHost host = new GameHost())
		{
			int sent = 0;
			// These handlers only count requests that reach the server, so any request sent would
			// raise sent.
			host.Servers.Game.Register(MsgIds.StrengthenWeaponReq, (s, r) => sent++);
			host.Servers.Game.Register(MsgIds.HeadShotReq, (s, r) => sent++);
			Open(host, 1008);
			Tab(host, "BT_Weapon");
			Assert.True(host.Player.Click(Pages + "FR_Weapon/Weapon/BT_OK"));
			// Glenn holds no parts for his weapon, so the client refuses and shows a note.
			Assert.Equal("You have no strengthening parts for this weapon.", host.Label(Note));

			Assert.True(host.Player.Click(Heads + "1005"));
			Tab(host, "BT_HeadShot");
			Assert.True(host.Player.Click(Pages + "FR_HeadShot/FR_Start/BT_OK"));
			// The first note is still up, so this one is the second floating label.
			Assert.Equal("Not enough training items.", host.Label("UI_Message/Anchor_Top/FR_MessageLabel(Clone)[2]/Label"));
			// Half a second gives any stray request time to reach the server before the count is
			// read.
			host.Player.Run(0.5f);
			Assert.Equal(0, sent);
			Assert.Equal(1, Mercenary(host, 1005).Level);
		}
	}
}
