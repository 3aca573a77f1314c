/*
 * Plays one animation at a time, picked from a list of candidate clips, and layers a set of
 * additive clips over it. UpdateAnimations turns names into staged next lists and then calls
 * SwitchAnimation. SwitchAnimation moves the staged lists into the current ones, chooses and plays
 * a clip, and swaps which additive states are enabled. LateUpdate calls SwitchAnimation again
 * whenever the current clip has stopped, so candidates keep playing back to back.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Game/Common/Game Animation Player")]
public class GameAnimationPlayer : MonoBehaviour {

    AnimationState mCurrAnimState;

    List<AnimationState> mCurrAvailableAnimStates;
    List<AnimationState> mCurrAdditiveAnimStates;

    /// <summary>
    /// Staged lists filled by UpdateAnimations; SwitchAnimation moves them into the current lists
    /// and nulls them, so each staged list is applied once.
    /// </summary>
    List<AnimationState> mNextAvailableAnimStates;
    List<AnimationState> mNextAdditiveAnimStates;

    void LateUpdate()
    {
        if (mCurrAnimState == null)
        {
            return;
        }

        // Candidates use WrapMode.Once, so a finished clip stops playing and this call picks the
        // next one.
        if (!animation.IsPlaying(mCurrAnimState.name))
        {
            SwitchAnimation(false);
        }
    }

    public void UpdateAnimations(List<string> pAvailableAnimNames, List<string> pAdditiveAnimNames)
    {
        // Stays null if no name resolves, and SwitchAnimation then keeps the current candidate
        // list.
        mNextAvailableAnimStates = null;

        if (pAvailableAnimNames != null)
        {
            foreach (string animName in pAvailableAnimNames)
            {
                AnimationState nextAnimState = animation[animName];
                if (nextAnimState != null)
                {
                    nextAnimState.wrapMode = WrapMode.Once;
                    if (mNextAvailableAnimStates == null)
                    {
                        mNextAvailableAnimStates = new List<AnimationState>();
                    }
                    mNextAvailableAnimStates.Add(nextAnimState);
                }
            }
        }
        // Always a fresh list, even when empty, so every call replaces the additive set.
        mNextAdditiveAnimStates = new List<AnimationState>();
        if (pAdditiveAnimNames != null)
        {
            foreach (string animName in pAdditiveAnimNames)
            {
                AnimationState nextAnimState = animation[animName];
                if (nextAnimState != null)
                {
                    // Additive clips sit on layer 1 at full weight and clamp on their last frame,
                    // so they hold over the base clip.
                    nextAnimState.blendMode = AnimationBlendMode.Additive;
                    nextAnimState.wrapMode = WrapMode.ClampForever;
                    nextAnimState.weight = 1.0f;
                    nextAnimState.layer = 1;
                    mNextAdditiveAnimStates.Add(nextAnimState);
                }
            }
        }

        SwitchAnimation(false);
    }
    bool AnimationIsPlaying
    {
        get
        {
            if (mCurrAnimState == null)
            {
                return false;
            }
            return animation.IsPlaying(mCurrAnimState.name);
        }
    }

    public void SwitchAnimation(bool pIsForced)
    {
        #region Available Anim States
        if (mNextAvailableAnimStates != null)
        {
            mCurrAvailableAnimStates = mNextAvailableAnimStates;
            mNextAvailableAnimStates = null;
        }

        if (pIsForced && mCurrAnimState != null)
        {
            animation.Stop(mCurrAnimState.name);
        }

        if (mCurrAvailableAnimStates != null)
        {
            // Without force, a clip that is still playing and still among the candidates is left
            // alone.
            if (pIsForced || !AnimationIsPlaying || !mCurrAvailableAnimStates.Contains(mCurrAnimState))
            {
                AnimationState nextAnimState = null;

                if (pIsForced)
                {
                    // Forced switches step to the next candidate and wrap: with three candidates
                    // and the current clip at index 2, (2+1)%3 picks index 0. If the current clip
                    // is not listed, IndexOf gives -1 and the random pick is used instead.
                    int index = mCurrAvailableAnimStates.IndexOf(mCurrAnimState);
                    if (index >= 0)
                    {
                        nextAnimState = mCurrAvailableAnimStates[(index + 1) % mCurrAvailableAnimStates.Count];
                    }
                }

                if (nextAnimState == null)
                {
                    // The int overload excludes its upper bound, so the last entry is reached only
                    // when the draw equals the current clip: with three candidates, index 0 or 1
                    // is drawn, and a match falls over to index 2.
                    int index = Random.Range(0, mCurrAvailableAnimStates.Count - 1);
                    nextAnimState = mCurrAvailableAnimStates[index];
                    if (nextAnimState == mCurrAnimState)
                    {
                        nextAnimState = mCurrAvailableAnimStates[mCurrAvailableAnimStates.Count - 1];
                    }
                }

                mCurrAnimState = nextAnimState;
                if (mCurrAnimState != null)
                {
                    animation.Play(mCurrAnimState.name);
                }
            }
        }
        else
        {
            // With no candidate list, the current clip is forgotten without being stopped.
            mCurrAnimState = null;
        }
        #endregion

        if (mCurrAdditiveAnimStates != null)
        {
            // Old additive states are disabled before the swap, so any state in both the old and
            // new lists ends up enabled by the loop below.
            foreach (AnimationState animState in mCurrAdditiveAnimStates)
            {
                animState.enabled = false;
            }
        }

        if (mNextAdditiveAnimStates != null)
        {
            mCurrAdditiveAnimStates = mNextAdditiveAnimStates;
            mNextAdditiveAnimStates = null;
        }

        if (mCurrAdditiveAnimStates != null)
        {
            foreach (AnimationState animState in mCurrAdditiveAnimStates)
            {
                animState.enabled = true;
            }
        }
    }
}
