// Stand-in for the Google Play billing plugin's product info (GoogleIABCustomSkuInfo), parsed from
// "sku[|||]type[|||]price[|||]title[|||]description".
using System;

public class GoogleIABCustomSkuInfo {
	public string sku;
	public string type;
	public string price;
	public string title;
	public string description;

	public static GoogleIABCustomSkuInfo SkuInfoFromString(string pText) {
		if (pText == null) {
			return null;
		}
		string[] lParts = pText.Split(new string[] { "[|||]" }, StringSplitOptions.None);
		if (lParts.Length < 5 || lParts[0] == string.Empty) {
			return null;
		}
		GoogleIABCustomSkuInfo lInfo = new GoogleIABCustomSkuInfo();
		lInfo.sku = lParts[0];
		lInfo.type = lParts[1];
		lInfo.price = lParts[2];
		lInfo.title = lParts[3];
		lInfo.description = lParts[4];
		return lInfo;
	}

	public override string ToString() {
		return "<GoogleIABCustomSkuInfo> sku: " + sku + ", type: " + type + ", price: " + price + ", title: " + title + ", description: " + description;
	}
}
