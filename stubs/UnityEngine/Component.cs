// Stand-in for the engine's Component (UnityEngine): the base of everything attached to a GameObject (made only by AddComponent).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject mGameObject;

		public GameObject gameObject
		{
			get { return mGameObject; }
		}

		public Transform transform
		{
			get { return mGameObject.mTransform; }
		}

		internal override string GetName() { return mGameObject != null ? mGameObject.name : ""; }
		internal override void SetName(string value) { if (mGameObject != null) mGameObject.name = value; }

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public T GetComponent<T>() where T : Component
		{
			return mGameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return mGameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return mGameObject.GetComponentsInChildren<T>(false);
		}

		// Called by the frame loop every frame after LateUpdate, on every component of every active
		// GameObject (Behaviours only while enabled): media components advance here.
		internal virtual void OnEngineFrame() { }
	}
}
