// Stand-in for the engine's ScreenOrientation (UnityEngine).
namespace UnityEngine
{
	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		LandscapeLeft = 3,
		LandscapeRight = 4,
	}
}
