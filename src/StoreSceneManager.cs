/*
 * Runs the store scene. InitUIs loads a localized store atlas, wires the left HUD, right HUD and
 * product panels found by tag, builds one product tile per asset-manager entry, and clears the
 * backdrop mask. ShowUIs makes all three panels appear or disappear and eases the mask. Input
 * counts only in the StorePlay status while all three panels are fully shown. Clicking restore or
 * a locked product creates one GameStoreProductPurchase, moves the status to StoreRestore or
 * StorePreview so other input is ignored, and runs its coroutine. OnStoreProductProcessFinished
 * then clears the reference, refreshes prices and returns the status to StorePlay.
 */
using UnityEngine;
using System.Collections.Generic;

#region Store Scene Manager Component

/// <summary>
/// Store scene manager component.
/// </summary>
[AddComponentMenu("Game/Global/Scene Manager - Store")]
public class StoreSceneManager : GameSceneManager
{
#region Private
	// Control handlers ===============================================

#region Play Status    
    protected enum PlayStatus
    {
        None,
		
        StorePlay,
		
		StorePreview,
		
		StoreRestore
    }

	/// <summary>
	/// Starts as None, the enum's default value, until PlayStart sets StorePlay. StorePreview and
	/// StoreRestore are left only through OnStoreProductProcessFinished.
	/// </summary>
	private PlayStatus mPlayStatus;
#endregion
	
#region Hud Panel Handlers
	
	private void OnDressHudPanelAppeared(UIDressPanel pPanel)
	{
	}
	
	private void OnDressHudPanelDisappeared(UIDressPanel pPanel)
	{
	}
	
	/// <summary>
	/// Handles clicks from both HUD panels. Clicks are ignored outside StorePlay or while any of
	/// the three panels is not fully shown.
	/// </summary>
	private void OnDressHudItemClicked(UIDressItem pItem)
	{
		if (mPlayStatus != PlayStatus.StorePlay) return;
		
		if (!IsUIsShowed()) return;
		
		UIDressHudButtonItem clickedItem = (UIDressHudButtonItem)pItem;
		
		switch (clickedItem.buttonId)
		{
			case GameHudButtonId.Store_Back:
				// The HUD back button returns to the previous scene, whereas ProcessBackEvent in
				// StorePlay switches to the Dress scene.
				mMainController.WillReturnPrevScene();
				
				PlayEnd();
			break;
			case GameHudButtonId.Store_Restore:
			{
				// Only one purchase object exists at a time; a click while one is running does
				// nothing.
				if (mGameStoreProductPurchase != null) break;

				//Instantiate product purchase object.
				GameObject purchaseObject = Instantiate(storeProductPurchaseObjectPrefab) as GameObject;
				if (purchaseObject != null)
				{
					mGameStoreProductPurchase = purchaseObject.GetComponent<GameStoreProductPurchase>();
					// The finish callback is the only place that clears mGameStoreProductPurchase
					// and restores StorePlay. Without this subscription, the store would stay in
					// the restore status.
					mGameStoreProductPurchase.onProcessFinished += this.OnStoreProductProcessFinished;
					
					// Status changes before the process starts so no other tile or button reacts
					// until OnStoreProductProcessFinished resets it.
					mPlayStatus = PlayStatus.StoreRestore;
					StartCoroutine(mGameStoreProductPurchase.ProcessRestore());
				}
			}
			break;
		}
	}
	
	private void OnDressHudItemPressed(UIDressItem pItem, bool pIsDown)
	{
		if (mPlayStatus != PlayStatus.StorePlay) return;
		
		if (!IsUIsShowed()) return;
		
		pItem.Selected = pIsDown;
	}
	
#endregion

#region Product Panel Handlers
	
	private void OnDressStoreProductPanelAppeared(UIDressPanel pPanel)
	{
	}
	
	private void OnDressStoreProductPanelDisappeared(UIDressPanel pPanel)
	{
	}
	
