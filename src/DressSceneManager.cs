using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Game/Global/Scene Manager - Dress")]
public class DressSceneManager : GameSceneManager
{
	private PlayStatus mPlayStatus;
	
	public GameObject sceneBackgroundObjectPrefab;

	public UIAtlas uiCategoryItemUiAtlasPrefab;
	public GameObject uiCategoryItemObjectPrefab;
	private UIDressPanel mUiDressCategoryPanel;
	private UIDressCategoryItem mCurrSelectedCategoryItem;
	
	public GameObject uiIconItemObjectPrefab;
	public GameObject uiSkinItemObjectPrefab;
	public float uiIconPanelShowIdleMaxTime;
	private UIDressPanel mUiDressIconPanel;
	private float mUiDressIconPanelIdleStartTime;
	private Dictionary<DressStylePackBundleRefData, Dictionary<string, UIAtlas>> mDressIconUsingUiAtlases;
	private bool mUiDressIconPanelShouldUpdated;
	
	private UIDressPanel mUiDressHudPanel;
	private UIDressPanel mUiDressHudGestureSubPanel;
	private UIDressPanel mUiDressHudLikeSubPanel;
	
	private bool mSceneContentRootIsScaling;
	private bool mCharacterIsRotating;
	private bool mSceneContentRootIsMoving;
	private Vector3 mHitPointPos;
	private Vector3 mHitPointOffset;
	private float mBackgroundUpperEdgeScreenPosY;
	private float mBackgroundLowerEdgeScreenPosY;

	private Vector3 mSceneContentRecordPos;
	private Vector3 mSceneContentRecordScale;
	private float mSceneCharacterRecordAngle;
	private bool mSceneContentIsFocusing;
	private bool mSceneContentFocusForceStop;

	#region UI panel events handling
	
	/*
	 * "UIPanel_DressCategory" events handling
	 **/
	private void OnDressCategoryPanelAppeared (UIDressPanel pPanel)
	{

	}
	
	private void OnDressCategoryPanelDisappeared (UIDressPanel pPanel)
	{
		
	}
	
	private void OnDressCategoryItemClicked (UIDressItem pItem)
	{
		if (mPlayStatus != PlayStatus.DressPlay)
		{
			return;
		}

		if (!mUiDressCategoryPanel.IsShowed)
		{
			return;
		}

		if (pItem == mCurrSelectedCategoryItem)
		{
			if (mUiDressIconPanel.IsHided)
			{
				mCurrSelectedCategoryItem.Selected = true;

				mUiDressIconPanelShouldUpdated = false;
				
				mPlayStatus = PlayStatus.DressIconPrepare;
			}
			else
			{
				CloseDressIconPanel(true);
			}
		}
		else
		{
			if (mCurrSelectedCategoryItem != null)
			{
				mCurrSelectedCategoryItem.Selected = false;
			}

			mCurrSelectedCategoryItem = pItem as UIDressCategoryItem;
			mCurrSelectedCategoryItem.Selected = true;

			mUiDressIconPanelShouldUpdated = true;

			mPlayStatus = PlayStatus.DressIconPrepare;

			CloseDressIconPanel(false);
		}
	}
	
	/*
	 * "UIPanel_DressIcon" events handling
	 **/
	private void OnDressIconPanelAppeared (UIDressPanel pPanel)
	{
		ResetDressIconPanelIdleTime(mPlayStatus == PlayStatus.DressPlay);
	}
	
	private void OnDressIconPanelDisappeared (UIDressPanel pPanel)
	{
		
	}
	
	private void OnDressIconItemClicked (UIDressItem pItem)
	{
		if (mPlayStatus != PlayStatus.DressPlay)
		{
			return;
		}

		if (!mUiDressIconPanel.IsShowed)
		{
			return;
		}

		if (pItem is UIDressIconItem)
		{
			UIDressIconItem rUiIconItem = pItem as UIDressIconItem;
			
			if (rUiIconItem.Locked)
			{
				mPlayStatus = PlayStatus.DressUpdateProductInfo;
				StartCoroutine(UpdateProductInfosAndEnterStore());
			}
			else
			{
				if (mMainController.DressItemIsDressed(rUiIconItem.name))
				{
					mMainController.PrepareRemoveDressItem(rUiIconItem.name, rUiIconItem.ItemData);
				}
				else
				{
					mAssetManager.DressStylePackCancelNewUnlockFlag(rUiIconItem.ItemData.linkedStylePackBundleData.StylePackInfo, rUiIconItem.ItemData.styleItemInfo.id);
					rUiIconItem.IsNew = false;

					mMainController.PrepareAddDressItem(rUiIconItem.name, rUiIconItem.ItemData);

					DressGlobalCategoryInfo rCategoryInfo = mAssetManager.GetDressCategoryInfo(rUiIconItem.ItemData.styleItemInfo.category);
					StartCoroutine(FocusSceneContent(rCategoryInfo.focusPos, Vector3.one * rCategoryInfo.focusScale, rCategoryInfo.focusAngle, -1));
				}
			
				mPlayStatus = PlayStatus.DressPrepare;

				ResetDressIconPanelIdleTime(false);
			}
		}
		else if (pItem is UIDressSkinItem)
		{
			UIDressSkinItem rUiSkinItem = pItem as UIDressSkinItem;
			string rSkinName = rUiSkinItem.ItemData.skinItemInfo.name;
			
			if (mMainController.DressItemIsSkinned(rSkinName))
			{
				return;
			}

			mMainController.PrepareSwitchSkin(rSkinName);

			mPlayStatus = PlayStatus.DressSkinSwitch;

			ResetDressIconPanelIdleTime(false);
		}
	}
	
	private void OnDressIconItemPressed (UIDressItem pItem, bool pIsDown)
	{
		if (mPlayStatus != PlayStatus.DressPlay)
		{
			return;
		}

		if (!mUiDressIconPanel.IsShowed)
		{
			return;
		}

		if (pItem is UIDressIconItem)
		{
			UIDressIconItem rUiIconItem = pItem as UIDressIconItem;
			rUiIconItem.Pressed = pIsDown;
		}
		else if (pItem is UIDressSkinItem)
		{
			UIDressSkinItem rUiSkinItem = pItem as UIDressSkinItem;
			rUiSkinItem.Pressed = pIsDown;
		}
		
		ResetDressIconPanelIdleTime(!pIsDown);
	}

	/*
	 * "UIPanel_HudLeft" events handling
	 **/
	private void OnDressHudPanelAppeared (UIDressPanel pPanel)
	{
		
	}
	
