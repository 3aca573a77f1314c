// Stand-in for the engine's AudioClip (UnityEngine): a named sound (placeholder; nothing is played).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		// Seconds; 0 when unknown (a source then plays it until stopped).
		public float length { get; internal set; }
	}
}
