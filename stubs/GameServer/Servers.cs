// Stand-in for the game's server side as a whole: the login, game and chat servers on 127.0.0.1 over one shared account store.
using System;

namespace GameServer
{
	/// <summary>
	/// For the program and for tests that run the servers in-process. Port 0 takes a free port
	/// at Start (read it back from Login.Port, Game.Port, Chat.Port).
	/// </summary>
	public sealed class Servers : IDisposable
	{
		public const int DefaultLoginPort = 5001;
		public const int DefaultGamePort = 5002;
		public const int DefaultChatPort = 5003;

		public Accounts Accounts { get; private set; }
		public LoginServer Login { get; private set; }
		public GameWorldServer Game { get; private set; }
		public ChatServer Chat { get; private set; }

		/// <summary>New accounts start from the data file (default: NewAccount.json beside the server).</summary>
		public Servers(int loginPort = DefaultLoginPort, int gamePort = DefaultGamePort, int chatPort = DefaultChatPort, string accountFile = null)
			: this(new Accounts(accountFile ?? Accounts.DefaultFile), loginPort, gamePort, chatPort)
		{
		}

		public Servers(Accounts accounts, int loginPort, int gamePort, int chatPort)
		{
			Accounts = accounts;
			Game = new GameWorldServer(accounts, gamePort);
			Chat = new ChatServer(accounts, chatPort);
			Login = new LoginServer(loginPort, Game, Chat);
			Game.Handled = Chat.Handled = accounts.Save;
		}

		/// <summary>Starts all three, the login server first, so that a free port the game or chat server is given can't be the login port picked before.</summary>
		public void Start()
		{
			Login.Start();
			Game.Start();
			Chat.Start();
		}

		public void Stop()
		{
			Login.Stop();
			Game.Stop();
			Chat.Stop();
		}

		public void Dispose()
		{
			Stop();
		}
	}
}
