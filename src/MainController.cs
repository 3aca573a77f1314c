/*
 * Acts as a single persistent controller that loads game data behind a splash screen, dresses the
 * character and moves between scenes. Awake looks up the tagged scene objects and starts the
 * splash scene. Update then moves through loading stages that poll the asset manager and report
 * progress to the splash scene. Dressing has two phases: callers first queue items to add or
 * remove, or a skin to switch to, and then call UpdateDressItems or UpdateDressSkin to rebuild
 * models and materials and to release bundle references. Scene managers report their enter and
 * exit events back here, and those handlers retain, destroy or create the next scene manager while
 * a flag-guarded coroutine unloads unused assets.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Game/Global/Main Controller")]
public class MainController : MonoBehaviour
{
	/// <summary>
	/// Loading stages that Update moves through in declared order, one at a time; GamePlay is the
	/// last stage and Update does nothing in it.
	/// </summary>
	private enum GameStatus
	{
		GlobalPrepare,
		DressDataPrepare,
		DressModelPrepare,
		GamePlay
	}
	
    /// <summary>
    /// Set by the first Awake to run; any later instance destroys its own component, so this keeps
    /// pointing at the first controller.
    /// </summary>
    static private MainController mSharedController = null;

    private GameStatus mGameStatus;

    private GamePluginManager mPluginManager;

    private DressAssetManager mAssetManager;

    private GameSceneManager mCurrSceneManager;

    /// <summary>
    /// A deactivated scene kept so WillReturnPrevScene can reactivate it instead of creating a new
    /// one; at most one is held, and OnSceneExitEnded destroys the older one when a newer scene is
    /// retained.
    /// </summary>
    private GameSceneManager mRetainedSceneManager;

    /// <summary>
    /// Target of the next activation: a non-null manager is reactivated as it is, otherwise a new
    /// manager is created from mWillEnterSceneId.
    /// </summary>
    private GameSceneManager mWillEnterSceneManager;
    private GameSceneId mWillEnterSceneId;

    /// <summary>
    /// True from OnSceneExitStarted until OnSceneExitEnded; ActivateWillEnteredScene waits on it
    /// when a transition indicator is shown.
    /// </summary>
    private bool mSceneIsExiting;

    private bool mAssetIsCleaning;

    private GameObject mCharacter;
    private GameAnimationPlayer mCharacterAnimPlayer;
    private GameSceneCharacterShadow mCharacterShadow;

    private Camera mCamera;

    private GameObject mSceneContentRoot;
    private GameObject mCharacterRoot;
    private GameObject mBackgroundRoot;

    private GameObject mPopupRoot;
    private UIScreenMask mPopupMask;

    private ParticleSystem mCharacterParticleEffect;
    /// <summary>
    /// Generation counter for the suit particle effect: every start or stop increments it, so a
    /// delayed stop in DressShowSuitEffect acts only if nothing changed the effect in the meantime.
    /// </summary>
    private int mCharacterParticleEffectId;

    /// <summary>
    /// Splash progress is counted in 11 steps: 2 for global data, 1 for skin packs, 4 for style
    /// packs and 4 for basic models; the basic steps are the offset of the stages already finished,
    /// and mSplashLoadingSteps is the last value sent.
    /// </summary>
    private int mSplashLoadingTotalSteps;
    private int mSplashLoadingBasicSteps;
    private int mSplashLoadingSteps;

    private string mForeWebCamDeviceName;
    private string mBackWebCamDeviceName;

    private bool mStoreProductInfoIsUpdated;

    private bool mMusicIsOn;

    private bool mGameQuitIsProcessing;
	
	/// <summary>
	/// Items currently worn, keyed by item name; these dictionaries are only created in the
	/// DressDataPrepare stage, so the dress methods cannot run before loading reaches it.
	/// </summary>
	private Dictionary<string, DressCategoryDressItemData> mCurrDressItemDatas;
    /// <summary>
    /// Pending add and remove queues filled by the Prepare methods and by UpdateDressItems itself,
    /// then emptied at the end of UpdateDressItems.
    /// </summary>
    private Dictionary<string, DressCategoryDressItemData> mWillAddedDressItemDatas;
    private Dictionary<string, DressCategoryDressItemData> mWillRemovedDressItemDatas;
    private DressCategorySkinItemData mCurrSkinItemData;
    /// <summary>
    /// Pending skin switch set by PrepareSwitchSkin: the target skin name and the worn items that
    /// support it, both consumed by UpdateDressSkin.
    /// </summary>
    private string mWillSwitchedSkinName;
	private Dictionary<string, DressCategoryDressItemData> mWillSwitchedSkinDressItemDatas;

    public GameObject dressFlashEffectObjectPrefab;

    public float splashDisplayDuration = 3.0f;

    public string[] bgMusicNames;

    #region
    
    /// <summary>
    /// Each object found by tag here is dereferenced right away, so the scene must contain the
    /// Player, MainCamera, popup mask and character particle effect tags or Awake throws.
    /// </summary>
    private void Awake()
    {
        // A second controller removes its own component and returns, leaving the first one as the
        // singleton.
        if (mSharedController)
        {
            DestroyObject(this);
            return;
        }
        // Keeps this component alive when new scenes load.
        DontDestroyOnLoad(this);
        mSharedController = this;

        mAssetManager = DressAssetManager.SharedManager;

        mCurrSceneManager = null;
        mRetainedSceneManager = null;
        mWillEnterSceneManager = null;
        mWillEnterSceneId = GameSceneId.None;

        mSceneIsExiting = false;
        mAssetIsCleaning = false;

        mPluginManager = GamePluginManager.ShareManager;
        mPluginManager.Init();

        mCharacter = GameObject.FindWithTag("Player");
        mCharacterAnimPlayer = mCharacter.GetComponent<GameAnimationPlayer>();
        if (mCharacterAnimPlayer == null)
        {
            mCharacterAnimPlayer = mCharacter.AddComponent<GameAnimationPlayer>();
        }
        mCharacterShadow = mCharacter.GetComponentInChildren<GameSceneCharacterShadow>();

        mCamera = GameObject.FindWithTag("MainCamera").camera;

        mSceneContentRoot = GameObject.FindWithTag("Scene_Content_Root");
        mCharacterRoot = GameObject.FindWithTag("Scene_Character_Root");
        mBackgroundRoot = GameObject.FindWithTag("Scene_Background_Root");

        mPopupRoot = GameObject.FindWithTag("UIPopup_Root");
        mPopupMask = GameObject.FindWithTag("UIPopup_Mask").GetComponent<UIScreenMask>();

        mCharacterParticleEffect = GameObject.FindWithTag("Scene_Character_ParticleEffect").particleSystem;
        // Starts at -1 so the first increment gives generation 0.
        mCharacterParticleEffectId = -1;

        mGameQuitIsProcessing = false;

        mSplashLoadingTotalSteps = 11;
        mSplashLoadingBasicSteps = 0;
        mSplashLoadingSteps = 0;

        // The splash scene is created first; Update only shows loading progress once that scene
        // has reported OnSceneEnterEnded and become mCurrSceneManager.
        mWillEnterSceneId = GameSceneId.Splash;

        StartCoroutine(ActivateWillEnteredScene());
    }
	
	/// <summary>
	/// Saves the record when the app pauses and clears local notifications when it resumes.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		Debug.Log("OnApplicationPause : " + pause);
		if (pause)
		{
			mAssetManager.SaveRecord();
		}
		else
		{
			mPluginManager.CleanLocalNotifications();
		}
	}
	
    /// <summary>
    /// Each stage polls its progress once per frame and breaks out until the progress reaches 1; it
    /// then sets the step offset for the next stage and advances mGameStatus, so there is at most
    /// one stage change per frame.
    /// </summary>
    private void Update()
    {
        switch (mGameStatus)
        {
            case GameStatus.GlobalPrepare:
                {
                    float progress = mAssetManager.GlobalDataProgress;
                    // Global data is worth 2 steps: a progress of 0.5 gives (int)1, so 0 + 1 = 1
                    // of 11 steps is shown.
                    UpdateSplashLoadingProgress((int)(progress*2));
                    if (progress < 1)
                    {
                        break;
                    }

                    Debug.Log(Time.frameCount + "- GAME: Global Data is Ready.");
                    // Init runs once here, after global data has loaded and before any dress data
                    // is used.
                    Init();

                    mSplashLoadingBasicSteps = 2;
                    mGameStatus = GameStatus.DressDataPrepare;
                }
                break;
            case GameStatus.DressDataPrepare:
                {
                    float skinProgress = mAssetManager.SkinPackDatasProgress;
                    // Skin packs must finish before style pack progress counts; while skin
                    // progress is below 1, (int)(skinProgress * 1) is 0, so the bar stays at 2
                    // steps.
                    if (skinProgress < 1)
                    {
                        UpdateSplashLoadingProgress((int)(skinProgress * 1));
                        break;
                    }

                    mSplashLoadingBasicSteps = 3;

                    float progress = mAssetManager.StylePackDatasProgress;
                    // Style packs cover steps 3 to 7: a progress of 0.5 gives 3 + 2 = 5 steps.
                    UpdateSplashLoadingProgress((int)(progress * 4));
                    if (progress < 1)
                    {
                        break;
                    }

                    Debug.Log(Time.frameCount + "- GAME: Style Pack Data is Ready.");
                    // The dress dictionaries are created here, and the current skin starts as the
                    // basic skin.
                    mCurrDressItemDatas = new Dictionary<string,DressCategoryDressItemData>();
                    mWillAddedDressItemDatas = new Dictionary<string, DressCategoryDressItemData>();
                    mWillRemovedDressItemDatas = new Dictionary<string, DressCategoryDressItemData>();
					mWillSwitchedSkinDressItemDatas = new Dictionary<string, DressCategoryDressItemData>();
                    mCurrSkinItemData = mAssetManager.DressBasicSkinItemData;

                    mSplashLoadingBasicSteps = 7;
                    mGameStatus = GameStatus.DressModelPrepare;
                }
                break;
            case GameStatus.DressModelPrepare:
                {
                    // Averages the progress of the basic dress items and any queued additions
                    // under the current skin, covering steps 7 to 11.
                    float progress = AllWillAddedDressItemsProgress;
                    UpdateSplashLoadingProgress((int)(progress * 4));
                    if (progress < 1)
                    {
                        break;
                    }

                    Debug.Log(Time.frameCount + "- GAME: Basic Model Data is Ready.");

                    // No item is worn yet at this point, so UpdateCharacterAnimations falls back
                    // to the full list of basic animations.
                    UpdateCharacterAnimations();

                    mGameStatus = GameStatus.GamePlay;
                }
                break;
            case GameStatus.GamePlay:
                break;
        }
    }
    
    #endregion
	
    public static MainController SharedController
    {
        get { return mSharedController; }
    }

    public GameObject MainCharacter
    {
        get { return mCharacter; }
    }

    public Camera MainCamera
    {
        get { return mCamera; }
    }
    public GameObject MainSceneContentRoot
    {
        get { return mSceneContentRoot; }
    }
    public GameObject MainCharacterRoot
    {
        get { return mCharacterRoot; }
    }
    public GameObject MainBackgroundRoot
    {
        get { return mBackgroundRoot; }
    }
    public GameObject MainPopupRoot
    {
        get { return mPopupRoot; }
    }
    public UIScreenMask MainPopupMask
    {
        get { return mPopupMask; }
    }
    public string ScreenshotPath
    {
        // Builds a fixed file name inside the platform's temporary cache folder.
        get { return Application.temporaryCachePath + Path.DirectorySeparatorChar + "cocodressup3d.png"; }
    }
    public string ForeWebCamDeviceName
    {
        get { return mForeWebCamDeviceName; }
    }
    public string BackWebCamDeviceName
    {
        get {return mBackWebCamDeviceName;}
    }

    public GameSceneManager CurrSceneManager
	{
	    get { return mCurrSceneManager; }
	}
	
	/// <summary>
	/// Reset to false in Init; this class does not read it otherwise.
	/// </summary>
	public bool OpenSceneAlreadyEntered
	{
        get;
        set;
	}
	
	/// <summary>
	/// Checks only the worn items, not the pending queues.
	/// </summary>
	public bool DressItemIsDressed(string pName)
    {
        return mCurrDressItemDatas.ContainsKey(pName);
    }

    /// <summary>
    /// Only queues the item; the character changes when UpdateDressItems runs. If a name is already
    /// queued, the first data stays and later calls are ignored.
    /// </summary>
    public void PrepareAddDressItem(string pName, DressCategoryDressItemData pData)
    {
        if (!mWillAddedDressItemDatas.ContainsKey(pName))
        {
            mWillAddedDressItemDatas.Add(pName, pData);
        }
    }

    /// <summary>
    /// The first data queued under a name wins; UpdateDressItems later looks the name up in the
    /// worn items to find what to remove.
    /// </summary>
    public void PrepareRemoveDressItem(string pName, DressCategoryDressItemData pData)
    {
        if (!mWillRemovedDressItemDatas.ContainsKey(pName))
        {
            mWillRemovedDressItemDatas.Add(pName, pData);
        }
    }

    /// <summary>
    /// Compares against the skin that is applied now, not against a pending switch.
    /// </summary>
    public bool DressItemIsSkinned(string pSkinName)
    {
        return mCurrSkinItemData.skinItemInfo.name == pSkinName;
    }

    /// <summary>
    /// Replaces any earlier pending switch: collects the worn items whose data contains the target
    /// skin, and only those get a new material in UpdateDressSkin.
    /// </summary>
    public void PrepareSwitchSkin(string pSkinName)
    {
        mWillSwitchedSkinName = pSkinName;

        mWillSwitchedSkinDressItemDatas.Clear();
        foreach (KeyValuePair<string, DressCategoryDressItemData> item in mCurrDressItemDatas)
        {
            if (item.Value.ContainSkin(mWillSwitchedSkinName))
            {
                mWillSwitchedSkinDressItemDatas.Add(item.Key, item.Value);
            }
        }
    }
    
    public void CleanAllDressIconUiAtlases()
    {
        mAssetManager.StylePackCleanUiAtlases();
        mAssetManager.SkinPackCleanUiAtlases();
    }
    
	public bool AllWillAddedDressItemsIsReady 
	{
		get { return AllWillAddedDressItemsProgress >= 1; }
	}
	
	/// <summary>
	/// Sums the per-item progress for the basic items plus the queued additions and divides by
	/// their combined count. Example: three basic items at 1 and one queued item at 0.5 give 3.5 /
	/// 4 = 0.875.
	/// </summary>
	float AllWillAddedDressItemsProgress
	{
		get
		{
			float result = 0;
			foreach(DressCategoryDressItemData data in mAssetManager.DressBasicDressItemDatas.Values)
			{
                result += mAssetManager.DressItemProgress(data, mCurrSkinItemData.skinItemInfo.name);
			}
			
			foreach(DressCategoryDressItemData data in mWillAddedDressItemDatas.Values)
			{
                result += mAssetManager.DressItemProgress(data, mCurrSkinItemData.skinItemInfo.name);
			}
			
			return result/(mAssetManager.DressBasicDressItemDatas.Count + mWillAddedDressItemDatas.Count);
		}
	}

    /// <summary>
    /// ANDs readiness for every collected item under the target skin; with no collected items the
    /// result is true.
    /// </summary>
    public bool AllWillSwitchSkinItemsIsReady
    {
        get
        {
            bool result = true;
            foreach (DressCategoryDressItemData data in mWillSwitchedSkinDressItemDatas.Values)
            {
                result &= mAssetManager.DressItemIsReady(data, mWillSwitchedSkinName);
            }

            if (!result)
            {
                return false;
            }

            return true;
        }
    }
	
    /// <summary>
    /// Applies the queues in four passes: queue worn items that clash with additions for removal,
    /// refill basic items into slots that would be left empty, remove the queued items, then add
    /// the queued ones; after that it refreshes the suit effect and animations and requests asset
    /// cleanup.
    /// </summary>
    public void UpdateDressItems()
    {
        // Any worn item that clashes with a queued addition is queued for removal.
        foreach(KeyValuePair<string, DressCategoryDressItemData> itemA in mWillAddedDressItemDatas)
        {
            foreach(KeyValuePair<string, DressCategoryDressItemData> itemB in mCurrDressItemDatas)
            {
                if (!DressItemIsCompatible(itemA.Value, itemB.Value))
                {
                    if (!mWillRemovedDressItemDatas.ContainsKey(itemB.Key))
                    {
                        mWillRemovedDressItemDatas.Add(itemB.Key, itemB.Value);
                    }
                }
            }
        }
		
		// Each basic item that is neither queued for addition nor staying worn is put back if it
		// is compatible with every queued addition and every worn item that stays.
		foreach (KeyValuePair<string, DressCategoryDressItemData> itemA in mAssetManager.DressBasicDressItemDatas)
		{
			if (mWillAddedDressItemDatas.ContainsKey(itemA.Key))
			{
				continue;
			}
			
			// A basic item that stays worn and is not being removed needs no change.
			if (mCurrDressItemDatas.ContainsKey(itemA.Key) && !mWillRemovedDressItemDatas.ContainsKey(itemA.Key))
			{
				continue;
			}
			
			bool isCompatible = true;
			foreach (KeyValuePair<string, DressCategoryDressItemData> itemB in mWillAddedDressItemDatas)
			{
				if (!DressItemIsCompatible(itemA.Value, itemB.Value))
				{
					isCompatible = false;
					break;
				}
			}
			
			if (!isCompatible)
			{
				continue;
			}
			
			// Worn items already queued for removal are skipped, because they will be gone when
			// the additions are made.
			foreach (KeyValuePair<string, DressCategoryDressItemData> itemB in mCurrDressItemDatas)
			{
				if (mWillRemovedDressItemDatas.ContainsKey(itemB.Key))
				{
					continue;
				}
			
                if (!DressItemIsCompatible(itemA.Value, itemB.Value))
                {
                    isCompatible = false;
                    break;
                }
			}
			
			if (!isCompatible)
			{
				continue;
			}
			
            // If the basic item was about to be removed, it is kept by dropping it from the
            // removal queue and reselecting its icon; otherwise it is queued as a new addition.
            if (mWillRemovedDressItemDatas.ContainsKey(itemA.Key))
            {
                mWillRemovedDressItemDatas.Remove(itemA.Key);
                if (itemA.Value.linkedUiIconItem != null && !itemA.Value.linkedUiIconItem.Selected)
                {
                    itemA.Value.linkedUiIconItem.Selected = true;
                }
            }
			else
			{
				mWillAddedDressItemDatas.Add(itemA.Key, itemA.Value);
			}
		}
		
        // Removal pass: destroys the model instance, releases the model, material and texture
        // references in its bundle, deselects the icon and releases the skin's use of the item.
        // The bundles are only cleaned after the additions below have taken their own references.
        List<DressModelPackBundleRefData> bundleDatas = new List<DressModelPackBundleRefData>();
        foreach (string itemName in mWillRemovedDressItemDatas.Keys)
        {
            // Every name in the removal queue must be a worn item, or this indexer throws.
            DressCategoryDressItemData removeItem = mCurrDressItemDatas[itemName];
            if (removeItem.linkedModelRenderer != null)
            {
                removeItem.linkedModelRenderer.transform.parent = null;
                DestroyObject(removeItem.linkedModelRenderer.gameObject);
                removeItem.linkedModelRenderer = null;
                removeItem.LinkedSuitsDressed(false);

                Debug.Log("remove dress item:" + removeItem.linkedAssetItemInfo.name);
            }

            DressModelPackBundleRefData bundleData = removeItem.linkedModelPackBundleData;

            bundleData.UnuseModel(removeItem.linkedAssetItemInfo.name);
            bundleData.UnuseMaterial(removeItem.linkedModelItemInfo.materialInfo.shaderName);
            // Texture names are worked out under the current skin, which is the skin the item's
            // material was built with.
            List<string> textureNames = mAssetManager.DressItemMaterialTextureNames(removeItem.linkedModelItemInfo.materialInfo, mCurrSkinItemData.skinItemInfo.name);
            foreach (string textureName in textureNames)
            {
                bundleData.UnuseTexture(textureName);
            }
            bundleDatas.Add(bundleData);

            if (removeItem.linkedUiIconItem != null && removeItem.linkedUiIconItem.Selected)
            {
                removeItem.linkedUiIconItem.Selected = false;
            }

            mCurrSkinItemData.UnuseByDressItem(itemName);

            mCurrDressItemDatas.Remove(itemName);
        }
        mWillRemovedDressItemDatas.Clear();

        // Addition pass: builds a material for the current skin, creates an instance of the bundle
        // model and binds it to the character's skeleton.
        foreach (KeyValuePair<string, DressCategoryDressItemData> itemData in mWillAddedDressItemDatas)
        {
            DressCategoryDressItemData dressItem = itemData.Value;
            DressModelPackBundleRefData bundleData = dressItem.linkedModelPackBundleData;
            DressMaterialInfo materialInfo = dressItem.linkedModelItemInfo.materialInfo;

            Material targetMaterial = DressItemGenerateMaterial(materialInfo, mCurrSkinItemData.skinItemInfo.name, bundleData);
            DressModelHolder modelData = bundleData.UseModel(dressItem.linkedAssetItemInfo.name);
            Debug.Log(dressItem.linkedAssetItemInfo + ":" + modelData);
            GameObject targetObj = Instantiate(modelData.model) as GameObject;
            targetObj.name = dressItem.linkedAssetItemInfo.name;

            SkinnedMeshRenderer targetRenderer = targetObj.GetComponent<SkinnedMeshRenderer>();
            // Bones are matched by name, in the model's bone order, to the first character
            // transform with that name; a name with no match adds nothing to the array.
            List<Transform> targetBones = new List<Transform>();
            Transform[] allBoneObjects = mCharacter.GetComponentsInChildren<Transform>();
            foreach (string boneName in modelData.boneNames)
            {
                foreach (Transform bone in allBoneObjects)
                {
                    if (bone.name == boneName)
                    {
                        targetBones.Add(bone);
                        break;
                    }
                }
            }
            targetRenderer.bones = targetBones.ToArray();
            targetRenderer.material = targetMaterial;
            // Makes the skinned mesh update its bounds while off screen, so it is not culled on
            // stale bounds.
            targetRenderer.updateWhenOffscreen = true;

            // Parents the instance under the character and copies the prefab's local transform.
            targetObj.transform.parent = mCharacter.transform;
            targetObj.transform.localPosition = modelData.model.transform.localPosition;
            targetObj.transform.localRotation = modelData.model.transform.localRotation;
            targetObj.transform.localScale = modelData.model.transform.localScale;
            dressItem.linkedModelRenderer = targetRenderer;
            dressItem.LinkedSuitsDressed(true);

            if (dressItem.linkedUiIconItem != null && !dressItem.linkedUiIconItem.Selected)
            {
                dressItem.linkedUiIconItem.Selected = true;
            }

            mCurrDressItemDatas.Add(itemData.Key, dressItem);
            mCurrSkinItemData.UseByDressItem(itemData.Key, dressItem);

            Debug.Log("add dress item:" + dressItem.linkedModelItemInfo.name);
            string dressItemStyle = dressItem.styleItemInfo.category;
            // The flash effect is shown for every category except Other, Face and Hair.
            if (dressItemStyle != "Other" && dressItemStyle != "Face" && dressItemStyle != "Hair")
            {
                DressShowDressedEffect(dressItem);
            }
        }
        mWillAddedDressItemDatas.Clear();

        foreach(DressModelPackBundleRefData bundleData in bundleDatas)
        {
            bundleData.CleanAllUnusedDatas();
        }
		
        if (mCharacterShadow != null && mCharacterShadow.renderer != null)
        {
            mCharacterShadow.renderer.enabled = true;
        }

        // Only whether some suit has all of its items worn matters; the inner break only ends the
        // scan of one item's suits.
        DressSuitData showedSuitData = null;
        foreach (DressCategoryDressItemData itemData in mCurrDressItemDatas.Values)
        {
            if (itemData.linkedSuitDatas == null)
            {
                continue;
            }

            foreach (DressSuitData suitData in itemData.linkedSuitDatas)
            {
                if (suitData.AllItemIsDressed)
                {
                    showedSuitData = suitData;
                    break;
                }
            }
        }

	    // Starts the suit particle effect when a full suit is worn and stops it otherwise.
	    StartCoroutine(DressShowSuitEffect(showedSuitData != null));
        
        UpdateCharacterAnimations();
        
        RequestCleanAssets();
    }
    
    /// <summary>
    /// Rebuilds the materials of the items collected by PrepareSwitchSkin for the new skin,
    /// releases the old skin's textures, moves the icon selection to the new skin and makes it
    /// current. PrepareSwitchSkin must be called first.
    /// </summary>
    public void UpdateDressSkin()
    {
        List<DressModelPackBundleRefData> bundleDatas = new List<DressModelPackBundleRefData>();

        foreach (KeyValuePair<string, DressCategoryDressItemData> itemData in mWillSwitchedSkinDressItemDatas)
        {
            DressCategoryDressItemData dressItem = itemData.Value;

            if (dressItem.linkedModelRenderer != null)
            {
                DressModelPackBundleRefData bundleData = dressItem.linkedModelPackBundleData;
                DressMaterialInfo materialInfo = dressItem.linkedModelItemInfo.materialInfo;

                bundleData.UnuseMaterial(materialInfo.shaderName);
                dressItem.linkedModelRenderer.material = DressItemGenerateMaterial(materialInfo, mWillSwitchedSkinName, bundleData);

                // mCurrSkinItemData still holds the old skin here, so these are the old skin's
                // textures, the ones the replaced material took.
                List<string> textureNames = mAssetManager.DressItemMaterialTextureNames(dressItem.linkedModelItemInfo.materialInfo, mCurrSkinItemData.skinItemInfo.name);
                foreach (string textureName in textureNames)
                {
                    bundleData.UnuseTexture(textureName);
                }
                bundleDatas.Add(bundleData);

                Debug.Log("switch dress item skin: " + dressItem.linkedAssetItemInfo.name + " --> " + mWillSwitchedSkinName);
            }
        }

        if (mCurrSkinItemData.linkedUiIconItem != null && mCurrSkinItemData.linkedUiIconItem.Selected)
        {
            mCurrSkinItemData.linkedUiIconItem.Selected = false;
        }
        // The skin only becomes current after the material loop, and the pending name is cleared
        // so each switch is applied once.
        mCurrSkinItemData = mAssetManager.GetDressCategorySkinItemData(mWillSwitchedSkinName);
        mWillSwitchedSkinName = null;

        if (mCurrSkinItemData.linkedUiIconItem != null && !mCurrSkinItemData.linkedUiIconItem.Selected)
        {
            mCurrSkinItemData.linkedUiIconItem.Selected = true;
        }

        foreach (DressModelPackBundleRefData bundleData in bundleDatas)
        {
            bundleData.CleanAllUnusedDatas();
        }

        RequestCleanAssets();
    }

    /// <summary>
    /// Two items clash only if they share a slot bit and, in at least one shared slot, their layer
    /// masks overlap. Example: slot masks 0b101 and 0b100 share slot 2; layer masks 1 and 2 there
    /// are compatible, while 3 and 2 clash. slotLayerMaskCodes must have an entry for each shared
    /// slot index, up to 31.
    /// </summary>
    private bool DressItemIsCompatible(DressCategoryDressItemData pItemData, DressCategoryDressItemData pOtherItemData)
    {
        DressModelAssetInfo assetData1 = pItemData.linkedAssetItemInfo;
        DressModelAssetInfo assetData2 = pOtherItemData.linkedAssetItemInfo;

        int sameMaskCode = assetData1.slotMaskCode & assetData2.slotMaskCode;
        if (sameMaskCode == 0) // no same
        {
            return true;
        }

        int slotIndex = 0;
        int slotMask = 1;
        for (; slotIndex < 32; ++slotIndex, slotMask <<= 1)
        {
            if ((sameMaskCode & slotMask) == 0)
            {
                continue;
            }

            if ((assetData1.slotLayerMaskCodes[slotIndex] & assetData2.slotLayerMaskCodes[slotIndex]) != 0)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Copies the bundle material for the shader name (taking a reference to it), applies the
    /// common properties and then the properties of the first entry in skinNames that matches the
    /// skin; skinPropertyInfos is indexed in step with skinNames.
    /// </summary>
    private Material DressItemGenerateMaterial(DressMaterialInfo pMaterialInfo, string pSkinName, DressModelPackBundleRefData pBundleData)
    {
        Material mtl = new Material(pBundleData.UseMaterial(pMaterialInfo.shaderName));

        if (pMaterialInfo.commonPropertyInfo != null)
        {
            DressItemSetMaterialPropertyInfo(mtl, pMaterialInfo.commonPropertyInfo, pBundleData);
        }

        if (pMaterialInfo.skinNames != null)
        {
            for (int index = 0; index < pMaterialInfo.skinNames.Length; ++index)
            {
                if (pMaterialInfo.skinNames[index] == pSkinName)
                {
                    DressItemSetMaterialPropertyInfo(mtl, pMaterialInfo.skinPropertyInfos[index], pBundleData);
                    break;
                }
            }
        }

        return mtl;
    }

    /// <summary>
    /// Texture and color names are indexed in step with their value arrays; each texture is taken
    /// through UseTexture, which adds a bundle reference that the Unuse calls elsewhere balance.
    /// </summary>
    private void DressItemSetMaterialPropertyInfo(Material pMaterial, DressMaterialPropertyInfo pPropertyInfo, DressModelPackBundleRefData pBundleData)
    {
        if (pPropertyInfo.texturePropertys != null)
        {
            for (int index = 0; index < pPropertyInfo.texturePropertys.Length; ++index)
            {
                Texture2D tex = pBundleData.UseTexture(pPropertyInfo.textures[index]);
                pMaterial.SetTexture(pPropertyInfo.texturePropertys[index], tex);
            }
        }

        if (pPropertyInfo.colorePropertys != null)
        {
            for (int index = 0; index < pPropertyInfo.colorePropertys.Length; ++index)
            {
                pMaterial.SetColor(pPropertyInfo.colorePropertys[index], pPropertyInfo.coloreValues[index]);
            }
        }
    }

    /// <summary>
    /// Adds up category weights per style pack over the worn items and returns the background names
    /// of the heaviest pack. Example: pack A with weights 3 and 2 totals 5 and beats pack B with 4.
    /// On a tie the pack met first in enumeration wins because the comparison is strict. Returns
    /// null when no worn item has a known category.
    /// </summary>
    public string[] DressPriorityBackgroundNames
    {
        get
        {
            Dictionary<DressStylePackInfo, int> info = new Dictionary<DressStylePackInfo, int>();
            foreach (DressCategoryDressItemData itemData in mCurrDressItemDatas.Values)
            {
                DressStylePackInfo package = itemData.linkedStylePackBundleData.StylePackInfo;
                DressGlobalCategoryInfo category = mAssetManager.GetDressCategoryInfo(itemData.styleItemInfo.category);
                if (category != null)
                {
                    if (!info.ContainsKey(package))
                    {
                        info.Add(package, category.weight);
                    }
                    else
                    {
                        info[package] += category.weight;
                    }
                }
                else
                {
                    Debug.LogWarning("MainController->DressPriorityBackgroundNames: can NOT found weight for style pack [" + itemData.styleItemInfo.category + "].");
                }
            }

            DressStylePackInfo result = null;
            // Starts at -1 so a pack whose total weight is 0 can still be chosen.
            int maxWeight = -1;
            foreach (KeyValuePair<DressStylePackInfo, int> item in info)
            {
                if (item.Value > maxWeight)
                {
                    result = item.Key;
                    maxWeight = item.Value;
                }
            }

            return result == null ? null : result.prioBgs;
        }
    }

    /// <summary>
    /// Destroys any flash effects already under the item's renderer so repeated calls do not stack,
    /// then attaches a new effect instance; items without a model are skipped.
    /// </summary>
    public void DressShowDressedEffect(DressCategoryDressItemData pItemData, bool pIsPhotoEffect = false)
    {
        if (pItemData.linkedModelRenderer == null)
        {
            return;
        }

        GameSkinnedMeshParticleEffect[] oldParticleEffects = pItemData.linkedModelRenderer.GetComponentsInChildren<GameSkinnedMeshParticleEffect>();
        if (oldParticleEffects != null)
        {
            foreach (GameSkinnedMeshParticleEffect effect in oldParticleEffects)
            {
                Destroy(effect.gameObject);
            }
        }

        GameObject obj = Instantiate(dressFlashEffectObjectPrefab) as GameObject;
        if (obj != null)
        {
            obj.transform.parent = pItemData.linkedModelRenderer.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;

            // The photo variant moves the effect to layer 0 and emits four times as many
            // particles.
            if (pIsPhotoEffect)
            {
                obj.layer = 0;
                GameSkinnedMeshParticleEffect effect = obj.GetComponent<GameSkinnedMeshParticleEffect>();
                effect.emitCountRatioMin *= 4;
                effect.emitCountRatioMax *= 4;
            }

            if (mMusicIsOn && obj.audio != null)
            {
                obj.audio.Play();
            }
        }
    }
	
	/// <summary>
	/// Each start or stop bumps the generation id, and the delayed stop only runs if the id is
	/// unchanged. Example: a start takes id 5; if a stop or a new start moves the id to 6 within
	/// the wait, the old coroutine wakes up, sees 6 and leaves the effect alone.
	/// </summary>
	private IEnumerator DressShowSuitEffect(bool pIsShowed, float pDuration = 10)
	{
		if (!pIsShowed)
		{
			mCharacterParticleEffect.Stop();
            ++mCharacterParticleEffectId;

			if (mCharacterParticleEffect.audio != null)
			{
				mCharacterParticleEffect.audio.Stop();
			}
		}
		else
		{
			if (mMusicIsOn && mCharacterParticleEffect.audio != null)
			{
				mCharacterParticleEffect.audio.Play();
			}

            int effectId = ++mCharacterParticleEffectId;

			mCharacterParticleEffect.Play();
            yield return new WaitForSeconds(pDuration);
            if (mCharacterParticleEffectId == effectId)
            {
                mCharacterParticleEffect.Stop();
                ++mCharacterParticleEffectId;
            }
		}
	}

	/// <summary>
	/// Same suit effect, but with a 5 second duration.
	/// </summary>
	public void DressShowPhotoSuitEffect()
	{
        StartCoroutine(DressShowSuitEffect(true, 5));
	}

    /// <summary>
    /// Flashes only worn items in the Dress, Top and Bottom categories, using the photo variant.
    /// </summary>
    public void DressShowPhotoDressedEffect()
    {
        foreach (DressCategoryDressItemData itemData in mCurrDressItemDatas.Values)
        {
            string dressItemStyle = itemData.styleItemInfo.category;

            if (dressItemStyle == "Dress" || dressItemStyle == "Top" || dressItemStyle == "Bottom")
            {
                DressShowDressedEffect(itemData, true);
            }
        }
    }
    
    /// <summary>
    /// Intersects the special animation lists of all worn items that have one; items without a list
    /// are ignored. Example: [walk, pose] and [pose, spin] give [pose]. If no item has a list, all
    /// basic animations are used; if the intersection is empty, only the first basic animation is
    /// used.
    /// </summary>
    private void UpdateCharacterAnimations()
    {
        List<string> specAnims = null;

        foreach (DressCategoryDressItemData itemData in mCurrDressItemDatas.Values)
        {
            string[] itemSpecAnims = GetDressItemSpecialAnimationNames(itemData);
            if (itemSpecAnims == null)
            {
                continue;
            }
            if (specAnims == null)
            {
                specAnims = new List<string>(itemSpecAnims);
            }
            else
            {
                List<string> willRemoveSpecAnims = new List<string>();
                foreach (string specAnim in specAnims)
                {
                    bool found = false;
                    foreach (string dressedSpecAnim in itemSpecAnims)
                    {
                        if (dressedSpecAnim == specAnim)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        willRemoveSpecAnims.Add(specAnim);
                    }
                }

                foreach (string removeSpecAnim in willRemoveSpecAnims)
                {
                    Debug.LogWarning("remove " + removeSpecAnim);
                    specAnims.Remove(removeSpecAnim);
                }

                // Once the intersection is empty it can only stay empty, so the scan stops.
                if (specAnims.Count <= 0)
                {
                    break;
                }
            }
        }
        
        if (specAnims == null)
        {
            specAnims = new List<string>(mAssetManager.CharacterBasicAnimations);
        }
        else if (specAnims.Count <= 0)
        {
            specAnims.Add(mAssetManager.CharacterBasicAnimations[0]);
        }

        bool isTip = false;
        // Collects every worn item's additional animation; the character goes on tiptoe only if
        // one of those items is a Shoe.
        List<string> subAnims = new List<string>();
        foreach (DressCategoryDressItemData itemData in mCurrDressItemDatas.Values)
        {
            if (!string.IsNullOrEmpty(itemData.styleItemInfo.addiAnim))
            {
                subAnims.Add(itemData.styleItemInfo.addiAnim);
                if (itemData.styleItemInfo.category == "Shoe")
                {
                    isTip = true;
                }
            }
        }

        mCharacterShadow.IsTiptoe = isTip;

        mCharacterAnimPlayer.UpdateAnimations(specAnims, subAnims);
    }

    /// <summary>
    /// The item's own list takes precedence over its category's list, and empty arrays count as no
    /// list.
    /// </summary>
    private string[] GetDressItemSpecialAnimationNames(DressCategoryDressItemData pItemData)
    {
        DressStyleItemInfo itemInfo = pItemData.styleItemInfo;
        if (itemInfo.specAnims != null && itemInfo.specAnims.Length > 0)
        {
            return itemInfo.specAnims;
        }

        DressGlobalCategoryInfo categoryInfo = mAssetManager.GetDressCategoryInfo(itemInfo.category);
        if (categoryInfo != null && categoryInfo.specAnims != null && categoryInfo.specAnims.Length > 0)
        {
            return categoryInfo.specAnims;
        }
        return null;
    }

    public void SwitchCharacterAnimation()
    {
        mCharacterAnimPlayer.SwitchAnimation(true);
    }

    #region scene manager

    /// <summary>
    /// Only records the target; the new scene is started by OnSceneExitStarted. The current scene
    /// is retained only for a move to Store, and only when no transition indicator is shown.
    /// </summary>
    public void WillSwitchNextScene(GameSceneId pSceneId)
    {
        mWillEnterSceneId = pSceneId;

        if (mCurrSceneManager != null)
        {
            if (mPluginManager.ShouldShowTransitionScene)
            {
                mCurrSceneManager.IsSceneRetained = false;
            }
            else
            {
                mCurrSceneManager.IsSceneRetained = (mWillEnterSceneId == GameSceneId.Store);
            }
        }
    }

    /// <summary>
    /// Goes back to the retained scene if there is one; otherwise a fresh Dress scene is created.
    /// </summary>
    public void WillReturnPrevScene()
    {
        if (mRetainedSceneManager != null)
        {
            mWillEnterSceneId = mRetainedSceneManager.SceneId;
            mWillEnterSceneManager = mRetainedSceneManager;
        }
        else
        {
            mWillEnterSceneId = GameSceneId.Dress;
            mWillEnterSceneManager = null;
        }
    }

    public void OnSceneEnterStarted(GameSceneManager pSceneManager)
    {
    }

    /// <summary>
    /// A scene only becomes current once its entry has finished, and asset cleanup runs after every
    /// entry.
    /// </summary>
    public void OnSceneEnterEnded(GameSceneManager pSceneManager)
    {
        mCurrSceneManager = pSceneManager;

        RequestCleanAssets();
    }

    /// <summary>
    /// Clears the current scene and starts activating the next one while the old one is still
    /// exiting; with a transition indicator shown, the activation waits for the exit to finish.
    /// </summary>
    public void OnSceneExitStarted(GameSceneManager pSceneManager)
    {
        mSceneIsExiting = true;
        mCurrSceneManager = null;

        StartCoroutine(ActivateWillEnteredScene());
    }

    /// <summary>
    /// A retained scene is deactivated and replaces any scene retained before it, which is
    /// destroyed; a scene that is not retained is destroyed.
    /// </summary>
    public void OnSceneExitEnded(GameSceneManager pSceneManager)
    {
        pSceneManager.gameObject.SetActive(false);
        if (pSceneManager.IsSceneRetained)
        {
            if (mRetainedSceneManager != null)
            {
                Destroy(mRetainedSceneManager.gameObject);
            }
            mRetainedSceneManager = pSceneManager;
        }
        else
        {
            Destroy(pSceneManager.gameObject);
        }

        RequestCleanAssets();

        mSceneIsExiting = false;
    }

    /// <summary>
    /// With a transition indicator shown, waits frame by frame until both the scene exit and the
    /// asset cleanup are done. A queued existing manager is reactivated; if it was the retained
    /// one, that reference is cleared so a later retention does not destroy the now active scene.
    /// </summary>
    private IEnumerator ActivateWillEnteredScene()
    {
        if (mPluginManager.ShouldShowTransitionScene)
        {
            mPluginManager.StartActivityIndicator(Localization.Localize("txt_loading_info_loading"));
            while (mSceneIsExiting || mAssetIsCleaning)
            {
                yield return new WaitForEndOfFrame();
            }
            mPluginManager.StopActivityIndicator();
        }

        if (mWillEnterSceneManager != null)
        {
            mWillEnterSceneManager.gameObject.SetActive(true);
            Debug.Log(Time.frameCount + " activate existed scene :" + mWillEnterSceneManager.SceneId);
            if (mWillEnterSceneManager == mRetainedSceneManager)
            {
                mRetainedSceneManager = null;
            }
            mWillEnterSceneManager = null;

            yield break;
        }

        GameObject willEnterSceneManagerObj = null;
        GameSceneManager willEnterSceneManager = null;

        // Each scene id loads its own Resources prefab, and Main loads the open scene prefab; any
        // other id, such as None, is logged and no scene is created.
        switch (mWillEnterSceneId)
        {
            case GameSceneId.Splash:
                willEnterSceneManagerObj = Instantiate(Resources.Load("scene_manager_splash")) as GameObject;
                willEnterSceneManager = willEnterSceneManagerObj.GetComponent<SplashSceneManager>();
                willEnterSceneManager.name = "Scene Manager - Splash";
                break;
            case GameSceneId.Dress:
                willEnterSceneManagerObj = Instantiate(Resources.Load("scene_manager_dress")) as GameObject;
                willEnterSceneManager = willEnterSceneManagerObj.GetComponent<DressSceneManager>();
                willEnterSceneManager.name = "Scene Manager - Dress";
                break;
            case GameSceneId.ImagePhoto:
                willEnterSceneManagerObj = Instantiate(Resources.Load("scene_manager_image_photo")) as GameObject;
                willEnterSceneManager = willEnterSceneManagerObj.GetComponent<ImagePhotoSceneManager>();
                willEnterSceneManager.name = "Scene Manager - ImagePhoto";
                break;
            case GameSceneId.CameraPhoto:
                willEnterSceneManagerObj = Instantiate(Resources.Load("scene_manager_camera_photo")) as GameObject;
                willEnterSceneManager = willEnterSceneManagerObj.GetComponent<CameraPhotoSceneManager>();
                willEnterSceneManager.name = "Scene Manager - CameraPhoto";
                break;
            case GameSceneId.Store:
                willEnterSceneManagerObj = Instantiate(Resources.Load("scene_manager_store")) as GameObject;
                willEnterSceneManager = willEnterSceneManagerObj.GetComponent<StoreSceneManager>();
                willEnterSceneManager.name = "Scene Manager - Store";
                break;
            case GameSceneId.Main:
                willEnterSceneManagerObj = Instantiate(Resources.Load("scene_manager_open")) as GameObject;
                willEnterSceneManager = willEnterSceneManagerObj.GetComponent<OpenSceneManager>();
                willEnterSceneManager.name = "Scene Manager - Open";
                break;
            default:
            {
                Debug.LogWarning(Time.frameCount + " can NOT create scene :" + mWillEnterSceneId);
                yield break;
            }
        }

        willEnterSceneManager.SceneId = mWillEnterSceneId;

        Debug.Log(Time.frameCount + " create new scene :" + mWillEnterSceneId);
    }
    #endregion
    /// <summary>
    /// The guard stops a second quit prompt while one is open; player preferences are saved before
    /// the prompt is shown.
    /// </summary>
    public void WantEndGame()
    {
        if (mGameQuitIsProcessing)
        {
            return;
        }

        PlayerPrefs.Save();

        mGameQuitIsProcessing = true;
        StartCoroutine(mPluginManager.AlertViewShow(Localization.Localize("txt_prompt_title_info"), Localization.Localize("txt_prompt_info_quit_game"),
            Localization.Localize("txt_prompt_button_yes"), Localization.Localize("txt_prompt_button_no"), AskForGameQuitPromptFinished));
    }

    /// <summary>
    /// Cancelling clears the guard so a quit can be asked for again; confirming cleans up the
    /// plugins and quits.
    /// </summary>
    private void AskForGameQuitPromptFinished(bool pQuitCancelled)
    {
        if (pQuitCancelled)
        {
            mGameQuitIsProcessing = false;
            return;
        }
        mPluginManager.Clean();
        Application.Quit();
    }
    #region utilities

    /// <summary>
    /// Finds where the camera ray through the screen point crosses the plane z = pZ, at t = (pZ -
    /// origin.z) / direction.z. Example: origin z -10 and direction z 1 give t = 10, a point with z
    /// 0.
    /// </summary>
    public Vector3 GetWorldPos(Vector2 pScreenPos, float pZ)
    {
        Ray ray = mCamera.ScreenPointToRay(pScreenPos);
        float rayParameter = (pZ - ray.origin.z) / ray.direction.z;
        return ray.GetPoint(rayParameter);
    }

    /// <summary>
    /// Returns the first collider hit by a ray from the camera through the screen point, or null.
    /// </summary>
    public GameObject PickObject(Vector2 pScreenPos)
    {
        Ray ray = mCamera.ScreenPointToRay(pScreenPos);
        RaycastHit rayHit;
        if (Physics.Raycast(ray, out rayHit))
        {
            return rayHit.collider.gameObject;
        }
        return null;
    }

    /// <summary>
    /// Same plane intersection as GetWorldPos, with the ray built from viewport coordinates.
    /// </summary>
    public  Vector3 GetWorldPosFromViewport(Vector2 pViewportPos, float pZ)
    {
        Ray ray = mCamera.ViewportPointToRay(pViewportPos);
        float rayParameter = (pZ - ray.origin.z) / ray.direction.z;
        return ray.GetPoint(rayParameter);
    }
    
    /// <summary>
    /// Fades the material's alpha toward 1 (in) or 0 (out), lerping from the current alpha by
    /// elapsed time / duration each frame; once that ratio reaches 1 the lerp returns the target
    /// and the loop ends. This changes the material that the UITexture uses.
    /// </summary>
    public IEnumerator EaseUITexture(UITexture pUiTexture, float pDuration, bool pEasingIn)
    {
        if (pUiTexture == null)
        {
            yield break;
        }

        float targetAlpha = pEasingIn ? 1 : 0;
        Material material = pUiTexture.material;
        Color color = material.color;
        float time = 0;
        while (color.a != targetAlpha)
        {
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
            color.a = Mathf.Lerp(color.a, targetAlpha, time / pDuration);
            material.color = color;
        }
        color.a = targetAlpha;
        material.color = color;
    }
    
    /// <summary>
    /// Sets the x scale from the screen aspect: y * width / height * ratio + value, computed in
    /// float because the float y is multiplied first. Example: y 2 on 1920x1080 with ratio 1 and
    /// value 0 gives x ≈ 3.556.
    /// </summary>
    public void NormalizeTextureScale(UITexture pUiTexture, float pWidthExpandRatio, float pWidthExpandValue)
    {
        Vector3 scale = pUiTexture.transform.localScale;
        scale.x = scale.y * Screen.width / Screen.height * pWidthExpandRatio + pWidthExpandValue;
        scale.z = 1;
        pUiTexture.transform.localScale = scale;   
    }
    
    /// <summary>
    /// Crops the texture around its centre so it fills the rect without stretching. Example: a 2:1
    /// rect with a square texture gives newHeight 0.5 and uvRect (0, 0.25, 1, 0.5).
    /// </summary>
    public void NormalizeTextureUVRect(UITexture pUiTexture)
    {
        Vector3 scale = pUiTexture.transform.localScale;
        Texture tex = pUiTexture.mainTexture;
        
        float rectRatio = Mathf.Abs(scale.x / scale.y);
        float textureRatio = (float)tex.width / (float)tex.height;
        if (rectRatio > textureRatio)
        {
            float newHeight = textureRatio / rectRatio;
            pUiTexture.uvRect = new Rect(0, (1-newHeight)/2, 1, newHeight);
        }
        else
        {
            float newWidth = rectRatio / textureRatio;
            pUiTexture.uvRect = new Rect((1-newWidth)/2, 0, newWidth, 1);
        }
    }
    
    public void PopupEaseMask(Color pToColor, float pDuration, bool pEnableCollider)
    {
        StartCoroutine(MainPopupMask.EaseMask(pToColor, pDuration, pEnableCollider));
    }
    #endregion
    
    #region clean

    public bool AssetIsCleaning
    {
        get { return mAssetIsCleaning; }
    }

    /// <summary>
    /// Does nothing while a cleanup is running; a request made then is not queued.
    /// </summary>
    public void RequestCleanAssets()
    {
        if (!mAssetIsCleaning)
        {
            StartCoroutine(CleanUnusedAssets());
        }
    }
    /// <summary>
    /// The flag stays true from the start of the unload until after the garbage collection, and
    /// ActivateWillEnteredScene waits on it.
    /// </summary>
    private IEnumerator CleanUnusedAssets()
    {
        mAssetIsCleaning = true;

        Debug.Log("CleanUnusedAssets : before "+GC.GetTotalMemory(false));
        AsyncOperation async = Resources.UnloadUnusedAssets();
        yield return async;
        GC.Collect();
        Debug.Log("CleanUnusedAssets : after " + GC.GetTotalMemory(false));

        mAssetIsCleaning = false;
    }
    #region music control

    /// <summary>
    /// Setting the same value does nothing. Otherwise it plays or stops this object's audio and
    /// enables or disables every button sound, including inactive ones, under the current scene's
    /// UI root and the popup root.
    /// </summary>
    public bool MusicIsOn
    {
        get { return mMusicIsOn; }
        set {
            if (mMusicIsOn == value)
            {
                return;
            }
            mMusicIsOn = value;

            if (mMusicIsOn)
            {
                if (audio != null)
                {
                    audio.Play();
                }
            }
            else
            {
                if (audio != null)
                {
                    audio.Stop();
                }
            }

            if (mCurrSceneManager != null)
            {
                GameObject root = mCurrSceneManager.UIRootObject;
                if (root != null)
                {
                    UIButtonSound[] buttonSounds = root.GetComponentsInChildren<UIButtonSound>(true);
                    if (buttonSounds != null)
                    {
                        foreach (UIButtonSound buttonSound in buttonSounds)
                        {
                            buttonSound.enabled = mMusicIsOn;
                        }
                    }
                }
            }

            if (MainPopupRoot != null)
            {
                UIButtonSound[] buttonSounds = MainPopupRoot.GetComponentsInChildren<UIButtonSound>(true);
                if (buttonSounds != null)
                {
                    foreach (UIButtonSound buttonSound in buttonSounds)
                    {
                        buttonSound.enabled = mMusicIsOn;
                    }
                }
            }
        }
    }
	#endregion

    public bool StoreProductInfoIsUpdated
    {
        get { return mStoreProductInfoIsUpdated; }
        set { mStoreProductInfoIsUpdated = value; }
    }

	/// <summary>
	/// Called once from Update after global data has loaded. It loads the record, sets up
	/// notifications and turns music on through the field, so the MusicIsOn setter's side effects
	/// do not run. It also keeps the first front-facing and first back-facing camera names, which
	/// stay null if no such device exists.
	/// </summary>
	private void Init()
	{
		mAssetManager.LoadRecord();
        mPluginManager.InitLocalNotifications(mAssetManager.RecordVersionIsChanged);

		mMusicIsOn = true;

		mPluginManager.AppiraterAppLaunched(true);

		foreach (WebCamDevice device in WebCamTexture.devices)
		{
			if (mForeWebCamDeviceName == null && device.isFrontFacing)
			{
				mForeWebCamDeviceName = device.name;
			}
			else if (mBackWebCamDeviceName == null && !device.isFrontFacing)
			{
				mBackWebCamDeviceName = device.name;
			}
		}

        OpenSceneAlreadyEntered = false;
	}

	/// <summary>
	/// Picks a random name, since the integer Random.Range excludes the upper bound, and loads it
	/// as a looping clip; the clip only starts playing if music is on.
	/// </summary>
	public void PlayBgMusic()
	{
		if (audio == null)
			return;

		if (bgMusicNames == null)
			return;
		if (bgMusicNames.Length == 0)
			return;

		string musicName = bgMusicNames[UnityEngine.Random.Range(0, bgMusicNames.Length)];
		AudioClip musicClip = Resources.Load(musicName, typeof(AudioClip)) as AudioClip;
		if (musicClip != null)
		{
			audio.loop = true;
			audio.clip = musicClip;
			if (mMusicIsOn)
			{
				audio.Play();
			}
		}
	}

    /// <summary>
    /// Ignored until a scene is current, and only sends the value when the step count changes; only
    /// a splash scene receives it. Example: offset 3 and value 2 give 5 of 11 steps, about 0.455.
    /// </summary>
    private void UpdateSplashLoadingProgress(int pValue)
    {
        if (mCurrSceneManager == null)
        {
            return;
        }

        if (mSplashLoadingSteps == (mSplashLoadingBasicSteps + pValue))
        {
            return;
        }
        mSplashLoadingSteps = (mSplashLoadingBasicSteps + pValue);
        if (mCurrSceneManager is SplashSceneManager)
        {
            SplashSceneManager splashSceneManager = (SplashSceneManager)mCurrSceneManager;
            splashSceneManager.LoadingProgress = (float)mSplashLoadingSteps / (float)mSplashLoadingTotalSteps;
        }
    }

	#endregion
}
