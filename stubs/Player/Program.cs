// The start of the stand-in Unity player: options, then typed commands from standard input
// between frames until quit or the end of the input.
using System;
using System.Collections.Concurrent;
using System.Threading;

public static class Program
{
	public static int Main(string[] args)
	{
		string data = "PlayerData";
		string resources = "http://127.0.0.1:8080";
		string prices = null;
		bool testConfig = false;
		for (int i = 0; i < args.Length; i += 2)
		{
			if (args[i] == "--test-config")
			{
				testConfig = true;
				i--;
				continue;
			}
			if (i + 1 >= args.Length) args[i] = "";
			switch (args[i])
			{
				case "--data": data = args[i + 1]; break;
				case "--resources": resources = args[i + 1]; break;
				case "--store-prices": prices = args[i + 1]; break;
				case "--google-account": GooglePlayGames.PlayGamesPlatform.DeviceAccountId = args[i + 1]; break;
				case "--login-port": GameDefine.Setting_LoginServerPort = int.Parse(args[i + 1]); break;
				default:
					Console.Error.WriteLine("usage: Player [--data DIR] [--resources URL] [--store-prices FILE] [--google-account ID] [--login-port N] [--test-config]");
					return 2;
			}
		}

		BlockingCollection<string> commands = new BlockingCollection<string>();
		Thread reader = new Thread(() =>
		{
			string line;
			while ((line = Console.In.ReadLine()) != null) commands.Add(line);
			commands.CompleteAdding();
		});
		reader.IsBackground = true;
		reader.Start();

		Player player = new Player(data, resources, prices, testConfig);
		while (!player.QuitRequested)
		{
			string command;
			if (commands.TryTake(out command)) player.Execute(command, Console.Out);
			else if (commands.IsCompleted) break;
			player.Frame();
		}
		return 0;
	}
}
