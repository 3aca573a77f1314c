/*
 * Screen overlay that fades its material colour and, once enabled, forwards clicks to
 * onMaskClicked. Awake starts it transparent and not clickable.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Game/UI/Screen Mask")]
public class UIScreenMask : MonoBehaviour
{
	public delegate void OnMaskClicked();
	
	private UITexture				mMaskUiTexture;

	public OnMaskClicked			onMaskClicked						= null;

	public UITexture MaskUiTexture
	{
		get
		{
			if(mMaskUiTexture == null)
			{
				mMaskUiTexture		= GetComponent<UITexture>();
			}

			return mMaskUiTexture;
		}
	}

	private void Awake()
	{
		CleanMask();
	}

	private void OnClick()
	{
		if(onMaskClicked != null)
		{
			onMaskClicked();
		}
	}

	public void CleanMask()
	{
		MaskUiTexture.material.color				= Color.clear;
		
		// With the collider off the mask gets no clicks until EaseMask enables it.
		this.collider.enabled						= false;
	}
	
	public IEnumerator EaseMask(Color pToColor, float pDuration, bool pEnableCollider)
	{
		float targetAlpha				= pToColor.a;

		Color color						= pToColor;
		Material material				= this.MaskUiTexture.material;
		color.a							= material.color.a;
		float time						= 0.0f;
		while(color.a != targetAlpha)
		{
			yield return new WaitForFixedUpdate();

			time						+= Time.fixedDeltaTime;

			// Lerps from the current alpha with a growing factor, so it hits the target once time
			// reaches pDuration. A zero duration gives an infinite factor, clamped to 1, and
			// finishes after one fixed step.
			color.a						= Mathf.Lerp(color.a, targetAlpha, time / pDuration);

			material.color				= color;
		}

		color.a							= targetAlpha;
		material.color					= color;

		// The collider changes only after the fade ends, so clicks during the fade follow the
		// earlier setting.
		this.collider.enabled			= pEnableCollider;
	}
}
