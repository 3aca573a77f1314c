using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

/// <summary>
/// Jobs 10 (camera photo), 11 (image photo) and 12 (photo and share) through the start, and the
/// rules they rest on: the shot's size and watermark, the share button filters, the favoured
/// background, the album picker's failures and the small screen's assets.
/// </summary>
public class PhotoTests
{
	const string ToDress = "wait 8;click Button_Start;wait 5;";
	const string ToCamera = ToDress + "click Hud_PhotoCamera;wait 5;";
	const string ToImage = ToDress + "click Hud_PhotoImage;wait 5;";
	const string Backgrounds = "show bg_room;show bg_park;show bg_street;";

	/// <summary>What the pNth (from 0) echo of the command printed, up to the next echo.</summary>
	static string Block(string pOutput, string pCommand, int pNth = 0)
	{
		int at = -1;
		for (int i = 0; i <= pNth; i++)
		{
			at = pOutput.IndexOf("> " + pCommand + "\n", at + 1, StringComparison.Ordinal);
			Assert.True(at >= 0, "no " + (pNth + 1) + " x '" + pCommand + "' in:\n" + pOutput);
		}
		int end = pOutput.IndexOf("\n> ", at + 1, StringComparison.Ordinal);
		return end < 0 ? pOutput.Substring(at) : pOutput.Substring(at, end - at);
	}