	/// <summary>
	/// Unlocked products only show an info alert built from localized title, message and OK text.
	/// Locked products start a purchase preview.
	/// </summary>
	private void OnDressStoreProductItemClicked(UIDressItem pItem)
	{
		if (mPlayStatus != PlayStatus.StorePlay) return;
		
		if (!IsUIsShowed()) return;

		UIDressStoreProductItem purchaseDressItem = (UIDressStoreProductItem)pItem;

		if (purchaseDressItem.StoreProductData.IsUnlocked)
		{
			StartCoroutine(GamePluginManager.ShareManager.AlertViewShow(Localization.Localize("txt_prompt_title_info"),
																		Localization.Localize("txt_prompt_info_store_unlocked"),
																		Localization.Localize("txt_prompt_button_ok"),
																		null, null));
		}
		else
		{
			// The same single-purchase guard used by restore.
			if (mGameStoreProductPurchase != null) return;

			//Instantiate product purchase object.
			GameObject purchaseObject = Instantiate(storeProductPurchaseObjectPrefab) as GameObject;
			if (purchaseObject != null)
			{
				mGameStoreProductPurchase = purchaseObject.GetComponent<GameStoreProductPurchase>();
				mGameStoreProductPurchase.onProcessFinished += this.OnStoreProductProcessFinished;
				
				// While the status is StorePreview, ProcessBackEvent forwards back presses to the
				// running purchase object.
				mPlayStatus = PlayStatus.StorePreview;
				StartCoroutine(mGameStoreProductPurchase.ProcessPreviewPurchase(purchaseDressItem.StoreProductData, mStoreItemUiAtlas));
			}
		}
	}
	
	private void OnDressStoreProductItemPressed(UIDressItem pItem, bool pIsDown)
	{
		if (mPlayStatus != PlayStatus.StorePlay) return;
		
		if (!IsUIsShowed()) return;
		
		pItem.Selected = pIsDown;
	}
	
#endregion
	

#region Play Status Control
	
	/// <summary>
	/// Back presses are ignored unless the scene status is ScenePlay. In StorePlay they end the
	/// scene toward Dress, in StorePreview they go to the purchase object, and in StoreRestore or
	/// None they do nothing.
	/// </summary>
	protected override void ProcessBackEvent()
	{
		if (mSceneStatus != SceneStatus.ScenePlay) return;
		
		switch (mPlayStatus)
		{
			case PlayStatus.StorePlay:
				mMainController.WillSwitchNextScene(GameSceneId.Dress);
				
				PlayEnd();
			break;
			case PlayStatus.StorePreview:
			{
				if (mGameStoreProductPurchase != null)
				{
					mGameStoreProductPurchase.ProcessBackEvent();
				}
			}
			break;
		}
	}
	
	protected override void PlayStart()
	{
		base.PlayStart();
		
		// StorePlay is set after the base start, so input is accepted from this point on.
		mPlayStatus = PlayStatus.StorePlay;
	}

	protected override void PlayEnd()
	{
		// The status drops to None before the base class ends play, so handlers stop reacting at
		// once.
		mPlayStatus = PlayStatus.None;
 
		base.PlayEnd();
	}
	
#endregion
	
#region UIs Control

