// Stand-in for the install-tracking analytics plugin (AppsFlyer): logs only.
public static class AppsFlyer {
	public static void setAppsFlyerKey(string pKey) {
		PluginLog.Line("[Analytics] install tracking key set");
	}

	public static void trackAppLaunch() {
		PluginLog.Line("[Analytics] app launch tracked");
	}
}
