// Stand-in for the Amazon billing plugin's event manager (AmazonIAPManager): on start the SDK is available (not in
// test mode) and the purchase updates list no receipts.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AmazonIAPManager : MonoBehaviour {
	public static event Action<bool> onSdkAvailableEvent;
	public static event Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;
	public static event Action purchaseUpdatesRequestFailedEvent;
	public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static event Action itemDataRequestFailedEvent;
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static event Action<string> purchaseFailedEvent;

	private void Awake() {
		PluginLog.Line("[Billing] Amazon billing ready");
		// Here these events are posted after start with no SDK behind them; in the real plugin the
		// native Amazon SDK sends them.
		EngineHost.Post(() => {
			if (onSdkAvailableEvent != null) onSdkAvailableEvent(false);
			if (purchaseUpdatesRequestSuccessfulEvent != null) purchaseUpdatesRequestSuccessfulEvent(new List<string>(), new List<AmazonReceipt>());
		});
	}

	internal static void RaiseItemDataRequestFinished(List<string> pUnavailableSkus, List<AmazonItem> pItems) {
		if (itemDataRequestFinishedEvent != null) itemDataRequestFinishedEvent(pUnavailableSkus, pItems);
	}

	internal static void RaisePurchaseFailed(string pError) {
		if (purchaseFailedEvent != null) purchaseFailedEvent(pError);
	}
}
