// Stand-in for the engine's RaycastHit (UnityEngine): what Physics.Raycast hit.
namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Collider mCollider;
		internal Vector3 mPoint;
		internal float mDistance;

		public Collider collider { get { return mCollider; } }
		public Vector3 point { get { return mPoint; } }
		public float distance { get { return mDistance; } }
		public Transform transform { get { return mCollider != null ? mCollider.transform : null; } }
	}
}
