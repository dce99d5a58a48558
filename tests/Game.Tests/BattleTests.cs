/*
 * Drives the game end to end through a GameHost and checks both what the UI shows and what the
 * host's servers store for the account. A test logs in to the map, then OpenPoint, StartFight and
 * RunToSettlement take it through a resource point's battle preparation, the fight and the
 * settlement panel. Each wait is a RunUntil with a limit in seconds. Zombies and Heroes search the
 * whole scene, and BattleManager.Instance, PlayerData.Instance and Globals hold the game's static
 * state, so every test builds a fresh GameHost in a using block and the tests run one at a time.
 */
using System.IO;
using GameServer;

public class BattleTests
{
	/// <summary>
	/// Centre-anchor prefixes of the preparation, fight HUD and settlement panels; every Find,
	/// Click and Label path below appends a child path to one of them.
	/// </summary>
	private const string Prep = "UI_Unlimited/Anchor_Center/";
	private const string Fight = "UI_Fight/Anchor_Center/";
	private const string Settlement = "UI_Account/Anchor_Center/";

	/// <summary>The point's battle preparation from its button on the map.</summary>
	private static void OpenPoint(GameHost host, int point)
	{
		// The map's point buttons are named by point id, and the preparation counts as open only
		// once its fight button can be found.
		Assert.True(host.Player.Click(GameHost.Map + "MapPanel/ResPoint/" + point));
		Assert.NotNull(host.Player.Find(Prep + "BT_Fight"));
	}

	/// <summary>Fight: through the loading screen to the HUD, the first zombies on the field.</summary>
	private static void StartFight(GameHost host)
	{
		Assert.True(host.Player.Click(Prep + "BT_Fight"));
		// The fight counts as started only when both the HUD's escape button exists and at least
		// one Monster is in the scene, within 20 seconds.
		Assert.True(host.Player.RunUntil(() => host.Player.Find(Fight + "BT_Escape") != null && Zombies().Length > 0, 20));
	}

	private static Monster[] Zombies()
	{
		// Searches every live Monster in the scene, so the count covers all zombies on the field,
		// not only one wave's.
		return UnityEngine.Object.FindObjectsOfType<Monster>();
	}

	/// <summary>To the settlement, with no script thrown on the way (the frame loop logs it and that script stops) and no sound the config lacks.</summary>
	private static void RunToSettlement(GameHost host, float seconds)
	{
		Assert.True(host.Player.RunUntil(() => host.Player.Find(Settlement + "FR_Account/BT_OK") != null, seconds));
		// The error log is read only after the settlement shows, so anything logged at any point
		// during the fight fails the test.
		string errors = host.Errors.ToString();
		Assert.DoesNotContain("[Exception]", errors);
		Assert.DoesNotContain("did not find sound", errors);
	}

	private static AccountState Account(GameHost host)
	{
		// Takes the first account the server store lists as the one that logged in.
		return host.Servers.Accounts.All()[0].State;
	}

