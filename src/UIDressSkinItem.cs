/*
 * Skin entry that shows an icon, a selection highlight and a lock overlay, and keeps selection and
 * lock state only as the active flags of those two sprites.
 */
using UnityEngine;

[AddComponentMenu("Game/UI/Dress Item - Skin")]
public class UIDressSkinItem : UIDressItem
{
	public UISprite					iconTarget;
	public UISprite					selectTarget;
	public UISprite					lockTarget;

	private Vector3					mScale;

	private DressCategorySkinItemData mCategoryItemData;

	// Extend
	public bool Locked
	{
		get { return this.lockTarget.gameObject.activeSelf; }
		set { this.lockTarget.gameObject.SetActive(value); }
	}

	public UIAtlas ItemUiAtlas
	{
		set { this.iconTarget.atlas = value; }
	}

	public DressCategorySkinItemData ItemData
	{
		get { return mCategoryItemData; }
		set
		{
			mCategoryItemData				= value;

			// Assigning data swaps the icon to the skin's sprite and resizes it to that sprite's
			// pixel size.
			this.iconTarget.spriteName		= mCategoryItemData.skinItemInfo.icon;
			this.iconTarget.MakePixelPerfect();
		}
	}

	protected override bool IsSelected()
	{
		return this.selectTarget.gameObject.activeSelf;
	}

	protected override void Select(bool pSelected)
	{
		this.selectTarget.gameObject.SetActive(pSelected);
	}

	protected override int GetDepth()
	{
		return this.iconTarget.depth;
	}

	protected override void SetDepth(int pDepth)
	{
		this.iconTarget.depth			= pDepth;
		// Stacks the highlight one depth above the icon and the lock two above, so the lock draws
		// over both.
		this.selectTarget.depth			= pDepth + 1;
		this.lockTarget.depth			= pDepth + 2;
	}

	public bool Pressed
	{
		set
		{
			if(this.enabled)
			{	    
				// Scales from the size captured in Init, so (100,100,1) becomes (120,120,1) and
				// releasing returns to exactly (100,100,1) instead of compounding.
				this.transform.localScale = value
										  ? Vector3.Scale(mScale, new Vector3(1.2f, 1.2f, 1.0f))
										  : mScale;
			}
		}
	}

	protected override void Init()
	{
		base.Init();

		mScale							= this.transform.localScale;
	}
}
