using System.Net.Sockets;
using System.Security.Cryptography;

public class LoginTests
{
	/// <summary>
	/// Scene path prefix of the message box; its buttons appear as clones beneath Buttons.
	/// </summary>
	private const string Box = "UI_MessageBox/Anchor_Center/FR_MessageBox/";

	[Fact]
	public void DeviceLogin_ShowsTheMapWithTheServersCountsAndPoints()
	{
		using (GameHost host = new GameHost())
		{
			host.LoginToMap();
			Assert.Equal("10000", host.Label(GameHost.Map + "GD/TA_Money/LB_Num"));
			Assert.Equal("100", host.Label(GameHost.Map + "GD/TA_Oil/LB_Num"));
			Assert.Equal("1000", host.Label(GameHost.Map + "GD/TA_Food/LB_Num"));
			Assert.Equal("1000", host.Label(GameHost.Map + "GD/TA_Bullets/LB_Num"));
			Assert.Equal("0", host.Label(GameHost.Map + "Time/Date"));
			// Each of the seventeen resource points, ids 3000001 to 3000017, must be on the map.
			for (int id = 3000001; id <= 3000017; id++) Assert.NotNull(host.Player.Find(GameHost.Map + "MapPanel/ResPoint/" + id));
			Assert.Equal("redHand", host.Player.Find(GameHost.Map + "MapPanel/ResPoint/3000002/Warn/hand").GetComponent<UISprite>().spriteName);
			Assert.Equal("greenHand", host.Player.Find(GameHost.Map + "MapPanel/ResPoint/3000003/Warn/hand").GetComponent<UISprite>().spriteName);
		}
	}

	[Fact]
	public void FirstLogin_CreatesTheAccountAndTheSameDeviceFindsItAgain()
	{
		using (GameHost host = new GameHost())
		{
			host.LoginToMap();
			Assert.Equal(1, host.Servers.Accounts.Count);
			ulong role = PlayerData.Instance.BasicData.ServerID;
			Assert.NotEqual(0UL, role);

			// Dropping the Player without ResetProcessState makes LoginToMap start a new client on
			// the same data folder, so the device is the same and the server has to return the
			// account it already holds.
			host.Player = null;
			host.LoginToMap();
			Assert.Equal(1, host.Servers.Accounts.Count);
			Assert.Equal(role, PlayerData.Instance.BasicData.ServerID);
		}
	}

	[Fact]
	public void AccountInfo_LogsInToTheChatServer()
	{
		using (GameHost host = new GameHost())
		{
			host.LoginToMap();
			Assert.True(host.Player.RunUntil(() => host.Servers.Chat.LoggedIn == 1, 5));
		}
	}

