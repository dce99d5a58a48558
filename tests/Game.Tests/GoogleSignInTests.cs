/*
 * Drives the game client through its Google Play sign-in paths against the servers a GameHost
 * runs, and checks on-screen labels, the server's account store and the LastLogin value saved to
 * Setting.txt. The Google id the client sees comes from the static
 * PlayGamesPlatform.DeviceAccountId, so each test sets it before the click that signs in. Each
 * host is disposed at the end of its test.
 */
using GooglePlayGames;

public class GoogleSignInTests
{
	/// <summary>
	/// Prefix of the confirm dialog; tests append Label to read its text or a button path to answer
	/// it.
	/// </summary>
	private const string Box = "UI_MessageBox/Anchor_Center/FR_MessageBox/";
	private const string Setting = "UI_Setting/Anchor_Center/";

	[Fact]
	public void StartScreenGoogleButton_ConfirmsThenLogsInWithTheGoogleId()
	{
		using (GameHost host = new GameHost())
		{
			// Set before the sign-in click so that the login carries g-1, which the server must
			// then hold as a Google Play account.
			PlayGamesPlatform.DeviceAccountId = "g-1";
			host.StartToLogin();
			host.Player.Click("UI_Provision/Anchor_Center/BT_OK");
			Assert.True(host.Player.Click("UI_Start/Anchor_Center/Start/BT_FB"));
			// Lets the confirm box appear before its label is read.
			host.Player.Run(0.2f);
			Assert.Equal("Sign in with Google Play? You will play the game kept on that account.", host.Label(Box + "Label"));
			Assert.True(host.Player.Click(Box + "Buttons/Button(Clone)[2]"));
			// The map's money counter appears only once the Google login has finished and the map
			// has loaded.
			Assert.True(host.Player.RunUntil(() => host.Player.Find(GameHost.Map + "GD/TA_Money/LB_Num") != null, 20));
			Assert.NotNull(host.Servers.Accounts.Find((ushort)PlatformType.PLATFORMTYPE_GOOGLEPLAY, "g-1"));
			// A Google login must save LastLogin 1. The link test below expects 0 when linking is
			// refused.
			Assert.Contains("\"LastLogin\": 1", File.ReadAllText(Path.Combine(host.Data, "Setting.txt")));
		}
	}

	[Fact]
	public void SignInWithNoGoogleAccount_FailsOnTheStartScreen()
	{
		using (GameHost host = new GameHost())
		{
			// No DeviceAccountId is set here, so confirming the sign-in has no Google account to
			// use. The start screen must remain and the server must create no account.
			host.StartToLogin();
			host.Player.Click("UI_Provision/Anchor_Center/BT_OK");
			host.Player.Click("UI_Start/Anchor_Center/Start/BT_FB");
			host.Player.Click(Box + "Buttons/Button(Clone)[2]");
			Assert.True(host.Player.RunUntil(() => host.Label("UI_Message/Anchor_Top/FR_MessageLabel(Clone)/Label") == "login filed", 5));
			Assert.NotNull(host.Player.Find("UI_Start/Anchor_Center/Start/BT_Start"));
			Assert.Equal(0, host.Servers.Accounts.Count);
		}
	}

	[Fact]
	public void LinkThenSwitch_AnIdOfAnotherAccountStaysThere_TheStartButtonTakesTheGooglePathToTheSameAccount()
	{
		using (GameHost host = new GameHost())
		{
			// Another account already signs in with g-1: linking it here is refused and this device keeps its own login.
			GameServer.Account other = host.Servers.Accounts.Create((ushort)PlatformType.PLATFORMTYPE_GOOGLEPLAY, "g-1", 0);
			// The device reports the same id the other account already holds, so the link attempt
			// below meets that conflict.
			PlayGamesPlatform.DeviceAccountId = "g-1";
			host.LoginToMap();
			// Kept so the end of the test can show that the switch and re-login land on this same
			// role.
			ulong role = PlayerData.Instance.BasicData.ServerID;
			Assert.True(host.Player.Click(GameHost.Map + "Right/BT_Setting"));
			Assert.True(host.Player.Click(Setting + "BT_Link"));
			Assert.True(host.Player.RunUntil(() => host.Label("UI_Message/Anchor_Top/FR_MessageLabel(Clone)/Label") == "Unlinked from Google Play.", 5));
			Assert.NotNull(host.Player.Find(Setting + "BT_Link"));
			Assert.Contains("\"LastLogin\": 0", File.ReadAllText(Path.Combine(host.Data, "Setting.txt")));
			Assert.Same(other, host.Servers.Accounts.Find((ushort)PlatformType.PLATFORMTYPE_GOOGLEPLAY, "g-1"));

			// No account holds g-2, so the second link attempt can succeed.
			PlayGamesPlatform.DeviceAccountId = "g-2";
			// Waits for the earlier toast to go, so the label read next is the new message and not
			// "Unlinked".
			Assert.True(host.Player.RunUntil(() => host.Player.Find("UI_Message/Anchor_Top/FR_MessageLabel(Clone)") == null, 10));
			Assert.True(host.Player.Click(Setting + "BT_Link"));
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Setting + "BT_FBLinked") != null, 5));
			Assert.Null(host.Player.Find(Setting + "BT_Link"));
			Assert.Equal("Linked to Google Play.", host.Label("UI_Message/Anchor_Top/FR_MessageLabel(Clone)/Label"));

			Assert.True(host.Player.Click(Setting + "BT_Switch"));
			host.Player.Run(0.2f);
			Assert.True(host.Player.Click(Box + "Buttons/Button(Clone)[2]"));
			Assert.True(host.Player.RunUntil(() => host.Player.Find("UI_Start/Anchor_Center/Start/BT_Start") != null, 10));
			// Switching signs the device out of Google as well as returning to the start screen.
			Assert.False(Social.localUser.authenticated);

			Assert.True(host.Player.Click("UI_Start/Anchor_Center/Start/BT_Start"));
			Assert.True(host.Player.RunUntil(() => host.Player.Find(GameHost.Map + "GD/TA_Money/LB_Num") != null, 20));
			Assert.Equal(role, PlayerData.Instance.BasicData.ServerID);
			// Two accounts means the other one plus this device's own: the switch and the login
			// after it created none.
			Assert.Equal(2, host.Servers.Accounts.Count);
		}
	}
}
