// Stand-in for the engine's AssetBundle (UnityEngine): the named assets of one bundle file (asset text format), its main asset, Load by name and type, Unload.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		internal readonly List<KeyValuePair<string, Object>> mAssets = new List<KeyValuePair<string, Object>>();
		internal Object mMain;

		internal AssetBundle()
		{
		}

		public Object mainAsset
		{
			get { return mMain; }
		}

		// The asset of that name and type (for a component type, that component of a GameObject asset).
		public Object Load(string name, Type type)
		{
			foreach (KeyValuePair<string, Object> kv in mAssets)
			{
				if (kv.Key != name || kv.Value == null) continue;
				if (type.IsInstanceOfType(kv.Value)) return kv.Value;
				GameObject go = kv.Value as GameObject;
				if (go != null && typeof(Component).IsAssignableFrom(type))
				{
					Component c = go.GetComponent(type);
					if (c != null) return c;
				}
			}
			return null;
		}

		// With true, the assets loaded from it are destroyed too (they then equal null).
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (KeyValuePair<string, Object> kv in mAssets)
				{
					if (ReferenceEquals(kv.Value, null)) continue;
					kv.Value.mDestroyed = true;
					GameObject go = kv.Value as GameObject;
					if (go != null) MarkTree(go);
				}
			}
			mAssets.Clear();
			mMain = null;
		}

		static void MarkTree(GameObject go)
		{
			go.mDestroyed = true;
			foreach (Component c in go.mComponents) c.mDestroyed = true;
			foreach (Transform child in go.mTransform.mChildren) MarkTree(child.mGameObject);
		}
	}
}
