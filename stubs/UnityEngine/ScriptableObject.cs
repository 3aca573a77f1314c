// Stand-in for the engine's ScriptableObject (UnityEngine): a data asset whose fields the asset loader sets.
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
	}
}
