/*
 * Runs the opening scene by overriding the background, UI and play hooks of GameSceneManager.
 * InitBackground finds the screen mask and HUD buttons under the UI root, wires their click and
 * press events, and sets every content panel except the background's own panel to alpha 0. ShowUIs
 * then fades those panels in or out through the EaseUIContent coroutine. PlayStart sets the
 * OpenPrepare status, and the next PlayUpdate moves to OpenPlay and brings in the start button
 * panel. Buttons respond only in OpenPlay, once no fade is running, the promotion view has
 * finished and the start panel is shown; the start button picks the Dress scene and ends play.
 */
using UnityEngine;
using System.Collections;

#region Open Scene Manager Component

/// <summary>
/// Open scene manager component.
/// </summary>
[AddComponentMenu("Game/Global/Scene Manager - Main")]
public class OpenSceneManager : GameSceneManager
{
	/// <summary>
	/// Sub-state within the scene's play phase. It is None before PlayStart and after PlayEnd,
	/// OpenPrepare for a single PlayUpdate, then OpenPlay while buttons respond.
	/// </summary>
	private enum PlayStatus
	{
		None,
		OpenPrepare,
		OpenPlay,
		OpenVerifyParentalGate
	}

	private PlayStatus mPlayStatus = PlayStatus.None;
	
	/// <summary>
	/// Screen mask found under the UI root. Its texture becomes mBackground, and its parent panel
	/// is the one panel the fades leave out.
	/// </summary>
	private UIScreenMask mUiScreenBackground = null;
	
	/// <summary>
	/// Holds every active UIPanel under the UI root, collected in InitBackground. CleanBackground
	/// sets it to null, and a running fade then stops at its next frame.
	/// </summary>
	private UIPanel[] mUiContentPanels = null;
	
	/// <summary>
	/// Panel of the Main_Start HUD button, assigned in InitBackground. The button handlers and
	/// ShowUIs(false) dereference it, so a start button must exist under the root.
	/// </summary>
	private UIDressPanel mUiStartButtonPanel = null;
	
	/// <summary>
	/// True while EaseUIContent runs. IsUIsShowed reports false meanwhile, so buttons ignore input
	/// in the middle of a fade.
	/// </summary>
	private bool mUiContentIsEasing = false;

	#region Hud Control Handlers
	
	/// <summary>
	/// Click handler shared by every HUD button. The three guards drop clicks outside OpenPlay,
	/// during a fade, before the promotion view has finished, and while the start panel is not
	/// fully shown.
	/// </summary>
	private void OnDressHudItemClicked(UIDressItem pItem)
	{
		if (mPlayStatus != PlayStatus.OpenPlay) return;
		
		if (!IsUIsShowed()) return;
		
		if (!mUiStartButtonPanel.IsShowed) return;
		
		// The cast holds because InitBackground subscribes only UIDressHudButtonItem instances to
		// this handler.
		UIDressHudButtonItem clickedItem = (UIDressHudButtonItem)pItem;
		
		switch (clickedItem.buttonId)
		{
			case GameHudButtonId.Main_Start:
				// The target scene is recorded first. PlayEnd then resets the status and hides the
				// more-apps view before the base class ends play.
				mMainController.WillSwitchNextScene(GameSceneId.Dress);
				
				PlayEnd();
			break;
			case GameHudButtonId.Main_Music:
				// Toggles music. The button shows as selected when music is off, which matches the
				// state set in InitBackground.
				mMainController.MusicIsOn = !mMainController.MusicIsOn;
				clickedItem.Selected = !mMainController.MusicIsOn;
			break;
		}
	}
	
	/// <summary>
	/// Mirrors the press state on the button's Selected look, under the same guards as clicks.
	/// </summary>
	private void OnDressHudItemPressed(UIDressItem pItem, bool pIsDown)
	{
		if (mPlayStatus != PlayStatus.OpenPlay) return;
		
		if (!IsUIsShowed()) return;
		
		if (!mUiStartButtonPanel.IsShowed) return;
		
		pItem.Selected = pIsDown;
	}
	
