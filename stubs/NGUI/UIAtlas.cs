// Stand-in for NGUI's UIAtlas (replacement): a sprite material and the named sprites with their pixel sizes.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[System.Serializable]
	public class Sprite
	{
		public string name;
		public float width;
		public float height;
	}

	public Material spriteMaterial;
	public List<Sprite> spriteList = new List<Sprite>();

	public Texture texture
	{
		get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; }
	}

	public Sprite GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name) || spriteList == null) return null;
		foreach (Sprite sprite in spriteList)
		{
			if (sprite != null && sprite.name == name) return sprite;
		}
		return null;
	}
}
