using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The example of the library sample components (the inventory example and the touch samples),
/// built as level 0 by `player --example`: an item database, a hero whose items EquipItems equips
/// onto attachment points, UI equipment and storage slots and a random-item button, a touchable cube
/// with the tap, long-press, follow-finger and drag-trail components, a BasicSample and a MenuNode.
/// What happens is logged by the components and by the two small receivers below.
/// </summary>
public static class SampleLevel
{
	const int UILayer = Levels.UILayer;

	public static void Build()
	{
		Levels.NewMainCamera(new Vector3(0f, 0f, -10f));
		Levels.NewUICamera();

		// Prefabs are kept under an inactive object, out of play; their copies are active.
		GameObject prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		GameObject blade = Levels.Child(prefabs, "Blade", 0);
		GameObject board = Levels.Child(prefabs, "Board", 0);
		LineRenderer trailPrefab = Levels.Child(prefabs, "Trail", 0).AddComponent<LineRenderer>();

		InvDatabase database = new GameObject("Item Database").AddComponent<InvDatabase>();
		database.items.Add(Item(1, "Sword", InvBaseItem.Slot.Weapon, blade));
		database.items.Add(Item(2, "Axe", InvBaseItem.Slot.Weapon, blade));
		database.items.Add(Item(3, "Shield", InvBaseItem.Slot.Shield, board));

		GameObject hero = new GameObject("Hero");
		InvEquipment equipment = hero.AddComponent<InvEquipment>();
		hero.AddComponent<EquipItems>().itemIDs = new[] { 1, 3, 7 };
		InvAttachmentPoint hand = Levels.Child(hero, "Hand", 0).AddComponent<InvAttachmentPoint>();
		hand.slot = InvBaseItem.Slot.Weapon;
		InvAttachmentPoint arm = Levels.Child(hero, "Arm", 0).AddComponent<InvAttachmentPoint>();
		arm.slot = InvBaseItem.Slot.Shield;

		UIItemStorage bag = new GameObject("Bag").AddComponent<UIItemStorage>();
		bag.maxItemCount = 2;
		UIEquipmentSlot weaponSlot = Button("WeaponSlot", -300f).AddComponent<UIEquipmentSlot>();
		weaponSlot.equipment = equipment;
		weaponSlot.slot = InvBaseItem.Slot.Weapon;
		UIEquipmentSlot shieldSlot = Button("ShieldSlot", -200f).AddComponent<UIEquipmentSlot>();
		shieldSlot.equipment = equipment;
		shieldSlot.slot = InvBaseItem.Slot.Shield;
		UIStorageSlot bag0 = Button("BagSlot0", 0f).AddComponent<UIStorageSlot>();
		bag0.storage = bag;
		UIStorageSlot bag1 = Button("BagSlot1", 100f).AddComponent<UIStorageSlot>();
		bag1.storage = bag;
		bag1.slot = 1;
		UIItemSlot[] slots = { weaponSlot, shieldSlot, bag0, bag1 };
		foreach (UIItemSlot slot in slots)
		{
			slot.icon = slot.GetComponentInChildren<UISprite>();
			slot.label = slot.GetComponentInChildren<UILabel>();
		}
		GameObject random = Button("RandomButton", 300f);
		random.GetComponentInChildren<UILabel>().text = "Random item";
		random.AddComponent<EquipRandomItem>().equipment = equipment;

		GameObject cube = new GameObject("TouchCube");
		cube.AddComponent<BoxCollider>().size = Vector3.one;
		TBTap tap = cube.AddComponent<TBTap>();
		tap.OnTap += t => Debug.Log("TBTap event: " + t.name + ", finger " + t.FingerIndex + " at " + t.FingerPos);
		TBLongPress press = cube.AddComponent<TBLongPress>();
		press.OnLongPress += p => Debug.Log("TBLongPress event: " + p.name + ", finger " + p.FingerIndex + " at " + p.FingerPos);
		cube.AddComponent<MoveToFinger>();
		cube.AddComponent<DragTrail>().lineRendererPrefab = trailPrefab;
		BasicSample sample = new GameObject("Sample").AddComponent<BasicSample>();
		sample.helpText = "Tap, long-press or drag the cube";
		sample.statusText = "ready";
		cube.AddComponent<SampleTouchLog>().sample = sample;
		MenuNode menu = new GameObject("MenuNode").AddComponent<MenuNode>();
		menu.sceneName = "InventoryExample";

		SampleWatch watch = new GameObject("Watch").AddComponent<SampleWatch>();
		watch.Watch("EquipItems on Hero", () => hero.GetComponent<EquipItems>() != null ? "yes" : "gone");
		watch.Watch("Hero wears", () => Worn(equipment, InvBaseItem.Slot.Weapon) + ", " + Worn(equipment, InvBaseItem.Slot.Shield));
		watch.Watch("Hand holds", () => Held(hand));
		watch.Watch("Arm holds", () => Held(arm));
		watch.Watch("Slots", () => string.Join(", ", Array.ConvertAll(slots, s => s.name + " [" + s.label.text + "]")));
		watch.Watch("Cursor holds", () => UIItemSlot.draggedItem != null ? UIItemSlot.draggedItem.name : "nothing");
		watch.Watch("TouchCube at", () => cube.transform.position.ToString());
		watch.Watch("Trail", () =>
		{
			LineRenderer line = cube.GetComponentInChildren<LineRenderer>();
			if (line == null || !line.enabled) return "off";
			return "from " + line.positions[0] + " to " + line.positions[1] + ", width " + line.startWidth + " to " + line.endWidth;
		});
		watch.Watch("SampleUI", () => "help \"" + sample.UI.helpText + "\", status \"" + sample.UI.StatusText + "\"");
		watch.Watch("MenuNode", () => "scene " + menu.sceneName);
	}

