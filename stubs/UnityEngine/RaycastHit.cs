// Stand-in for the engine's RaycastHit (UnityEngine): what Physics.Raycast hit.
namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Collider mCollider;

		public Collider collider { get { return mCollider; } }
	}
}
