// Stand-in for the engine's AnimationEvent (UnityEngine): a message a clip sends to its object at a time.
using System;

namespace UnityEngine
{
	[Serializable]
	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}
}
