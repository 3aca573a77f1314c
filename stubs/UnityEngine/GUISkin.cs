// Stand-in for the engine's GUISkin (UnityEngine): the GUI's default styles.
namespace UnityEngine
{
	public class GUISkin
	{
		public GUIStyle label = new GUIStyle();
	}
}
