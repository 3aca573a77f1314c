// Stand-in for the Amazon billing plugin (AmazonIAP): every product listed with a price; purchases always answer
// unpaid (failed).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class AmazonIAP {
	private const string Price = "$0.99";

	public static void initiateItemDataRequest(string[] pSkus) {
		List<AmazonItem> lItems = new List<AmazonItem>();
		foreach (string lSku in pSkus) {
			Hashtable lItem = new Hashtable();
			lItem["price"] = Price;
			lItem["sku"] = lSku;
			lItems.Add(new AmazonItem(lItem));
		}
		PluginLog.Line("[Billing] product info: " + lItems.Count + " products");
		EngineHost.Post(() => AmazonIAPManager.RaiseItemDataRequestFinished(new List<string>(), lItems));
	}

	public static void initiatePurchaseRequest(string pSku) {
		PluginLog.Line("[Billing] purchase of " + pSku + ": not paid");
		EngineHost.Post(() => AmazonIAPManager.RaisePurchaseFailed("Purchase not paid"));
	}
}
