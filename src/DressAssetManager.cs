/*
 * Builds one shared catalog of dress-up assets. It makes download URLs for the global info, style,
 * model, skin and background bundles, and it tracks their download progress. Once the style and
 * skin packs have loaded, it turns them into category item data, basic items and suits. Reading
 * GlobalDataProgress creates the global bundle data, and it must come first, because the other
 * pack accessors read their info arrays from it. Per-pack "new unlock" bit flags and gesture-hint
 * flags are stored in PlayerPrefs. Hint icons are spawned under a UI parent, then removed or slid
 * along as the player performs each gesture.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class DressAssetManager
{
	/// <summary>
	/// Compared with the stored record_version key. Any difference triggers UpdateRecordVersion,
	/// which rewrites the key to this value.
	/// </summary>
	const int RECORD_VERSION = 2;
	
	#region fields & initialization

	/// <summary>
	/// Private, so SharedManager is the only source of an instance. It fills the fixed category
	/// list, basic-item containers, unlocked-pack set, animation names and store products; no
	/// bundle data is created here.
	/// </summary>
	private DressAssetManager()
	{
		InitCategoryDatas();
		InitCharacterAnimationDatas();
		InitStoreProductDatas();
	}

	// -- shared

	private static DressAssetManager mSharedManager = null;
	
	/// <summary>
	/// Creates the instance on the first read and returns that same instance on every later read.
	/// </summary>
	public static DressAssetManager SharedManager
	{
		get
		{
			if (mSharedManager == null)
			{
				mSharedManager = new DressAssetManager();
			}
			
			return mSharedManager;
		}
	}
	
	#endregion
	
	#region prepare functions
	
	// -- bundle datas

	// global
	
	private DressGlobalBundleRefData mGlobalBundleData;
	
	/// <summary>
	/// Always -1. This is the version passed for the global info bundle, matching what
	/// ItemInfoVersion returns for embedded items.
	/// </summary>
	public int GlobalInfoVersion { get { return -1; } }
	
	/// <summary>
	/// Global info always resolves under the embedded root. The root URL, directory, name and
	/// extension are joined as-is, with no separators added here.
	/// </summary>
	public string GlobalInfoUrl
	{
		get
		{
			return GamePluginManager.ShareManager.AssetEmbeddedRootUrl + DressAssetHelper.DressBundleInfoDirectory
				+ DressAssetHelper.DressBundleInfoName + DressAssetHelper.DressBundleInfoExtension;
		}
	}
	
	/// <summary>
	/// Embedded items report -1, as GlobalInfoVersion does; other items use the version from their
	/// own info entry.
	/// </summary>
	public int ItemInfoVersion( DressGlobalItemInfo pInfo )
	{
		if ( pInfo.embedded )
		{
			return -1;
		}
		
		return pInfo.version;
	}

	// style pack
	
	private Dictionary<string, DressStylePackBundleRefData> mStylePackBundleDatas;

	/// <summary>
	/// Embedded packs resolve under the embedded root plus the style pack directory; others use the
	/// base URL read from the global bundle data, so that data must already exist. Both branches
	/// append the style extension after pInfo.path.
	/// </summary>
	public string StylePackUrl( DressGlobalItemInfo pInfo )
	{
		if ( pInfo.embedded )
		{
			return GamePluginManager.ShareManager.AssetEmbeddedRootUrl + DressAssetHelper.DressBundleStylePackDirectory
				+ pInfo.path + DressAssetHelper.DressBundleStyleExtension;
		}
		
		return mGlobalBundleData.StylePackBaseUrl + pInfo.path + DressAssetHelper.DressBundleStyleExtension;
	}

	// model pack
	
	private Dictionary<string, DressModelPackBundleRefData> mModelPackBundleDatas;

	/// <summary>
	/// Same split as StylePackUrl, using the model directory, base URL and extension.
	/// </summary>
	public string ModelPackUrl( DressGlobalItemInfo pInfo )
	{
		if ( pInfo.embedded )
		{
			return GamePluginManager.ShareManager.AssetEmbeddedRootUrl + DressAssetHelper.DressBundleModelPackDirectory
				+ pInfo.path + DressAssetHelper.DressBundleModelExtension;
		}
		
		return mGlobalBundleData.ModelPackBaseUrl + pInfo.path + DressAssetHelper.DressBundleModelExtension;
	}

	// skin pack
	
	private Dictionary<string, DressSkinPackBundleRefData> mSkinPackBundleDatas;
	
	/// <summary>
	/// Same split as StylePackUrl, using the skin directory, base URL and extension.
	/// </summary>
	public string SkinPackUrl( DressGlobalItemInfo pInfo )
	{
		if ( pInfo.embedded )
		{
			return GamePluginManager.ShareManager.AssetEmbeddedRootUrl + DressAssetHelper.DressBundleSkinPackDirectory
				+ pInfo.path + DressAssetHelper.DressBundleSkinExtension;
		}
		
		return mGlobalBundleData.SkinPackBaseUrl + pInfo.path + DressAssetHelper.DressBundleSkinExtension;
	}

	// background
	
	private Dictionary<string, DressBackgroundBundleRefData> mBackgroundBundleDatas;
	
	/// <summary>
	/// Unlike the other packs, AssetSuffix goes between the path and the extension, giving path +
	/// suffix + extension.
	/// </summary>
	public string BackgroundUrl( DressGlobalItemInfo pInfo )
	{
		if ( pInfo.embedded )
		{
			return GamePluginManager.ShareManager.AssetEmbeddedRootUrl + DressAssetHelper.DressBundleBackgroundDirectory
				+ pInfo.path + GamePluginManager.ShareManager.AssetSuffix + DressAssetHelper.DressBundleBackgroundExtension;
		}
		
		return mGlobalBundleData.BackgroundBaseUrl + pInfo.path + GamePluginManager.ShareManager.AssetSuffix + DressAssetHelper.DressBundleBackgroundExtension;
	}
	
	// -- prepare functions
	
	public bool HasDatasIsDownloading
	{
		// Returns true as soon as any single global, style, model, skin or background bundle
		// reports downloading. Collections not yet created are skipped, so this is false before
		// GlobalDataProgress has ever been read.
		get
		{
			if (( mGlobalBundleData != null ) && mGlobalBundleData.IsDownloading)
			{
				return true;
			}
			
			if (mStylePackBundleDatas != null)
			{
				foreach (DressStylePackBundleRefData data in mStylePackBundleDatas.Values)
				{
					if (data.IsDownloading)
					{
						return true;
					}
				}
			}

			if (mModelPackBundleDatas != null)
			{
				foreach (DressModelPackBundleRefData data in mModelPackBundleDatas.Values)
				{
					if (data.IsDownloading)
					{
						return true;
					}
				}
			}

			if (mSkinPackBundleDatas != null)
			{
				foreach (DressSkinPackBundleRefData data in mSkinPackBundleDatas.Values)
				{
					if (data.IsDownloading)
					{
						return true;
					}
				}
			}
			
			if (mBackgroundBundleDatas != null)
			{
				foreach (DressBackgroundBundleRefData data in mBackgroundBundleDatas.Values)
				{
					if (data.IsDownloading)
					{
						return true;
					}
				}
			}
			
			return false;
		}
	}

	// --
	
	public bool GlobalDataIsReady { get { return GlobalDataProgress >= 1f; } }
	
	/// <summary>
	/// The first read creates the global bundle data from GlobalInfoUrl; every later accessor that
	/// reads mGlobalBundleData depends on this. Once IsDownloaded is set, this reports 1 whatever
	/// DownloadProgress says.
	/// </summary>
	public float GlobalDataProgress
	{
		get
		{
			// init
			if (mGlobalBundleData == null)
			{
				mGlobalBundleData = new DressGlobalBundleRefData(GlobalInfoUrl, GlobalInfoVersion);
			}
			
			// info unit
			if (mGlobalBundleData.IsDownloaded)
			{
				return 1f;
			}
			
			return mGlobalBundleData.DownloadProgress;
		}
	}
	
	// --
	
	public bool StylePackDatasIsReady { get { return StylePackDatasProgress >= 1f; } }
	
	/// <summary>
	/// Averages the download progress of all style packs; for example, three packs at 1, 0.5 and 0
	/// give 0.5. Only when the sum reaches the pack count does it build the suits, basic items and
	/// category item data, and it does that once. Callers therefore poll this until it returns 1.
	/// With no style packs, the sum of 0 equals the count of 0, so the build runs at once and the
	/// division is never reached.
	/// </summary>
	public float StylePackDatasProgress
	{
		get
		{
			// init style pack bundle datas
			if (mStylePackBundleDatas == null)
			{
				DressGlobalItemInfo[] packInfos = mGlobalBundleData.StylePackInfos;
				// Keyed by pack name. Dictionary.Add throws if two global entries share a name.
				mStylePackBundleDatas = new Dictionary<string, DressStylePackBundleRefData>(packInfos.Length);
				
				foreach (DressGlobalItemInfo info in packInfos)
				{
					// The pack id is kept on the bundle data so item names can be generated from
					// it below.
					DressStylePackBundleRefData data = new DressStylePackBundleRefData(StylePackUrl(info), ItemInfoVersion(info), info.id);
					
					mStylePackBundleDatas.Add(info.name, data);
				}
			}
			
			// info unit
			float bundleInfoProgress = 0f;
			foreach (DressStylePackBundleRefData bundleData in mStylePackBundleDatas.Values)
			{
				bundleInfoProgress += bundleData.DownloadProgress;
			}
			
			// While the average is below 1, only progress is reported and nothing is built.
			if (bundleInfoProgress < mStylePackBundleDatas.Count)
			{
				return bundleInfoProgress / mStylePackBundleDatas.Count;
			}
			
			// mSuitDatas doubles as the done flag: it is null only until this build has run once.
			if (mSuitDatas == null)
			{
				mSuitDatas = new Dictionary<DressStylePackInfo, Dictionary<string, DressSuitData>>();
			
				foreach (DressStylePackBundleRefData bundleData in mStylePackBundleDatas.Values)
				{
					DressStylePackInfo pack = bundleData.StylePackInfo;
					// Saved new-unlock flags are restored onto the pack before its items are
					// registered.
					DressStylePackLoadItemNewUnlockFlags(pack);
				
					Dictionary<string, DressSuitData> packSuitDatas = new Dictionary<string, DressSuitData>();
					mSuitDatas.Add(pack, packSuitDatas);
				
					// Each item goes to the first dress category, in list order, whose AddItemData
					// returns non-null. Items that no category accepts are not registered as basic
					// items or suit members.
					foreach (DressStyleItemInfo itemInfo in pack.items)
					{
						// item name
						string itemName = SharedManager.GenerateDressCategoryDressItemName(bundleData.StylePackId, itemInfo.id);
				
						// item data
						DressCategoryDressItemData item = null;
				
						foreach (DressCategoryData data in mCategoryDatas)
						{
							if (data is DressCategoryDressData)
							{
								DressCategoryDressData category = (DressCategoryDressData)data;
						
								item = category.AddItemData(itemInfo, bundleData, itemName);
						
								if (item != null)
								{
									break;
								}
							}
						}
				
						// -- 
						if (item != null)
						{
							// basic
							if (itemInfo.isBasic)
							{
								// If two basic items share a generated name, only the first is
								// kept.
								if (!mBasicDressItemDatas.ContainsKey(itemName))
								{
									mBasicDressItemDatas.Add(itemName, item);
								}
							}

							// suit
							if (itemInfo.inSuits != null)
							{
								// An item may belong to several suits. Suits are scoped to this
								// pack: each is created on its first mention and shared by later
								// items that name it.
								foreach (string suitName in itemInfo.inSuits)
								{
									DressSuitData suit = null;
									
									if (!packSuitDatas.ContainsKey(suitName))
									{
										suit = new DressSuitData(suitName);
										packSuitDatas.Add(suitName, suit);
									}
									else
									{
										suit = packSuitDatas[suitName];
									}
									
									suit.AddItem(item);
								}
							}
						}
					}
				}
			}
			
			return 1f;
		}
	}
	
	/// <summary>
	/// Iterates mStylePackBundleDatas without a null check, so StylePackDatasProgress must have
	/// been read first.
	/// </summary>
	public void StylePackCleanUiAtlases()
	{
		foreach (DressStylePackBundleRefData data in mStylePackBundleDatas.Values)
		{
			data.CleanAllUnusedDatas();
		}
	}

	// --
	
	public bool ModelPackDataIsReady( string pModelPackName)
	{
		// init
		if (mModelPackBundleDatas == null)
		{
			// Model pack data is created lazily, one pack per requested name, rather than all at
			// once; the capacity comes from the global list.
			mModelPackBundleDatas = new Dictionary<string, DressModelPackBundleRefData>( mGlobalBundleData.ModelPackInfos.Length );
		}
			
		// On the first request for a name, the matching global entry is found by name and its
		// bundle data created. Later calls reuse that entry.
		if (!mModelPackBundleDatas.ContainsKey(pModelPackName))
		{
			foreach (DressGlobalItemInfo info in mGlobalBundleData.ModelPackInfos)
			{
				if (info.name == pModelPackName)
				{
					DressModelPackBundleRefData data = new DressModelPackBundleRefData(ModelPackUrl(info), ItemInfoVersion(info));
					mModelPackBundleDatas.Add(info.name, data);
					
					break;
				}
			}
			
			if (!mModelPackBundleDatas.ContainsKey(pModelPackName))
			{
				Debug.LogError( "DressAssetManager->ModelPackDataIsReady: can NOT found model pack [" + pModelPackName + "]!" );
			}
		}

		// Reports only whether the pack bundle is downloaded, not whether its textures, materials
		// or models are loaded.
		return mModelPackBundleDatas[pModelPackName].IsDownloaded;
	}
	
	// --
	
	public bool SkinPackDatasIsReady { get { return SkinPackDatasProgress >= 1f; } }
	
	/// <summary>
	/// Uses the same averaging as style packs; for example, two skins at 1 and 0.4 give 0.7. Once
	/// every pack is complete, each skin item goes to the first skin category whose AddItemData
	/// accepts it.
	/// </summary>
	public float SkinPackDatasProgress
	{
		get
		{
			// init skin pack bundle datas
			if (mSkinPackBundleDatas == null)
			{
				DressGlobalItemInfo[] packInfos = mGlobalBundleData.SkinPackInfos;
				mSkinPackBundleDatas = new Dictionary<string, DressSkinPackBundleRefData>(packInfos.Length);
				
				foreach (DressGlobalItemInfo info in packInfos)
				{
					DressSkinPackBundleRefData data = new DressSkinPackBundleRefData(SkinPackUrl(info), ItemInfoVersion(info));
					mSkinPackBundleDatas.Add(info.name, data);
				}
			}
			
			// info unit
			float bundleInfoProgress = 0f;
			foreach (DressSkinPackBundleRefData bundleData in mSkinPackBundleDatas.Values)
			{
				bundleInfoProgress += bundleData.DownloadProgress;
			}
			
			if (bundleInfoProgress < mSkinPackBundleDatas.Count)
			{
				return bundleInfoProgress / mSkinPackBundleDatas.Count;
			}

			// mBasicSkinItemData doubles as the run-once guard. The registration below therefore
			// repeats on each read until some accepted skin item is marked basic.
			if (mBasicSkinItemData == null)
			{
				foreach (DressSkinPackBundleRefData bundleData in mSkinPackBundleDatas.Values)
				{
					foreach (DressSkinItemInfo itemInfo in bundleData.SkinPackInfo.items)
					{
						// item data
						DressCategorySkinItemData item = null;
						
						foreach (DressCategoryData data in mCategoryDatas)
						{
							if (data is DressCategorySkinData)
							{
								DressCategorySkinData category = (DressCategorySkinData)data;
								
								item = category.AddItemData(itemInfo, bundleData);
								
								if (item != null)
								{
									break;
								}
							}
						}
						
						// --
						if (item != null)
						{
							// Only the first accepted basic skin item is kept.
							if ((mBasicSkinItemData == null) && itemInfo.isBasic)
							{
								mBasicSkinItemData = item;
							}
						}
					}
				}
			}
			
			return 1f;
		}
	}
	
	/// <summary>
	/// Like StylePackCleanUiAtlases, this needs SkinPackDatasProgress to have been read first,
	/// because mSkinPackBundleDatas is not null-checked.
	/// </summary>
	public void SkinPackCleanUiAtlases()
	{
		foreach (DressSkinPackBundleRefData data in mSkinPackBundleDatas.Values)
		{
			data.CleanAllUnusedDatas();
		}
	}

	// --
	
	public bool DressItemIsReady( DressCategoryDressItemData pItemData, string pSkinName )
	{
		// An item counts as ready only at 1, which DressItemProgress returns only once the model
		// asset is loaded.
		return DressItemProgress( pItemData, pSkinName ) >= 1f;
	}
	
	/// <summary>
	/// Weights the loading stages: 0.1 until the model pack is downloaded, then 0.6 spread across
	/// loaded textures, 0.1 for the material, and 1 once the model asset is loaded. For example, 2
	/// of 4 textures gives 0.1 + 0.3 = 0.4; all textures but no material gives 0.7; material loaded
	/// but no model gives 0.8. Each call also caches the linked pack, model item and asset info on
	/// pItemData, so later calls skip those searches.
	/// </summary>
	public float DressItemProgress( DressCategoryDressItemData pItemData, string pSkinName )
	{
		// model pack
		if (!ModelPackDataIsReady(pItemData.styleItemInfo.modelPack))
		{
			// The same 0.1 is returned while the pack is still downloading, so this method never
			// returns less than 0.1.
			return 0.1f;
		}

		// model pack data
		if (pItemData.linkedModelPackBundleData == null)
		{
			// The pack is in the dictionary now, because ModelPackDataIsReady just returned true
			// for this name.
			pItemData.linkedModelPackBundleData = mModelPackBundleDatas[pItemData.styleItemInfo.modelPack];
		}
		
		// model item
		if (pItemData.linkedModelItemInfo == null)
		{
			// Matches the style item's modelItem against model item names; the first match wins.
			foreach (DressModelItemInfo info in pItemData.linkedModelPackBundleData.ModelPackInfo.items)
			{
				if (info.name == pItemData.styleItemInfo.modelItem)
				{
					pItemData.linkedModelItemInfo = info;
					
					break;
				}
			}
			
			if (pItemData.linkedModelItemInfo == null)
			{
				Debug.LogError( "DressAssetManager->ModelPackDataIsReady: can NOT found model item info [" + pItemData.styleItemInfo.modelItem + "]!" );
			}
		}

		// -- textures
		float progress = 0.1f;
		
		int loadedTextureCount = 0;
		List<string> textureNames = DressItemMaterialTextureNames( pItemData.linkedModelItemInfo.materialInfo, pSkinName );
		foreach (string textureName in textureNames)
		{
			if (pItemData.linkedModelPackBundleData.IsTextureLoaded(textureName))
			{
				loadedTextureCount++;
			}
		}
		// When there are no textures, the full 0.6 is granted at once, so progress jumps straight
		// to 0.7.
		progress += (textureNames.Count > 0) ? 0.6f * loadedTextureCount/ textureNames.Count : 0.6f;

		// The material is not checked until every texture is loaded.
		if (loadedTextureCount < textureNames.Count)
		{
			return progress;
		}

		// -- material
		if (!pItemData.linkedModelPackBundleData.IsMaterialLoaded(pItemData.linkedModelItemInfo.materialInfo.shaderName))
		{
			// The material is looked up by the shader name in the material info. Until it loads,
			// progress stays at 0.7.
			return progress;
		}
		progress += 0.1f;
		
		// -- model
		if (pItemData.linkedAssetItemInfo == null)
		{
			// The asset is found through the model item's assetName, and that asset's name is then
			// used for the loaded check.
			foreach (DressModelAssetInfo info in pItemData.linkedModelPackBundleData.ModelPackInfo.assets)
			{
				if (info.name == pItemData.linkedModelItemInfo.assetName)
				{
					pItemData.linkedAssetItemInfo = info;
					
					break;
				}
			}
			
			if (pItemData.linkedAssetItemInfo == null)
			{
				Debug.LogError( "DressAssetManager->ModelPackDataIsReady: can NOT found model asset info [" + pItemData.linkedModelItemInfo.assetName + "]!" );
			}
		}
		
		if (!pItemData.linkedModelPackBundleData.IsModelLoaded(pItemData.linkedAssetItemInfo.name))
		{
			return progress;
		}

		// --
		return 1f;
	}
	
	/// <summary>
	/// Returns the common textures followed by those of the first skin whose name equals pSkinName;
	/// a skin name with no match adds nothing. Null texture arrays count as empty. The loop runs
	/// over skinNames and uses the same index into skinPropertyInfos, so the two arrays must be
	/// index-aligned. A name listed in both parts appears twice and is counted twice by
	/// DressItemProgress.
	/// </summary>
	public List<string> DressItemMaterialTextureNames( DressMaterialInfo pMaterialInfo, string pSkinName )
	{
		List<string> textureNames = new List<string>();
		
		// common
		if (pMaterialInfo.commonPropertyInfo != null)
		{
			textureNames.AddRange(pMaterialInfo.commonPropertyInfo.textures ?? new string[0]);
		}
		
		// each skin
		if (pMaterialInfo.skinPropertyInfos != null)
		{
			for (int i = 0; i < pMaterialInfo.skinNames.Length; i++)
			{
				if (pMaterialInfo.skinNames[i] == pSkinName)
				{
					textureNames.AddRange(pMaterialInfo.skinPropertyInfos[i].textures ?? new string[0]);
					
					break;
				}
			}
		}
		
		return textureNames;
	}

	// -----
	
	public Dictionary<string, DressBackgroundBundleRefData> BackgroundBundleDatas
	{
		// Created on the first read from the global background list and keyed by name, so the
		// global bundle data must already exist.
		get
		{
			// init
			if (mBackgroundBundleDatas == null)
			{
				DressGlobalItemInfo[] packInfos = mGlobalBundleData.BackgroundInfos;
				mBackgroundBundleDatas = new Dictionary<string, DressBackgroundBundleRefData>(packInfos.Length);
				
				foreach (DressGlobalItemInfo info in packInfos)
				{
					DressBackgroundBundleRefData data = new DressBackgroundBundleRefData(BackgroundUrl(info), ItemInfoVersion(info));
					mBackgroundBundleDatas.Add(info.name, data);
				}
			}
			
			return mBackgroundBundleDatas;
		}
	}

	/// <summary>
	/// Returns null for an unknown name instead of throwing.
	/// </summary>
	public DressBackgroundBundleRefData  BackgroundBundleData( string pBackgroundName )
	{
		if (!BackgroundBundleDatas.ContainsKey(pBackgroundName) )
		{
			return null;
		}
		
		return BackgroundBundleDatas [pBackgroundName];
	}

	#endregion
	
	#region datas

	// -- common

	public DressGlobalCategoryInfo GetDressCategoryInfo( string pCategoryName )
	{
		// init
		if (mCategoryInfos == null)
		{
			// The name index is built on the first call from the global category list, which needs
			// the global bundle data. Unknown names return null.
			DressGlobalCategoryInfo[] infos = mGlobalBundleData.CategoryInfos;
			mCategoryInfos = new Dictionary<string, DressGlobalCategoryInfo>(infos.Length);
			
			foreach (DressGlobalCategoryInfo info in infos)
			{
				mCategoryInfos.Add(info.name, info);
			}
		}
		
		// -- 
		if (mCategoryInfos.ContainsKey(pCategoryName))
		{
			return mCategoryInfos[pCategoryName];
		}
		
		return null;
	}
	
	// -- category
	
	private Dictionary<string, DressGlobalCategoryInfo> mCategoryInfos;
	
	/// <summary>
	/// The order is fixed by InitCategoryDatas. Item registration and lookups scan this list in
	/// that order, so the first accepting category wins.
	/// </summary>
	private List<DressCategoryData> mCategoryDatas;

	public List<DressCategoryData> DressCategoryDatas
	{
		get
		{
			return mCategoryDatas;
		}
	}

	// -- basic
	private Dictionary<string, DressCategoryDressItemData> mBasicDressItemDatas;
	
	/// <summary>
	/// Filled during the style pack build and keyed by generated item name; it stays empty until
	/// that build has run.
	/// </summary>
	public Dictionary<string, DressCategoryDressItemData> DressBasicDressItemDatas
	{
		get
		{
			return mBasicDressItemDatas;
		}
	}

	/// <summary>
	/// Holds the first accepted basic skin item; it stays null until a skin build finds one.
	/// </summary>
	private DressCategorySkinItemData mBasicSkinItemData;
	
	public DressCategorySkinItemData DressBasicSkinItemData
	{
		get
		{
			return mBasicSkinItemData;
		}
	}
	
	/// <summary>
	/// Ids are zero-padded to three digits, for example (12, 5) gives "style 012 - item 005". Ids
	/// of 1000 or more simply print wider.
	/// </summary>
	public string GenerateDressCategoryDressItemName(int pStyleId, int pItemId)
	{
		return string.Format("style {0:D3} - item {1:D3}", pStyleId, pItemId);
	}

	// -- suits

	private Dictionary<DressStylePackInfo, Dictionary<string, DressSuitData>> mSuitDatas;

	// -- model packs lock

	private HashSet<string> mUnlockedModelPackNames;
	
	/// <summary>
	/// A pack counts as locked unless it is in the unlocked set; basic_01 is added to that set
	/// during construction.
	/// </summary>
	public bool DressModelPackIsLocked( string pName )
	{
		return !mUnlockedModelPackNames.Contains(pName);
	}
	
	/// <summary>
	/// Names that are already unlocked are skipped, so their items' new flags are not set again.
	/// When pUpdateNewFlags is true, every style pack that lists the name among its modelPacks gets
	/// the new flag set on each item using that pack, and the flags are saved. That path reads
	/// mStylePackBundleDatas, so the style pack data must exist first.
	/// </summary>
	public void UnlockDressModelPack( string[] pPackNames, bool pUpdateNewFlags = true )
	{
		if (pPackNames == null)
		{
			return;
		}
		
		foreach (string name in pPackNames)
		{
			if (!mUnlockedModelPackNames.Contains(name))
			{
				mUnlockedModelPackNames.Add(name);
				
				if (!pUpdateNewFlags)
				{
					continue;
				}
				
				// check each style pack
				foreach (DressStylePackBundleRefData data in mStylePackBundleDatas.Values)
				{
					foreach (string modelPackName in data.StylePackInfo.modelPacks)
					{
						if (modelPackName == name)
						{
							DressStylePackSetItemNewUnlockFlags(data.StylePackInfo, name);
							
							break;
						}
					}
				}
			}
		}
	}

	// -- new unlock item flags
	// pack info #name# : new_unlock_flag_#name#

	private void DressStylePackSetItemNewUnlockFlags( DressStylePackInfo pStylePackInfo, string pModelPackName )
	{
		// One bit per item, rounded up to whole bytes: 10 items need (10 + 7) / 8 = 2 bytes. Bits
		// are indexed by item id, not by array position.
		int flagLength = (pStylePackInfo.items.Length + 7) / 8;
		
		// init flags array
		if (pStylePackInfo.itemNewFlags == null)
		{
			pStylePackInfo.itemNewFlags = new byte[flagLength];
		}
		else if(pStylePackInfo.itemNewFlags.Length < flagLength)
		{
			// Growing keeps the existing bytes and their bits; the array is never shrunk here.
			System.Array.Resize(ref pStylePackInfo.itemNewFlags, flagLength);
		}
		
		// set item locked flags 
		foreach (DressStyleItemInfo info in pStylePackInfo.items)
		{
			if (info.modelPack == pModelPackName)
			{
				// % binds tighter than <<, so item id 10 sets bit 2 of byte 1 (10 / 8 = 1, 10 % 8
				// = 2). Item ids must stay below 8 × flagLength for the byte index to be in range.
				pStylePackInfo.itemNewFlags[info.id / 8] |= (byte)( 0x01 << info.id % 8 );
			}
		}
		
		// save
		DressStylePackSaveItemNewUnlockFlags( pStylePackInfo );
	}
	
	/// <summary>
	/// Flags are stored as Base64 under new_unlock_flag_ plus the pack name. They are written on
	/// every change but flushed to disk only when PlayerPrefs.Save runs.
	/// </summary>
	private void DressStylePackSaveItemNewUnlockFlags( DressStylePackInfo pStylePackInfo )
	{
		string flagsString = System.Convert.ToBase64String(pStylePackInfo.itemNewFlags);
		
		PlayerPrefs.SetString("new_unlock_flag_" + pStylePackInfo.name, flagsString);
	}
	
	/// <summary>
	/// Reads the string written by DressStylePackSaveItemNewUnlockFlags under the same key and
	/// decodes it into the pack's flag bytes.
	/// </summary>
	private void DressStylePackLoadItemNewUnlockFlags( DressStylePackInfo pStylePackInfo )
	{
		string flagsString = PlayerPrefs.GetString("new_unlock_flag_" + pStylePackInfo.name);
		
		if (string.IsNullOrEmpty(flagsString))
		{
			pStylePackInfo.itemNewFlags = null;
		}
		
		pStylePackInfo.itemNewFlags = System.Convert.FromBase64String(flagsString);
	}
	
	// -- use

	public bool DressStylePackIsItemNewUnlocked( DressStylePackInfo pStylePackInfo, int pItemId )
	{
		// Missing flags, or an id beyond the end of the array, count as not new.
		if (pStylePackInfo.itemNewFlags == null)
		{
			return false;
		}
		
		if (pStylePackInfo.itemNewFlags.Length <= pItemId / 8)
		{
			return false;
		}
		
		// Tests the same bit the setter sets; for example, id 10 checks byte 1 with mask 0x04.
		return (pStylePackInfo.itemNewFlags[pItemId / 8] & (byte)(0x01 << pItemId % 8)) != 0;
	}

	/// <summary>
	/// Clears one item's bit and saves, but only when the bit was set, so repeated calls for the
	/// same item write nothing further.
	/// </summary>
	public void DressStylePackCancelNewUnlockFlag( DressStylePackInfo pStylePackInfo, int pItemId )
	{
		if (pStylePackInfo.itemNewFlags == null)
		{
			return;
		}
		
		int index = pItemId / 8;
		if (pStylePackInfo.itemNewFlags.Length <= index )
		{
			return;
		}
		
		byte mask = (byte)( 0x01 << pItemId % 8 );
		
		if ((pStylePackInfo.itemNewFlags[index] & mask) == 0)
		{
			return;
		}
		
		// 0xFF ^ mask inverts the mask; for example, 0x04 becomes 0xFB, which clears only that
		// bit.
		pStylePackInfo.itemNewFlags[index] &= (byte)(0xFF ^ mask);
		
		DressStylePackSaveItemNewUnlockFlags(pStylePackInfo);
	}

	// -- items
	
	public DressCategoryDressItemData GetDressCategoryDressItemData( string pItemName )
	{
		// cycle
		foreach (DressCategoryData data in mCategoryDatas)
		{
			// The first dress category that knows the name wins; skin categories are skipped.
			if (data is DressCategoryDressData)
			{
				DressCategoryDressData category = (DressCategoryDressData)data;
				
				DressCategoryDressItemData item = category.GetItemData(pItemName);
				if (item != null)
				{
					return item;
				}
			}
		}
		
		return null;
	}

	public DressCategorySkinItemData GetDressCategorySkinItemData( string pItemName )
	{
		// cycle
		foreach (DressCategoryData data in mCategoryDatas)
		{
			// Mirrors the dress lookup, but checks only skin categories.
			if (data is DressCategorySkinData)
			{
				DressCategorySkinData category = (DressCategorySkinData)data;
				
				DressCategorySkinItemData item = category.GetItemData(pItemName);
				if (item != null)
				{
					return item;
				}
			}
		}
		
		return null;
	}

	/// <summary>
	/// Clears and rebuilds the list, so it can be rerun. Each dress category gets two name strings
	/// plus the item type names it accepts, and the single skin category goes last. It also resets
	/// the basic item containers and the unlocked set.
	/// </summary>
	private void InitCategoryDatas()
	{
		// array
		if (mCategoryDatas == null)
		{
			mCategoryDatas = new List<DressCategoryData>();
		}
		else
		{
			mCategoryDatas.Clear();
		}
		
		// -- cycle
		// headwear
		mCategoryDatas.Add(
			new DressCategoryDressData("btn_fenlei_1", "btn_fenlei_1_s", new string[] {"Headwear"})
		);

		// hair
		mCategoryDatas.Add(
			new DressCategoryDressData("btn_fenlei_2", "btn_fenlei_2_s", new string[] {"Hair"})
		);

		// top - hoodie + shirt
		mCategoryDatas.Add(
			new DressCategoryDressData("btn_fenlei_8", "btn_fenlei_8_s", new string[] {"Top"})
		);

		// bottom - skirt + trousers + underskirt
		mCategoryDatas.Add(
			new DressCategoryDressData("btn_fenlei_9", "btn_fenlei_9_s", new string[] {"Bottom"})
		);

		// dress
		mCategoryDatas.Add(
			new DressCategoryDressData("btn_fenlei_7", "btn_fenlei_7_s", new string[] {"Dress"})
		);

		// shoe - boot + high_heels + normal
		mCategoryDatas.Add(
			new DressCategoryDressData("btn_fenlei_10", "btn_fenlei_10_s", new string[] {"Shoe"})
		);

		// glasses
		mCategoryDatas.Add(
			new DressCategoryDressData("btn_fenlei_3", "btn_fenlei_3_s", new string[] {"Glasses"})
		);

		// accessory 1 - necklace + earing + wings
		mCategoryDatas.Add(
			new DressCategoryDressData("btn_fenlei_4", "btn_fenlei_4_s", new string[] {"Necklace", "Earring", "Wing"})
		);

		// accessory 2 - glove + bracelet
		mCategoryDatas.Add(
			new DressCategoryDressData("btn_fenlei_5", "btn_fenlei_5_s", new string[] {"Glove", "Bracelet"})
		);

		// bag
		mCategoryDatas.Add(
			new DressCategoryDressData("btn_fenlei_6", "btn_fenlei_6_s", new string[] {"Bag"})
		);

		// face
		mCategoryDatas.Add(
			new DressCategoryDressData("btn_fenlei_11", "btn_fenlei_11_s", new string[] {"Face"})
		);

		// other
		mCategoryDatas.Add(
			new DressCategoryDressData("btn_fenlei_14", "btn_fenlei_14_s", new string[] {"Other", "Lash"})
		);

		// skin
		mCategoryDatas.Add(
			new DressCategorySkinData("btn_fenlei_12", "btn_fenlei_12_s")
		);

		// --
		mBasicDressItemDatas = new Dictionary<string, DressCategoryDressItemData>();
		
		// With this null, the next read of SkinPackDatasProgress after download re-registers skin
		// items.
		mBasicSkinItemData = null;

		// --
		mUnlockedModelPackNames = new HashSet<string>();
		// basic_01 starts unlocked, so DressModelPackIsLocked returns false for it from
		// construction.
		mUnlockedModelPackNames.Add("basic_01");
	}

	// -- character animations

	private List<string> mCharacterBasicAnimations;
	
	public List<string> CharacterBasicAnimations
	{
		get
		{
			return mCharacterBasicAnimations;
		}
	}

	/// <summary>
	/// Fixed list: thirteen general names followed by four bag names, kept in that order.
	/// </summary>
	private void InitCharacterAnimationDatas()
	{
		if (mCharacterBasicAnimations == null)
		{
			mCharacterBasicAnimations = new List<string>();
		}
		else
		{
			mCharacterBasicAnimations.Clear();
		}

		// dress
		mCharacterBasicAnimations.Add("daiji_01");
		mCharacterBasicAnimations.Add("daiji_02");
		mCharacterBasicAnimations.Add("daiji_03");
		mCharacterBasicAnimations.Add("daiji_04");
		mCharacterBasicAnimations.Add("daiji_05");
		mCharacterBasicAnimations.Add("daiji_06");
		mCharacterBasicAnimations.Add("daiji_07");
		mCharacterBasicAnimations.Add("daiji_08");
		mCharacterBasicAnimations.Add("daiji_09");
		mCharacterBasicAnimations.Add("daiji_10");
		mCharacterBasicAnimations.Add("daiji_11");
		mCharacterBasicAnimations.Add("daiji_12");
		mCharacterBasicAnimations.Add("daiji_13");

		// bag
		mCharacterBasicAnimations.Add("daiji_bag_01");
		mCharacterBasicAnimations.Add("daiji_bag_02");
		mCharacterBasicAnimations.Add("daiji_bag_03");
		mCharacterBasicAnimations.Add("daiji_bag_04");
	}

	// -- store

	private List<DressStoreProductItemData> mStoreProductDatas;

	public List<DressStoreProductItemData> StoreProductDatas
	{
		get
		{
			return mStoreProductDatas;
		}
	}

	/// <summary>
	/// Each product pairs a store identifier from the plugin manager with the model pack names it
	/// covers and two preview names. A pack can belong to more than one product; for example,
	/// casual_01 is in both the first and the second.
	/// </summary>
	private void InitStoreProductDatas()
	{
		if (mStoreProductDatas == null)
		{
			mStoreProductDatas = new List<DressStoreProductItemData>();
		}
		else
		{
			mStoreProductDatas.Clear();
		}

		// -------- register purchasable items !
		/*
		 * item length limition: tail "_%d{2}" to indicate PreviewProductId
		 */
		
		GamePluginManager pluginManager = GamePluginManager.ShareManager;
		DressStoreProductItemData data = null;
		
		// The "All" product covers all six model packs. Each one below covers a single pack.
		data = new DressStoreProductItemData(pluginManager.StoreProductBundleIdentifier(GameStoreProductId.All),
		                                     new string[]{"casual_01", "fashion_01", "fantasy_01", "veil_01", "profession_01", "funny_01"},
		                                     "store_btn_preview_1", "store_preview_01");
		mStoreProductDatas.Add(data);

		data = new DressStoreProductItemData(pluginManager.StoreProductBundleIdentifier(GameStoreProductId.Casual),
		                                     new string[]{"casual_01"},
		                                     "store_btn_preview_2", "store_preview_02");
		mStoreProductDatas.Add(data);

		data = new DressStoreProductItemData(pluginManager.StoreProductBundleIdentifier(GameStoreProductId.Fashion),
		                                     new string[]{"fashion_01"},
		                                     "store_btn_preview_3", "store_preview_03");
		mStoreProductDatas.Add(data);

		data = new DressStoreProductItemData(pluginManager.StoreProductBundleIdentifier(GameStoreProductId.Fairytale),
		                                     new string[]{"fantasy_01"},
		                                     "store_btn_preview_4", "store_preview_04");
		mStoreProductDatas.Add(data);

		data = new DressStoreProductItemData(pluginManager.StoreProductBundleIdentifier(GameStoreProductId.Wedding),
		                                     new string[]{"veil_01"},
		                                     "store_btn_preview_5", "store_preview_05");
		mStoreProductDatas.Add(data);

		data = new DressStoreProductItemData(pluginManager.StoreProductBundleIdentifier(GameStoreProductId.Fun),
		                                     new string[]{"funny_01"},
		                                     "store_btn_preview_6", "store_preview_06");
		mStoreProductDatas.Add(data);

		data = new DressStoreProductItemData(pluginManager.StoreProductBundleIdentifier(GameStoreProductId.Uniform),
		                                     new string[]{"profession_01"},
		                                     "store_btn_preview_7", "store_preview_07");
		mStoreProductDatas.Add(data);
	}

	/// <summary>
	/// Marks the first product with a matching bundle id as purchased; an unknown id does nothing.
	/// </summary>
	public void PurchaseStoreProduct( string pProductBundleId )
	{
		foreach (DressStoreProductItemData data in mStoreProductDatas)
		{
			if (data.bundleId == pProductBundleId)
			{
				data.Purchase();
				
				break;
			}
		}
	}
	
	// --
	
	private int mLoadedRecordVersion;
	
	/// <summary>
	/// Restores the record version, upgrades it if needed, then reloads purchase states and gesture
	/// flags. It has to run before any gesture icon method, because LoadGestureUseFlags allocates
	/// the icon slots those methods index.
	/// </summary>
	public void LoadRecord()
	{
		// version
		if (PlayerPrefs.HasKey("record_version"))
		{
			mLoadedRecordVersion = PlayerPrefs.GetInt("record_version");
		}
		else
		{
			// -1 never equals RECORD_VERSION, so a fresh install counts as changed and gets the
			// key written.
			mLoadedRecordVersion = -1;
		}
		UpdateRecordVersion();
		
		// store product datas
		foreach (DressStoreProductItemData data in mStoreProductDatas)
		{
			data.LoadPurchaseStatus();
		}
		
		// gesture flags
		LoadGestureUseFlags();
	}
	
	/// <summary>
	/// Flushes every pending PlayerPrefs write made by the flag, gesture and record methods to
	/// disk.
	/// </summary>
	public void SaveRecord()
	{
		PlayerPrefs.Save();
	}

	/// <summary>
	/// True whenever the loaded value differs from RECORD_VERSION, including -1 when nothing was
	/// stored and values above the current version.
	/// </summary>
	public bool RecordVersionIsChanged
	{
		get
		{
			return !(mLoadedRecordVersion == RECORD_VERSION);
		}
	}
	
	/// <summary>
	/// Upgrade steps run only from version 1; any other differing value, such as -1, just has the
	/// current version written. mLoadedRecordVersion is not updated here, so RecordVersionIsChanged
	/// still reflects the originally loaded value afterward.
	/// </summary>
	private void UpdateRecordVersion()
	{
		if (!RecordVersionIsChanged)
		{
			return;
		}
		
		// 1 -> 2
		if (mLoadedRecordVersion == 1)
		{
			UpdateRecordVersion_1_To_2();
		}
		
		// update
		PlayerPrefs.SetInt("record_version", RECORD_VERSION);
		PlayerPrefs.Save();
	}
	
	// 1 -> 2
	private void UpdateRecordVersion_1_To_2()
	{
	}

	// -- gesture

	private bool mGestureDressDragIsUsed;
	
	private bool mGestureDressPinchIsUsed;
	
	private bool mGesturePhotoDragIsUsed;
	
	private bool mGesturePhotoPinchIsUsed;
	
	private bool mGesturePhotoTwoFingerDragIsUsed;
	
	/// <summary>
	/// Slots are 0 for drag, 1 for pinch and 2 for two-finger drag; a slot is null when its icon is
	/// not shown.
	/// </summary>
	private Transform[] mGestureIconTransforms;
	
	/// <summary>
	/// The scene kind that icons were last added for. It decides which used-flags the gesture
	/// methods update.
	/// </summary>
	private GameSceneId mGestureIconInSceneId;
	
	/// <summary>
	/// Records the first drag for the current scene kind, both in memory and in PlayerPrefs, then
	/// hides its icon; later drags return early. The two photo scenes share one flag, and other
	/// scenes do nothing.
	/// </summary>
	public void GestureDragUsed()
	{
		switch (mGestureIconInSceneId)
		{
		case GameSceneId.Dress:
			if (mGestureDressDragIsUsed)
			{
				return;
			}
			mGestureDressDragIsUsed = true;
			
			PlayerPrefs.SetInt("gesture_dress_drag_used", 1);
			
			HideGestureIcons();
			break;

		case GameSceneId.ImagePhoto:
		case GameSceneId.CameraPhoto:
			if (mGesturePhotoDragIsUsed)
			{
				return;
			}
			mGesturePhotoDragIsUsed = true;
			
			PlayerPrefs.SetInt("gesture_photo_drag_used", 1);
			HideGestureIcons();
			break;
		}
	}
	
	/// <summary>
	/// Same pattern as GestureDragUsed, using the pinch flags.
	/// </summary>
	public void GesturePinchUsed()
	{
		switch (mGestureIconInSceneId)
		{
		case GameSceneId.Dress:
			if (mGestureDressPinchIsUsed)
			{
				return;
			}
			mGestureDressPinchIsUsed = true;
			
			PlayerPrefs.SetInt("gesture_dress_pinch_used", 1);
			
			HideGestureIcons();
			break;
			
		case GameSceneId.ImagePhoto:
		case GameSceneId.CameraPhoto:
			if (mGesturePhotoPinchIsUsed)
			{
				return;
			}
			mGesturePhotoPinchIsUsed = true;
			
			PlayerPrefs.SetInt("gesture_photo_pinch_used", 1);
			HideGestureIcons();
			break;
		}
	}

	/// <summary>
	/// Only the photo scenes track the two-finger drag; in the dress scene this does nothing.
	/// </summary>
	public void GestureTwoFingerDragUsed()
	{
		switch (mGestureIconInSceneId)
		{
		case GameSceneId.ImagePhoto:
		case GameSceneId.CameraPhoto:
			if (mGesturePhotoTwoFingerDragIsUsed)
			{
				return;
			}
			mGesturePhotoTwoFingerDragIsUsed = true;
			
			PlayerPrefs.SetInt("gesture_photo_2finger_drag_used", 1);
			HideGestureIcons();
			break;
		}
	}

	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so a gesture never seen before reads as
	/// unused.
	/// </summary>
	private void LoadGestureUseFlags()
	{
		mGestureDressDragIsUsed = PlayerPrefs.GetInt("gesture_dress_drag_used") != 0;
		
		mGestureDressPinchIsUsed = PlayerPrefs.GetInt("gesture_dress_pinch_used") != 0;
		
		mGesturePhotoDragIsUsed = PlayerPrefs.GetInt("gesture_photo_drag_used") != 0;
		
		mGesturePhotoPinchIsUsed = PlayerPrefs.GetInt("gesture_photo_pinch_used") != 0;
		
		mGesturePhotoTwoFingerDragIsUsed = PlayerPrefs.GetInt("gesture_photo_2finger_drag_used") != 0;
	
		// The scene resets to None, so gesture calls change nothing until AddUiGestureIcons sets a
		// scene.
		mGestureIconTransforms = new Transform[3];
		mGestureIconInSceneId = GameSceneId.None;
	}
	
	/// <summary>
	/// Lays out icons for unused gestures left to right, 100 units apart from x 100, with no gaps;
	/// for example, if drag is used but pinch is not, pinch sits at x 100. A null parent leaves the
	/// scene id and the slots unchanged. Scenes other than dress and photo show no icons.
	/// </summary>
	public void AddUiGestureIcons( GameSceneId pSceneId, Transform pParent)
	{
		// check
		if (pParent == null)
		{
			return;
		}
		
		// init
		mGestureIconInSceneId = pSceneId;
		
		bool isDragUnused = false;
		bool isPinchUnused = false;
		bool isTwoFingerDragUnused = false;
		
		switch (mGestureIconInSceneId)
		{
		case GameSceneId.Dress:
			isDragUnused = !mGestureDressDragIsUsed;
			isPinchUnused = !mGestureDressPinchIsUsed;
			break;

		case GameSceneId.ImagePhoto:
		case GameSceneId.CameraPhoto:
			isDragUnused = !mGesturePhotoDragIsUsed;
			isPinchUnused = !mGesturePhotoPinchIsUsed;
			isTwoFingerDragUnused = !mGesturePhotoTwoFingerDragIsUsed;
			break;
		}
		
		Vector3 position = Vector3.zero;
		
		// drag
		mGestureIconTransforms[0] = null;
		if (isDragUnused)
		{
			position.x += 100;
			
			mGestureIconTransforms[0] = GenerateGestureIcon(pParent, "drag", position);
		}
		
		// pinch
		mGestureIconTransforms[1] = null;
		if (isPinchUnused)
		{
			position.x += 100;
			
			mGestureIconTransforms[1] = GenerateGestureIcon(pParent, "pinch", position);
		}
		
		// two finger drag
		mGestureIconTransforms[2] = null;
		if (isTwoFingerDragUnused)
		{
			position.x += 100;
			
			mGestureIconTransforms[2] = GenerateGestureIcon(pParent, "drag_two", position);
		}
	}
	
	private Transform GenerateGestureIcon( Transform pParent, string pIconName, Vector3 pPosition )
	{
		// The prefab is loaded from Resources on every call. If it is missing, null is returned
		// and that slot stays empty.
		GameObject iconObject = Object.Instantiate(Resources.Load("uisprite_gesture_icon", typeof(GameObject))) as GameObject;
		
		if (iconObject == null)
		{
			return null;
		}
		
		iconObject.name = "UISprite Gesture Icon - " + pIconName;
		
		Transform trans = iconObject.transform;
		// localPosition is set after parenting, so the offset is relative to pParent.
		trans.parent = pParent;
		
		UISprite uiSprite = trans.GetComponent<UISprite>();
		if (uiSprite != null)
		{
			uiSprite.spriteName = pIconName;
			uiSprite.MakePixelPerfect();
		}
		
		trans.localPosition = pPosition;
		
		return trans;
	}
	
	/// <summary>
	/// Destroys each icon whose gesture is now used, then recomputes the remaining positions 100
	/// apart from x 100. For example, with icons at 100, 200 and 300, using pinch removes the
	/// middle one and the two-finger icon moves to 200. Icons before the first destroyed one keep
	/// their positions and are not animated.
	/// </summary>
	private void HideGestureIcons()
	{
		// icon hide flags
		bool[] iconHideFlags = new bool[3];

		switch (mGestureIconInSceneId)
		{
		case GameSceneId.Dress:
			iconHideFlags[0] = mGestureDressDragIsUsed;
			iconHideFlags[1] = mGestureDressPinchIsUsed;
			iconHideFlags[2] = false;
			break;
			
		case GameSceneId.ImagePhoto:
		case GameSceneId.CameraPhoto:
			iconHideFlags[0] = mGesturePhotoDragIsUsed;
			iconHideFlags[1] = mGesturePhotoPinchIsUsed;
			iconHideFlags[2] = mGesturePhotoTwoFingerDragIsUsed;
			break;
			
		default:
			iconHideFlags[0] = false;
			iconHideFlags[1] = false;
			iconHideFlags[2] = false;
			break;
		}
		
		// hide icons
		bool hideAnyIcon = false;
		Vector3 position = Vector3.zero;
		
		for (int i = 0; i < mGestureIconTransforms.Length; i++)
		{
			if (mGestureIconTransforms[i] == null)
			{
				continue;
			}
			
			if (iconHideFlags[i])
			{
				Object.Destroy(mGestureIconTransforms[i].gameObject);
				mGestureIconTransforms[i] = null;
				
				hideAnyIcon = true;
			}
			else
			{
				position.x += 100;
				
				if (hideAnyIcon)
				{
					// The coroutine runs on the shared controller because this class is not a
					// MonoBehaviour and cannot start coroutines itself.
					MainController.SharedController.StartCoroutine(MoveGestureIcon(i, position));
				}
			}
		}
	}
	
	/// <summary>
	/// Each frame it lerps from the current position toward the target with t = elapsed / 0.5 s.
	/// Because the start point is re-read every frame, the motion eases out. It stops early if the
	/// icon is destroyed, and otherwise ends exactly on the target.
	/// </summary>
	private IEnumerator MoveGestureIcon( int pIconIndex, Vector3 pPosition)
	{
		float time = 0f;
		float duration = 0.5f;
		
		while (time < duration)
		{
			// It waits before the first step, so movement begins at the end of the next frame.
			yield return new WaitForEndOfFrame();
			
			if (mGestureIconTransforms[pIconIndex] == null)
			{
				yield break;
			}
			
			time += Time.deltaTime;
			
			mGestureIconTransforms[pIconIndex].localPosition = Vector3.Lerp(mGestureIconTransforms[pIconIndex].localPosition, pPosition, time / duration);
		}
		
		mGestureIconTransforms[pIconIndex].localPosition = pPosition;
	}

	#endregion
}
