/*
 * Captures the main camera into a scaled, watermarked texture, saves it as a PNG at the
 * controller's screenshot path, plays a capture sound and a full-screen flash, then shows a
 * preview popup whose buttons share the saved file. One coroutine, started in Start, drives all of
 * it and waits while mPreviewPopupIsShowing is true; only the popup's disappeared event clears
 * that flag. It then unhooks every handler, destroys the popup and the texture, raises
 * onScreenshotProcessFinished and destroys its own GameObject. While a share coroutine runs,
 * mContentIsSharing makes clicks, presses and outside taps do nothing, and turns the back event
 * into a share cancel.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml.Serialization;

[RequireComponent(typeof(Animation), typeof(AudioSource))]
[AddComponentMenu("Game/Common/Screenshot Capture")]
public class GameScreenshotCapture : MonoBehaviour
{
	/// <summary>
	/// Raised once, at the end of CaptureScreenshot, after the popup and texture are destroyed and
	/// just before this GameObject is destroyed.
	/// </summary>
	public delegate void OnScreenshotProcessFinished();
	public OnScreenshotProcessFinished onScreenshotProcessFinished;
	
	public AudioClip captureSound;
	public Texture2D flashTexture;
	public string watermarkTextureName = "photo_watermark_logo";
	public Color flashColor = Color.white;
	
	/// <summary>
	/// Read by OnGUI every GUI pass; true only for the length of the flash animation clip.
	/// </summary>
	private bool mFlashIsShowing;
	
	public GameObject previewPopupObjectPrefab;
	private UIDressPanel mPreviewPopup;
	private bool mPreviewPopupIsShowing;
	
	/// <summary>
	/// True from the start to the end of ShareContentByButton. It blocks clicks, presses and
	/// outside taps, so only one share runs at a time and the popup cannot close mid-share.
	/// </summary>
	private bool mContentIsSharing;
	
	private MainController mMainController;
	private GamePluginManager mPluginManager;
	
	private void Start()
	{
		mMainController = MainController.SharedController;
		mPluginManager = GamePluginManager.ShareManager;
		
		// The whole capture, preview and cleanup sequence starts as soon as the component starts;
		// nothing else needs to be called.
		StartCoroutine(CaptureScreenshot());
	}
	
	private void OnGUI()
	{
		if (mFlashIsShowing)
		{
			GUI.color = flashColor;
			// Stretches flashTexture over the whole screen, tinted by flashColor.
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), flashTexture);
		}
	}
	
	private IEnumerator CaptureScreenshot()
	{
		// Waiting for the end of the frame lets the capture run after this frame's rendering is
		// done.
		yield return new WaitForEndOfFrame();

		float ratio = mPluginManager.ScreenshotScaleRatio;
		// The size is the screen size times the plugin manager's ratio, truncated by the int cast.
		// For example, 1136x640 at 0.5 gives 568x320.
		Texture2D screenshot = CaptureScreen(mMainController.MainCamera, (int)(Screen.width * ratio), (int)(Screen.height * ratio));
		
		// save screenshot to document
		byte[] bytes = screenshot.EncodeToPNG();
		// The file at ScreenshotPath is what every share option later sends, so it must be written
		// before the popup appears.
		File.WriteAllBytes(mMainController.ScreenshotPath, bytes);
		Debug.Log("GameScreenshotCapture->CaptureScreenshot: save screenshot to " + mMainController.ScreenshotPath);

		// play capture sound
		if (mMainController.MusicIsOn)
		{
			audio.PlayOneShot(captureSound);
		}
		
		// show falsh tween animation
		mFlashIsShowing = true;
		// The flash overlay stays on for exactly the clip's length; the clip named here must exist
		// on the Animation component.
		AnimationClip animationClip = animation.GetClip("ScreenshotCapture_Flash");
		animation.Play(animationClip.name);
		
		yield return new WaitForSeconds(animationClip.length);
		mFlashIsShowing = false;
		
		// show preview popup panel
		GameObject previewPopupObj = NGUITools.AddChild(mMainController.MainPopupRoot, previewPopupObjectPrefab);
		mPreviewPopup = previewPopupObj.GetComponent<UIDressPanel>();
		mPreviewPopup.onDressPanelAppeared += OnPreviewPopupAppeared;
		mPreviewPopup.onDressPanelDisappeared += OnPreviewPopupDisappeared;
		
		UIPopupPhotoContent previewPhotoContent = mPreviewPopup.GetComponentInChildren<UIPopupPhotoContent>();
		previewPhotoContent.TextureContent = screenshot;
		
		// Tapping the popup mask outside the popup closes it through OnPopupOutsideClicked; this
		// handler is removed once the popup has gone.
		mMainController.MainPopupMask.onMaskClicked += OnPopupOutsideClicked;
		
		// update popup sound
		GameLanguage language = mPluginManager.Language;
		bool soundOn = mMainController.MusicIsOn;
		
		int buttonCount = 0;
		UIDressHudButtonItem[] buttons = mPreviewPopup.GetComponentsInChildren<UIDressHudButtonItem>();
		foreach (UIDressHudButtonItem button in buttons)
		{
			// With RestrictForCOPPA set, all four share buttons except the photo album one are
			// hidden and left without handlers.
			if (mPluginManager.RestrictForCOPPA)
			{
				if (button.buttonId == GameHudButtonId.Share_Contest ||
				    button.buttonId == GameHudButtonId.Share_Facebook ||
				    button.buttonId == GameHudButtonId.Share_Mail ||
				    button.buttonId == GameHudButtonId.Share_SinaWeibo)
				{
					button.gameObject.SetActive(false);
					continue;
				}
			}

			// if language is chinese s-simplified, then show sina weibo button other than facebook button
			if ((button.buttonId == GameHudButtonId.Share_Facebook && language == GameLanguage.ChineseSimplified) ||
			    (button.buttonId == GameHudButtonId.Share_SinaWeibo && language != GameLanguage.ChineseSimplified))
			{
				button.gameObject.SetActive(false);
				continue;
			}
			
			// Only visible buttons are counted and hooked up; hidden ones still get the harmless
			// unsubscribe in the cleanup loop.
			buttonCount++;
			
			button.onDressItemClicked += OnPreviewPopupButtonClicked;
			button.onDressItemPressed += OnPreviewPopupButtonPressed;
			
			UIButtonSound buttonSound = button.GetComponent<UIButtonSound>();
			if (buttonSound != null)
			{
				buttonSound.enabled = soundOn;
			}
		}
		
		UIGrid grid = previewPopupObj.GetComponentInChildren<UIGrid>();
		if (grid != null)
		{
			Vector3 gridPos = grid.transform.localPosition;
			// Shifts the grid left by half the span between the first and last visible cells, so
			// the buttons sit centred. For example, 4 buttons with cellWidth 100 give x = -(3 *
			// 100) / 2 = -150.
			gridPos.x = -(buttonCount - 1) * grid.cellWidth / 2;
			grid.transform.localPosition = gridPos;
		}
		
		mMainController.PopupEaseMask(new Color(0, 0, 0, 0.75f), 0.3f, true);
		
		// Set before Appear so the wait loop below and the input guards already treat the popup as
		// showing.
		mPreviewPopupIsShowing = true;
		mPreviewPopup.Appear();
		
		// Polls once a frame until OnPreviewPopupDisappeared clears the flag. Both closing paths,
		// an outside tap and the back event, go through Disappear.
		while (mPreviewPopupIsShowing)
		{
			yield return new WaitForEndOfFrame();
		}
		
		mMainController.MainPopupMask.onMaskClicked -= OnPopupOutsideClicked;
		mPreviewPopup.onDressPanelAppeared -= OnPreviewPopupAppeared;
		mPreviewPopup.onDressPanelDisappeared -= OnPreviewPopupDisappeared;
		
		// release resource
		foreach (UIDressHudButtonItem button in buttons)
		{
			button.onDressItemClicked -= OnPreviewPopupButtonClicked;
			button.onDressItemPressed -= OnPreviewPopupButtonPressed;
		}
		
		Destroy(previewPopupObj);
		// The screenshot texture was created in CaptureScreen and is owned here, so it is
		// destroyed once the popup no longer shows it.
		Destroy(screenshot);
		
		if (onScreenshotProcessFinished != null)
		{
			onScreenshotProcessFinished();
		}
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Renders the camera into a temporary render texture, reads it into an RGB24 texture and then
	/// restores the camera and the active render target. The watermark is alpha-blended into the
	/// bottom-right corner, and the result is uploaded with Apply. The caller owns the returned
	/// texture.
	/// </summary>
	private Texture2D CaptureScreen(Camera pCamera, int pWidth, int pHeight)
	{
		Texture2D image = new Texture2D(pWidth, pHeight, TextureFormat.RGB24, false);
		RenderTexture rt = new RenderTexture(pWidth, pHeight, 24);
		pCamera.targetTexture = rt;
		pCamera.Render();
		RenderTexture.active = rt;
		image.ReadPixels(new Rect(0, 0, pWidth, pHeight), 0, 0);
		pCamera.targetTexture = null;
		RenderTexture.active = null;
		rt.Release();
		Destroy(rt);
		
		// draw watermark
		Texture2D watermarkTexture = Resources.Load(Localization.Localize(watermarkTextureName) + mPluginManager.AssetSuffix, typeof (Texture2D)) as Texture2D;
		// The watermark is drawn only when it fits in half the image on each axis. For example,
		// 128x64 on 1024x768 passes, since 256 <= 1024 and 128 <= 768.
		if (watermarkTexture != null && 
				watermarkTexture.width * 2 <= image.width && 
				watermarkTexture.height * 2 <= image.height)
		{
			int width = watermarkTexture.width;
			int height = watermarkTexture.height;
			// The margin is 1/64 of the image size. For 1024x768 with a 128x64 watermark, x = 1024
			// - 128 - 16 = 880 and y = 768 / 64 = 12, counted from the bottom-left.
			int x = image.width - width - image.width / 64;
			int y = image.height / 64;
			
			Color[] pixelsOrigin = watermarkTexture.GetPixels(0, 0, width, height);
			Color[] pixelsDest = image.GetPixels(x, y, width, height);
			// Both arrays hold width*height pixels in the same order, so index i matches. Each
			// channel is src*a + dest*(1-a). For example, a = 0.25, src 1.0 and dest 0.2 give 0.25
			// + 0.15 = 0.4.
			for (int i = 0; i < pixelsDest.Length; i++)
			{
				float alpha = pixelsOrigin[i].a;
				float alphaRemain = 1.0f - alpha;
				pixelsDest[i].r = pixelsOrigin[i].r * alpha + pixelsDest[i].r * alphaRemain;
				pixelsDest[i].g = pixelsOrigin[i].g * alpha + pixelsDest[i].g * alphaRemain;
				pixelsDest[i].b = pixelsOrigin[i].b * alpha + pixelsDest[i].b * alphaRemain;
				pixelsDest[i].a = alpha + pixelsDest[i].a * alphaRemain;
			}
			image.SetPixels(x, y, width, height, pixelsDest);
		}
		Resources.UnloadAsset(watermarkTexture);
		
		image.Apply();
		return image;
	}
	
	private void OnPreviewPopupAppeared(UIDressPanel pPanel)
	{
	}
	
	/// <summary>
	/// This is the only place the flag is cleared, which ends the wait loop in CaptureScreenshot.
	/// </summary>
	private void OnPreviewPopupDisappeared(UIDressPanel pPanel)
	{
		mPreviewPopupIsShowing = false;
	}
	
	/// <summary>
	/// Clicks are ignored once the popup has started hiding or while a share is running; otherwise
	/// the clicked button's id picks the share target.
	/// </summary>
	private void OnPreviewPopupButtonClicked(UIDressItem pItem)
	{
		if (!mPreviewPopupIsShowing)
		{
			return;
		}
		
		if (mContentIsSharing)
		{
			return;
		}
		
		UIDressHudButtonItem button = (UIDressHudButtonItem)pItem;
		StartCoroutine(ShareContentByButton(button.buttonId));
	}
	
	private void OnPreviewPopupButtonPressed(UIDressItem pItem, bool pIsDown)
	{
		if (!mPreviewPopupIsShowing)
		{
			return;
		}
		
		if (mContentIsSharing)
		{
			return;
		}

		// Shows the pressed look on the button while it is held down.
		pItem.Selected = pIsDown;
	}
	
	/// <summary>
	/// Closes the popup and fades the mask out. The flag stays true until the disappeared event, so
	/// a repeat tap during the hide animation calls Disappear again.
	/// </summary>
	private void OnPopupOutsideClicked()
	{
		if (!mPreviewPopupIsShowing)
		{
			return;
		}
		
		if (mContentIsSharing)
		{
			return;
		}
		
		mPreviewPopup.Disappear();
		mMainController.PopupEaseMask(Color.clear, 0.3f, false);
	}
	
	/// <summary>
	/// Every branch shares the PNG at ScreenshotPath. Message bodies use an empty string when the
	/// localized text is empty, and the link is appended only to non-empty text. Ids with no case
	/// simply clear the flag.
	/// </summary>
	private IEnumerator ShareContentByButton(GameHudButtonId pButtonId)
	{
		mContentIsSharing = true;
		
		string shareContent = null;
		switch (pButtonId)
		{
		case GameHudButtonId.Share_PhotoAlbum:
			yield return StartCoroutine(mPluginManager.PhotoAlbumSaveImage(mMainController.ScreenshotPath));
			break;
		case GameHudButtonId.Share_Mail:
			shareContent = Localization.Localize("txt_share_mail_content");
			yield return StartCoroutine(
				mPluginManager.ShareContentByMail(
					mMainController.ScreenshotPath,
					Localization.Localize("txt_share_mail_title"),
					string.IsNullOrEmpty(shareContent) ? string.Empty : shareContent + " " + mPluginManager.AppHyperlink + "<br>",
					true,
					null));
			break;
		case GameHudButtonId.Share_Contest:
			shareContent = Localization.Localize("txt_share_contest_content");
			yield return StartCoroutine(
				mPluginManager.ShareContentByMail(
					mMainController.ScreenshotPath,
					Localization.Localize("txt_share_contest_title"),
					string.IsNullOrEmpty(shareContent) ? string.Empty : shareContent,
					true,
					Localization.Localize("txt_share_contest_toaddress")));
			break;
		case GameHudButtonId.Share_Facebook:
			shareContent = Localization.Localize("txt_share_facebook_content");
			yield return StartCoroutine(
				mPluginManager.ShareContentByFacebook(
					mMainController.ScreenshotPath,
					Localization.Localize("txt_share_facebook_title"),
					string.IsNullOrEmpty(shareContent) ? string.Empty : shareContent + " " + mPluginManager.AppLink));
			break;
		case GameHudButtonId.Share_SinaWeibo:
			shareContent = Localization.Localize("txt_share_sinaweibo_content");
			yield return StartCoroutine(
				mPluginManager.ShareContentBySinaWeibo(
					mMainController.ScreenshotPath,
					Localization.Localize("txt_share_sinaweibo_title"),
					string.IsNullOrEmpty(shareContent) ? string.Empty : shareContent));
			break;
		}
		
		// Reached only after the plugin coroutine finishes, whether by success or by
		// ShareContentCancelledByUser, which unlocks the popup again.
		mContentIsSharing = false;
	}

	/// <summary>
	/// While a share runs, back asks the plugin manager to cancel it; otherwise it acts like a tap
	/// outside the popup.
	/// </summary>
	public void ProcessBackEvent()
	{
		if (mContentIsSharing)
		{
			mPluginManager.ShareContentCancelledByUser();
		}
		else
		{
			OnPopupOutsideClicked();
		}
	}
}
