// The start of the stand-in servers: options, then serving until the process is stopped.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string root = Path.Combine(AppContext.BaseDirectory, "www");
			int httpPort = 8080;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				switch (args[i])
				{
					case "--root": root = args[i + 1]; break;
					case "--http-port": httpPort = int.Parse(args[i + 1]); break;
					default:
						Console.Error.WriteLine("usage: GameServer [--root DIR] [--http-port N]");
						return 2;
				}
			}
			Directory.CreateDirectory(root);
			using (ResourceServer http = new ResourceServer(root, httpPort))
			{
				Console.WriteLine("resource server on " + http.Url + ", serving " + root);
				Thread.Sleep(Timeout.Infinite);
			}
			return 0;
		}
	}
}
