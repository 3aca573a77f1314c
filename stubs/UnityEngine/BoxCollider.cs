// Stand-in for the engine's BoxCollider (UnityEngine): a box (center, size, in the transform's space) rays can hit.
using System;

namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		[SerializeField]
		private Vector3 mCenter = Vector3.zero;
		[SerializeField]
		private Vector3 mSize = Vector3.one;

		public Vector3 center
		{
			set { mCenter = value; }
		}

		public Vector3 size
		{
			set { mSize = value; }
		}

		// Slab test of the oriented box; a ray starting inside the box does not hit it.
		internal override float IntersectRay(Ray ray)
		{
			Transform t = transform;
			Quaternion rot = t.rotation;
			Vector3 scale = t.lossyScale;
			Vector3 worldCenter = t.position + rot * Vector3.Scale(scale, mCenter);
			Vector3[] axes = { rot * Vector3.right, rot * Vector3.up, rot * Vector3.forward };
			float[] halves =
			{
				Math.Abs(mSize.x * scale.x) / 2f,
				Math.Abs(mSize.y * scale.y) / 2f,
				Math.Abs(mSize.z * scale.z) / 2f,
			};
			Vector3 toCenter = worldCenter - ray.origin;
			float tMin = float.NegativeInfinity;
			float tMax = float.PositiveInfinity;
			const float eps = 1e-6f;
			for (int i = 0; i < 3; i++)
			{
				float e = Vector3.Dot(axes[i], toCenter);
				float f = Vector3.Dot(axes[i], ray.direction);
				float h = halves[i] + eps;
				if (Math.Abs(f) > 1e-9f)
				{
					float t1 = (e + h) / f;
					float t2 = (e - h) / f;
					if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
					if (t1 > tMin) tMin = t1;
					if (t2 < tMax) tMax = t2;
					if (tMin > tMax) return -1f;
				}
				else if (-e - h > 0f || -e + h < 0f)
				{
					return -1f;
				}
			}
			if (tMin < 0f) return -1f;
			return tMin;
		}
	}
}
