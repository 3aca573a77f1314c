// Stand-in for the engine's TextAnchor (UnityEngine): where text sits in its rectangle.
namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft = 0,
		MiddleCenter = 4,
	}
}
