// Stand-in for the engine's immediate-mode GUI (UnityEngine): keeps its colour; draws nothing.
namespace UnityEngine
{
	public static class GUI
	{
		private static GUISkin sSkin = new GUISkin();

		public static Color color = Color.white;

		public static GUISkin skin
		{
			get { return sSkin; }
		}

		internal static void Reset()
		{
			color = Color.white;
			sSkin = new GUISkin();
		}

		public static void DrawTexture(Rect position, Texture image)
		{
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
		}
	}
}
