// Stand-in for FingerGestures' toolbox Message (replacement): a method name sent to a target object.
using UnityEngine;

[System.Serializable]
public class Message
{
	public string methodName;
	/// <summary>The object it is sent to; null means the sending component's own object.</summary>
	public GameObject target;
	public bool enabled = true;

	public Message(string methodName)
	{
		this.methodName = methodName;
	}
}
