// Stand-in for the engine's SkinnedMeshRenderer (UnityEngine): a renderer bound to bones (draws nothing).
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones = new Transform[0];
		public bool updateWhenOffscreen;
	}
}
