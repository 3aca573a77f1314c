using UnityEngine;

/// <summary>
/// This class is responsible for finding and holding a reference to the
/// equipment set the equipment slot is responsible for.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot = InvBaseItem.Slot.None; // Which slot this inventory slot is responsible for

	protected override InvGameItem observedItem
	{
		// Reads as empty when no equipment is assigned.
		get { return (equipment != null) ? equipment.GetItem(slot) : null; }
	}

	protected override InvGameItem Replace (InvGameItem item)
	{
		// Without equipment the item is handed back unchanged, so nothing is stored.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
