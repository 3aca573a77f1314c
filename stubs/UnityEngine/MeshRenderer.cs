// Stand-in for the engine's MeshRenderer (UnityEngine): a renderer of a static mesh (draws nothing).
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
