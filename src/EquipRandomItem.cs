using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This script is an example of how to create a random item.
/// Note that it will permanently add an InvEquipment component to the object, which may not be desirable.
/// Typically equipment system would be shared between your heroes so it would more likely be placed on your
/// main player object and not this script.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick()
	{
		if (equipment == null) return;

		// Draws only from the first database. An empty list equips nothing.
		List<InvBaseItem> items = InvDatabase.list[0].items;
		if (items.Count == 0) return;

		int qualityCount = 12; // 12 colors per quality

        // Pick a random item
        int index           		= UnityEngine.Random.Range(0, items.Count);
        InvBaseItem baseItem 		= items[index];
        // The item's ID is its index in that list, not a value taken from baseItem.
        InvGameItem item 			= new InvGameItem(index, baseItem);
        // The integer max is excluded, so quality falls in 0..11.
        item.quality        		= (InvGameItem.Quality)UnityEngine.Random.Range(0, qualityCount);
        item.itemLevel      		= NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

		equipment.Equip(item);
	}
}
