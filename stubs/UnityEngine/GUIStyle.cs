// Stand-in for the engine's GUIStyle (UnityEngine): text layout settings of GUI calls.
namespace UnityEngine
{
	public class GUIStyle
	{
		public TextAnchor alignment = TextAnchor.UpperLeft;
		public int fontSize;

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			if (other == null) return;
			alignment = other.alignment;
			fontSize = other.fontSize;
		}
	}
}
