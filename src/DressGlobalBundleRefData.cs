/*
 * Downloads the global bundle whose main asset is a DressGlobalInfo. Its base URLs, pack and
 * background item lists and category infos are exposed through read-only properties.
 */
using UnityEngine;

public class DressGlobalBundleRefData : AssetBundleRefData 
{
	private DressGlobalInfo mInfo;
	
	public DressGlobalBundleRefData(string pUrl, int pVersion) : base(pUrl, pVersion)
	{
		mInfo = null;
	}

	protected override void ObtainDatasFromWWW(WWW pWWW)
	{
		base.ObtainDatasFromWWW(pWWW);
		mInfo = (DressGlobalInfo)mAssetBundle.mainAsset;
	}

	protected override bool HasUsingDatas
	{
		get
		{
			// While the info is set this returns true, so AssetBundleRefData.CleanDatas does not
			// unload the bundle.
			if (mInfo != null)
			{
				return true;
			}

			return base.HasUsingDatas;
		}
	}

	public string StylePackBaseUrl
	{
		get
		{
			// Every property reads mInfo directly and throws NullReferenceException before the
			// download has finished.
			return mInfo.stylePackBaseUrl;
		}
	}

	public string ModelPackBaseUrl
	{
		get
		{
			return mInfo.modelPackBaseUrl;
		}
	}

	public string SkinPackBaseUrl
	{
		get
		{
			return mInfo.skinPackBaseUrl;
		}
	}

	public string BackgroundBaseUrl
	{
		get
		{
			return mInfo.bgBaseUrl;
		}
	}

	public DressGlobalItemInfo[] StylePackInfos
	{
		get
		{
			return mInfo.stylePackInfos;
		}
	}
	
	public DressGlobalItemInfo[] ModelPackInfos
	{
		get
		{
			return mInfo.modelPackInfos;
		}
	}
	
	public DressGlobalItemInfo[] SkinPackInfos
	{
		get
		{
			return mInfo.skinPackInfos;
		}
	}

	public DressGlobalItemInfo[] BackgroundInfos
	{
		get
		{
			return mInfo.bgInfos;
		}
	}

	public DressGlobalCategoryInfo[] CategoryInfos
	{
		get
		{
			return mInfo.categoryInfos;
		}
	}
}
