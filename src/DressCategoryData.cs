/*
 * Holds menu categories for the dress UI, each with a normal and a selected sprite name. A dress
 * category keeps item data grouped by category name and then by item name, and a skin category
 * keeps skin item data by skin name. In both, AddItemData returns the existing entry for a name
 * already present instead of adding a second one. Skin items record which dress items use them,
 * admitting only dress items whose linked model material lists that skin.
 */
using UnityEngine;
using System.Collections.Generic;

public class DressCategoryData
{
	public string uiItemNormalSprite;
	public string uiItemSelectSprite;

	public DressCategoryData(string pNormalSprite, string pSelectedSprite)
	{
		uiItemNormalSprite = pNormalSprite;
		uiItemSelectSprite = pSelectedSprite;
	}

	public override string ToString()
	{
		return "[" + GetType() + "]: {" + uiItemNormalSprite + "," + uiItemSelectSprite + "}\n";
	}
}

public class DressCategoryDressData : DressCategoryData
{
	/// <summary>
	/// The outer key is a category name given to the constructor and the inner key is the item
	/// name; only those categories can ever receive items.
	/// </summary>
	public Dictionary<string, Dictionary<string, DressCategoryDressItemData>> categoryItems;
	
	public DressCategoryDressData(string pNormalSprite, string pSelectedSprite, string[] pCategories) : base(pNormalSprite, pSelectedSprite)
	{
		// A duplicate name in pCategories makes Add throw ArgumentException.
		categoryItems = new Dictionary<string, Dictionary<string, DressCategoryDressItemData>>(pCategories.Length);
		foreach (string pCategory in pCategories)
		{
			categoryItems.Add(pCategory, new Dictionary<string, DressCategoryDressItemData>());
		}
	}

	public override string ToString()
	{
		string pString = base.ToString();
		
		foreach (var pItem in categoryItems)
		{
			// Empty categories are skipped entirely; each item is appended as '<name - item' with
			// no newline between items.
			if (pItem.Value.Count > 0)
			{
				pString += pItem.Key + ": ----------\n";
				foreach (var pKV in pItem.Value)
				{
					pString += ("<" + pKV.Key + " - " + pKV.Value);
				}
			}
		}

		return pString;
	}

	public DressCategoryDressItemData AddItemData(DressStyleItemInfo pStyleItemInfo, DressStylePackBundleRefData pStylePackBundleData, string pItemName)
	{
		// Returns null when the style item's category was not passed to the constructor.
		if (!categoryItems.ContainsKey(pStyleItemInfo.category))
		{
			return null;
		}

		Dictionary<string, DressCategoryDressItemData> pItemDict = categoryItems[pStyleItemInfo.category];

		// Item names are unique only within one category, so the same name can be added under two
		// categories.
		if (pItemDict.ContainsKey(pItemName))
		{
			return pItemDict[pItemName];
		}

		DressCategoryDressItemData pCategoryDressItemData = new DressCategoryDressItemData();
		pCategoryDressItemData.styleItemInfo = pStyleItemInfo;
		pCategoryDressItemData.linkedStylePackBundleData = pStylePackBundleData;
		categoryItems[pStyleItemInfo.category].Add(pItemName, pCategoryDressItemData);

		return pCategoryDressItemData;
	}

	public DressCategoryDressItemData GetItemData(string pItemName)
	{
		// Searches the categories in enumeration order and returns the first match, so a name held
		// by two categories yields only one of them.
		foreach (var pCategoryItems in categoryItems.Values)
		{
			if (pCategoryItems.ContainsKey(pItemName))
			{
				return pCategoryItems[pItemName];
			}
		}

		return null;
	}
}

public class DressCategoryDressItemData
{
	public DressStyleItemInfo styleItemInfo;
	public DressStylePackBundleRefData linkedStylePackBundleData;
	public DressModelPackBundleRefData linkedModelPackBundleData;
	public DressModelItemInfo linkedModelItemInfo;
	public DressModelAssetInfo linkedAssetItemInfo;
	/// <summary>
	/// Suits this item belongs to; LinkedSuitsDressed reports the dressed state to each of them.
	/// </summary>
	public HashSet<DressSuitData> linkedSuitDatas;
	public SkinnedMeshRenderer linkedModelRenderer;
	public UIDressIconItem linkedUiIconItem;
	
