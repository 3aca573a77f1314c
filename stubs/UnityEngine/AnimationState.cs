// Stand-in for the engine's AnimationState (UnityEngine): one clip's play state in an Animation (time, speed, weight, layer, wrap mode).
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

		// Fade in progress (CrossFade, Blend): weight moves to mFadeTarget at mFadeSpeed a second.
		private bool mFading;
		private float mFadeTarget;
		private float mFadeSpeed;
		private bool mStopAfterFade;

		public bool enabled;
		public float weight;
		public int layer;
		public float speed = 1f;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode = AnimationBlendMode.Blend;

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			mOwner = owner;
			mClip = clip;
			mName = name;
			wrapMode = clip.wrapMode != WrapMode.Default ? clip.wrapMode : owner.wrapMode;
		}

		public string name { get { return mName; } }
		public AnimationClip clip { get { return mClip; } }
		public float length { get { return mClip.length; } }

		public float time
		{
			get { return mTime; }
			set
			{
				mTime = value;
				mFireAtCurrentTime = true;
				mVersion++;
			}
		}

		public float normalizedTime
		{
			get { return length > 0f ? mTime / length : 0f; }
			set { time = value * length; }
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
			mFading = false;
			mStopAfterFade = false;
			mTime = 0f;
			mFireAtCurrentTime = true;
			mVersion++;
		}

		internal void FadeTo(float target, float fadeLength, bool stopAfter)
		{
			if (fadeLength <= 0f)
			{
				weight = target;
				mFading = false;
				if (stopAfter) StopState();
				return;
			}
			mFading = true;
			mFadeTarget = target;
			mFadeSpeed = System.Math.Abs(target - weight) / fadeLength;
			mStopAfterFade = stopAfter;
		}

		// One frame of game time.
		internal void Advance(float deltaTime)
		{
			if (!enabled) return;

			if (mFading)
			{
				float step = mFadeSpeed * deltaTime;
				if (System.Math.Abs(mFadeTarget - weight) <= step)
				{
					weight = mFadeTarget;
					mFading = false;
					if (mStopAfterFade)
					{
						StopState();
						return;
					}
				}
				else
				{
					weight += weight < mFadeTarget ? step : -step;
				}
			}

			float len = length;
			float from = mTime;
			float to = mTime + deltaTime * speed;
			bool inclusiveFrom = mFireAtCurrentTime;
			mFireAtCurrentTime = false;
			int version = mVersion;

			WrapMode mode = wrapMode == WrapMode.Default ? WrapMode.Once : wrapMode;
			if (mode == WrapMode.Loop || mode == WrapMode.PingPong)
			{
				if (len <= 0f)
				{
					mTime = to;
					return;
				}
				// Events fire per pass through the clip.
				float cur = from % len;
				if (cur < 0f) cur += len;
				float remaining = to - from;
				bool inclusive = inclusiveFrom;
				while (remaining > 0f)
				{
					if (cur + remaining >= len)
					{
						FireEvents(cur, len, inclusive, true);
						if (version != mVersion || !enabled) return;
						remaining -= len - cur;
						cur = 0f;
						inclusive = true;
					}
					else
					{
						FireEvents(cur, cur + remaining, inclusive, false);
						if (version != mVersion || !enabled) return;
						remaining = 0f;
						inclusive = false;
					}
				}
				mFireAtCurrentTime = inclusive;
				mTime = to;
				return;
			}

			if (to >= len)
			{
				FireEvents(from, len, inclusiveFrom, true);
				if (version != mVersion || !enabled) return;
				if (mode == WrapMode.ClampForever)
				{
					mTime = to;
				}
				else
				{
					// Once and Clamp stop at the end and rewind.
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
