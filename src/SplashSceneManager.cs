/*
 * Shows a localized splash image with a loading bar, then moves on to the main scene. InitUIs
 * finds the bar by tag, finds the screen mask under the bar's parent, and loads the splash texture
 * into that mask. Callers push progress through LoadingProgress; a value of 1 or more starts
 * SplashEnd, which waits one second, picks the Main scene and ends play. CleanBackground detaches
 * the texture and unloads it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Splash scene manager component.
/// </summary>
[AddComponentMenu("Game/Global/Scene Manager - Splash")]
public class SplashSceneManager : GameSceneManager
{
	// Loading bar control.
	private UILoadingBar mLoadingBar = null;
	
	// Splash background.
	private UIScreenMask mUiSplash = null;
	
	private Texture2D mSplashTexture = null;
	
	protected override void CleanBackground()
	{
		UITexture tSplash = mUiSplash.MaskUiTexture;
		if (tSplash != null)
		{
			tSplash.mainTexture = null;
		}
		
		if (mSplashTexture != null)
		{
			// The texture came from Resources.Load in InitUIs, so it is released through
			// Resources; the mask texture is cleared first.
			Resources.UnloadAsset(mSplashTexture);
		}
		
		base.CleanUIs();
	}
	
	protected override void InitUIs()
	{
		base.InitUIs();
		
		mUiRootObject.name = "UI Root (2D) - Splash";
		
		// Get the loading bar component.
		GameObject uiPanelLoadingBar = GameObject.FindWithTag("UIPanel_LoadingBar");
		mLoadingBar = uiPanelLoadingBar.GetComponent<UILoadingBar>();
		mLoadingBar.BarValue = 0.0f;
		
		// Get the splash (background) screen mask component.
		mUiSplash = uiPanelLoadingBar.transform.parent.GetComponentInChildren<UIScreenMask>();
		
		UITexture tSplash = mUiSplash.MaskUiTexture;
		if (tSplash != null)
		{
			mSplashTexture = (Resources.Load(Localization.Localize("game_splash"), typeof(Texture2D)) as Texture2D);
			
			tSplash.mainTexture = mSplashTexture;
			tSplash.MakePixelPerfect();
			
			tSplash.material.color = Color.white;
		}
	}
	
	protected override void CleanUIs()
	{
		mLoadingBar.gameObject.SetActive(false);
	}
	
	public float LoadingProgress
	{
		set
		{
			mLoadingBar.BarValue = value;
			
			// Reaching 1.0 starts the one-second wait in SplashEnd, and the bar shows the full
			// value in the meantime.
			if (value >= 1.0f)
			{
				StartCoroutine(SplashEnd());
			}
		}
	}
	
	public IEnumerator SplashEnd()
	{
		yield return new WaitForSeconds(1.0f);
		
		mMainController.WillSwitchNextScene(GameSceneId.Main);
		
		// Hands the mask texture to the base class as mBackground before PlayEnd runs.
		mBackground = mUiSplash.MaskUiTexture;
		
		PlayEnd();
	}
}
