// Stand-in support (UnityEngine): the coroutine scheduler of the frame loop (null, WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate, a nested Coroutine, WWW, AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Coroutines
	{
		const int NextFrame = 0, Seconds = 1, EndOfFrame = 2, Fixed = 3, Child = 4, Until = 5;

		static readonly List<Coroutine> sRunning = new List<Coroutine>();
		// Each resume pass steps a coroutine at most once.
		static int sPass;

		internal static void Reset()
		{
			sRunning.Clear();
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.mOwner = owner;
			co.mRoutine = routine;
			sRunning.Add(co);
			Step(co);
			return co;
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in sRunning.ToArray())
			{
				if (co.mOwner == (object)owner) Stop(co);
			}
		}

		static void Stop(Coroutine co)
		{
			co.mStopped = true;
			sRunning.Remove(co);
		}

		static bool Alive(Coroutine co)
		{
			return !co.mStopped && !co.mOwner.mDestroyed && co.mOwner.gameObject.activeInHierarchy;
		}

		// Runs the routine to its next yield and notes what it waits for.
		static void Step(Coroutine co)
		{
			if (!Alive(co))
			{
				Stop(co);
				return;
			}
			bool more;
			try
			{
				more = co.mRoutine.MoveNext();
			}
			catch (Exception e)
			{
				Messages.Report(e);
				more = false;
			}
			if (co.mStopped) return;
			if (!more)
			{
				co.mDone = true;
				sRunning.Remove(co);
				foreach (Coroutine waiter in co.mWaiters.ToArray())
				{
					if (!waiter.mStopped) Step(waiter);
				}
				co.mWaiters.Clear();
				return;
			}
			object y = co.mRoutine.Current;
			co.mPass = sPass;
			co.mAwaited = y;
			co.mFrame = Time.frameCount;
			co.mKind = NextFrame;
			if (y is WaitForSeconds)
			{
				co.mKind = Seconds;
				co.mUntil = Time.time + ((WaitForSeconds)y).mSeconds;
			}
			else if (y is WaitForEndOfFrame)
			{
				co.mKind = EndOfFrame;
			}
			else if (y is WaitForFixedUpdate)
			{
				co.mKind = Fixed;
			}
			else if (y is Coroutine)
			{
				Coroutine child = (Coroutine)y;
				if (!child.mDone)
				{
					co.mKind = Child;
					child.mWaiters.Add(co);
				}
			}
			else if (y is WWW || y is AsyncOperation)
			{
				co.mKind = Until;
			}
		}

		static bool Ready(Coroutine co)
		{
			switch (co.mKind)
			{
				case NextFrame: return Time.frameCount > co.mFrame;
				case Seconds: return Time.time >= co.mUntil - 1e-4f;
				case Until:
					WWW w = co.mAwaited as WWW;
					return w != null ? w.isDone : ((AsyncOperation)co.mAwaited).isDone;
				default: return false;
			}
		}

		static void Resume(int kind)
		{
			sPass++;
			foreach (Coroutine co in sRunning.ToArray())
			{
				if (co.mStopped || co.mDone || co.mPass == sPass) continue;
				if (!Alive(co))
				{
					Stop(co);
					continue;
				}
				bool go;
				if (kind == NextFrame) go = co.mKind != EndOfFrame && co.mKind != Fixed && co.mKind != Child && Ready(co);
				else go = co.mKind == kind;
				if (go) Step(co);
			}
		}

		// After FixedUpdate: those waiting for WaitForFixedUpdate (one fixed step a frame).
		internal static void ResumeFixed()
		{
			Resume(Fixed);
		}

		// After Update: null, WaitForSeconds, WWW and AsyncOperation.
		internal static void ResumeUpdate()
		{
			Resume(NextFrame);
		}

		// At the end of the frame: those waiting for WaitForEndOfFrame.
		internal static void ResumeEndOfFrame()
		{
			Resume(EndOfFrame);
		}
	}
}
