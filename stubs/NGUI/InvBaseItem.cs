// Stand-in for NGUI's inventory example InvBaseItem (replacement): an item kind of a database (slot, level range, attachment, icon).
using UnityEngine;

[System.Serializable]
public class InvBaseItem
{
	public enum Slot
	{
		None,
		Weapon,
		Shield,
	}

	/// <summary>The ID InvDatabase.FindByID looks up.</summary>
	public int id;
	public string name;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
	/// <summary>The prefab an InvAttachmentPoint of this slot holds while it is equipped.</summary>
	public GameObject attachment;
	public UIAtlas iconAtlas;
	public string iconName = "";
}
