// Stand-in for the expansion-file downloader plugin (GooglePlayDownloader): the expansion folder is
// DataFolder/expansion; a fetch writes the main expansion file there on a later frame, as a finished download.
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader {
	private const string MainObbName = "main.1.game.obb";

	public static bool RunningOnAndroid() {
		return true;
	}

	public static void Init(string pPublicKey) {
	}

	public static string GetExpansionFilePath() {
		return Path.Combine(EngineHost.DataFolder, "expansion");
	}

	public static string GetMainOBBPath(string pExpansionFilePath) {
		string lPath = Path.Combine(pExpansionFilePath, MainObbName);
		return File.Exists(lPath) ? lPath : null;
	}

	public static void FetchOBB() {
		string lFolder = GetExpansionFilePath();
		PluginLog.Line("[Download] fetching expansion file " + MainObbName);
		EngineHost.Post(() => {
			Directory.CreateDirectory(lFolder);
			string lPath = Path.Combine(lFolder, MainObbName);
			File.WriteAllText(lPath, "expansion file stand-in\n");
			PluginLog.Line("[Download] finished: " + lPath);
		});
	}
}
