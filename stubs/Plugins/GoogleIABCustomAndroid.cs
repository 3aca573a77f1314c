// Stand-in for the Google Play billing plugin (GoogleIABCustomAndroid): billing supported, every product listed with a
// price, purchases answer unpaid (failed) unless a test's own call MarkPaid(sku) marked the product paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleIABCustomAndroid : MonoBehaviour {
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GoogleIABCustomPurchase>, List<GoogleIABCustomSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GoogleIABCustomPurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;

	private const string Store = "google";
	private const string Separator = "[|||]";
	private const string Price = "$0.99";

	// Test-only: marks a product paid for the current data folder (in memory only).
	public static void MarkPaid(string pSku) {
		PluginTestAccount.MarkPaid(Store, pSku);
	}

	public static void Init(string pPublicKey) {
		// This ignores the key and always reports billing as supported, where the real plugin
		// depends on the device's Play billing service.
		PluginLog.Line("[Billing] Google Play billing ready");
		EngineHost.Post(() => { if (billingSupportedEvent != null) billingSupportedEvent(); });
	}

	public static void EnableLogging(bool pEnable) {
	}

	public static void QueryInventory(string[] pSkus) {
		List<GoogleIABCustomSkuInfo> lInfos = new List<GoogleIABCustomSkuInfo>();
		List<GoogleIABCustomPurchase> lPurchases = new List<GoogleIABCustomPurchase>();
		foreach (string lSku in pSkus) {
			GoogleIABCustomSkuInfo lInfo = GoogleIABCustomSkuInfo.SkuInfoFromString(lSku + Separator + "inapp" + Separator + Price + Separator + lSku + Separator + string.Empty);
			if (lInfo != null) {
				lInfos.Add(lInfo);
			}
			if (PluginTestAccount.IsPaid(Store, lSku)) {
				lPurchases.Add(PaidPurchase(lSku));
			}
		}
		PluginLog.Line("[Billing] product info: " + lInfos.Count + " products, " + lPurchases.Count + " owned");
		EngineHost.Post(() => { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(lPurchases, lInfos); });
	}

	public static void PurchaseProduct(string pSku) {
		if (PluginTestAccount.IsPaid(Store, pSku)) {
			GoogleIABCustomPurchase lPurchase = PaidPurchase(pSku);
			PluginLog.Line("[Billing] purchase of " + pSku + ": paid");
			EngineHost.Post(() => { if (purchaseSucceededEvent != null) purchaseSucceededEvent(lPurchase); });
		} else {
			PluginLog.Line("[Billing] purchase of " + pSku + ": not paid");
			EngineHost.Post(() => { if (purchaseFailedEvent != null) purchaseFailedEvent("Purchase not paid"); });
		}
	}

	private static GoogleIABCustomPurchase PaidPurchase(string pSku) {
		return GoogleIABCustomPurchase.PruchaseFromString("inapp" + Separator + "test-order" + Separator + "game" + Separator + pSku + Separator + "0" + Separator + "0" + Separator + "test-token" + Separator + "test-signature");
	}
}
