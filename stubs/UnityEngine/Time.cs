// Stand-in for the engine's Time (UnityEngine): game time advancing exactly 1/30 s a frame (set by the frame loop).
namespace UnityEngine
{
	public static class Time
	{
		internal const float FrameStep = 1f / 30f;

		// Seconds since the start, at the beginning of this frame.
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; internal set; }
		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			time = 0f;
			deltaTime = FrameStep;
			fixedDeltaTime = FrameStep;
			frameCount = 0;
		}
	}
}
