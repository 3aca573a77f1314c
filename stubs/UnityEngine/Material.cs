// Stand-in for the engine's Material (UnityEngine): a shader with named colour and texture properties.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps colour and texture values in per-name dictionaries made on first use; the copy
	/// constructor copies them, so later sets on either material leave the other unchanged.
	/// </summary>
	public class Material : Object
	{
		public Shader shader;

		private Dictionary<string, Color> mColorValues;
		private Dictionary<string, Texture> mTextureValues;

		private Dictionary<string, Color> mColors
		{
			get { return mColorValues ?? (mColorValues = new Dictionary<string, Color>()); }
		}

		private Dictionary<string, Texture> mTextures
		{
			get { return mTextureValues ?? (mTextureValues = new Dictionary<string, Texture>()); }
		}

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		// A copy of the source's shader, name and properties.
		public Material(Material source)
		{
			if (source == null) return;
			shader = source.shader;
			name = source.name;
			mColorValues = new Dictionary<string, Color>(source.mColors);
			mTextureValues = new Dictionary<string, Texture>(source.mTextures);
		}

		// "_Color"; white until set.
		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		// "_MainTex".
		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetColor(string propertyName, Color value)
		{
			mColors[propertyName] = value;
		}

		private Color GetColor(string propertyName)
		{
			Color c;
			return mColors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		public void SetTexture(string propertyName, Texture value)
		{
			mTextures[propertyName] = value;
		}

		private Texture GetTexture(string propertyName)
		{
			Texture t;
			return mTextures.TryGetValue(propertyName, out t) ? t : null;
		}
	}
}
