// The start of the stand-in servers: options, then serving until the process is stopped.
using System;
using System.IO;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public const string Usage = "usage: GameServer [--root DIR] [--http-port N] [--login-port N] [--game-port N] [--chat-port N] [--account FILE] [--accounts FILE] [--gm-level N] [--guide-step N] [--seed N]";

		public static int Main(string[] args)
		{
			string root = Path.Combine(AppContext.BaseDirectory, "www");
			int httpPort = 8080;
			int loginPort = Servers.DefaultLoginPort;
			int gamePort = Servers.DefaultGamePort;
			int chatPort = Servers.DefaultChatPort;
			string accountFile = Accounts.DefaultFile;
			string dataFile = null;
			int gmLevel = -1;
			int guideStep = -1;
			int? seed = null;
			if (args.Length % 2 != 0)
			{
				Console.Error.WriteLine(Usage);
				return 2;
			}
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				switch (args[i])
				{
					case "--root": root = args[i + 1]; break;
					case "--http-port": if (!ParseUShort(args[i + 1], "port", out httpPort)) return 2; break;
					case "--login-port": if (!ParseUShort(args[i + 1], "port", out loginPort)) return 2; break;
					case "--game-port": if (!ParseUShort(args[i + 1], "port", out gamePort)) return 2; break;
					case "--chat-port": if (!ParseUShort(args[i + 1], "port", out chatPort)) return 2; break;
					case "--account": accountFile = args[i + 1]; break;
					case "--accounts": dataFile = args[i + 1]; break;
					case "--gm-level":
						if (!ParseUShort(args[i + 1], "GM level", out gmLevel)) return 2;
						break;
					case "--guide-step":
						if (!ParseUShort(args[i + 1], "tutorial step", out guideStep)) return 2;
						break;
					case "--seed":
						int n;
						if (!int.TryParse(args[i + 1], out n))
						{
							Console.Error.WriteLine(Usage);
							return 2;
						}
						seed = n;
						break;
					default:
						Console.Error.WriteLine(Usage);
						return 2;
				}
			}
			Accounts accounts;
			string reading = accountFile;
			try
			{
				accounts = new Accounts(accountFile);
				reading = dataFile;
				if (dataFile != null) accounts.Read(dataFile);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is JsonException || e is InvalidDataException)
			{
				Console.Error.WriteLine("GameServer: cannot read " + reading + ": " + e.Message);
				return 1;
			}
			// New accounts get this GM level instead of the file's (above 0 they reach the GM tools and the private store).
			if (gmLevel >= 0) accounts.NewAccount.GmPrivilege = (ushort)gmLevel;
			// New accounts start the tutorial's main line at this step instead of the file's (0: its first step; 8500: past it).
			if (guideStep >= 0) accounts.NewAccount.Guide.MainStep = (ushort)guideStep;
			Directory.CreateDirectory(root);
			using (Servers servers = new Servers(accounts, loginPort, gamePort, chatPort))
			{
				if (seed.HasValue) servers.Game.Rolls = new Random(seed.Value);
				servers.Start();
				using (ResourceServer http = new ResourceServer(root, httpPort))
				{
					http.LoginPort = servers.Login.Port;
					Console.WriteLine("resource server on " + http.Url + ", serving " + root);
					Console.WriteLine("login server on " + TcpService.Host + ":" + servers.Login.Port);
					Console.WriteLine("game server on " + TcpService.Host + ":" + servers.Game.Port);
					Console.WriteLine("chat server on " + TcpService.Host + ":" + servers.Chat.Port);
					Console.WriteLine("new accounts from " + Path.GetFullPath(accountFile));
					if (dataFile != null) Console.WriteLine("accounts kept in " + Path.GetFullPath(dataFile));
					Thread.Sleep(Timeout.Infinite);
				}
			}
			return 0;
		}

		/// <summary>A number from 0 to 65535 (a port, a GM level, a tutorial step); else the usage and false.</summary>
		private static bool ParseUShort(string text, string what, out int value)
		{
			if (int.TryParse(text, out value) && value >= 0 && value <= ushort.MaxValue) return true;
			Console.Error.WriteLine("GameServer: not a " + what + ": " + text);
			Console.Error.WriteLine(Usage);
			return false;
		}
	}
}
