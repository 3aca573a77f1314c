/*
 * Tests the game's UI components in-process. Each test builds GameObjects with child widgets or
 * loads a prefab, then drives the component through its properties, messages and frames. It checks
 * sprite names, scales, clip ranges, labels and depths. Before each test the constructor sets up
 * the engine with the game's assets, a fresh data folder and a 1024 by 768 screen.
 */
using UnityEngine;
using Xunit;

// The game's UI components on the NGUI replacement, in-process on the engine stand-in.
[Collection("engine")]
public class UiComponentTests
{
	public UiComponentTests()
	{
		EngineHost.Setup(GameRun.Assets, GameRun.NewDataFolder(), 1024, 768);
	}

	static T Widget<T>(GameObject pParent, string pName) where T : Component
	{
		GameObject child = new GameObject(pName);
		child.transform.parent = pParent.transform;
		return child.AddComponent<T>();
	}

	[Fact]
	public void ButtonItemSwapsSpritesOrScalesAndPressTogglesWithoutHandlers()
	{
		GameObject spriteButton = new GameObject("sprite button");
		UISprite sprite = Widget<UISprite>(spriteButton, "Sprite");
		UIDressButtonItem spriteItem = spriteButton.AddComponent<UIDressButtonItem>();
		spriteItem.normalSprite = "normal";
		spriteItem.selectedSprite = "selected";

		GameObject scaleButton = new GameObject("scale button");
		scaleButton.transform.localScale = new Vector3(2f, 2f, 2f);
		Widget<UISprite>(scaleButton, "Sprite");
		UIDressButtonItem scaleItem = scaleButton.AddComponent<UIDressButtonItem>();
		EngineHost.RunFrame();

		spriteItem.Selected = true;
		Assert.Equal("selected", sprite.spriteName);
		Assert.True(spriteItem.Selected);
		spriteItem.Selected = false;
		Assert.Equal("normal", sprite.spriteName);

		// The scale button's item has no sprite names, and selecting it scales the button by 1.1:
		// the 2 set above becomes 2.2.
		scaleItem.Selected = true;
		Assert.Equal(new Vector3(2.2f, 2.2f, 2.2f), scaleButton.transform.localScale);
		Assert.True(scaleItem.Selected);
		// While the component is disabled, setting Selected has no effect, so it stays true.
		scaleItem.enabled = false;
		scaleItem.Selected = false;
		Assert.True(scaleItem.Selected);
		scaleItem.enabled = true;

		// With no handler a press shows the selected look while down; a click handler takes it over.
		spriteButton.SendMessage("OnPress", true, SendMessageOptions.RequireReceiver);
		Assert.True(spriteItem.Selected);
		spriteButton.SendMessage("OnPress", false, SendMessageOptions.RequireReceiver);
		Assert.False(spriteItem.Selected);
		int clicks = 0;
		spriteItem.onDressItemClicked += pItem => ++clicks;
		// Once a click handler is added, one click calls it once and leaves the item unselected.
		UICamera.SimulateClick(spriteButton.AddComponent<BoxCollider>().gameObject);
		Assert.Equal(1, clicks);
		Assert.False(spriteItem.Selected);
	}

	[Fact]
	public void DressPanelPlaysItsClipsAndTurnsBackMidway()
	{
		GameObject root = (GameObject)Object.Instantiate(Resources.Load("ui_root_open"));
		UIDressPanel panel = root.GetComponentInChildren<UIDressPanel>();
		int appeared = 0, disappeared = 0;
		panel.onDressPanelAppeared += pPanel => ++appeared;
		panel.onDressPanelDisappeared += pPanel => ++disappeared;
		Assert.True(panel.IsHided);

		panel.Appear();
		// Right after Appear the panel is neither hidden nor shown, since its clip is still
		// playing.
		Assert.False(panel.IsHided || panel.IsShowed);
		EngineHost.RunSeconds(0.2f);
		float appearedPart = panel.animation[panel.appearAnimationClip].normalizedTime;
		Assert.InRange(appearedPart, 0.3f, 0.5f);
		panel.Disappear();
		// Disappear starts its clip at the mirror of where the appear clip stopped, so an appear
		// part of 0.4 starts the disappear clip at 0.6. The interrupted appear never raises its
		// event, leaving appeared at 0.
		Assert.Equal(1f - appearedPart, panel.animation[panel.disappearAnimationClip].normalizedTime, 3);
		EngineHost.RunSeconds(1f);
		Assert.True(panel.IsHided);
		Assert.Equal(0, appeared);
		Assert.Equal(1, disappeared);

		panel.Appear();
		EngineHost.RunSeconds(1f);
		Assert.True(panel.IsShowed);
		// Appear on a panel that is already shown raises the appeared event again, so the count
		// reaches 2.
		panel.Appear();
		Assert.Equal(2, appeared);

		// Without an Animation the change completes during the call.
		UIDressPanel instant = new GameObject("instant").AddComponent<UIDressPanel>();
		bool shown = false;
		instant.onDressPanelAppeared += pPanel => shown = pPanel.IsShowed;
		instant.Appear();
		Assert.True(shown);
	}

