// Stand-in for NGUI's UpdateManager (replacement): calls registered functions every frame in update order.
using System.Collections.Generic;
using UnityEngine;

public class UpdateManager : MonoBehaviour
{
	public delegate void OnUpdate(float delta);

	class Entry
	{
		public MonoBehaviour owner;
		public int order;
		public OnUpdate func;
	}

	static UpdateManager mInstance;
	static readonly List<Entry> mEntries = new List<Entry>();

	/// <summary>
	/// Registers func to be called every frame (after the Updates), lowest order first, with the
	/// frame's delta time, while owner lives and is enabled; dropped once owner is destroyed.
	/// </summary>
	public static void AddCoroutine(MonoBehaviour owner, int updateOrder, OnUpdate func)
	{
		if (owner == null || func == null) return;
		if (mInstance == null)
		{
			mEntries.Clear();
			GameObject go = new GameObject("_UpdateManager");
			Object.DontDestroyOnLoad(go);
			mInstance = go.AddComponent<UpdateManager>();
		}
		foreach (Entry e in mEntries)
		{
			if (e.func == func) return;
		}
		Entry entry = new Entry { owner = owner, order = updateOrder, func = func };
		int index = mEntries.FindIndex(e => e.order > updateOrder);
		if (index < 0) mEntries.Add(entry);
		else mEntries.Insert(index, entry);
	}

	void LateUpdate()
	{
		mEntries.RemoveAll(e => e.owner == null);
		float delta = Time.deltaTime;
		foreach (Entry e in mEntries.ToArray())
		{
			if (e.owner != null && e.owner.enabled && e.owner.gameObject.activeInHierarchy) e.func(delta);
		}
	}
}
