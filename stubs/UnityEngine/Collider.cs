// Stand-in for the engine's Collider (UnityEngine): the base of the colliders Physics.Raycast tests.
namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField]
		private bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set { mEnabled = value; }
		}

		// The distance along the ray to the first hit, or a negative number when there is none.
		internal virtual float IntersectRay(Ray ray)
		{
			return -1f;
		}
	}
}
