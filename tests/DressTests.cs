using System.IO;
using System.Xml;
using Xunit;

// Jobs 4 to 8 (the Dress scene) through the start, and the rules they rest on.
public class DressTests
{
	// From the main menu into the Dress scene, the basic items dressed.
	const string ToDress = "wait 8;click Button_Start;wait 5;";

	// Icons are named by style pack and item id (catalogue basic_01 is style 1, casual_01 style 2).
	const string TopBasic = "style 001 - item 003";
	const string Tshirt = "style 001 - item 006";
	const string Jeans = "style 001 - item 007";
	const string SummerDress = "style 001 - item 008";
	const string Heels = "style 001 - item 009";
	const string Handbag = "style 001 - item 010";
	const string Glasses = "style 001 - item 011";
	const string Hoodie = "style 002 - item 000";
	const string PartyDress = "style 002 - item 004";

	// Category buttons in the game's order.
	const string Top = "category 002", Bottom = "category 003", Dresses = "category 004", Shoes = "category 005",
		GlassesCategory = "category 006", Bags = "category 009", Skins = "category 012";

	static string Dress(string pIcon, string pCategory)
	{
		return "click " + pCategory + ";wait 1;click " + pIcon + ";wait 3;";
	}

	/// <summary>A copy of the Assets folder with the nodes (elements or attributes) at that path taken out of one catalogue bundle.</summary>
	static string AssetsWithout(string pBundle, string pPath)
	{
		string copy = GameRun.NewDataFolder();
		foreach (string file in Directory.GetFiles(GameRun.Assets, "*", SearchOption.AllDirectories))
		{
			string target = copy + file.Substring(GameRun.Assets.Length);
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
		string path = Path.Combine(copy, "StreamingAssets", "catalogue", pBundle);
		XmlDocument bundle = new XmlDocument();
		bundle.Load(path);
		foreach (XmlNode node in bundle.SelectNodes(pPath))
		{
			if (node is XmlAttribute attribute)
			{
				attribute.OwnerElement.RemoveAttributeNode(attribute);
			}
			else
			{
				node.ParentNode.RemoveChild(node);
			}
		}
		bundle.Save(path);
		return copy;
	}

	// Job 4.
	[Fact]
	public void CategoriesOpenAndCloseTheIconPanel()
	{
		string output = GameRun.Start(ToDress
			+ "click " + Top + ";wait 1;show " + Top + ";list;show " + Hoodie + ";"
			+ "click " + Top + ";wait 1;show " + Top + ";click " + Tshirt + ";wait 2;"
			+ "click " + Skins + ";wait 1;list;show " + Skins + ";wait 6;show " + Skins + ";"
			+ "click " + Top + ";wait 1;tap 600 400;wait 1;show " + Top + ";click " + Tshirt + ";wait 2", GameRun.NewDataFolder());
		GameRun.InOrder(output, "> show " + Top, "sprite btn_fenlei_8_s",
			"> list", TopBasic, Tshirt, Hoodie, "> show " + Hoodie, "sprite icon_top_hoodie", "sprite icon_lock",
			"> show " + Top, "sprite btn_fenlei_8\n",
			"> list", "skin_01", "skin_02", "> show " + Skins, "sprite btn_fenlei_12_s", "> show " + Skins, "sprite btn_fenlei_12\n",
			"> show " + Top, "sprite btn_fenlei_8\n");
		// A closed panel takes no clicks.
		Assert.DoesNotContain("add dress item:top_tshirt", output);
	}

	// Job 5.
	[Fact]
	public void ATapDressesAnItemWithAFlashAndASecondTapUndressesIt()
	{
		string output = GameRun.Start(ToDress + "click " + Top + ";wait 1;click " + Tshirt + ";wait 1;show top_tshirt;show " + Tshirt + ";"
			+ "click " + Tshirt + ";wait 2;show " + Tshirt, GameRun.NewDataFolder());
		GameRun.InOrder(output, "add dress item:shoe_basic", "> click " + Tshirt,
			"remove dress item:top_basic", "top_tshirt, model - top_tshirt_mesh, in file - basic_01_models", "add dress item:top_tshirt",
			"> show top_tshirt", "top_tshirt: active True", "particles dress_flash_effect(Clone) playing",
			"> show " + Tshirt, "sprite icon_select",
			"> click " + Tshirt, "remove dress item:top_tshirt", "add dress item:top_basic", "> show " + Tshirt, "sprite icon_top_tshirt\n  alpha");
		// The flash's base rate of 50 a second, times a ratio between 1 and 2 (so more than the base).
		Assert.InRange(PhotoTests.FlashRates(GameRun.Between(output, "show top_tshirt", "show " + Tshirt))[0], 50.1f, 100f);
	}

	// Job 6.
	[Fact]
	public void ASkinSwitchReMaterialsTheDressedItemsThatHaveThatSkin()
	{
		string output = GameRun.Start(ToDress + Dress(SummerDress, Dresses) + "click " + Skins + ";wait 1;click skin_02;wait 2;show skin_01;show skin_02;"
			+ "click skin_02;wait 2", GameRun.NewDataFolder());
		string switched = GameRun.After(output, "click skin_02");
		GameRun.InOrder(switched, "switch dress item skin: body_basic --> skin_02", "switch dress item skin: face_basic --> skin_02",
			"switch dress item skin: dress_summer --> skin_02",
			"> show skin_01", "sprite icon_skin_01\n  alpha", "> show skin_02", "sprite icon_skin_02\n  sprite icon_select");
		// Items without skins keep their material, and the current skin again changes nothing.
		Assert.DoesNotContain("hair_basic -->", switched);
		Assert.DoesNotContain("switch dress item skin", GameRun.After(switched, "show skin_02"));
	}

	// Job 7.
	[Fact]
	public void DragTurnsTheCharacterPinchScalesAndTwoFingersMoveTheScene()
	{
		string output = GameRun.Start(ToDress + "drag 500 400 600 400;wait 1;show Character;"
			+ "pinch 500 400 100;wait 1;show Scene_Content_Root;drag2 500 400 500 300;wait 1;show Scene_Content_Root;"
			+ "pinch 500 400 1000;wait 1;show Scene_Content_Root;pinch 500 400 -1000;wait 1;show Scene_Content_Root", GameRun.NewDataFolder());
		GameRun.InOrder(output, "Character: active True, position (0.0, 0.0, 0.0), rotation (0.0, 260.0, 0.0)",
			"Scene_Content_Root: active True, position (0.0, -0.9, 0.0), rotation (0.0, 0.0, 0.0), scale (1.8, 1.8, 1.8)",
			"Scene_Content_Root: active True, position (0.0, -1.6, 0.0), rotation (0.0, 0.0, 0.0), scale (1.8, 1.8, 1.8)",
			"scale (3.5, 3.5, 3.5)", "Scene_Content_Root: active True, position (0.0, 0.0, 0.0), rotation (0.0, 0.0, 0.0), scale (1.0, 1.0, 1.0)");
	}

	// Job 8.
	[Fact]
	public void HudButtonsOpenWebViewsScenesAndTheStore()
	{
		string output = GameRun.Start(ToDress
			+ "click Hud_Option;wait 1;click Hud_Facebook;wait 1;click Hud_Twitter;wait 1;click Hud_MoreGames;wait 1;"
			+ "click Hud_Music;wait 1;show Hud_Music;click Hud_Contest;wait 1;"
			+ "click Hud_Store;wait 5;click Store_Back;wait 5;" + Dress(Hoodie, Top) + "wait 2;click Store_Back;wait 5;"
			+ "click Hud_PhotoImage;wait 5;back;wait 5;click Hud_PhotoCamera;wait 5;back;wait 5;"
			+ "click Hud_Main;wait 5;click Button_Start;wait 5;back;wait 5;list", GameRun.NewDataFolder());
		GameRun.InOrder(output, "> click Hud_Facebook", "ParentalGateClosed: True", "[WebView] https://www.facebook.com/exampleapp",
			"> click Hud_Twitter", "ParentalGateClosed: True", "[WebView] https://twitter.com/exampleapp",
			"> click Hud_MoreGames", "[WebView] https://play.google.com/store/apps/developer",
			"> show Hud_Music", "sprite btn_music_off",
			"> click Hud_Contest", "ParentalGateClosed: True", "[WebView] http://contest.example/",
			"> click Hud_Store", "ParentalGateClosed: True", "[Billing] product info", "create new scene :Store",
			"> click Store_Back", "activate existed scene :Dress",
			"> click " + Hoodie, "ParentalGateClosed: True", "scene :Store", "> click Store_Back", "activate existed scene :Dress",
			"> click Hud_PhotoImage", "create new scene :ImagePhoto", "> back", "create new scene :Dress",
			"> click Hud_PhotoCamera", "create new scene :CameraPhoto", "> back", "create new scene :Dress",
			"> click Hud_Main", "create new scene :Main", "> click Button_Start", "create new scene :Dress",
			"> back", "create new scene :Main", "> list", "Button_Start [Main_Start]");
		Assert.DoesNotContain("add dress item:top_hoodie", output);
	}

	// Rules of job 8: COPPA (a US country) hides the contest and the social buttons; a Chinese
	// locale shows Weibo instead of Facebook and Twitter. (Default: see the HUD test.)
	[Fact]
	public void CoppaAndTheLocaleFilterTheSocialButtons()
	{
		const string script = ToDress + "click Hud_Option;wait 1;list";
		string us = GameRun.After(GameRun.Start(script, GameRun.NewDataFolder(), "en_US.UTF-8"), "list");
		Assert.Contains("Hud_MoreGames", us);
		foreach (string hidden in new[] { "Hud_Contest", "Hud_Facebook", "Hud_Twitter", "Hud_SinaWeibo" })
		{
			Assert.DoesNotContain(hidden, us);
		}

		string chinese = GameRun.After(GameRun.Start(script, GameRun.NewDataFolder(), "zh_CN.UTF-8"), "list");
		GameRun.InOrder(chinese, "Hud_Contest", "Hud_MoreGames", "Hud_SinaWeibo [Info_SinaWeibo]");
		Assert.DoesNotContain("Hud_Facebook", chinese);
		Assert.DoesNotContain("Hud_Twitter", chinese);
	}

	// A model, texture, material or skin atlas that its bundle lacks is not loaded: the item stays
	// off and the skin icons stay closed, with no error.
	[Theory]
	[InlineData("model/basic_01.bundle", "/*/*[@name='top_tshirt']", Top, Tshirt, "top_tshirt")]
	[InlineData("model/basic_01.bundle", "/*/*[@name='bottom_jeans_d']", Bottom, Jeans, "bottom_jeans")]
	[InlineData("model/basic_01.bundle", "/*/*[@name='Transparent_Diffuse']", GlassesCategory, Glasses, "glasses_round")]
	[InlineData("skin/skins_01.bundle", "/*/*[@name='uiatlas_icon_skins_01']", Skins, "skin_02", "skin_02")]
	public void AnAssetItsBundleLacksIsNotLoaded(string pBundle, string pAsset, string pCategory, string pIcon, string pItem)
	{
		string output = GameRun.Start(ToDress + Dress(pIcon, pCategory), GameRun.NewDataFolder(), "C",
			"--assets \"" + AssetsWithout(pBundle, pAsset) + "\"");
		Assert.Contains("add dress item:shoe_basic", output);
		Assert.DoesNotContain("NullReferenceException", output);
		Assert.DoesNotContain("add dress item:" + pItem, output);
	}

	// A material without textures (a block of colours only, or none at all) is ready at once.
	[Fact]
	public void AMaterialWithoutTexturesDresses()
	{
		string output = GameRun.Start(ToDress + Dress(Tshirt, Top), GameRun.NewDataFolder(), "C",
			"--assets \"" + AssetsWithout("model/basic_01.bundle", "//i[@name='top_tshirt']/materialInfo/commonPropertyInfo/@*") + "\"");
		Assert.DoesNotContain("Exception", output);
		Assert.Contains("add dress item:top_tshirt", output);
	}

	// Items clash only on a shared slot and layer; a basic item comes back when its slot empties.
	[Fact]
	public void ClashingItemsComeOffAndBasicItemsRefillEmptySlots()
	{
		string output = GameRun.Start(ToDress + Dress(Glasses, GlassesCategory) + Dress(SummerDress, Dresses) + "click " + SummerDress + ";wait 3",
			GameRun.NewDataFolder());
		// Glasses share the face's slot on another layer: nothing comes off.
		string glasses = GameRun.After(output, "click " + Glasses);
		glasses = glasses.Substring(0, glasses.IndexOf("> click " + Dresses));
		Assert.Contains("add dress item:glasses_round", glasses);
		Assert.DoesNotContain("remove dress item", glasses);
		// A dress covers the top and bottom slots, and undressing it refills both.
		GameRun.InOrder(output, "> click " + SummerDress, "remove dress item:top_basic", "remove dress item:bottom_basic", "add dress item:dress_summer",
			"> click " + SummerDress, "remove dress item:dress_summer", "add dress item:top_basic", "add dress item:bottom_basic");
		Assert.DoesNotContain("remove dress item:face_basic", output);
	}

	[Fact]
	public void TheSuitEffectPlaysOnlyWhileTheWholeSuitIsWorn()
	{
		string output = GameRun.Start(ToDress + Dress(Tshirt, Top) + "show Scene_Character_ParticleEffect;"
			+ Dress(Jeans, Bottom) + "show Scene_Character_ParticleEffect;click " + Jeans + ";wait 1;show Scene_Character_ParticleEffect",
			GameRun.NewDataFolder());
		GameRun.InOrder(output, "add dress item:top_tshirt", "> show Scene_Character_ParticleEffect", "particles Scene_Character_ParticleEffect stopped",
			"add dress item:bottom_jeans", "> show Scene_Character_ParticleEffect", "particles Scene_Character_ParticleEffect playing",
			"remove dress item:bottom_jeans", "> show Scene_Character_ParticleEffect", "particles Scene_Character_ParticleEffect stopped");
	}

	// The special animations are the intersection of the dressed items' sets (the basic set when no
	// item has one, the first basic animation when it is empty); shoes with an additive animation
	// put the character on tiptoe and lower the shadow.
	[Fact]
	public void AnimationsFollowTheItemsAndHeelsPutTheCharacterOnTiptoe()
	{
		string output = GameRun.Start(ToDress + Dress(Handbag, Bags) + "show Character;" + Dress(PartyDress, Dresses) + "show Character;"
			+ Dress(Heels, Shoes) + "show Character;show Shadow;click " + Heels + ";wait 3;show Character;show Shadow", GameRun.NewDataFolder());
		GameRun.InOrder(output, "> show Character", "animation daiji_bag_0",
			"add dress item:dress_party", "Warning: remove daiji_dress_01", "Warning: remove daiji_dress_02", "> show Character", "animation daiji_01\n>",
			"add dress item:shoe_heels", "> show Character", "Character: active True, position (0.0, 0.6, 0.0)", "animation daiji_01\n  animation tiptoe_01",
			"Shadow: active True, position (0.0, 0.1, 0.0)",
			"add dress item:shoe_basic", "> show Character", "animation daiji_01\n>", "Shadow: active True, position (0.0, 0.6, 0.0)");
	}

	// A saved new-unlock flag shows the "new" badge on an unlocked item only, and dressing the item
	// clears and saves it.
	[Fact]
	public void NewUnlockFlagsBadgeUnlockedItemsUntilDressed()
	{
		string data = GameRun.NewDataFolder();
		string prefs = Path.Combine(data, "persistent", "playerprefs.txt");
		Directory.CreateDirectory(Path.GetDirectoryName(prefs));
		// Bit 6 of basic_01 (the T-shirt), bit 0 of casual_01 (the hoodie, in a locked model pack).
		File.WriteAllText(prefs, "i\trecord_version\t2\ns\tnew_unlock_flag_basic_01\tQAA=\ns\tnew_unlock_flag_casual_01\tAQ==\n");
		string output = GameRun.Start(ToDress + "click " + Top + ";wait 1;show " + Tshirt + ";show " + Hoodie + ";click " + Tshirt + ";wait 2;show " + Tshirt,
			data);
		GameRun.InOrder(output, "> show " + Tshirt, "sprite icon_top_tshirt\n  sprite icon_new",
			"> show " + Hoodie, "sprite icon_top_hoodie\n  sprite icon_lock\n  alpha",
			"add dress item:top_tshirt", "> show " + Tshirt, "sprite icon_top_tshirt\n  sprite icon_select\n  alpha");
		Assert.Contains("new_unlock_flag_basic_01\tAAA=", File.ReadAllText(prefs));
	}

	// Each gesture's hint goes once that gesture is used, and stays gone after a restart.
	[Fact]
	public void UsedGestureHintsStayHiddenAfterARestart()
	{
		string data = GameRun.NewDataFolder();
		const string hints = "show UISprite Gesture Icon - drag;show UISprite Gesture Icon - pinch;";
		string first = GameRun.Start(ToDress + hints + "drag 500 400 600 400;wait 1;" + hints, data);
		GameRun.InOrder(first, "> show UISprite Gesture Icon - drag", "sprite drag", "> show UISprite Gesture Icon - pinch", "sprite pinch",
			"> drag", "> show UISprite Gesture Icon - drag", "no active object named UISprite Gesture Icon - drag",
			"> show UISprite Gesture Icon - pinch", "sprite pinch");

		string second = GameRun.Start(ToDress + hints + "pinch 500 400 100;wait 1;" + hints, data);
		GameRun.InOrder(second, "> show UISprite Gesture Icon - drag", "no active object named UISprite Gesture Icon - drag",
			"> show UISprite Gesture Icon - pinch", "sprite pinch",
			"> pinch", "> show UISprite Gesture Icon - pinch", "no active object named UISprite Gesture Icon - pinch");

		string third = GameRun.Start(ToDress + hints, data);
		Assert.Contains("no active object named UISprite Gesture Icon - drag", third);
		Assert.Contains("no active object named UISprite Gesture Icon - pinch", third);
	}
}
