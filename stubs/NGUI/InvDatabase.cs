// Stand-in for NGUI's inventory example InvDatabase (replacement): the enabled item databases and their base items.
using System.Collections.Generic;
using UnityEngine;

public class InvDatabase : MonoBehaviour
{
	public List<InvBaseItem> items = new List<InvBaseItem>();

	/// <summary>The enabled databases of active objects, in the scene's order.</summary>
	public static InvDatabase[] list
	{
		get
		{
			List<InvDatabase> found = new List<InvDatabase>();
			foreach (Object o in FindObjectsOfType(typeof(InvDatabase)))
			{
				InvDatabase db = (InvDatabase)o;
				if (db.enabled) found.Add(db);
			}
			return found.ToArray();
		}
	}

	/// <summary>The first base item with that id in the databases, or null.</summary>
	public static InvBaseItem FindByID(int id)
	{
		foreach (InvDatabase db in list)
		{
			if (db.items == null) continue;
			foreach (InvBaseItem item in db.items)
			{
				if (item != null && item.id == id) return item;
			}
		}
		return null;
	}
}
