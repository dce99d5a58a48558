/*
 * Exercises the refuge screens opened from resource points on the map: upgrading the farm,
 * training and healing mercenaries there, collecting its food and sending mercenaries out to
 * explore. Each timed job is started and then ended with its finish-now button, which ConfirmUntil
 * presses and confirms before waiting for the screen to change back. Each test then reads both the
 * client's PlayerData singleton and the server's AccountState to check that they agree. The last
 * test counts requests at the server to show that bad input is refused on the client.
 */
using GameServer;

public class RefugeTests
{
	private const string Res = "UI_MainRes/Anchor_Center/";
	private const string Explore = "UI_SecondaryRes/Anchor_Center/";
	/// <summary>
	/// The second button of the message box, which confirms.
	/// </summary>
	private const string Ok = "UI_MessageBox/Anchor_Center/FR_MessageBox/Buttons/Button(Clone)[2]";

	/// <summary>Taps a point on the map, then the tab of the refuge screen it opens.</summary>
	private static void OpenFarm(GameHost host, string tab)
	{
		// Resource point 3000001 is the farm, and tapping it opens UI_MainRes.
		Assert.True(host.Player.Click(GameHost.Map + "MapPanel/ResPoint/3000001"));
		Assert.True(host.Player.Click(Res + "LeftBT/" + tab));
	}

	/// <summary>Taps a button that asks first, then OK, and runs until the path shows.</summary>
	private static void ConfirmUntil(GameHost host, string button, string shows)
	{
		Assert.True(host.Player.Click(button));
		Assert.True(host.Player.Click(Ok));
		// Waits up to ten seconds for the server's reply and the redraw.
		Assert.True(host.Player.RunUntil(() => host.Player.Find(shows) != null, 10));
	}

	private static AccountState Server(GameHost host)
	{
		return host.Servers.Accounts.All()[0].State;
	}

