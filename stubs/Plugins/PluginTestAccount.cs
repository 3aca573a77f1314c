// Helper of the Google billing stand-in (stubs/Plugins): the products a test's own in-process call has marked paid.
// Marks are kept in memory only, per store and per data folder (the "account"), so a new data folder starts unpaid.
using System.Collections.Generic;
using UnityEngine;

internal static class PluginTestAccount {
	private static readonly Dictionary<string, List<string>> mPaid = new Dictionary<string, List<string>>();

	public static List<string> PaidSkus(string pStore) {
		string lKey = pStore + "\n" + (EngineHost.DataFolder ?? string.Empty);
		List<string> lSkus;
		if (!mPaid.TryGetValue(lKey, out lSkus)) {
			lSkus = new List<string>();
			mPaid[lKey] = lSkus;
		}
		return lSkus;
	}

	public static void MarkPaid(string pStore, string pSku) {
		List<string> lSkus = PaidSkus(pStore);
		if (!lSkus.Contains(pSku)) {
			lSkus.Add(pSku);
		}
	}

	public static bool IsPaid(string pStore, string pSku) {
		return PaidSkus(pStore).Contains(pSku);
	}
}
