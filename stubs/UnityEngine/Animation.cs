// Stand-in for the engine's Animation (UnityEngine): plays its clips' states with game time (no curves are applied) and sends their events.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour, IEnumerable
	{
		// The clips, each giving a state named by mAnimationNames (the clip's name where that is
		// missing or empty).
		public AnimationClip[] animations = new AnimationClip[0];
		[SerializeField]
		private string[] mAnimationNames = new string[0];

		private List<AnimationState> mStates;
		// What mStates was built from: the states are rebuilt when the fields are set anew.
		private AnimationClip[] mBuiltAnimations;

		private List<AnimationState> States
		{
			get
			{
				if (mStates == null || !ReferenceEquals(mBuiltAnimations, animations))
				{
					mBuiltAnimations = animations;
					mStates = new List<AnimationState>();
					if (animations != null)
					{
						for (int i = 0; i < animations.Length; i++)
						{
							AnimationClip c = animations[i];
							if (c == null) continue;
							string stateName = mAnimationNames != null && i < mAnimationNames.Length && !string.IsNullOrEmpty(mAnimationNames[i])
								? mAnimationNames[i] : c.name;
							if (FindState(mStates, stateName) == null) mStates.Add(new AnimationState(this, c, stateName));
						}
					}
				}
				return mStates;
			}
		}

		private static AnimationState FindState(List<AnimationState> states, string stateName)
		{
			foreach (AnimationState s in states)
			{
				if (s.name == stateName) return s;
			}
			return null;
		}

		// The state of that name, or null.
		public AnimationState this[string name]
		{
			get
			{
				return name != null ? FindState(States, name) : null;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		// Starts the state at full weight (from its current time, so a playing state goes on) and
		// stops and rewinds the others of its layer.
		public bool Play(string animation)
		{
			AnimationState target = this[animation];
			if (target == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState s in States)
			{
				if (s != target && s.layer == target.layer) s.StopState();
			}
			target.weight = 1f;
			target.Start();
			return true;
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null) s.StopState();
		}

		// Adds (or replaces) the state newName playing the clip; the clip is kept with the others, so
		// Instantiate copies it.
		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) return;
			AnimationState old = this[newName];
			if (old != null) States.Remove(old);
			States.Add(new AnimationState(this, clip, newName));
			List<AnimationClip> clips = new List<AnimationClip>();
			List<string> names = new List<string>();
			for (int i = 0; animations != null && i < animations.Length; i++)
			{
				string stateName = mAnimationNames != null && i < mAnimationNames.Length ? mAnimationNames[i] : null;
				string shown = !string.IsNullOrEmpty(stateName) ? stateName : (animations[i] != null ? animations[i].name : null);
				if (shown == newName) continue;
				clips.Add(animations[i]);
				names.Add(stateName);
			}
			clips.Add(clip);
			names.Add(newName);
			animations = clips.ToArray();
			mAnimationNames = names.ToArray();
			mBuiltAnimations = animations;
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s != null ? s.clip : null;
		}

		// The states, in order.
		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(States).GetEnumerator();
		}

		internal void SendEvent(AnimationEvent e)
		{
			gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
		}

		internal override void OnEngineFrame()
		{
			float dt = Time.deltaTime;
			foreach (AnimationState s in new List<AnimationState>(States))
			{
				s.Advance(dt);
			}
		}
	}
}
