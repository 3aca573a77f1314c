/*
 * Puts a texture on this object's UITexture and resizes it to the texture's pixels.
 */
using UnityEngine;

[AddComponentMenu("Game/UI/Popup StoreProduct - Content")]
public class UIPopupStoreProductContent : MonoBehaviour
{
	public Texture TextureContent
	{
		set
		{
			UITexture targetUi		= GetComponent<UITexture>();
			targetUi.mainTexture	= value;
			targetUi.MakePixelPerfect();
		}
	}
}
