// Stand-in support (UnityEngine): the host hook the start and the tests use to set the engine up, register levels and run frames of exactly 1/30 s.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		static readonly Dictionary<int, Action> sLevels = new Dictionary<int, Action>();
		static readonly List<Action> sPosts = new List<Action>();
		static int sRequestedLevel = -1;
		static bool sInFrame;

		// The repo's Assets folder.
		public static string AssetsFolder { get; private set; }
		// Persistent data in DataFolder/persistent, the cache in DataFolder/cache.
		public static string DataFolder { get; private set; }
		public static bool QuitRequested { get; private set; }

		// Resets all engine state: objects, time, levels, pending posts; PlayerPrefs read from dataFolder.
		public static void Setup(string assetsFolder, string dataFolder, int screenWidth, int screenHeight)
		{
			AssetsFolder = Path.GetFullPath(assetsFolder);
			DataFolder = Path.GetFullPath(dataFolder);
			Directory.CreateDirectory(Path.Combine(DataFolder, "persistent"));
			Directory.CreateDirectory(Path.Combine(DataFolder, "cache"));
			SceneRegistry.Reset();
			Coroutines.Reset();
			Resources.Reset();
			WWW.Reset();
			Time.Reset();
			Input.Reset();
			Handheld.Reset();
			Screen.Reset(screenWidth, screenHeight);
			EngineMedia.Reset();
			PlayerPrefs.Reload();
			sLevels.Clear();
			sPosts.Clear();
			sRequestedLevel = -1;
			sInFrame = false;
			QuitRequested = false;
		}

		public static void RegisterLevel(int index, Action build)
		{
			sLevels[index] = build;
		}

		// Runs at the start of the next frame.
		public static void Post(Action action)
		{
			sPosts.Add(action);
		}

		// Input.GetKeyUp(key) is true during the next frame.
		public static void PressKey(KeyCode key)
		{
			Input.Press(key);
		}

		// OnApplicationPause(paused) to every script on an active object, now.
		public static void SetApplicationPause(bool paused)
		{
			SceneRegistry.SendPause(paused);
		}

		public static void RunSeconds(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds * 30.0 - 1e-4);
			for (int i = 0; i < frames; i++) RunFrame();
		}

		// One frame: posts, Start, WaitForFixedUpdate, Update, coroutines, LateUpdate, media, OnGUI,
		// WaitForEndOfFrame, then the frame's Destroy calls and a requested level load.
		public static void RunFrame()
		{
			if (sInFrame) throw new InvalidOperationException("EngineHost.RunFrame called inside a frame");
			sInFrame = true;
			try
			{
				Time.frameCount++;
				Time.time = (float)(Time.frameCount / 30.0);
				Time.deltaTime = Time.FrameStep;
				Input.BeginFrame();
				Action[] posts = sPosts.ToArray();
				sPosts.Clear();
				foreach (Action a in posts)
				{
					try
					{
						a();
					}
					catch (Exception e)
					{
						Messages.Report(e);
					}
				}
				WWW.AdvanceAll();
				SceneRegistry.CallStarts();
				Coroutines.ResumeFixed();
				SceneRegistry.Dispatch("Update");
				Coroutines.ResumeUpdate();
				SceneRegistry.Dispatch("LateUpdate");
				SceneRegistry.EngineFrame();
				SceneRegistry.Dispatch("OnGUI");
				Coroutines.ResumeEndOfFrame();
				SceneRegistry.ProcessDestroys();
				if (sRequestedLevel >= 0)
				{
					int level = sRequestedLevel;
					sRequestedLevel = -1;
					LoadLevelNow(level);
				}
			}
			finally
			{
				sInFrame = false;
			}
		}

		// Inside a frame the load waits for the frame's end; outside one it happens now.
		internal static void RequestLevel(int index)
		{
			if (sInFrame) sRequestedLevel = index;
			else LoadLevelNow(index);
		}

		static void LoadLevelNow(int index)
		{
			Action build;
			if (!sLevels.TryGetValue(index, out build))
			{
				Debug.LogError("Level '" + index + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			SceneRegistry.LoadLevel(index, build);
		}

		internal static void RequestQuit()
		{
			QuitRequested = true;
		}
	}
}