	private void OnDressHudPanelDisappeared (UIDressPanel pPanel)
	{
		if (pPanel == mUiDressHudLikeSubPanel)
		{
			pPanel.gameObject.SetActive(false);
		}
	}
	
	private void OnDressHudItemClicked (UIDressItem pItem)
	{
		if (mPlayStatus != PlayStatus.DressPlay)
		{
			return;
		}

		if (!mUiDressHudPanel.IsShowed)
		{
			return;
		}

		UIDressHudButtonItem rUiHudItem = pItem as UIDressHudButtonItem;
		
		switch (rUiHudItem.buttonId)
		{
		case GameHudButtonId.Info_Main:
			mMainController.WillSwitchNextScene(GameSceneId.Main);
			
			PlayEnd();
			break;
			
		case GameHudButtonId.Scene_PhotoImage:
			mMainController.WillSwitchNextScene(GameSceneId.ImagePhoto);
			
			PlayEnd();
			break;
			
		case GameHudButtonId.Scene_PhotoCamera:
			mMainController.WillSwitchNextScene(GameSceneId.CameraPhoto);
			
			PlayEnd();
			break;
			
		case GameHudButtonId.Info_Store:
			mPlayStatus = PlayStatus.DressUpdateProductInfo;
			StartCoroutine(UpdateProductInfosAndEnterStore());
			break;
			
		case GameHudButtonId.Info_Contest:
			StartCoroutine(VerifyParentalGateAndShowInfoContent(rUiHudItem.buttonId));
			break;
			
		case GameHudButtonId.Info_Option:
			if(mUiDressHudLikeSubPanel != null)
			{
				if(mUiDressHudLikeSubPanel.IsHided)
				{
					if(!mUiDressHudLikeSubPanel.gameObject.activeInHierarchy)
					{
						mUiDressHudLikeSubPanel.gameObject.SetActive(true);
						
						// workaround on NGUI, label overlapping when first showing
						UIGrid rUiGrid = mUiDressHudLikeSubPanel.GetComponentInChildren<UIGrid>();
						if(rUiGrid != null)
						{
							rUiGrid.repositionNow = true;
						}
					}
					
					mUiDressHudLikeSubPanel.Appear();
				}
				else if(mUiDressHudLikeSubPanel.IsShowed)
				{
					mUiDressHudLikeSubPanel.Disappear();
				}
			}
			break;
			
		case GameHudButtonId.Info_Music:
			if(mUiDressHudLikeSubPanel != null)
			{
				if (mUiDressHudLikeSubPanel.IsShowed)
				{
					mMainController.MusicIsOn = !mMainController.MusicIsOn;
				}
				
				rUiHudItem.Selected = !mMainController.MusicIsOn;
			}
			break;
			
		case GameHudButtonId.Info_Facebook:
		case GameHudButtonId.Info_Twitter:
		case GameHudButtonId.Info_MoreGames:
		case GameHudButtonId.Info_SinaWeibo:
			if(mUiDressHudLikeSubPanel != null)
			{
				if (mUiDressHudLikeSubPanel.IsShowed)
				{
					StartCoroutine(VerifyParentalGateAndShowInfoContent(rUiHudItem.buttonId));
				}
			}
			break;
		}
	}

	private void OnDressHudItemPressed (UIDressItem pItem, bool pIsDown)
	{
		if (mPlayStatus != PlayStatus.DressPlay)
		{
			return;
		}

		if (!mUiDressHudPanel.IsShowed)
		{
			return;
		}

		if (mUiDressHudLikeSubPanel != null)
		{
			UIDressHudButtonItem rUiHudItem = pItem as UIDressHudButtonItem;
			
			switch (rUiHudItem.buttonId)
			{
			case GameHudButtonId.Info_Music:
				return;
				
			case GameHudButtonId.Info_Facebook:
			case GameHudButtonId.Info_Twitter:
			case GameHudButtonId.Info_SinaWeibo:
				if (!mUiDressHudLikeSubPanel.IsShowed)
				{
					return;
				}
				break;

			default:
				break;
			}
		}
		
		pItem.Selected = pIsDown;
	}
	
	#endregion
	
	#region Scene event handling

	private void OnSceneTap (Vector2 pFingerPos)
	{
		if (mPlayStatus != PlayStatus.DressPlay)
		{
			return;
		}

		if (UICamera.currentCamera != mMainCamera)
		{
			return;
		}

		CloseDressIconPanel(true);
		
		CloseHudLikeSubPanel();
	}

	private void OnSceneDragBegin (Vector2 pFingerPos, Vector2 pStartPos)
	{
		if (mPlayStatus != PlayStatus.DressPlay)
		{
			return;
		}

		if (UICamera.currentCamera != mMainCamera)
		{
			return;
		}

		mCharacterIsRotating = true;
	}

	private void OnSceneDragMove (Vector2 pFingerPos, Vector2 pDelta)
	{
		if (mCharacterIsRotating)
		{
			mCharacterTrans.Rotate(0f, -pDelta.x, 0f);
			mSceneCharacterRecordAngle = mCharacterTrans.eulerAngles.y;
		}
	}

	private void OnSceneDragEnd (Vector2 pFingerPos)
	{
		if (mCharacterIsRotating)
		{
			mCharacterIsRotating = false;

			mAssetManager.GestureDragUsed();
		}
	}

	private void OnSceneTwoFingerDragBegin (Vector2 pFingerPos, Vector2 pStartPos)
	{
		if (mPlayStatus != PlayStatus.DressPlay)
		{
			return;
		}

		if (UICamera.currentCamera != mMainCamera)
		{
			return;
		}

		if (mSceneContentRootIsScaling)
		{
			return;
		}

		mSceneContentRootIsMoving = true;
		
		mHitPointPos = mMainController.GetWorldPos(pFingerPos, mSceneContentRootTrans.position.z);
		mHitPointPos.x = mSceneContentRootTrans.position.x;
		mHitPointOffset = mHitPointPos - mSceneContentRootTrans.position;
	}

	private void OnSceneTwoFingerDragMove (Vector2 pFingerPos, Vector2 pDelta)
	{
		if (mSceneContentRootIsMoving)
		{
			Vector3 rWorldPos = mMainController.GetWorldPos(pFingerPos, mHitPointPos.z) - mHitPointOffset;
			rWorldPos.x = mSceneContentRootTrans.position.x;
			mSceneContentRootTrans.position = rWorldPos;

			FitToBackgroundEdges();
			
			mSceneContentRecordPos = mSceneContentRootTrans.position;
			mSceneContentRecordScale = mSceneContentRootTrans.localScale;
		}
	}
	
