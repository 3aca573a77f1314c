// Stand-in for the engine's GameObject (UnityEngine): name, tag, layer, active state sending OnEnable/OnDisable down the tree, components (RequireComponent honoured), lookups and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal Transform mTransform;
		internal bool mActiveSelf = true;
		// Loaded from a prefab or bundle: not in the scene, takes no part in the frame loop.
		internal bool mIsAsset;
		internal bool mKeepOnLoad;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
			: this(name, false)
		{
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			mIsAsset = asset;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			if (!asset) SceneRegistry.Add(this);
		}

		public Transform transform
		{
			get { return mTransform; }
		}

		public bool activeSelf
		{
			get { return mActiveSelf; }
		}

		// Active itself and every parent up the tree; false for prefab and bundle assets.
		public bool activeInHierarchy
		{
			get
			{
				if (mIsAsset || !mActiveSelf) return false;
				Transform p = mTransform.mParent;
				return p == null || p.mGameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (mActiveSelf == value) return;
			bool was = activeInHierarchy;
			mActiveSelf = value;
			bool now = activeInHierarchy;
			if (was != now) SceneRegistry.ActiveChanged(this, now);
		}

		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		// Adds the RequireComponent types the object lacks first; Awake and OnEnable run now when the
		// object is active (later, on activation, when not).
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type t in new Type[] { req.m_Type0, req.m_Type1 })
				{
					if (t != null && GetComponent(t) == null) AddComponent(t);
				}
			}
			return AddComponentOnly(componentType);
		}

		internal Component AddComponentOnly(Type componentType)
		{
			if (componentType == typeof(Transform)) return mTransform;
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.mGameObject = this;
			mComponents.Add(c);
			SceneRegistry.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return GetComponent(typeof(T)) as T;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in mComponents)
			{
				if (!c.mDestroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		// The first in this object or its children (depth first), on active objects only.
		public T GetComponentInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Collect(this, false, found, true);
			return found.Count > 0 ? found[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found, false);
			return found.ToArray();
		}

		static bool Collect<T>(GameObject go, bool includeInactive, List<T> found, bool firstOnly) where T : Component
		{
			if (!includeInactive && !go.mActiveSelf) return false;
			foreach (Component c in go.mComponents)
			{
				T t = c as T;
				if (t != null && !c.mDestroyed)
				{
					found.Add(t);
					if (firstOnly) return true;
				}
			}
			foreach (Transform child in go.mTransform.mChildren)
			{
				if (Collect(child.mGameObject, includeInactive, found, firstOnly)) return true;
			}
			return false;
		}

		// The first active scene object with that tag.
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in SceneRegistry.Objects)
			{
				if (!go.mDestroyed && go.tag == tag && go.activeInHierarchy) return go;
			}
			return null;
		}

		// The first active scene object with that name.
		public static GameObject Find(string name)
		{
			foreach (GameObject go in SceneRegistry.Objects)
			{
				if (!go.mDestroyed && go.name == name && go.activeInHierarchy) return go;
			}
			return null;
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		// Calls the method of that name on every MonoBehaviour of this object (enabled or not), with
		// the value when the method takes one argument. Inactive objects get no messages.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in mComponents.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.mDestroyed) continue;
				if (Messages.Send(mb, methodName, value)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}
	}
}