	public DressCategoryDressItemData()
	{
		
	}

	public override string ToString()
	{
		return styleItemInfo.ToString();
	}
	
	/// <summary>
	/// Compares pSkinName by string equality against the linked model's material skin names;
	/// returns false when no model item is linked or the name list is null.
	/// </summary>
	public bool ContainSkin(string pSkinName)
	{
		if (linkedModelItemInfo == null)
		{
			return false;
		}

		DressMaterialInfo pMatInfo = linkedModelItemInfo.materialInfo;

		if (pMatInfo.skinNames == null)
		{
			return false;
		}

		for (int i = 0; i < pMatInfo.skinNames.Length; i++)
		{
			if (pMatInfo.skinNames[i] == pSkinName)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Does nothing when no suits are linked; otherwise each suit receives this item and the flag.
	/// </summary>
	public void LinkedSuitsDressed(bool pIsDressed)
	{
		if (linkedSuitDatas == null)
		{
			return;
		}

		foreach (DressSuitData pSuitData in linkedSuitDatas)
		{
			pSuitData.ItemDressed(this, pIsDressed);
		}
	}
}

public class DressCategorySkinData : DressCategoryData
{
	public Dictionary<string, DressCategorySkinItemData> skinItems;	// key: item name
	
	public DressCategorySkinData(string pNormalSprite, string pSelectedSprite) : base(pNormalSprite, pSelectedSprite)
	{
		skinItems = new Dictionary<string, DressCategorySkinItemData>();
	}

	public override string ToString()
	{
		string pString = base.ToString();

		foreach (var pKV in skinItems)
		{
			pString += ("<" + pKV.Key + " - " + pKV.Value);
		}
		
		return pString;
	}

	public DressCategorySkinItemData AddItemData(DressSkinItemInfo pSkinItemInfo, DressSkinPackBundleRefData pSkinPackBundleData)
	{
		if (skinItems.ContainsKey(pSkinItemInfo.name))
		{
			return skinItems[pSkinItemInfo.name];
		}

		DressCategorySkinItemData pCategorySkinItemData = new DressCategorySkinItemData();
		pCategorySkinItemData.skinItemInfo = pSkinItemInfo;
		pCategorySkinItemData.linkedSkinPackBundleData = pSkinPackBundleData;
		skinItems.Add(pSkinItemInfo.name, pCategorySkinItemData);
		
		return pCategorySkinItemData;
	}
	
	public DressCategorySkinItemData GetItemData(string pItemName)
	{
		if (skinItems.ContainsKey(pItemName))
		{
			return skinItems[pItemName];
		}
		
		return null;
	}
}

public class DressCategorySkinItemData
{
	public DressSkinItemInfo skinItemInfo;
	public DressSkinPackBundleRefData linkedSkinPackBundleData;
	public UIDressSkinItem linkedUiIconItem;

	/// <summary>
	/// Dress items currently using this skin, keyed by dress item name.
	/// </summary>
	public Dictionary<string, DressCategoryDressItemData> usedByDressItems = new Dictionary<string, DressCategoryDressItemData>();
	
	public DressCategorySkinItemData()
	{
		
	}
	
	public override string ToString()
	{
		return skinItemInfo.ToString();
	}

	public bool IsUsedByDressItem(string pDressItemName)
	{
		return usedByDressItems.ContainsKey(pDressItemName);
	}

	/// <summary>
	/// An already-registered name is ignored, and a dress item is added only when its model
	/// material lists this skin's name, so a mismatched pairing is silently dropped.
	/// </summary>
	public void UseByDressItem(string pDressItemName, DressCategoryDressItemData pDressItemData)
	{
		if (usedByDressItems.ContainsKey(pDressItemName))
		{
			return;
		}

		if (pDressItemData.ContainSkin(skinItemInfo.name))
		{
			usedByDressItems.Add(pDressItemName, pDressItemData);
		}
	}

	public void UnuseByDressItem(string pDressItemName)
	{
		// Removing an unknown name is a no-op.
		if (usedByDressItems.ContainsKey(pDressItemName))
		{
			usedByDressItems.Remove(pDressItemName);
		}
	}
}