	private void OnSceneTwoFingerDragEnd (Vector2 pFingerPos)
	{
		if (mSceneContentRootIsMoving)
		{
			mSceneContentRootIsMoving = false;
		}
	}
	
	private void OnScenePinchBegin (Vector2 pFingerPos1, Vector2 pFingerPos2)
	{
		if (mPlayStatus != PlayStatus.DressPlay)
		{
			return;
		}

		if (UICamera.currentCamera != mMainCamera)
		{
			return;
		}

		if (mSceneContentRootIsMoving)
		{
			OnSceneTwoFingerDragEnd(pFingerPos1);
		}
		
		mSceneContentRootIsScaling = true;
		
		Vector3 rFingerPos = (pFingerPos1 + pFingerPos2) / 2;
		mHitPointPos = mMainController.GetWorldPos(rFingerPos, mSceneContentRootTrans.position.z);
		mHitPointPos.x = mSceneContentRootTrans.position.x;
		mHitPointOffset = mHitPointPos - mSceneContentRootTrans.position;
	}
	
	private void OnScenePinchMove (Vector2 pFingerPos1, Vector2 pFingerPos2, float pDelta)
	{
		if (mPlayStatus != PlayStatus.DressPlay)
		{
			return;
		}

		if (mSceneContentRootIsScaling)
		{
			float rScale = Mathf.Clamp(mSceneContentRootTrans.localScale.x * (1f + pDelta * 0.008f), 1f, 3.5f);
			mHitPointOffset *= (rScale / mSceneContentRootTrans.localScale.x);
			mSceneContentRootTrans.localScale = Vector3.one * rScale;
			
			if (mSceneContentRootTrans.localScale == Vector3.one)
			{
				Vector3 rPosition = mSceneContentRootOriginPos;
				rPosition.x = mSceneContentRootTrans.position.x;
				mSceneContentRootTrans.position = rPosition;
			}
			else
			{
				mSceneContentRootTrans.position = mHitPointPos - mHitPointOffset;
				FitToBackgroundEdges();
			}
			
			mSceneContentRecordPos = mSceneContentRootTrans.position;
			mSceneContentRecordScale = mSceneContentRootTrans.localScale;
		}
	}
	
	private void OnScenePinchEnd (Vector2 pFingerPos1, Vector2 pFingerPos2)
	{
		if (mSceneContentRootIsScaling)
		{
			mSceneContentRootIsScaling = false;

			mAssetManager.GesturePinchUsed();
		}
	}
	
	#endregion

	protected override void ProcessBackEvent ()
	{
		if (mSceneStatus != SceneStatus.ScenePlay)
		{
			return;
		}
		
		mMainController.WillSwitchNextScene(GameSceneId.Main);
		
		PlayEnd();
	}
	
	#region Scene playing

	protected override void PlayStart ()
	{
		base.PlayStart ();

		mSceneContentRecordPos = mSceneContentRootTrans.position;
		mSceneContentRecordScale = mSceneContentRootTrans.localScale;
		mSceneCharacterRecordAngle = mCharacterTrans.eulerAngles.y;

		mPlayStatus = PlayStatus.DressPrepare;
	}

	protected override void PlayUpdate ()
	{
		switch (mPlayStatus)
		{
		case PlayStatus.DressPrepare:
			if (!mMainController.AllWillAddedDressItemsIsReady)
			{
				break;
			}
			
			mMainController.UpdateDressItems();
			
			mPlayStatus = PlayStatus.DressPlay;

			ResetDressIconPanelIdleTime(true);

			if (mUiDressHudGestureSubPanel.IsHided)
			{
				mUiDressHudGestureSubPanel.gameObject.SetActive(true);
				mUiDressHudGestureSubPanel.Appear();
			}
			
			break;
			
		case PlayStatus.DressIconPrepare:
			if (mCurrSelectedCategoryItem != null)
			{
				if (!UiDressIconUiAtlasesIsReady(mCurrSelectedCategoryItem.ItemData))
				{
					break;
				}

				if (!mUiDressIconPanel.IsHided)
				{
					break;
				}

				if (mUiDressIconPanelShouldUpdated)
				{
					InitUiDressIconItems(mUiDressIconPanel.GetComponentInChildren<UIGrid>(), mCurrSelectedCategoryItem.ItemData);
					mUiDressIconPanelShouldUpdated = false;
				}

				mUiDressIconPanel.Appear();
			}
			
			mPlayStatus = PlayStatus.DressPlay;

			
			break;
			
		case PlayStatus.DressPlay:
			if (mUiDressIconPanel.IsShowed && uiIconPanelShowIdleMaxTime > 0f && Time.time >= mUiDressIconPanelIdleStartTime + uiIconPanelShowIdleMaxTime)
			{
				CloseDressIconPanel(true);
			}
			
			break;
			
		case PlayStatus.DressSkinSwitch:
			if (!mMainController.AllWillSwitchSkinItemsIsReady)
			{
				break;
			}
			
			mMainController.UpdateDressSkin();
			
			mPlayStatus = PlayStatus.DressPlay;
			
			ResetDressIconPanelIdleTime(true);
			
			break;
		}
	}

	protected override void PlayEnd ()
	{
		mPlayStatus = PlayStatus.None;
		
		if (!mUiDressHudGestureSubPanel.IsHided)
		{
			mUiDressHudGestureSubPanel.Disappear();
		}

		base.PlayEnd ();
	}

	protected override IEnumerator ResumeScene (float pDuration)
	{
		while(!mUiDressIconPanel.IsHided)
		{
			yield return new WaitForEndOfFrame();
		}
		
		float rTime = 0;
		while (mSceneContentRootTrans.position != mSceneContentRootOriginPos || mSceneContentRootTrans.localScale != mSceneContentRootOriginScale)
		{
			yield return new WaitForEndOfFrame();
			
			rTime += Time.deltaTime;
			mSceneContentRootTrans.position = Vector3.Lerp(mSceneContentRootTrans.position, mSceneContentRootOriginPos, rTime / pDuration);
			mSceneContentRootTrans.localScale = Vector3.Lerp(mSceneContentRootTrans.localScale, mSceneContentRootOriginScale, rTime / pDuration);
		}
		
		yield return StartCoroutine(base.ResumeScene(0));
	}

