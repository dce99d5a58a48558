/*
 * Tests the client's social features (achievements, radio messages, private and group chat, bottle
 * messages, the daily refresh, the military action, leaderboards and the airport) end to end
 * against the servers of a GameHost. Most tests shape the server's state first, through the
 * NewAccount template or extra accounts, then click through the client and compare its labels with
 * the server's account state. Two tests need a second live player: OtherPlayer runs a separate
 * Player process and steers it with commands on standard input. Its Sees keeps the host's own
 * player running while it waits, so both clients advance together. LocalTime fakes the device
 * clock through a generated zone file named by TZ.
 */
using System.Buffers.Binary;
using System.Diagnostics;
using System.Text;
using GameServer;

public class SocialTests
{
	private const string Achievement = "UI_Achievement/Anchor_Center/";
	private const string Radio = "UI_Radio/Anchor/";
	private const string Friends = Radio + "FT_Text/FR_OverView/SV/Grid/";
	private const string Write = Radio + "FT_Text/FR_OverView/BT_Wirtte";
	private const string Chat = "UI_Chat/Anchor_Center/";
	private const string Lines = Chat + "FR_Center/SV_Chat/GD/";
	private const string Military = "UI_MilitaryAction/Anchor_Center/";
	private const string Rank = "UI_Rank/Anchor/";
	private const string Airport = "UI_AirportRemould/Anchor_Center/";
	private const string Tip = "UI_Message/Anchor_Top/FR_MessageLabel(Clone)/Label";

	public SocialTests()
	{
		// A new process holds no player data of an earlier test.
		PlayerData.RestData();
	}

	/// <summary>
	/// Unix seconds, the unit of the creation times and of ChatTimePre that the tests hand to the
	/// server.
	/// </summary>
	private static long Now()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	private static void OpenFriends(Player player)
	{
		// The info button opens the radio, and the switch turns it to the friends list, where
		// conversations are listed by the other player's id.
		Assert.True(player.Click(GameHost.Map + "ListBottom/BT_Infomation"));
		Assert.True(player.Click(Radio + "FR_Audio/SW"));
	}

	/// <summary>From the map, signs up to the military action and waits for the group's ranking.</summary>
	private static void SignUp(GameHost host)
	{
		Assert.True(host.Player.Click(GameHost.Map + "MapPanel/ResPoint/BT_JiDi"));
		Assert.True(host.Player.Click(Military + "FR_ApplyInfo/BT_Apply"));
		// The ranking's message button appears only once the sign-up has been answered.
		Assert.True(host.Player.RunUntil(() => host.Player.Find(Military + "FR_RankInfo/BT_Msg") != null, 10));
	}

