// Stand-in for the engine's Random (UnityEngine): seeded random numbers (int Range excludes its max, float Range includes it).
namespace UnityEngine
{
	public static class Random
	{
		private const int DefaultSeed = 12345;
		private static System.Random sRandom = new System.Random(DefaultSeed);

		// Lets the host restart the sequence (same seed, same draws).
		internal static void Reseed()
		{
			sRandom = new System.Random(DefaultSeed);
		}

		// Between 0 and 1, both included.
		public static float value
		{
			get { return (float)(sRandom.Next(0x1000001) / (double)0x1000000); }
		}

		// From min up to max - 1; gives min when max <= min.
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return sRandom.Next(min, max);
		}

		// Between min and max, both included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}
	}
}