	/// <summary>
	/// Rebuilds the product tiles. It destroys the existing tiles under the panel, finds the two
	/// grids, adds one tile per data entry to the big or small grid, and asks both grids to lay out
	/// again.
	/// </summary>
	private void InitStoreProductItems(UIDressPanel pPanel, List<DressStoreProductItemData> pStoreProductDatas, UIAtlas pItemUiAtlas)
	{
		UIDressStoreProductItem[] oldDressItems = pPanel.GetComponentsInChildren<UIDressStoreProductItem>();
	    foreach (UIDressStoreProductItem item in oldDressItems)
	    {
			// Deactivated first because Destroy takes effect later in the frame, so the old tile
			// stops showing right away.
			item.gameObject.SetActive(false);
	        Destroy(item.gameObject);
	    }
	    
		// grids
		UIGrid bigDressItemGrid = null;
		UIGrid smallDressItemGrid = null;
	    UIGrid[] itemGrids = pPanel.GetComponentsInChildren<UIGrid>();
		foreach (UIGrid grid in itemGrids)
		{
			// A grid directly under the panel counts as the big grid, and any other grid as the
			// small one. When several grids of one kind exist, the last one found wins.
			if (grid.transform.parent == pPanel.transform)
			{
				bigDressItemGrid = grid;
			}
			else
			{
				smallDressItemGrid = grid;
			}
		}
		
		//get music on setting
		bool musicIsOn = mMainController.MusicIsOn;

		// create product items
		for (int j = 0; j < pStoreProductDatas.Count; j++)
	    {
			GameObject subObject = null;
			
			// Products that bundle more than one model pack get a big tile, and the rest get a
			// small one. When the matching grid is missing, the product is skipped.
			if (pStoreProductDatas[j].containModelPacks.Length > 1)
			{
				if (bigDressItemGrid != null)
				{
					subObject = NGUITools.AddChild(bigDressItemGrid.gameObject, uiDressStoreProductBigItemObjectPrefab);
				}
			}
			else
			{
				if (smallDressItemGrid != null)
				{
					subObject = NGUITools.AddChild(smallDressItemGrid.gameObject, uiDressStoreProductSmallItemObjectPrefab);
				}
			}
			
			if (subObject == null) continue;
			
			// For j = 3 the name is "003 StoreProduct - " followed by the bundle id. The
			// three-digit pad keeps name order equal to data order for up to 1000 entries.
			subObject.name = string.Format("{0:D3}", j) + " StoreProduct - " + pStoreProductDatas[j].bundleId;
			
			UIDressStoreProductItem productItem = subObject.GetComponent<UIDressStoreProductItem>();
			productItem.onDressItemClicked += this.OnDressStoreProductItemClicked;
			productItem.onDressItemPressed += this.OnDressStoreProductItemPressed;
			
			productItem.StoreProductUiAtlas = pItemUiAtlas;
			productItem.StoreProductData = pStoreProductDatas[j];
			// Depth 100 + j stacks later tiles above earlier ones; for example, the fourth product
			// (j = 3) gets depth 103.
			productItem.Depth = 100 + j;
			
			UIButtonSound itemSound = productItem.GetComponent<UIButtonSound>();
			if (itemSound != null)
			{
				itemSound.enabled = musicIsOn;
			}
		}
	   	
		if (smallDressItemGrid != null)
		{
			// Setting repositionNow makes the grid lay out its newly added children again.
			smallDressItemGrid.repositionNow = true;
		}
		
		if (bigDressItemGrid != null)
		{
			bigDressItemGrid.repositionNow = true;
		}
	}
	
#endregion

#region Product Purchase Process

	/// <summary>
	/// The order matters here. The reference is cleared first so new purchases are allowed, then
	/// assets are cleaned and price labels refreshed, and input is re-enabled last through
	/// StorePlay.
	/// </summary>
	private void OnStoreProductProcessFinished()
	{
		mGameStoreProductPurchase = null;

		mMainController.RequestCleanAssets();

		UpdateStoreProductItemPriceLabels();

		mPlayStatus = PlayStatus.StorePlay;
	}
	
#endregion

#endregion


#region Public

	/// <summary>
	/// Updates the store product item price labels.
	/// </summary>
	public void UpdateStoreProductItemPriceLabels()
	{
		// Does nothing until InitUIs has found the product panel.
		if (mUiDressStoreProductPanel == null) return;

		// By default GetComponentsInChildren skips inactive objects, so only active tiles get
		// their price label refreshed.
		UIDressStoreProductItem[] dressStoreProducts = mUiDressStoreProductPanel.GetComponentsInChildren<UIDressStoreProductItem>();
		foreach (UIDressStoreProductItem item in dressStoreProducts)
		{
			item.UpdatePriceLabel();
		}
	}

#endregion

	
#region UIs Control

