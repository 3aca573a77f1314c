// Stand-in for the engine's WebCamDevice (UnityEngine): a camera of the device (name, facing).
namespace UnityEngine
{
	public struct WebCamDevice
	{
		private readonly string mName;
		private readonly bool mIsFrontFacing;

		internal WebCamDevice(string name, bool isFrontFacing)
		{
			mName = name;
			mIsFrontFacing = isFrontFacing;
		}

		public string name { get { return mName; } }
		public bool isFrontFacing { get { return mIsFrontFacing; } }
	}
}