	#endregion

	#region Play Status Control
	
	/// <summary>
	/// Processes the back event.
	/// </summary>
	protected override void ProcessBackEvent()
	{
		// Back presses are ignored unless the scene status is ScenePlay.
		if (mSceneStatus != SceneStatus.ScenePlay) return;
	
		base.ProcessBackEvent();
	}
	
	/// <summary>
	/// Plays the start.
	/// </summary>
	protected override void PlayStart()
	{
		base.PlayStart();
		
		// OpenPrepare defers showing the start button to the next PlayUpdate.
		mPlayStatus = PlayStatus.OpenPrepare;
		
		mMainController.PlayBgMusic();

		// The more-apps view stays on for the whole play phase; PlayEnd turns it off again.
		GamePluginManager.ShareManager.ShowMoreApps(true);
	}
	
	/// <summary>
	/// Plays the update.
	/// </summary>
	protected override void PlayUpdate()
	{
		// Only OpenPrepare does any work here. One update moves the status to OpenPlay and makes
		// the start panel appear, so later updates do nothing.
		switch (mPlayStatus)
		{
			case PlayStatus.OpenPrepare:
			{
				mPlayStatus = PlayStatus.OpenPlay;
				
				mUiStartButtonPanel.Appear();
			}
			break;
		}
	}
	
	/// <summary>
	/// Plays the end.
	/// </summary>
	protected override void PlayEnd()
	{
		// The status goes to None first, so no button handler acts while the base class ends the
		// scene.
		mPlayStatus = PlayStatus.None;

		GamePluginManager.ShareManager.ShowMoreApps(false);
		
		base.PlayEnd();
	}
	
	#endregion
	
	#region UIs Show Controls
	
	/// <summary>
	/// Inits the background.
	/// </summary>
	protected override void InitBackground()
	{
		base.InitUIs();
		
		mUiRootObject.name = "UI Root (2D) - Open";
		
		mUiScreenBackground = mUiRootObject.GetComponentInChildren<UIScreenMask>();
		
		// The mask texture serves as the scene background and starts white with alpha 0, which
		// makes it fully transparent.
		mBackground = mUiScreenBackground.MaskUiTexture;
		if (mBackground != null)
		{
			mBackground.material.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		}
		
		bool musicIsOn = mMainController.MusicIsOn;
		
		// Passing true includes inactive objects, so buttons that are currently hidden get wired
		// as well.
		UIDressHudButtonItem[] hudButtonItems = mUiRootObject.GetComponentsInChildren<UIDressHudButtonItem>(true);
		foreach (UIDressHudButtonItem item in hudButtonItems)
		{
			switch (item.buttonId)
			{
				case GameHudButtonId.Main_Music:
					// The music button shows as selected when music is off.
					item.Selected = !musicIsOn;
				break;
				case GameHudButtonId.Main_Start:
					// The start button's own UIDressPanel is kept so it can be shown and hidden as
					// a unit.
					mUiStartButtonPanel = item.GetComponent<UIDressPanel>();
				break;
			}
			
			// Every HUD button routes its clicks and presses to this class, whatever its id.
			item.onDressItemClicked += this.OnDressHudItemClicked;
			item.onDressItemPressed += this.OnDressHudItemPressed;
			
			UIButtonSound itemSound = item.GetComponent<UIButtonSound>();
			if (itemSound != null)
			{
				// Click sounds follow the music setting, read once here at setup.
				itemSound.enabled = musicIsOn;
			}
		}
		
		// Without the includeInactive flag only active panels are collected. All of them except
		// the background's parent start at alpha 0, so ShowUIs can fade them in.
		mUiContentPanels = mUiRootObject.GetComponentsInChildren<UIPanel>();
		foreach (UIPanel panel in mUiContentPanels)
		{
			// The panel that holds the background mask stays visible, so only the content fades.
			if (mUiScreenBackground.transform.parent == panel.transform) continue;
			
		    panel.alpha = 0.0f;
		}
	}
	