	[Fact]
	public void LostServers_ShowsReconnectAndOkLogsInAgainToTheAccountTheirFileKept()
	{
		// The servers are not started yet because AccountsFile has to be set first: StartServers
		// reads that file only when the servers start, and RestartServers reads it again later.
		using (GameHost host = new GameHost(false))
		{
			host.AccountsFile = host.Data + "-accounts.json";
			host.StartServers();
			host.LoginToMap();
			ulong role = PlayerData.Instance.BasicData.ServerID;
			host.Servers.Stop();
			// The closed link is seen at once: one reconnect (10 s) and the box, no heartbeat waited for.
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Box + "Buttons/Button(Clone)") != null, 15));
			Assert.Equal("The network connection is unstable. Tap Retry to try again.", host.Label(Box + "Label"));

			host.RestartServers();
			Assert.True(host.Player.Click(Box + "Buttons/Button(Clone)"));
			Assert.True(host.Player.RunUntil(() => host.Servers.Game.Logins > 0 && host.Player.Find("UI_WaiteLoading") == null, 20));
			Assert.Null(host.Player.Find(Box + "Buttons/Button(Clone)"));
			Assert.Equal(role, PlayerData.Instance.BasicData.ServerID);
			Assert.Equal(1, host.Servers.Accounts.Count);
		}
	}

	[Fact]
	public void ServersDown_StartShowsTheFailedBoxAndRetryWorksOnceTheyRun()
	{
		using (GameHost host = new GameHost())
		{
			host.StartToLogin();
			// The servers are stopped only after the start screen is ready, so the failure comes
			// from the login itself.
			host.Servers.Stop();
			Assert.True(host.Player.Click("UI_Provision/Anchor_Center/BT_OK"));
			Assert.True(host.Player.Click("UI_Start/Anchor_Center/Start/BT_Start"));
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Box + "Buttons/Button(Clone)") != null, 20));

			host.Servers.Start();
			Assert.True(host.Player.Click(Box + "Buttons/Button(Clone)"));
			Assert.True(host.Player.RunUntil(() => host.Player.Find(GameHost.Map + "GD/TA_Money/LB_Num") != null, 20));
		}
	}

	/// <summary>Logs in to the game server as another copy of this device would, by the protocol.</summary>
	private static void LoginFromAnotherCopy(int port)
	{
		using (TcpClient tcp = new TcpClient("127.0.0.1", port))
		{
			NetworkStream stream = tcp.GetStream();
			byte[] buf = new byte[8192];
			// The handshake runs in this order: a connect request, then the server's public key,
			// imported as SubjectPublicKeyInfo, which encrypts a fresh random 32-byte AES key with
			// PKCS#1 padding.
			stream.Write(buf, 0, new CMsgConnnectReq().GetPacketBytes(buf, 0));
			CMsgMsgReturnRsaPublicKey key = new CMsgMsgReturnRsaPublicKey();
			key.ParseBytes(ReadFrame(stream));
			RSA rsa = RSA.Create();
			rsa.ImportSubjectPublicKeyInfo(key.AesKey, out _);
			Aes aes = Aes.Create();
			aes.Key = RandomNumberGenerator.GetBytes(32);
			CMsgSendAesKey send = new CMsgSendAesKey();
			send.byKey = rsa.Encrypt(aes.Key, RSAEncryptionPadding.Pkcs1);
			stream.Write(buf, 0, send.GetPacketBytes(buf, 0));
			CLoginReq login = new CLoginReq();
			// This uses the same publisher, platform and platform id as the running client, so the
			// server sees one account logging in a second time.
			login.SetServerId((ushort)GameDefine.Publisher);
			login.SetPlatform((ushort)GameDefine.PlatformType);
			login.SetPlatformUid(GameDefine.PlatformId);
			int n = login.GetPacketBytes(buf, 0);
			// Only the packet after its 4-byte length prefix is encrypted, with AES-ECB and PKCS7
			// padding, and a new prefix of the encrypted length plus 4 is written before it.
			byte[] body = aes.EncryptEcb(buf.AsSpan(4, n - 4), PaddingMode.PKCS7);
			stream.Write(BitConverter.GetBytes(body.Length + 4));
			stream.Write(body);
			// Frames are read and dropped until one starts with the awaited message number, so the
			// method returns only after that reply has arrived.
			while (BitConverter.ToUInt16(ReadFrame(stream), 0) != 0x4002) { }
		}
	}

	private static byte[] ReadFrame(NetworkStream stream)
	{
		byte[] head = new byte[4];
		stream.ReadExactly(head);
		// The length prefix counts its own 4 bytes, so a prefix of 20 leaves a 16-byte payload.
		byte[] payload = new byte[BitConverter.ToInt32(head) - 4];
		stream.ReadExactly(payload);
		return payload;
	}

	[Fact]
	public void SignedInElsewhere_LogoutPushSendsBackToTheStartScreen()
	{
		using (GameHost host = new GameHost())
		{
			host.LoginToMap();
			LoginFromAnotherCopy(host.Servers.Game.Port);
			Assert.True(host.Player.RunUntil(() => host.Player.Find(Box + "Buttons/Button(Clone)[2]") != null, 10));
			Assert.Equal("Error. This account was signed in elsewhere. Tap OK to start again.", host.Label(Box + "Label"));
			Assert.True(host.Player.Click(Box + "Buttons/Button(Clone)[2]"));
			Assert.True(host.Player.RunUntil(() => host.Player.Find("UI_Start/Anchor_Center/Start/BT_Start") != null && host.Player.Find("UI_Main") == null, 10));
		}
	}
}
