// Stand-in for NGUI's Localization (replacement): key = value texts from the Resources text asset of the current language.
using System.Collections.Generic;
using UnityEngine;

public class Localization
{
	static Localization mInstance;

	readonly Dictionary<string, string> mTexts = new Dictionary<string, string>();

	public static Localization instance
	{
		get
		{
			if (mInstance == null) mInstance = new Localization();
			return mInstance;
		}
	}

	/// <summary>Setting it loads the text asset of that name from Resources (lines "key = value").</summary>
	public string currentLanguage
	{
		set
		{
			mTexts.Clear();
			TextAsset asset = string.IsNullOrEmpty(value) ? null : Resources.Load(value, typeof(TextAsset)) as TextAsset;
			if (asset == null)
			{
				Debug.LogWarning("Localization: no language file " + value);
				return;
			}
			foreach (string raw in asset.text.Split('\n'))
			{
				string line = raw.Trim();
				int eq = line.IndexOf('=');
				if (line.Length == 0 || line.StartsWith("//") || eq <= 0) continue;
				mTexts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			}
		}
	}

	/// <summary>The text of key in the current language, or the key itself when it has none.</summary>
	public static string Localize(string key)
	{
		string text;
		return (key != null && instance.mTexts.TryGetValue(key, out text)) ? text : key;
	}
}
