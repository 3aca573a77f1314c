// Stand-in for NGUI's UIDraggablePanel (replacement): a scrollable panel; no spring motion runs here.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	/// <summary>Stops a running spring motion; there is none in this replacement.</summary>
	public void DisableSpring() { }
}
