// Stand-in for UnityEngine.WWW: an HTTP GET handed on to HttpClient (file:// and plain paths are
// read from disk), done in the background and polled by the frame loop.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		private volatile bool done;
		private byte[] data;
		private string err;
		private AssetBundle bundle;

		public WWW(string url)
		{
			this.url = url;
			Task.Run(() => Fetch(url));
		}

		public string url { get; private set; }

		private async Task Fetch(string address)
		{
			try
			{
				if (address.StartsWith("http://") || address.StartsWith("https://"))
				{
					using (HttpResponseMessage res = await client.GetAsync(address))
					{
						if (res.IsSuccessStatusCode) data = await res.Content.ReadAsByteArrayAsync();
						else err = (int)res.StatusCode + " " + res.ReasonPhrase;
					}
				}
				else
				{
					string path = address.StartsWith("file://") ? address.Substring(7) : address;
					if (File.Exists(path)) data = File.ReadAllBytes(path);
					else err = "Couldn't open file " + path;
				}
			}
			catch (Exception e)
			{
				err = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			done = true;
		}

		public bool isDone { get { return done; } }

		public override bool keepWaiting { get { return !done; } }

		/// <summary>
		/// Progress jumps from 0 to 1 on completion, whereas Unity's WWW reports the fraction
		/// downloaded.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }

		/// <summary>Null when the request succeeded.</summary>
		public string error { get { return done ? err : null; } }

		public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }

		public string text
		{
			get
			{
				if (!done || data == null) return "";
				string s = Encoding.UTF8.GetString(data);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && done && data != null) bundle = AssetBundle.LoadFromMemory(data);
				return bundle;
			}
		}

		/// <summary>
		/// Dispose does nothing here, so a running request is not aborted or freed as in Unity.
		/// </summary>
		public void Dispose() { }
	}
}