	/// <summary>
	/// The UI dress HUD left panel.
	/// </summary>
	private UIDressPanel mUiDressHudLeftPanel;

	/// <summary>
	/// The UI dress HUD right panel.
	/// </summary>
	private UIDressPanel mUiDressHudRightPanel;

	/// <summary>
	/// The ui dress store product big item object prefab.
	/// </summary>
	public GameObject uiDressStoreProductBigItemObjectPrefab;

	/// <summary>
	/// The ui dress store product small item object prefab.
	/// </summary>
	public GameObject uiDressStoreProductSmallItemObjectPrefab;

	/// <summary>
	/// The UI dress store product panel.
	/// </summary>
	private UIDressPanel mUiDressStoreProductPanel;
	
	/// <summary>
	/// The ui mask.
	/// </summary>
	private UIScreenMask mUiMask;

	/// <summary>
	/// The store item UI atlas.
	/// </summary>
	private UIAtlas mStoreItemUiAtlas;
	
	/// <summary>
	/// The store product purchase object prefab.
	/// </summary>
	public GameObject storeProductPurchaseObjectPrefab;

	/// <summary>
	/// The store product purchase.
	/// </summary>
	private GameStoreProductPurchase mGameStoreProductPurchase;
	
	/// <summary>
	/// Inits the UIs.
	/// </summary>
	protected override void InitUIs()
	{
		base.InitUIs();

		mUiRootObject.name = "UI Root (2D) - Store";
		
		//Get store UI atlas.
		GameObject itemUiAtlasResource = Resources.Load(Localization.Localize("uiatlas_store_common"), typeof(GameObject)) as GameObject;
		// The atlas prefab is loaded by a localized resource path and is shared by the HUD buttons
		// and the product tiles.
		mStoreItemUiAtlas = itemUiAtlasResource.GetComponent<UIAtlas>();

		//HUD left panel.
        GameObject uiPanelHudLeft = GameObject.FindWithTag("UIPanel_HudLeft");
        mUiDressHudLeftPanel = uiPanelHudLeft.GetComponent<UIDressPanel>();
        mUiDressHudLeftPanel.onDressPanelAppeared += this.OnDressHudPanelAppeared;
        mUiDressHudLeftPanel.onDressPanelDisappeared += this.OnDressHudPanelDisappeared;
		
		//Left hud items.
		bool musicIsOn = mMainController.MusicIsOn;
		
		UIDressHudButtonItem[] hudLeftItems = mUiDressHudLeftPanel.GetComponentsInChildren<UIDressHudButtonItem>();
		foreach (UIDressHudButtonItem hudItem in hudLeftItems)
		{
			if (hudItem.buttonId == GameHudButtonId.Store_Restore)
			{
				// The restore button is hidden when the platform store reports that it cannot
				// restore purchases; it is still wired below.
				if (!GamePluginManager.ShareManager.StoreKitCanRestore)
				{
					hudItem.gameObject.SetActive(false);
				}
			}
			
			hudItem.onDressItemClicked += this.OnDressHudItemClicked;
			hudItem.onDressItemPressed += this.OnDressHudItemPressed;
			
			UIButtonSound itemSound = hudItem.GetComponent<UIButtonSound>();
			if (itemSound != null)
			{
				itemSound.enabled = musicIsOn;
			}
			
			// HUD button sprites are drawn from the store atlas.
			hudItem.target.atlas = mStoreItemUiAtlas;
		}

		//HUD right panel.
        GameObject uiPanelHudRight = GameObject.FindWithTag("UIPanel_HudRight");
        mUiDressHudRightPanel = uiPanelHudRight.GetComponent<UIDressPanel>();
        mUiDressHudRightPanel.onDressPanelAppeared += this.OnDressHudPanelAppeared;
        mUiDressHudRightPanel.onDressPanelDisappeared += this.OnDressHudPanelDisappeared;
		
		//Right hud items.
		UIDressHudButtonItem[] hudRightItems = mUiDressHudRightPanel.GetComponentsInChildren<UIDressHudButtonItem>();
		foreach (UIDressHudButtonItem hudItem in hudRightItems)
		{
			hudItem.onDressItemClicked += this.OnDressHudItemClicked;
			hudItem.onDressItemPressed += this.OnDressHudItemPressed;
			
			UIButtonSound itemSound = hudItem.GetComponent<UIButtonSound>();
			if (itemSound != null)
			{
				itemSound.enabled = musicIsOn;
			}
			
			hudItem.target.atlas = mStoreItemUiAtlas;
		}

		//Store product panel.
        GameObject uiPanelStore = GameObject.FindWithTag("UIPanel_Store");
        mUiDressStoreProductPanel = uiPanelStore.GetComponent<UIDressPanel>();
        mUiDressStoreProductPanel.onDressPanelAppeared += this.OnDressStoreProductPanelAppeared;
        mUiDressStoreProductPanel.onDressPanelDisappeared += this.OnDressStoreProductPanelDisappeared;

		//Product items.
		InitStoreProductItems(mUiDressStoreProductPanel, mAssetManager.StoreProductDatas, mStoreItemUiAtlas);

		//Mask.
		mUiMask = uiPanelStore.transform.parent.GetComponentInChildren<UIScreenMask>();
		// The mask starts clear, and ShowUIs eases it toward a light grey at 0.8 alpha.
		mUiMask.CleanMask();
	}
	
