/*
 * Runs the photo scene: a live camera feed is shown as a background texture behind the dressed
 * character. HUD buttons and touch gestures let the player move, scale and turn the character,
 * switch cameras, change pose or effect, and take a screenshot. Clicks, presses and gesture starts
 * act only in PhotoPlay; a camera switch or screenshot moves mPlayStatus to CameraSwitch or
 * PhotoShare and later back. InitBackground starts a forced camera switch that opens the first
 * camera, and each switch turns the background edge-on, swaps textures and turns it back. Drag,
 * two-finger drag and pinch share hit-point fields and flags set in their Begin handlers and
 * cleared in End.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

[AddComponentMenu("Game/Global/Scene Manager - Camera Photo")]
public class CameraPhotoSceneManager : GameSceneManager {

	/// <summary>
	/// Input state of the scene; None after PlayEnd, CameraSwitch during a switch coroutine,
	/// PhotoShare while a screenshot object exists.
	/// </summary>
	protected enum PlayStatus {
		None = 0, 
		PhotoPlay, 
		PhotoShare, 
		CameraSwitch, 
	};

	/// <summary>
	/// Checked by the click, press and gesture-begin handlers, so anything but PhotoPlay makes them
	/// ignore input.
	/// </summary>
	private PlayStatus mPlayStatus;

	public string screenshotCaptureObjectPrefabName = "common_screenshot_capture";

	public GameObject sceneBackgroundObjectPrefab;

	private UIDressPanel mUiDressHudLeftPanel;
	private UIDressPanel mUiDressHudRightPanel;
	private UIDressPanel mUiDressHudGestureSubPanel;

	public Shader backCameraShader;
	public Shader frontCameraShader;

	private WebCamTexture mCurrWebCamTexture;
	private WebCamTexture mNextWebCamTexture;
	/// <summary>
	/// Handshake between SwitchBackgroundCamera and PrepareNextWebCamTexture: reset to false when
	/// preparation starts and set true once the next texture is usable or given up on.
	/// </summary>
	private bool mNextTextureIsReady;
	private bool mCurrIsForeCamera;
	private ScreenOrientation mCurrScreenOrientation;

	private GameScreenshotCapture mGameScreenshotCapture;

	private bool mCharacterRootIsMoving;
	private bool mCharacterRootIsScaling;
	private bool mCharacterIsRotating;
	/// <summary>
	/// World point under the finger or pinch centre at gesture start, at the depth of the character
	/// root.
	/// </summary>
	private Vector3 mHitPointPos;
	/// <summary>
	/// Grab point minus root position, kept so the grabbed spot stays under the finger instead of
	/// the root snapping to it.
	/// </summary>
	private Vector3 mHitPointOffset;

	private GameDressEffectType mDressEffectType;
	/// <summary>
	/// Number of names in GameDressEffectType, used as the modulus when the effect button cycles.
	/// </summary>
	private int mDressEffectCount;



	private void OnDressHudPanelAppeared(UIDressPanel pPanel) {
	}

	private void OnDressHudPanelDisappeared(UIDressPanel pPanel) {
	}

	private void OnDressHudItemClicked(UIDressItem pItem) {
		if (mPlayStatus != PlayStatus.PhotoPlay) {
			return;
		}
		
		if (!IsUIsShowed()) {
			return;
		}

		// The cast holds because InitUIs attaches this handler only to UIDressHudButtonItem
		// components.
		UIDressHudButtonItem uiButtonItem = (UIDressHudButtonItem)pItem;

		switch (uiButtonItem.buttonId) {

		case GameHudButtonId.Scene_Dress:
			mMainController.WillSwitchNextScene(GameSceneId.Dress);
			PlayEnd();
			break;
		case GameHudButtonId.Photo_SwitchCamera:
			StartCoroutine(SwitchBackgroundCamera(2f));
			break;
		case GameHudButtonId.Photo_Shoot:
			// A capture object already exists, so a second shot is refused until
			// OnScreenshotProcessFinished clears it.
			if(mGameScreenshotCapture != null) {
				break;
			}

			if (mCurrWebCamTexture != null) {
				// Pausing freezes the feed so the captured frame matches what the player saw; the
				// feed resumes in OnScreenshotProcessFinished.
				mCurrWebCamTexture.Pause();
			}

			GameObject screenshotGo = Instantiate(Resources.Load(screenshotCaptureObjectPrefabName)) as GameObject;
			if (screenshotGo != null) {
				mGameScreenshotCapture = screenshotGo.GetComponent<GameScreenshotCapture>();
				mGameScreenshotCapture.onScreenshotProcessFinished += OnScreenshotProcessFinished;
				// PhotoShare blocks further HUD and gesture input until the capture reports it has
				// finished.
				mPlayStatus = PlayStatus.PhotoShare;
			}
			
			break;
		case GameHudButtonId.Photo_Pose:
			mMainController.SwitchCharacterAnimation();
			break;
		case GameHudButtonId.Photo_Effect:
			// Cycles through every value of GameDressEffectType, wrapping to zero after the last.
			// With two values, the order is 0,1,0. This assumes the enum values run from 0
			// with no gaps.
			mDressEffectType = (GameDressEffectType)(((int)mDressEffectType + 1) % mDressEffectCount);
			switch(mDressEffectType) {
			case GameDressEffectType.Suit:
				mMainController.DressShowPhotoSuitEffect();
				break;
			default:
				mMainController.DressShowPhotoDressedEffect();
				break;
			}
			break;
		}

	}

	private void OnDressHudItemPressed(UIDressItem pItem, bool pIsDown) {
		if (mPlayStatus != PlayStatus.PhotoPlay) {
			return;
		}
		
		if (!IsUIsShowed()) {
			return;
		}

		// Selection mirrors the finger state: selected while held, cleared on release.
		pItem.Selected = pIsDown;
	}

	private void OnSceneDragBegin(Vector2 pFingerPos, Vector2 pStartPos) {
		if(mPlayStatus != PlayStatus.PhotoPlay) {
			return;
		}

		if (UICamera.currentCamera != mMainCamera) {
			return;
		}

		GameObject pickedObject = mMainController.PickObject(pStartPos);
		if(pickedObject == mMainController.MainCharacterRoot) {
			mCharacterRootIsMoving = true;
			// The finger is projected to the root's own depth, so the drag moves the character
			// within its current plane.
			mHitPointPos = mMainController.GetWorldPos(pFingerPos, mCharacterRootTrans.position.z);
			mHitPointOffset = mHitPointPos - mCharacterRootTrans.position;
		}
	}

	private void OnSceneDragMove(Vector2 pFingerPos, Vector2 pDelta) {
		if(mCharacterRootIsMoving) {
			// Keeping the same depth and subtracting the stored offset keeps the grabbed point
			// under the finger.
			mCharacterRootTrans.position = mMainController.GetWorldPos(pFingerPos, mHitPointPos.z) - mHitPointOffset;
		}
	}

	private void OnSceneDragEnd(Vector2 pFingerPos) {
		if(mCharacterRootIsMoving) {
			mCharacterRootIsMoving = false;
			mAssetManager.GestureDragUsed();
		}
	}

	private void OnSceneTwoFingerDragBegin(Vector2 pFingerPos, Vector2 pStartPos) {
		if(mPlayStatus != PlayStatus.PhotoPlay) {
			return;
		}
		
		if (UICamera.currentCamera != mMainCamera) {
			return;
		}
		
		// An active pinch takes precedence, so no rotation starts while scaling.
		if(mCharacterRootIsScaling) {
			return;
		}
		
		GameObject pickedObject = mMainController.PickObject(pStartPos);
		if(pickedObject == mMainController.MainCharacterRoot) {
			mCharacterIsRotating = true;
		}
	}

	private void OnSceneTwoFingerDragMove(Vector2 pFingerPos, Vector2 pDelta) {
		if(mCharacterIsRotating) {
			// Horizontal finger motion turns the character about its vertical axis; dragging right
			// gives a negative yaw.
			mCharacterTrans.Rotate(0, -pDelta.x, 0);
		}
	}

	private void OnSceneTwoFingerDragEnd(Vector2 pFingerPos) {
		if(mCharacterIsRotating) {
			mCharacterIsRotating = false;
			mAssetManager.GestureTwoFingerDragUsed();
		}
	}

	private void OnScenePinchBegin(Vector2 pFingerPos1, Vector2 pFingerPos2) {
		if(mPlayStatus != PlayStatus.PhotoPlay) {
			return;
		}
		
		if (UICamera.currentCamera != mMainCamera) {
			return;
		}
		
		if(mCharacterIsRotating) {
			// A pinch ends any rotation in progress, so the two gestures never run at once.
			OnSceneTwoFingerDragEnd(pFingerPos1);
		}
		
		Vector3 centerPoint = (pFingerPos1 + pFingerPos2) / 2.0f;
		GameObject pickedObject = mMainController.PickObject(centerPoint);
		if(pickedObject == mMainController.MainCharacterRoot) {
			mCharacterRootIsScaling = true;
			mHitPointPos = mMainController.GetWorldPos(centerPoint, mCharacterRootTrans.position.z);
			mHitPointOffset = mHitPointPos - mCharacterRootTrans.position;
		}
	}
	
	private void OnScenePinchMove(Vector2 pFingerPos1, Vector2 pFingerPos2, float pDelta) {
		if(mCharacterRootIsScaling) {
			// Example: scale 1.0 with pDelta 50 gives 1.0 × (1 + 0.4) = 1.4; results are held
			// within 0.5 to 3.0, so a scale of 2.8 with the same delta stops at 3.0.
			float scale = Mathf.Clamp(mCharacterRootTrans.localScale.x * (1 + pDelta * 0.008f), 0.5f, 3.0f);
			// The offset grows by the same ratio as the scale, so with the next line the world
			// point under the pinch centre stays fixed while the character grows or shrinks around
			// it.
			mHitPointOffset *= scale / mCharacterRootTrans.localScale.x;
			mCharacterRootTrans.localScale = Vector3.one * scale;
			mCharacterRootTrans.position = mHitPointPos - mHitPointOffset;
		}
	}
	
	private void OnScenePinchEnd(Vector2 pFingerPos1, Vector2 pFingerPos2) {
		if(mCharacterRootIsScaling) {
			mCharacterRootIsScaling = false;
			mAssetManager.GesturePinchUsed();
		}
	}

	protected override void ProcessBackEvent ()
	{
		if(mSceneStatus != SceneStatus.ScenePlay) {
			return;
		}
		// Back during a camera switch or after PlayEnd is ignored; in PhotoShare it goes to the
		// capture object.
		switch(mPlayStatus) {
		case PlayStatus.PhotoPlay:
			mMainController.WillSwitchNextScene(GameSceneId.Dress);
			PlayEnd();
			break;
		case PlayStatus.PhotoShare:
			if(mGameScreenshotCapture != null) {
				mGameScreenshotCapture.ProcessBackEvent();
			}
			break;
		}
	}

	protected override void Init() {
		base.Init();
		mDressEffectType = GameDressEffectType.Suit;
		// Counting the names sizes the cycle used by the effect button.
		mDressEffectCount = Enum.GetNames(typeof(GameDressEffectType)).Length;
	}

	protected override void PlayStart() {
		base.PlayStart();
		if (mUiDressHudGestureSubPanel.IsHided) {
			// The sub-panel was deactivated in InitUIs, so it must be active again before Appear
			// can show it.
			mUiDressHudGestureSubPanel.gameObject.SetActive(true);
			mUiDressHudGestureSubPanel.Appear();
		}
	}

	protected override void PlayEnd() {
		// Status goes to None first so no click or gesture acts while the base class ends play.
		mPlayStatus = PlayStatus.None;
		
		if (!mUiDressHudGestureSubPanel.IsHided) {
			mUiDressHudGestureSubPanel.Disappear();
		}

		base.PlayEnd();
	}

	protected override IEnumerator ResumeScene(float pDuration)
	{
		float time = 0;
		// Vector3.Lerp clamps its factor to 1, so once time reaches pDuration both values equal
		// their targets and the loop ends; before that each frame closes part of the remaining
		// gap.
		while (mCharacterRootTrans.position != mCharacterRootOriginPos || mCharacterRootTrans.localScale != mCharacterRootOriginScale)
		{
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;
			mCharacterRootTrans.position = Vector3.Lerp(mCharacterRootTrans.position, mCharacterRootOriginPos, time / pDuration);
			mCharacterRootTrans.localScale = Vector3.Lerp(mCharacterRootTrans.localScale, mCharacterRootOriginScale, time / pDuration);
		}
		// The base resume runs only after the character root is back at its original position and
		// scale.
		yield return StartCoroutine(base.ResumeScene(0));
	}

	#region implemented abstract members of GameSceneManager

	protected override void InitBackground() {

		mBackground = GenerateBackground(sceneBackgroundObjectPrefab, mCurrWebCamTexture, 0);
		// Unknown makes the next orientation check see a change, so the background flip is applied
		// on its first run.
		mCurrScreenOrientation = ScreenOrientation.Unknown;
		UpdateManager.AddCoroutine(this, 0, UpdateBackgroundTextureDirection);

		base.InitBackground();

		mCurrWebCamTexture = null;
		mNextWebCamTexture = null;
		// If a back camera name is set, this starts true and the forced switch below flips it to
		// false, opening the back camera; otherwise it opens the fore camera.
		mCurrIsForeCamera = mMainController.BackWebCamDeviceName != null;
		// Forced, so the first camera opens even when CanSwitchCamera is false because only one
		// device exists.
		StartCoroutine(SwitchBackgroundCamera(2f, true));
	}

	protected override void CleanBackground() {
		// Stops switch and preparation coroutines first, so none of them touches the textures
		// destroyed below.
		StopAllCoroutines();
		Destroy(mBackground);

		if (mCurrWebCamTexture != null) {
			mCurrWebCamTexture.Stop();
			Destroy(mCurrWebCamTexture);
			mCurrWebCamTexture = null;
		}
		if (mNextWebCamTexture != null) {
			mNextWebCamTexture.Stop();
			Destroy(mNextWebCamTexture);
			mNextWebCamTexture = null;
		}
	}

	protected override void InitUIs() {
		base.InitUIs();
		mUiRootObject.name = "UI Root (2D) - Photo";
		GameObject hudLeftUiPanel = GameObject.FindWithTag("UIPanel_HudLeft");
		mUiDressHudLeftPanel = hudLeftUiPanel.GetComponent<UIDressPanel>();
		mUiDressHudLeftPanel.onDressPanelAppeared += OnDressHudPanelAppeared;
		mUiDressHudLeftPanel.onDressPanelDisappeared += OnDressHudPanelDisappeared;
		bool musicIsOn = mMainController.MusicIsOn;
		UIDressHudButtonItem[] hudLeftButtonItems = mUiDressHudLeftPanel.GetComponentsInChildren<UIDressHudButtonItem>();
		foreach (UIDressHudButtonItem uiButtonItem in hudLeftButtonItems)
		{
			// The switch-camera button is hidden and left without handlers unless both camera
			// names exist.
			if (uiButtonItem.buttonId == GameHudButtonId.Photo_SwitchCamera
				&& !CanSwitchCamera) {
				uiButtonItem.gameObject.SetActive(false);
				continue;
			}
			uiButtonItem.onDressItemClicked += OnDressHudItemClicked;
			uiButtonItem.onDressItemPressed += OnDressHudItemPressed;

			UIButtonSound buttonSound = uiButtonItem.GetComponent<UIButtonSound>();
			if(buttonSound != null) {
				// Button sounds follow the music setting read once here.
				buttonSound.enabled = musicIsOn;
			}
		}

		GameObject hudRightUiPanel = GameObject.FindWithTag("UIPanel_HudRight");
		mUiDressHudRightPanel = hudRightUiPanel.GetComponent<UIDressPanel>();
		mUiDressHudRightPanel.onDressPanelAppeared += OnDressHudPanelAppeared;
		mUiDressHudRightPanel.onDressPanelDisappeared += OnDressHudPanelDisappeared;
		UIDressHudButtonItem[] hudRightButtonItems = mUiDressHudRightPanel.GetComponentsInChildren<UIDressHudButtonItem>();
		foreach (UIDressHudButtonItem uiButtonItem in hudRightButtonItems) {
			uiButtonItem.onDressItemClicked += OnDressHudItemClicked;
			uiButtonItem.onDressItemPressed += OnDressHudItemPressed;

			UIButtonSound buttonSound = uiButtonItem.GetComponent<UIButtonSound>();
			if(buttonSound != null) {
				buttonSound.enabled = musicIsOn;
			}
		}

		GameObject hudGestureUiPanel = GameObject.FindWithTag("UIPanel_HudLeft_Sub_Gesture");
		mUiDressHudGestureSubPanel = hudGestureUiPanel.GetComponent<UIDressPanel>();
		// The gesture sub-panel starts inactive; PlayStart shows it.
		mUiDressHudGestureSubPanel.gameObject.SetActive(false);
		mAssetManager.AddUiGestureIcons(mSceneId, mUiDressHudGestureSubPanel.transform);
	}
	
	protected override bool IsUIsShowed() {
		// True only when both HUD panels report shown; either one not shown blocks HUD clicks and
		// presses.
		if (!mUiDressHudLeftPanel.IsShowed) {
			return false;
		}
		if (!mUiDressHudRightPanel.IsShowed) {
			return false;
		}
		return true;
	}
	
	protected override bool IsUIsHided() {
		if (!mUiDressHudLeftPanel.IsHided) {
			return false;
		}
		if (!mUiDressHudRightPanel.IsHided) {
			return false;
		}
		return true;
	}
	
	protected override void ShowUIs(bool pShow) {
		if (pShow) {
			mUiDressHudLeftPanel.Appear();
			mUiDressHudRightPanel.Appear();
		}
		else {
			mUiDressHudLeftPanel.Disappear();
			mUiDressHudRightPanel.Disappear();
		}
	}

	protected override void RegisterTouchEvents() {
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

	protected override void UnregisterTouchEvents() {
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

	private void OnScreenshotProcessFinished () {
		// Clearing the reference lets the shoot button create a new capture.
		mGameScreenshotCapture = null;
		mMainController.RequestCleanAssets();
		if (mCurrWebCamTexture != null) {
			mCurrWebCamTexture.Play();
		}
		mPlayStatus = PlayStatus.PhotoPlay;
	}

	private bool CanSwitchCamera {
		get {
			// Switching needs both a back and a fore device name; an empty name counts as missing.
			return !string.IsNullOrEmpty (mMainController.BackWebCamDeviceName) && !string.IsNullOrEmpty(mMainController.ForeWebCamDeviceName);
		}
	}

	private UITexture GenerateBackground(GameObject pPrefab, Texture pTexture, int pDepth) {
		GameObject newBackgroundGo = Instantiate(pPrefab) as GameObject;
		if (!newBackgroundGo) {
			return null;
		}
		
		UITexture background = newBackgroundGo.GetComponent<UITexture>();
		if (!background) {
			return null;
		}
		
		background.transform.parent = mBackgroundRootTrans;
		background.name = pTexture != null ? pTexture.name : "Background" + pDepth;
		// A copy of the material, so the shader change made during camera switches affects only
		// this background.
		background.material = new Material(background.material);
		background.mainTexture = pTexture != null ? pTexture : null;
		background.depth = pDepth;
		background.transform.localPosition = Vector3.zero;
		background.transform.localEulerAngles = Vector3.zero;

		// Called after the object is placed under the background root, so scaling applies to its
		// final parent.
		mMainController.NormalizeTextureScale(background, 1f, 0.02f);

		return background;
	}

	private IEnumerator SwitchBackgroundCamera(float pDuration, bool pIsForced = false) {

		// Set even when no switch happens, which blocks input only until the last line of this
		// coroutine.
		mPlayStatus = PlayStatus.CameraSwitch;

		if (CanSwitchCamera || pIsForced) {
			if (mCurrWebCamTexture != null) {
				mCurrWebCamTexture.Pause();
			}

			Vector3 eulerAngle = Vector3.zero;
			Vector3 targetEulerAngle = Vector3.zero;
			Vector3 middleEulerAngle = Vector3.zero;
			middleEulerAngle.x = 90;
			
			// The fore camera is shown with the background turned 180 degrees on x: leaving fore
			// runs 180→90→0, leaving back runs 0→90→180.
			if (mCurrIsForeCamera) {
				eulerAngle.x = 180;
			}
			else {
				targetEulerAngle.x = 180;
			}

			// With the default 2 seconds each half takes 1 second; the texture is swapped at 90
			// degrees, while the background is edge-on.
			yield return StartCoroutine(RotateBackground (pDuration / 2, eulerAngle, middleEulerAngle));
			mBackground.mainTexture = null;

			if (mCurrWebCamTexture != null) {
				mCurrWebCamTexture.Stop();
				Destroy(mCurrWebCamTexture);
				mCurrWebCamTexture = null;
			}
			
			// StartCoroutine runs the preparation up to its first yield at once, so the ready flag
			// is already false before the wait loop reads it.
			StartCoroutine(PrepareNextWebCamTexture(!mCurrIsForeCamera));
			while (!mNextTextureIsReady) {
				yield return new WaitForEndOfFrame();
			}
			
			mCurrIsForeCamera = !mCurrIsForeCamera;
			// Unknown forces UpdateBackgroundTextureDirection to reapply the flip with the new
			// camera's reversed flag.
			mCurrScreenOrientation = ScreenOrientation.Unknown;
			mCurrWebCamTexture = mNextWebCamTexture;
			mBackground.shader = mCurrIsForeCamera ? frontCameraShader : backCameraShader;

			// When the target device has no name the texture is null and the background stays
			// blank after the switch.
			if (mCurrWebCamTexture != null) {
				mBackground.mainTexture = mCurrWebCamTexture;
				mMainController.NormalizeTextureUVRect(mBackground);
			}

			yield return StartCoroutine(RotateBackground(pDuration / 2, middleEulerAngle, targetEulerAngle));
		}

		mPlayStatus = PlayStatus.PhotoPlay;
	}

	IEnumerator RotateBackground(float pDuration, Vector3 pFromEulerAngle, Vector3 pToEulerAngle) {
		// Starts from the given angle, not the current one, so each half of a switch begins from a
		// known pose.
		mBackgroundTrans.localEulerAngles = pFromEulerAngle;
		float time = 0;
		while (time < pDuration) {
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;
			// Lerps from the current value, not the start value, so the rotation eases out. The
			// assignment after the loop snaps it to the exact end angle.
			pFromEulerAngle.x = Mathf.LerpAngle(pFromEulerAngle.x, pToEulerAngle.x, time / pDuration);
			mBackgroundTrans.localEulerAngles = pFromEulerAngle;
		}
		mBackgroundTrans.localEulerAngles = pToEulerAngle;
	}

	private void UpdateBackgroundTextureDirection (float pDeltaTime)
	{
		if (mBackground == null) {
			return;
		}
		// Runs only when the screen orientation has changed since the last applied flip.
		if (mCurrScreenOrientation == Screen.orientation) {
			return;
		}

		mCurrScreenOrientation = Screen.orientation;
		Debug.Log ("DeviceOrientation: " + Input.deviceOrientation + ", ScreenOrientation: " + Screen.orientation);
		Vector3 scale = mBackground.transform.localScale;
		// Negating both axes turns the image by 180 degrees in its plane rather than mirroring it.
		if (mCurrScreenOrientation == ScreenOrientation.LandscapeRight) {
			scale.x = -Mathf.Abs (scale.x);
			scale.y = -Mathf.Abs (scale.y);
		}
		else {
			scale.x = Mathf.Abs (scale.x);
			scale.y = Mathf.Abs (scale.y);
		}
		// A camera marked reversed negates both axes again; for example LandscapeRight with a
		// reversed front camera ends with positive scale.
		if ((mCurrIsForeCamera && GamePluginManager.ShareManager.FrontFacingCameraIsReversed)
		    || (!mCurrIsForeCamera && GamePluginManager.ShareManager.BackFacingCameraIsReversed)) {
			scale.x = -scale.x;
			scale.y = -scale.y;
		}
		
		mBackground.transform.localScale = scale;
	}

	IEnumerator PrepareNextWebCamTexture(bool pIsForeCamera) {
		mNextTextureIsReady = false;
		mNextWebCamTexture = null;

		// With no device name for the requested side, no texture is made and the flag is still set
		// true below, so the switch goes on with a null texture.
		string webCamDeviceName = pIsForeCamera ? mMainController.ForeWebCamDeviceName : mMainController.BackWebCamDeviceName;
		if (!string.IsNullOrEmpty(webCamDeviceName)) {

			float textureRatio = GamePluginManager.ShareManager.ScreenshotScaleRatio;
			// Requested size follows the screen; a 1280×720 screen with ratio 0.5 asks for 640×360
			// at 12 fps, though the device may deliver another size.
			int textureWidth = (int)(Screen.width * textureRatio);
			int textureHeight = (int)(Screen.height * textureRatio);
			int textureFPS = 12;
			mNextWebCamTexture = new WebCamTexture(webCamDeviceName, textureWidth, textureHeight, textureFPS);
			UnityEngine.Debug.LogWarning("WebCamTexture: fore-" + pIsForeCamera + ", (" + textureWidth + ", " + textureHeight + "), fps-" + textureFPS);
		}

		if (mNextWebCamTexture != null) {
			mNextWebCamTexture.Play ();

			// A WebCamTexture reports a small placeholder size until its first frames arrive, so
			// sizes under 64 mean it is not ready yet. A camera that gives no frame within 5
			// seconds (access denied, device busy) is taken as it is, so play goes on.
			float waitTime = 0;
			while ((mNextWebCamTexture.width < 64
			       || mNextWebCamTexture.height < 64) && waitTime < 5) {
				yield return new WaitForEndOfFrame();
				waitTime += Time.deltaTime;
			}
		}

		mNextTextureIsReady = true;
	}

}
