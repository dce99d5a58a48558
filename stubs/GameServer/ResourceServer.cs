// Stand-in for the game's HTTP resource server: serves a folder of files on 127.0.0.1. Without a
// ServerList.txt of its own in that folder, AssetBundle/Android/ServerList.txt names the login
// server on this machine and the versions the client ships with, so no update is due.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer
{
	public class ResourceServer : IDisposable
	{
		public const string ServerListPath = "AssetBundle/Android/ServerList.txt";

		private readonly HttpListener listener = new HttpListener();
		private readonly string root;
		private readonly Thread thread;

		public int Port { get; private set; }
		public string LoginHost { get; set; } = "127.0.0.1";
		public int LoginPort { get; set; } = 5001;
		public int[] Version { get; set; } = { 0, 1, 0, 0 };

		public string Url { get { return "http://127.0.0.1:" + Port; } }

		public ResourceServer(string root, int port)
		{
			this.root = Path.GetFullPath(root);
			Port = port;
			listener.Prefixes.Add(Url + "/");
			listener.Start();
			thread = new Thread(Serve) { IsBackground = true, Name = "http" };
			thread.Start();
		}

		public string DefaultServerList()
		{
			string entry = string.Format("{{\"IPAddress\":\"{0}\",\"Port\":{1},\"ResoucresAddress\":\"{2}/AssetBundle/\",\"PackageAddress\":\"{2}/Package/game.apk\",\"Version\":[{3}]}}",
				LoginHost, LoginPort, Url, string.Join(",", Version));
			return "{\"List\":[" + entry + "," + entry + "]}";
		}

		private void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				try { Answer(context); }
				catch (Exception e) { Console.Error.WriteLine("http: " + e.Message); }
			}
		}

		private void Answer(HttpListenerContext context)
		{
			string relative = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
			string file = Path.GetFullPath(Path.Combine(root, relative));
			byte[] body = null;
			if (file.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(file)) body = File.ReadAllBytes(file);
			else if (relative == ServerListPath) body = Encoding.UTF8.GetBytes(DefaultServerList());
			using (HttpListenerResponse response = context.Response)
			{
				if (body == null)
				{
					response.StatusCode = 404;
					return;
				}
				response.ContentLength64 = body.Length;
				response.OutputStream.Write(body, 0, body.Length);
			}
		}

		public void Dispose()
		{
			listener.Close();
		}
	}
}
