using UnityEngine;

/// <summary>
/// This script is not meant to be used. It's merely an example of how to generate items.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	/// <summary>
	/// Example code showing how to equip items into your inventory.
	/// Note that it will permanently add an InvEquipment component to the object, which may not be desirable.
	/// Typically equipment system would be shared between your heroes so it would more likely be placed on your
	/// main player object and not this script.
	/// </summary>

	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment equipment = GetComponent<InvEquipment>();
			// Reuses an existing InvEquipment or adds one. It stays on the object after this
			// script is destroyed.
			if (equipment == null) equipment = gameObject.AddComponent<InvEquipment>();

			int qualityCount = 12; // 12 colors per quality

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				// IDs not found in InvDatabase are logged and skipped.
				InvBaseItem baseItem = InvDatabase.FindByID(id);

				if (baseItem != null)
				{
					InvGameItem item = new InvGameItem(id, baseItem);
					// The integer Random.Range excludes its max, so quality falls in 0..11.
					item.quality = (InvGameItem.Quality)Random.Range(0, qualityCount);
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					equipment.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		// Removes only this script, and does so even when itemIDs is empty.
		Destroy(this);
	}
}
