using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Job 9, the Store: reached from Dress through the parental gate and the product info; billing
/// answers unpaid unless the test itself marks a product paid.
/// </summary>
public class StoreTests
{
	const string ToDress = "wait 8;click Button_Start;wait 5;";
	/// <summary>The product ids' prefix, as the Store's first tile (All) shows it.</summary>
	internal static readonly string Sku = Regex.Match(GameRun.Start(ToDress + "click Hud_Store;wait 3;list", GameRun.NewDataFolder()),
		@"000 StoreProduct - (\S+)all").Groups[1].Value;

	internal static string Tile(int pIndex, string pProduct)
	{
		return string.Format("{0:D3} StoreProduct - {1}{2}", pIndex, Sku, pProduct);
	}

	[Fact]
	public void StoreFromDressAnswersUnpaidAndGoesBack()
	{
		string output = GameRun.Start(ToDress
			+ "click Hud_Store;wait 3;list;"
			+ "show Store_Restore;"
			+ "click " + Tile(1, "casual") + ";wait 2;show Preview_Content;list;"
			+ "click Store_Preview_Buy;wait 2;alert OK;wait 1;click Store_Preview_Close;wait 2;list;"
			+ "click " + Tile(2, "fashion") + ";wait 2;show Preview_Content;back;wait 2;list;"
			+ "click Store_Back;wait 3;list;"
			+ "click category 002;wait 2;show style 002 - item 000;click style 002 - item 000;wait 3;list;"
			+ "back;wait 3;list", GameRun.NewDataFolder());

		// Store button: parental gate, product info, then the Store with the store's prices.
		string store = GameRun.Between(output, "click Hud_Store", "show Store_Restore");
		Assert.Contains("GamePluginManager->ParentalGateClosed: True", store);
		Assert.Contains("[Billing] product info: 7 products, 0 owned", store);
		Assert.Contains("create new scene :Store", store);
		string[] products = { "all", "casual", "fashion", "fairytale", "wedding", "fun", "uniform" };
		for (int i = 0; i < products.Length; ++i)
		{
			Assert.Contains(Tile(i, products[i]) + " \"$0.99\"", store);
		}
		Assert.Contains("Store_Back [Store_Back]", store);
		// Restore is hidden.
		Assert.Contains("no active object named Store_Restore", GameRun.Between(output, "show Store_Restore", "click " + Tile(1, "casual")));

		// A locked tile opens its preview with Buy and Close; Buy answers unpaid and shows the failed dialog.
		string preview = GameRun.Between(output, "click " + Tile(1, "casual"), "click Store_Preview_Buy");
		Assert.Contains("texture store_preview_02", preview);
		Assert.Contains("Store_Preview_Buy [Store_Preview_Buy]", preview);
		Assert.Contains("Store_Preview_Close [Store_Preview_Close]", preview);
		string buy = GameRun.Between(output, "click Store_Preview_Buy", "alert OK");
		Assert.Contains("[Billing] purchase of " + Sku + "casual: not paid", buy);
		Assert.Contains("[Dialog] Info: The purchase failed.\\nPurchase not paid [OK]", buy);
		Assert.DoesNotContain("purchase was successful", output);

		// Close closes the preview; the tile stays locked.
		string closed = GameRun.Between(output, "click Store_Preview_Close", "click " + Tile(2, "fashion"));
		Assert.DoesNotContain("Store_Preview_Buy", closed);
		Assert.Contains(Tile(1, "casual") + " \"$0.99\"", closed);

		// Back closes the preview too and stays in the Store.
		string backed = GameRun.Between(output, "click " + Tile(2, "fashion"), "click Store_Back");
		Assert.Contains("texture store_preview_03", backed);
		string afterBack = GameRun.After(backed, "list");
		Assert.DoesNotContain("Store_Preview_Buy", afterBack);
		Assert.Contains("Store_Back [Store_Back]", afterBack);

		// Back returns to Dress (the retained scene).
		string dress = GameRun.Between(output, "click Store_Back", "click category 002");
		Assert.Contains("activate existed scene :Dress", dress);
		Assert.Contains("Hud_Store [Info_Store]", dress);

		// A locked icon passes the gate and opens the Store (product info already fetched).
		string icon = GameRun.Between(output, "click category 002", "back");
		Assert.Contains("sprite icon_lock", icon);
		string fromIcon = GameRun.After(icon, "click style 002 - item 000");
		Assert.Contains("GamePluginManager->ParentalGateClosed: True", fromIcon);
		Assert.DoesNotContain("[Billing] product info", fromIcon);
		Assert.Contains("create new scene :Store", fromIcon);
		Assert.Contains(Tile(0, "all") + " \"$0.99\"", fromIcon);

		// The device's back key in the Store goes to Dress.
		string back = output.Substring(output.LastIndexOf("> back\n", StringComparison.Ordinal));
		Assert.Contains("create new scene :Dress", back);
		Assert.Contains("Hud_Store [Info_Store]", back);
		Assert.DoesNotContain("Store_Back", back);
	}
}