	protected override void InitBackground ()
	{
		GameObject rBackgroundObject = Instantiate(sceneBackgroundObjectPrefab) as GameObject;
		rBackgroundObject.name = "Background - Dress";
		rBackgroundObject.transform.parent = mBackgroundRootTrans;
		
		mBackground = rBackgroundObject.GetComponent<UITexture>();
		mBackground.transform.localPosition = Vector3.zero;
		mBackground.transform.localEulerAngles = Vector3.zero;
		mMainController.NormalizeTextureScale(mBackground, 1.2f, 0f);
		mMainController.NormalizeTextureUVRect(mBackground);
		mBackground.transform.localPosition = new Vector3(mBackground.transform.localScale.x / 12, 0f, 0f);

		base.InitBackground();
		
		Vector3 rBackgroundUpperEdgePos = mBackgroundTrans.localPosition;
		rBackgroundUpperEdgePos.y += mBackgroundTrans.localScale.y / 2;
		rBackgroundUpperEdgePos = mBackgroundRootTrans.TransformPoint(rBackgroundUpperEdgePos);
		mBackgroundUpperEdgeScreenPosY = mMainCamera.WorldToScreenPoint(rBackgroundUpperEdgePos).y;
		
		Vector3 rBackgroundLowerEdgePos = mBackgroundTrans.localPosition;
		rBackgroundLowerEdgePos.y -= mBackgroundTrans.localScale.y / 2;
		rBackgroundLowerEdgePos = mBackgroundRootTrans.TransformPoint(rBackgroundLowerEdgePos);
		mBackgroundLowerEdgeScreenPosY = mMainCamera.WorldToScreenPoint(rBackgroundLowerEdgePos).y;
	}

	protected override void CleanBackground ()
	{
		if (mBackground.gameObject)
		{
			Destroy(mBackground.gameObject);
		}
	}

	protected override void InitUIs ()
	{
		base.InitUIs();
		
		mUiRootObject.name = "UI Root (2D) - Dress";
		
		GameObject rCategoryRootObject = GameObject.FindWithTag("UIPanel_DressCategory");
		mUiDressCategoryPanel = rCategoryRootObject.GetComponent<UIDressPanel>();
		mUiDressCategoryPanel.onDressPanelAppeared += OnDressCategoryPanelAppeared;
		mUiDressCategoryPanel.onDressPanelDisappeared += OnDressCategoryPanelDisappeared;
		InitUiDressCategoryItems(mUiDressCategoryPanel.GetComponentInChildren<UIGrid>(), mAssetManager.DressCategoryDatas);

		GameObject rIconRootObject = GameObject.FindWithTag("UIPanel_DressIcon");
		mUiDressIconPanel = rIconRootObject.GetComponent<UIDressPanel>();
		mUiDressIconPanel.onDressPanelAppeared += OnDressIconPanelAppeared;
		mUiDressIconPanel.onDressPanelDisappeared += OnDressIconPanelDisappeared;
		GameSceneContentAutoEvade rUiAutoEvade = mUiDressIconPanel.GetComponent<GameSceneContentAutoEvade>();
		if (rUiAutoEvade)
		{
			rUiAutoEvade.evadedHorizontally = true;
			rUiAutoEvade.evadedVertically = false;
			rUiAutoEvade.EvadedRootTrans = mMainController.MainSceneContentRoot.transform;
		}
		
		UIDressItem[] rUiDressIconItemArr = mUiDressIconPanel.GetComponentsInChildren<UIDressItem>();
		foreach (UIDressItem rUiItem in rUiDressIconItemArr)
		{
			rUiItem.onDressItemPressed += OnDressIconItemPressed;
		}
		
		GameObject rHudRootObject = GameObject.FindWithTag("UIPanel_HudLeft");
		mUiDressHudPanel = rHudRootObject.GetComponent<UIDressPanel>();
		mUiDressHudPanel.onDressPanelAppeared += OnDressHudPanelAppeared;
		mUiDressHudPanel.onDressPanelDisappeared += OnDressHudPanelDisappeared;

		GameLanguage rLanguage = GamePluginManager.ShareManager.Language;
		bool rMusicIsOn = mMainController.MusicIsOn;
		UIDressHudButtonItem[] rUiHudButtonArr = mUiDressHudPanel.GetComponentsInChildren<UIDressHudButtonItem>();
		foreach (UIDressHudButtonItem rUiHudButton in rUiHudButtonArr)
		{
			if(GamePluginManager.ShareManager.RestrictForCOPPA)
			{
				if(rUiHudButton.buttonId == GameHudButtonId.Info_Contest || rUiHudButton.buttonId == GameHudButtonId.Info_Facebook ||
				   rUiHudButton.buttonId == GameHudButtonId.Info_Twitter || rUiHudButton.buttonId == GameHudButtonId.Info_SinaWeibo)
				{
					rUiHudButton.gameObject.SetActive(false);
					
					continue;
				}
			}
			
			if((rUiHudButton.buttonId == GameHudButtonId.Info_Facebook || rUiHudButton.buttonId == GameHudButtonId.Info_Twitter) &&
			   rLanguage == GameLanguage.ChineseSimplified ||
			   rUiHudButton.buttonId == GameHudButtonId.Info_SinaWeibo && rLanguage != GameLanguage.ChineseSimplified)
			{
				rUiHudButton.gameObject.SetActive(false);
			}
			else
			{
				if (rUiHudButton.buttonId == GameHudButtonId.Info_Music)
				{
					rUiHudButton.Selected = !rMusicIsOn;
				}
				
				rUiHudButton.onDressItemClicked += OnDressHudItemClicked;
				rUiHudButton.onDressItemPressed += OnDressHudItemPressed;
				
				UIButtonSound rButtonSound = rUiHudButton.GetComponent<UIButtonSound>();
				if(rButtonSound != null)
				{
					rButtonSound.enabled = rMusicIsOn;
				}
			}
		}
		
		UIGrid rHudBottomGrid = GameObject.FindWithTag("UIPanel_HudLeft_Bottom").GetComponent<UIGrid>();
		if(rHudBottomGrid != null && GamePluginManager.ShareManager.RestrictForCOPPA)
		{
			Vector3 rGridLocalPos = rHudBottomGrid.transform.localPosition;
			rGridLocalPos.y -= rHudBottomGrid.cellHeight;
			rHudBottomGrid.transform.localPosition = rGridLocalPos;

			rHudBottomGrid.repositionNow = true;
		}
		
		GameObject rHudGestureRootObject = GameObject.FindWithTag("UIPanel_HudLeft_Sub_Gesture");
		mUiDressHudGestureSubPanel = rHudGestureRootObject.GetComponent<UIDressPanel>();
		mUiDressHudGestureSubPanel.gameObject.SetActive(false);
		mAssetManager.AddUiGestureIcons(mSceneId, mUiDressHudGestureSubPanel.transform);

		GameObject rHudLikeSubRootObject = GameObject.FindWithTag("UIPanel_HudLeft_Sub_Option");
		mUiDressHudLikeSubPanel = rHudLikeSubRootObject.GetComponent<UIDressPanel>();
		mUiDressHudLikeSubPanel.onDressPanelAppeared += OnDressHudPanelAppeared;
		mUiDressHudLikeSubPanel.onDressPanelDisappeared += OnDressHudPanelDisappeared;
		mUiDressHudLikeSubPanel.gameObject.SetActive(false);
	}

