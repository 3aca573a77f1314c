/*
 * Describes a store product that unlocks a set of model packs through
 * DressAssetManager.SharedManager and remembers the purchase in PlayerPrefs.
 */
using UnityEngine;

public class DressStoreProductItemData 
{
	public string bundleId;
	public string[] containModelPacks;
	public string uiItemSprite;
	public string uiPreviewTexture;
	
	public string price;
	public string currencySymbol;

	private bool mPurchased;

	public DressStoreProductItemData(string pBundleId, string[] pModelPacks, string pUiSprite, string pUiPreviewTexture)
	{
		bundleId = pBundleId;
		containModelPacks = pModelPacks;
		uiItemSprite = pUiSprite;
		uiPreviewTexture = pUiPreviewTexture;

		price = string.Empty;
		currencySymbol = string.Empty;
		mPurchased = false;
	}

	public bool IsUnlocked
	{
		get
		{
			// A null pack list counts as unlocked; otherwise every listed pack has to be unlocked.
			if (containModelPacks != null)
			{
				DressAssetManager pDAM = DressAssetManager.SharedManager;

				foreach (string pModelPack in containModelPacks)
				{
					if (pDAM.DressModelPackIsLocked(pModelPack))
					{
						return false;
					}
				}
			}

			return true;
		}
	}

	public void Purchase()
	{
		if (mPurchased)
		{
			return;
		}

		mPurchased = true;
		DressAssetManager.SharedManager.UnlockDressModelPack(containModelPacks, true);
		
		// The stored entry uses the hash of bundleId as its key and the hash of the plugin UUID
		// joined with bundleId as its value. LoadPurchaseStatus recomputes the same pair.
		string pKey = bundleId.GetHashCode().ToString();
		int pValue = (GamePluginManager.ShareManager.UUID + bundleId).GetHashCode();

		PlayerPrefs.SetInt(pKey, pValue);
	}

	public void LoadPurchaseStatus()
	{
		string pKey = bundleId.GetHashCode().ToString();
		
		if (PlayerPrefs.HasKey(pKey))
		{
			int pValue = PlayerPrefs.GetInt(pKey);
			int pRightValue = (GamePluginManager.ShareManager.UUID + bundleId).GetHashCode();
			// Only a matching value marks the product purchased; the packs are then unlocked with
			// the flag false, rather than true as in Purchase.
			if (pValue == pRightValue)
			{
				mPurchased = true;
				DressAssetManager.SharedManager.UnlockDressModelPack(containModelPacks, false);
			}
		}
	}
}
