// Stand-in for the engine's Screen (UnityEngine): the size the start gives, and the orientation.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }

		// Landscape-left (the usual landscape) while wider than tall, else portrait.
		static ScreenOrientation sOrientation;
		public static ScreenOrientation orientation
		{
			get { return sOrientation; }
		}

		internal static void Reset(int w, int h)
		{
			width = w;
			height = h;
			sOrientation = w >= h ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
		}
	}
}
