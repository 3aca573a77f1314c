/*
 * Downloads a style pack bundle, identified by a style id, whose main asset is a
 * DressStylePackInfo, and loads UI atlas prefabs and preview textures from it. IsUiAtlasLoaded
 * caches the loaded atlas prefab, UseUiAtlasObject returns it, and UnuseUiAtlasObject unloads its
 * material and texture. IsPreviewsLoaded loads all previews together. CleanDatas unloads every
 * cached atlas and preview, then defers to the base bundle cleanup.
 */
using UnityEngine;
using System.Collections.Generic;

public class DressStylePackBundleRefData : AssetBundleRefData 
{
	private int mId;
	
	private DressStylePackInfo mInfo;
	/// <summary>
	/// Atlas prefabs by name; a null value records a load that failed.
	/// </summary>
	private Dictionary<string, GameObject> mLoadedUiAtlasObjs;
	/// <summary>
	/// Preview textures by name; only textures that loaded are stored.
	/// </summary>
	private Dictionary<string, Texture2D> mLoadedPreviewTextures;
	
	public DressStylePackBundleRefData(string pUrl, int pVersion, int pStyleId) : base(pUrl, pVersion)
	{
		mId = pStyleId;
		mInfo = null;
	}

	protected override void ObtainDatasFromWWW(WWW pWWW)
	{
		base.ObtainDatasFromWWW(pWWW);
		mInfo = (DressStylePackInfo)mAssetBundle.mainAsset;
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

			if (mLoadedPreviewTextures != null && mLoadedPreviewTextures.Count > 0)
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

		if (mLoadedPreviewTextures != null)
		{
			foreach (var pTexture in mLoadedPreviewTextures.Values)
			{
				Resources.UnloadAsset(pTexture);
			}

			mLoadedPreviewTextures.Clear();
			mLoadedPreviewTextures = null;
		}

		base.CleanDatas();
	}

	public int StylePackId
	{
		get
		{
			return mId;
		}
	}

	public DressStylePackInfo StylePackInfo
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
			GameObject pObj = (GameObject)mAssetBundle.Load(pName, typeof(GameObject));
			
			if (pObj == null)
			{
				Debug.LogWarning("uiatlas " + pName + " load failed.");
			}

			mLoadedUiAtlasObjs.Add(pName, pObj);

			if (pObj != null)
			{
				UIAtlas pUiAtlas = pObj.GetComponent<UIAtlas>();
				// Swaps in the runtime shader with the same name when one exists.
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
		if (pObj != null)
		{
			UIAtlas pUIAtlas = pObj.GetComponent<UIAtlas>();
			Resources.UnloadAsset(pUIAtlas.spriteMaterial);
			Resources.UnloadAsset(pUIAtlas.texture);
		}
		mLoadedUiAtlasObjs.Remove(pName);
	}

	public bool IsPreviewsLoaded
	{
		get
		{
			if (!IsDownloaded)
			{
				return false;
			}

			// A pack with no preview list counts as fully loaded.
			if (mInfo.previews == null)
			{
				return true;
			}

			// Loading happens only on the first call after the download, or after CleanDatas has
			// cleared the map.
			if (mLoadedPreviewTextures == null)
			{
				mLoadedPreviewTextures = new Dictionary<string, Texture2D>(mInfo.previews.Length);

				foreach (string pName in mInfo.previews)
				{
					Texture2D pTex = mAssetBundle.Load(pName, typeof(Texture2D)) as Texture2D;
					if (pTex != null)
					{
						mLoadedPreviewTextures.Add(pName, pTex);
					}
				}
			}

			// With three preview names and one missing from the bundle, the map holds 2 and this
			// returns false. Because the map already exists, the missing preview is not retried
			// until CleanDatas resets it.
			return mLoadedPreviewTextures.Count == mInfo.previews.Length;
		}
	}
}
