// Stand-in for the engine's yield instructions (UnityEngine): YieldInstruction, WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate, Coroutine, AsyncOperation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float mSeconds;

		public WaitForSeconds(float seconds)
		{
			mSeconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	// A running coroutine (made by StartCoroutine); another coroutine may yield it to wait for its end.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal IEnumerator mRoutine;
		internal bool mDone;
		internal bool mStopped;
		// What it waits for: see Coroutines.
		internal int mKind;
		internal int mFrame;
		internal int mPass;
		internal float mUntil;
		internal object mAwaited;
		internal readonly List<Coroutine> mWaiters = new List<Coroutine>();

		internal Coroutine()
		{
		}
	}

	// Done on the frame after it was made.
	public class AsyncOperation : YieldInstruction
	{
		readonly int mFrame;

		internal AsyncOperation()
		{
			mFrame = Time.frameCount;
		}

		public bool isDone
		{
			get { return Time.frameCount > mFrame; }
		}
	}
}
