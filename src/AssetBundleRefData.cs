/*
 * Keeps the AssetBundle from a finished download, and unloads it along with its loaded objects
 * once HasUsingDatas reports nothing still in use.
 */
using UnityEngine;

public class AssetBundleRefData : AssetRefData 
{
	protected AssetBundle mAssetBundle;

	public AssetBundleRefData(string pUrl, int pVersion) : base(pUrl, pVersion)
	{
		mAssetBundle = null;
	}

	protected override void ObtainDatasFromWWW(WWW pWWW)
	{
		base.ObtainDatasFromWWW(pWWW);
		mAssetBundle = pWWW.assetBundle;
	}

	protected override void CleanDatas()
	{
		if (!HasUsingDatas && mAssetBundle != null)
		{
			mAssetBundle.Unload(true);
			mAssetBundle = null;
		}

		base.CleanDatas();
	}
}
