// Stand-in for the Amazon billing plugin (AmazonIAP): every product listed with a price; purchases answer unpaid
// (failed) unless a test's own call MarkPaid(sku) marked the product paid.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class AmazonIAP {
	private const string Store = "amazon";
	private const string Price = "$0.99";

	// Test-only: marks a product paid for the current data folder (in memory only).
	public static void MarkPaid(string pSku) {
		PluginTestAccount.MarkPaid(Store, pSku);
	}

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
		if (PluginTestAccount.IsPaid(Store, pSku)) {
			AmazonReceipt lReceipt = Receipt(pSku);
			PluginLog.Line("[Billing] purchase of " + pSku + ": paid");
			EngineHost.Post(() => AmazonIAPManager.RaisePurchaseSuccessful(lReceipt));
		} else {
			PluginLog.Line("[Billing] purchase of " + pSku + ": not paid");
			EngineHost.Post(() => AmazonIAPManager.RaisePurchaseFailed("Purchase not paid"));
		}
	}

	internal static List<AmazonReceipt> PaidReceipts() {
		List<AmazonReceipt> lReceipts = new List<AmazonReceipt>();
		foreach (string lSku in PluginTestAccount.PaidSkus(Store)) {
			lReceipts.Add(Receipt(lSku));
		}
		return lReceipts;
	}

	private static AmazonReceipt Receipt(string pSku) {
		Hashtable lReceipt = new Hashtable();
		lReceipt["type"] = "ENTITLED";
		lReceipt["token"] = "test-token";
		lReceipt["sku"] = pSku;
		return new AmazonReceipt(lReceipt);
	}
}
