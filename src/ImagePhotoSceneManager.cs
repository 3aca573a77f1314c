/*
 * A photo-mode scene: it shows a character in front of a horizontal strip of backgrounds and
 * routes HUD buttons and touch gestures to scrolling, posing, effects, screenshots and photo-album
 * picks. Init builds a wrap-around list of background asset data and the centre background.
 * InitBackground adds preloaded neighbours on each side. MoveBackground shifts every shown
 * background and recycles any that pass a limit to the opposite end, giving it the next or
 * previous asset. Drags move the strip directly, while buttons and swipes set a target distance
 * that PlayUpdate eases toward. mPlayStatus gates input: gestures and buttons act only in
 * PhotoPlay.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Game/Global/Scene Manager - Image Photo")]
public class ImagePhotoSceneManager : GameSceneManager
{
    /// <summary>
    /// Input mode. PhotoShare lasts while a screenshot capture object exists. PhotoAlbum lasts
    /// until the album picker calls back. None is set by PlayEnd, which stops all input handling.
    /// </summary>
    private enum PlayStatus : int
    {
        None = 0, 
        PhotoPlay, 
        PhotoShare, 
        PhotoAlbum, 
    }

    /// <summary>
    /// Instantiated once for each shown background by GenerateBackgroundUiTexture.
    /// </summary>
    public GameObject sceneBackgroundObjectPrefab;

    /// <summary>
    /// Loaded through Resources.Load each time the shoot button is pressed while no capture is
    /// active.
    /// </summary>
    public string screenshotCaptureObjectPrefabName = "common_screenshot_capture";

    /// <summary>
    /// Extra backgrounds created on each side of the current one. With 1, three backgrounds exist.
    /// Init clamps negative values to 0.
    /// </summary>
    public int backgroundPreloadedMaxCountPreSide = 1;


    private PlayStatus mPlayStatus = PlayStatus.None;


    private UIDressPanel mUiDressHudLeftPanel;

    private UIDressPanel mUiDressHudRightPanel;

    private UIDressPanel mUiDressHudGestureSubPanel;

    private UIDressHudButtonItem mUiDressHudPhotoAlbumButton;


    /// <summary>
    /// All background assets in ring order. GetNextAssetDataNode and GetPrevAssetDataNode wrap at
    /// the ends, and album picks are inserted after the current background's asset.
    /// </summary>
    private LinkedList<AssetRefData> mBackgroundAssetDatas;

    /// <summary>
    /// Shown backgrounds ordered left to right, one spacing apart. MoveBackground recycles these
    /// nodes instead of creating new ones.
    /// </summary>
    private LinkedList<SceneBackground> mShowedBackgrounds;

    /// <summary>
    /// Node in mShowedBackgrounds treated as the current background. MoveBackground shifts it one
    /// node whenever a background is recycled, so it keeps to the middle slot.
    /// </summary>
    private LinkedListNode<SceneBackground> mCurrBackgroundNode;

    /// <summary>
    /// World width of one background, read from the centre background's localScale.x. It is the
    /// step for recycling, button scrolls and swipe snapping.
    /// </summary>
    private float mBackgroundSpacingX;

    /// <summary>
    /// Left recycling bound. A first background whose x falls below it is moved to the right end.
    /// </summary>
    private float mFirstBackgroundLimitPosX;

    /// <summary>
    /// Right recycling bound. A last background whose x rises above it is moved to the left end.
    /// </summary>
    private float mLastBackgroundLimitPosX;

    private GameScreenshotCapture mGameScreenshotCapture;


    private bool mCharacterRootIsMoving;

    private bool mCharacterRootIsScaling;

    private bool mCharacterIsRotating;

    /// <summary>
    /// While true, PlayUpdate skips its scroll animation so the finger alone moves the strip.
    /// </summary>
    private bool mBackgroundIsDragging;

    /// <summary>
    /// True while a scroll animation is pending. PlayUpdate clears it once the scrolled distance
    /// equals the target.
    /// </summary>
    private bool mBackgroundIsMoving;

    /// <summary>
    /// World point under the finger at drag start, the previous frame's point during a background
    /// drag, or the pinch centre during scaling.
    /// </summary>
    private Vector3 mHitPointPos;

    /// <summary>
    /// For character moves and pinches, the vector from the root to the hit point. During a
    /// background drag, the last frame's movement.
    /// </summary>
    private Vector3 mHitPointOffset;

    /// <summary>
    /// Seconds the ease toward the target takes. Set to 3 by buttons and drags, and to between 1
    /// and 3 by swipes.
    /// </summary>
    private float mBackgroundScrollTotalTime;

    private float mBackgroundScrollTime;

    /// <summary>
    /// Target strip offset relative to where the current movement began. Buttons add or subtract
    /// one spacing. Swipes round it to a multiple of the spacing.
    /// </summary>
    private float mBackgroundScrollTargetDistance;

    /// <summary>
    /// Offset the strip has moved since the last reset, counting both drags and animation.
    /// </summary>
    private float mBackgroundScrollDistance;

    /// <summary>
    /// Swipe clamp limit. Each swipe raises it by one spacing, and PlayUpdate resets it to 0 when a
    /// movement finishes.
    /// </summary>
    private float mBackgroundScrollMaxDistance;


    private GameDressEffectType mDressEffectType;

    /// <summary>
    /// Number of GameDressEffectType names, used as the modulus when the effect button cycles.
    /// </summary>
    private int mDressEffectCount;


#region Delegate Methods

    private void OnDressHudPanelAppeared(UIDressPanel pPanel)
    {
    }

    private void OnDressHudPanelDisappeared(UIDressPanel pPanel)
    {
    }

    /// <summary>
    /// Buttons act only in PhotoPlay and only when both HUD panels are fully shown, not while they
    /// are appearing or disappearing. The cast holds because InitUIs subscribes only
    /// UIDressHudButtonItem objects.
    /// </summary>
    private void OnDressHudItemClicked(UIDressItem pItem)
    {
        if (mPlayStatus != PlayStatus.PhotoPlay)
        {
            return;
        }

        if (!IsUIsShowed())
        {
            return;
        }

        UIDressHudButtonItem pHudItem = (UIDressHudButtonItem)pItem;

        switch (pHudItem.buttonId)
        {
            case GameHudButtonId.Scene_Dress:
                mMainController.WillSwitchNextScene(GameSceneId.Dress);
                PlayEnd();
                break;

            // Raising the target by one spacing moves the strip right, bringing the left neighbour
            // to the centre. Repeated clicks add up before the ease finishes.
            case GameHudButtonId.Photo_PrevBackground:
                mBackgroundIsMoving = true;
                mBackgroundScrollTotalTime = 3.0f;
                mBackgroundScrollTime = 0.0f;
                mBackgroundScrollTargetDistance += mBackgroundSpacingX;
                break;

            case GameHudButtonId.Photo_NextBackground:
                mBackgroundIsMoving = true;
                mBackgroundScrollTotalTime = 3.0f;
                mBackgroundScrollTime = 0.0f;
                mBackgroundScrollTargetDistance -= mBackgroundSpacingX;
                break;

            case GameHudButtonId.Photo_Shoot:
                // Only one capture may run. OnScreenshotProcessFinished clears the field so
                // shooting works again.
                if (mGameScreenshotCapture != null)
                {
                    return;
                }
                {
                    GameObject pWidgetObject = Instantiate(Resources.Load(screenshotCaptureObjectPrefabName)) as GameObject;
                    if (pWidgetObject != null)
                    {
                        mGameScreenshotCapture = pWidgetObject.GetComponent<GameScreenshotCapture>();
                        mGameScreenshotCapture.onScreenshotProcessFinished += OnScreenshotProcessFinished;
                        // PhotoShare blocks gestures and buttons, and ProcessBackEvent forwards
                        // Back to the capture.
                        mPlayStatus = PlayStatus.PhotoShare;
                    }
                }
                break;

            case GameHudButtonId.Photo_Album:
                {
                    // Status is set before the picker starts. BackgroundPickedFromPhotoAlbum
                    // restores PhotoPlay whether or not an image was chosen.
                    mPlayStatus = PlayStatus.PhotoAlbum;
                    // The picker is anchored at the album button's screen position. It stays at
                    // zero if the button or its camera is not found.
                    Vector2 pAnchorScreenPos = Vector2.zero;
                    if (mUiDressHudPhotoAlbumButton != null)
                    {
                        Camera pCurrentCamera = NGUITools.FindCameraForLayer(mUiDressHudPhotoAlbumButton.gameObject.layer);
                        if (pCurrentCamera != null)
                        {
                            pAnchorScreenPos = pCurrentCamera.WorldToScreenPoint(mUiDressHudPhotoAlbumButton.transform.position);
                        }
                    }
                    StartCoroutine(GamePluginManager.ShareManager.PhotoAlbumPickImage(pAnchorScreenPos, BackgroundPickedFromPhotoAlbum));
                    break;
                }

            case GameHudButtonId.Photo_Pose:
                mMainController.SwitchCharacterAnimation();
                break;

            case GameHudButtonId.Photo_Effect:
                // Steps to the next enum value by integer index and wraps to 0 after the last of
                // mDressEffectCount names.
                mDressEffectType = (GameDressEffectType)((int)(mDressEffectType + 1) % mDressEffectCount);
                switch (mDressEffectType)
                {
                    // Every value other than Suit shows the dressed effect.
                    case GameDressEffectType.Dressed:
                    default:
                        mMainController.DressShowPhotoDressedEffect();
                        break;

                    case GameDressEffectType.Suit:
                        mMainController.DressShowPhotoSuitEffect();
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Pressing only toggles the item's selected look, under the same status and panel checks as
    /// clicks.
    /// </summary>
    private void OnDressHudItemPressed(UIDressItem pItem, bool pIsDown)
    {
        if (mPlayStatus != PlayStatus.PhotoPlay)
        {
            return;
        }

        if (!IsUIsShowed())
        {
            return;
        }

        pItem.Selected = pIsDown;
    }

    /// <summary>
    /// Gestures act only in PhotoPlay and only when the touch belongs to the main camera rather
    /// than a UI camera. The object under the start position decides whether the character or the
    /// strip is dragged.
    /// </summary>
    private void OnSceneDragBegin(Vector2 pFingerPos, Vector2 pStartPos)
    {
        if (mPlayStatus != PlayStatus.PhotoPlay)
        {
            return;
        }

        if (UICamera.currentCamera != mMainCamera)
        {
            return;
        }

        GameObject pHitObject = mMainController.PickObject(pStartPos);
        if (pHitObject == mMainController.MainCharacterRoot)
        {
            mCharacterRootIsMoving = true;

            // Storing the offset from the root to the touched point keeps the character from
            // jumping so its origin sits under the finger.
            mHitPointPos = mMainController.GetWorldPos(pFingerPos, mCharacterRootTrans.position.z);
            mHitPointOffset = mHitPointPos - mCharacterRootTrans.position;
        }
        else if (pHitObject == mMainController.MainBackgroundRoot)
        {
            mBackgroundIsDragging = true;
            // Setting moving with a fresh timer makes PlayUpdate ease back toward the unchanged
            // target after release. For example, a 1.5-unit drag with target 0 glides back 1.5
            // units unless a swipe sets a new target.
            mBackgroundIsMoving = true;
            mBackgroundScrollTotalTime = 3.0f;
            mBackgroundScrollTime = 0.0f;

            mHitPointPos = mMainController.GetWorldPos(pFingerPos, mBackgroundRootTrans.position.z);
        }
    }

    /// <summary>
    /// No status check is made here: only the flags set in the begin handler allow any movement.
    /// </summary>
    private void OnSceneDragMove(Vector2 pFingerPos, Vector2 pDelta)
    {
        if (mCharacterRootIsMoving)
        {
            mCharacterRootTrans.position = mMainController.GetWorldPos(pFingerPos, mHitPointPos.z) - mHitPointOffset;
        }
        else if (mBackgroundIsDragging)
        {
            Vector3 pHitPosNow = mMainController.GetWorldPos(pFingerPos, mHitPointPos.z);
            // Locking y to the start value limits the strip to horizontal movement.
            pHitPosNow.y = mHitPointPos.y;
            mHitPointOffset = pHitPosNow - mHitPointPos;

            // Accumulating the drag keeps mBackgroundScrollDistance in step with the strip's real
            // offset, so the later ease starts from the right place.
            mBackgroundScrollDistance += mHitPointOffset.x;
            
            mHitPointPos = pHitPosNow;
            MoveBackground(mHitPointOffset);
        }
    }

    private void OnSceneDragEnd(Vector2 pFingerPos)
    {
        if (mCharacterRootIsMoving)
        {
            mCharacterRootIsMoving = false;
            // The asset manager is told a drag gesture was used, whether the character or the
            // strip was dragged.
            mAssetManager.GestureDragUsed();
        }
        else if (mBackgroundIsDragging)
        {
            mBackgroundIsDragging = false;
            mAssetManager.GestureDragUsed();
        }
    }

    private void OnSceneTwoFingerDragBegin(Vector2 pFingerPos, Vector2 pStartPos)
    {
        if (mPlayStatus != PlayStatus.PhotoPlay)
        {
            return;
        }

        if (UICamera.currentCamera != mMainCamera)
        {
            return;
        }

        // A two-finger drag during a pinch is ignored, so rotation and scaling never run at the same time.
        if (mCharacterRootIsScaling)
        {
            return;
        }

        GameObject pHitObject = mMainController.PickObject(pStartPos);
        if (pHitObject == mMainController.MainCharacterRoot)
        {
            mCharacterIsRotating = true;
        }
    }

    private void OnSceneTwoFingerDragMove(Vector2 pFingerPos, Vector2 pDelta)
    {
        if (mCharacterIsRotating)
        {
            // Rotates the character transform, not the root, around Y by the horizontal finger
            // delta, so the root's position and scale from drag and pinch are untouched.
            mCharacterTrans.Rotate(0.0f, -pDelta.x, 0.0f);
        }
    }

    private void OnSceneTwoFingerDragEnd(Vector2 pFingerPos)
    {
        if (mCharacterIsRotating)
        {
            mCharacterIsRotating = false;
            mAssetManager.GestureTwoFingerDragUsed();
        }
    }

    private void OnScenePinchBegin(Vector2 pFingerPos1, Vector2 pFingerPos2)
    {
        if (mPlayStatus != PlayStatus.PhotoPlay)
        {
            return;
        }

        if (UICamera.currentCamera != mMainCamera)
        {
            return;
        }

        // An ongoing rotation is ended first, so rotation and scaling never overlap.
        if (mCharacterIsRotating)
        {
            OnSceneTwoFingerDragEnd(pFingerPos1);
        }
        
        // The pinch centre, the midpoint of both fingers, is used for hit testing and as the fixed
        // point of scaling.
        Vector3 pFingerPos = (pFingerPos1 + pFingerPos2) / 2;
        GameObject pHitObject = mMainController.PickObject(pFingerPos);
        if (pHitObject == mMainController.MainCharacterRoot)
        {
            mCharacterRootIsScaling = true;

            mHitPointPos = mMainController.GetWorldPos(pFingerPos, mCharacterRootTrans.position.z);
            mHitPointOffset = mHitPointPos - mCharacterRootTrans.position;
        }
    }

    private void OnScenePinchMove(Vector2 pFingerPos1, Vector2 pFingerPos2, float pDelta)
    {
        if (mCharacterRootIsScaling)
        {
            // Each unit of pinch delta changes scale by 0.8%, clamped to 0.5 to 3. For example,
            // delta 25 at scale 1 gives 1.2. Only x is read because the scale is kept uniform.
            float pNewScale = Mathf.Clamp(mCharacterRootTrans.localScale.x * (1.0f + pDelta * 0.008f), 0.5f, 3.0f);
            // Scaling the offset by the same ratio, then placing the root at the hit point minus
            // it, keeps the world point under the pinch centre fixed. At the clamp the ratio is 1
            // and nothing moves.
            mHitPointOffset *= pNewScale / mCharacterRootTrans.localScale.x;
            mCharacterRootTrans.localScale = Vector3.one * pNewScale;
            mCharacterRootTrans.position = mHitPointPos - mHitPointOffset;
        }
    }

    private void OnScenePinchEnd(Vector2 pFingerPos1, Vector2 pFingerPos2)
    {
        if (mCharacterRootIsScaling)
        {
            mCharacterRootIsScaling = false;
            mAssetManager.GesturePinchUsed();
        }
    }

    /// <summary>
    /// Only left and right swipes that start on the strip set a new snapped target. The swipe
    /// velocity decides both how far the strip goes and how long the ease takes.
    /// </summary>
    private void OnSceneSwipe(Vector2 pStartPos, FingerGestures.SwipeDirection pDirection, float pVelocity)
    {
        if (mPlayStatus != PlayStatus.PhotoPlay)
        {
            return;
        }

        if (UICamera.currentCamera != mMainCamera)
        {
            return;
        }

        GameObject pHitObject = mMainController.PickObject(pStartPos);
        if (pHitObject == mMainController.MainBackgroundRoot)
        {
            switch (pDirection)
            {
                case FingerGestures.SwipeDirection.Left:
                case FingerGestures.SwipeDirection.Right:
                    {
                        Vector3 pScreenPos = mMainController.MainCamera.WorldToScreenPoint(mBackgroundRootTrans.position);

                        // The duration falls from 3 seconds at 500 or less to 1 second at 1500 or
                        // more. For example, 1000 gives 4 - 2 = 2 seconds.
                        mBackgroundScrollTotalTime = 4.0f - Mathf.Clamp(pVelocity / 500.0f, 1.0f, 3.0f);
                        pVelocity *= 0.5f;
                        // Half the velocity is used as a screen-pixel offset from the strip root,
                        // then converted back to a world-space x delta.
                        pScreenPos.x += (pDirection == FingerGestures.SwipeDirection.Left) ? -pVelocity : pVelocity;

                        Vector3 pWorldPos = mMainController.GetWorldPos(pScreenPos, mBackgroundRootTrans.position.z);

                        float pDeltaX = pWorldPos.x - mBackgroundRootTrans.position.x;
                        // Adding the distance already dragged makes the target relative to where
                        // this movement began, matching PlayUpdate's bookkeeping.
                        pDeltaX += mBackgroundScrollDistance;
                        // Rounds to a whole number of spacings so the strip always comes to rest
                        // with a background centred. With spacing 2, a delta of 2.9 becomes 2.
                        mBackgroundScrollTargetDistance = Mathf.Round(pDeltaX / mBackgroundSpacingX) * mBackgroundSpacingX;

                        // Each swipe widens the allowed range by one spacing. The first swipe can
                        // reach at most ±1 spacing, and a second swipe before the movement ends
                        // can reach ±2.
                        mBackgroundScrollMaxDistance += mBackgroundSpacingX;
                        mBackgroundScrollTargetDistance = Mathf.Clamp(mBackgroundScrollTargetDistance, -mBackgroundScrollMaxDistance, mBackgroundScrollMaxDistance);

                        mBackgroundScrollTime = 0.0f;
                    }
                    break;
            }
        }
    }

#endregion


#region Overrides

    /// <summary>
    /// Back is handled only while the scene plays. In PhotoPlay it returns to the Dress scene, in
    /// PhotoShare it goes to the capture, and in PhotoAlbum or None it is ignored.
    /// </summary>
    protected override void ProcessBackEvent()
    {
        if (mSceneStatus != SceneStatus.ScenePlay)
        {
            return;
        }

        switch (mPlayStatus)
        {
            case PlayStatus.PhotoPlay:
                mMainController.WillSwitchNextScene(GameSceneId.Dress);
                PlayEnd();
                break;

            case PlayStatus.PhotoShare:
                if (mGameScreenshotCapture != null)
                {
                    mGameScreenshotCapture.ProcessBackEvent();
                }
                break;
        }
    }

    protected override void Init()
    {
        base.Init();

        Dictionary<string, DressBackgroundBundleRefData> pBackgroundDatas = mAssetManager.BackgroundBundleDatas;

        string[] pPriorityBackgroundNames = mMainController.DressPriorityBackgroundNames;
        string pSelectedBackgroundName = null;
        int pSelectedBackgroundIndex = 0;
        // A random name from the priority list wins. Only when there is none is a random index
        // over all backgrounds used instead.
        if (pPriorityBackgroundNames != null && pPriorityBackgroundNames.Length > 0)
        {
			pSelectedBackgroundName = pPriorityBackgroundNames[UnityEngine.Random.Range(0, pPriorityBackgroundNames.Length)];
        }
        if (pSelectedBackgroundName == null)
        {
			// Random.Range with integers excludes the upper bound, so the index is always a valid
			// position.
			pSelectedBackgroundIndex = UnityEngine.Random.Range(0, pBackgroundDatas.Count);
        }


        LinkedListNode<AssetRefData> pSelectedAssetDataNode = null;
        mBackgroundAssetDatas = new LinkedList<AssetRefData>();
        foreach (KeyValuePair<string, DressBackgroundBundleRefData> pBackgroundDataPair in pBackgroundDatas)
        {
            LinkedListNode<AssetRefData> pAssetDataNode = new LinkedListNode<AssetRefData>(pBackgroundDataPair.Value);
            mBackgroundAssetDatas.AddLast(pAssetDataNode);
            if (pSelectedBackgroundName != null)
            {
                if (pBackgroundDataPair.Key == pSelectedBackgroundName)
                {
                    pSelectedAssetDataNode = pAssetDataNode;
                }
            }
            else
            {
                // Counts down per entry, so the node reached when the index hits 0 is picked. For
                // example, index 2 selects the third entry in dictionary order.
                if (pSelectedBackgroundIndex == 0)
                {
                    pSelectedAssetDataNode = pAssetDataNode;
                }
                --pSelectedBackgroundIndex;
            }
        }

        // The centre background uses depth 0. Neighbours made in InitBackground use negative
        // depths on the left and positive depths on the right.
        SceneBackground pFirstSceneBackground = GenerateBackground(sceneBackgroundObjectPrefab, pSelectedAssetDataNode, 0, true);

        // 隐藏掉多余的背景图片
        pFirstSceneBackground.UiBackground.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

        mCurrBackgroundNode = new LinkedListNode<SceneBackground>(pFirstSceneBackground);
        mShowedBackgrounds = new LinkedList<SceneBackground>();
        mShowedBackgrounds.AddLast(mCurrBackgroundNode);

        // Clamped so the preload loops and limit distances in InitBackground never use a negative
        // count.
        if (backgroundPreloadedMaxCountPreSide < 0)
        {
            backgroundPreloadedMaxCountPreSide = 0;
        }


        // Starts at Suit, so the first effect click moves to the value after Suit.
        mDressEffectType = GameDressEffectType.Suit;
        mDressEffectCount = Enum.GetNames(typeof(GameDressEffectType)).Length;
    }

    protected override void Clean()
    {
        // Asset data is released only when the scene is not retained, so a retained scene keeps
        // its background list for reuse.
        if (!IsSceneRetained)
        {
            for (LinkedListNode<AssetRefData> pAssetDataNode = mBackgroundAssetDatas.First; pAssetDataNode != null; pAssetDataNode = pAssetDataNode.Next)
            {
                pAssetDataNode.Value.CleanAllUnusedDatas();
            }
            mBackgroundAssetDatas.Clear();
        }
    }

    protected override bool SceneIsReady()
    {
        // 检测背景是否都已加载并更新好，才能开始播放
        for (LinkedListNode<SceneBackground> pShowedBackgroundNode = mShowedBackgrounds.First; pShowedBackgroundNode != null; pShowedBackgroundNode = pShowedBackgroundNode.Next)
        {
            if (!pShowedBackgroundNode.Value.BackgroundIsUpdated)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The gesture hint panel, deactivated in InitUIs, is activated and shown first. Input is then
    /// enabled by switching to PhotoPlay.
    /// </summary>
    protected override void PlayStart()
    {
        base.PlayStart();

        if (mUiDressHudGestureSubPanel.IsHided)
        {
            mUiDressHudGestureSubPanel.gameObject.SetActive(true);
            mUiDressHudGestureSubPanel.Appear();
        }

        mPlayStatus = PlayStatus.PhotoPlay;
    }

    protected override void PlayUpdate()
    {
        if (mBackgroundIsDragging)
        {
            return;
        }

        if (mBackgroundIsMoving)
        {
            // Exact equality is reached because Mathf.Lerp clamps t, so once the elapsed time
            // reaches the total the distance becomes the target. All scroll state, including the
            // swipe limit, is then reset for the next movement.
            if (mBackgroundScrollDistance == mBackgroundScrollTargetDistance)
            {
                mBackgroundScrollTime = 0.0f;
                mBackgroundScrollTargetDistance = 0.0f;
                mBackgroundScrollDistance = 0.0f;
                mBackgroundScrollMaxDistance = 0.0f;

                mBackgroundIsMoving = false;
            }
            else
            {
                mBackgroundScrollTime += Time.deltaTime;
                // Each frame lerps from the current distance rather than the start, with t growing
                // over time. This eases out quickly and ends by the total time. For example, with
                // a total of 3 seconds, t reaches 1 after 3 seconds.
                float pNewScrollDistance = Mathf.Lerp(mBackgroundScrollDistance, mBackgroundScrollTargetDistance, mBackgroundScrollTime / mBackgroundScrollTotalTime);
                Vector3 pDeltaPos = new Vector3(pNewScrollDistance - mBackgroundScrollDistance, 0.0f, 0.0f);
                mBackgroundScrollDistance = pNewScrollDistance;
            
                // Only the change since the last frame is applied, because MoveBackground moves
                // relative to the current positions.
                MoveBackground(pDeltaPos);
            }
        }
    }

    protected override void PlayEnd()
    {
        // Status is cleared before the base call so no button or gesture acts while the scene
        // ends.
        mPlayStatus = PlayStatus.None;

        if (!mUiDressHudGestureSubPanel.IsHided)
        {
            mUiDressHudGestureSubPanel.Disappear();
        }

        base.PlayEnd();
    }

    protected override IEnumerator ResumeScene(float pDuration)
    {
        float time = 0.0f;
        // Unity's Vector3 == compares approximately, and t reaches 1 after pDuration, so the loop
        // ends with the root back at its original position and scale. The base resume then runs
        // with zero duration.
        while (mCharacterRootTrans.position != mCharacterRootOriginPos || mCharacterRootTrans.localScale != mCharacterRootOriginScale)
        {
            yield return new WaitForEndOfFrame();

            time += Time.deltaTime;
            mCharacterRootTrans.position = Vector3.Lerp(mCharacterRootTrans.position, mCharacterRootOriginPos, time / pDuration);
            mCharacterRootTrans.localScale = Vector3.Lerp(mCharacterRootTrans.localScale, mCharacterRootOriginScale, time / pDuration);
        }

        yield return StartCoroutine(base.ResumeScene(0.0f));
    }

    protected override void InitBackground()
    {
        mBackground = mCurrBackgroundNode.Value.UiBackground;
        // Read after the centre background's scale has been normalised in
        // GenerateBackgroundUiTexture, so the spacing equals its displayed width.
        mBackgroundSpacingX = mBackground.transform.localScale.x;

        Vector3 pOriginPos = mBackground.transform.position;

        // With one background per side, spacing 2 and origin 0, the limits are -3.9995 and 3.9995
        // and the outer backgrounds start at -2 and 2. Shifting the strip by exactly one spacing
        // pushes an outer one past a limit despite float error.
        mFirstBackgroundLimitPosX = pOriginPos.x - mBackgroundSpacingX * (backgroundPreloadedMaxCountPreSide + 1) + 0.0005f;
        mLastBackgroundLimitPosX = pOriginPos.x + mBackgroundSpacingX * (backgroundPreloadedMaxCountPreSide + 1) - 0.0005f;

        for (int i = 0; i < backgroundPreloadedMaxCountPreSide; i++)
        {
            // Each new left background takes the asset before the current leftmost one, wrapping
            // to the ring's end, and sits one spacing further left.
            LinkedListNode<AssetRefData> pAssetDataNode = GetPrevAssetDataNode(mShowedBackgrounds.First.Value.LinkedAssetDataNode);
            SceneBackground pSceneBackground = GenerateBackground(sceneBackgroundObjectPrefab, pAssetDataNode, -(i + 1), true);

            pOriginPos.x -= mBackgroundSpacingX;
            pSceneBackground.UiBackground.transform.position = pOriginPos;

            mShowedBackgrounds.AddFirst(new LinkedListNode<SceneBackground>(pSceneBackground));
        }

        pOriginPos = mBackground.transform.position;

        for (int i = 0; i < backgroundPreloadedMaxCountPreSide; i++)
        {
            // Mirrors the left loop, taking the asset after the current rightmost one and placing
            // it one spacing further right.
            LinkedListNode<AssetRefData> pAssetDataNode = GetNextAssetDataNode(mShowedBackgrounds.Last.Value.LinkedAssetDataNode);
            SceneBackground pSceneBackground = GenerateBackground(sceneBackgroundObjectPrefab, pAssetDataNode, i + 1, true);

            pOriginPos.x += mBackgroundSpacingX;
            pSceneBackground.UiBackground.transform.position = pOriginPos;

            mShowedBackgrounds.AddLast(new LinkedListNode<SceneBackground>(pSceneBackground));
        }


        // The strip starts at rest with no pending scroll.
        mBackgroundScrollTime = 0.0f;
        mBackgroundScrollTargetDistance = 0.0f;
        mBackgroundScrollDistance = 0.0f;
        mBackgroundScrollMaxDistance = 0.0f;

        base.InitBackground();
    }

    protected override void CleanBackground()
    {
        // Each background releases its data through CleanBackground, and its object is destroyed.
        // Only then are the list cleared and the field set to null.
        for (LinkedListNode<SceneBackground> pShowedBackgroundNode = mShowedBackgrounds.First; pShowedBackgroundNode != null; pShowedBackgroundNode = pShowedBackgroundNode.Next)
        {
            SceneBackground pSceneBackground = pShowedBackgroundNode.Value;
            pSceneBackground.CleanBackground();
            Destroy(pSceneBackground.UiBackground.gameObject);
        }
        mShowedBackgrounds.Clear();
        mShowedBackgrounds = null;
    }

    protected override void InitUIs()
    {
        base.InitUIs();

        mUiRootObject.name = "UI Root (2D) - Photo";

        // 分拆UI分几个Panel管理
        // 左侧Panel
        GameObject pHudLeftPanelObject = GameObject.FindWithTag("UIPanel_HudLeft");
        // Panels are found by tag, so each tagged object must exist and carry a UIDressPanel.
        mUiDressHudLeftPanel = pHudLeftPanelObject.GetComponent<UIDressPanel>();

        mUiDressHudLeftPanel.onDressPanelAppeared += OnDressHudPanelAppeared;
        mUiDressHudLeftPanel.onDressPanelDisappeared += OnDressHudPanelDisappeared;

        // 右侧Panel
        GameObject pHudRightPanelObject = GameObject.FindWithTag("UIPanel_HudRight");
        mUiDressHudRightPanel = pHudRightPanelObject.GetComponent<UIDressPanel>();

        mUiDressHudRightPanel.onDressPanelAppeared += OnDressHudPanelAppeared;
        mUiDressHudRightPanel.onDressPanelDisappeared += OnDressHudPanelDisappeared;

        // 收集Panel中的item
        bool pSoundIsOn = mMainController.MusicIsOn;

        // Every HUD button in either panel sends clicks and presses to the shared handlers. Click
        // sounds follow the music setting as it stands when the UI is built.
        UIDressHudButtonItem[] pHudLeftItems = mUiDressHudLeftPanel.GetComponentsInChildren<UIDressHudButtonItem>();
        foreach (UIDressHudButtonItem pHudItem in pHudLeftItems)
        {
            pHudItem.onDressItemClicked += OnDressHudItemClicked;
            pHudItem.onDressItemPressed += OnDressHudItemPressed;

            UIButtonSound pButtonSound = pHudItem.GetComponent<UIButtonSound>();
            if (pButtonSound != null)
            {
                pButtonSound.enabled = pSoundIsOn;
            }

            // Only the left panel is searched for the album button, whose position anchors the
            // album picker.
            if (pHudItem.buttonId == GameHudButtonId.Photo_Album)
            {
                mUiDressHudPhotoAlbumButton = pHudItem;
            }
        }

        UIDressHudButtonItem[] pHudRightItems = mUiDressHudRightPanel.GetComponentsInChildren<UIDressHudButtonItem>();
        foreach (UIDressHudButtonItem pHudItem in pHudRightItems)
        {
            pHudItem.onDressItemClicked += OnDressHudItemClicked;
            pHudItem.onDressItemPressed += OnDressHudItemPressed;

            UIButtonSound pButtonSound = pHudItem.GetComponent<UIButtonSound>();
            if (pButtonSound != null)
            {
                pButtonSound.enabled = pSoundIsOn;
            }
        }

        // 手势引导
        GameObject pHudGestureSubPanelObject = GameObject.FindWithTag("UIPanel_HudLeft_Sub_Gesture");
        mUiDressHudGestureSubPanel = pHudGestureSubPanelObject.GetComponent<UIDressPanel>();

        // Kept inactive until PlayStart shows it. The gesture icons are added to it now.
        mUiDressHudGestureSubPanel.gameObject.SetActive(false);

        mAssetManager.AddUiGestureIcons(mSceneId, mUiDressHudGestureSubPanel.transform);
    }

    /// <summary>
    /// Both panels must be fully shown. A panel in transition counts as not shown, which blocks HUD
    /// buttons.
    /// </summary>
    protected override bool IsUIsShowed()
    {
        if (!mUiDressHudLeftPanel.IsShowed)
        {
            return false;
        }

        if (!mUiDressHudRightPanel.IsShowed)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// True only when both panels are fully hidden.
    /// </summary>
    protected override bool IsUIsHided()
    {
        if (!mUiDressHudLeftPanel.IsHided)
        {
            return false;
        }

        if (!mUiDressHudRightPanel.IsHided)
        {
            return false;
        }

        return true;
    }

    protected override void ShowUIs(bool pShow)
    {
        if (pShow)
        {
            mUiDressHudLeftPanel.Appear();
            mUiDressHudRightPanel.Appear();
        }
        else
        {
            mUiDressHudLeftPanel.Disappear();
            mUiDressHudRightPanel.Disappear();
        }
    }

    /// <summary>
    /// These are static FingerGestures events, so each handler added here must be removed in
    /// UnregisterTouchEvents or it keeps firing after the scene ends.
    /// </summary>
    protected override void RegisterTouchEvents()
    {
        FingerGestures.OnDragBegin += OnSceneDragBegin;
        FingerGestures.OnDragMove += OnSceneDragMove;
        FingerGestures.OnDragEnd += OnSceneDragEnd;

        FingerGestures.OnTwoFingerDragBegin += OnSceneTwoFingerDragBegin;
        FingerGestures.OnTwoFingerDragMove += OnSceneTwoFingerDragMove;
        FingerGestures.OnTwoFingerDragEnd += OnSceneTwoFingerDragEnd;

        FingerGestures.OnPinchBegin += OnScenePinchBegin;
        FingerGestures.OnPinchMove += OnScenePinchMove;
        FingerGestures.OnPinchEnd += OnScenePinchEnd;

        FingerGestures.OnSwipe += OnSceneSwipe;
    }

    protected override void UnregisterTouchEvents()
    {
        FingerGestures.OnDragBegin -= OnSceneDragBegin;
        FingerGestures.OnDragMove -= OnSceneDragMove;
        FingerGestures.OnDragEnd -= OnSceneDragEnd;

        FingerGestures.OnTwoFingerDragBegin -= OnSceneTwoFingerDragBegin;
        FingerGestures.OnTwoFingerDragMove -= OnSceneTwoFingerDragMove;
        FingerGestures.OnTwoFingerDragEnd -= OnSceneTwoFingerDragEnd;

        FingerGestures.OnPinchBegin -= OnScenePinchBegin;
        FingerGestures.OnPinchMove -= OnScenePinchMove;
        FingerGestures.OnPinchEnd -= OnScenePinchEnd;

        FingerGestures.OnSwipe -= OnSceneSwipe;
    }

#endregion


#region Private Methods

    private SceneBackground GenerateBackground(GameObject pPrefab, LinkedListNode<AssetRefData> pAssetDataNode, int pDepth, bool pNormalizeScale)
    {
        UITexture pNewBackgroundUiTexture = GenerateBackgroundUiTexture(pPrefab, pDepth, pNormalizeScale);
        return new SceneBackground(pNewBackgroundUiTexture, pAssetDataNode);
    }

    /// <summary>
    /// Returns null if the prefab does not instantiate or has no UITexture. The material is copied
    /// so per-background colour changes, such as the alpha set in Init, do not touch the shared
    /// material. The texture is cleared, and the object is placed at its parent's local origin
    /// under the background root.
    /// </summary>
    private UITexture GenerateBackgroundUiTexture(GameObject pPrefab, int pDepth, bool pNormalizeScale)
    {
        GameObject pNewBackgroundObject = Instantiate(pPrefab) as GameObject;
        if (!pNewBackgroundObject)
        {
            return null;
        }

        UITexture pNewBackgroundUiTexture = pNewBackgroundObject.GetComponent<UITexture>();
        if (!pNewBackgroundUiTexture)
        {
            return null;
        }

        pNewBackgroundUiTexture.material = new Material(pNewBackgroundUiTexture.material);
        pNewBackgroundUiTexture.mainTexture = null;
        pNewBackgroundUiTexture.material.color = Color.white;
        pNewBackgroundUiTexture.depth = pDepth;

        pNewBackgroundUiTexture.transform.parent = mBackgroundRootTrans;
        pNewBackgroundUiTexture.transform.localPosition = Vector3.zero;
        pNewBackgroundUiTexture.transform.localEulerAngles = Vector3.zero;

        if (pNormalizeScale)
        {
            mMainController.NormalizeTextureScale(pNewBackgroundUiTexture, 1.0f, 0.02f);
        }

        return pNewBackgroundUiTexture;
    }

    /// <summary>
    /// All shown backgrounds move together. Then any background past a limit is recycled to the
    /// opposite end, repeating while the new end is still out of bounds. This lets one large shift
    /// recycle several backgrounds.
    /// </summary>
    private void MoveBackground(Vector3 pDeltaPos)
    {
        for (LinkedListNode<SceneBackground> pBackgroundNode = mShowedBackgrounds.First; pBackgroundNode != null; pBackgroundNode = pBackgroundNode.Next)
        {
            pBackgroundNode.Value.UiBackground.transform.position += pDeltaPos;
        }

        Vector3 pPosition = mShowedBackgrounds.First.Value.UiBackground.transform.position;
        while (pPosition.x < mFirstBackgroundLimitPosX)
        {
            LinkedListNode<SceneBackground> pFirstSceneBackgroundNode = mShowedBackgrounds.First;
            mShowedBackgrounds.RemoveFirst();

            // With no neighbour shown (a count of 0 per side), the background is placed relative
            // to itself.
            SceneBackground pLastSceneBackground = (mShowedBackgrounds.Last != null) ? mShowedBackgrounds.Last.Value : pFirstSceneBackgroundNode.Value;
            Vector3 pLastPosition = pLastSceneBackground.UiBackground.transform.position;
            pLastPosition.x += mBackgroundSpacingX;

            // The recycled background takes the asset after the new last one's, keeping the ring
            // order across the strip. For example, shown positions -4, -2, 0 with limit -3.9995
            // move the first background to 2.
            pFirstSceneBackgroundNode.Value.SwitchLinkedAssetDataNode(GetNextAssetDataNode(pLastSceneBackground.LinkedAssetDataNode));

            pFirstSceneBackgroundNode.Value.UiBackground.transform.position = pLastPosition;

            mShowedBackgrounds.AddLast(pFirstSceneBackgroundNode);

            // The current node moves right, staying in the middle slot as the left end is
            // recycled.
            if (mCurrBackgroundNode.Next != null)
            {
                mCurrBackgroundNode = mCurrBackgroundNode.Next;
                mBackground = mCurrBackgroundNode.Value.UiBackground;
                mBackgroundTrans = mBackground.transform;
            }

            pPosition = mShowedBackgrounds.First.Value.UiBackground.transform.position;
        }

        pPosition = mShowedBackgrounds.Last.Value.UiBackground.transform.position;
        while (pPosition.x > mLastBackgroundLimitPosX)
        {
            LinkedListNode<SceneBackground> pLastSceneBackgroundNode = mShowedBackgrounds.Last;
            mShowedBackgrounds.RemoveLast();

            SceneBackground pFirstSceneBackground = (mShowedBackgrounds.First != null) ? mShowedBackgrounds.First.Value : pLastSceneBackgroundNode.Value;
            Vector3 pFirstPosition = pFirstSceneBackground.UiBackground.transform.position;
            pFirstPosition.x -= mBackgroundSpacingX;

            // Mirror of the left case: the recycled background takes the asset before the first
            // one's and moves one spacing left of it.
            pLastSceneBackgroundNode.Value.SwitchLinkedAssetDataNode(GetPrevAssetDataNode(pFirstSceneBackground.LinkedAssetDataNode));

            pLastSceneBackgroundNode.Value.UiBackground.transform.position = pFirstPosition;

            mShowedBackgrounds.AddFirst(pLastSceneBackgroundNode);

            // The current node moves left, staying in the middle slot as the right end is
            // recycled.
            if (mCurrBackgroundNode.Previous != null)
            {
                mCurrBackgroundNode = mCurrBackgroundNode.Previous;
                mBackground = mCurrBackgroundNode.Value.UiBackground;
                mBackgroundTrans = mBackground.transform;
            }

            pPosition = mShowedBackgrounds.Last.Value.UiBackground.transform.position;
        }
    }

    /// <summary>
    /// Wraps from the last asset to the first. With one asset, the node itself is returned.
    /// </summary>
    private LinkedListNode<AssetRefData> GetNextAssetDataNode(LinkedListNode<AssetRefData> pAssetDataNode)
    {
        if (pAssetDataNode.Next == null)
        {
            return mBackgroundAssetDatas.First;
        }
        return pAssetDataNode.Next;
    }

    /// <summary>
    /// Wraps from the first asset to the last. With one asset, the node itself is returned.
    /// </summary>
    private LinkedListNode<AssetRefData> GetPrevAssetDataNode(LinkedListNode<AssetRefData> pAssetDataNode)
    {
        if (pAssetDataNode.Previous == null)
        {
            return mBackgroundAssetDatas.Last;
        }
        return pAssetDataNode.Previous;
    }

    /// <summary>
    /// Clearing the capture allows the next shot. The asset cleanup request and the return to
    /// PhotoPlay follow.
    /// </summary>
    private void OnScreenshotProcessFinished()
    {
        mGameScreenshotCapture = null;
        mMainController.RequestCleanAssets();
        mPlayStatus = PlayStatus.PhotoPlay;
    }

    /// <summary>
    /// A null texture, as on cancel, only restores PhotoPlay. Otherwise the picked image is
    /// inserted into the ring right after the current background's asset and shown at the centre.
    /// </summary>
    private void BackgroundPickedFromPhotoAlbum(TextureRefData pTextureData)
    {
        if (pTextureData != null)
        {
            SceneBackground pCurrSceneBackground = null;
            // Each background left of the current one moves to its next asset, so the strip stays
            // contiguous. For example, left P, current X and right N become left X, current new
            // and right N, with the ring reading P, X, new, N.
            for (LinkedListNode<SceneBackground> pBackgroundNode = mShowedBackgrounds.First; pBackgroundNode != mCurrBackgroundNode; pBackgroundNode = pBackgroundNode.Next)
            {
                pCurrSceneBackground = pBackgroundNode.Value;
                pCurrSceneBackground.SwitchLinkedAssetDataNode(GetNextAssetDataNode(pCurrSceneBackground.LinkedAssetDataNode));
            }

            pCurrSceneBackground = mCurrBackgroundNode.Value;
            LinkedListNode<AssetRefData> pNewAssetDataNode = new LinkedListNode<AssetRefData>(pTextureData);
            mBackgroundAssetDatas.AddAfter(pCurrSceneBackground.LinkedAssetDataNode, pNewAssetDataNode);

            pCurrSceneBackground.SwitchLinkedAssetDataNode(pNewAssetDataNode);
        }
        mPlayStatus = PlayStatus.PhotoPlay;
    }

#endregion
}
