/*
 * A button item that shows selection in one of two ways. It either swaps its sprite between
 * normalSprite and selectedSprite, or scales its transform by selectedScaleRatio when no selected
 * sprite is set or no sprite is found. Init runs from the base Start, picks the mode once and
 * records the rest scale. IsSelected reads the state back from the sprite name or from whether the
 * scale differs from that rest scale.
 */
using UnityEngine;

[AddComponentMenu("Game/UI/Dress Item - (Button)")]
public class UIDressButtonItem : UIDressItem
{
	public UISprite target;
	
	public string normalSprite;
	
	public string selectedSprite;
	
	public Vector3 selectedScaleRatio = new Vector3(1.1f, 1.1f, 1.1f);
	
	private bool usingScale = false;
	
	private Vector3 mScale;
	
	protected override bool IsSelected ()
	{
		if (usingScale)
		{
			return transform.localScale != mScale;
		}
		else
		{
			if (target == null) return false;
			
			return target.spriteName == selectedSprite;
		}
	}
	
	
	protected override void Select (bool pSelected)
	{
		// Nothing changes while the component is disabled or has no sprite, and this applies in
		// scale mode too.
		if (enabled && target != null)
		{
			if (usingScale)
			{
				transform.localScale = (pSelected) ? Vector3.Scale(mScale, selectedScaleRatio) : mScale;
			}
			else
			{
				target.spriteName = (pSelected) ? selectedSprite : normalSprite;
				target.MakePixelPerfect();
			}
		}
	}

	protected override int GetDepth ()
	{
		if (target == null) return 0;
		
		return target.depth;
	}
	
	protected override void SetDepth (int pDepth)
	{
		if (target != null) target.depth = pDepth;
	}
	
	protected override void Init ()
	{
		base.Init ();

		if (target == null) target = GetComponentInChildren<UISprite>();
		
		usingScale = string.IsNullOrEmpty(selectedSprite) || target == null;
		
		mScale = transform.localScale;
	}
}
