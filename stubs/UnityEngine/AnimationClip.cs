// Stand-in for the engine's AnimationClip (UnityEngine): a named clip with a length, a wrap mode and events (no curves).
namespace UnityEngine
{
	public class AnimationClip : Object
	{
		// Seconds.
		public float length = 1f;
		public WrapMode wrapMode = WrapMode.Default;
		public AnimationEvent[] events = new AnimationEvent[0];
	}
}
