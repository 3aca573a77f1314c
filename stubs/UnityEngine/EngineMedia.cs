// Stand-in support (UnityEngine): resets the static state of the maths and media stand-ins (for EngineHost.Setup).
namespace UnityEngine
{
	internal static class EngineMedia
	{
		internal static void Reset()
		{
			Random.Reseed();
			RenderTexture.active = null;
			GUI.Reset();
			Shader.ResetAll();
		}
	}
}
