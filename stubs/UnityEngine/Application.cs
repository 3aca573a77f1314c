// Stand-in for the engine's Application (UnityEngine): an Android device's paths under EngineHost's folders, language from LANG, level loading, quit and URLs.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static string dataPath
		{
			get { return EngineHost.AssetsFolder; }
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(EngineHost.AssetsFolder, "StreamingAssets"); }
		}

		public static string temporaryCachePath
		{
			get { return Path.Combine(EngineHost.DataFolder, "cache"); }
		}

		// From the machine's LANG (zh_CN.UTF-8 gives Chinese); unset, C or POSIX give English.
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				if (lang.StartsWith("zh")) return SystemLanguage.Chinese;
				if (lang.StartsWith("ja")) return SystemLanguage.Japanese;
				if (lang.StartsWith("ko")) return SystemLanguage.Korean;
				if (lang.Length == 0 || lang == "C" || lang.StartsWith("C.") || lang == "POSIX" || lang.StartsWith("en")) return SystemLanguage.English;
				return SystemLanguage.Unknown;
			}
		}

		// Takes effect at the end of the current frame (see EngineHost).
		public static void LoadLevel(int index)
		{
			EngineHost.RequestLevel(index);
		}

		public static void Quit()
		{
			Console.Out.WriteLine("[Application] quit");
			EngineHost.RequestQuit();
		}

		public static void OpenURL(string url)
		{
			Console.Out.WriteLine("[Application] open URL " + url);
		}
	}
}
