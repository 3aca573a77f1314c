// Stand-in for NGUI's UILabel (replacement): a widget showing a text (no font: MakePixelPerfect keeps its scale).
public class UILabel : UIWidget
{
	public string text = "";
}
