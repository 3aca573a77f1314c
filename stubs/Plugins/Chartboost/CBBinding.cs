// Stand-in for the ads plugin's calls (Chartboost.CBBinding): offline, so no ad is ever available.
namespace Chartboost {
	public static class CBBinding {
		public static void init(string pAppId, string pAppSignature) {
			PluginLog.Line("[Ads] started");
		}

		public static void pause(bool pPaused) {
			PluginLog.Line(pPaused ? "[Ads] paused" : "[Ads] resumed");
		}

		public static void destroy() {
			PluginLog.Line("[Ads] stopped");
		}

		// No ad to show: the load fails, reported on a later frame.
		public static void showInterstitial(string pLocation) {
			PluginLog.Line("[Ads] no interstitial to show at " + pLocation);
			UnityEngine.EngineHost.Post(() => CBManager.RaiseDidFailToLoadInterstitial(pLocation, CBManager.CBImpressionError.NoAdFound));
		}

		public static bool isImpressionVisible() {
			return false;
		}

		public static bool onBackPressed() {
			return false;
		}
	}
}
