/*
 * Downloads a bundle whose main asset is a background texture and wraps that texture in an
 * RCObject. UseBackgroundTexture calls Reference on the wrapper and UnuseBackgroundTexture calls
 * Unreference; before the download finishes they return null or do nothing.
 */
using UnityEngine;

public class DressBackgroundBundleRefData : AssetBundleRefData 
{
	private RCObject<Texture2D> mRCBackgroundTexture;

	public DressBackgroundBundleRefData(string pUrl, int pVersion) : base(pUrl, pVersion)
	{
		mRCBackgroundTexture = null;
	}
	
	protected override void ObtainDatasFromWWW(WWW pWWW)
	{
		base.ObtainDatasFromWWW(pWWW);
		mRCBackgroundTexture = new RCObject<Texture2D>((Texture2D)mAssetBundle.mainAsset);
	}
	
	protected override bool HasUsingDatas
	{
		get
		{
			if (mRCBackgroundTexture != null && mRCBackgroundTexture.hasReferences)
			{
				return true;
			}
			
			return base.HasUsingDatas;
		}
	}

	protected override void CleanDatas()
	{
		// The texture is unloaded and its wrapper nulled before calling base, so
		// AssetBundleRefData.CleanDatas can see HasUsingDatas false and unload the whole bundle in
		// the same pass.
		if (mRCBackgroundTexture != null && !mRCBackgroundTexture.hasReferences)
		{
			Resources.UnloadAsset(mRCBackgroundTexture.ObjectEntity);
			mRCBackgroundTexture = null;
		}

		base.CleanDatas();
	}
	
	public Texture2D UseBackgroundTexture()
	{
		if (mRCBackgroundTexture == null)
		{
			return null;
		}
		
		mRCBackgroundTexture.Reference();
		return mRCBackgroundTexture.ObjectEntity;
	}
	
	public void UnuseBackgroundTexture()
	{
		if (mRCBackgroundTexture == null)
		{
			return;
		}
		
		mRCBackgroundTexture.Unreference();
	}
}