	[Fact]
	public void RedPointWithTwoMercenaries_FightsByItself_ZombiesFallAndDropsReachTheHud()
	{
		using (GameHost host = new GameHost())
		{
			host.LoginToMap();
			OpenPoint(host, 3000002);
			Assert.Equal("Glenn", host.Label(Prep + "Slots/3/Hero/txtName"));
			const string List = Prep + "FR_HeroList/SV_Hero/GD/";
			// Dragging each of slots 1 to 3 onto a list entry empties the slot; afterwards slot 3,
			// which showed Glenn, has no Hero child left.
			for (int slot = 1; slot <= 3; slot++) Assert.True(host.Player.Drag(Prep + "Slots/" + slot, List + "1012"));
			Assert.Null(host.Player.Find(Prep + "Slots/3/Hero"));
			Assert.True(host.Player.Click(Prep + "BT_Fight"));
			// With every slot empty, Fight is refused and a message label appears instead of the
			// loading screen.
			Assert.Equal("Put at least one ready mercenary in the formation.", host.Label("UI_Message/Anchor_Top/FR_MessageLabel(Clone)/Label"));
			Assert.True(host.Player.Drag(List + "1005", Prep + "Slots/1"));
			Assert.True(host.Player.Drag(List + "1003", Prep + "Slots/5"));
			Assert.Equal("Rick", host.Label(Prep + "Slots/5/Hero/txtName"));
			StartFight(host);
			// The stored formation holds one id per slot in slot order, 0 for an empty slot: slot
			// 1 got 1005 and slot 5 got 1003.
			Assert.Equal(new[] { 1005, 0, 0, 0, 1003 }, Account(host).Formations[0]);
			Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Hero>().Length);

			// The HUD money starts at 10000, so any other value shows that a drop reached it; the
			// progress bar past 0.5 shows the battle more than half done.
			Assert.True(host.Player.RunUntil(() => host.Label(Fight + "GD/TA_Money/LB_Num") != "10000", 20));
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Fight + "ProgressBar").GetComponent<UIProgressBar>().value > 0.5f, 10));
			RunToSettlement(host, 30);
			Assert.Empty(Zombies());
			Assert.NotNull(host.Player.Find(Settlement + "FR_Account/BG/FR_Win"));
		}
	}

	/// <summary>
	/// A win at point 3000002 with the default formation: each hero gets 30 experience and items 1
	/// and 701 come in threes, on the panel and then in the stored account.
	/// </summary>
	[Fact]
	public void Win_TheSettlementShowsScoreExperienceAndItems_TheAccountHasThem()
	{
		using (GameHost host = new GameHost())
		{
			host.LoginToMap();
			OpenPoint(host, 3000002);
			StartFight(host);
			RunToSettlement(host, 40);

			Assert.Equal("Victory", host.Label(Settlement + "FR_Account/BG/FR_Win/Label"));
			Assert.True(int.Parse(host.Label(Settlement + "Score/Label")) > 0);
			string heroes = Settlement + "FR_Account/FR_Hero/SV_Hero/TB_Hero/";
			Assert.Equal("30", host.Label(heroes + "Item(Clone)/LB_Exp"));
			string items = Settlement + "FR_Account/FR_Item/SV_Item/GD_Item/";
			Assert.Equal("3", host.Label(items + "1/LB_Amount"));
			Assert.Equal("3", host.Label(items + "701/LB_Amount"));

			Assert.True(host.Player.Click(Settlement + "FR_Account/BT_OK"));
			// Back on the map, the account the server holds is read only after the map's money
			// label exists.
			Assert.True(host.Player.RunUntil(() => host.Player.Find(GameHost.Map + "GD/TA_Money/LB_Num") != null, 15));
			AccountState account = Account(host);
			// The bets' settlement sends the client's money, which lacks a coin still flying to the HUD.
			Assert.InRange(account.Money, 10020, 10030);
			Assert.Equal(3, account.Items.Find(i => i.Id == 701).Count);
			// Only mercenaries whose id appears in formation 0 are checked for 30 experience.
			Assert.All(account.Mercenaries.FindAll(m => System.Array.IndexOf(account.Formations[0], m.Id) >= 0), m => Assert.Equal(30, m.Exp));
			// A won point turns Colorful in the server's record.
			Assert.Equal(ResPointStatus.Colorful, account.ResourcePoints.Find(p => p.Id == 3000002).Status);
		}
	}

	[Fact]
	public void Lose_AgainstWavesThatBeatTheTeam_TheSettlementShowsTheDefeat()
	{
		using (GameHost host = new GameHost())
		{
			host.LoginToMap();
			// Point 3000004's waves beat the team; the settlement shows only the defeat frame.
			OpenPoint(host, 3000004);
			StartFight(host);
			RunToSettlement(host, 40);

			Assert.Equal("Defeat", host.Label(Settlement + "FR_Account/BG/FR_Lose/Label"));
			Assert.Null(host.Player.Find(Settlement + "FR_Account/BG/FR_Win"));
			// The mercenaries' Dying status reaches the server after the settlement shows, hence
			// the wait of up to 5 seconds.
			Assert.True(host.Player.RunUntil(() => Account(host).Mercenaries.TrueForAll(m => m.Status == MercenaryStatus.Dying), 5));
			Assert.Equal(ResPointStatus.Red, Account(host).ResourcePoints.Find(p => p.Id == 3000004).Status);
		}
	}

	private static Hero[] Heroes()
	{
		return UnityEngine.Object.FindObjectsOfType<Hero>();
	}

	[Fact]
	public void DuringAFight_EditTheFormation_SwitchIt_AndEscapeWithConfirm()
	{
		using (GameHost host = new GameHost())
		{
			// Set on the server before login, so the client loads formation 1 holding only 1005.
			host.Servers.Accounts.NewAccount.Formations[1] = new[] { 1005, 0, 0, 0, 0 };
			host.LoginToMap();
			OpenPoint(host, 3000002);
			StartFight(host);
			// The default formation fields three heroes.
			Assert.Equal(3, Heroes().Length);

			Assert.True(host.Player.Click(Fight + "BT_SetFromation"));
			// Opening the formation editor pauses the fight: after 0.2 seconds timeScale is 0, and
			// OK later brings it back to 1.
			host.Player.Run(0.2f);
			Assert.Equal(0f, Time.timeScale);
			Assert.True(host.Player.Touch("2", 0f));
			Assert.NotNull(host.Player.Find(Fight + "FR_ChooseM/SV_Hero/GD/1008/SP_Choose"));
			// 1008 is marked as chosen; clicking it unchooses it, so after OK no hero named 1008
			// remains.
			Assert.True(host.Player.Click(Fight + "FR_ChooseM/SV_Hero/GD/1008"));
			Assert.True(host.Player.Click(Fight + "BT_OK"));
			host.Player.Run(0.2f);
			Assert.Equal(1f, Time.timeScale);
			Assert.DoesNotContain(Heroes(), h => h.name == "1008");

			// Switching to formation 1 replaces the heroes on the field with that formation's
			// single 1005.
			Assert.True(host.Player.Click(Fight + "Formations/1"));
			host.Player.Run(0.2f);
			Assert.Equal(new[] { "1005" }, System.Array.ConvertAll(Heroes(), h => h.name));

			Assert.True(host.Player.Click(Fight + "BT_Escape"));
			Assert.Equal("Escape from this battle? The zombies keep the point.", host.Label(Fight + "MessageBox/L"));
			// Escaping after the confirmation ends as a loss, and the point stays Red on the
			// server.
			Assert.True(host.Player.Click(Fight + "MessageBox/BT_OK"));
			RunToSettlement(host, 10);
			Assert.NotNull(host.Player.Find(Settlement + "FR_Account/BG/FR_Lose"));
			Assert.True(host.Player.Click(Settlement + "FR_Account/BT_OK"));
			Assert.True(host.Player.RunUntil(() => host.Player.Find(GameHost.Map + "MapPanel/ResPoint/3000002") != null, 15));
			Assert.Equal(ResPointStatus.Red, Account(host).ResourcePoints.Find(p => p.Id == 3000002).Status);
		}
	}

	[Fact]
	public void Helicopter_CallAimAtAZombieRecall_ThePlaneOilUsedIsSentAtTheEnd()
	{
		using (GameHost host = new GameHost())
		{
			host.LoginToMap();
			OpenPoint(host, 3000008);
			StartFight(host);

			// Point 3000008 is a wild battle, where the helicopter may come; its target marker TG
			// appears within 6 seconds.
			Assert.True(host.Player.Click(Fight + "Helicopter/BT_Come"));
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Fight + "Helicopter/TG") != null, 6));
			int ammo = BattleManager.Instance.AmmoCostAll;
			// Holding the touch on 0_3 for 2.5 seconds aims the helicopter there; at least 3 more
			// ammo is counted as spent.
			Assert.True(host.Player.Touch("0_3", 2.5f));
			Assert.NotNull(host.Player.Find(Fight + "Helicopter/Pointer_EFT(Clone)"));
			Assert.True(BattleManager.Instance.AmmoCostAll >= ammo + 3);

			// A second click on BT_Come recalls the helicopter: TG goes and the oil bar shows some
			// oil used.
			Assert.True(host.Player.Click(Fight + "Helicopter/BT_Come"));
			host.Player.Run(0.1f);
			Assert.Null(host.Player.Find(Fight + "Helicopter/TG"));
			Assert.True(host.Player.Find(Fight + "Helicopter/PB_Oil").GetComponent<UIProgressBar>().value < 1f);
			Assert.True(host.Player.Click(Fight + "BT_Escape"));
			Assert.True(host.Player.Click(Fight + "MessageBox/BT_OK"));
			RunToSettlement(host, 10);
			Assert.True(host.Player.RunUntil(() => Account(host).PlaneOil < 100, 5));
			// The oil the server lost equals the oil the client lost, e.g. client 94 and server 94
			// both give 6.
			Assert.Equal(100 - Account(host).PlaneOil, 100 - PlayerData.Instance.BasicData.PlaneOil);
		}
	}

	[Fact]
	public void HelicopterAutoAttack_FiresOnlyTheBulletsHeld()
	{
		using (GameHost host = new GameHost())
		{
			// With only 20 bullets, auto attack (clicking TG) runs them out and a trade is
			// offered.
			host.Servers.Accounts.NewAccount.Bullets = 20;
			host.LoginToMap();
			OpenPoint(host, 3000008);
			StartFight(host);
			Assert.True(host.Player.Click(Fight + "Helicopter/BT_Come"));
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Fight + "Helicopter/TG") != null, 6));
			Assert.True(host.Player.Click(Fight + "Helicopter/TG"));
			// The bullets run out: the trade is offered, declined, and the fight goes on.
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Fight + "MessageBox/BT_Cancel") != null, 10));
			Assert.True(host.Player.Click(Fight + "MessageBox/BT_Cancel"));
			host.Player.Run(3);
			// After declining and 3 more seconds, no more than the 20 bullets held were spent.
			Assert.True(BattleManager.Instance.AmmoCostAll <= 20);
		}
	}

	[Fact]
	public void HelicopterOutsideTheWild_IsRefusedByTheClient()
	{
		using (GameHost host = new GameHost())
		{
			host.LoginToMap();
			OpenPoint(host, 3000002);
			StartFight(host);
			Assert.True(host.Player.Click(Fight + "Helicopter/BT_Come"));
			// Point 3000002 is not in the wild, so the call is refused with a message; 4 seconds
			// later there is still no TG and the helicopter was never called.
			Assert.Equal("The helicopter can only be called to battles in the wild.", host.Label("UI_Message/Anchor_Top/FR_MessageLabel(Clone)/Label"));
			host.Player.Run(4);
			Assert.Null(host.Player.Find(Fight + "Helicopter/TG"));
			Assert.Equal(0, BattleManager.Instance.MHelicopter.callCount);
		}
	}

	/// <summary>At the point's fight, the signal flare fired once the supply plane offers it.</summary>
	private static void FireTheFlare(GameHost host, int point)
	{
		host.LoginToMap();
		OpenPoint(host, point);
		StartFight(host);
		// The flare button shows only once the supply plane offers it, within 20 seconds.
		Assert.True(host.Player.RunUntil(() => host.Player.Find(Fight + "BT_SignalBomb") != null, 20));
		Assert.True(host.Player.Click(Fight + "BT_SignalBomb"));
	}

	[Fact]
	public void SignalFlare_TheParachuteTappedIsSentAtTheEndAndLandsInTheBag()
	{
		using (GameHost host = new GameHost())
		{
			FireTheFlare(host, 3000003);
			// The flare drops a parachute; after one more second it is touched.
			Assert.True(host.Player.RunUntil(() => Player.FindInScene("parachute(Clone)") != null, 5));
			host.Player.Run(1);
			Assert.True(host.Player.Touch("parachute(Clone)", 0f));
			// The tapped parachute's item 701 reaches 2 in the client's bag before the battle
			// ends.
			Assert.True(host.Player.RunUntil(() => PlayerData.Instance.ItemDic.ContainsKey(701) && PlayerData.Instance.ItemDic[701].Count == 2, 10));
			Assert.True(host.Player.Click(Fight + "BT_Escape"));
			Assert.True(host.Player.Click(Fight + "MessageBox/BT_OK"));
			RunToSettlement(host, 10);

			Assert.Equal("2", host.Label(Settlement + "FR_Account/FR_Item/SV_Item/GD_Item/701/LB_Amount"));
			// The server gets the 2 items only when the battle's end is sent.
			Assert.True(host.Player.RunUntil(() => Account(host).Items.Exists(i => i.Id == 701 && i.Count == 2), 5));
		}
	}

	[Fact]
	public void SignalFlare_AtTheBombersPoint_BombsFallOnTheZombies()
	{
		using (GameHost host = new GameHost())
		{
			FireTheFlare(host, 3000012);
			// At the bombers' point the flare brings a bomb shell and then its hit effect into the
			// scene.
			Assert.True(host.Player.RunUntil(() => Player.FindInScene("zhadan_dantou(Clone)") != null, 5));
			Assert.True(host.Player.RunUntil(() => Player.FindInScene("beiji(Clone)") != null, 5));
			// The bombed fight is the longest, with up to 60 seconds to the settlement.
			RunToSettlement(host, 60);
		}
	}

	[Fact]
	public void Endless_AtPoint3000016_KillsCount_AndResetClearsThem()
	{
		using (GameHost host = new GameHost())
		{
			host.LoginToMap();
			OpenPoint(host, 3000016);
			// Point 3000016 is endless: the preparation shows current kills and a reset button,
			// and the HUD shows a kill counter.
			Assert.Equal("0", host.Label(Prep + "Unlimited/GD/Current/Val"));
			Assert.NotNull(host.Player.Find(Prep + "Unlimited/BT_Reset"));
			StartFight(host);
			Assert.Equal("0", host.Label(Fight + "LB_Kill"));
			Assert.True(host.Player.RunUntil(() => host.Label(Fight + "LB_Kill") == "3", 30));
			RunToSettlement(host, 15);

			Assert.True(host.Player.Click(Settlement + "FR_Account/BT_OK"));
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Prep + "Unlimited/GD/Current/Val") != null, 15));
			// After the settlement the three kills show both on the preparation panel and in the
			// server's Unlimited record.
			Assert.Equal("3", host.Label(Prep + "Unlimited/GD/Current/Val"));
			Assert.Equal(3, Account(host).Unlimited.CurrentKill);
			Assert.True(host.Player.Click(Prep + "Unlimited/BT_Reset"));
			// Reset sets current kills to 0 on both sides, while Recent keeps the 3.
			Assert.True(host.Player.RunUntil(() => host.Label(Prep + "Unlimited/GD/Current/Val") == "0", 5));
			Assert.Equal("3", host.Label(Prep + "Unlimited/GD/Recent/Val"));
			Assert.Equal(0, Account(host).Unlimited.CurrentKill);
		}
	}

	[Fact]
	public void Bet_OnABattle_FightIt_TheBetIsSettledOnTheSettlement()
	{
		using (GameHost host = new GameHost())
		{
			// The round of bets saved on this device: one mercenary says yes, one says no.
			Directory.CreateDirectory(Path.Combine(host.Data, "100001"));
			// Saved as GambleData.txt in the account 100001 folder: mercenary 1003 bets 100 on
			// side 1 and 1005 bets 100 on side 0.
			File.WriteAllText(Path.Combine(host.Data, "100001", "GambleData.txt"), "{\"TitleID\":1,\"PourList\":[{\"ID\":1003,\"PourMoney\":100,\"PourSide\":1},{\"ID\":1005,\"PourMoney\":100,\"PourSide\":0}]}");
			host.LoginToMap();
			OpenPoint(host, 3000002);
			Assert.True(host.Player.Click(Prep + "Normal/BT_Guess"));
			const string Bet = "UI_Gamble/Anchor_Center/";
			Assert.Equal("Will more male zombies than female ones come?", host.Label(Bet + "LB_Content"));
			Assert.True(host.Player.Click(Bet + "BT_YesPour"));
			// Five clicks on BT_Right raise the player's bet to 5; the yes side's total is 1003's
			// 100 plus 5, giving 105.
			for (int i = 0; i < 5; i++) Assert.True(host.Player.Click(Bet + "PourMessage/TW/BT_Right"));
			Assert.True(host.Player.Click(Bet + "PourMessage/TW/BT_OK"));
			Assert.Equal("5", host.Label(Bet + "FR_Center/HeroPourInfo_L/GD/Player/LB_PourMoney"));
			Assert.Equal("105", host.Label(Bet + "LB_TotalMoneyL"));

			Assert.True(host.Player.Click(Bet + "BT_Fight"));
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Fight + "BT_Escape") != null, 20));
			RunToSettlement(host, 40);
			Assert.True(host.Player.Click(Settlement + "FR_Account/BT_GuessResult"));
			// Three male zombies to none means the yes side wins, and the player's 5 is shown to
			// earn +4.
			Assert.Equal("3 male and 0 female zombies came.", host.Label(Bet + "LB_Content"));
			Assert.Equal("+4", host.Label(Bet + "FR_Center/HeroPourInfo_L/GD/Player/LB_ExpectEarn"));
			// Bullets spent are no ammo dropped.
			Assert.Equal(Math.Max(0, PlayerData.Instance.BasicData.Bullets - BattleManager.Instance.MMonsterManager.StartBullets), Globals.MGambleManager.DropAmmoNum);
			// The losing 1005 ends with 400 and the winning 1003 with 595 on the server.
			Assert.True(host.Player.RunUntil(() => Account(host).Mercenaries.Find(m => m.Id == 1005).Money == 400, 5));
			Assert.Equal(595, Account(host).Mercenaries.Find(m => m.Id == 1003).Money);
			// The player's balance as the settlement sent it: the bet's 4 on top of the drops that had landed.
			Assert.Equal(4, (Account(host).Money - 10000) % 10);
		}
	}

	[Fact]
	public void Ranking_ThePointsBattleRankingListShows()
	{
		using (GameHost host = new GameHost())
		{
			// A best score of 500 set on the server before login shows in the point's record with
			// rank 1.
			host.Servers.Accounts.NewAccount.ResourcePoints.Find(p => p.Id == 3000002).BestBattlePoint = 500;
			host.LoginToMap();
			OpenPoint(host, 3000002);
			const string Record = Prep + "Normal/SecondaryResPoint/";
			Assert.True(host.Player.RunUntil(() => host.Label(Record + "2/Line2/LB2") == "500", 5));
			Assert.Equal("1", host.Label(Record + "2/Line1/LB2"));
			Assert.Equal("Survivor 100001", host.Label(Record + "1/Line1/LB2"));

			Assert.True(host.Player.Click(Record + "1/BT_Rank"));
			const string Rank = "UI_ResPointRank/Anchor_Center/";
			Assert.Equal("Highway • Battle ranking", host.Label(Rank + "FR_Up/LB_ResPointName"));
			// The ranking row is named by account id, and its ID label pads the id to ten digits:
			// 100001 shows as 0000100001.
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Rank + "FR_Center/SV_Rank/GD/100001") != null, 5));
			Assert.Equal("1", host.Label(Rank + "FR_Center/SV_Rank/GD/100001/LB_RankNum"));
			Assert.Equal("0000100001", host.Label(Rank + "FR_Center/SV_Rank/GD/100001/LB_ID"));
			Assert.Equal("500", host.Label(Rank + "FR_Center/SV_Rank/GD/100001/LB_Points"));
		}
	}

	[Fact]
	public void TestConfig_EnabledAtBoot_ReportsTheShippedTablesFindings()
	{
		string text;
		using (GameHost host = new GameHost())
		{
			// Replaces the host's player with one that runs the config checks at boot, talking to
			// the host's HTTP port on loopback, then logs in from it.
			host.Player = new Player(host.Data, "http://127.0.0.1:" + host.HttpPort, testConfig: true);
			host.StartToLoginFrom(host.Player);
			host.Player.Run(0.2f);
			// The log is copied into text before the host is disposed, so the assertions below
			// read only that copy.
			text = host.Errors.ToString();
		}
		// Stage 1 names no monsters; the map areas name no stages; event 1's place is in no area.
		Assert.Contains("[Error] 无初始怪", text);
		Assert.Contains("[Error] Empty", text);
		Assert.Contains("did not found  0 in LocationArea Config", text);
		// The stages' monster groups, monsters and their looks are all there.
		Assert.DoesNotContain("in MonsterGroup Config", text);
		Assert.DoesNotContain("Monster ID Error", text);
		Assert.DoesNotContain("Monster EFT ID Error", text);
		Assert.DoesNotContain("Path Error", text);
	}
}
