// Stand-in for the engine's DeviceOrientation (UnityEngine): how the device is held (Input.deviceOrientation).
namespace UnityEngine
{
	public enum DeviceOrientation
	{
		Portrait = 1,
		LandscapeLeft = 3,
	}
}
