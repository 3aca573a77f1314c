// Stand-in for the engine's Camera (UnityEngine): projection maths (perspective and orthographic), culling mask, blank rendering.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public int cullingMask = -1;
		public float depth;

		[SerializeField]
		private RenderTexture mTargetTexture;

		// The enabled camera tagged MainCamera, of an active object.
		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras)
				{
					if (c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		// The enabled cameras of active objects.
		public static Camera[] allCameras
		{
			get
			{
				System.Collections.Generic.List<Camera> list = new System.Collections.Generic.List<Camera>();
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					Camera c = o as Camera;
					if (c != null && c.enabled && c.gameObject.activeInHierarchy) list.Add(c);
				}
				return list.ToArray();
			}
		}

		public RenderTexture targetTexture
		{
			set { mTargetTexture = value; }
		}

		// The whole screen (or the whole target texture).
		private Rect pixelRect
		{
			get
			{
				return mTargetTexture != null
					? new Rect(0f, 0f, mTargetTexture.width, mTargetTexture.height)
					: new Rect(0f, 0f, Screen.width, Screen.height);
			}
		}

		// Width over height of the pixel rectangle.
		private float Aspect
		{
			get
			{
				Rect r = pixelRect;
				return r.height > 0f ? r.width / r.height : 1f;
			}
		}

		// Renders nothing: the target texture (when set) is left blank (opaque black).
		public void Render()
		{
			if (mTargetTexture != null) mTargetTexture.Clear(Color.black);
		}

		// Half the view height at the given depth.
		private float HalfHeight(float z)
		{
			if (orthographic) return orthographicSize;
			return z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
		}

		// World to viewport: x, y in 0..1 across the view, z the depth along forward in world units.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
			float h = HalfHeight(local.z);
			if (h == 0f) return new Vector3(0.5f, 0.5f, local.z);
			float w = h * Aspect;
			return new Vector3(local.x / w * 0.5f + 0.5f, local.y / h * 0.5f + 0.5f, local.z);
		}

		private Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Transform t = transform;
			float h = HalfHeight(position.z);
			float w = h * Aspect;
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * w, (position.y - 0.5f) * 2f * h, position.z);
			return t.position + t.rotation * local;
		}

		// Screen points are in pixels from the bottom-left of the screen.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return ViewportToScreenPoint(v);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		private Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		private Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(
				r.width != 0f ? (position.x - r.x) / r.width : 0f,
				r.height != 0f ? (position.y - r.y) / r.height : 0f,
				position.z);
		}

		// A ray from the near plane through the viewport point (along forward when orthographic).
		public Ray ViewportPointToRay(Vector3 position)
		{
			Transform t = transform;
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 direction = orthographic ? t.rotation * Vector3.forward : origin - t.position;
			return new Ray(origin, direction);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}
	}
}
