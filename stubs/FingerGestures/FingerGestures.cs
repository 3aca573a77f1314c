// Stand-in for the FingerGestures library (replacement): its global gesture events, raised by simulated touches.
using System;
using UnityEngine;

public static class FingerGestures
{
	public enum SwipeDirection
	{
		Right,
		Left,
		Up,
		Down,
	}

	public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void TapEventHandler(Vector2 fingerPos);
	public delegate void DragBeginEventHandler(Vector2 fingerPos, Vector2 startPos);
	public delegate void DragMoveEventHandler(Vector2 fingerPos, Vector2 delta);
	public delegate void DragEndEventHandler(Vector2 fingerPos);
	public delegate void PinchEventHandler(Vector2 fingerPos1, Vector2 fingerPos2);
	public delegate void PinchMoveEventHandler(Vector2 fingerPos1, Vector2 fingerPos2, float delta);
	public delegate void SwipeEventHandler(Vector2 startPos, SwipeDirection direction, float velocity);

	public static event FingerDownEventHandler OnFingerDown;
	public static event TapEventHandler OnTap;
	public static event DragBeginEventHandler OnDragBegin;
	public static event DragMoveEventHandler OnDragMove;
	public static event DragEndEventHandler OnDragEnd;
	public static event DragBeginEventHandler OnTwoFingerDragBegin;
	public static event DragMoveEventHandler OnTwoFingerDragMove;
	public static event DragEndEventHandler OnTwoFingerDragEnd;
	public static event PinchEventHandler OnPinchBegin;
	public static event PinchMoveEventHandler OnPinchMove;
	public static event PinchEventHandler OnPinchEnd;
	public static event SwipeEventHandler OnSwipe;

	/// <summary>Half the distance between the two fingers of a pinch when it starts.</summary>
	const float PinchHalfSpan = 50f;

	/// <summary>How long the finger of a swipe moves, in seconds.</summary>
	const float SwipeSeconds = 0.05f;

	// Each step of a gesture runs at the start of its own frame, as the library raises its events
	// from its Update.

	/// <summary>Finger 0 down at p; next frame the tap (and RaiseTap on the TBTap of the object under p).</summary>
	public static void SimulateTap(Vector2 p)
	{
		GameObject picked = null;
		Step(() => picked = Down(p, 1));
		Step(() =>
		{
			if (OnTap != null) OnTap(p);
			TBTap tap = picked != null ? picked.GetComponent<TBTap>() : null;
			if (tap != null) tap.RaiseTap(0, p);
		});
	}

	/// <summary>Finger 0 held at p for half a second, then RaiseLongPress on the TBLongPress of the object under p.</summary>
	public static void SimulateLongPress(Vector2 p)
	{
		GameObject picked = null;
		Step(() => picked = Down(p, 1));
		EngineHost.RunSeconds(0.5f);
		Step(() =>
		{
			TBLongPress press = picked != null ? picked.GetComponent<TBLongPress>() : null;
			if (press != null) press.RaiseLongPress(0, p);
		});
	}

	/// <summary>
	/// One finger from from to to, a frame a step: down, begin (the object under from gets
	/// OnDragBegin), one move by the whole delta, end (that object gets OnDragEnd).
	/// </summary>
	public static void SimulateDrag(Vector2 from, Vector2 to)
	{
		SimulateDrag(from, to, null);
	}

	/// <summary>The drag, with lifted (if any) raised after the end in the end's frame.</summary>
	static void SimulateDrag(Vector2 from, Vector2 to, Action lifted)
	{
		GameObject picked = null;
		Step(() => picked = Down(from, 1));
		Step(() =>
		{
			if (OnDragBegin != null) OnDragBegin(from, from);
			if (picked != null) picked.SendMessage("OnDragBegin", SendMessageOptions.DontRequireReceiver);
		});
		Step(() => { if (OnDragMove != null) OnDragMove(to, to - from); });
		Step(() =>
		{
			if (OnDragEnd != null) OnDragEnd(to);
			if (picked != null) picked.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
			if (lifted != null) lifted();
		});
	}

	/// <summary>Two fingers together from from to to, a frame a step: down, begin, one move by the whole delta, end.</summary>
	public static void SimulateTwoFingerDrag(Vector2 from, Vector2 to)
	{
		Step(() => Down(from, 2));
		Step(() => { if (OnTwoFingerDragBegin != null) OnTwoFingerDragBegin(from, from); });
		Step(() => { if (OnTwoFingerDragMove != null) OnTwoFingerDragMove(to, to - from); });
		Step(() => { if (OnTwoFingerDragEnd != null) OnTwoFingerDragEnd(to); });
	}

	/// <summary>
	/// Two fingers 100 pixels apart across at, moving apart by delta pixels (closer when negative),
	/// a frame a step: down, begin, one move by the whole delta, end.
	/// </summary>
	public static void SimulatePinch(Vector2 at, float delta)
	{
		Vector2 half = new Vector2(PinchHalfSpan, 0f);
		Vector2 endHalf = new Vector2(PinchHalfSpan + delta / 2f, 0f);
		Step(() => Down(at, 2));
		Step(() => { if (OnPinchBegin != null) OnPinchBegin(at - half, at + half); });
		Step(() => { if (OnPinchMove != null) OnPinchMove(at - endHalf, at + endHalf, delta); });
		Step(() => { if (OnPinchEnd != null) OnPinchEnd(at - endHalf, at + endHalf); });
	}

	/// <summary>
	/// Finger 0 swipes from at ("left", "right", "up" or "down") at that velocity in pixels a second:
	/// it drags that way for SwipeSeconds, and the swipe comes as it lifts, after the drag's end.
	/// </summary>
	public static void SimulateSwipe(Vector2 at, string direction, float velocity)
	{
		SwipeDirection dir = (SwipeDirection)Enum.Parse(typeof(SwipeDirection), direction, true);
		float d = velocity * SwipeSeconds;
		Vector2 way = dir == SwipeDirection.Left ? new Vector2(-d, 0f) : dir == SwipeDirection.Right ? new Vector2(d, 0f)
			: dir == SwipeDirection.Up ? new Vector2(0f, d) : new Vector2(0f, -d);
		SimulateDrag(at, at + way, () => { if (OnSwipe != null) OnSwipe(at, dir, velocity); });
	}

	static void Step(Action action)
	{
		EngineHost.Post(action);
		EngineHost.RunFrame();
	}

	/// <summary>
	/// Fingers go down at p: the UI event system sees the touch (UICamera.currentCamera), OnFingerDown
	/// is raised per finger. Returns the object under p as the toolbox picks it (Camera.main ray).
	/// </summary>
	static GameObject Down(Vector2 p, int fingers)
	{
		UICamera.Touch(p);
		for (int i = 0; i < fingers; ++i)
		{
			if (OnFingerDown != null) OnFingerDown(i, p);
		}
		Camera cam = Camera.main;
		RaycastHit hit;
		if (cam != null && Physics.Raycast(cam.ScreenPointToRay(p), out hit)) return hit.collider.gameObject;
		return null;
	}
}
