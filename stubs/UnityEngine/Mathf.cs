// Stand-in for the engine's Mathf (UnityEngine): float maths helpers.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;

		public static float Abs(float f) { return Math.Abs(f); }

		// Rounds half to even, as the engine does.
		public static float Round(float f) { return (float)Math.Round(f); }

		public static float Clamp(float value, float min, float max)
		{
			if (value < min) return min;
			if (value > max) return max;
			return value;
		}

		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }

		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		// Lerps by the shortest way round, angles in degrees.
		public static float LerpAngle(float a, float b, float t)
		{
			double d = (b - a) - Math.Floor((b - a) / 360.0) * 360.0;
			if (d > 180.0) d -= 360.0;
			return a + (float)d * Clamp01(t);
		}
	}
}
