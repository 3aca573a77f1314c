// Stand-in for the engine's PlayerPrefs (UnityEngine): keys kept in memory, written to DataFolder/persistent/playerprefs.txt on Save (the start saves when the app quits) and read at EngineHost.Setup.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// Values are int or string.
		static readonly SortedDictionary<string, object> sValues = new SortedDictionary<string, object>(StringComparer.Ordinal);

		static string FilePath
		{
			get { return Path.Combine(Path.Combine(EngineHost.DataFolder, "persistent"), "playerprefs.txt"); }
		}

		public static bool HasKey(string key)
		{
			return sValues.ContainsKey(key);
		}

		/// <summary>
		/// Only the one-argument form exists here; Unity also offers GetInt(key, defaultValue).
		/// </summary>
		public static int GetInt(string key)
		{
			object v;
			return sValues.TryGetValue(key, out v) && v is int ? (int)v : 0;
		}

		public static void SetInt(string key, int value)
		{
			sValues[key] = value;
		}

		public static string GetString(string key)
		{
			object v;
			return sValues.TryGetValue(key, out v) && v is string ? (string)v : "";
		}

		public static void SetString(string key, string value)
		{
			sValues[key] = value ?? "";
		}

		// One line a key: "i" or "s", a tab, the escaped key, a tab, the escaped value.
		public static void Save()
		{
			// With no DataFolder, Save writes nothing here and values stay in memory only; Unity
			// always writes them out.
			if (EngineHost.DataFolder == null) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in sValues)
			{
				sb.Append(kv.Value is int ? "i" : "s").Append('\t').Append(Escape(kv.Key)).Append('\t');
				sb.Append(kv.Value is int ? ((int)kv.Value).ToString(CultureInfo.InvariantCulture) : Escape((string)kv.Value));
				sb.Append('\n');
			}
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
		}

		internal static void Reload()
		{
			sValues.Clear();
			if (EngineHost.DataFolder == null || !File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]);
				if (parts[0] == "i")
				{
					int i;
					if (int.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) sValues[key] = i;
				}
				else if (parts[0] == "s")
				{
					sValues[key] = Unescape(parts[2]);
				}
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}
	}
}