	[Fact]
	public void UpgradeFarm_TakesTheMaterial_FinishNowSpendsOilAndRaisesTheLevel()
	{
		using (GameHost host = new GameHost())
		{
			host.LoginToMap();
			OpenFarm(host, "BT_LevelUp");
			// Material 101: five are held and one is needed.
			Assert.Equal("5/1", host.Label(Res + "FR_LevelUp/NotMax/Start/Item/Count"));
			Assert.True(host.Player.Click(Res + "FR_LevelUp/NotMax/Start/BT_LevelUp"));
			// The finish-now button of the running frame appears once the server has started the
			// upgrade.
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Res + "FR_LevelUp/NotMax/Runing/BT_OK") != null, 10));
			// Client and server both drop from 5 to 4.
			Assert.Equal(4, PlayerData.Instance.GetItemNum(101));
			Assert.Equal(4, Server(host).Items.Find(i => i.Id == 101).Count);
			Assert.True(host.Player.Click(Res + "BT_Close"));
			// While the upgrade runs, the map marks the point with SLS/Level, and the mark goes
			// once it is finished.
			Assert.NotNull(host.Player.Find(GameHost.Map + "MapPanel/ResPoint/3000001/SLS/Level"));
			host.Player.Run(0.2f);

			OpenFarm(host, "BT_LevelUp");
			ConfirmUntil(host, Res + "FR_LevelUp/NotMax/Runing/BT_OK", Res + "FR_LevelUp/NotMax/Start");
			Assert.Equal("Lv.2", host.Label(Res + "FR_LevelUp/NotMax/Basic/FR_From/LB_Level"));
			Assert.Equal(2, Server(host).ResourcePoints.Find(p => p.Id == 3000001).Level);
			// Finishing now cost oil, leaving 99.
			Assert.Equal(99, Server(host).Oil);
			Assert.True(host.Player.Click(Res + "BT_Close"));
			Assert.Equal("99", host.Label(GameHost.Map + "GD/TA_Oil/LB_Num"));
			Assert.Null(host.Player.Find(GameHost.Map + "MapPanel/ResPoint/3000001/SLS/Level"));
		}
	}

	[Fact]
	public void TrainTwoHours_FinishNowAddsTheExperienceAndFreesTheMercenary()
	{
		using (GameHost host = new GameHost())
		{
			host.LoginToMap();
			OpenFarm(host, "BT_Train");
			Assert.True(host.Player.Click(Res + "FR_Train/Start/SV_Hero/GD/1003"));
			// Two presses of the right arrow show +20 experience.
			Assert.True(host.Player.Click(Res + "FR_Train/Start/Time/BT_Right"));
			Assert.True(host.Player.Click(Res + "FR_Train/Start/Time/BT_Right"));
			Assert.Equal("+20", host.Label(Res + "FR_Train/Start/Choosing/PG_EXP/LB_Add"));
			Assert.True(host.Player.Click(Res + "FR_Train/Start/BT_Train"));
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Res + "FR_Train/Runing/BT_OK") != null, 10));
			// Training is paid in food: 980 are left, where the collect test starts from 1000.
			Assert.Equal(980, Server(host).Food);
			// Mercenaries[0] is 1003, the one picked.
			Assert.Equal(MercenaryStatus.Train, Server(host).Mercenaries[0].Status);

			ConfirmUntil(host, Res + "FR_Train/Runing/BT_OK", Res + "FR_Train/Start/SV_Hero/GD/1003");
			// Floats are compared to three decimal places.
			Assert.Equal(0.2f, host.Player.Find(Res + "FR_Train/Start/SV_Hero/GD/1003/PG_Exp").GetComponent<UIProgressBar>().value, 3);
			Assert.Equal(EMercenaryStates.ACTIVE, PlayerData.Instance.MercenaryDic[1003].MercenaryStates);
			Assert.Equal(20, Server(host).Mercenaries[0].Exp);
			Assert.Equal(MercenaryStatus.Active, Server(host).Mercenaries[0].Status);
			// Finishing now cost oil, leaving 85 on both sides.
			Assert.Equal(85, Server(host).Oil);
			Assert.Equal(85, PlayerData.Instance.BasicData.Oil);
		}
	}

	[Fact]
	public void HealTheWoundedMercenary_FinishNowFillsItsHealth()
	{
		using (GameHost host = new GameHost())
		{
			host.LoginToMap();
			OpenFarm(host, "BT_Recover");
			Assert.True(host.Player.Click(Res + "FR_Recover/Start/SV_Hero/GD/1008"));
			Assert.Equal("50/110", host.Label(Res + "FR_Recover/Start/Choosing/PG_HP/LB_Val"));
			Assert.True(host.Player.Click(Res + "FR_Recover/Start/BT_Recover"));
			Assert.True(host.Player.RunUntil(() => host.Label(Res + "FR_Recover/Runing/HeroItem/LB_Name") == "Glenn", 10));

			ConfirmUntil(host, Res + "FR_Recover/Runing/BT_OK", Res + "FR_Recover/Start/SV_Hero/GD/1008");
			Assert.Equal(1f, host.Player.Find(Res + "FR_Recover/Start/SV_Hero/GD/1008/PG_HP").GetComponent<UIProgressBar>().value);
			// Mercenaries[2] is Glenn, healed from 50 to his full 110.
			Assert.Equal(110, Server(host).Mercenaries[2].Hp);
			Assert.Equal(56, Server(host).Oil);
			Assert.Equal(56, PlayerData.Instance.BasicData.Oil);
		}
	}

	[Fact]
	public void CollectFarmFood_AddsWhatItMadeSinceTheLastCollectionAndShowsTheReward()
	{
		using (GameHost host = new GameHost())
		{
			host.LoginToMap();
			Assert.True(host.Player.Click(GameHost.Map + "MapPanel/ResPoint/3000001"));
			// The farm has 20 food waiting since the last collection.
			Assert.Equal("20", host.Label(Res + "FR_Info/FoodGet/LB_Num"));
			Assert.True(host.Player.Click(Res + "FR_Info/FoodGet/BT_OK"));
			Assert.True(host.Player.RunUntil(() => host.Player.Find("UI_Event/Anchor_Center/Drop/PL_Close/BT_Close") != null, 10));
			Assert.Equal("Food", host.Label("UI_Event/Anchor_Center/Drop/Panel/GD/Item(Clone)/Name"));
			Assert.Equal("20", host.Label("UI_Event/Anchor_Center/Drop/Panel/GD/Item(Clone)/Count"));
			// 1000 plus the 20 collected.
			Assert.Equal(1020, Server(host).Food);

			Assert.True(host.Player.Click("UI_Event/Anchor_Center/Drop/PL_Close/BT_Close"));
			Assert.True(host.Player.Click(Res + "BT_Close"));
			Assert.Equal("1020", host.Label(GameHost.Map + "GD/TA_Food/LB_Num"));
		}
	}

	[Fact]
	public void ExploreWithTwoMercenaries_FinishNowBringsTheFindsHomeAndFreesThem()
	{
		using (GameHost host = new GameHost())
		{
			host.LoginToMap();
			// Point 3000005 opens UI_SecondaryRes, the explore screen, instead.
			Assert.True(host.Player.Click(GameHost.Map + "MapPanel/ResPoint/3000005"));
			Assert.True(host.Player.Click(Explore + "Start/SV_Hero/GD/1003"));
			Assert.True(host.Player.Click(Explore + "Start/SV_Hero/GD/1005"));
			Assert.True(host.Player.Click(Explore + "Start/People/BT_Right"));
			Assert.Equal("Time needed: 03:20:00", host.Label(Explore + "Start/LB_GatherTime"));
			Assert.True(host.Player.Click(Explore + "Start/BT_Gather"));
			// The running frame lists each mercenary sent, by id.
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Explore + "Runing/GatherHero/1005") != null, 10));
			Assert.Equal(MercenaryStatus.Gather, Server(host).Mercenaries[1].Status);

			// Finishing now shows the finds under GatherOK, named by item id.
			ConfirmUntil(host, Explore + "Runing/Gathering/BT_OK", Explore + "Runing/GatherOK/SV_Items/GD/102");
			// Item 1 is money: its 500 takes the map and the server to 10500.
			Assert.Equal("500", host.Label(Explore + "Runing/GatherOK/SV_Items/GD/1/LB_Count"));
			Assert.Equal("2", host.Label(Explore + "Runing/GatherOK/SV_Items/GD/102/LB_Count"));
			// Two more of item 102 make five in all.
			Assert.Equal(5, PlayerData.Instance.GetItemNum(102));
			Assert.Equal(5, Server(host).Items.Find(i => i.Id == 102).Count);
			Assert.Equal(EMercenaryStates.ACTIVE, PlayerData.Instance.MercenaryDic[1005].MercenaryStates);
			Assert.Equal(MercenaryStatus.Active, Server(host).Mercenaries[1].Status);
			Assert.True(host.Player.Click(Explore + "BT_Close"));
			Assert.Equal("10500", host.Label(GameHost.Map + "GD/TA_Money/LB_Num"));
			Assert.Equal(10500, Server(host).Money);
		}
	}

	[Fact]
	public void UpgradeWithoutTheMaterialTrainingZeroHoursOrHealingNoneChosen_IsRefusedWithNothingSent()
	{
		using (GameHost host = new GameHost())
		{
			// With no 101 left, the upgrade lacks its material.
			host.Servers.Accounts.NewAccount.Items.RemoveAll(i => i.Id == 101);
			int sent = 0;
			host.Servers.Game.Register(MsgIds.RespointUpgradeReq, (session, request) => sent++);
			host.Servers.Game.Register(MsgIds.RespointTrainReq, (session, request) => sent++);
			host.Servers.Game.Register(MsgIds.RespointRecoverReq, (session, request) => sent++);
			host.LoginToMap();
			OpenFarm(host, "BT_LevelUp");
			Assert.True(host.Player.Click(Res + "FR_LevelUp/NotMax/Start/BT_LevelUp"));
			// Show returns the screen as text with the labels quoted, so the tip is looked for
			// there.
			Assert.Contains("\"You don't have the material this upgrade needs.\"", host.Player.Show());

			Assert.True(host.Player.Click(Res + "LeftBT/BT_Train"));
			Assert.True(host.Player.Click(Res + "FR_Train/Start/SV_Hero/GD/1003"));
			Assert.True(host.Player.Click(Res + "FR_Train/Start/BT_Train"));
			Assert.Contains("\"Choose how many hours to train.\"", host.Player.Show());

			// The mercenary picked on the training tab is not the one to heal.
			Assert.True(host.Player.Click(Res + "LeftBT/BT_Recover"));
			// Nothing is picked yet on the recover tab.
			Assert.True(host.Player.Click(Res + "FR_Recover/Start/BT_Recover"));
			Assert.Contains("\"Choose a mercenary to heal.\"", host.Player.Show());
			// A second lets any stray request arrive before the count is read.
			host.Player.Run(1);
			Assert.Equal(0, sent);
		}
	}
}