	/// <summary>The shown backgrounds' names, left to right, printed since the pNth echo of the first show.</summary>
	static string Row(string pOutput, int pNth)
	{
		string text = Block(pOutput, "show bg_room", pNth) + Block(pOutput, "show bg_park", pNth) + Block(pOutput, "show bg_street", pNth);
		string[] row = new string[3];
		foreach (Match m in Regex.Matches(text, @"(\w+): active True, position \((-?[\d.]+), 0\.0, 5\.0\)"))
		{
			float x = float.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture);
			row[x < -1 ? 0 : x > 1 ? 2 : 1] = m.Groups[1].Value;
		}
		return string.Join(" ", row);
	}

	/// <summary>The emission rates of the playing dress flashes printed in that text.</summary>
	public static float[] FlashRates(string pShown)
	{
		MatchCollection found = Regex.Matches(pShown, @"dress_flash_effect\(Clone\) playing, emission rate ([\d.]+)");
		Assert.NotEmpty(found);
		float[] rates = new float[found.Count];
		for (int i = 0; i < rates.Length; i++)
		{
			rates[i] = float.Parse(found[i].Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
		}
		return rates;
	}

	/// <summary>The shot: the one PNG in the data folder's cache.</summary>
	static string ShotPath(string pData)
	{
		return Assert.Single(Directory.GetFiles(Path.Combine(pData, "cache"), "*.png"));
	}

	static Texture2D Shot(string pData)
	{
		Texture2D shot = new Texture2D(2, 2);
		Assert.True(shot.LoadImage(File.ReadAllBytes(ShotPath(pData))));
		return shot;
	}

	/// <summary>
	/// The shot is black (the blank renderer) with the half-transparent white watermark blended over
	/// the block at (x, y) of the given size, bottom-right; nothing around it.
	/// </summary>
	static void WatermarkAt(Texture2D pShot, int pX, int pY, int pWidth, int pHeight)
	{
		foreach (Color c in pShot.GetPixels(pX, pY, pWidth, pHeight))
		{
			Assert.InRange(c.r, 0.49f, 0.51f);
		}
		Assert.Equal(0f, pShot.GetPixels(pX - 1, pY, 1, 1)[0].r);
		Assert.Equal(0f, pShot.GetPixels(pX + pWidth, pY, 1, 1)[0].r);
		Assert.Equal(0f, pShot.GetPixels(pX, pY - 1, 1, 1)[0].r);
		Assert.Equal(0f, pShot.GetPixels(pX, pY + pHeight, 1, 1)[0].r);
	}

	[Fact]
	public void CameraPhotoSwitchPoseEffectGesturesShootAndBack()
	{
		string output = GameRun.Start(ToCamera
			+ "show Scene_Background_Root;click Photo_SwitchCamera;wait 3;show Scene_Background_Root;"
			+ "show Character;click Photo_Pose;show Character;"
			+ "click Photo_Effect;show Scene_Character_ParticleEffect;wait 0.1;show Character;click Photo_Effect;show Scene_Character_ParticleEffect;"
			+ "drag 512 300 612 350;show Scene_Character_Root;drag2 612 350 662 350;show Character;"
			+ "pinch 612 350 5000;show Scene_Character_Root;pinch 612 350 -5000;show Scene_Character_Root;"
			+ "click Photo_Shoot;wait 2;back;wait 2;back;wait 6;show Scene_Character_Root;list", GameRun.NewDataFolder());

		// The back camera first, then Switch turns to the front one.
		GameRun.InOrder(output, "WebCamTexture: fore-False", "texture Camera 0", "> click Photo_SwitchCamera", "WebCamTexture: fore-True", "texture Camera 1");
		// Pose plays the next animation.
		string before = Regex.Match(Block(output, "show Character"), "animation (\\w+)").Groups[1].Value;
		string after = Regex.Match(Block(output, "show Character", 1), "animation (\\w+)").Groups[1].Value;
		Assert.NotEqual("", after);
		Assert.NotEqual(before, after);
		// Effect cycles from the suit effect: the dressed items' flash first (the suit effect stays off), then the suit effect.
		Assert.Contains("stopped", Block(output, "show Scene_Character_ParticleEffect"));
		Assert.Contains("playing", Block(output, "show Scene_Character_ParticleEffect", 1));
		// A photo's flash takes four times the Dress flash's ratios: 50 a second times 4 to 8.
		foreach (float rate in FlashRates(Block(output, "show Character", 2)))
		{
			Assert.InRange(rate, 200f, 400f);
		}
		// Drag moves the character, two fingers turn it, pinch scales it within 0.5 to 3.
		Assert.Contains("position (0.7, 0.3, 0.0)", Block(output, "show Scene_Character_Root"));
		Assert.Contains("rotation (0.0, 310.0, 0.0)", Block(output, "show Character", 3));
		Assert.Contains("scale (3.0, 3.0, 3.0)", Block(output, "show Scene_Character_Root", 1));
		Assert.Contains("scale (0.5, 0.5, 0.5)", Block(output, "show Scene_Character_Root", 2));
		// Shoot takes the photo; back closes its popup, back again returns to Dress with the character put back.
		GameRun.InOrder(output, "> click Photo_Shoot", "save screenshot to", "> back", "> back", "create new scene :Dress",
			"Scene_Character_Root: active True, position (0.0, 0.0, 0.0), rotation (0.0, 0.0, 0.0), scale (1.0, 1.0, 1.0)",
			"Hud_PhotoCamera [Scene_PhotoCamera]");
	}

	[Fact]
	public void ImagePhotoScrollsRoundTakesAnAlbumImageShootsAndGoesBack()
	{
		string data = GameRun.NewDataFolder();
		string picked = Path.Combine(data, "picked.png");
		File.WriteAllBytes(picked, new Texture2D(40, 30).EncodeToPNG());
		string output = GameRun.Start(ToImage + Backgrounds
			+ "click Photo_NextBackground;wait 4;" + Backgrounds
			+ "click Photo_NextBackground;wait 4;" + Backgrounds
			+ "click Photo_NextBackground;wait 4;" + Backgrounds
			+ "click Photo_PrevBackground;wait 4;" + Backgrounds
			+ "swipe 500 650 right 3000;wait 4;" + Backgrounds
			+ "click Photo_NextBackground;wait 4;" + Backgrounds
			+ "click Photo_Album;wait 1;pick " + picked + ";wait 3;show picked;"
			+ "click Photo_Shoot;wait 2;back;wait 2;back;wait 6;list", data);

		// The basic outfit's style pack favours the room.
		Assert.Equal("bg_park bg_room bg_street", Row(output, 0));
		// Next brings in the one on the right, Prev the one on the left; the three scroll round both ways.
		Assert.Equal("bg_room bg_street bg_park", Row(output, 1));
		Assert.Equal("bg_street bg_park bg_room", Row(output, 2));
		Assert.Equal("bg_park bg_room bg_street", Row(output, 3));
		Assert.Equal("bg_street bg_park bg_room", Row(output, 4));
		// A swipe (a finger drags as it swipes) scrolls one background round, and Next once more after it.
		Assert.Equal("bg_room bg_street bg_park", Row(output, 5));
		Assert.Equal("bg_street bg_park bg_room", Row(output, 6));
		// The picked image becomes the current background.
		string shown = Block(output, "show picked");
		Assert.Contains("picked: active True, position (0.0, 0.0, 5.0)", shown);
		Assert.Contains("texture picked 40x30", shown);
		GameRun.InOrder(output, "> click Photo_Shoot", "save screenshot to", "> back", "> back", "create new scene :Dress", "Hud_PhotoImage [Scene_PhotoImage]");
	}

	[Fact]
	public void PreviewSharesToAlbumMailContestFacebookAndCloses()
	{
		string data = GameRun.NewDataFolder();
		string output = GameRun.Start(ToCamera + "click Photo_Shoot;wait 2;list;"
			+ "click Share_PhotoAlbum;wait 1;alert OK;wait 1;"
			+ "click Share_Mail;wait 1;click Share_Contest;wait 1;"
			+ "click Share_Facebook;wait 1;share ok;wait 1;alert OK;wait 1;"
			+ "click Share_Facebook;wait 1;share cancel;wait 1;alert OK;wait 1;"
			+ "click Share_Facebook;wait 1;share fail offline;wait 1;alert OK;wait 1;"
			+ "click Share_Facebook;wait 1;back;wait 1;alert OK;wait 1;"
			+ "back;wait 2;list;click Photo_Shoot;wait 2;click UIPopup_Mask;wait 2;list", data);

		string popup = Block(output, "list");
		foreach (string button in new[] { "Share_PhotoAlbum", "Share_Mail", "Share_Contest", "Share_Facebook" })
		{
			Assert.Contains(button + " [" + button + "]", popup);
		}
		Assert.DoesNotContain("Share_SinaWeibo", popup);

		// Album: the photo in the gallery, and the dialog saying so.
		string shotPath = ShotPath(data), shotName = Path.GetFileName(shotPath);
		byte[] shot = File.ReadAllBytes(shotPath);
		Assert.Equal(shot, File.ReadAllBytes(Path.Combine(data, "gallery", shotName)));
		GameRun.InOrder(output, "> click Share_PhotoAlbum", "[Dialog] Info: The photo has been saved to the album.", "> click Share_Mail");
		// Mail and Contest: mails with the photo in the outbox.
		string outbox = Path.Combine(data, "outbox");
		Assert.Contains("To: \nSubject: My new look\nHTML: true\nAttachment: mail-1-" + shotName, File.ReadAllText(Path.Combine(outbox, "mail-1.txt")));
		Assert.Contains("To: contest@example.com\n", File.ReadAllText(Path.Combine(outbox, "mail-2.txt")));
		Assert.Equal(shot, File.ReadAllBytes(Path.Combine(outbox, "mail-2-" + shotName)));
		// Facebook waits for the share answer and reports it; back during the share cancels it.
		GameRun.InOrder(output, "[Share] Facebook: image " + shotPath,
			"> share ok", "Your photo has been shared on Facebook.",
			"> share cancel", "Sharing on Facebook was cancelled.",
			"> share fail offline", "Sharing on Facebook failed.",
			"[Share] Facebook", "> back", "GamePluginManager->ShareContentCancelled.", "Sharing on Facebook was cancelled.");
		// Back closes the popup, and so does a click outside it.
		Assert.DoesNotContain("Share_", Block(output, "list", 1));
		Assert.Contains("Photo_Shoot [Photo_Shoot]", Block(output, "list", 1));
		Assert.DoesNotContain("Share_", Block(output, "list", 2));
	}

	[Fact]
	public void TheShotIsTheScreenAtTheScreenshotScaleWithTheWatermarkBlendedBottomRight()
	{
		string data = GameRun.NewDataFolder();
		GameRun.Start(ToCamera + "click Photo_Shoot;wait 2", data, "C", "--size 1600x900");
		Texture2D shot = Shot(data);
		// A screen taller than 780 pixels is shot at half size.
		Assert.Equal(800, shot.width);
		Assert.Equal(450, shot.height);
		// The 64x32 watermark, a 1/64 width margin from the right and 1/64 height from the bottom.
		WatermarkAt(shot, 800 - 64 - 800 / 64, 450 / 64, 64, 32);
	}

	[Fact]
	public void ShareButtonsFollowCoppaAndTheChineseLanguage()
	{
		string us = Block(GameRun.Start(ToCamera + "click Photo_Shoot;wait 2;list", GameRun.NewDataFolder(), "en_US.UTF-8"), "list");
		Assert.Contains("Share_PhotoAlbum [Share_PhotoAlbum]", us);
		Assert.Single(Regex.Matches(us, "Share_\\w+ \\["));

		string output = GameRun.Start(ToCamera + "click Photo_Shoot;wait 2;list;click Share_SinaWeibo;wait 1;share ok;wait 1",
			GameRun.NewDataFolder(), "zh_CN.UTF-8");
		string cn = Block(output, "list");
		foreach (string button in new[] { "Share_PhotoAlbum", "Share_Mail", "Share_Contest", "Share_SinaWeibo" })
		{
			Assert.Contains(button + " [" + button + "]", cn);
		}
		Assert.DoesNotContain("Share_Facebook", cn);
		GameRun.InOrder(output, "[Share] Sina Weibo: image", "> share ok", "GamePluginManager->ShareContentSucceed.", "照片已分享到新浪微博。");
	}

	[Fact]
	public void TheFavouredBackgroundFollowsTheHeaviestWornStylePack()
	{
		// The party dress (weight 12) outweighs the rest of the basic outfit: its casual pack favours the street and the park.
		string output = GameRun.Start(ToDress + "click category 004;wait 2;click style 002 - item 004;wait 3;click Hud_PhotoImage;wait 5;" + Backgrounds,
			GameRun.NewDataFolder());
		Assert.Contains("add dress item:dress_party", output);
		string current = Row(output, 0).Split(' ')[1];
		Assert.Contains(current, new[] { "bg_street", "bg_park" });
	}

	[Fact]
	public void AlbumCancelOrAMissingOrUnreadableFileChangesNothing()
	{
		string data = GameRun.NewDataFolder();
		string notAnImage = Path.Combine(data, "notes.png");
		File.WriteAllText(notAnImage, "not an image");
		string output = GameRun.Start(ToImage
			+ "click Photo_Album;wait 1;pick cancel;wait 2;"
			+ "click Photo_Album;wait 1;pick " + Path.Combine(data, "missing.png") + ";wait 2;"
			+ "click Photo_Album;wait 1;pick " + notAnImage + ";wait 2;" + Backgrounds
			+ "click Photo_PrevBackground;wait 4;" + Backgrounds, data);

		Assert.Equal(3, Regex.Matches(output, "\\[Album\\] choose a picture").Count);
		Assert.DoesNotContain("WWW download", output);
		Assert.Equal("bg_park bg_room bg_street", Row(output, 0));
		Assert.Contains("texture bg_room 1024x768", Block(output, "show bg_room"));
		// Play goes on, and no picked image was put in the ring.
		Assert.Equal("bg_street bg_park bg_room", Row(output, 1));
	}

	[Fact]
	public void ASmallScreenTakesTheSmallWatermarkAndBackgrounds()
	{
		string data = GameRun.NewDataFolder();
		string output = GameRun.Start("wait 15;click Button_Start;wait 9;click Hud_PhotoImage;wait 9;show bg_room;click Photo_Shoot;wait 2",
			data, "C", "--size 800x480");
		Assert.Contains("texture bg_room 512x384", Block(output, "show bg_room"));
		Texture2D shot = Shot(data);
		Assert.Equal(800, shot.width);
		Assert.Equal(480, shot.height);
		WatermarkAt(shot, 800 - 32 - 800 / 64, 480 / 64, 32, 16);
	}
}
