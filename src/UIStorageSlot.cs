/// <summary>
/// This class is responsible for finding and holding a reference to the
/// storage component the inventory slot is responsible for.
/// </summary>

[UnityEngine.AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	public int slot = 0; // Which slot this inventory slot is responsible for

	protected override InvGameItem observedItem
	{
		// Reads as empty when no storage is assigned.
		get { return (storage != null) ? storage.GetItem(slot) : null; }
	}

	protected override InvGameItem Replace (InvGameItem item)
	{
		// Without storage the item is handed back unchanged, so nothing is stored.
		return (storage != null) ? storage.Replace(slot, item) : item;
	}
}
