// Stand-in for the engine's Physics (UnityEngine): ray casts against the enabled colliders of active objects.
namespace UnityEngine
{
	public static class Physics
	{
		// Every layer but Ignore Raycast (2).
		private const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		// The nearest hit within distance among colliders whose layer is in layerMask.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			float best = distance;
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = o as Collider;
				if (c == null || !c.enabled || !c.gameObject.activeInHierarchy) continue;
				if (((1 << c.gameObject.layer) & layerMask) == 0) continue;
				float d = c.IntersectRay(ray);
				if (d < 0f || d > best) continue;
				if (found && d == best) continue;
				best = d;
				found = true;
				hitInfo.mCollider = c;
			}
			return found;
		}
	}
}