	[Fact]
	public void Achievement_AReachedOneIsClaimedOnceAndItsMoraleLands()
	{
		using (GameHost host = new GameHost())
		{
			// The template is changed before login, so the account created at login starts with
			// achievement 101 at progress 3, and the detail then reads "3/3".
			host.Servers.Accounts.NewAccount.Achievements.Add(new AchievementState { Id = 101, Progress = 3 });
			host.LoginToMap();
			Assert.NotNull(host.Player.Find(GameHost.Map + "ListBottom/BT_Achievement/NEW"));
			Assert.True(host.Player.Click(GameHost.Map + "ListBottom/BT_Achievement"));
			Assert.True(host.Player.Click(Achievement + "FR_All/FR/GD/1"));
			Assert.Equal("3/3", host.Label(Achievement + "FR_Detail/FR/GD/101/LB_Cpl"));
			Assert.True(host.Player.Click(Achievement + "FR_Detail/FR/GD/101"));
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Achievement + "FR_Detail/FR/GD/101/Check") != null, 5));
			// The only account exists, so All()[0] is this player's. Its state on the server shows
			// the claim and the morale of 10.
			AccountState state = host.Servers.Accounts.All()[0].State;
			Assert.True(state.Achievements.Single(a => a.Id == 101).Claimed);
			Assert.Equal(10, state.Morale);

			// A second click on the claimed achievement, with half a second for any reply, must
			// leave morale at 10, so the reward is paid once.
			Assert.True(host.Player.Click(Achievement + "FR_Detail/FR/GD/101"));
			host.Player.Run(0.5f);
			Assert.Equal(10, state.Morale);
			Assert.True(host.Player.Click(Achievement + "FR_Detail/BT_Back"));
			Assert.Equal("Morale 10", host.Label(Achievement + "FR_All/LB_Morale"));
		}

		// A group with every level claimed opens at its first level.
		PlayerData.RestData();
		// A second host with the player data reset again. Every level of the group is claimed, and
		// the detail must open on level 101 without an exception on standard error.
		using (GameHost host = new GameHost())
		{
			foreach (int id in new[] { 101, 102, 103 })
				host.Servers.Accounts.NewAccount.Achievements.Add(new AchievementState { Id = id, Progress = 10, Claimed = true });
			host.LoginToMap();
			Assert.True(host.Player.Click(GameHost.Map + "ListBottom/BT_Achievement"));
			Assert.True(host.Player.Click(Achievement + "FR_All/FR/GD/1"));
			Assert.NotNull(host.Player.Find(Achievement + "FR_Detail/FR/GD/101/Check"));
			Assert.DoesNotContain("[Exception]", host.Errors.ToString());
		}
	}

	[Fact]
	public void Radio_ReadDeleteMuteAndShowOnTheMap()
	{
		using (GameHost host = new GameHost())
		{
			host.LoginToMap();
			// The account object is the lock the test holds when it reads state that the server
			// may be changing.
			Account account = host.Servers.Accounts.All()[0];
			AccountState state = account.State;
			Assert.True(host.Player.Click(GameHost.Map + "ListBottom/BT_Infomation"));
			Assert.True(host.Player.Click(Friends + "2"));
			Assert.Equal("Scouts found supplies out on the map.", host.Label(Radio + "FT_Text/FR_Detail/LB_Content"));
			// Opening message 2 marks it read on the server.
			Assert.True(host.Player.RunUntil(() => !state.Radio.Single(r => r.Id == 2).IsNew, 5));

			Assert.True(host.Player.Click(Radio + "FT_Text/FR_Detail/Toggle"));
			Assert.True(host.Player.Click(Radio + "FT_Text/FR_Detail/BT_Delete"));
			// The toggle then delete must leave radio type 13 muted and message 2 removed, both
			// seen in one read under the lock.
			Assert.True(host.Player.RunUntil(() => { lock (account) return state.MutedRadioTypes.Contains(13) && state.Radio.All(r => r.Id != 2); }, 5));
			Assert.Null(host.Player.Find(Friends + "2"));
			Assert.NotNull(host.Player.Find(Friends + "3"));
			Assert.Null(host.Player.Find(Friends + "3/NEW"));

			Assert.True(host.Player.Click(Friends + "3"));
			Assert.True(host.Player.Click(Radio + "FT_Text/FR_Detail/BT_Show"));
			Transform camera = host.Player.Find(GameHost.Map + "MapPanel/MapCamera").transform;
			// Show moves the map camera to within 1 unit of (-1500, -100, 0) and closes the radio.
			Assert.True(host.Player.RunUntil(() => Vector3.Distance(camera.localPosition, new Vector3(-1500, -100, 0)) < 1, 5));
			Assert.Null(host.Player.Find("UI_Radio"));
		}
	}

	[Fact]
	public void PrivateChat_TheOtherSeesItInItsRadioAndAnswers_BothHistoriesSurviveARestart()
	{
		using (GameHost host = new GameHost())
		using (OtherPlayer other = new OtherPlayer(host))
		{
			// The other player logs in first, so two accounts exist, and the one whose id isn't
			// mine is theirs.
			other.LogInToMap();
			host.LoginToMap();
			uint me = (uint)PlayerData.Instance.BasicData.ID;
			uint them = host.Servers.Accounts.All().Single(a => a.PlayerId != me).PlayerId;

			// A first line can only be a write-only one: the server hands it to the other account.
			OpenFriends(host.Player);
			Assert.True(host.Player.Click(Write));
			Assert.True(host.Player.Type(Chat + "FR_Up/Input", "Anyone out there?"));
			// The write-only window closes as soon as the line is sent.
			Assert.True(host.Player.RunUntil(() => host.Player.Find("UI_Chat") == null, 5));

			other.Do("click " + GameHost.Map + "ListBottom/BT_Infomation", "click " + Radio + "FR_Audio/SW");
			// Their friends list gets a row named by my id with a NEW marker.
			Assert.True(other.Sees(Friends + me + "/NEW", 10));
			other.Do("click " + Friends + me);
			Assert.True(other.Sees("\"Anyone out there?\"", 10));
			other.Do("type " + Chat + "FR_Up/Input We are, at the prison.");

			Assert.True(host.Player.RunUntil(() => host.Player.Find(Friends + them + "/NEW") != null, 10));
			Assert.True(host.Player.Click(Friends + them));
			Assert.Equal("We are, at the prison.", host.Label(Lines + them + "/BG/LB_Text"));

			// Their line, come in before the server answers one's own, leaves one's own as it was typed.
			Account mine = host.Servers.Accounts.All().Single(a => a.PlayerId == me);
			other.Do("type " + Chat + "FR_Up/Input Still there?");
			// Waits up to 10 s until the server has stored their line as delivered to my account.
			// The short sleep then gives the push time to reach the client before my own line is
			// typed.
			Assert.True(SpinWait.SpinUntil(() => { lock (mine) return mine.State.Chats.Exists(c => c.Text == "Still there?" && c.Delivered); }, 10000));
			Thread.Sleep(300);
			Assert.True(host.Player.Type(Chat + "FR_Up/Input", "Right here."));
			Assert.True(host.Player.RunUntil(() => Globals.MChatManager.CurrentChat.Messages.Exists(m => m.IsMe), 5));
			Assert.Equal("Right here.", Globals.MChatManager.CurrentChat.Messages.Last(m => m.IsMe).Content);
			// Their line while the write-only window is open stays in their conversation.
			Assert.True(host.Player.Click(Chat + "BT_Close"));
			Assert.True(host.Player.Click(Write));
			other.Do("type " + Chat + "FR_Up/Input Over.");
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Friends + them + "/NEW") != null, 10));
			// The friends row gets NEW, but no chat line for them is made in the open window.
			Assert.Null(host.Player.Find(Lines + them));
			Assert.DoesNotContain("[Exception]", host.Errors.ToString());

			// Both clients restart as new processes, so the histories shown next can only come
			// from the server or the persistent folders.
			host.Restart();
			other.Restart();
			OpenFriends(host.Player);
			Assert.True(host.Player.Click(Friends + them));
			Assert.Equal("We are, at the prison.", host.Label(Lines + them + "/BG/LB_Text"));
			other.Do("click " + GameHost.Map + "ListBottom/BT_Infomation", "click " + Radio + "FR_Audio/SW", "click " + Friends + me);
			// A line in the other's screen is the path, two spaces, then the quoted text.
			Assert.True(other.Sees(Lines + me + "/BG/LB_Text  \"Anyone out there?\"", 10));
			Assert.Contains("\"We are, at the prison.\"", other.Screen);
		}
	}

	[Fact]
	public void Bottle_TheDailyCountDropsAndAnotherAccountReceivesIt()
	{
		using (GameHost host = new GameHost())
		{
			// Another account exists, so the bottle has someone to go to.
			Account other = host.Servers.Accounts.Create(4, "another-device", Now());
			host.LoginToMap();
			// Ten messages a day at the start. Sending one leaves 9 on the client and in the
			// server's ChatCount.
			Assert.Equal(10, PlayerData.Instance.TodayChatLimit);
			OpenFriends(host.Player);
			Assert.True(host.Player.Click(Write));
			Assert.True(host.Player.Type(Chat + "FR_Up/Input", "Message in a bottle"));
			Assert.True(host.Player.RunUntil(() => host.Label(Tip) == "Your message is on its way to another survivor.", 5));
			Assert.Null(host.Player.Find("UI_Chat"));
			Assert.Equal(9, PlayerData.Instance.TodayChatLimit);

			Account mine = host.Servers.Accounts.All().Single(a => a != other);
			Assert.Equal(9, mine.State.ChatCount);
			ChatLine line = other.State.Chats.Single();
			// The receiver's single line comes from my id and isn't marked delivered.
			Assert.Equal(("Message in a bottle", mine.PlayerId, false), (line.Text, line.Peer, line.Delivered));
		}
	}

	/// <summary>
	/// The local clock set to this minute of the day (to the minute: the seconds run on), as the
	/// device's time zone would: a zone file (TZif, one offset) that the time zone setting names.
	/// </summary>
	private static void LocalTime(int minuteOfDay)
	{
		DateTime utc = DateTime.UtcNow;
		// The offset is the wanted local minute minus the UTC minute, wrapped into -720..719. For
		// 10:00 wanted (600) at 23:30 UTC (1410), -810 becomes 630, so +10:30 gives 10:00.
		int offset = ((minuteOfDay - utc.Hour * 60 - utc.Minute) % 1440 + 1440 + 720) % 1440 - 720;
		// A version-1 TZif file with no transitions: one local time type (count at 36), four
		// designation bytes (count at 40), the type's UTC offset in seconds at 44, and "TST" plus
		// its zero at 50, 54 bytes in all.
		byte[] zone = new byte[54];
		Encoding.ASCII.GetBytes("TZif").CopyTo(zone, 0);
		BinaryPrimitives.WriteInt32BigEndian(zone.AsSpan(36), 1);
		BinaryPrimitives.WriteInt32BigEndian(zone.AsSpan(40), 4);
		BinaryPrimitives.WriteInt32BigEndian(zone.AsSpan(44), offset * 60);
		Encoding.ASCII.GetBytes("TST").CopyTo(zone, 50);
		string file = Path.Combine(Path.GetTempPath(), "game-tests-zone-" + Path.GetRandomFileName());
		File.WriteAllBytes(file, zone);
		Environment.SetEnvironmentVariable("TZ", file);
		// Clears the cache so the local zone is read again from the file TZ now names.
		TimeZoneInfo.ClearCachedData();
	}

	[Fact]
	public void DailyRefresh_AtTheRefreshHourTheDaysCountIsBack()
	{
		// The previous TZ is kept so the finally block can restore it for the other tests.
		string zone = Environment.GetEnvironmentVariable("TZ");
		using (GameHost host = new GameHost())
		{
			try
			{
				// The day's count used up two minutes ago, and the clock two minutes before the refresh hour.
				int hour = (int)ConfigTables.Param(88);
				// No sends left, the last one two minutes ago, so before the refresh hour Write
				// only shows the tip.
				host.Servers.Accounts.NewAccount.ChatCount = 0;
				host.Servers.Accounts.NewAccount.ChatTimePre = Now() - 120;
				host.Servers.Accounts.Create(4, "another-device", Now());
				// Two minutes before the refresh hour, so the last send and now fall in the same
				// day.
				LocalTime(hour * 60 - 2);
				host.LoginToMap();
				OpenFriends(host.Player);
				Assert.True(host.Player.Click(Write));
				Assert.Equal("The message can't be sent.", host.Label(Tip));
				Assert.Null(host.Player.Find("UI_Chat"));

				// The clock past the hour: the client looks at it once a minute.
				LocalTime(hour * 60);
				// Just over a minute makes sure the client's once-a-minute check sees the new
				// hour.
				host.Player.Run(61);
				Assert.True(host.Player.Click(Write));
				Assert.True(host.Player.Type(Chat + "FR_Up/Input", "A new day"));
				Assert.True(host.Player.RunUntil(() => host.Label(Tip) == "Your message is on its way to another survivor.", 5));
				// The count is back to 10, and this send leaves 9.
				Assert.Equal(9, PlayerData.Instance.TodayChatLimit);
			}
			finally
			{
				Environment.SetEnvironmentVariable("TZ", zone);
				TimeZoneInfo.ClearCachedData();
			}
		}
	}

	[Fact]
	public void MilitaryAction_SignUpRankChatInTheGroupAndClaimTheRewardAfterTheAction()
	{
		using (GameHost host = new GameHost())
		using (OtherPlayer other = new OtherPlayer(host))
		{
			other.LogInToMap();
			// The other signs up first, so it ranks 1 and this player 2.
			other.Do("click " + GameHost.Map + "MapPanel/ResPoint/BT_JiDi", "click " + Military + "FR_ApplyInfo/BT_Apply");
			Assert.True(other.Sees(Military + "FR_RankInfo/BT_Msg", 10));
			host.LoginToMap();
			SignUp(host);
			uint me = (uint)PlayerData.Instance.BasicData.ID;
			uint them = host.Servers.Accounts.All().Single(a => a.PlayerId != me).PlayerId;
			string group = Military + "FR_RankInfo/SV_Rank/GD/";
			Assert.True(host.Player.RunUntil(() => host.Player.Find(group + them) != null, 5));
			Assert.Equal(("1", "2"), (host.Label(group + them + "/LB_RankNum"), host.Label(group + me + "/LB_RankNum")));

			Assert.True(host.Player.Click(Military + "FR_RankInfo/BT_Msg"));
			other.Do("click " + Military + "FR_RankInfo/BT_Msg", "type " + Chat + "FR_Up/Input Hold the east gate");
			Assert.True(host.Player.RunUntil(() => host.Label(Lines + them + "/BG/LB_Text") == "Hold the east gate", 10));

			// The sign-up (ConfigConfig 1903: 2 days) and the action (1904: 5 days) are over.
			host.Servers.Game.Clock = () => Now() + 8 * 86400;
			host.Restart();
			Assert.True(host.Player.Click(GameHost.Map + "MapPanel/ResPoint/BT_JiDi"));
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Military + "FR_RankInfo/BT_GetReward") != null, 5));
			Assert.True(host.Player.Click(Military + "FR_RankInfo/BT_GetReward"));
			Assert.True(host.Player.RunUntil(() => host.Label(Military + "FR_RankInfo/BT_GetReward/Label") == "Claimed", 5));
			Assert.Equal("500", host.Label(Military + "FR_RankInfo/GetRwdInfo/IconBg/1/LB_Num"));
			Account account = host.Servers.Accounts.All().Single(a => a.PlayerId == me);
			// The starting 10000 money plus the 500 reward gives 10500, on the server and on the
			// client.
			Assert.Equal((10500L, true), (account.State.Money, account.State.MilitaryAction.Claimed));
			Assert.Equal(10500, PlayerData.Instance.BasicData.Money);
		}
	}

	[Fact]
	public void Leaderboards_PickABoardAndSwitchTheOrder()
	{
		using (GameHost host = new GameHost())
		{
			// Seven other accounts with morale 10 to 70. Mine has 0, so it ranks 8 and the best
			// one has 70.
			for (int i = 1; i <= 7; i++) host.Servers.Accounts.Create(4, "another-device-" + i, Now()).State.Morale = i * 10;
			host.LoginToMap();
			uint me = (uint)PlayerData.Instance.BasicData.ID;
			string rows = Rank + "FR_Center/SV_Rank/GD/";
			uint best = host.Servers.Accounts.All().Single(a => a.State.Morale == 70).PlayerId;
			Assert.True(host.Player.Click(GameHost.Map + "ListBottom/BT_Rangking"));
			Assert.True(host.Player.RunUntil(() => host.Player.Find(rows + me) != null, 5));

			Assert.True(host.Player.Click(Rank + "Pop/BT_Main"));
			// The third entry of the board list is the morale board.
			Assert.True(host.Player.Click(Rank + "Pop/List/GD/3"));
			Assert.True(host.Player.RunUntil(() => host.Label(rows + best + "/LabelShowNum") == "70 morale", 5));
			Assert.Equal("Morale", host.Label(Rank + "Pop/BT_Main/Label"));
			Assert.Equal(("0 morale", "8"), (host.Label(rows + me + "/LabelShowNum"), host.Label(rows + me + "/LB_RankNum")));

			Assert.True(host.Player.Click(Rank + "FR_Bottom/BT_ShowArrange"));
			Assert.Equal("Around me", host.Label(Rank + "FR_Bottom/BT_ShowArrange/Label"));
			// Around me, the best player's row is no longer listed, while mine stays at 8.
			Assert.True(host.Player.RunUntil(() => host.Player.Find(rows + best) == null, 5));
			Assert.Equal("8", host.Label(rows + me + "/LB_RankNum"));
		}
	}

	/// <summary>The helicopter's attack, fuel and ready time on the airport (the level's, or with "UpObj/", "Add" the next level's).</summary>
	private static (string, string, string) Stats(GameHost host, string frame, string suffix = "")
	{
		// The level's values sit directly under the frame. Those of the next level are in UpObj/,
		// with "Add" after each label name.
		string at = Airport + "FR_Right/" + frame;
		return (host.Label(at + "LB_Attack" + suffix), host.Label(at + "LB_Oil" + suffix), host.Label(at + "LB_PlanTime" + suffix));
	}

	[Fact]
	public void Airport_RemouldRaisesTheLevel_FuelIsBoughtThroughTheTrade()
	{
		using (GameHost host = new GameHost())
		{
			host.LoginToMap();
			AccountState state = host.Servers.Accounts.All()[0].State;
			Assert.True(host.Player.Click(GameHost.Map + "MapPanel/ResPoint/BT_Airport"));
			// Level 1. The count shows 2 of the item the remould needs, and the server's item 1401
			// drops to 1 after it.
			Assert.Equal(("Lv.1", "[DCA200]2[-]/1"), (host.Label(Airport + "FR_Right/LB_Level"), host.Label(Airport + "FR_Right/LB_Num")));
			Assert.Equal(("50", "200", "3"), Stats(host, ""));
			Assert.Equal(("150", "300", "50"), Stats(host, "UpObj/", "Add"));
			Assert.True(host.Player.Click(Airport + "FR_Right/BT_Remould"));
			Assert.True(host.Player.RunUntil(() => host.Label(Airport + "FR_Right/LB_Level") == "Lv.2", 5));
			Assert.Equal("[DCA200]1[-]/1", host.Label(Airport + "FR_Right/LB_Num"));
			Assert.Equal(("150", "300", "50"), Stats(host, ""));
			Assert.Equal((2, 1), (state.Planes.Single().Level, state.Items.Single(i => i.Id == 1401).Count));

			// The fuel tank holds 100. Buying 50 through trade entry 10 fills it to 150, and the
			// server's oil goes from 100 to 90.
			Assert.Equal("100", host.Label(Airport + "FR_Left/LB_FuelTank"));
			Assert.True(host.Player.Click(Airport + "FR_Left/BT_Add"));
			Assert.True(host.Player.Click("UI_Trade/Anchor_Center/GD/10"));
			Assert.Equal("50", host.Label("UI_Trade/Anchor_Center/LB/Label"));
			Assert.True(host.Player.Click("UI_Trade/Anchor_Center/BT_Trade"));
			// The trade is confirmed with the message box's second button.
			Assert.True(host.Player.Click("UI_MessageBox/Anchor_Center/FR_MessageBox/Buttons/Button(Clone)[2]"));
			Assert.True(host.Player.RunUntil(() => host.Label(Airport + "FR_Left/LB_FuelTank") == "150", 5));
			Assert.Null(host.Player.Find("UI_Trade"));
			Assert.Equal((90, 150), (state.Oil, state.PlaneOil));
		}
	}

	[Fact]
	public void EmptyChatLine_GivesTheClientsTipAndSendsNothing()
	{
		using (GameHost host = new GameHost())
		{
			host.LoginToMap();
			SignUp(host);
			Assert.True(host.Player.Click(Military + "FR_RankInfo/BT_Msg"));
			Assert.True(host.Player.Type(Chat + "FR_Up/Input", "All quiet"));
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Lines + PlayerData.Instance.BasicData.ID) != null, 5));
			// One group line reached the chat server.
			Assert.Equal(1, host.Servers.Chat.GroupLines);

			// An empty line shows the tip, and after half a second the server still counts one
			// line.
			Assert.True(host.Player.Type(Chat + "FR_Up/Input", ""));
			Assert.Equal("The message can't be sent.", host.Label(Tip));
			host.Player.Run(0.5f);
			Assert.Equal(1, host.Servers.Chat.GroupLines);
		}
	}
}

