// Stand-in for the engine's Input (UnityEngine): keys pressed through EngineHost.PressKey (released during the next frame), device orientation.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> sPending = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> sThisFrame = new HashSet<KeyCode>();

		public static DeviceOrientation deviceOrientation
		{
			get { return Screen.width >= Screen.height ? DeviceOrientation.LandscapeLeft : DeviceOrientation.Portrait; }
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return sThisFrame.Contains(key);
		}

		internal static void Press(KeyCode key)
		{
			sPending.Add(key);
		}

		// At the start of each frame: the keys pressed since the last frame are the frame's keys.
		internal static void BeginFrame()
		{
			sThisFrame.Clear();
			sThisFrame.UnionWith(sPending);
			sPending.Clear();
		}

		internal static void Reset()
		{
			sPending.Clear();
			sThisFrame.Clear();
		}
	}
}
