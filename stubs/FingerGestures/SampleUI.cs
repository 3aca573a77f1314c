// Stand-in for FingerGestures' sample SampleUI (replacement): holds a sample's help and status texts (nothing is drawn).
using UnityEngine;

public class SampleUI : MonoBehaviour
{
	public string helpText = "";
	public string statusText = "";

	public string StatusText
	{
		get { return statusText; }
		set { statusText = value; }
	}
}
