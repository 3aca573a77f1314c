/*
 * Shows a photo texture and widens or narrows the popup and its background on x so their shape
 * matches the photo's aspect ratio.
 */
using UnityEngine;

[AddComponentMenu("Game/UI/Popup Photo - Content")]
public class UIPopupPhotoContent : MonoBehaviour
{
	public GameObject photoBackground;

	public Texture TextureContent
	{
		set
		{
			UITexture targetUi								= GetComponent<UITexture>();
			targetUi.mainTexture							= value;
	
			float targetWidth, targetHeight;
			if(value != null)
			{
				targetWidth									= value.width;
				targetHeight								= value.height;
			}
			else
			{
				targetWidth									= Screen.width;
				targetHeight								= Screen.height;
			}

            Vector3 scale									= this.transform.localScale;
            // The ratio is the texture aspect over the current scale aspect. An 800x400 texture on
            // a 200x200 scale gives (200*800)/(200*400) = 2, so x doubles to 400.
            StretchPopup((scale.y * targetWidth) / (scale.x * targetHeight));
		}
	}

	private void StretchPopup(float pStretchRatio)
	{
		// A ratio of exactly 1 means the shape already matches.
		if(pStretchRatio == 1.0f)
		{
			return;
		}

		Vector3 stretchScale			= this.transform.localScale;
        stretchScale.x					*= pStretchRatio;
        this.transform.localScale		= stretchScale;

        // Background
        if(photoBackground)
        {
			// The background is stretched by the same factor so it stays aligned with the photo.
			stretchScale				= photoBackground.transform.localScale;
            stretchScale.x				*= pStretchRatio;
            photoBackground.transform.localScale = stretchScale;
		}
	}
}
