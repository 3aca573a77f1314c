// Stand-in for the Google Play billing plugin's product info (GoogleIABCustomSkuInfo), parsed from
// "sku[|||]type[|||]price[|||]title[|||]description".
using System;

public class GoogleIABCustomSkuInfo {
	public string sku;
	public string price;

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
		lInfo.price = lParts[2];
		return lInfo;
	}
}
