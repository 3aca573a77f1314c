// Stand-in for NGUI's inventory example InvGameItem (replacement): one item owned: its base item, quality and level.
public class InvGameItem
{
	/// <summary>Twelve qualities, worst first (EquipItems and EquipRandomItem pick one at random).</summary>
	public enum Quality
	{
		Worst,
		Poor,
		Weak,
		Plain,
		Fair,
		Decent,
		Good,
		Fine,
		Great,
		Rare,
		Superb,
		Best,
	}

	int mBaseItemID;
	InvBaseItem mBaseItem;

	public Quality quality;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem baseItem)
	{
		mBaseItemID = id;
		mBaseItem = baseItem;
	}

	/// <summary>The given base item, else the one the database has under the ID.</summary>
	public InvBaseItem baseItem
	{
		get
		{
			if (mBaseItem == null) mBaseItem = InvDatabase.FindByID(mBaseItemID);
			return mBaseItem;
		}
	}

	public string name
	{
		get { return baseItem != null ? quality + " " + baseItem.name : null; }
	}
}