	protected override void CleanUIs ()
	{
		base.CleanUIs();
		
		mMainController.CleanAllDressIconUiAtlases();
	}

	protected override bool IsUIsShowed ()
	{
		if (!mUiDressCategoryPanel.IsShowed)
		{
			return false;
		}
		
		if (!mUiDressHudPanel.IsShowed)
		{
			return false;
		}
		
		return true;
	}
	
	protected override bool IsUIsHided ()
	{
		if (!mUiDressIconPanel.IsHided)
		{
			return false;
		}
		
		if (!mUiDressCategoryPanel.IsHided)
		{
			return false;
		}
		
		if (!mUiDressHudPanel.IsHided)
		{
			return false;
		}

		return true;
	}

	protected override void ShowUIs (bool pShow)
	{
		if (pShow)
		{
			mUiDressCategoryPanel.Appear();
			mUiDressHudPanel.Appear();
		}
		else
		{
			CloseDressIconPanel(true);

			mUiDressCategoryPanel.Disappear();
			mUiDressHudPanel.Disappear();
		}
	}
	
	protected override void RegisterTouchEvents ()
	{
		FingerGestures.OnTap += OnSceneTap;
		FingerGestures.OnDragBegin += OnSceneDragBegin;
		FingerGestures.OnDragMove += OnSceneDragMove;
		FingerGestures.OnDragEnd += OnSceneDragEnd;
		FingerGestures.OnTwoFingerDragBegin += OnSceneTwoFingerDragBegin;
		FingerGestures.OnTwoFingerDragMove += OnSceneTwoFingerDragMove;
		FingerGestures.OnTwoFingerDragEnd += OnSceneTwoFingerDragEnd;
		FingerGestures.OnPinchBegin += OnScenePinchBegin;
		FingerGestures.OnPinchMove += OnScenePinchMove;
		FingerGestures.OnPinchEnd += OnScenePinchEnd;
	}

	protected override void UnregisterTouchEvents ()
	{
		FingerGestures.OnTap -= OnSceneTap;
		FingerGestures.OnDragBegin -= OnSceneDragBegin;
		FingerGestures.OnDragMove -= OnSceneDragMove;
		FingerGestures.OnDragEnd -= OnSceneDragEnd;
		FingerGestures.OnTwoFingerDragBegin -= OnSceneTwoFingerDragBegin;
		FingerGestures.OnTwoFingerDragMove -= OnSceneTwoFingerDragMove;
		FingerGestures.OnTwoFingerDragEnd -= OnSceneTwoFingerDragEnd;
		FingerGestures.OnPinchBegin -= OnScenePinchBegin;
		FingerGestures.OnPinchMove -= OnScenePinchMove;
		FingerGestures.OnPinchEnd -= OnScenePinchEnd;
	}
	
	#endregion
	
	private void InitUiDressCategoryItems (UIGrid pGrid, List<DressCategoryData> pCategoryDatas)
	{
		UIDressCategoryItem[] rUiDressCategoryItemArr = pGrid.GetComponentsInChildren<UIDressCategoryItem>();
		
		foreach (UIDressCategoryItem rUiDressCategoryItem in rUiDressCategoryItemArr)
		{
			rUiDressCategoryItem.gameObject.SetActive(false);
			Destroy(rUiDressCategoryItem.gameObject);
		}

		bool rMusicIsOn = mMainController.MusicIsOn;
		
		for (int i = 0; i < pCategoryDatas.Count; i++)
		{
			GameObject rUiDressCategoryItemObject = NGUITools.AddChild(pGrid.gameObject, uiCategoryItemObjectPrefab);
			if (rUiDressCategoryItemObject == null)
			{
				continue;
			}
			
			rUiDressCategoryItemObject.name = string.Format("category {0:D3}", i);
			
			UIDressCategoryItem rUiDressCategoryItem = rUiDressCategoryItemObject.GetComponent<UIDressCategoryItem>();
			rUiDressCategoryItem.onDressItemClicked += OnDressCategoryItemClicked;
			rUiDressCategoryItem.ItemUiAtlas = uiCategoryItemUiAtlasPrefab;
			rUiDressCategoryItem.ItemData = pCategoryDatas[i];
			rUiDressCategoryItem.Depth = 200 + i;
			
			UIButtonSound rButtonSound = rUiDressCategoryItem.GetComponent<UIButtonSound>();
			if(rButtonSound != null)
			{
				rButtonSound.enabled = rMusicIsOn;
			}
		}

		pGrid.repositionNow = true;
	}
	
	private bool UiDressIconUiAtlasesIsReady (DressCategoryData pCategoryData)
	{
		bool rResult = true;
		
		if (pCategoryData is DressCategoryDressData)
		{
			DressCategoryDressData rDressData = pCategoryData as DressCategoryDressData;

			foreach (Dictionary<string, DressCategoryDressItemData> rCategoryItems in rDressData.categoryItems.Values)
			{
				foreach (DressCategoryDressItemData rCategoryItemData in rCategoryItems.Values)
				{
					if (string.IsNullOrEmpty(rCategoryItemData.styleItemInfo.icon) ||
						string.IsNullOrEmpty(rCategoryItemData.styleItemInfo.iconInUiAtlas))
					{
						continue;
					}
					
					rResult &= rCategoryItemData.linkedStylePackBundleData.IsUiAtlasLoaded(rCategoryItemData.styleItemInfo.iconInUiAtlas);
				}
			}
		}
		else if (pCategoryData is DressCategorySkinData)
		{
			DressCategorySkinData rSkinData = pCategoryData as DressCategorySkinData;

			foreach (DressCategorySkinItemData rSkinItemData in rSkinData.skinItems.Values)
			{
				if (string.IsNullOrEmpty(rSkinItemData.skinItemInfo.icon) ||
				    string.IsNullOrEmpty(rSkinItemData.skinItemInfo.iconInUiAtlas))
				{
					continue;
				}
				
				rResult &= rSkinItemData.linkedSkinPackBundleData.IsUiAtlasLoaded(rSkinItemData.skinItemInfo.iconInUiAtlas);
			}
		}

		return rResult;
	}
	
