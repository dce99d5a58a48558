// Stand-in servers' side of one client connection: its socket, and what the game server knows of it (AES key, logged-in account).
using System;
using System.Net.Sockets;

namespace GameServer
{
	public sealed class Session
	{
		private readonly Socket socket;
		private readonly object sendLock = new object();

		public TcpService Server { get; private set; }
		public string Remote { get; private set; }

		/// <summary>Game server: the client's AES-256 key once C2GS_SEND_AES_KEY has come; null before.</summary>
		public byte[] AesKey { get; set; }

		/// <summary>Game server: the account this connection logged in to (or created); null before.</summary>
		public Account Account { get; set; }

		internal Session(TcpService server, Socket socket)
		{
			Server = server;
			this.socket = socket;
			Remote = socket.RemoteEndPoint == null ? "?" : socket.RemoteEndPoint.ToString();
		}

		internal Socket Socket { get { return socket; } }

		/// <summary>Sends whole frames, in order. A failed send closes the connection.</summary>
		public void Send(params byte[][] frames)
		{
			lock (sendLock)
			{
				try
				{
					foreach (byte[] frame in frames) socket.Send(frame);
				}
				catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
				{
					Server.Log("send to " + Remote + " failed: " + e.Message);
					Close();
				}
			}
		}

		public void Send(WireWriter frame)
		{
			Send(frame.ToFrame());
		}

		public void Close()
		{
			try { socket.Shutdown(SocketShutdown.Both); } catch (Exception) { }
			socket.Close();
		}
	}
}
