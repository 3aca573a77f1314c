// Stand-in for NGUI's UIDrawCall (replacement): only its clipping modes (nothing is drawn here).
public class UIDrawCall
{
	public enum Clipping
	{
		None,
		AlphaClip,
	}
}
