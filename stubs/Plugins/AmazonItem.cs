// Stand-in for the Amazon billing plugin's product item (AmazonItem), built from its Hashtable.
using System.Collections;

public class AmazonItem {
	public string price;
	public string sku;

	public AmazonItem(Hashtable pHashtable) {
		price = pHashtable["price"] as string;
		sku = pHashtable["sku"] as string;
	}
}
