// Stand-in for NGUI's UIPanel (replacement): the alpha over its child widgets and the clipping settings.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector4 clipRange;
}
