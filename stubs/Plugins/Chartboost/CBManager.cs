// Stand-in for the ads plugin's event manager (Chartboost.CBManager): interstitial load-failed and dismissed events.
using System;
using UnityEngine;

namespace Chartboost {
	public class CBManager : MonoBehaviour {
		public enum CBImpressionError {
			NoAdFound,
		}

		public static event Action<string, CBImpressionError> didFailToLoadInterstitialEvent;
		public static event Action<string> didDismissInterstitialEvent;

		internal static void RaiseDidFailToLoadInterstitial(string pLocation, CBImpressionError pError) {
			if (didFailToLoadInterstitialEvent != null) didFailToLoadInterstitialEvent(pLocation, pError);
		}
	}
}
