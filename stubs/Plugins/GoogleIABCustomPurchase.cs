// Stand-in for the Google Play billing plugin's purchase record (GoogleIABCustomPurchase), parsed from
// "type[|||]orderId[|||]packageName[|||]sku[|||]purchaseTime[|||]purchaseState[|||]purchaseToken[|||]signature".
using System;
using System.Globalization;

public class GoogleIABCustomPurchase {
	public string orderId;
	public string packageName;
	public string sku;
	public long purchaseTime;
	public int purchaseState;   // 0 purchased

	public static GoogleIABCustomPurchase PruchaseFromString(string pText) {
		if (pText == null) {
			return null;
		}
		string[] lParts = pText.Split(new string[] { "[|||]" }, StringSplitOptions.None);
		long lTime;
		int lState;
		if (lParts.Length < 8 || lParts[3] == string.Empty
			|| !long.TryParse(lParts[4], NumberStyles.Integer, CultureInfo.InvariantCulture, out lTime)
			|| !int.TryParse(lParts[5], NumberStyles.Integer, CultureInfo.InvariantCulture, out lState)) {
			return null;
		}
		GoogleIABCustomPurchase lPurchase = new GoogleIABCustomPurchase();
		lPurchase.orderId = lParts[1];
		lPurchase.packageName = lParts[2];
		lPurchase.sku = lParts[3];
		lPurchase.purchaseTime = lTime;
		lPurchase.purchaseState = lState;
		return lPurchase;
	}

	public override string ToString() {
		return "<GoogleIABCustomPurchase> sku: " + sku + ", state: " + purchaseState + ", order: " + orderId + ", package: " + packageName + ", time: " + purchaseTime;
	}
}
