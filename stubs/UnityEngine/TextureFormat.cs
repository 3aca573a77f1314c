// Stand-in for the engine's TextureFormat (UnityEngine): pixel formats of Texture2D (with or without alpha).
namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		ARGB32 = 5,
	}
}
