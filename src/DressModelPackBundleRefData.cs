/*
 * Downloads a model pack bundle whose main asset is a DressModelPackInfo and serves its model
 * holders, textures and materials by name. On first request each Is*Loaded call loads the asset
 * from the bundle and caches it wrapped in RCObject, even when the load returns null. Use* then
 * calls Reference on the cached wrapper and Unuse* calls Unreference. CleanDatas drops the entries
 * whose hasReferences is false. Is*Loaded has to run before the matching Use* or Unuse*, since
 * only it creates the dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;

public class DressModelPackBundleRefData : AssetBundleRefData
{
	private DressModelPackInfo mInfo;
	private Dictionary<string, RCObject<DressModelHolder>> mLoadedModels;
	private Dictionary<string, RCObject<Texture2D>> mLoadedTextures;
	private Dictionary<string, RCObject<Material>> mLoadedMaterials;

	public DressModelPackBundleRefData(string pUrl, int pVersion) : base(pUrl, pVersion)
	{
		mInfo = null;
	}
	
	protected override void ObtainDatasFromWWW(WWW pWWW)
	{
		base.ObtainDatasFromWWW(pWWW);
		mInfo = (DressModelPackInfo)mAssetBundle.mainAsset;
	}
	
	/// <summary>
	/// Returns true as long as the pack info is set or any dictionary still holds entries, which
	/// keeps AssetBundleRefData.CleanDatas from unloading the bundle.
	/// </summary>
	protected override bool HasUsingDatas
	{
		get
		{
			if (mInfo != null)
			{
				return true;
			}
			
			if (mLoadedModels != null && mLoadedModels.Count > 0)
			{
				return true;
			}
			if (mLoadedMaterials != null && mLoadedMaterials.Count > 0)
			{
				return true;
			}
			if (mLoadedTextures != null && mLoadedTextures.Count > 0)
			{
				return true;
			}
			
			return base.HasUsingDatas;
		}
	}

	protected override void CleanDatas()
	{
		if (mLoadedModels != null)
		{
			// Keys are collected first because removing from a Dictionary while enumerating it
			// throws InvalidOperationException.
			List<string> pToRemoveList = new List<string>();

			foreach (var pItem in mLoadedModels)
			{
				if (!pItem.Value.hasReferences)
				{
					pToRemoveList.Add(pItem.Key);
				}
			}

			foreach (string pKey in pToRemoveList)
			{
				// Model holders are only dropped from the map; unlike materials and textures, they
				// are not passed to Resources.UnloadAsset.
				mLoadedModels.Remove(pKey);
			}
			
			// An emptied map is set to null so HasUsingDatas sees nothing loaded and the next
			// Is*Loaded call starts a fresh map.
			if (mLoadedModels.Count <= 0)
			{
				mLoadedModels.Clear();
				mLoadedModels = null;
			}
		}

		if (mLoadedMaterials != null)
		{
			List<string> pToRemoveList = new List<string>();
			
			foreach (var pItem in mLoadedMaterials)
			{
				if (!pItem.Value.hasReferences)
				{
					pToRemoveList.Add(pItem.Key);
				}
			}
			
			foreach (string pKey in pToRemoveList)
			{
				Resources.UnloadAsset(mLoadedMaterials[pKey].ObjectEntity);
				mLoadedMaterials.Remove(pKey);
			}
			
			if (mLoadedMaterials.Count <= 0)
			{
				mLoadedMaterials.Clear();
				mLoadedMaterials = null;
			}
		}

		if (mLoadedTextures != null)
		{
			List<string> pToRemoveList = new List<string>();
			
			foreach (var pItem in mLoadedTextures)
			{
				if (!pItem.Value.hasReferences)
				{
					pToRemoveList.Add(pItem.Key);
				}
			}
			
			foreach (string pKey in pToRemoveList)
			{
				Resources.UnloadAsset(mLoadedTextures[pKey].ObjectEntity);
				mLoadedTextures.Remove(pKey);
			}

			if (mLoadedTextures.Count <= 0)
			{
				mLoadedTextures.Clear();
				mLoadedTextures = null;
			}
		}

		// Runs after the maps are pruned, so the base check of HasUsingDatas reflects what is
		// left.
		base.CleanDatas();
	}
	
	public DressModelPackInfo ModelPackInfo
	{
		get
		{
			return mInfo;
		}
	}

	public bool IsModelLoaded(string pModelName)
	{
		// Returns false until the download has finished; reading IsDownloaded also starts the
		// download if none is running.
		if (!IsDownloaded)
		{
			return false;
		}

		if (mLoadedModels == null)
		{
			mLoadedModels = new Dictionary<string, RCObject<DressModelHolder>>();
		}

		if (!mLoadedModels.ContainsKey(pModelName))
		{
			DressModelHolder pDressModelHolder = mAssetBundle.Load(pModelName, typeof(DressModelHolder)) as DressModelHolder;
			mLoadedModels.Add(pModelName, new RCObject<DressModelHolder>(pDressModelHolder));
		}

		// A failed load is cached as a wrapper around null, so later calls return false without
		// loading again.
		return mLoadedModels[pModelName].ObjectEntity != null;
	}

	public DressModelHolder UseModel(string pModelName)
	{
		if (!mLoadedModels.ContainsKey(pModelName))
		{
			return null;
		}

		RCObject<DressModelHolder> pRCModelHolder = mLoadedModels[pModelName];

		if (pRCModelHolder == null)
		{
			return null;
		}

		// Takes a reference before returning the holder; pair each call with UnuseModel.
		pRCModelHolder.Reference();
		return pRCModelHolder.ObjectEntity;
	}
	
	public void UnuseModel(string pModelName)
	{
		if (!mLoadedModels.ContainsKey(pModelName))
		{
			return;
		}

		RCObject<DressModelHolder> pRCModelHolder = mLoadedModels[pModelName];
		
		if (pRCModelHolder == null)
		{
			return;
		}

		pRCModelHolder.Unreference();
	}

	public bool IsTextureLoaded(string pTextureName)
	{
		if (!IsDownloaded)
		{
			return false;
		}
		
		if (mLoadedTextures == null)
		{
			mLoadedTextures = new Dictionary<string, RCObject<Texture2D>>();
		}
		
		if (!mLoadedTextures.ContainsKey(pTextureName))
		{
			Texture2D pTexture = mAssetBundle.Load(pTextureName, typeof(Texture2D)) as Texture2D;
			mLoadedTextures.Add(pTextureName, new RCObject<Texture2D>(pTexture));
		}
		
		return mLoadedTextures[pTextureName].ObjectEntity != null;
	}
	
	public Texture2D UseTexture(string pTextureName)
	{
		if (!mLoadedTextures.ContainsKey(pTextureName))
		{
			return null;
		}
		
		RCObject<Texture2D> pRCTexture = mLoadedTextures[pTextureName];
		
		if (pRCTexture == null)
		{
			return null;
		}
		
		pRCTexture.Reference();
		return pRCTexture.ObjectEntity;
	}
	
	public void UnuseTexture(string pTextureName)
	{
		if (!mLoadedTextures.ContainsKey(pTextureName))
		{
			return;
		}
		
		RCObject<Texture2D> pRCTexture = mLoadedTextures[pTextureName];
		
		if (pRCTexture == null)
		{
			return;
		}
		
		pRCTexture.Unreference();
	}

	public bool IsMaterialLoaded(string pShaderName)
	{
		if (!IsDownloaded)
		{
			return false;
		}
		
		if (mLoadedMaterials == null)
		{
			mLoadedMaterials = new Dictionary<string, RCObject<Material>>();
		}

		// Materials are stored in the bundle under the shader name with every '/' turned into '_',
		// so 'Legacy Shaders/Diffuse' looks up 'Legacy Shaders_Diffuse'. UseMaterial and
		// UnuseMaterial apply the same mapping.
		string pMatName = pShaderName.Replace('/', '_');

		if (!mLoadedMaterials.ContainsKey(pMatName))
		{
			Material pMat = mAssetBundle.Load(pMatName, typeof(Material)) as Material;
			// When the runtime can find a shader with the same name as the one the bundled
			// material uses, that shader replaces it; otherwise the material keeps the bundled
			// shader.
			Shader pShader = (pMat != null) ? Shader.Find(pMat.shader.name) : null;
			if (pShader != null)
			{
				pMat.shader = pShader;
			}

			mLoadedMaterials.Add(pMatName, new RCObject<Material>(pMat));
		}
		
		return mLoadedMaterials[pMatName].ObjectEntity != null;
	}
	
	public Material UseMaterial(string pShaderName)
	{
		string pMatName = pShaderName.Replace('/', '_');

		if (!mLoadedMaterials.ContainsKey(pMatName))
		{
			return null;
		}
		
		RCObject<Material> pRCMaterial = mLoadedMaterials[pMatName];
		
		if (pRCMaterial == null)
		{
			return null;
		}
		
		pRCMaterial.Reference();
		return pRCMaterial.ObjectEntity;
	}
	
	public void UnuseMaterial(string pShaderName)
	{
		string pMatName = pShaderName.Replace('/', '_');

		if (!mLoadedMaterials.ContainsKey(pMatName))
		{
			return;
		}
		
		RCObject<Material> pRCMaterial = mLoadedMaterials[pMatName];
		
		if (pRCMaterial == null)
		{
			return;
		}
		
		pRCMaterial.Unreference();
	}
}