	/// <summary>
	/// Determines whether this instance is UIs showed.
	/// </summary>
	/// <returns><c>true</c> if this instance is UIs showed; otherwise, <c>false</c>.</returns>
	protected override bool IsUIsShowed()
	{
		// Returns true only when all three panels are fully shown; the handlers rely on this to
		// ignore input while panels appear or disappear.
		if (!mUiDressHudLeftPanel.IsShowed) return false;
		
		if (!mUiDressHudRightPanel.IsShowed) return false;
		
		if (!mUiDressStoreProductPanel.IsShowed) return false;

		return true;
	}
	
	/// <summary>
	/// Determines whether this instance is UIs hided.
	/// </summary>
	/// <returns><c>true</c> if this instance is UIs hided; otherwise, <c>false</c>.</returns>
	protected override bool IsUIsHided()
	{
		if (!mUiDressHudLeftPanel.IsHided) return false;
		
		if (!mUiDressHudRightPanel.IsHided) return false;
		
		if (!mUiDressStoreProductPanel.IsHided) return false;
		
		return true;
	}
	
	/// <summary>
	/// Shows the UIs.
	/// </summary>
	/// <param name='pShow'>
	/// If set to <c>true</c> p show.
	/// </param>
	protected override void ShowUIs(bool pShow)
	{
		if (pShow)
		{
			mUiDressHudLeftPanel.Appear();
			
			mUiDressHudRightPanel.Appear();

			mUiDressStoreProductPanel.Appear();
			
			// The mask eases to grey when the panels appear and back to clear when they disappear,
			// with EaseMask given 0.3 in both directions.
			StartCoroutine(mUiMask.EaseMask(new Color(0.8f, 0.8f, 0.8f, 0.8f), 0.3f, true));
		}
		else
		{
			mUiDressHudLeftPanel.Disappear();
			
			mUiDressHudRightPanel.Disappear();
			
			mUiDressStoreProductPanel.Disappear();
			
			StartCoroutine(mUiMask.EaseMask(Color.clear, 0.3f, false));
		}
	}

#endregion
}

#endregion