	/// <summary>
	/// Cleans the background.
	/// </summary>
	protected override void CleanBackground()
	{
		// Clearing the panel array ends any running EaseUIContent loop at its next frame check.
		mUiContentPanels = null;
		
		base.CleanUIs();
	}
	
	/// <summary>
	/// Inits the UIs.
	/// </summary>
	protected override void InitUIs()
	{
		// The promotion view starts only while OpenSceneAlreadyEntered is false. Its completion
		// callback sets the flag, and until then IsUIsShowed returns false and buttons stay inert.
		if (!mMainController.OpenSceneAlreadyEntered)
		{
			StartCoroutine(GamePluginManager.ShareManager.PromotionViewShow(()=>
			{
				mMainController.OpenSceneAlreadyEntered = true;
			}));
		}
	}
	
	/// <summary>
	/// Cleans the UIs.
	/// </summary>
	protected override void CleanUIs()
	{
	}
	
	/// <summary>
	/// Determines whether this instance is UIs showed.
	/// </summary>
	/// <returns><c>true</c> if this instance is UIs showed; otherwise, <c>false</c>.</returns>
	protected override bool IsUIsShowed()
	{
		// Input is blocked during a fade, and again until the promotion callback has set
		// OpenSceneAlreadyEntered.
		if (mUiContentIsEasing) return false;
		if (!mMainController.OpenSceneAlreadyEntered) return false;
		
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
		// Showing fades the content in over 3 seconds. Hiding first makes the start panel
		// disappear, then fades the content out over the same time.
		if (pShow)
		{
			StartCoroutine(EaseUIContent(3.0f, true));
		}
		else
		{
			mUiStartButtonPanel.Disappear();
			
			StartCoroutine(EaseUIContent(3.0f, false));
		}
	}
	
	/// <summary>
	/// Fades the content panels in or out, leaving out the panel that holds the screen background.
	/// </summary>
	/// <param name='pDuration'>
	/// P duration.
	/// </param>
	/// <param name='pEasingIn'>
	/// P easing in.
	/// </param>
	private IEnumerator EaseUIContent(float pDuration, bool pEasingIn)
	{
		// The flag stays set for the whole run so that IsUIsShowed blocks input. It is cleared at
		// the end even when the loop breaks early.
		mUiContentIsEasing = true;
		
		float targetAlpha = (pEasingIn) ? 1.0f : 0.0f;
		
		float time = 0.0f;
		while (time < pDuration)
		{
			// Waiting before each step means the null check sees the panel array as it stands on
			// that frame.
			yield return new WaitForEndOfFrame();
			
			// Stops early if CleanBackground has cleared the panels.
			if (mUiContentPanels == null) break;
			
			time += Time.deltaTime;
			
			foreach (UIPanel panel in mUiContentPanels)
			{
				if (mUiScreenBackground.transform.parent == panel.transform) continue;
				
			    // Lerps from the current alpha rather than the starting one, so each frame covers
			    // a growing fraction of what is left. For example, with pDuration 3 and time 1.5,
			    // a panel at 0.4 fading in becomes 0.4 + 0.6 × 0.5 = 0.7.
			    panel.alpha = Mathf.Lerp(panel.alpha, targetAlpha, time/pDuration);
			}
		}
		
		// Snaps each panel to the exact target, because the loop may stop short of it or may not
		// have run at all.
		if (mUiContentPanels != null)
		{
			foreach (UIPanel panel in mUiContentPanels)
			{
				if (mUiScreenBackground.transform.parent == panel.transform) continue;
				
			    panel.alpha = targetAlpha;
			}
		}
		
		mUiContentIsEasing = false;
	}

	#endregion
}

#endregion