	private void InitUiDressIconItems (UIGrid pGrid, DressCategoryData pCategoryData)
	{
		UIDressItem[] rUiDressItemArr = pGrid.GetComponentsInChildren<UIDressItem>();
		foreach (UIDressItem rUiDressItem in rUiDressItemArr)
		{
			if (rUiDressItem is UIDressIconItem)
			{
				UIDressIconItem rUiIconItem = rUiDressItem as UIDressIconItem;

				if (rUiIconItem.ItemData != null)
				{
					rUiIconItem.ItemData.linkedUiIconItem = null;
				}
			}
			else if (rUiDressItem is UIDressSkinItem)
			{
				UIDressSkinItem rUiSkinItem = rUiDressItem as UIDressSkinItem;
				
				if (rUiSkinItem.ItemData != null)
				{
					rUiSkinItem.ItemData.linkedUiIconItem = null;
				}
			}
			
			rUiDressItem.gameObject.SetActive(false);
			Destroy(rUiDressItem.gameObject);
		}
		
		UIPanel rUiIconPanel = NGUITools.FindInParents<UIPanel>(pGrid.gameObject);
		Vector3 rUiIconPanelLocalPos = rUiIconPanel.transform.localPosition;
		rUiIconPanelLocalPos.y = 0f;
		rUiIconPanel.transform.localPosition = rUiIconPanelLocalPos;
		Vector4 rUiIconPanelClipRange = rUiIconPanel.clipRange;
		rUiIconPanelClipRange.y = 0f;
		rUiIconPanel.clipRange = rUiIconPanelClipRange;
		UIDraggablePanel rUiIconDraggablePanel = rUiIconPanel.GetComponent<UIDraggablePanel>();
		if(rUiIconDraggablePanel != null)
		{
			rUiIconDraggablePanel.DisableSpring();
		}

		bool rMusicIsOn = mMainController.MusicIsOn;

		if (pCategoryData is DressCategoryDressData)
		{
			DressCategoryDressData rDressData = pCategoryData as DressCategoryDressData;
			
			Dictionary<DressStylePackBundleRefData, Dictionary<string, UIAtlas>> rDressIconNewUsingUiAtlases = new Dictionary<DressStylePackBundleRefData, Dictionary<string, UIAtlas>>();
			int rDepth = 101;

			foreach (Dictionary<string, DressCategoryDressItemData> rCategoryItems in rDressData.categoryItems.Values)
			{
				foreach (KeyValuePair<string, DressCategoryDressItemData> rCategoryItem in rCategoryItems)
				{
					DressCategoryDressItemData rCategoryItemData = rCategoryItem.Value;
					DressStyleItemInfo rStyleItemInfo = rCategoryItemData.styleItemInfo;
					
					if (string.IsNullOrEmpty(rStyleItemInfo.icon))
					{
						continue;
					}

					if (string.IsNullOrEmpty(rStyleItemInfo.iconInUiAtlas))
					{
						continue;
					}

					GameObject rUiIconItemObject = NGUITools.AddChild(pGrid.gameObject, uiIconItemObjectPrefab);
					if (rUiIconItemObject == null)
					{
						continue;
					}
					
					rUiIconItemObject.name = rCategoryItem.Key;
					
					UIAtlas rUiIconUiAtlas = null;
					
					if (rDressIconNewUsingUiAtlases.ContainsKey(rCategoryItemData.linkedStylePackBundleData))
					{
						Dictionary<string, UIAtlas> rUsingUiAtlases = rDressIconNewUsingUiAtlases[rCategoryItemData.linkedStylePackBundleData];
						
						if (!rUsingUiAtlases.ContainsKey(rStyleItemInfo.iconInUiAtlas))
						{
							GameObject rUiIconUiAtlasObject = rCategoryItemData.linkedStylePackBundleData.UseUiAtlasObject(rStyleItemInfo.iconInUiAtlas);
							rUiIconUiAtlas = rUiIconUiAtlasObject.GetComponent<UIAtlas>();
							rUsingUiAtlases.Add(rStyleItemInfo.iconInUiAtlas, rUiIconUiAtlas);
						}
						else
						{
							rUiIconUiAtlas = rDressIconNewUsingUiAtlases[rCategoryItemData.linkedStylePackBundleData][rStyleItemInfo.iconInUiAtlas];
						}
					}
					else
					{
						Dictionary<string, UIAtlas> rUsingUiAtlases = new Dictionary<string, UIAtlas>();

						GameObject rUiIconUiAtlasObject = rCategoryItemData.linkedStylePackBundleData.UseUiAtlasObject(rStyleItemInfo.iconInUiAtlas);
						rUiIconUiAtlas = rUiIconUiAtlasObject.GetComponent<UIAtlas>();
						rUsingUiAtlases.Add(rStyleItemInfo.iconInUiAtlas, rUiIconUiAtlas);
						
						rDressIconNewUsingUiAtlases.Add(rCategoryItemData.linkedStylePackBundleData, rUsingUiAtlases);
					}

					UIDressIconItem rUiIconItem = rUiIconItemObject.GetComponent<UIDressIconItem>();
					rUiIconItem.onDressItemClicked += OnDressIconItemClicked;
					rUiIconItem.onDressItemPressed += OnDressIconItemPressed;
					rUiIconItem.ItemUiAtlas = rUiIconUiAtlas;
					rUiIconItem.ItemData = rCategoryItemData;
					rUiIconItem.Selected = mMainController.DressItemIsDressed(rUiIconItem.name);
					rUiIconItem.Locked = mAssetManager.DressModelPackIsLocked(rStyleItemInfo.modelPack);
					rUiIconItem.IsNew = !rUiIconItem.Locked && mAssetManager.DressStylePackIsItemNewUnlocked(rCategoryItemData.linkedStylePackBundleData.StylePackInfo, rStyleItemInfo.id);
					rUiIconItem.Depth = rDepth;
					rDepth += 3;
					
					rCategoryItemData.linkedUiIconItem = rUiIconItem;
					
					UIButtonSound rButtonSound = rUiIconItem.GetComponent<UIButtonSound>();
					if(rButtonSound != null)
					{
						rButtonSound.enabled = rMusicIsOn;
					}
				}
			}
			
			if (mDressIconUsingUiAtlases != null)
			{
				foreach (KeyValuePair<DressStylePackBundleRefData, Dictionary<string, UIAtlas>> rStylePackPair in mDressIconUsingUiAtlases)
				{
					DressStylePackBundleRefData rLinkedStylePackBundleData = rStylePackPair.Key;
					Dictionary<string, UIAtlas> rUsingUiAtlases = rStylePackPair.Value;

					if (!rDressIconNewUsingUiAtlases.ContainsKey(rLinkedStylePackBundleData))
					{
						foreach (string rStylePackUiAtlasName in rUsingUiAtlases.Keys)
						{
							rLinkedStylePackBundleData.UnuseUiAtlasObject(rStylePackUiAtlasName);
						}
					}
					else
					{
						Dictionary<string, UIAtlas> rNewUsingUiAtlases = rDressIconNewUsingUiAtlases[rLinkedStylePackBundleData];
						
						foreach (string rStylePackUiAtlasName in rUsingUiAtlases.Keys)
						{
							if (!rNewUsingUiAtlases.ContainsKey(rStylePackUiAtlasName))
							{
								rLinkedStylePackBundleData.UnuseUiAtlasObject(rStylePackUiAtlasName);
							}
						}
					}
				}
			}
			
			mDressIconUsingUiAtlases = rDressIconNewUsingUiAtlases;
		}
		else if (pCategoryData is DressCategorySkinData)
		{
			DressCategorySkinData rSkinData = pCategoryData as DressCategorySkinData;
			int rDepth = 101;

			foreach (KeyValuePair<string, DressCategorySkinItemData> rSkinItem in rSkinData.skinItems)
			{
				DressCategorySkinItemData rSkinItemData = rSkinItem.Value;
				DressSkinItemInfo rSkinItemInfo = rSkinItemData.skinItemInfo;
				
				if (string.IsNullOrEmpty(rSkinItemInfo.icon))
				{
					continue;
				}
				
				if (string.IsNullOrEmpty(rSkinItemInfo.iconInUiAtlas))
				{
					continue;
				}

				GameObject rUiSkinItemObject = NGUITools.AddChild(pGrid.gameObject, uiSkinItemObjectPrefab);
				if (rUiSkinItemObject == null)
				{
					continue;
				}
				
				rUiSkinItemObject.name = rSkinItem.Key;
				
				GameObject rUiSkinUiAtlasObject = rSkinItemData.linkedSkinPackBundleData.UseUiAtlasObject(rSkinItemInfo.iconInUiAtlas);

				UIDressSkinItem rUiSkinItem = rUiSkinItemObject.GetComponent<UIDressSkinItem>();
				rUiSkinItem.onDressItemClicked += OnDressIconItemClicked;
				rUiSkinItem.onDressItemPressed += OnDressIconItemPressed;
				rUiSkinItem.ItemUiAtlas = rUiSkinUiAtlasObject.GetComponent<UIAtlas>();
				rUiSkinItem.ItemData = rSkinItemData;
				rUiSkinItem.Selected = mMainController.DressItemIsSkinned(rSkinItem.Key);
				rUiSkinItem.Depth = rDepth;
				rDepth += 3;

				rSkinItemData.linkedUiIconItem = rUiSkinItem;
				
				UIButtonSound rButtonSound = rUiSkinItem.GetComponent<UIButtonSound>();
				if(rButtonSound != null)
				{
					rButtonSound.enabled = rMusicIsOn;
				}
			}
		}

		pGrid.repositionNow = true;

		mMainController.RequestCleanAssets();
	}

