/*
 * Downloads an image through WWW and keeps the resulting texture in an RCObject wrapper handed out
 * by UseTexture and UnuseTexture.
 */
using UnityEngine;

public class TextureRefData : AssetRefData 
{
	protected RCObject<Texture2D> mRCTexture;

	public TextureRefData(string pUrl, int pVersion) : base(pUrl, pVersion)
	{
		mRCTexture = null;
	}

	protected override void ObtainDatasFromWWW(WWW pWWW)
	{
		base.ObtainDatasFromWWW(pWWW);
		mRCTexture = new RCObject<Texture2D>(pWWW.texture);
	}

	protected override bool HasUsingDatas
	{
		get
		{
			if (mRCTexture != null && mRCTexture.hasReferences)
			{
				return true;
			}

			return base.HasUsingDatas;
		}
	}

	protected override void CleanDatas()
	{
		// The wrapper is dropped only when hasReferences is false; HasUsingDatas then reports
		// false, so CleanAllUnusedDatas resets the download state.
		if (mRCTexture != null && !mRCTexture.hasReferences)
		{
			mRCTexture = null;
		}

		base.CleanDatas();
	}

	public Texture2D UseTexture()
	{
		if (mRCTexture == null)
		{
			return null;
		}

		mRCTexture.Reference();
		return mRCTexture.ObjectEntity;
	}

	public void UnuseTexture()
	{
		if (mRCTexture == null)
		{
			return;
		}

		mRCTexture.Unreference();
	}
}
