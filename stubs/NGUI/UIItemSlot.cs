// Stand-in for NGUI's inventory example UIItemSlot (replacement): shows its observed item; a click swaps it with the item on the cursor.
using UnityEngine;

public abstract class UIItemSlot : MonoBehaviour
{
	public UISprite icon;
	public UILabel label;

	static InvGameItem mDraggedItem;
	InvGameItem mShown;
	bool mShownOnce;

	/// <summary>The item held on the cursor (picked up by a click on a slot).</summary>
	public static InvGameItem draggedItem
	{
		get { return mDraggedItem; }
	}

	abstract protected InvGameItem observedItem { get; }

	/// <summary>Puts item into the slot and returns the item that was there (or item itself when refused).</summary>
	abstract protected InvGameItem Replace(InvGameItem item);

	void OnClick()
	{
		mDraggedItem = Replace(mDraggedItem);
		Show();
	}

	void Update()
	{
		Show();
	}

	/// <summary>Icon (the base item's icon sprite) and label (the item's name); the icon is hidden when empty.</summary>
	void Show()
	{
		InvGameItem item = observedItem;
		if (mShownOnce && item == mShown) return;
		mShownOnce = true;
		mShown = item;
		InvBaseItem baseItem = item != null ? item.baseItem : null;
		if (icon != null)
		{
			icon.enabled = baseItem != null;
			if (baseItem != null)
			{
				icon.atlas = baseItem.iconAtlas;
				icon.spriteName = baseItem.iconName;
			}
		}
		if (label != null) label.text = item != null ? item.name : "";
	}
}
