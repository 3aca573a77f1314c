// Stand-in for NGUI's inventory example InvEquipment (replacement): the items worn per slot, shown on the attachment points.
using UnityEngine;

public class InvEquipment : MonoBehaviour
{
	InvGameItem[] mItems;

	/// <summary>Puts the item into its base item's slot; returns the item it replaced (or the item itself when it has no slot).</summary>
	public InvGameItem Equip(InvGameItem item)
	{
		if (item == null || item.baseItem == null) return item;
		return Replace(item.baseItem.slot, item);
	}

	/// <summary>
	/// Puts item (null empties it) into slot and returns what was there. An item of another slot is
	/// refused and returned. The InvAttachmentPoints of that slot among the children then hold the
	/// item's attachment prefab.
	/// </summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		InvBaseItem baseItem = item != null ? item.baseItem : null;
		if (slot == InvBaseItem.Slot.None || (item != null && (baseItem == null || baseItem.slot != slot))) return item;

		if (mItems == null) mItems = new InvGameItem[System.Enum.GetValues(typeof(InvBaseItem.Slot)).Length];
		InvGameItem prev = mItems[(int)slot];
		mItems[(int)slot] = item;

		foreach (InvAttachmentPoint point in GetComponentsInChildren<InvAttachmentPoint>())
		{
			if (point.slot == slot) point.Attach(baseItem != null ? baseItem.attachment : null);
		}
		return prev;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		return (mItems != null && slot != InvBaseItem.Slot.None) ? mItems[(int)slot] : null;
	}
}
