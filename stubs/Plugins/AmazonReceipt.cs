// Stand-in for the Amazon billing plugin's purchase receipt (AmazonReceipt), built from its Hashtable.
using System.Collections;

public class AmazonReceipt {
	public string type;
	public string token;
	public string sku;

	public AmazonReceipt(Hashtable pHashtable) {
		type = pHashtable["type"] as string;
		token = pHashtable["token"] as string;
		sku = pHashtable["sku"] as string;
	}

	public override string ToString() {
		return "<AmazonReceipt> sku: " + sku + ", type: " + type + ", token: " + token;
	}
}
