/*
 * Runs a show and hide cycle for a panel with optional appear and disappear animation clips, and
 * reports when it finishes through two delegates. Appear and Disappear branch on the current
 * status. When there is no clip, they finish at once through OnAppeared or OnDisappeared, which
 * set the resting state and fire the callback. When a clip exists, the status is set to Appear or
 * Disappear and the clip plays. Calling Appear while in Appear, or Disappear while in Disappear,
 * matches no case and does nothing.
 */
using UnityEngine;

[AddComponentMenu("Game/UI/Dress Panel - (Base)")]
[ExecuteInEditMode]
public class UIDressPanel : MonoBehaviour
{
	public delegate void OnDressPanelAppeared(UIDressPanel pPanel);
	public delegate void OnDressPanelDisappeared(UIDressPanel pPanel);

	public string					appearAnimationClip;
	public string					disappearAnimationClip;
	
	private GameUIPanelStatus		mPanelStatus;

	public OnDressPanelAppeared		onDressPanelAppeared					= null;
	public OnDressPanelDisappeared	onDressPanelDisappeared					= null;

	public void Appear()
	{
		// With no Animation component the state is null, so every branch takes the instant-finish
		// path.
		AnimationState appearAnimState	= animation != null
										? animation[appearAnimationClip]
										: null;

		switch(mPanelStatus)
		{
			case GameUIPanelStatus.Hide:
				if(appearAnimState == null)
				{
					OnAppeared();
				}
				else
				{
					// Rewinds the clip so a clip that played before restarts from its first frame.
					appearAnimState.normalizedTime	= 0.0f;
					mPanelStatus					= GameUIPanelStatus.Appear;

					animation.Play(appearAnimState.name);
				}
				break;

			case GameUIPanelStatus.Show:	// Has been appeared
				OnAppeared();
				break;

			case GameUIPanelStatus.Disappear:	// Quickly back
				if(appearAnimState == null)
				{
					OnAppeared();
				}
				else
				{
					AnimationState disappearAnimState	= animation != null
														? animation[disappearAnimationClip]
														: null;

					if(disappearAnimState != null)
					{
						// Reverses from the mirrored point: 0.3 of the way through disappearing
						// starts appearing at 0.7.
						appearAnimState.normalizedTime	= 1.0f - disappearAnimState.normalizedTime;
					}

					mPanelStatus						= GameUIPanelStatus.Appear;
					
					animation.Play(appearAnimState.name);
				}
				break;
		}
	}

	public void Disappear()
	{
		AnimationState disappearAnimState	= animation != null
											? animation[disappearAnimationClip]
											: null;
		
		switch(mPanelStatus)
		{
			case GameUIPanelStatus.Hide:	// Has been disappeared
				OnDisappeared();
				break;

			case GameUIPanelStatus.Appear:	// Quickly back
				if(disappearAnimState == null)
				{
					OnDisappeared();
				}
				else
				{
					AnimationState appearAnimState	= animation != null
													? animation[appearAnimationClip]
													: null;

					if(appearAnimState != null)
					{
						// Same mirroring as in Appear: 0.25 into appearing starts disappearing at
						// 0.75.
						disappearAnimState.normalizedTime	= 1.0f - appearAnimState.normalizedTime;
					}

					mPanelStatus						= GameUIPanelStatus.Disappear;

					animation.Play(disappearAnimState.name);
				}
				break;

			case GameUIPanelStatus.Show:
				if(disappearAnimState == null)
				{
					OnDisappeared();
				}
				else
				{
					disappearAnimState.normalizedTime	= 0.0f;
					mPanelStatus						= GameUIPanelStatus.Disappear;
					
					animation.Play(disappearAnimState.name);
				}
				break;
		}
	}

	private void OnAppeared()
	{
		// The status is set before the callback, so a handler already sees IsShowed as true.
		mPanelStatus = GameUIPanelStatus.Show;

		if(onDressPanelAppeared != null)
		{
			onDressPanelAppeared(this);
		}
	}

	private void OnDisappeared()
	{
		mPanelStatus = GameUIPanelStatus.Hide;

		if(onDressPanelDisappeared != null)
		{
			onDressPanelDisappeared(this);
		}
	}

	public bool IsHided
	{
		get { return mPanelStatus == GameUIPanelStatus.Hide; }
	}

	public bool IsShowed
	{
		get { return mPanelStatus == GameUIPanelStatus.Show; }
	}
}
