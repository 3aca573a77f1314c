/*
 * Parses the options, sets up the engine host with the asset and data folders and the screen size,
 * and registers the level builders. The example registers only level 0. It then loads level 0 and
 * passes each input line to Commands.Run. The loop stops on quit, at the end of input, or once a
 * quit is requested. Main writes and reads UTF-8 without a byte-order mark, and Run accepts any
 * TextReader.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: plays the engine player's part. It builds levels 0 and 1 as the player would load
/// them from the game's scenes, loads level 0 and runs the typed commands, one a line.
/// </summary>
public static class Program
{
	const string Usage = "usage: player [--data DIR] [--size WxH] [--assets DIR] [--example]";

	public static int Main(string[] pArgs)
	{
		Console.OutputEncoding = new System.Text.UTF8Encoding(false);
		return Run(pArgs, new StreamReader(Console.OpenStandardInput(), new System.Text.UTF8Encoding(false)));
	}

	public static int Run(string[] pArgs, TextReader pInput)
	{
		string data = "data";
		string assets = null;
		int width = 1024, height = 768;
		bool example = false;
		for (int i = 0; i < pArgs.Length; ++i)
		{
			// Value is the next argument, or null if there is none. An option that takes a value
			// consumes it through the ++i below. A missing value or an unknown option prints the
			// usage and returns 2.
			string value = (i + 1 < pArgs.Length) ? pArgs[i + 1] : null;
			switch (pArgs[i])
			{
			case "--example":
				example = true;
				continue;
			case "--data":
				data = value;
				break;
			case "--assets":
				assets = value;
				break;
			case "--size":
				// "800x600" gives a width of 800 and a height of 600.
				string[] size = (value ?? "").Split('x');
				width = int.Parse(size[0]);
				height = int.Parse(size[1]);
				break;
			default:
				value = null;
				break;
			}
			if (value == null)
			{
				Console.Error.WriteLine(Usage);
				return 2;
			}
			++i;
		}

		// A relative data folder is resolved against the current directory and created if it is
		// absent.
		data = Path.GetFullPath(data);
		Directory.CreateDirectory(data);
		EngineHost.Setup(assets ?? FindAssets(), data, width, height);
		if (example)
		{
			EngineHost.RegisterLevel(0, SampleLevel.Build);
		}
		else
		{
			EngineHost.RegisterLevel(0, Levels.BuildExpansionLevel);
			EngineHost.RegisterLevel(1, Levels.BuildMainLevel);
		}
		Application.LoadLevel(0);

		string line;
		// QuitRequested is checked before each line is read.
		while (!EngineHost.QuitRequested && (line = pInput.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with "#" are skipped without being echoed.
			if (line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			Console.WriteLine("> " + line);
			if (line == "quit")
			{
				break;
			}
			try
			{
				Commands.Run(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
			}
			catch (Exception e)
			{
				// A failed command prints its exception, and the loop goes on.
				Console.WriteLine("command failed: " + e);
			}
		}
		// The app quits (quit, the end of input or Application.Quit): the engine saves the prefs.
		PlayerPrefs.Save();
		if (EngineHost.QuitRequested)
		{
			Console.WriteLine("application quit");
		}
		return 0;
	}

	static string FindAssets()
	{
		// Walks up from the executable's folder, then from the current directory. It returns the
		// first "Assets" folder that holds a "Resources" folder.
		foreach (string start in new[] { AppDomain.CurrentDomain.BaseDirectory, Environment.CurrentDirectory })
		{
			for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
			{
				string assets = Path.Combine(dir.FullName, "Assets");
				if (Directory.Exists(Path.Combine(assets, "Resources")))
				{
					return assets;
				}
			}
		}
		throw new DirectoryNotFoundException("no Assets folder above " + Environment.CurrentDirectory);
	}

	public static float Number(string pText)
	{
		// Parses with the invariant culture, so the decimal mark is always a dot.
		return float.Parse(pText, CultureInfo.InvariantCulture);
	}
}
