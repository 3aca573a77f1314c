/*
 * Store button that shows a product's sprite and a price label, and refreshes both whenever
 * product data is assigned.
 */
using UnityEngine;

[AddComponentMenu("Game/UI/Dress Item - (Button) Store Product")]
public class UIDressStoreProductItem : UIDressButtonItem
{
	public UILabel priceLabel;

	private DressStoreProductItemData mProductData;
	
	// Extended
	public UIAtlas StoreProductUiAtlas
	{
		set { this.target.atlas = value; }
	}

	public DressStoreProductItemData StoreProductData
	{
		get { return mProductData; }
		set
		{
			mProductData				= value;

			// Stored as the button's normal sprite as well as displayed now.
			this.normalSprite			= mProductData.uiItemSprite;
			this.target.spriteName		= this.normalSprite;
			this.target.MakePixelPerfect();

			UpdatePriceLabel();
		}
	}

	public void UpdatePriceLabel()
	{
		if(mProductData == null)
		{
			return;
		}

		if(priceLabel == null)
		{
			return;
		}

		// Unlocked takes priority over any price, a null or empty price blanks the label, and
		// otherwise the symbol and price join, so "$" and "0.99" give "$0.99".
		if(mProductData.IsUnlocked)
		{
			priceLabel.text	= Localization.Localize("txt_store_product_unlocked");
		}
		else if(string.IsNullOrEmpty(mProductData.price))
		{
			priceLabel.text	= string.Empty;
		}
		else
		{
			priceLabel.text	= mProductData.currencySymbol + mProductData.price;
		}

		priceLabel.MakePixelPerfect();
	}

	protected override void Init()
	{
		base.Init();

		if(priceLabel == null)
		{
			// Falls back to the first child UILabel when none was assigned.
			priceLabel = GetComponentInChildren<UILabel>();
		}
	}
}
