// Stand-in for the engine's Resources (UnityEngine): loads Assets/Resources/<path>.prefab|.png|.txt|.wav|.asset, cached per path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] Extensions = { ".prefab", ".png", ".txt", ".wav", ".asset" };
		static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();
		// Files being read (a prefab naming itself, directly or not, gets null).
		static readonly HashSet<string> sLoading = new HashSet<string>();

		internal static void Reset()
		{
			sCache.Clear();
			sLoading.Clear();
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		// The asset at that path if it is of that type (for a component type, that component of the
		// prefab's root); null when there is none.
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path)) return null;
			path = path.Replace('\\', '/');
			bool component = typeof(Component).IsAssignableFrom(systemTypeInstance);
			foreach (string ext in Extensions)
			{
				Type made = ext == ".prefab" ? typeof(GameObject) : ext == ".png" ? typeof(Texture2D) : ext == ".txt" ? typeof(TextAsset) : ext == ".wav" ? typeof(AudioClip) : null;
				if (made != null && !systemTypeInstance.IsAssignableFrom(made) && !(component && made == typeof(GameObject))) continue;
				string file = FindFile(path, ext);
				if (file == null) continue;
				Object asset = LoadFile(file, path);
				if (asset == null) continue;
				if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
				GameObject go = asset as GameObject;
				if (go != null && component)
				{
					Component c = go.GetComponent(systemTypeInstance);
					if (c != null) return c;
				}
			}
			return null;
		}

		static Object LoadFile(string file, string path)
		{
			Object cached;
			if (sCache.TryGetValue(file, out cached) && cached != null) return cached;
			if (!sLoading.Add(file)) return null;
			Object asset;
			try
			{
				asset = AssetText.LoadFile(file, Path.GetFileName(path));
			}
			catch (Exception e)
			{
				Debug.LogError("Resources.Load(\"" + path + "\"): " + e.Message);
				return null;
			}
			finally
			{
				sLoading.Remove(file);
			}
			sCache[file] = asset;
			return asset;
		}

		// The file for the path under Assets/Resources (each part matched without case when no exact match).
		static string FindFile(string path, string ext)
		{
			string root = Path.Combine(EngineHost.AssetsFolder, "Resources");
			string exact = Path.Combine(root, path + ext);
			if (File.Exists(exact)) return exact;
			string dir = root;
			string[] parts = path.Split('/');
			for (int i = 0; i < parts.Length - 1; i++)
			{
				if (!Directory.Exists(dir)) return null;
				string next = null;
				foreach (string d in Directory.GetDirectories(dir))
				{
					if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) next = d;
				}
				if (next == null) return null;
				dir = next;
			}
			if (!Directory.Exists(dir)) return null;
			string last = parts[parts.Length - 1];
			foreach (string f in Directory.GetFiles(dir))
			{
				if (string.Equals(Path.GetFileName(f), last + ext, StringComparison.OrdinalIgnoreCase)) return f;
			}
			return null;
		}

		// The asset's data goes; the object stays usable (its data comes back on use), so nothing
		// changes that scripts can see.
		public static void UnloadAsset(Object assetToUnload)
		{
		}

		// Done on the next frame.
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}
	}
}
