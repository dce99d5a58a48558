global using UnityEngine;
global using Xunit;
using System.Net;
using System.Net.Sockets;
using GameServer;

/// <summary>A player with its own persistent folder, and the stand-in servers it talks to.</summary>
public sealed class GameHost : IDisposable
{
	public readonly string Data = Path.Combine(Path.GetTempPath(), "game-tests-" + Path.GetRandomFileName());
	public readonly string Www = Path.Combine(Path.GetTempPath(), "game-tests-www-" + Path.GetRandomFileName());
	public readonly int HttpPort = FreePort();
	/// <summary>The login server's port, free when it was bound: the client's setting is pointed at it, so that tests can run beside each other.</summary>
	public int LoginPort { get { return Servers.Login.Port; } }
	public ResourceServer Http;
	public Servers Servers;
	/// <summary>The file the servers keep the accounts in (their --accounts), read when they start; null: in memory alone.</summary>
	public string AccountsFile;
	public Player Player;
	/// <summary>What the game writes on standard error while the host lives: a script that throws is logged there as an exception.</summary>
	public readonly StringWriter Errors = new StringWriter();
	private readonly TextWriter standardError = Console.Error;

	public GameHost(bool startServers = true)
	{
		Console.SetError(TextWriter.Synchronized(Errors));
		Directory.CreateDirectory(Www);
		if (startServers) StartServers();
	}

	public static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	/// <summary>The resource server and the stand-in servers; new accounts start from accountFile (NewAccount.json by default).</summary>
	public void StartServers(string accountFile = null)
	{
		StartServers(new Servers(0, 0, 0, accountFile));
	}

	/// <summary>The servers' process stopped and started again as a user would: on the same ports, with the accounts its file kept.</summary>
	public void RestartServers()
	{
		Http.Dispose();
		Servers.Dispose();
		StartServers(new Servers(Servers.Login.Port, Servers.Game.Port, Servers.Chat.Port));
	}

	private void StartServers(Servers servers)
	{
		Servers = servers;
		if (AccountsFile != null) Servers.Accounts.Read(AccountsFile);
		Servers.Start();
		Http = new ResourceServer(Www, HttpPort);
		Http.LoginPort = LoginPort;
		GameDefine.Setting_LoginServerPort = LoginPort;
	}

	public Player Start()
	{
		Player = new Player(Data, "http://127.0.0.1:" + HttpPort);
		return Player;
	}

	/// <summary>Runs until the start screen is ready: the version check done, the terms shown when due.</summary>
	public Player StartToLogin()
	{
		return StartToLoginFrom(Start());
	}

	public Player StartToLoginFrom(Player player)
	{
		Assert.True(Player.RunUntil(() => Globals.MVersionManager.AfterVersionCheck != null && Globals.MSoundManager != null && (Label("UI_Start/Anchor_Center/Start/LB_Version") ?? "").StartsWith("V 0.1.") && Player.Find("UI_WaiteLoading") == null && SoundReady(), 20));
		return Player;
	}

	private static bool SoundReady()
	{
		GameObject bgm = GameObject.Find("BGM");
		return bgm != null && bgm.GetComponent<AudioSource>().clip != null;
	}

	/// <summary>From the start screen, with the terms agreed, the start button logs in to the map.</summary>
	public Player LoginToMap()
	{
		if (Player == null) StartToLogin();
		if (Player.Find("UI_Provision") != null) Assert.True(Player.Click("UI_Provision/Anchor_Center/BT_OK"));
		Assert.True(Player.Click("UI_Start/Anchor_Center/Start/BT_Start"));
		Assert.True(Player.RunUntil(() => Player.Find(Map + "GD/TA_Money/LB_Num") != null && Player.Find("UI_Start") == null, 20));
		return Player;
	}

	/// <summary>The game started again as a new process would: its own data gone, only the persistent folder kept.</summary>
	public Player Restart()
	{
		Player = null;
		ResetProcessState();
		return LoginToMap();
	}

	/// <summary>What a new process would start with: no subscriptions, no player data, no battle state and default local settings.</summary>
	private static void ResetProcessState()
	{
		typeof(BattleManager).GetField("_Instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		((System.Collections.IDictionary)typeof(EventManager).GetField("subscribers", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
		PlayerData.RestData();
		typeof(GameDefine).GetField("_locaData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, new LocalData());
	}

	public const string Map = "UI_Main/Anchor_Center/";

	public string Label(string path)
	{
		GameObject go = Player.Find(path);
		return go == null ? null : go.GetComponent<UILabel>().text;
	}

	public void Dispose()
	{
		Console.SetError(standardError);
		if (Http != null) Http.Dispose();
		if (Servers != null) Servers.Dispose();
		PlayerLoop.Reset();
		// What a new process would start with: the shipped words, no subscriptions and default local settings.
		Language.ReadConfigFile();
		GooglePlayGames.PlayGamesPlatform.DeviceAccountId = null;
		Main.switchAccount = false;
		ResetProcessState();
	}
}
