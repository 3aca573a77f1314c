// Stand-in for the maker's common Android plugin: device locale and country (from env LANG), share sheets, analytics.
using System;
using UnityEngine;

public static class CocoCommonAndroid {
	public static event Action shareContentSucceeded;
	public static event Action shareContentCancelled;
	public static event Action<string> shareContentFailed;

	private static bool mShareOpen = false;

	public static void InitApp() {
		PluginLog.Line("[Device] app services started");
	}

	public static void FlurryStartSession(string pApiKey) {
		PluginLog.Line("[Analytics] session started");
	}

	public static void FlurryEndSession() {
		PluginLog.Line("[Analytics] session ended");
	}

	// LANG "zh_CN.UTF-8" -> "zh_CN"; unset, "C" or "POSIX" -> "en"
	public static string GetCurrentLanguage() {
		string lLang = Environment.GetEnvironmentVariable("LANG");
		if (string.IsNullOrEmpty(lLang)) {
			return "en";
		}
		int lCut = lLang.IndexOfAny(new char[] { '.', '@' });
		if (lCut >= 0) {
			lLang = lLang.Substring(0, lCut);
		}
		if (lLang == string.Empty || lLang == "C" || lLang == "POSIX") {
			return "en";
		}
		return lLang;
	}

	// LANG "zh_CN.UTF-8" -> "CN"; no country part -> ""
	public static string GetCurrentCountryCode() {
		string lLang = GetCurrentLanguage();
		int lSep = lLang.IndexOf('_');
		return lSep >= 0 ? lLang.Substring(lSep + 1) : string.Empty;
	}

	public static void ShareContentBySinaWeibo(string pImagePath, string pContent) {
		OpenShare("Sina Weibo", pImagePath, pContent);
	}

	public static void ShareContentByFacebook(string pImagePath, string pContent) {
		OpenShare("Facebook", pImagePath, pContent);
	}

	private static void OpenShare(string pService, string pImagePath, string pContent) {
		mShareOpen = true;
		PluginLog.Line("[Share] " + pService + ": image " + pImagePath + ", text \"" + pContent + "\" (answer: share ok|cancel|fail MESSAGE)");
	}

	// The user's answer to the open share sheet: "ok", "cancel" or "fail" (with its message).
	public static void AnswerShare(string pAnswer, string pMessage) {
		if (!mShareOpen) {
			PluginLog.Line("[Share] no share sheet is open");
			return;
		}
		switch (pAnswer) {
		case "ok":
			mShareOpen = false;
			EngineHost.Post(() => { if (shareContentSucceeded != null) shareContentSucceeded(); });
			break;
		case "cancel":
			mShareOpen = false;
			EngineHost.Post(() => { if (shareContentCancelled != null) shareContentCancelled(); });
			break;
		case "fail":
			mShareOpen = false;
			string lMessage = pMessage ?? string.Empty;
			EngineHost.Post(() => { if (shareContentFailed != null) shareContentFailed(lMessage); });
			break;
		default:
			PluginLog.Line("[Share] answer with ok, cancel or fail MESSAGE");
			return;
		}
		PluginLog.Line("[Share] answered " + pAnswer + (string.IsNullOrEmpty(pMessage) ? string.Empty : ": " + pMessage));
	}
}