	private void ResetDressIconPanelIdleTime (bool pIsNow)
	{
		mUiDressIconPanelIdleStartTime = pIsNow ? Time.time : float.MaxValue;
	}
	
	private void CloseDressIconPanel (bool pUnselectCategoryItem)
	{
		if (pUnselectCategoryItem && mCurrSelectedCategoryItem != null)
		{
			mCurrSelectedCategoryItem.Selected = false;
		}

		mUiDressIconPanel.Disappear();
		
		StartCoroutine(FocusSceneContent(mSceneContentRecordPos, mSceneContentRecordScale, mSceneCharacterRecordAngle, 0.25f));
	}
	
	private void CloseHudLikeSubPanel ()
	{
		if (mUiDressHudLikeSubPanel != null && !mUiDressHudLikeSubPanel.IsHided)
		{
			mUiDressHudLikeSubPanel.Disappear();
		}
	}

	private void FitToBackgroundEdges ()
	{
		if (mBackgroundTrans == null || mSceneContentRootTrans == null)
		{
			return;
		}
		
		Vector3 rBackgroundUpperEdgePos = mBackgroundTrans.localPosition;
		rBackgroundUpperEdgePos.y += mBackgroundTrans.localScale.y / 2;
		rBackgroundUpperEdgePos = mBackgroundRootTrans.TransformPoint(rBackgroundUpperEdgePos);
		Vector3 rBackgroundUpperEdgeScreenPos = mMainCamera.WorldToScreenPoint(rBackgroundUpperEdgePos);
		
		if (rBackgroundUpperEdgeScreenPos.y < mBackgroundUpperEdgeScreenPosY)
		{
			Vector3 rOffsetPoint = mMainController.GetWorldPos(new Vector2(Screen.width / 2, mBackgroundUpperEdgeScreenPosY), rBackgroundUpperEdgePos.z) - rBackgroundUpperEdgePos;
			rOffsetPoint.x = 0;
			rOffsetPoint.z = 0;
			
			mSceneContentRootTrans.position += rOffsetPoint;
			
			return;
		}
		
		Vector3 rBackgroundLowerEdgePos = mBackgroundTrans.localPosition;
		rBackgroundLowerEdgePos.y -= mBackgroundTrans.localScale.y / 2;
		rBackgroundLowerEdgePos = mBackgroundRootTrans.TransformPoint(rBackgroundLowerEdgePos);
		Vector3 rBackgroundLowerEdgeScreenPos = mMainCamera.WorldToScreenPoint(rBackgroundLowerEdgePos);
		
		if (rBackgroundLowerEdgeScreenPos.y > mBackgroundLowerEdgeScreenPosY)
		{
			Vector3 rOffsetPoint = mMainController.GetWorldPos(new Vector2(Screen.width / 2, mBackgroundLowerEdgeScreenPosY), rBackgroundLowerEdgePos.z) - rBackgroundLowerEdgePos;
			rOffsetPoint.x = 0;
			rOffsetPoint.z = 0;
			
			mSceneContentRootTrans.position += rOffsetPoint;
		}
	}

