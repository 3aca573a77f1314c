// Stand-in for NGUI's UISprite (replacement): a widget showing one named sprite of an atlas.
using UnityEngine;

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;

	/// <summary>Scales the sprite to its size in the atlas; unchanged when the atlas lacks it.</summary>
	public override void MakePixelPerfect()
	{
		UIAtlas.Sprite sprite = atlas != null ? atlas.GetSprite(spriteName) : null;
		if (sprite == null) return;
		transform.localScale = new Vector3(sprite.width, sprite.height, 1f);
	}
}
