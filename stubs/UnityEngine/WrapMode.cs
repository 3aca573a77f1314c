// Stand-in for the engine's WrapMode (UnityEngine): what an animation does at the end of its clip.
namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		ClampForever = 8,
	}
}
