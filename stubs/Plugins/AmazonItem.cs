// Stand-in for the Amazon billing plugin's product item (AmazonItem), built from its Hashtable.
using System.Collections;

public class AmazonItem {
	public string description;
	public string type;
	public string price;
	public string sku;
	public string smallIconUrl;
	public string title;

	public AmazonItem(Hashtable pHashtable) {
		description = pHashtable["description"] as string;
		type = pHashtable["type"] as string;
		price = pHashtable["price"] as string;
		sku = pHashtable["sku"] as string;
		smallIconUrl = pHashtable["smallIconUrl"] as string;
		title = pHashtable["title"] as string;
	}

	public override string ToString() {
		return "<AmazonItem> sku: " + sku + ", type: " + type + ", price: " + price + ", title: " + title;
	}
}
