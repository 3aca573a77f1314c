/*
 * An icon tile with separate sprites for the icon, the selection frame, the lock badge and the new
 * badge. Selection, Locked and IsNew are each just the active state of their own sprite's object.
 * SetDepth stacks the overlays above the icon, and Pressed scales the tile up from the rest scale
 * recorded in Init.
 */
using UnityEngine;

/// <summary>
/// Dress Icon Item.
/// </summary>
[AddComponentMenu("Game/UI/Dress Item - Icon")]
public class UIDressIconItem : UIDressItem
{
	public UISprite iconTarget;
	
	public UISprite selectTarget;
	
	public UISprite lockTarget;
	
	public UISprite newTarget;
	
	private Vector3 mScale;
	
	private DressCategoryDressItemData mCategoryItemData;
	
	public bool Locked
	{
		get
		{
			return lockTarget.gameObject.activeSelf;
		}
		set
		{
			lockTarget.gameObject.SetActive(value);
		}
	}

	public bool IsNew
	{
		get
		{
			return newTarget.gameObject.activeSelf;
		}
		
		set
		{
			newTarget.gameObject.SetActive(value);
		}
	}

	public UIAtlas ItemUiAtlas
	{
		set
		{
			iconTarget.atlas = value;
		}
	}
	
	public DressCategoryDressItemData ItemData
	{
		get
		{
			return mCategoryItemData;
		}
		
		set
		{
			mCategoryItemData = value;
			
			iconTarget.spriteName = mCategoryItemData.styleItemInfo.icon;
			iconTarget.MakePixelPerfect();
		}
	}
	
	protected override bool IsSelected ()
	{
		return selectTarget.gameObject.activeSelf;
	}
	
	protected override void Select (bool pSelected)
	{
		selectTarget.gameObject.SetActive(pSelected);
	}

	protected override int GetDepth ()
	{
		return iconTarget.depth;
	}
	
	protected override void SetDepth (int pDepth)
	{
		iconTarget.depth = pDepth;
		// Overlays sit just above the icon; for example, depth 10 puts the selection frame at 11,
		// the lock at 12 and the new badge at 13.
		selectTarget.depth = pDepth + 1;
		lockTarget.depth = pDepth + 2;
		newTarget.depth = pDepth + 3;
	}
	
	public bool Pressed
	{
		set
		{
			if (enabled)
			{
				// Pressing enlarges x and y by 1.2 and keeps z unchanged; the scale does not
				// change while the component is disabled.
				transform.localScale = (value) ? Vector3.Scale(mScale, new Vector3(1.2f, 1.2f, 1.0f)) : mScale;
			}
		}
	}
	
	protected override void Init ()
	{
		base.Init ();
		
		mScale = transform.localScale;
	}
}
