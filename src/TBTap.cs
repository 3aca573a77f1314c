/*
 * Tap toolbox component with a single or double tap mode; RaiseTap records the finger index and
 * position before firing the OnTap event and message, and always returns true.
 */
using UnityEngine;

#region Toolbox Component

[AddComponentMenu("FingerGestures/Toolbox/Tap")]
public class TBTap : TBComponent {
    public enum TapMode
    {
        SingleTap,
        DoubleTap,
    }
    public TapMode tapMode;

    public event EventHandler<TBTap> OnTap;

    public bool RaiseTap(int fingerIndex, Vector2 fingerPos) {
        FingerIndex = fingerIndex;
        FingerPos = fingerPos;
        if (OnTap != null)
            OnTap(this);
        Send(message);

        return true;
    }

    public Message message = new Message("OnTap");
}

#endregion
