// Stand-in for the engine's WWW (UnityEngine): reads a local path or file:// URL over a few frames (progress rising, done on a later frame, never at once); texture, assetBundle, error, Dispose.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class WWW
	{
		// Frames from the request to its completion.
		const int FramesToLoad = 4;
		static readonly List<WWW> sLoading = new List<WWW>();

		readonly string mUrl;
		readonly string mPath;
		int mFrames;
		bool mDone;
		byte[] mBytes;
		string mError;
		AssetBundle mBundle;
		bool mBundleRead;

		public WWW(string url)
		{
			mUrl = url;
			mPath = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
			sLoading.Add(this);
		}

		// The version is ignored: every file is local.
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url);
		}

		internal static void Reset()
		{
			sLoading.Clear();
		}

		// Once a frame: every load advances; the last frame reads the file.
		internal static void AdvanceAll()
		{
			foreach (WWW w in sLoading.ToArray())
			{
				w.mFrames++;
				if (w.mFrames < FramesToLoad) continue;
				sLoading.Remove(w);
				if (File.Exists(w.mPath)) w.mBytes = File.ReadAllBytes(w.mPath);
				else w.mError = "Couldn't open file " + w.mPath;
				w.mDone = true;
			}
		}

		public bool isDone
		{
			get { return mDone; }
		}

		public float progress
		{
			get { return mDone ? 1f : (float)mFrames / FramesToLoad; }
		}

		// Null unless the load failed.
		public string error
		{
			get { return mError; }
		}

		// A new texture from the PNG data each time it is read (null when the data is no PNG).
		public Texture2D texture
		{
			get
			{
				if (!mDone || mBytes == null) return null;
				Texture2D tex = new Texture2D(2, 2);
				if (!tex.LoadImage(mBytes))
				{
					Debug.LogWarning("WWW: " + mUrl + " is not a PNG image");
					return null;
				}
				tex.name = Path.GetFileNameWithoutExtension(mPath);
				return tex;
			}
		}

		// The bundle in the file (the asset text format), made once.
		public AssetBundle assetBundle
		{
			get
			{
				if (!mDone || mBytes == null) return null;
				if (!mBundleRead)
				{
					mBundleRead = true;
					try
					{
						mBundle = AssetText.LoadBundle(mPath);
						mBundle.name = Path.GetFileName(mPath);
					}
					catch (Exception e)
					{
						Debug.LogError("WWW: " + mUrl + " is not an asset bundle: " + e.Message);
					}
				}
				return mBundle;
			}
		}

		// Frees the read data; what was already taken from it stays.
		public void Dispose()
		{
			mBytes = null;
		}
	}
}
