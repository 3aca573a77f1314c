// Stand-in for the engine's RenderTexture (UnityEngine): a render target with blank pixels; RenderTexture.active is what ReadPixels reads.
using System;

namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		[SerializeField]
		private int mWidth;
		[SerializeField]
		private int mHeight;
		private Color[] mPixels;

		public RenderTexture(int width, int height, int depth)
		{
			mWidth = width;
			mHeight = height;
		}

		public static RenderTexture active { get; set; }

		public override int width
		{
			get { return mWidth; }
		}

		public override int height
		{
			get { return mHeight; }
		}

		// Frees the pixels; they come back blank on next use.
		public void Release()
		{
			mPixels = null;
		}

		internal void Clear(Color color)
		{
			mPixels = new Color[Math.Max(0, mWidth * mHeight)];
			for (int i = 0; i < mPixels.Length; i++) mPixels[i] = color;
		}

		// Outside the texture, or before anything is rendered, a pixel is opaque black.
		internal Color GetPixel(int x, int y)
		{
			if (mPixels == null || mPixels.Length != mWidth * mHeight || x < 0 || y < 0 || x >= mWidth || y >= mHeight)
			{
				return Color.black;
			}
			return mPixels[y * mWidth + x];
		}
	}
}
