// Stand-in servers' TCP base: listens on 127.0.0.1, cuts each connection's stream into frames and hands each request to the handler registered for its id.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
	/// <summary>A request handler: the connection it came on and the request's fields after the id.</summary>
	public delegate void RequestHandler(Session session, WireReader request);

	/// <summary>
	/// One thread accepts, one thread a connection reads. A frame is i32 length (counting itself)
	/// then the payload; a length outside 6..65536 closes the connection. Requests without a
	/// handler are logged to standard error and ignored. Start after Stop listens again on the
	/// same port (port 0 takes a free one at the first Start).
	/// </summary>
	public abstract class TcpService : IDisposable
	{
		public const string Host = "127.0.0.1";

		private readonly Dictionary<ushort, RequestHandler> handlers = new Dictionary<ushort, RequestHandler>();
		private readonly List<Session> sessions = new List<Session>();
		private readonly object gate = new object();
		private TcpListener listener;
		private Thread acceptThread;

		public string Name { get; private set; }
		public int Port { get; private set; }
		public bool IsRunning { get { lock (gate) return listener != null; } }
		/// <summary>Called after each request handled (the servers save the accounts there).</summary>
		public Action Handled;

		protected TcpService(string name, int port)
		{
			Name = name;
			Port = port;
		}

		/// <summary>Sets (or replaces) the handler of a request id.</summary>
		public void Register(ushort id, RequestHandler handler)
		{
			lock (handlers) handlers[id] = handler;
		}

		public bool Handles(ushort id)
		{
			lock (handlers) return handlers.ContainsKey(id);
		}

		public void Start()
		{
			lock (gate)
			{
				if (listener != null) return;
				TcpListener l = new TcpListener(IPAddress.Parse(Host), Port);
				// SO_REUSEADDR alone (SOL_SOCKET 1, option 2 on Linux): the port can be bound again at
				// once after a stop, but not while another server listens on it (.NET's ReuseAddress
				// would also set SO_REUSEPORT there).
				l.Server.SetRawSocketOption(1, 2, BitConverter.GetBytes(1));
				l.Start();
				Port = ((IPEndPoint)l.LocalEndpoint).Port;
				listener = l;
				acceptThread = new Thread(() => Accept(l)) { IsBackground = true, Name = Name + " accept" };
				acceptThread.Start();
			}
		}

		/// <summary>Stops listening and closes every open connection.</summary>
		public void Stop()
		{
			Thread thread;
			Session[] open;
			lock (gate)
			{
				if (listener == null) return;
				listener.Stop();
				listener = null;
				thread = acceptThread;
				acceptThread = null;
				open = sessions.ToArray();
				sessions.Clear();
			}
			foreach (Session s in open) s.Close();
			thread.Join(2000);
		}

		public void Dispose()
		{
			Stop();
		}

		public void Log(string message)
		{
			Console.Error.WriteLine(Name + ": " + message);
		}

		/// <summary>The connections open now.</summary>
		protected Session[] Sessions()
		{
			lock (gate) return sessions.ToArray();
		}

		/// <summary>Turns a received payload into plain id + fields; null drops it. The game server decrypts here.</summary>
		protected virtual byte[] Decode(Session session, byte[] payload)
		{
			return payload;
		}

		protected virtual void OnClosed(Session session)
		{
		}

		private void Accept(TcpListener l)
		{
			while (true)
			{
				Socket socket;
				try { socket = l.AcceptSocket(); }
				catch (Exception) { return; }
				socket.NoDelay = true;
				Session session = new Session(this, socket);
				lock (gate)
				{
					if (listener != l)
					{
						session.Close();
						return;
					}
					sessions.Add(session);
				}
				new Thread(() => Serve(session)) { IsBackground = true, Name = Name + " " + session.Remote }.Start();
			}
		}

		private void Serve(Session session)
		{
			try
			{
				using (NetworkStream stream = new NetworkStream(session.Socket, false))
				{
					byte[] head = new byte[4];
					while (true)
					{
						if (!ReadAll(stream, head)) break;
						int length = BinaryPrimitives.ReadInt32LittleEndian(head);
						if (length < 6 || length > WireWriter.MaxFrame)
						{
							Log("bad frame length " + length + " from " + session.Remote + ", closing");
							break;
						}
						byte[] payload = new byte[length - 4];
						if (!ReadAll(stream, payload)) break;
						Dispatch(session, payload);
					}
				}
			}
			catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException)
			{
			}
			finally
			{
				lock (gate) sessions.Remove(session);
				session.Close();
				OnClosed(session);
			}
		}

		private static bool ReadAll(Stream stream, byte[] buffer)
		{
			int done = 0;
			while (done < buffer.Length)
			{
				int n = stream.Read(buffer, done, buffer.Length - done);
				if (n <= 0) return false;
				done += n;
			}
			return true;
		}

		private void Dispatch(Session session, byte[] payload)
		{
			byte[] plain = Decode(session, payload);
			if (plain == null) return;
			if (plain.Length < 2)
			{
				Log("frame without an id from " + session.Remote + ", ignored");
				return;
			}
			WireReader request = new WireReader(plain);
			RequestHandler handler;
			lock (handlers) handlers.TryGetValue(request.Id, out handler);
			if (handler == null)
			{
				Log("request " + request.Id + " (0x" + request.Id.ToString("X4") + ", " + plain.Length + " bytes) has no handler, ignored");
				return;
			}
			try
			{
				handler(session, request);
				if (Handled != null) Handled();
			}
			catch (Exception e)
			{
				Log("request " + request.Id + " (0x" + request.Id.ToString("X4") + ") failed: " + e.Message);
			}
		}
	}
}
