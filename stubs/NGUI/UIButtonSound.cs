// Stand-in for NGUI's UIButtonSound (replacement): plays its clip when its object is clicked, while enabled.
using UnityEngine;

public class UIButtonSound : MonoBehaviour
{
	public AudioClip audioClip;

	void OnClick()
	{
		// Messages reach disabled components too, so the check is here.
		if (enabled) NGUITools.PlaySound(audioClip);
	}
}
