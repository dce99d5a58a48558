// Stand-in for UnityEngine.AssetBundle, AssetBundleManifest and Hash128. A bundle is a zip file of
// assets, each turned into an asset by its extension as Resources does. The manifest bundle holds
// an entry "AssetBundleManifest": one bundle a line, "name<TAB>hash<TAB>dependencies" with the
// dependencies separated by spaces.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		private readonly Dictionary<string, byte[]> entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		public static AssetBundle LoadFromFile(string path)
		{
			// Unity logs an error when the file cannot be opened; this stub returns null without a
			// message.
			if (!File.Exists(path)) return null;
			return LoadFromMemory(File.ReadAllBytes(path));
		}

		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			// The file is read and unpacked before this returns; Unity loads the bundle in the
			// background and fills assetBundle only when the request completes.
			return new AssetBundleCreateRequest(LoadFromFile(path));
		}

		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			try
			{
				AssetBundle ab = new AssetBundle();
				using (ZipArchive zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
				{
					foreach (ZipArchiveEntry e in zip.Entries)
					{
						if (e.FullName.EndsWith("/")) continue;
						using (Stream s = e.Open())
						using (MemoryStream m = new MemoryStream())
						{
							s.CopyTo(m);
							ab.entries[e.FullName] = m.ToArray();
						}
					}
				}
				return ab;
			}
			catch (InvalidDataException)
			{
				Debug.LogError("AssetBundle: not a bundle");
				return null;
			}
		}

		/// <summary>An asset by its path in the bundle, with or without folder and extension.</summary>
		public Object LoadAsset(string name)
		{
			Object asset;
			if (loaded.TryGetValue(name, out asset)) return asset;
			foreach (KeyValuePair<string, byte[]> e in entries)
			{
				string key = e.Key;
				string noExt = Path.ChangeExtension(key, null);
				if (!key.Equals(name, StringComparison.OrdinalIgnoreCase) && !noExt.Equals(name, StringComparison.OrdinalIgnoreCase)
					&& !Path.GetFileName(noExt).Equals(name, StringComparison.OrdinalIgnoreCase)
					&& !Path.GetFileName(key).Equals(name, StringComparison.OrdinalIgnoreCase)) continue;
				if (Path.GetFileName(key) == "AssetBundleManifest") asset = AssetBundleManifest.Parse(Encoding.UTF8.GetString(e.Value));
				else asset = Resources.FromBytes(Path.GetFileName(noExt), Path.GetExtension(key), e.Value);
				loaded[name] = asset;
				return asset;
			}
			return null;
		}

		public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name) as T; }

		public string[] GetAllAssetNames() { return new List<string>(entries.Keys).ToArray(); }

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (Object o in loaded.Values) o.destroyed = true;
			}
			loaded.Clear();
			entries.Clear();
			destroyed = true;
		}
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		private readonly AssetBundle bundle;

		internal AssetBundleCreateRequest(AssetBundle bundle) : base(true) { this.bundle = bundle; }

		public AssetBundle assetBundle { get { return bundle; } }
	}

	public class AssetBundleManifest : Object
	{
		private readonly Dictionary<string, Hash128> hashes = new Dictionary<string, Hash128>();
		private readonly Dictionary<string, string[]> dependencies = new Dictionary<string, string[]>();
		private readonly List<string> names = new List<string>();

		internal static AssetBundleManifest Parse(string text)
		{
			AssetBundleManifest m = new AssetBundleManifest();
			foreach (string raw in text.Replace("\r\n", "\n").Split('\n'))
			{
				if (raw.Trim().Length == 0 || raw[0] == '#') continue;
				string[] parts = raw.Split('\t');
				string name = parts[0];
				m.names.Add(name);
				m.hashes[name] = Hash128.Parse(parts.Length > 1 ? parts[1] : "");
				m.dependencies[name] = parts.Length > 2 ? parts[2].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
			}
			return m;
		}

		public string[] GetAllAssetBundles() { return names.ToArray(); }

		public Hash128 GetAssetBundleHash(string assetBundleName)
		{
			Hash128 h;
			return hashes.TryGetValue(assetBundleName, out h) ? h : new Hash128();
		}

		public string[] GetDirectDependencies(string assetBundleName)
		{
			string[] d;
			return dependencies.TryGetValue(assetBundleName, out d) ? d : new string[0];
		}

		public string[] GetAllDependencies(string assetBundleName)
		{
			List<string> all = new List<string>();
			Stack<string> todo = new Stack<string>(GetDirectDependencies(assetBundleName));
			while (todo.Count > 0)
			{
				string d = todo.Pop();
				if (all.Contains(d) || d == assetBundleName) continue;
				all.Add(d);
				foreach (string dd in GetDirectDependencies(d)) todo.Push(dd);
			}
			return all.ToArray();
		}
	}

	public struct Hash128
	{
		private string value;

		public static Hash128 Parse(string hashString) { return new Hash128 { value = (hashString ?? "").Trim().ToLowerInvariant() }; }

		public bool isValid { get { return !string.IsNullOrEmpty(value); } }

		public override string ToString() { return value ?? "00000000000000000000000000000000"; }

		public override bool Equals(object obj) { return obj is Hash128 && ((Hash128)obj).ToString() == ToString(); }

		public override int GetHashCode() { return ToString().GetHashCode(); }

		public static bool operator ==(Hash128 a, Hash128 b) { return a.Equals(b); }

		public static bool operator !=(Hash128 a, Hash128 b) { return !a.Equals(b); }
	}
}
