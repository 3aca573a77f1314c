// Stand-in for the engine's ParticleSystem (UnityEngine): keeps its play state with game time; nothing is drawn.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool playOnAwake = true;
		public bool loop = true;
		// Seconds one cycle lasts.
		public float duration = 5f;
		// Particles emitted a second.
		public float emissionRate = 10f;

		private bool mIsPlaying;
		private bool mStarted;
		private float mTime;

		public bool isPlaying { get { return mIsPlaying; } }

		public void Play()
		{
			mStarted = true;
			mIsPlaying = true;
			mTime = 0f;
		}

		public void Stop()
		{
			mStarted = true;
			mIsPlaying = false;
		}

		internal override void OnEngineFrame()
		{
			if (!mStarted)
			{
				mStarted = true;
				if (playOnAwake) Play();
			}
			if (!mIsPlaying) return;
			mTime += Time.deltaTime;
			if (mTime >= duration)
			{
				if (loop) mTime = duration > 0f ? mTime % duration : 0f;
				else mIsPlaying = false;
			}
		}
	}
}
