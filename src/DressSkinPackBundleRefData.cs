/*
 * Downloads a skin pack bundle whose main asset is a DressSkinPackInfo and loads UI atlas prefabs
 * from it by name. IsUiAtlasLoaded loads and caches an atlas on first request, and
 * UseUiAtlasObject only returns the cached object. UnuseUiAtlasObject unloads that atlas's
 * material and texture and forgets it. CleanDatas does the same for every cached atlas at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class DressSkinPackBundleRefData : AssetBundleRefData 
{
	private DressSkinPackInfo mInfo;
	private Dictionary<string, GameObject> mLoadedUiAtlasObjs;

	public DressSkinPackBundleRefData(string pUrl, int pVersion) : base(pUrl, pVersion)
	{
		mInfo = null;
	}

	protected override void ObtainDatasFromWWW(WWW pWWW)
	{
		base.ObtainDatasFromWWW(pWWW);
		mInfo = (DressSkinPackInfo)mAssetBundle.mainAsset;
	}
	
	protected override bool HasUsingDatas
	{
		get
		{
			if (mInfo != null)
			{
				return true;
			}

			if (mLoadedUiAtlasObjs != null && mLoadedUiAtlasObjs.Count > 0)
			{
				return true;
			}
			
			return base.HasUsingDatas;
		}
	}

	protected override void CleanDatas()
	{
		if (mLoadedUiAtlasObjs != null)
		{
			foreach (var pObj in mLoadedUiAtlasObjs.Values)
			{
				if (pObj == null)
				{
					continue;
				}

				UIAtlas pUIAtlas = pObj.GetComponent<UIAtlas>();
				Resources.UnloadAsset(pUIAtlas.spriteMaterial);
				Resources.UnloadAsset(pUIAtlas.texture);
			}
			
			mLoadedUiAtlasObjs.Clear();
			mLoadedUiAtlasObjs = null;
		}

		base.CleanDatas();
	}

	public DressSkinPackInfo SkinPackInfo
	{
		get
		{
			return mInfo;
		}
	}
	
	public bool IsUiAtlasLoaded(string pName)
	{
		if (!IsDownloaded)
		{
			return false;
		}
		
		// A pack without icon atlases reports nothing loaded and never touches the bundle.
		if (mInfo.iconAtlases == null)
		{
			return false;
		}
		
		if (mLoadedUiAtlasObjs == null)
		{
			mLoadedUiAtlasObjs = new Dictionary<string, GameObject>();
		}
		
		if (!mLoadedUiAtlasObjs.ContainsKey(pName))
		{
			GameObject pObj = mAssetBundle.Load(pName, typeof(GameObject)) as GameObject;
			// The result is cached even when null, so a missing atlas keeps returning false until
			// it is removed.
			mLoadedUiAtlasObjs.Add(pName, pObj);
			
			if (pObj != null)
			{
				UIAtlas pUiAtlas = pObj.GetComponent<UIAtlas>();
				// Swaps in the runtime shader with the same name when one exists, and keeps the
				// bundled shader otherwise.
				Shader pShader = Shader.Find(pUiAtlas.spriteMaterial.shader.name);
				
				if (pShader != null)
				{
					pUiAtlas.spriteMaterial.shader = pShader;
				}
			}
		}
		
		return mLoadedUiAtlasObjs[pName] != null;
	}
	
	public GameObject UseUiAtlasObject(string pName)
	{
		// Returns null until IsUiAtlasLoaded has created the cache.
		if (mLoadedUiAtlasObjs == null)
		{
			return null;
		}
		
		if (!mLoadedUiAtlasObjs.ContainsKey(pName))
		{
			return null;
		}
		
		return mLoadedUiAtlasObjs[pName];
	}
	
	public void UnuseUiAtlasObject(string pName)
	{
		if (mLoadedUiAtlasObjs == null)
		{
			return;
		}
		
		if (!mLoadedUiAtlasObjs.ContainsKey(pName))
		{
			return;
		}
		
		GameObject pObj = mLoadedUiAtlasObjs[pName];
		UIAtlas pUIAtlas = pObj.GetComponent<UIAtlas>();
		Resources.UnloadAsset(pUIAtlas.spriteMaterial);
		Resources.UnloadAsset(pUIAtlas.texture);
		mLoadedUiAtlasObjs.Remove(pName);
	}
}
