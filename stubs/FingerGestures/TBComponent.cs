// Stand-in for FingerGestures' toolbox TBComponent (replacement): the base of the per-object gesture components.
using UnityEngine;

public abstract class TBComponent : MonoBehaviour
{
	public int FingerIndex { get; protected set; }

	public Vector2 FingerPos { get; protected set; }

	/// <summary>Sends the message (no argument, no receiver needed) to its target, or to this object when it has none.</summary>
	protected bool Send(Message msg)
	{
		if (msg == null || !msg.enabled || string.IsNullOrEmpty(msg.methodName)) return false;
		GameObject target = msg.target != null ? msg.target : gameObject;
		target.SendMessage(msg.methodName, SendMessageOptions.DontRequireReceiver);
		return true;
	}
}