/// <summary>
/// A second account: the Player program in a process of its own (the engine stand-in is static),
/// with its own persistent folder, against the test's servers, driven by typed commands.
/// </summary>
public sealed class OtherPlayer : IDisposable
{
	private readonly GameHost host;
	/// <summary>
	/// A persistent folder of its own, so it is a different device from the host's player.
	/// </summary>
	private readonly string data = Path.Combine(Path.GetTempPath(), "game-tests-other-" + Path.GetRandomFileName());
	/// <summary>
	/// Output arrives on another thread, so every read and write of the buffer holds its lock.
	/// </summary>
	private readonly StringBuilder output = new StringBuilder();
	private Process process;

	public OtherPlayer(GameHost host)
	{
		this.host = host;
		Start();
	}

	private void Start()
	{
		// Runs the same dotnet host as the tests when DOTNET_HOST_PATH is set, and otherwise
		// dotnet from the path.
		ProcessStartInfo info = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
		};
		// The client gets its own data folder, the host's resource server and the current login
		// port. After RestartServers the login port may differ, so a new Start reads it again.
		foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "Player.dll"), "--data", data, "--resources", "http://127.0.0.1:" + host.HttpPort, "--login-port", host.LoginPort.ToString() }) info.ArgumentList.Add(arg);
		process = Process.Start(info);
		process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
		// Error output is read and dropped so the child can't block on a full pipe.
		process.ErrorDataReceived += (s, e) => { };
		process.BeginOutputReadLine();
		process.BeginErrorReadLine();
	}

	public void Do(params string[] commands)
	{
		foreach (string command in commands) process.StandardInput.WriteLine(command);
		// Flushing hands the commands to the process at once.
		process.StandardInput.Flush();
	}

	/// <summary>What the process printed since the last Sees began.</summary>
	public string Screen
	{
		get { lock (output) return output.ToString(); }
	}

	/// <summary>Shows its screen until the text is on it, running the test's own player meanwhile.</summary>
	public bool Sees(string text, float seconds)
	{
		// Only output after this call counts, so earlier screens can't satisfy the wait.
		lock (output) output.Clear();
		DateTime next = DateTime.MinValue;
		Func<bool> seen = () =>
		{
			// Asks for a fresh screen at most every half second while the wait goes on.
			if (DateTime.UtcNow >= next)
			{
				Do("show");
				next = DateTime.UtcNow.AddSeconds(0.5);
			}
			return Screen.Contains(text);
		};
		// With a host player, its RunUntil runs the test's client between checks; otherwise this
		// polls every 100 ms until the time runs out.
		if (host.Player != null) return host.Player.RunUntil(seen, seconds);
		DateTime until = DateTime.UtcNow.AddSeconds(seconds);
		while (!seen())
		{
			if (DateTime.UtcNow > until) return false;
			Thread.Sleep(100);
		}
		return true;
	}

	public void LogInToMap()
	{
		// The version label shows the start screen is ready. The wait 1 command then comes before
		// the clicks on the terms and the start button.
		Assert.True(Sees("LB_Version  \"V 0.1.", 30));
		Do("wait 1", "click UI_Provision/Anchor_Center/BT_OK", "click UI_Start/Anchor_Center/Start/BT_Start");
		Assert.True(Sees(GameHost.Map + "GD/TA_Money/LB_Num", 30));
	}

	/// <summary>The game closed and opened again on that device.</summary>
	public void Restart()
	{
		Stop();
		Start();
		LogInToMap();
	}

	private void Stop()
	{
		Do("quit");
		// The process gets 10 seconds to quit on its own before it is killed.
		if (!process.WaitForExit(10000)) process.Kill();
		process.Dispose();
	}

	public void Dispose()
	{
		Stop();
		// An IOException, for example a missing folder, is ignored so disposing can't fail the
		// test.
		try { Directory.Delete(data, true); } catch (IOException) { }
	}
}
