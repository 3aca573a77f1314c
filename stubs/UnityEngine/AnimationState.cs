// Stand-in for the engine's AnimationState (UnityEngine): one clip's play state in an Animation (time, weight, layer, wrap mode).
namespace UnityEngine
{
	public class AnimationState
	{
		private readonly Animation mOwner;
		private readonly AnimationClip mClip;
		private readonly string mName;
		private float mTime;
		// The next advance also fires events at exactly the current time (after Play or a time change).
		private bool mFireAtCurrentTime = true;
		// Changes whenever the state is started, stopped or moved, so an event handler that does so wins.
		private int mVersion;

		public bool enabled;
		public float weight;
		public int layer;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode = AnimationBlendMode.Blend;

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			mOwner = owner;
			mClip = clip;
			mName = name;
			wrapMode = clip.wrapMode;
		}

		public string name { get { return mName; } }
		public AnimationClip clip { get { return mClip; } }
		public float length { get { return mClip.length; } }

		public float normalizedTime
		{
			get { return length > 0f ? mTime / length : 0f; }
			set
			{
				mTime = value * length;
				mFireAtCurrentTime = true;
				mVersion++;
			}
		}

		internal void Start()
		{
			enabled = true;
			mFireAtCurrentTime = true;
			mVersion++;
		}

		// Disabled and rewound.
		internal void StopState()
		{
			enabled = false;
			mTime = 0f;
			mFireAtCurrentTime = true;
			mVersion++;
		}

		// One frame of game time.
		internal void Advance(float deltaTime)
		{
			if (!enabled) return;

			float len = length;
			float from = mTime;
			float to = mTime + deltaTime;
			bool inclusiveFrom = mFireAtCurrentTime;
			mFireAtCurrentTime = false;
			int version = mVersion;

			if (to >= len)
			{
				FireEvents(from, len, inclusiveFrom, true);
				if (version != mVersion || !enabled) return;
				if (wrapMode == WrapMode.ClampForever)
				{
					mTime = to;
				}
				else
				{
					// Once (and Default) stops at the end and rewinds.
					StopState();
				}
				return;
			}

			FireEvents(from, to, inclusiveFrom, false);
			if (version != mVersion || !enabled) return;
			mTime = to;
		}

		// Events with from < t < to (t == from when inclusiveFrom, t == to when inclusiveTo).
		private void FireEvents(float from, float to, bool inclusiveFrom, bool inclusiveTo)
		{
			AnimationEvent[] events = mClip.events;
			if (events == null) return;
			foreach (AnimationEvent e in events)
			{
				if (e == null || string.IsNullOrEmpty(e.functionName)) continue;
				bool after = inclusiveFrom ? e.time >= from : e.time > from;
				bool before = inclusiveTo ? e.time <= to : e.time < to;
				if (after && before) mOwner.SendEvent(e);
			}
		}
	}
}
