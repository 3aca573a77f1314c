// Stand-in for NGUI's UIWidget (replacement): the base of the drawn UI elements; colour with alpha, depth, pixel-perfect sizing.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;

	/// <summary>The alpha the widget is seen with: its colour's, times its panels' alpha.</summary>
	public virtual float finalAlpha
	{
		get
		{
			float alpha = color.a;
			for (Transform t = transform; t != null; t = t.parent)
			{
				UIPanel panel = t.GetComponent<UIPanel>();
				if (panel != null) alpha *= panel.alpha;
			}
			return alpha;
		}
	}

	/// <summary>Sizes the widget (its local scale) to its content's pixel size.</summary>
	public virtual void MakePixelPerfect() { }
}
