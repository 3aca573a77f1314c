/*
 * Starts the game as separate runs with GameRun.Start, each with an input script and a data
 * folder, and checks the console output and the saved player prefs. Reusing one data folder across
 * two starts shows what a first start leaves behind, such as the fetched expansion and the record
 * version.
 */
using System.IO;
using Xunit;

// Jobs 1, 2, 3 and 13 through the start.
public class StartTests
{
	/// <summary>
	/// Reads the prefs file, whose lines hold tab-separated fields such as record_version followed
	/// by its value.
	/// </summary>
	static string Prefs(string pData)
	{
		return File.ReadAllText(Path.Combine(pData, "persistent", "playerprefs.txt"));
	}

	[Fact]
	public void LaunchFetchesAMissingExpansionOnceAndThenFindsIt()
	{
		string data = GameRun.NewDataFolder();
		string first = GameRun.Start("wait 3", data);
		GameRun.InOrder(first, "[Download] fetching expansion", "[Download] finished", "create new scene :Splash");

		// With the same folder the expansion is already there, so no download lines appear and the
		// splash scene still opens.
		string second = GameRun.Start("wait 3", data);
		Assert.DoesNotContain("[Download]", second);
		Assert.Contains("create new scene :Splash", second);
		Assert.Contains("record_version\t2", Prefs(data));
	}

	[Fact]
	public void SplashLoadsTheCatalogueThenTheMainMenuOpens()
	{
		string data = GameRun.NewDataFolder();
		string output = GameRun.Start("wait 1;show UIPanel_LoadingBar;wait 1;show UIPanel_LoadingBar;wait 6;list", data);
		// The loading bar's clip narrows (from the 800 wide bar) as each part of the catalogue is ready.
		GameRun.InOrder(output, "[Billing] Google Play billing ready", "create new scene :Splash",
			"GAME: Global Data is Ready", "clip range (181.8, 0.0, 436.4, 12.0)",
			"GAME: Style Pack Data is Ready", "GAME: Basic Model Data is Ready", "clip range (400.0, 0.0, 0.0, 12.0)",
			"create new scene :Main", "PromotionDidFailToLoadInterstitialEvent", "> list", "Button_Start [Main_Start]", "Button_Music [Main_Music]");
		Assert.Contains("record_version\t2", Prefs(data));
	}

	[Fact]
	public void AnOlderRecordIsStampedWithTheCurrentVersion()
	{
		string data = GameRun.NewDataFolder();
		Directory.CreateDirectory(Path.Combine(data, "persistent"));
		// Writes version 1 in the file's own line format before the start, which must stamp it
		// with 2.
		File.WriteAllText(Path.Combine(data, "persistent", "playerprefs.txt"), "i\trecord_version\t1\n");
		GameRun.Start("wait 3", data);
		Assert.Contains("record_version\t2", Prefs(data));
	}

	[Fact]
	public void MainMenuMusicAndTheQuitDialog()
	{
		// A Chinese locale makes the quit dialog use Chinese text. The first answer keeps the main
		// menu open, since Button_Start is listed again, and the second quits.
		string output = GameRun.Start("wait 8;show Button_Music;show MainController;click Button_Music;show Button_Music;show MainController;"
			+ "click Button_Music;show Button_Music;show MainController;"
			+ "back;wait 1;alert 否;wait 1;list;back;wait 1;alert 是;wait 1", GameRun.NewDataFolder(), "zh_CN.UTF-8");
		// Music turns the background music and the button sounds off, then on again.
		GameRun.InOrder(output, "sprite btn_music_on", "button sound Button_Music on", "clip game_bg_music playing",
			"sprite btn_music_off", "button sound Button_Music off", "clip game_bg_music stopped",
			"sprite btn_music_on", "button sound Button_Music on", "clip game_bg_music playing",
			"确定要退出游戏吗？", "clicked 否", "Button_Start [Main_Start]",
			"确定要退出游戏吗？", "clicked 是", "application quit");
	}

	[Fact]
	public void PauseAndResumeReachTheGameAndThePauseSavesTheRecord()
	{
		string output = GameRun.Start("wait 8;pause;resume;wait 1", GameRun.NewDataFolder());
		GameRun.InOrder(output, "> pause", "OnApplicationPause : True", "[Ads] paused", "> resume", "OnApplicationPause : False", "[Ads] resumed");

		// While the run goes on, the file holds the hint flag of the drag just used.
		string data = GameRun.NewDataFolder();
		string whilePaused = null;
		// The last argument to GameRun.Start reads the prefs during the run, so the assertion sees
		// the file as it stood then rather than after the game ends.
		GameRun.Start("wait 8;click Button_Start;wait 5;drag 512 300 612 300;wait 1;pause", data, "C", "", () => whilePaused = Prefs(data));
		Assert.Contains("gesture_dress_drag_used\t1", whilePaused);
	}

	[Fact]
	public void ASmallScreenShowsTheTransitionAndTakesTheSmallAssets()
	{
		// At 800 by 480 the activity indicator appears before each of the three scenes.
		string output = GameRun.Start("wait 15;click Button_Start;wait 8", GameRun.NewDataFolder(), "C", "--size 800x480");
		GameRun.InOrder(output, "[Handheld] activity indicator shown", "create new scene :Splash", "[Handheld] activity indicator shown",
			"create new scene :Main", "[Handheld] activity indicator shown", "create new scene :Dress");
	}
}
