// Stand-in for the engine's MonoBehaviour (UnityEngine): a script component; its messages (Awake, Start, Update, ...) are found by name and called by the frame loop; coroutines.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken;
		internal bool mStarted;

		// Runs the first step now; the rest as the frame loop resumes it. Null (and an error line)
		// when the object is inactive.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutines.Start(this, routine);
		}

		public void StopAllCoroutines()
		{
			Coroutines.StopAll(this);
		}
	}
}
