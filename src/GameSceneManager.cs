/*
 * A Unity base component that moves a scene through a per-frame state machine. It waits for
 * SceneIsReady, builds the background, contents and UI, fades the background in, and then runs
 * PlayUpdate until PlayEnd is called. It then hides the UI, restores the shared roots' transforms,
 * fades the background out and cleans up, reporting each phase start and end to MainController.
 * Subclasses override the virtual hooks. When IsSceneRetained is set, the fades, transform
 * snapshots and background and content setup and teardown are skipped, and only the UI is rebuilt.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Game/Global/Scene Manager - (Base)")]
public class GameSceneManager : MonoBehaviour
{
	/// <summary>
	/// States advance in declaration order. SceneExit returns to None, so the cycle restarts on a
	/// later frame once SceneIsReady is true again.
	/// </summary>
	protected enum SceneStatus
	{
		None = 0,
		SceneInit,
		SceneEnter,
		ScenePlay,
		SceneResume,
		SceneExit
	}
	/// <summary>
	/// Only Update, PlayStart and PlayEnd change this value.
	/// </summary>
	protected SceneStatus mSceneStatus = SceneStatus.None;

	protected MainController mMainController;
	protected DressAssetManager mAssetManager;

	protected Camera			mMainCamera;
	protected Transform			mMainCameraTrans;
	protected Transform			mSceneContentRootTrans;
	protected Transform			mCharacterRootTrans;
	protected Transform			mCharacterTrans;
	protected Transform			mBackgroundRootTrans;

	// scene UI
	public GameObject	uiRootObjectPrefab;
	protected GameObject	mUiRootObject;

	// scene background
	protected UITexture		mBackground;
	protected Transform		mBackgroundTrans;
	/// <summary>
	/// True while EaseBackground runs; SceneEnter and SceneExit wait on it. Update clears it before
	/// maybe starting a fade, so a retained scene, which starts none, does not wait.
	/// </summary>
	protected bool			mBackgroundIsEasing;

	// scene ID
	protected GameSceneId	mSceneId;
	public GameSceneId SceneId
	{
		set		{ mSceneId = value; }
		get		{ return mSceneId; }
	}

	// scene retain flag
	protected bool			mSceneIsRetained;
	public bool IsSceneRetained
	{
		set		{ mSceneIsRetained = value; }
		get		{ return mSceneIsRetained; }
	}

	// scene resume flag
	protected bool			mSceneIsResumed;
	protected bool IsSceneResumed()
	{
		return mSceneIsResumed;
	}

	// scene root position & scale
	protected Vector3		mSceneContentRootOriginPos;
	protected Vector3		mSceneContentRootOriginScale;
	protected Vector3		mCharacterRootOriginPos;
	protected Vector3		mCharacterRootOriginScale;
	protected Vector3		mBackgroundRootOriginPos;
	protected Vector3		mBackgroundRootOriginScale;

	// methods
	void Start()
	{
		Init();
	}

	void OnDestroy()
	{
		Clean();
	}

	void OnEnable()
	{
		RegisterTouchEvents();
	}

	void OnDisable()
	{
		UnregisterTouchEvents();
	}

	void Update()
	{
		switch ( mSceneStatus )
		{
			case SceneStatus.None:
				{
					if ( !SceneIsReady() )
						break;

					mSceneStatus = SceneStatus.SceneInit;
				}
				break;
			case SceneStatus.SceneInit:
				{
					InitScene();
					mBackgroundIsEasing = false;
					if ( !IsSceneRetained )
						StartCoroutine( EaseBackground( 3.0f, true ) );
					ShowUIs( true );
					mSceneStatus = SceneStatus.SceneEnter;

					mMainController.OnSceneEnterStarted( this );
				}
				break;
			case SceneStatus.SceneEnter:
				{
					// Only PlayStart moves the state to ScenePlay. An override must call the base
					// or set the state itself, or this branch, with its OnSceneEnterEnded call,
					// repeats every frame.
					if ( mBackgroundIsEasing )
						break;

					if ( !IsUIsShowed() )
						break;

					PlayStart();

					mMainController.OnSceneEnterEnded( this );
				}
				break;
			// The only way out of ScenePlay is PlayEnd, which switches to SceneResume.
			case SceneStatus.ScenePlay:
				{
					PlayUpdate();
				}
				break;
			case SceneStatus.SceneResume:
				{
					// This waits for the UI to be hidden and for mSceneIsResumed. CleanScene later
					// calls CleanUIs again, which does nothing then because mUiRootObject is
					// already null.
					if ( !IsUIsHided() )
						break;
					if ( !IsSceneResumed() )
						break;

					CleanUIs();
					mBackgroundIsEasing = false;
					if ( !IsSceneRetained )
						StartCoroutine( EaseBackground( 3.0f, false ) );
					mSceneStatus = SceneStatus.SceneExit;

					mMainController.OnSceneExitStarted( this );
				}
				break;
			case SceneStatus.SceneExit:
				{
					if ( mBackgroundIsEasing )
						break;

					CleanScene();
					mSceneStatus = SceneStatus.None;

					mMainController.OnSceneExitEnded( this );
				}
				break;
		}

		// The back key is checked in every state, but ProcessBackEvent ignores it outside
		// ScenePlay.
		if ( GamePluginManager.ShareManager.BackKeyIsTouched )
			ProcessBackEvent();
	}

	virtual protected void ProcessBackEvent()
	{
		if ( mSceneStatus != SceneStatus.ScenePlay )
			return;

		mMainController.WantEndGame();
	}

	/// <summary>
	/// Called from Start, so the cached references exist before the first Update reaches InitScene.
	/// </summary>
	virtual protected void Init()
	{
		// get main controller instance
		mMainController = MainController.SharedController;
		mAssetManager = DressAssetManager.SharedManager;

		// get other instances
		mMainCamera = mMainController.MainCamera;
		mMainCameraTrans = mMainCamera.transform;
		mSceneContentRootTrans = mMainController.MainSceneContentRoot.transform;
		mCharacterRootTrans = mMainController.MainCharacterRoot.transform;
		mCharacterTrans = mMainController.MainCharacter.transform;
		mBackgroundRootTrans = mMainController.MainBackgroundRoot.transform;
	}

	virtual protected void Clean()
	{
	}

	virtual protected bool SceneIsReady()
	{
		return true;
	}
	
	virtual protected void PlayStart()
	{
		mSceneStatus = SceneStatus.ScenePlay;
	}

	virtual protected void PlayUpdate()
	{
	}

	/// <summary>
	/// A retained scene counts as resumed at once. Otherwise mSceneIsResumed stays false until
	/// ResumeScene has restored the root transforms.
	/// </summary>
	virtual protected void PlayEnd()
	{
		ShowUIs( false );
		mSceneIsResumed = true;
		if ( !IsSceneRetained )
		{
			mSceneIsResumed = false;
			StartCoroutine( ResumeScene( 2.0f ) );
		}
		mSceneStatus = SceneStatus.SceneResume;
	}

	protected void InitScene()
	{
		// The snapshot is taken before InitBackground and InitContents, so it holds the roots'
		// state before this scene changes them.
		if ( !IsSceneRetained )
		{
			// record scene root default position & scale
			mSceneContentRootOriginPos = mSceneContentRootTrans.position;
			mSceneContentRootOriginScale = mSceneContentRootTrans.localScale;
			mCharacterRootOriginPos = mCharacterRootTrans.position;
			mCharacterRootOriginScale = mCharacterRootTrans.localScale;
			mBackgroundRootOriginPos = mBackgroundRootTrans.position;
			mBackgroundRootOriginScale = mBackgroundRootTrans.localScale;

			// init background
			InitBackground();

			// init scene contents
			InitContents();
		}

		// init scene UI
		InitUIs();
	}

	protected void CleanScene()
	{
		// clean scene UI
		CleanUIs();

		if ( !IsSceneRetained )
		{
			// clean scene contents
			CleanContents();

			// clean background
			CleanBackground();
		}
	}

	/// <summary>
	/// This restores every snapshot at once on the coroutine's first step, sets the resumed flag,
	/// and then yields for one frame.
	/// </summary>
	virtual protected IEnumerator ResumeScene( float pDuration )
	{
		// reset scene root default position & scale
		mSceneContentRootTrans.position = mSceneContentRootOriginPos;
		mSceneContentRootTrans.localScale = mSceneContentRootOriginScale;
		mCharacterRootTrans.position = mCharacterRootOriginPos;
		mCharacterRootTrans.localScale = mCharacterRootOriginScale;
		mBackgroundRootTrans.position = mBackgroundRootOriginPos;
		mBackgroundRootTrans.localScale = mBackgroundRootOriginScale;

		mSceneIsResumed = true;
		yield return null;
	}

	virtual protected void InitBackground()
	{
		// mBackground is only set by subclasses; without it no collider is configured and the
		// fades receive a null texture.
		if ( mBackground )
		{
			// get background transform
			mBackgroundTrans = mBackground.transform;

			// background is transparent now
			mBackground.material.color = new Color( 1, 1, 1, 0 );

			// active the collider to intercept the touch event
			BoxCollider backgroundCollider = (BoxCollider)mMainController.MainBackgroundRoot.collider;
			if ( !backgroundCollider )
				backgroundCollider = mMainController.MainBackgroundRoot.AddComponent<BoxCollider>();
			if ( !backgroundCollider )
				return;

			// set intercept area size
			backgroundCollider.center = Vector3.zero;
			// The collider matches the background's scale with signs dropped, so a scale of (-2,
			// 3, 1) gives a size of (2, 3, 0).
			Vector3 size = mBackground.transform.localScale;
			size.x = Mathf.Abs( size.x );
			size.y = Mathf.Abs( size.y );
			size.z = 0;
			backgroundCollider.size = size;
		}
	}

	virtual protected void CleanBackground()
	{
	}

	/// <summary>
	/// pEasingIn is true on scene enter and false on scene exit.
	/// </summary>
	protected IEnumerator EaseBackground( float pDuration, bool pEasingIn )
	{
		mBackgroundIsEasing = true;
		yield return StartCoroutine( mMainController.EaseUITexture( mBackground, pDuration, pEasingIn ) );
		mBackgroundIsEasing = false;
	}

	virtual protected void InitUIs()
	{
		if ( uiRootObjectPrefab )
			mUiRootObject = Instantiate( uiRootObjectPrefab ) as GameObject;
	}

	/// <summary>
	/// Nulling the reference makes a second call a no-op.
	/// </summary>
	virtual protected void CleanUIs()
	{
		if ( mUiRootObject )
		{
			Destroy( mUiRootObject );
			mUiRootObject = null;
		}
	}

	virtual protected bool IsUIsShowed()
	{
		return true;
	}

	virtual protected bool IsUIsHided()
	{
		return true;
	}

	virtual protected void ShowUIs( bool pShow )
	{
	}

	public GameObject UIRootObject
	{
		get		{ return mUiRootObject; }
	}

	virtual protected void InitContents()
	{
	}

	virtual protected void CleanContents()
	{
	}

	virtual protected void RegisterTouchEvents()
	{
	}

	virtual protected void UnregisterTouchEvents()
	{
	}
}
