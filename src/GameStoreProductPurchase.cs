/*
 * Shows a store product preview popup with buy and close buttons, or runs a purchase restore, and
 * in both cases destroys its own GameObject when finished. The caller starts
 * ProcessPreviewPurchase or ProcessRestore as a coroutine; each one fetches the shared controller
 * and plugin manager itself. The preview coroutine waits a frame at a time until the popup's
 * disappeared event clears mPreviewPopupIsShowing. It then unhooks handlers, unloads the preview
 * texture and raises onProcessFinished. While a purchase runs, mIsProcessing makes button clicks
 * and presses do nothing.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Game/Common/StoreProduct Purchase")]
public class GameStoreProductPurchase : MonoBehaviour
{
	public delegate void OnProcessFinished();
	/// <summary>
	/// Raised by whichever process coroutine ran, just before this GameObject is destroyed.
	/// </summary>
	public OnProcessFinished onProcessFinished;
	
	public GameObject previewPopupObjectPrefab;
	
	private UIDressPanel mPreviewPopup;
	/// <summary>
	/// The close button stays hidden until the popup has fully appeared, and is hidden again as
	/// soon as it is clicked, so the popup cannot be closed mid-animation.
	/// </summary>
	private UIDressHudButtonItem mPreviewCloseButton;
	private bool mPreviewPopupIsShowing;
	/// <summary>
	/// True during a purchase or restore; blocks popup clicks and presses so no second purchase can
	/// start.
	/// </summary>
	private bool mIsProcessing;
	
	private MainController mMainController;
	private GamePluginManager mPluginManager;
	
	private DressStoreProductItemData mProductItemData;

	public IEnumerator ProcessPreviewPurchase(DressStoreProductItemData pProductData, UIAtlas pItemUiAtlas)
	{
		mMainController = MainController.SharedController;
		mPluginManager = GamePluginManager.ShareManager;

		mProductItemData = pProductData;

		yield return new WaitForEndOfFrame();
		
		// The texture is loaded by the product's resource path and unloaded after the popup is
		// destroyed.
		Texture2D previewTexture = Resources.Load(mProductItemData.uiPreviewTexture, typeof (Texture2D)) as Texture2D;
		
		GameObject previewPopupObj = NGUITools.AddChild(mMainController.MainPopupRoot, previewPopupObjectPrefab);
		mPreviewPopup = previewPopupObj.GetComponent<UIDressPanel>();
		mPreviewPopup.onDressPanelAppeared += OnPreviewPopupAppeared;
		mPreviewPopup.onDressPanelDisappeared += OnPreviewPopupDisappeared;
		
		UIPopupStoreProductContent previewContent = mPreviewPopup.GetComponentInChildren<UIPopupStoreProductContent>();
		previewContent.TextureContent = previewTexture;
		
		// update popup sound
		bool soundOn = mMainController.MusicIsOn;
		
		UIDressHudButtonItem[] buttons = mPreviewPopup.GetComponentsInChildren<UIDressHudButtonItem>();
		foreach (UIDressHudButtonItem button in buttons)
		{
			button.onDressItemClicked += OnPreviewPopupButtonClicked;
			button.onDressItemPressed += OnPreviewPopupButtonPressed;

			UIButtonSound buttonSound = button.GetComponent<UIButtonSound>();
			if (buttonSound != null)
			{
				buttonSound.enabled = soundOn;
			}
			
			// Every button's sprite takes the atlas passed in by the caller.
			button.target.atlas = pItemUiAtlas;
			
			if (button.buttonId == GameHudButtonId.Store_Preview_Close)
			{
				mPreviewCloseButton = button;
				mPreviewCloseButton.gameObject.SetActive(false);
			}
		}
		
		mMainController.PopupEaseMask(new Color(0, 0, 0, 0.75f), 0.3f, true);
		
		mPreviewPopupIsShowing = true;
		mPreviewPopup.Appear();
		
		// Polls once a frame until OnPreviewPopupDisappeared clears the flag after the close
		// button path calls Disappear.
		while (mPreviewPopupIsShowing)
		{
			yield return new WaitForEndOfFrame();
		}
		
		mPreviewPopup.onDressPanelAppeared -= OnPreviewPopupAppeared;
		mPreviewPopup.onDressPanelDisappeared -= OnPreviewPopupDisappeared;
		
		// release resource
		foreach (UIDressHudButtonItem button in buttons)
		{
			button.onDressItemClicked -= OnPreviewPopupButtonClicked;
			button.onDressItemPressed -= OnPreviewPopupButtonPressed;
		}
		
		// The content's texture reference is cleared before the asset is unloaded below.
		previewContent.TextureContent = null;
		Destroy(previewPopupObj);
		Resources.UnloadAsset(previewTexture);
		
		if (onProcessFinished != null)
		{
			onProcessFinished();
		}
		Destroy(gameObject);
	}
	
	private void OnPreviewPopupAppeared(UIDressPanel pPanel)
	{
		// Reveals the close button only after the appear animation has finished.
		if (mPreviewCloseButton != null)
		{
			mPreviewCloseButton.gameObject.SetActive(true);
		}
	}
	
	private void OnPreviewPopupDisappeared(UIDressPanel pPanel)
	{
		mPreviewPopupIsShowing = false;
	}
	
	private void OnPreviewPopupButtonClicked(UIDressItem pItem)
	{
		if (!mPreviewPopupIsShowing)
		{
			return;
		}
		
		if (mIsProcessing)
		{
			return;
		}
		
		UIDressHudButtonItem button = (UIDressHudButtonItem)pItem;
		// Any button other than close and buy is ignored.
		switch (button.buttonId)
		{
		case GameHudButtonId.Store_Preview_Close:
			{
				if (mPreviewCloseButton != null)
				{
					mPreviewCloseButton.gameObject.SetActive(false);
				}
				mPreviewPopup.Disappear();
				mMainController.PopupEaseMask(Color.clear, 0.3f, false);
			}
			break;
		case GameHudButtonId.Store_Preview_Buy:
			{
				StartCoroutine(PurchaseProduct());
			}
			break;
		}
	}
	
	private void OnPreviewPopupButtonPressed(UIDressItem pItem, bool pIsDown)
	{
		if (!mPreviewPopupIsShowing)
		{
			return;
		}
		
		if (mIsProcessing)
		{
			return;
		}
		
		pItem.Selected = pIsDown;
	}
	
	/// <summary>
	/// Holds mIsProcessing for the whole plugin purchase coroutine, so the popup cannot be closed
	/// or used again until it finishes.
	/// </summary>
	private IEnumerator PurchaseProduct()
	{
		mIsProcessing = true;
		
		yield return StartCoroutine(mPluginManager.StoreKitPurchaseProduct(mProductItemData.bundleId));
		
		mIsProcessing = false;
	}
	
	/// <summary>
	/// Runs a restore with no popup. Handlers guarded by mIsProcessing have nothing hooked up in
	/// this path, and the object destroys itself when the restore coroutine finishes.
	/// </summary>
	public IEnumerator ProcessRestore()
	{
		mMainController = MainController.SharedController;
		mPluginManager = GamePluginManager.ShareManager;
		
		yield return new WaitForEndOfFrame();
	
		mIsProcessing = true;
		yield return StartCoroutine(mPluginManager.StoreKitRestore());
		mIsProcessing = false;
		
		if (onProcessFinished != null)
		{
			onProcessFinished();
		}
		Destroy(gameObject);
	}
	
	public void ProcessBackEvent()
	{
		// Back acts as the close button and goes through the same guards; while the close button
		// is hidden (the popup appearing or hiding), back does nothing either.
		if (mPreviewCloseButton != null && mPreviewCloseButton.gameObject.activeSelf)
		{
			OnPreviewPopupButtonClicked(mPreviewCloseButton);
		}
	}
}
