// Stand-in for UnityEngine.Resources and the asset types it returns (TextAsset, AudioClip,
// Texture, Texture2D), read from the output's Resources/ folder. A .prefab file is a text layout
// (see PrefabLayout) and loads as a GameObject template outside the scene.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private readonly byte[] data;

		public TextAsset() : this(new byte[0]) { }

		public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text ?? "")) { }

		internal TextAsset(byte[] data) { this.data = data; }

		public byte[] bytes { get { return data; } }

		/// <summary>The bytes as UTF-8, without a leading byte-order mark.</summary>
		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(data);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}
	}

	/// <summary>A clip is not played here; its length comes from a WAV header, else 0.</summary>
	public class AudioClip : Object
	{
		public float length { get; internal set; }

		internal static AudioClip FromBytes(string name, byte[] data)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			if (data.Length >= 44 && Encoding.ASCII.GetString(data, 0, 4) == "RIFF")
			{
				int byteRate = BitConverter.ToInt32(data, 28);
				if (byteRate > 0) clip.length = (data.Length - 44) / (float)byteRate;
			}
			return clip;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	/// <summary>An image is not drawn here; its size comes from a PNG header.</summary>
	public class Texture2D : Texture
	{
		public Texture2D() { }

		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		internal static Texture2D FromBytes(string name, byte[] data)
		{
			Texture2D tex = new Texture2D();
			tex.name = name;
			if (data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				tex.width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				tex.height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			return tex;
		}
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		/// <summary>The folder that Resources.Load reads; the output's Resources/ unless the host says otherwise.</summary>
		public static string RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");

		private static readonly string[] extensions = { ".prefab", ".xml", ".txt", ".json", ".bytes", ".csv", ".wav", ".mp3", ".ogg", ".png", ".jpg", ".mp4" };

		public static Object Load(string path)
		{
			Object asset;
			if (cache.TryGetValue(path, out asset) && Object.IsAlive(asset)) return asset;
			foreach (string ext in extensions)
			{
				string file = Path.Combine(RootPath, path + ext);
				if (!File.Exists(file)) continue;
				asset = FromBytes(Path.GetFileName(path), ext, File.ReadAllBytes(file));
				cache[path] = asset;
				return asset;
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}

		public static ResourceRequest LoadAsync(string path) { return new ResourceRequest(Load(path)); }

		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest(Load<T>(path)); }

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(true); }

		public static void UnloadAsset(Object asset) { }

		/// <summary>Turns a file's bytes into the asset its extension stands for.</summary>
		internal static Object FromBytes(string name, string ext, byte[] data)
		{
			Object asset;
			switch (ext.ToLowerInvariant())
			{
				case ".prefab":
					asset = PrefabLayout.Build(name, Encoding.UTF8.GetString(data));
					break;
				case ".wav":
				case ".mp3":
				case ".ogg":
					asset = AudioClip.FromBytes(name, data);
					break;
				case ".png":
				case ".jpg":
					asset = Texture2D.FromBytes(name, data);
					break;
				default:
					asset = new TextAsset(data);
					break;
			}
			asset.name = name;
			return asset;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		private bool done;

		public AsyncOperation() { }

		internal AsyncOperation(bool done) { this.done = done; }

		public bool isDone { get { return done; } }

		public float progress { get { return done ? 1f : 0f; } }

		public bool allowSceneActivation { get; set; } = true;

		public int priority { get; set; }

		internal void Complete() { done = true; }
	}

	public class ResourceRequest : AsyncOperation
	{
		private readonly Object loaded;

		internal ResourceRequest(Object loaded) : base(true) { this.loaded = loaded; }

		public Object asset { get { return loaded; } }
	}
}
