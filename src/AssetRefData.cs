/*
 * Downloads one URL lazily and tracks its state. Reading DownloadProgress when nothing is
 * downloaded or in flight starts Download on MainController.SharedController. Subclasses take
 * their assets from the result in ObtainDatasFromWWW, and CleanAllUnusedDatas later releases them
 * through CleanDatas and HasUsingDatas.
 */
using UnityEngine;
using System.Collections;

public class AssetRefData
{
	private string mUrl;
	private int mVersion;
	private WWW mWWW;
	private bool mIsDownloaded;

	public AssetRefData(string pUrl, int pVersion)
	{
		mUrl = pUrl;
		mVersion = pVersion;
		mWWW = null;

		mIsDownloaded = false;
	}

	public bool IsDownloading
	{
		get
		{
			return mWWW != null;
		}
	}

	public bool IsDownloaded
	{
		get
		{
			return DownloadProgress >= 1.0f;
		}
	}

	public float DownloadProgress
	{
		get
		{
			if (mIsDownloaded)
			{
				return 1.0f;
			}

			if (mWWW != null)
			{
				// Capped at .99 so IsDownloaded stays false until a successful finish sets
				// mIsDownloaded.
				return Mathf.Clamp(mWWW.progress, 0.0f, .99f);
			}

			MainController.SharedController.StartCoroutine(Download());
			return 0.0f;
		}
	}

	private IEnumerator Download()
	{
		mWWW = mVersion < 0 ? new WWW(mUrl) 
						: WWW.LoadFromCacheOrDownload(mUrl, mVersion);

		yield return mWWW;

		if (mWWW.error == null)
		{
			ObtainDatasFromWWW(mWWW);
		}
		else
		{
			// On error mIsDownloaded stays false and mWWW is cleared, so the next DownloadProgress
			// read starts the download again.
			Debug.LogWarning("WWW download: url[" + mUrl + "] ver[" + mVersion + "]: err[" + mWWW.error + "].");
		}

		mWWW.Dispose();
		mWWW = null;
	}

	protected virtual void ObtainDatasFromWWW(WWW pWWW)
	{
		mIsDownloaded = true;
	}

	public void CleanAllUnusedDatas()
	{
		if (!CanCleaned)
		{
			return;
		}

		CleanDatas();

		if (!HasUsingDatas)
		{
			mIsDownloaded = false;
		}
	}

	private bool CanCleaned
	{
		get
		{
			return mIsDownloaded && mWWW == null;
		}
	}

	protected virtual bool HasUsingDatas 
	{ 
		get
		{
			return false;
		}
	}

	protected virtual void CleanDatas()
	{

	}
}
