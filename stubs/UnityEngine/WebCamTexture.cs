// Stand-in for the engine's WebCamTexture (UnityEngine): the device's two cameras (back "Camera 0", front "Camera 1") giving blank frames.
namespace UnityEngine
{
	public class WebCamTexture : Texture
	{
		// Before the first frame arrives the texture reports this placeholder size, as on a device.
		private const int PlaceholderSize = 16;
		private const int DefaultWidth = 640;
		private const int DefaultHeight = 480;

		private string mDeviceName;
		private int mRequestedWidth;
		private int mRequestedHeight;
		private bool mIsPlaying;
		// Set once Play has been followed by a frame.
		private int mPlayFrame = -1;
		private bool mHasFrame;

		public static WebCamDevice[] devices
		{
			get
			{
				return new WebCamDevice[]
				{
					new WebCamDevice("Camera 0", false),
					new WebCamDevice("Camera 1", true),
				};
			}
		}

		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
		{
			mDeviceName = string.IsNullOrEmpty(deviceName) ? devices[0].name : deviceName;
			mRequestedWidth = requestedWidth;
			mRequestedHeight = requestedHeight;
			name = mDeviceName;
		}

		// The first frame arrives on the frame after Play.
		private bool HasFrame
		{
			get
			{
				CheckFrame();
				return mHasFrame;
			}
		}

		private void CheckFrame()
		{
			if (!mHasFrame && mIsPlaying && Time.frameCount > mPlayFrame) mHasFrame = true;
		}

		public override int width
		{
			get { return HasFrame ? (mRequestedWidth > 0 ? mRequestedWidth : DefaultWidth) : PlaceholderSize; }
		}

		public override int height
		{
			get { return HasFrame ? (mRequestedHeight > 0 ? mRequestedHeight : DefaultHeight) : PlaceholderSize; }
		}

		public void Play()
		{
			if (mIsPlaying) return;
			mIsPlaying = true;
			if (!mHasFrame) mPlayFrame = Time.frameCount;
		}

		// Keeps the last frame.
		public void Pause()
		{
			CheckFrame();
			mIsPlaying = false;
		}

		public void Stop()
		{
			mIsPlaying = false;
			mHasFrame = false;
		}
	}
}
