/*
 * Keeps one named suit's dress items together with whether each is currently dressed. AddItem also
 * records the suit in the item's linkedSuitDatas, so items and suits can find each other.
 * ItemDressed changes only items already in the suit, and AllItemIsDressed reports whether every
 * entry is true.
 */
using UnityEngine;
using System.Collections.Generic;

public class DressSuitData {

	public string name;
	public Dictionary<DressCategoryDressItemData, bool> containDressItems = new Dictionary<DressCategoryDressItemData, bool>();

	public DressSuitData(string pSuitName) {
		name = pSuitName;
	}

	public override string ToString ()
	{
		string str = "[DressSuitData]: " + name + "\n";
		foreach (KeyValuePair<DressCategoryDressItemData, bool> pair in containDressItems)
		{
			str += "[" + pair.Key.styleItemInfo.modelItem + ", " + pair.Value + "], ";
		}
		
		return str;
	}

	public void AddItem(DressCategoryDressItemData pItemData) {
		if(!containDressItems.ContainsKey(pItemData)) {
			// New items start as not dressed; adding an item twice changes nothing.
			containDressItems.Add(pItemData, false);
			if(pItemData.linkedSuitDatas == null) {
				pItemData.linkedSuitDatas = new HashSet<DressSuitData>();
			}
			if(!pItemData.linkedSuitDatas.Contains(this)) {
				pItemData.linkedSuitDatas.Add(this);
			}
		}
	}
	public void ItemDressed(DressCategoryDressItemData pItemData, bool pIsDressed) {
		if(containDressItems.ContainsKey(pItemData)) {
			// Items that were never added to this suit are ignored.
			containDressItems[pItemData] = pIsDressed;
		}
	}
	public bool AllItemIsDressed {
		get {
			// An empty suit has no false entry, so this returns true for it.
			foreach(bool isDressed in containDressItems.Values) {
				if(!isDressed) {
					return false;
				}
			}
			return true;
		}
	}
}
