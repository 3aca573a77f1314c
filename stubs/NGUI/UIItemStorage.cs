// Stand-in for NGUI's inventory example UIItemStorage (replacement): a fixed number of item slots.
using System.Collections.Generic;
using UnityEngine;

public class UIItemStorage : MonoBehaviour
{
	public int maxItemCount = 8;

	readonly List<InvGameItem> mItems = new List<InvGameItem>();

	/// <summary>The item in slot, or null (also for a slot out of range).</summary>
	public InvGameItem GetItem(int slot)
	{
		return (slot >= 0 && slot < mItems.Count) ? mItems[slot] : null;
	}

	/// <summary>Puts item into slot and returns what was there; out of range, item comes back unstored.</summary>
	public InvGameItem Replace(int slot, InvGameItem item)
	{
		if (slot < 0 || slot >= maxItemCount) return item;
		while (mItems.Count <= slot) mItems.Add(null);
		InvGameItem prev = mItems[slot];
		mItems[slot] = item;
		return prev;
	}
}
