// Stand-in support (UnityEngine): the scene's objects and the scripts' life cycle (Awake, OnEnable, Start, OnDisable, OnDestroy, Destroy at the end of the frame, levels).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class SceneRegistry
	{
		// Scene objects (not assets) in the order they were made.
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		static readonly List<Object> sDestroyQueue = new List<Object>();
		static readonly List<MonoBehaviour> sPendingStart = new List<MonoBehaviour>();
		// While a level is built or a tree copied, Awake and OnEnable wait for the end.
		static int sDefer;
		static List<Component> sDeferred = new List<Component>();

		internal static void Reset()
		{
			foreach (GameObject go in Objects)
			{
				go.mDestroyed = true;
				foreach (Component c in go.mComponents) c.mDestroyed = true;
			}
			Objects.Clear();
			sDestroyQueue.Clear();
			sPendingStart.Clear();
			sDefer = 0;
			sDeferred = new List<Component>();
		}

		internal static void Add(GameObject go)
		{
			Objects.Add(go);
		}

		internal static void BeginDefer()
		{
			sDefer++;
		}

		internal static void EndDefer()
		{
			if (--sDefer > 0) return;
			List<Component> list = sDeferred;
			sDeferred = new List<Component>();
			foreach (Component c in list) Wake(c);
		}

		internal static void ComponentAdded(Component c)
		{
			if (c.mGameObject.mIsAsset) return;
			if (sDefer > 0) sDeferred.Add(c);
			else Wake(c);
		}

		// Awake, then OnEnable when enabled; only on an active object (else on its activation).
		static void Wake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.mDestroyed || mb.mAwoken || !mb.mGameObject.activeInHierarchy) return;
			mb.mAwoken = true;
			sPendingStart.Add(mb);
			Messages.Call(mb, "Awake");
			if (!mb.mDestroyed && mb.enabled && mb.mGameObject.activeInHierarchy) Messages.Call(mb, "OnEnable");
		}

		// The object and its children, depth first (with onlyActiveSelf, not below an inactive child).
		static void CollectTree(GameObject go, List<GameObject> list, bool onlyActiveSelf)
		{
			list.Add(go);
			foreach (Transform child in go.mTransform.mChildren.ToArray())
			{
				if (!onlyActiveSelf || child.mGameObject.mActiveSelf) CollectTree(child.mGameObject, list, onlyActiveSelf);
			}
		}

		// The object's tree became active (Awake or OnEnable) or inactive (OnDisable, coroutines stop).
		internal static void ActiveChanged(GameObject root, bool nowActive)
		{
			if (root.mIsAsset) return;
			List<GameObject> tree = new List<GameObject>();
			CollectTree(root, tree, true);
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.mComponents.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.mDestroyed) continue;
					if (nowActive)
					{
						if (go.activeInHierarchy != nowActive) break;
						if (!mb.mAwoken)
						{
							if (sDefer > 0) sDeferred.Add(mb);
							else Wake(mb);
						}
						else if (mb.enabled) Messages.Call(mb, "OnEnable");
					}
					else
					{
						Coroutines.StopAll(mb);
						if (mb.mAwoken && mb.enabled) Messages.Call(mb, "OnDisable");
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b, bool value)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.mAwoken || mb.mDestroyed || !mb.mGameObject.activeInHierarchy) return;
			Messages.Call(mb, value ? "OnEnable" : "OnDisable");
		}

		// Start runs once, before the script's first Update, while it is enabled on an active object.
		internal static void CallStarts()
		{
			bool progress = true;
			while (progress && sPendingStart.Count > 0)
			{
				progress = false;
				foreach (MonoBehaviour mb in sPendingStart.ToArray())
				{
					if (mb.mDestroyed || mb.mStarted)
					{
						sPendingStart.Remove(mb);
						continue;
					}
					if (!mb.enabled || !mb.mGameObject.activeInHierarchy) continue;
					mb.mStarted = true;
					sPendingStart.Remove(mb);
					progress = true;
					Messages.Call(mb, "Start");
				}
			}
		}

		// Calls the message on every started, enabled script of every active object.
		internal static void Dispatch(string message)
		{
			foreach (GameObject go in Objects.ToArray())
			{
				if (go.mDestroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.mComponents.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.mDestroyed || !mb.mStarted || !mb.enabled) continue;
					if (!go.activeInHierarchy) break;
					Messages.Call(mb, message);
				}
			}
		}

		// Component.OnEngineFrame on every component of every active object (Behaviours while enabled).
		internal static void EngineFrame()
		{
			foreach (GameObject go in Objects.ToArray())
			{
				if (go.mDestroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.mComponents.ToArray())
				{
					if (c.mDestroyed) continue;
					Behaviour b = c as Behaviour;
					if (b != null && !b.enabled) continue;
					try
					{
						c.OnEngineFrame();
					}
					catch (Exception e)
					{
						Messages.Report(e);
					}
				}
			}
		}

		// OnApplicationPause(paused) to every script on an active object.
		internal static void SendPause(bool paused)
		{
			foreach (GameObject go in Objects.ToArray())
			{
				if (go.mDestroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.mComponents.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.mDestroyed && mb.mAwoken) Messages.Send(mb, "OnApplicationPause", paused);
				}
			}
		}

		internal static void QueueDestroy(Object obj)
		{
			if (!sDestroyQueue.Contains(obj)) sDestroyQueue.Add(obj);
		}

		internal static void ProcessDestroys()
		{
			while (sDestroyQueue.Count > 0)
			{
				Object[] queue = sDestroyQueue.ToArray();
				sDestroyQueue.Clear();
				foreach (Object obj in queue) DestroyNow(obj);
			}
		}

		static void DestroyNow(Object obj)
		{
			if (obj.mDestroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyTree(go);
				return;
			}
			Component c = obj as Component;
			if (c == null)
			{
				obj.mDestroyed = true;
				return;
			}
			if (c is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Coroutines.StopAll(mb);
				if (mb.mAwoken && mb.enabled && mb.mGameObject.activeInHierarchy) Messages.Call(mb, "OnDisable");
				if (mb.mAwoken) Messages.Call(mb, "OnDestroy");
			}
			c.mGameObject.mComponents.Remove(c);
			c.mDestroyed = true;
		}

		static void DestroyTree(GameObject root)
		{
			if (root.activeInHierarchy) ActiveChanged(root, false);
			List<GameObject> tree = new List<GameObject>();
			CollectTree(root, tree, false);
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.mComponents.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.mAwoken && !mb.mDestroyed)
					{
						Coroutines.StopAll(mb);
						Messages.Call(mb, "OnDestroy");
					}
				}
			}
			Transform parent = root.mTransform.mParent;
			if (parent != null) parent.mChildren.Remove(root.mTransform);
			root.mTransform.mParent = null;
			foreach (GameObject go in tree)
			{
				go.mDestroyed = true;
				foreach (Component c in go.mComponents) c.mDestroyed = true;
				Objects.Remove(go);
			}
		}

		// Application.LoadLevel: every scene object not kept by DontDestroyOnLoad goes, then the level's
		// objects are made (their Awake and OnEnable after the whole level is built).
		internal static void LoadLevel(int index, Action build)
		{
			ProcessDestroys();
			foreach (GameObject go in Objects.ToArray())
			{
				if (!go.mDestroyed && go.mTransform.mParent == null && !go.mKeepOnLoad) DestroyTree(go);
			}
			BeginDefer();
			try
			{
				build();
			}
			catch (Exception e)
			{
				Messages.Report(e);
			}
			finally
			{
				EndDefer();
			}
		}
	}
}