/// <summary>
/// Paid products: only this test's own calls to the billing stand-in mark them paid, from inside
/// the one in-process run (the marks are kept per data folder, which Program.Run sets up).
/// </summary>
[Collection("engine")]
public class StorePaidTests
{
	/// <summary>Feeds the script to Program.Run; a line "markpaid SKU" is the test's own MarkPaid call, made when the start reads it.</summary>
	class MarkingReader : TextReader
	{
		readonly Queue<string> mLines;

		public MarkingReader(string pScript)
		{
			mLines = new Queue<string>(pScript.Split(';'));
		}

		public override string ReadLine()
		{
			while (mLines.Count > 0)
			{
				string line = mLines.Dequeue();
				if (line.StartsWith("markpaid ", StringComparison.Ordinal))
				{
					GoogleIABCustomAndroid.MarkPaid(line.Substring(9));
					Console.WriteLine("(test marked paid " + line.Substring(9) + ")");
					continue;
				}
				return line;
			}
			return null;
		}
	}

	static string RunInProcess(string pScript, string pData)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			Program.Run(new[] { "--data", pData, "--assets", GameRun.Assets }, new MarkingReader(pScript));
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString().Replace("\r", "");
	}

	[Fact]
	public void PaidAndOwnedProductsUnlockAndStayAfterRestart()
	{
		string data = GameRun.NewDataFolder();
		string output = RunInProcess("wait 8;click Button_Start;wait 5;"
			// Owned before the product info is fetched: the inventory answer lists it.
			+ "markpaid " + StoreTests.Sku + "fashion;"
			+ "click Hud_Store;wait 3;list;"
			// Paid after the product info: the purchase answers paid.
			+ "markpaid " + StoreTests.Sku + "casual;"
			+ "click " + StoreTests.Tile(1, "casual") + ";wait 2;click Store_Preview_Buy;wait 2;alert OK;wait 1;"
			+ "click Store_Preview_Close;wait 2;list;"
			+ "click " + StoreTests.Tile(1, "casual") + ";wait 1;alert OK;wait 1;"
			+ "click Store_Back;wait 3;click category 002;wait 2;show style 002 - item 000", data);

		// The inventory answer lists the owned product, which unlocks it.
		string store = GameRun.Between(output, "click Hud_Store", "click " + StoreTests.Tile(1, "casual"));
		Assert.Contains("[Billing] product info: 7 products, 1 owned", store);
		Assert.Contains(StoreTests.Tile(2, "fashion") + " \"Unlocked\"", store);
		Assert.Contains(StoreTests.Tile(1, "casual") + " \"$0.99\"", store);

		// The paid purchase unlocks its pack and turns its tile to "unlocked".
		string buy = GameRun.Between(output, "click Store_Preview_Buy", "click Store_Preview_Close");
		Assert.Contains("[Billing] purchase of " + StoreTests.Sku + "casual: paid", buy);
		Assert.Contains("[Dialog] Info: Thank you! Your purchase was successful. [OK]", buy);
		string closed = GameRun.Between(output, "click Store_Preview_Close", "click " + StoreTests.Tile(1, "casual"));
		Assert.Contains(StoreTests.Tile(1, "casual") + " \"Unlocked\"", closed);
		Assert.Contains(StoreTests.Tile(0, "all") + " \"$0.99\"", closed);

		// An unlocked tile shows the info dialog and no preview.
		string info = GameRun.After(GameRun.After(output, "click Store_Preview_Close"), "click " + StoreTests.Tile(1, "casual"));
		Assert.Contains("[Dialog] Info: You already own this item. [OK]", info);
		Assert.DoesNotContain("Store_Preview_Buy", info);

		// Its items are unlocked and new in Dress.
		string icon = GameRun.After(output, "show style 002 - item 000");
		Assert.Contains("sprite icon_new", icon);
		Assert.DoesNotContain("sprite icon_lock", icon);

		// The next start reads both back from the record (no mark in that process).
		string next = GameRun.Start("wait 8;click Button_Start;wait 5;click category 002;wait 2;show style 002 - item 000;"
			+ "click Hud_Store;wait 3;list", data);
		Assert.Contains("[Billing] product info: 7 products, 0 owned", next);
		string nextIcon = GameRun.Between(next, "show style 002 - item 000", "click Hud_Store");
		Assert.Contains("sprite icon_new", nextIcon);
		Assert.DoesNotContain("sprite icon_lock", nextIcon);
		string nextStore = GameRun.After(next, "list");
		Assert.Contains(StoreTests.Tile(1, "casual") + " \"Unlocked\"", nextStore);
		Assert.Contains(StoreTests.Tile(2, "fashion") + " \"Unlocked\"", nextStore);
		Assert.Contains(StoreTests.Tile(3, "fairytale") + " \"$0.99\"", nextStore);
	}
}