	private IEnumerator UpdateProductInfosAndEnterStore ()
	{
		GamePluginManager rPluginManager = GamePluginManager.ShareManager;
		
		if (!rPluginManager.StoreKitIsSupported)
		{
			yield return StartCoroutine(rPluginManager.AlertViewShow(Localization.Localize("txt_prompt_title_info"), Localization.Localize("txt_prompt_info_store_not_supported"), Localization.Localize("txt_prompt_button_ok"), null, null));
			
			mPlayStatus = PlayStatus.DressPlay;
		}
		else
		{
			bool rIsVerified = true;
#if USE_FIND_BUG
#else
			rIsVerified = false;
			yield return StartCoroutine(rPluginManager.ShowParentalGate((bool pIsVerified) => { rIsVerified = pIsVerified; }));
#endif
			if (rIsVerified)
			{
				if (!mMainController.StoreProductInfoIsUpdated)
				{
					yield return StartCoroutine(rPluginManager.StoreKitUpdateProductInfos());
				}
				
				mMainController.WillSwitchNextScene(GameSceneId.Store);
				PlayEnd();
			}
			else
			{
				mPlayStatus = PlayStatus.DressPlay;
			}
		}
	}

	private IEnumerator FocusSceneContent (Vector3 pPosition, Vector3 pScale, float pCharacterAngle, float pDuration)
	{
		if (mSceneContentIsFocusing)
		{
			mSceneContentFocusForceStop = true;
		}
		while (mSceneContentIsFocusing)
		{
			yield return new WaitForEndOfFrame();
		}
		
		mSceneContentIsFocusing = true;
		
		pPosition.x = mSceneContentRootTrans.position.x;
		
		Vector3 rCharacterEulerAngles = mCharacterTrans.eulerAngles;
		
		rCharacterEulerAngles.y = ClampAngle(rCharacterEulerAngles.y);
		pCharacterAngle = ClampAngle(pCharacterAngle);
		float rAngle = pCharacterAngle - rCharacterEulerAngles.y;
		if (rAngle > 180f)
		{
			pCharacterAngle -= 360f;
		}
		else if (rAngle < -180f)
		{
			rCharacterEulerAngles.y -= 360f;
		}
		rAngle = pCharacterAngle - rCharacterEulerAngles.y;

		if (pDuration < 0)
		{
			pDuration = Vector3.Distance(pPosition, mSceneContentRootTrans.position) / 4f;
			pDuration += Vector3.Distance(pScale, mSceneContentRootTrans.localScale);
			pDuration += Mathf.Abs(rAngle) / 90f;
			pDuration = Mathf.Clamp(pDuration, 0f, 2f);
		}
		
		float rTime = 0;
		while (rTime < pDuration)
		{
			yield return new WaitForEndOfFrame();
			
			rTime += Time.deltaTime;
			
			pPosition.x = mSceneContentRootTrans.position.x;
			mSceneContentRootTrans.position = Vector3.Lerp(mSceneContentRootTrans.position, pPosition, rTime / pDuration);
			mSceneContentRootTrans.localScale = Vector3.Lerp(mSceneContentRootTrans.localScale, pScale, rTime / pDuration);
			rCharacterEulerAngles.y = Mathf.Lerp(rCharacterEulerAngles.y, pCharacterAngle, rTime / pDuration);
			rCharacterEulerAngles.x = mCharacterTrans.eulerAngles.x;
			rCharacterEulerAngles.z = mCharacterTrans.eulerAngles.z;
			mCharacterTrans.eulerAngles = rCharacterEulerAngles;

			FitToBackgroundEdges();
			
			if (mSceneContentFocusForceStop)
			{
				mSceneContentFocusForceStop = false;
				mSceneContentIsFocusing = false;
				yield break;
			}
		}

		pPosition.x = mSceneContentRootTrans.position.x;
		mSceneContentRootTrans.position = pPosition;
		mSceneContentRootTrans.localScale = pScale;
		rCharacterEulerAngles.y = pCharacterAngle;
		rCharacterEulerAngles.x = mCharacterTrans.eulerAngles.x;
		rCharacterEulerAngles.z = mCharacterTrans.eulerAngles.z;
		mCharacterTrans.eulerAngles = rCharacterEulerAngles;

		FitToBackgroundEdges();
		
		mSceneContentIsFocusing = false;
	}

	private float ClampAngle (float pAngle)
	{
		while (pAngle > 360f)
		{
			pAngle -= 360f;
		}
		while (pAngle < 0f)
		{
			pAngle += 360f;
		}
		
		return pAngle;
	}
	
	private IEnumerator VerifyParentalGateAndShowInfoContent (GameHudButtonId pInfoButtonId)
	{
		mPlayStatus = PlayStatus.DressVerifyParentalGate;
		
		bool rIsVerified = true;
#if USE_FIND_BUG
#else
		rIsVerified = false;
		yield return StartCoroutine(GamePluginManager.ShareManager.ShowParentalGate((bool pIsVerified) => { rIsVerified = pIsVerified; }));
#endif
		if (rIsVerified)
		{
			switch (pInfoButtonId)
			{
			case GameHudButtonId.Info_Facebook:
				GamePluginManager.ShareManager.WebViewShowFacebook();
				break;
				
			case GameHudButtonId.Info_Twitter:
				GamePluginManager.ShareManager.WebViewShowTwitter();
				break;
				
			case GameHudButtonId.Info_SinaWeibo:
				GamePluginManager.ShareManager.WebViewShowSinaWeibo();
				break;
				
			case GameHudButtonId.Info_MoreGames:
				GamePluginManager.ShareManager.MoreGamesViewShow();
				break;
				
			case GameHudButtonId.Info_Contest:
				GamePluginManager.ShareManager.WebViewShowContest();
				break;
				
			default:
				break;
			}
		}
		
		mPlayStatus = PlayStatus.DressPlay;
	}

	private enum PlayStatus
	{
		None,
		DressPrepare,
		DressIconPrepare,
		DressPlay,
		DressSkinSwitch,
		DressUpdateProductInfo,
		DressVerifyParentalGate,
	}
}
