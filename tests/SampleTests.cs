/*
 * Checks the library sample components in two ways. Whole game runs with the example flag play a
 * semicolon-separated input script through GameRun.Start and match the console output in order.
 * In-process tests build GameObjects, send messages and advance the engine with
 * EngineHost.RunFrame. UIItemSlot.draggedItem is static state shared by every slot, so the slot
 * test reads it after each click.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Jobs 15 and 16: the library sample components, through the start's example (player --example).
public class SampleExampleTests
{
	[Fact]
	public void InventorySampleEquipsShowsAndSwapsItems()
	{
		// Each wait gives the game time to handle one click before the next. The sword goes from
		// WeaponSlot to the cursor and into BagSlot0, where it stays through three RandomButton
		// clicks. It then goes back to the cursor and onto the weapon slot.
		string output = GameRun.Start("wait 0.1;click WeaponSlot;wait 0.1;click BagSlot0;wait 0.1;"
			+ "click RandomButton;wait 0.1;click RandomButton;wait 0.1;click RandomButton;wait 0.1;"
			+ "click BagSlot0;wait 0.1;click WeaponSlot;wait 0.1", GameRun.NewDataFolder(), "C", "--example");

		// The regex takes the word before Sword from the first WeaponSlot listing, so every later
		// check uses whatever name this run gave the sword; an empty group means no sword was
		// listed.
		string sword = Regex.Match(output, @"WeaponSlot \[(\w+ Sword)\]").Groups[1].Value;
		Assert.NotEqual("", sword);
		GameRun.InOrder(output, "Warning: Can't resolve the item ID of 7",
			"Hand holds: Blade(Clone)", "Arm holds: Board(Clone)", "ShieldSlot [", " Shield]", "EquipItems on Hero: gone",
			"> click WeaponSlot", "Hero wears: Weapon none", "WeaponSlot []", "Cursor holds: " + sword, "Hand holds: nothing",
			"> click BagSlot0", "BagSlot0 [" + sword + "]", "Cursor holds: nothing",
			"> click RandomButton", "Hero wears:",
			"> click BagSlot0", "BagSlot0 []", "Cursor holds: " + sword,
			"> click WeaponSlot", "Hero wears: Weapon " + sword, "WeaponSlot [" + sword + "]");
		// Searching only after the first RandomButton click keeps the Blade clone listed at start
		// from satisfying this; the hand must be given the blade again later in the run.
		Assert.Contains("Hand holds: Blade(Clone)", output.Substring(output.IndexOf("> click RandomButton", StringComparison.Ordinal)));
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void TouchSamplesTapPressFollowAndTrail()
	{
		string output = GameRun.Start("wait 0.1;tap 512 384;longpress 700 500;drag 300 300 600 200;wait 0.1",
			GameRun.NewDataFolder(), "C", "--example");

		GameRun.InOrder(output, "SampleUI: help \"Tap, long-press or drag the cube\", status \"ready\"", "MenuNode: scene InventoryExample",
			"> tap 512 384", "TBTap event: TouchCube, finger 0 at (512.0, 384.0)", "TouchCube got the message OnTap",
			"status \"picked TouchCube at (0.0, 0.0, 0.0)\"",
			"> longpress 700 500", "TouchCube at: (1.3, 0.8, 0.0)",
			"TBLongPress event: TouchCube, finger 0 at (700.0, 500.0)", "TouchCube got the message OnLongPress",
			"> drag 300 300 600 200", "TouchCube at: (-1.5, -0.6, 0.0)",
			"Trail: from (-1.5, -0.6, 0.0) to (-1.5, -0.6, 0.0), width 0.01 to 1",
			"TouchCube at: (0.6, -1.3, 0.0)", "Trail: from (-1.5, -0.6, 0.0) to (0.6, -1.3, 0.0)", "Trail: off");
		Assert.DoesNotContain("Exception", output);
	}
}

// Branches of the sample components, run in-process on the engine stand-in.
[Collection("engine")]
public class SampleComponentTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets a fresh data folder, passed as
	/// both setup paths, and a 1024 by 768 screen.
	/// </summary>
	public SampleComponentTests()
	{
		string data = GameRun.NewDataFolder();
		EngineHost.Setup(data, data, 1024, 768);
	}

	/// <summary>
	/// Records the name of each message delivered to it, so a test can tell which object received
	/// OnTap or OnLongPress and how many times.
	/// </summary>
	class Receiver : MonoBehaviour
	{
		public readonly List<string> got = new List<string>();

		void OnTap() { got.Add("OnTap"); }
		void OnLongPress() { got.Add("OnLongPress"); }
	}

	/// <summary>
	/// Registers a weapon with ID 1 in a new database object's item list, so ID 1 resolves while
	/// any other ID, such as 9, stays unknown.
	/// </summary>
	static InvBaseItem Sword()
	{
		InvBaseItem sword = new InvBaseItem();
		sword.id = 1;
		sword.name = "Sword";
		sword.slot = InvBaseItem.Slot.Weapon;
		new GameObject("Database").AddComponent<InvDatabase>().items.Add(sword);
		return sword;
	}

	[Fact]
	public void EquipItemsSkipsUnknownIdsWarnsAndRemovesItself()
	{
		InvBaseItem sword = Sword();
		GameObject hero = new GameObject("Hero");
		// The unknown ID 9 comes before 1 to show that a failed lookup only warns and the next ID
		// is still equipped.
		hero.AddComponent<EquipItems>().itemIDs = new[] { 9, 1 };
		GameObject empty = new GameObject("Empty");
		empty.AddComponent<EquipItems>().itemIDs = new int[0];

		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		// The warning is written to the console during the frame, so output is captured here and
		// restored in finally even if the frame throws.
		Console.SetOut(log);
		try
		{
			EngineHost.RunFrame();
		}
		finally
		{
			Console.SetOut(console);
		}

		Assert.Contains("Warning: Can't resolve the item ID of 9", log.ToString());
		InvGameItem item = hero.GetComponent<InvEquipment>().GetItem(InvBaseItem.Slot.Weapon);
		Assert.Same(sword, item.baseItem);
		Assert.InRange(item.itemLevel, 1, 50);
		Assert.Null(hero.GetComponent<EquipItems>());
		Assert.Null(empty.GetComponent<EquipItems>());
		Assert.Null(empty.GetComponent<InvEquipment>());
	}

	[Fact]
	public void AttachmentPointKeepsItsChildForTheSamePrefabAndRemovesItForNone()
	{
		GameObject prefab = new GameObject("Blade");
		InvAttachmentPoint point = new GameObject("Hand").AddComponent<InvAttachmentPoint>();
		point.transform.position = new Vector3(1f, 2f, 3f);

		GameObject child = point.Attach(prefab);
		Assert.Same(point.transform, child.transform.parent);
		Assert.Equal(Vector3.zero, child.transform.localPosition);
		// A second Attach with the same prefab hands back the existing child instead of making
		// another.
		Assert.Same(child, point.Attach(prefab));
		point.Attach(null);
		// Attach(null) destroys the child, which takes effect at the end of a frame, so the frame
		// must run before the check; the == test uses UnityEngine.Object equality, under which a
		// destroyed object equals null.
		EngineHost.RunFrame();
		Assert.True(child == null);
		Assert.True(point.Attach(null) == null);
		Assert.Equal(0, point.transform.childCount);
	}

	[Fact]
	public void SlotsWithoutEquipmentOrStorageHandTheItemBack()
	{
		InvBaseItem sword = Sword();
		UIItemStorage bag = new GameObject("Bag").AddComponent<UIItemStorage>();
		bag.Replace(0, new InvGameItem(1, sword));
		UIStorageSlot bagSlot = new GameObject("BagSlot").AddComponent<UIStorageSlot>();
		bagSlot.storage = bag;
		UIEquipmentSlot loneEquipment = new GameObject("LoneEquipmentSlot").AddComponent<UIEquipmentSlot>();
		loneEquipment.slot = InvBaseItem.Slot.Weapon;
		UIStorageSlot loneStorage = new GameObject("LoneStorageSlot").AddComponent<UIStorageSlot>();

		// Clicking the filled bag slot lifts its item into the static draggedItem; the two slots
		// without equipment or storage leave it held, and a second click on the bag slot puts the
		// same item back at index 0.
		bagSlot.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		InvGameItem held = UIItemSlot.draggedItem;
		Assert.Same(sword, held.baseItem);
		loneEquipment.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Assert.Same(held, UIItemSlot.draggedItem);
		loneStorage.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Assert.Same(held, UIItemSlot.draggedItem);

		bagSlot.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Assert.Null(UIItemSlot.draggedItem);
		Assert.Same(held, bag.GetItem(0));
	}

	[Fact]
	public void TapAndLongPressRaiseTheirEventAndSendTheirMessage()
	{
		GameObject touched = new GameObject("Touched");
		Receiver own = touched.AddComponent<Receiver>();
		TBTap tap = touched.AddComponent<TBTap>();
		TBLongPress press = touched.AddComponent<TBLongPress>();
		Receiver other = new GameObject("Other").AddComponent<Receiver>();
		// The long-press message goes to the other object, while the tap message goes to the
		// object holding TBTap.
		press.message.target = other.gameObject;
		List<string> events = new List<string>();
		tap.OnTap += t => events.Add("tap " + t.FingerIndex + " " + t.FingerPos);

		Assert.True(tap.RaiseTap(1, new Vector2(5f, 6f)));
		// This long press is raised before any OnLongPress handler exists, so it only sends the
		// message: other.got records it, but events gets no entry.
		Assert.True(press.RaiseLongPress(0, new Vector2(7f, 8f)));
		press.OnLongPress += p => events.Add("press " + p.FingerPos);
		Assert.True(press.RaiseLongPress(0, new Vector2(9f, 1f)));

		Assert.Equal(new[] { "tap 1 (5.0, 6.0)", "press (9.0, 1.0)" }, events);
		Assert.Equal(new[] { "OnTap" }, own.got);
		Assert.Equal(new[] { "OnLongPress", "OnLongPress" }, other.got);
		Assert.Equal(new Vector2(9f, 1f), press.FingerPos);
	}
}
