/*
 * Shows progress by narrowing the clip width of its UIPanel, sizing the full bar from a child
 * UITexture or else from the screen.
 */
using UnityEngine;

[AddComponentMenu("Game/UI/Loading Bar")]
public class UILoadingBar : MonoBehaviour
{
	private float mBarFullSize;
	private float mBarValue;
	private UIPanel mBarPanel;
	
	// Extended
	public float BarValue
	{
		get { return mBarValue; }
		set
		{
			float newValue			= Mathf.Clamp01(value);

			// After clamping, 1.5 is stored as 1, and an unchanged value skips the panel update.
			if(mBarValue == newValue)
			{
				return;
			}

			mBarValue				= newValue;

			Vector4 clipRange		= this.BarPanel.clipRange;
			// With a full size of 400 and a value of 0.25, the width is 300 and the centre x is
			// (400-300)/2 = 50. At a value of 1 the width would be 0, so it becomes 0.01.
			clipRange.z				= mBarFullSize * (1.0f - mBarValue);
			
			if(clipRange.z <= 0.0f)
			{
				clipRange.z			= 0.01F;
			}
			
			clipRange.x				= (mBarFullSize - clipRange.z) / 2.0f;
			
			this.BarPanel.clipRange	= clipRange;
		}
	}

	private UIPanel BarPanel
	{
		get
		{
			if(mBarPanel == null)
			{
				mBarPanel					= GetComponent<UIPanel>();	
				mBarPanel.clipping			= UIDrawCall.Clipping.AlphaClip;
				mBarFullSize				= Screen.width;

				float height				= Screen.height;
				UITexture barTextureObject	= GetComponentInChildren<UITexture>();
				if(barTextureObject != null)
				{
					// The texture's local scale is taken as the bar's size in place of the screen
					// size.
					mBarFullSize			= barTextureObject.transform.localScale.x;
					height					= barTextureObject.transform.localScale.y;
				}
					
				mBarPanel.clipRange			= new Vector4(0.0f, 0.0f, mBarFullSize, height);
			}

			return mBarPanel;
		}
	}
}
