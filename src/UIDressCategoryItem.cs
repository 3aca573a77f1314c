/*
 * A category button whose sprite pair comes from a DressCategoryData. Setting ItemData copies the
 * normal and selected sprite names and resets the sprite to normal, while ItemUiAtlas sets the
 * atlas those sprites are drawn from.
 */
using UnityEngine;

/// <summary>
/// Dress Category Item.
/// </summary>
[AddComponentMenu("Game/UI/Dress Item - (Button) Category")]
public class UIDressCategoryItem : UIDressButtonItem
{
	private DressCategoryData mCategoryData;
	
	public UIAtlas ItemUiAtlas
	{
		set
		{
			target.atlas = value;
		}
	}
	
	public DressCategoryData ItemData
	{
		get
		{
			return mCategoryData;
		}
		set
		{
			mCategoryData = value;
			
			normalSprite = mCategoryData.uiItemNormalSprite;
			selectedSprite = mCategoryData.uiItemSelectSprite;
		
			target.spriteName = normalSprite;
		}
	}
}