	[Fact]
	public void LoadingBarClipsItsPanelToTheValue()
	{
		GameObject bar = new GameObject("bar");
		UIPanel panel = bar.AddComponent<UIPanel>();
		Widget<UITexture>(bar, "Bar").transform.localScale = new Vector3(200f, 10f, 1f);
		UILoadingBar loadingBar = bar.AddComponent<UILoadingBar>();

		// The clip width is the unfilled share of the bar. For the 200 wide bar at 0.25 it is 200
		// × (1 − 0.25) = 150 wide. It is centred at 100 − 150 / 2 = 25, so its right edge meets
		// the bar's right end.
		loadingBar.BarValue = 0.25f;
		Assert.Equal(new Vector4(25f, 0f, 150f, 10f), panel.clipRange);
		Assert.Equal(UIDrawCall.Clipping.AlphaClip, panel.clipping);
		// A value of 3 is clamped to 1, and the clip width then becomes 0.01 rather than 0.
		loadingBar.BarValue = 3f;
		Assert.Equal(1f, loadingBar.BarValue);
		Assert.Equal(0.01f, panel.clipRange.z);
	}

	[Fact]
	public void StoreProductItemLabelsUnlockedPriceOrNothing()
	{
		// English is set so the localized unlocked text differs from its key, which the last
		// assertion relies on.
		Localization.instance.currentLanguage = "language_english";
		GameObject tile = new GameObject("tile");
		Widget<UISprite>(tile, "Sprite");
		UILabel label = Widget<UILabel>(tile, "Price");
		UIDressStoreProductItem item = tile.AddComponent<UIDressStoreProductItem>();
		EngineHost.RunFrame();

		DressStoreProductItemData product = new DressStoreProductItemData("sku.test", new[] { "test_locked_pack" }, "tile_casual", "store_preview_02");
		product.currencySymbol = "$";
		product.price = "0.99";
		item.StoreProductData = product;
		Assert.Equal("$0.99", label.text);
		Assert.Equal("tile_casual", item.target.spriteName);
		// With no price the label is empty. Once the product holds the basic_01 pack, the label
		// shows the localized unlocked text even though the price is still null.
		product.price = null;
		item.UpdatePriceLabel();
		Assert.Equal(string.Empty, label.text);
		product.containModelPacks = new[] { "basic_01" };
		item.UpdatePriceLabel();
		Assert.Equal(Localization.Localize("txt_store_product_unlocked"), label.text);
		Assert.NotEqual("txt_store_product_unlocked", label.text);
	}

	[Fact]
	public void IconItemBadgesAndDepths()
	{
		GameObject icon = new GameObject("icon");
		UIDressIconItem item = icon.AddComponent<UIDressIconItem>();
		item.iconTarget = Widget<UISprite>(icon, "Icon");
		item.selectTarget = Widget<UISprite>(icon, "Select");
		item.lockTarget = Widget<UISprite>(icon, "Lock");
		item.newTarget = Widget<UISprite>(icon, "New");
		EngineHost.RunFrame();

		item.Locked = false;
		item.IsNew = true;
		item.Selected = true;
		Assert.False(item.lockTarget.gameObject.activeSelf);
		Assert.True(item.newTarget.gameObject.activeSelf);
		Assert.True(item.Selected);

		// Depths run up from the set value in the order icon, select, lock, new, and Depth reads
		// back 10.
		item.Depth = 10;
		Assert.Equal(new[] { 10, 11, 12, 13 }, new[] { item.iconTarget.depth, item.selectTarget.depth, item.lockTarget.depth, item.newTarget.depth });
		Assert.Equal(10, item.Depth);

		// Pressing scales x and y by 1.2 and leaves z at 1; releasing returns the scale to one.
		item.Pressed = true;
		Assert.Equal(new Vector3(1.2f, 1.2f, 1f), icon.transform.localScale);
		item.Pressed = false;
		Assert.Equal(Vector3.one, icon.transform.localScale);
	}
}
