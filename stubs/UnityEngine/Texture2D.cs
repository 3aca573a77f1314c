// Stand-in for the engine's Texture2D (UnityEngine): pixels kept in memory (row 0 at the bottom), PNG through BigGustave.
using System;
using System.IO;
using BigGustave;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
		[SerializeField]
		private int mWidth;
		[SerializeField]
		private int mHeight;
		[SerializeField]
		private TextureFormat mFormat = TextureFormat.ARGB32;
		private Color[] mPixels;

		// A blank texture (transparent black; opaque black for formats without alpha).
		public Texture2D(int width, int height)
			: this(width, height, TextureFormat.ARGB32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			mFormat = format;
			Resize(width, height);
		}

		public override int width
		{
			get { return mWidth; }
		}

		public override int height
		{
			get { return mHeight; }
		}

		private bool HasAlpha
		{
			get { return mFormat != TextureFormat.RGB24; }
		}

		private Color Blank
		{
			get { return HasAlpha ? Color.clear : Color.black; }
		}

		private void Resize(int w, int h)
		{
			mWidth = Math.Max(0, w);
			mHeight = Math.Max(0, h);
			mPixels = null;
		}

		// Pixels are made on first use, so big placeholders cost nothing until read.
		private Color[] Pixels
		{
			get
			{
				if (mPixels == null || mPixels.Length != mWidth * mHeight)
				{
					mPixels = new Color[mWidth * mHeight];
					Color blank = Blank;
					for (int i = 0; i < mPixels.Length; i++) mPixels[i] = blank;
				}
				return mPixels;
			}
		}

		private Color Store(Color c)
		{
			if (!HasAlpha) c.a = 1f;
			return c;
		}

		// The block's pixels, row by row from its bottom row.
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			CheckBlock(x, y, blockWidth, blockHeight);
			Color[] src = Pixels;
			Color[] result = new Color[blockWidth * blockHeight];
			for (int row = 0; row < blockHeight; row++)
			{
				Array.Copy(src, (y + row) * mWidth + x, result, row * blockWidth, blockWidth);
			}
			return result;
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			CheckBlock(x, y, blockWidth, blockHeight);
			if (colors == null || colors.Length < blockWidth * blockHeight)
			{
				throw new ArgumentException("Texture2D.SetPixels: array size is too small for the block");
			}
			Color[] dst = Pixels;
			for (int row = 0; row < blockHeight; row++)
			{
				for (int col = 0; col < blockWidth; col++)
				{
					dst[(y + row) * mWidth + x + col] = Store(colors[row * blockWidth + col]);
				}
			}
		}

		private void CheckBlock(int x, int y, int blockWidth, int blockHeight)
		{
			if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > mWidth || y + blockHeight > mHeight)
			{
				throw new ArgumentException(string.Format("Texture2D: block ({0}, {1}, {2}, {3}) is outside the {4}x{5} texture", x, y, blockWidth, blockHeight, mWidth, mHeight));
			}
		}

		// Copies the block of the active render target (RenderTexture.active, or the screen, blank
		// opaque black) to (destX, destY).
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int sx = (int)source.x;
			int sy = (int)source.y;
			int w = (int)source.width;
			int h = (int)source.height;
			RenderTexture rt = RenderTexture.active;
			Color[] dst = Pixels;
			for (int row = 0; row < h; row++)
			{
				int ty = destY + row;
				if (ty < 0 || ty >= mHeight) continue;
				for (int col = 0; col < w; col++)
				{
					int tx = destX + col;
					if (tx < 0 || tx >= mWidth) continue;
					Color c = rt != null ? rt.GetPixel(sx + col, sy + row) : Color.black;
					dst[ty * mWidth + tx] = Store(c);
				}
			}
		}

		// Nothing to upload: the pixels are already what is shown.
		public void Apply()
		{
		}

		public byte[] EncodeToPNG()
		{
			bool alpha = HasAlpha;
			PngBuilder builder = PngBuilder.Create(mWidth, mHeight, alpha);
			Color[] src = Pixels;
			for (int y = 0; y < mHeight; y++)
			{
				// PNG rows run from the top.
				int srcRow = (mHeight - 1 - y) * mWidth;
				for (int x = 0; x < mWidth; x++)
				{
					Color c = src[srcRow + x];
					builder.SetPixel(new Pixel(ToByte(c.r), ToByte(c.g), ToByte(c.b), alpha ? ToByte(c.a) : (byte)255, false), x, y);
				}
			}
			using (MemoryStream stream = new MemoryStream())
			{
				builder.Save(stream);
				return stream.ToArray();
			}
		}

		// Replaces the size and pixels with the PNG's; false (texture unchanged) when it is not a PNG.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			Png png;
			try
			{
				using (MemoryStream stream = new MemoryStream(data))
				{
					png = Png.Open(stream);
				}
			}
			catch (Exception)
			{
				return false;
			}
			mFormat = png.HasAlphaChannel ? TextureFormat.ARGB32 : TextureFormat.RGB24;
			Resize(png.Width, png.Height);
			Color[] dst = Pixels;
			for (int y = 0; y < mHeight; y++)
			{
				int dstRow = (mHeight - 1 - y) * mWidth;
				for (int x = 0; x < mWidth; x++)
				{
					Pixel p = png.GetPixel(x, y);
					dst[dstRow + x] = Store(new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f));
				}
			}
			return true;
		}

		private static byte ToByte(float f)
		{
			return (byte)Math.Round(Mathf.Clamp01(f) * 255f);
		}
	}
}