	static InvBaseItem Item(int pId, string pName, InvBaseItem.Slot pSlot, GameObject pAttachment)
	{
		InvBaseItem item = new InvBaseItem();
		item.id = pId;
		item.name = pName;
		item.slot = pSlot;
		item.attachment = pAttachment;
		item.iconName = pName.ToLowerInvariant();
		return item;
	}

	// A clickable UI object in the top row (x pixels from the centre) with an icon and a label.
	static GameObject Button(string pName, float pX)
	{
		GameObject button = new GameObject(pName);
		button.layer = UILayer;
		button.transform.position = new Vector3(pX, 300f, 0f);
		button.AddComponent<BoxCollider>().size = new Vector3(80f, 80f, 0f);
		Levels.Child(button, "Icon", UILayer).AddComponent<UISprite>();
		Levels.Child(button, "Label", UILayer).AddComponent<UILabel>();
		return button;
	}

	static string Worn(InvEquipment pEquipment, InvBaseItem.Slot pSlot)
	{
		InvGameItem item = pEquipment.GetItem(pSlot);
		return pSlot + " " + (item != null ? item.name + " (level " + item.itemLevel + ")" : "none");
	}

	static string Held(InvAttachmentPoint pPoint)
	{
		Transform t = pPoint.transform;
		return t.childCount > 0 ? t.GetChild(0).name : "nothing";
	}
}

/// <summary>
/// On the touchable cube: logs the toolbox messages it gets, puts what a tap picked on the sample's
/// status text, and moves the cube under the finger while it is dragged.
/// The move plays the part of the touch library's drag component, which DragTrail's line follows.
/// </summary>
public class SampleTouchLog : MonoBehaviour
{
	public BasicSample sample;

	bool mDragged;

	void OnEnable()
	{
		FingerGestures.OnDragMove += OnDragMove;
	}

	void OnDisable()
	{
		FingerGestures.OnDragMove -= OnDragMove;
	}

	void OnTap()
	{
		Debug.Log(name + " got the message OnTap");
		Vector2 pos = GetComponent<TBTap>().FingerPos;
		GameObject picked = SampleBase.PickObject(pos);
		sample.UI.StatusText = "picked " + (picked != null ? picked.name : "nothing") + " at " + SampleBase.GetWorldPos(pos);
	}

	void OnLongPress()
	{
		Debug.Log(name + " got the message OnLongPress");
	}

	void OnDragBegin()
	{
		mDragged = true;
	}

	void OnDragEnd()
	{
		mDragged = false;
	}

	void OnDragMove(Vector2 pFingerPos, Vector2 pDelta)
	{
		if (mDragged) transform.position = SampleBase.GetWorldPos(pFingerPos);
	}
}

/// <summary>Logs each watched value of the example when it changes, at the end of a frame.</summary>
public class SampleWatch : MonoBehaviour
{
	readonly List<string> mLabels = new List<string>();
	readonly List<Func<string>> mValues = new List<Func<string>>();
	readonly List<string> mShown = new List<string>();

	public void Watch(string pLabel, Func<string> pValue)
	{
		mLabels.Add(pLabel);
		mValues.Add(pValue);
		mShown.Add(null);
	}

	void LateUpdate()
	{
		for (int i = 0; i < mValues.Count; ++i)
		{
			string value = mValues[i]();
			if (value == mShown[i]) continue;
			mShown[i] = value;
			Debug.Log(mLabels[i] + ": " + value);
		}
	}
}
