// Stand-in for the engine's AudioSource (UnityEngine): keeps its play state with game time; no sound is made.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;

		private bool mIsPlaying;
		private bool mStarted;
		private float mTime;

		public bool isPlaying { get { return mIsPlaying; } }

		public void Play()
		{
			mStarted = true;
			mIsPlaying = clip != null;
			mTime = 0f;
		}

		public void Stop()
		{
			mStarted = true;
			mIsPlaying = false;
			mTime = 0f;
		}

		// Fires the clip once over whatever plays; it does not change isPlaying or clip.
		public void PlayOneShot(AudioClip clip)
		{
		}

		internal override void OnEngineFrame()
		{
			if (!mStarted)
			{
				mStarted = true;
				if (playOnAwake && clip != null) Play();
			}
			if (!mIsPlaying) return;
			mTime += Time.deltaTime;
			float length = clip != null ? clip.length : 0f;
			if (length > 0f && mTime >= length)
			{
				if (loop) mTime %= length;
				else Stop();
			}
		}
	}
}
