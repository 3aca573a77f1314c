/*
 * Bridges a Unity game to its native Android plugins: localization, app settings, store purchases,
 * sharing, alerts, photo album access, interstitials, rating prompts and an on-screen activity
 * indicator. A single persistent instance is reached through ShareManager, which builds the
 * settings, and Init then creates the plugin child objects and subscribes to plugin events. Most
 * public operations are coroutines that reset mProcessResult to None, subscribe handlers, start a
 * native call and then poll each frame until a handler writes a final result. Outside Android (or
 * outside the editor, for promotions) they wait one second and call their own success handler with
 * made-up data. After the wait they unsubscribe and, for several operations, show a localized
 * alert for the outcome.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

/// <summary>
/// MonoBehaviour that lives for the whole run; because the coroutines share mProcessResult and
/// mProcessResultInfo, only one result-waiting operation can be in progress at a time without one
/// overwriting the other's outcome.
/// </summary>
public class GamePluginManager : MonoBehaviour {
	/// <summary>
	/// Outcome of the current asynchronous operation; None means still waiting, and the polling
	/// loops exit as soon as any handler moves it off None.
	/// </summary>
	private enum ProcessResult {
		None = 0,
		ProcessSucceed,
		ProcessFailed,
		ProcessCancelled,
	}
	
	private static string mAppPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";  //Here you must pass a valid google play public key with legal tender sales enabled  
	
	//-----------------------------------------------------------------
	// static references
	//-----------------------------------------------------------------	
	private string mAppBundleIdentifier = null;
	private string mAppLinkUrl = null;
	/// <summary>
	/// Indexed by the integer value of GameStoreProductId in StoreProductBundleIdentifier, so the
	/// element order must match that enum; index 0 is the bundle id plus ".all".
	/// </summary>
	private string[] mAppStoreProductBundleIdentifiers = null;
	
	private bool mIsAmazonAppStore = false;
	/// <summary>
	/// Starts false; set true immediately in Init for the Amazon store, or later by the Google
	/// billing-supported event, and back to false by the not-supported event.
	/// </summary>
	private bool mIsIAPSupported = false;
	
	/// <summary>
	/// Rolling counter used to name picked album images; PhotoAlbumPickImage advances it modulo 20,
	/// so names repeat after 20 picks.
	/// </summary>
	private int mLastAlbumImageId = 0;
	
	private string mAppMoreGamesLinkUrl = null;
	
	private string mAppLikeFacebookAppUrl = null;
	private string mAppLikeFacebookWebUrl = null;
	private string mAppLikeTwitterAppUrl = null;
	private string mAppLikeTwitterWebUrl = null;
	private string mAppLikeSinaWeiboWebUrl = null;
	
	private string mAppContestLinkUrl = null;
	private string mAppPrivacyPolicyLinkUrl = null;
	
	private GameLanguage mLanguage;
	
	/// <summary>
	/// Filled from SystemInfo.deviceUniqueIdentifier only when Init runs; null before that.
	/// </summary>
	private string mUUID = null;
	
	private string mFlurryApiKey = null;
	private string mAppsFlyerApiKey = null;
	
	private string mChartboostAppId = null;
	private string mChartboostAppSignature = null;
	
	private static GamePluginManager mSharedManager;
	/// <summary>
	/// Lazily creates the manager on first access; InitAppSettings runs here, but Init must still
	/// be called separately before plugin features are used.
	/// </summary>
	public static GamePluginManager ShareManager {
        get {
        	if (mSharedManager == null) {
				GameObject lMainPluginManagerGameObject = new GameObject ("Main Plugin Manager");
	        	// AddComponent runs Awake before the assignment completes, so Awake still sees
	        	// mSharedManager as null and keeps this first instance.
	        	mSharedManager = lMainPluginManagerGameObject.AddComponent<GamePluginManager> ();
				mSharedManager.InitAppSettings();
			}
        	return mSharedManager;
        }
    }
	
	//-----------------------------------------------------------------
	// MonoBehaviour handlers
	//-----------------------------------------------------------------
	private void Awake() {
		// Make sure there are no other copies. As this object has to survie the whole app life.
		if (mSharedManager != null) {
			// Any manager created after the shared one exists is removed with its whole
			// GameObject, leaving a single survivor.
			Destroy (this.gameObject);
			return;
		}
		
		// Keeps the manager and its plugin child objects alive across scene loads.
		DontDestroyOnLoad (this);
		
		Debug.Log("Application.streamingAssetsPath: " + Application.streamingAssetsPath);
	}
	
   	private void Start() {
   		// Resources.Load returns null if the texture is missing, in which case OnGUI skips the
   		// dimming mask and draws only text.
   		indicatorMaskTexture = Resources.Load("fade_white", typeof(Texture2D)) as Texture2D;
		mIndicatorMaskArea.Set(0.0f, 0.0f, Screen.width, Screen.height);
		
		// Integer division: a 1280-pixel-high screen gives 2, a 480-pixel one gives 0 which is
		// clamped to 1 below.
		mIndicatorTextSize = Screen.height/640;
		if (mIndicatorTextSize < 1) {
			mIndicatorTextSize = 1;
		}
		// Final font size is a multiple of 16: 16 up to 1279 pixels high, 32 from 1280, and so on.
		mIndicatorTextSize *= 16;
		// Text band sits just below the vertical centre and is two font sizes tall; at 1280 high
		// and size 32 it starts at y 672 with height 64.
		mIndicatorTextArea.Set(0.0f, Screen.height / 2 + mIndicatorTextSize, Screen.width, mIndicatorTextSize * 2);
	}
	
	private void OnApplicationPause(bool paused) {
		// Forwards pause and resume to the interstitial plugin so it tracks the app's foreground
		// state.
		Chartboost.CBBinding.pause(paused);
	}
	
	public void Init() {
		// mInitialized is static, so Init does its work once per run even if called repeatedly.
		if (mInitialized) {
			return;
		}
		
		mInitialized = true;
		
		//-----------------------------------------------------------------
		// plugin manager instances
		//-----------------------------------------------------------------
		InitPluginInstances();
		
		//-----------------------------------------------------------------
		// Localization
		//-----------------------------------------------------------------		
		InitLanguage();
		
		// UUID stays null until this point, so it must not be read before Init.
		mUUID = SystemInfo.deviceUniqueIdentifier;
		
		// Install tracking is skipped in the editors and whenever no key was configured.
		if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor && !string.IsNullOrEmpty(mAppsFlyerApiKey)) {
			//initialize Apps Flyer
			AppsFlyer.setAppsFlyerKey(mAppsFlyerApiKey);
			AppsFlyer.trackAppLaunch();
		}
		
		// initialize chartboost
		Chartboost.CBBinding.init(mChartboostAppId, mChartboostAppSignature);
		
		// common plugins 
		CocoCommonAndroid.InitApp();
		
		// store
		if (mIsAmazonAppStore) {
			// Handlers subscribed here must be removed in Clean under the same mIsAmazonAppStore
			// value, which is why that flag must not change after Init.
			AmazonIAPManager.onSdkAvailableEvent += StoreKitAmazonSdkAvailableEvent;
			AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += StoreKitAmazonPurchaseUpdatesRequestSuccessfulEvent;
			AmazonIAPManager.purchaseUpdatesRequestFailedEvent += StoreKitAmazonPurchaseUpdatesRequestFailedEvent;
			mIsIAPSupported = true;
		} else {
			// Google billing support is not assumed; mIsIAPSupported only turns true once
			// billingSupportedEvent fires.
			GoogleIABCustomAndroid.billingSupportedEvent += StoreKitGoogleBillingSupportedEvent;
			GoogleIABCustomAndroid.billingNotSupportedEvent += StoreKitGoogleBillingNotSupportedEvent;
			// The static public key is handed to the billing plugin at startup, before any
			// inventory query or purchase.
			GoogleIABCustomAndroid.Init(mAppPublicKey);
			// Verbose plugin logging is switched on unconditionally.
			GoogleIABCustomAndroid.EnableLogging(true);
		}
		
		// statistic service
		CocoCommonAndroid.FlurryStartSession(mFlurryApiKey);
	}
	
	/// <summary>
	/// Undoes Init: destroys the interstitial plugin, unsubscribes store handlers and ends the
	/// analytics session; mInitialized is not reset, so a later Init call returns early.
	/// </summary>
	public void Clean() {		
		// chartboost
		Chartboost.CBBinding.destroy();
		
		// Branch mirrors the one in Init so each handler is removed from the same event it was
		// added to.
		if (mIsAmazonAppStore) {
			AmazonIAPManager.onSdkAvailableEvent -= StoreKitAmazonSdkAvailableEvent;
			AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent -= StoreKitAmazonPurchaseUpdatesRequestSuccessfulEvent;
			AmazonIAPManager.purchaseUpdatesRequestFailedEvent -= StoreKitAmazonPurchaseUpdatesRequestFailedEvent;
		} else {
			GoogleIABCustomAndroid.billingSupportedEvent -= StoreKitGoogleBillingSupportedEvent;
			GoogleIABCustomAndroid.billingNotSupportedEvent -= StoreKitGoogleBillingNotSupportedEvent;
		}
			
		CocoCommonAndroid.FlurryEndSession();
	}
	
	//-----------------------------------------------------------------
	// initialize app settings
	//-----------------------------------------------------------------
	private void InitAppSettings() {
		//app
		mIsAmazonAppStore = false;
		// IAP support is only established later by Init or the billing events.
		mIsIAPSupported = false;
		
		// The store flag decides both the bundle id and the store page URL built from it.
		if (mIsAmazonAppStore) {
			mAppBundleIdentifier = "com.ixvomex.coco3ddressup";
			mAppLinkUrl = "http://www.amazon.com/gp/mas/dl/android?p=" + mAppBundleIdentifier;
		} else {
			mAppBundleIdentifier = "com.ixvomex.coco3ddressup_googleplay";
			mAppLinkUrl = "https://play.google.com/store/apps/details?id=" + mAppBundleIdentifier;
		}
		
		// Product ids are the bundle id plus a suffix, one per GameStoreProductId value in
		// declaration order.
		mAppStoreProductBundleIdentifiers = new string [] {
			mAppBundleIdentifier + ".all",
			mAppBundleIdentifier + ".casual",
			mAppBundleIdentifier + ".fashion",
			mAppBundleIdentifier + ".fairytale",
			mAppBundleIdentifier + ".wedding",
			mAppBundleIdentifier + ".fun",
			mAppBundleIdentifier + ".uniform",
		};
		
		// Interstitial credentials and the more-games link also depend on the chosen store.
		if (mIsAmazonAppStore) {
			mAppMoreGamesLinkUrl = "http://www.amazon.com/gp/mas/dl/android?p=" + mAppBundleIdentifier + "&showAll=1";
			mChartboostAppId = "YOUR_AMAZON_CHARTBOOST_APP_ID";
			mChartboostAppSignature = "YOUR_AMAZON_CHARTBOOST_APP_SIGNATURE";
		} else {
			mAppMoreGamesLinkUrl = "https://play.google.com/store/apps/developer?id=Example+Developer";
			mChartboostAppId = "YOUR_GOOGLE_PLAY_CHARTBOOST_APP_ID";
			mChartboostAppSignature = "YOUR_GOOGLE_PLAY_CHARTBOOST_APP_SIGNATURE";
		}
		
		//stat
		mFlurryApiKey = "YOUR_FLURRY_API_KEY";
		
		//share
		mLastAlbumImageId = 0;
		
		// Used by Init only when non-empty and not running in an editor.
		mAppsFlyerApiKey = "YOUR_APPSFLYER_DEV_KEY";
		
		//gp & amazon
		mAppLikeFacebookAppUrl = "fb://profile/000000000000000";
		mAppLikeFacebookWebUrl = "https://www.facebook.com/exampleapp";
		mAppLikeTwitterAppUrl = "twitter://user?id=000000000";
		mAppLikeTwitterWebUrl = "https://twitter.com/exampleapp";
		mAppLikeSinaWeiboWebUrl = "http://www.weibo.com/exampleapp";
		mAppContestLinkUrl = "http://contest.example/SuperStylist";
		mAppPrivacyPolicyLinkUrl = "http://privacy.example/PrivacyPolicy.html";
	}
	
	//-----------------------------------------------------------------
	// initialize plugin instances
	//-----------------------------------------------------------------
	private void InitPluginInstances() {
		// Reused for each child object created below; every child is parented to this manager so
		// it survives scene loads with it.
		GameObject lGameObject = null;
		
		//store
		if (mIsAmazonAppStore) {
			// Only the store plugin matching mIsAmazonAppStore is created, matching the events
			// Init subscribes to.
			lGameObject = new GameObject ("AmazonIAPManager");
        	lGameObject.AddComponent<AmazonIAPManager>();
        	lGameObject.transform.parent = transform;
		} else {
			lGameObject = new GameObject ("GoogleIABCustomAndroid");
			lGameObject.AddComponent<GoogleIABCustomAndroid>();
			lGameObject.transform.parent = transform;
		}
		
		//chartboost
		lGameObject = new GameObject ("ChartBoostManager");
        lGameObject.AddComponent<Chartboost.CBManager>();
		lGameObject.transform.parent = transform;
	}
	
	//-----------------------------------------------------------------
	// Localization
	//-----------------------------------------------------------------		
	public GameLanguage Language {
		get {
			return mLanguage;
		}
	}
	
	/// <summary>
	/// Chooses a GameLanguage from the device, defaulting to English, then sets the matching
	/// Localization table.
	/// </summary>
	private void InitLanguage() {
		mLanguage = GameLanguage.English;
		
		// On Android the plugin's locale string is used; on every other platform Unity's
		// systemLanguage decides.
		switch(Application.platform){
		case RuntimePlatform.Android:
			string lLanguage = CocoCommonAndroid.GetCurrentLanguage();
			// Chinese is matched only by the exact string "zh_CN"; other Chinese locale strings
			// fall through to English, while Japanese and Korean match by prefix such as "ja_JP".
			if (lLanguage == "zh_CN") {
				mLanguage = GameLanguage.ChineseSimplified;
			} else if (lLanguage.StartsWith("ja")) {
				mLanguage = GameLanguage.Japanese;
			} else if (lLanguage.StartsWith("ko")) {
				mLanguage = GameLanguage.Korean;
			}
			break;
		
		// Unity's Chinese value maps to simplified Chinese; any other language keeps the English
		// default.
		default:
			switch (Application.systemLanguage) {
			case SystemLanguage.Chinese:
				mLanguage = GameLanguage.ChineseSimplified;
				break;
				
			case SystemLanguage.Japanese:
				mLanguage = GameLanguage.Japanese;
				break;
				
			case SystemLanguage.Korean:
				mLanguage = GameLanguage.Korean;
				break;
			
			default:
				break;
			}
			break;
		}
		
		// Any language without its own case, including English itself, selects the English table.
		switch (mLanguage) {
		case GameLanguage.ChineseSimplified:
			Localization.instance.currentLanguage = "language_chinese";
			break;
			
		case GameLanguage.Japanese:
			Localization.instance.currentLanguage = "language_japanese";
			break;
			
		case GameLanguage.Korean:
			Localization.instance.currentLanguage = "language_korean";
			break;
		
		default:
			Localization.instance.currentLanguage = "language_english";
			break;
		}
	}
	
	//-----------------------------------------------------------------
	// indicator logic
	//-----------------------------------------------------------------
	private bool mIndicatorIsShowing = false;
	
	/// <summary>
	/// Covers the whole screen once Start sets it; until then it is zero-sized.
	/// </summary>
	private Rect mIndicatorMaskArea = new Rect(0f, 0f, 0f, 0f);
	/// <summary>
	/// Texture drawn dimmed over the screen while the indicator shows; loaded in Start.
	/// </summary>
	public Texture2D indicatorMaskTexture;
	/// <summary>
	/// Replaced in Start with a size scaled to the screen height.
	/// </summary>
	private int mIndicatorTextSize = 16;
	public string indicatorText = string.Empty;
	private Rect mIndicatorTextArea = new Rect(0f, 0f, 0f, 0f);
	private GUIStyle mIndicatorTextGuiStyle;
	
	/// <summary>
	/// Shows both the native spinner and, through OnGUI, the dimming mask and pIndicatorText.
	/// </summary>
	public void StartActivityIndicator(string pIndicatorText) {
		mIndicatorIsShowing = true;
		indicatorText = pIndicatorText;
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
		Handheld.StartActivityIndicator ();
	}
	
	/// <summary>
	/// Clearing the text stops OnGUI's label as well as the mask, since OnGUI returns early once
	/// mIndicatorIsShowing is false.
	/// </summary>
	public void StopActivityIndicator() {
		mIndicatorIsShowing = false;
		indicatorText = string.Empty;
		Handheld.StopActivityIndicator();
	}
	
	/// <summary>
	/// Draws nothing unless the indicator is showing; the mask is drawn before the label so the
	/// text stays on top.
	/// </summary>
	private void OnGUI() {
		if (!mIndicatorIsShowing) {
			return;
		}
		
		if (indicatorMaskTexture != null) {
			// Black at 50% alpha tints the white texture into a semi-transparent dark overlay.
			GUI.color = new Color(0f, 0f, 0f, 0.5f);
			GUI.DrawTexture(mIndicatorMaskArea, indicatorMaskTexture);
			// Restores the default tint so later GUI drawing this frame is not darkened.
			GUI.color = Color.white;
		}
		
		// An empty text shows the mask alone.
		if (string.IsNullOrEmpty(indicatorText)) {
			return;
		}
		
		// Built each frame from the current skin so the label uses centred alignment and the size
		// computed in Start.
		mIndicatorTextGuiStyle = new GUIStyle(GUI.skin.label);
		mIndicatorTextGuiStyle.alignment = TextAnchor.MiddleCenter;
		mIndicatorTextGuiStyle.fontSize = mIndicatorTextSize;
		
		GUI.Label(mIndicatorTextArea, indicatorText, mIndicatorTextGuiStyle);
	}
	
	//-----------------------------------------------------------------
	// UUID
	//-----------------------------------------------------------------		
	public string UUID {
		get {
			return mUUID;
		}
	}
	
	//-----------------------------------------------------------------
	// device behavior 
	//-----------------------------------------------------------------		
	public bool BackKeyIsTouched {
		get {
			// True only on the frame the Escape key, which Android maps to the back button, is
			// released.
			return Input.GetKeyUp (KeyCode.Escape);
		}
	}
	
	public bool FrontFacingCameraIsReversed {
		get {
			// False only for models containing "Amazon KF" but not "KFJW"; every other device
			// reports a reversed front camera.
			return !(SystemInfo.deviceModel.Contains ("Amazon KF") && !SystemInfo.deviceModel.Contains("KFJW"));
		}
	}
	
	/// <summary>
	/// Only models whose name contains "Amazon KF" report a reversed back camera.
	/// </summary>
	public bool BackFacingCameraIsReversed {
		get {
			return SystemInfo.deviceModel.Contains ("Amazon KF");
		}
	}
	
	//-----------------------------------------------------------------
	// system services
	//-----------------------------------------------------------------	
	
	//screenshot
	public float ScreenshotScaleRatio {
		get {
			// Screens taller than 780 pixels save screenshots at half size, for example 1280 high
			// gives 640.
			return Screen.height > 780 ? 0.5f : 1f;
		}
	}
	
	//asset
	public string AssetSuffix {
		get {
			// Screens under 600 pixels high load the 1x asset variant; taller ones use the
			// unsuffixed names.
			return Screen.height < 600 ? DressAssetHelper.DressAssetSuffix_1x : string.Empty;
		}
	}
	
	public bool ShouldShowTransitionScene {
		get {
			// Uses the same 600-pixel threshold as AssetSuffix.
			return Screen.height < 600;
		}
	}
	
	public string AssetEmbeddedRootUrl {
		get {
			switch (Application.platform) {
			case RuntimePlatform.OSXEditor:
			case RuntimePlatform.IPhonePlayer:
			    return "file://" + Application.streamingAssetsPath + Path.DirectorySeparatorChar;
			default:
				return Application.streamingAssetsPath + Path.DirectorySeparatorChar;
			}
		}
	}
	
	public string StoreProductBundleIdentifier(GameStoreProductId pProductId) {
		int lProductId = (int)pProductId;
		// Returns null for any enum value outside the array, so callers must handle a missing
		// identifier.
		if (lProductId >= 0 && lProductId < mAppStoreProductBundleIdentifiers.Length) {
			return mAppStoreProductBundleIdentifiers[lProductId];
		} else {
			return null;
		}
	}
	
	/// <summary>
	/// Localized app name followed by the plain store URL, for text-only sharing.
	/// </summary>
	public string AppLink {
		get {
			return Localization.Localize("txt_app_display_name") + " : " + mAppLinkUrl;
		}
	}
	
	/// <summary>
	/// Same link as an HTML anchor whose text is the localized app name in parentheses.
	/// </summary>
	public string AppHyperlink {
		get {
			return "<a href=\"" + mAppLinkUrl + "\">(" + Localization.Localize("txt_app_display_name") + ")</a>";
		}
	}
	
	public static string AppPublicKey {
      get {
        return mAppPublicKey;
      }
    }	
	
	public bool RestrictForCOPPA {
		get {
			// Restriction applies only when the plugin reports the country code "US"; every other
			// code, including an empty one, returns false.
			switch (CocoCommonAndroid.GetCurrentCountryCode()) {
			case "US":
				return true;
				
			default:
				return false;
			}
		}
	}
	
	/// <summary>
	/// Static so the once-only guard in Init holds for the run rather than per instance.
	/// </summary>
	private static bool mInitialized = false;
	
	/// <summary>
	/// Shared outcome slot written by event handlers and read by whichever coroutine is currently
	/// waiting.
	/// </summary>
	private ProcessResult mProcessResult;
	private string mProcessResultInfo;
	
	/// <summary>
	/// Uses one random draw for two exclusive chances: with 0.3 and 0.5, a draw of 0.2 shows the
	/// promotion, 0.6 becomes 0.3 and asks for a rating, and 0.9 becomes 0.6 and does nothing.
	/// </summary>
	public void ShowPromotionOrRateByProbability(float pPromotionProbability, float pRateProbability) {
		float lRandomValue = UnityEngine.Random.value;
		
		Debug.Log("ShowPromotionOrRateByProbability: " + lRandomValue + ", " + pPromotionProbability + ", " + pRateProbability);
		
		if (lRandomValue < pPromotionProbability) {
			StartCoroutine(PromotionViewShow());
		} else {
			// Shifting the draw down makes the rating chance pRateProbability of all draws rather
			// than of the remainder.
			lRandomValue -= pPromotionProbability;
			if (lRandomValue < pRateProbability) {
				AppiraterUserDidSignificantEvent(true);
			}	
		}
	}
	
	//-----------------------------------------------------------------
	// share 1. for all platform
	//-----------------------------------------------------------------
	public IEnumerator ShareContentBySinaWeibo(string pImagePath, string pTitle, string pContent) {
		// Each share coroutine resets the shared result after showing the indicator and before
		// subscribing, so a stale result cannot end the wait early.
		StartActivityIndicator(Localization.Localize("txt_loading_info_processing"));
		
		mProcessResult = ProcessResult.None;
		mProcessResultInfo = string.Empty;
		
		// Handlers are attached before the share call so a result raised during that call is not
		// missed.
		CocoCommonAndroid.shareContentSucceeded += ShareContentSucceed;
		CocoCommonAndroid.shareContentCancelled += ShareContentCancelled;
		CocoCommonAndroid.shareContentFailed += ShareContentFailed;
		
		CocoCommonAndroid.ShareContentBySinaWeibo(pImagePath, pContent);
		// Only Android waits for a real plugin callback; other platforms pretend the share
		// succeeded after one second.
		if (Application.platform == RuntimePlatform.Android) {
			while (mProcessResult == ProcessResult.None) {
				yield return new WaitForEndOfFrame();
			}
		} else {
			yield return new WaitForSeconds(1f);
			ShareContentSucceed();
		}
		
		// Handlers are removed before any alert so later share events do not overwrite the result
		// being reported.
		CocoCommonAndroid.shareContentSucceeded -= ShareContentSucceed;
		CocoCommonAndroid.shareContentCancelled -= ShareContentCancelled;
		CocoCommonAndroid.shareContentFailed -= ShareContentFailed;
		
		// The indicator is hidden before the result alert so the mask does not cover it.
		StopActivityIndicator();
		
		// The failure alert appends the plugin's error text; None after the wait means nothing is
		// shown.
		switch (mProcessResult) {
		case ProcessResult.ProcessSucceed:
			yield return StartCoroutine(AlertViewShow(Localization.Localize("txt_prompt_title_info"), Localization.Localize("txt_prompt_info_share_sinaweibo_succeed"), Localization.Localize("txt_prompt_button_ok")));
			
			// With probabilities 0 and 1 the promotion branch is never taken and a rating prompt
			// is requested for effectively every draw.
			ShowPromotionOrRateByProbability(0f, 1f);
			break;
			
		case ProcessResult.ProcessFailed:
			yield return StartCoroutine(AlertViewShow(Localization.Localize("txt_prompt_title_info"), Localization.Localize("txt_prompt_info_share_sinaweibo_failed") + "\n" + mProcessResultInfo, Localization.Localize("txt_prompt_button_ok")));
			break;
			
		case ProcessResult.ProcessCancelled:
			yield return StartCoroutine(AlertViewShow(Localization.Localize("txt_prompt_title_info"), Localization.Localize("txt_prompt_info_share_sinaweibo_cancelled"), Localization.Localize("txt_prompt_button_ok")));
			break;
			
		default:
			break;
		}
	}
	
	public IEnumerator ShareContentByFacebook(string pImagePath, string pTitle, string pContent) {
		StartActivityIndicator(Localization.Localize("txt_loading_info_processing"));
		
		mProcessResult = ProcessResult.None;
		mProcessResultInfo = string.Empty;
		
		CocoCommonAndroid.shareContentSucceeded += ShareContentSucceed;
		CocoCommonAndroid.shareContentCancelled += ShareContentCancelled;
		CocoCommonAndroid.shareContentFailed += ShareContentFailed;
		
		CocoCommonAndroid.ShareContentByFacebook(pImagePath, pContent);
		// Same wait pattern as the Sina Weibo share: poll each frame on Android, simulated success
		// elsewhere.
		if (Application.platform == RuntimePlatform.Android) {
			while (mProcessResult == ProcessResult.None) {
				yield return new WaitForEndOfFrame();
			}
		} else {
			yield return new WaitForSeconds(1f);
			ShareContentSucceed();
		}
		
		CocoCommonAndroid.shareContentSucceeded -= ShareContentSucceed;
		CocoCommonAndroid.shareContentCancelled -= ShareContentCancelled;
		CocoCommonAndroid.shareContentFailed -= ShareContentFailed;
		
		StopActivityIndicator();
		
		switch (mProcessResult) {
		case ProcessResult.ProcessSucceed:
			yield return StartCoroutine(AlertViewShow(Localization.Localize("txt_prompt_title_info"), Localization.Localize("txt_prompt_info_share_facebook_succeed"), Localization.Localize("txt_prompt_button_ok")));
			
			ShowPromotionOrRateByProbability(0f, 1f);
			break;
			
		case ProcessResult.ProcessFailed:
			yield return StartCoroutine(AlertViewShow(Localization.Localize("txt_prompt_title_info"), Localization.Localize("txt_prompt_info_share_facebook_failed") + "\n" + mProcessResultInfo, Localization.Localize("txt_prompt_button_ok")));
			break;
			
		case ProcessResult.ProcessCancelled:
			yield return StartCoroutine(AlertViewShow(Localization.Localize("txt_prompt_title_info"), Localization.Localize("txt_prompt_info_share_facebook_cancelled"), Localization.Localize("txt_prompt_button_ok")));
			break;
			
		default:
			break;
		}
	}
	
	public IEnumerator ShareContentByMail(string pImagePath, string pTitle, string pContent, bool pIsHTML, string pToAddress = null) {
		StartActivityIndicator(Localization.Localize("txt_loading_info_processing"));
		
		mProcessResult = ProcessResult.None;
		mProcessResultInfo = string.Empty;
		
		// Recipient, subject, body, HTML flag and image path are forwarded in that order;
		// pToAddress defaults to null.
		EtceteraAndroid.showEmailComposer(pToAddress, pTitle, pContent, pIsHTML, pImagePath);
		
		// The alert below depends on mProcessResult, which this method set to None above.
		StopActivityIndicator();
		
		switch (mProcessResult) {
		case ProcessResult.ProcessSucceed:
			yield return StartCoroutine(AlertViewShow(Localization.Localize("txt_prompt_title_info"), Localization.Localize("txt_prompt_info_share_mail_succeed"), Localization.Localize("txt_prompt_button_ok")));
			
			ShowPromotionOrRateByProbability(0f, 1f);
			break;
			
		case ProcessResult.ProcessFailed:
			yield return StartCoroutine(AlertViewShow(Localization.Localize("txt_prompt_title_info"), Localization.Localize("txt_prompt_info_share_mail_failed") + "\n" + mProcessResultInfo, Localization.Localize("txt_prompt_button_ok")));
			break;
			
		case ProcessResult.ProcessCancelled:
			yield return StartCoroutine(AlertViewShow(Localization.Localize("txt_prompt_title_info"), Localization.Localize("txt_prompt_info_share_mail_cancelled"), Localization.Localize("txt_prompt_button_ok")));
			break;
			
		default:
			break;
		}
	}
	
	/// <summary>
	/// Handler for the share plugin; setting a non-None result ends the share coroutine's polling
	/// loop.
	/// </summary>
	private void ShareContentSucceed() {
		Debug.Log("GamePluginManager->ShareContentSucceed.");
		
		mProcessResult = ProcessResult.ProcessSucceed;
	}
	
	private void ShareContentCancelled() {
		Debug.Log("GamePluginManager->ShareContentCancelled.");
		
		mProcessResult = ProcessResult.ProcessCancelled;
	}
	
	/// <summary>
	/// Keeps the error text so the failure alert can show it under the localized message.
	/// </summary>
	private void ShareContentFailed(string pError) {
		Debug.Log("GamePluginManager->ShareContentFailed: " + pError);
		
		mProcessResult = ProcessResult.ProcessFailed;
		mProcessResultInfo = pError;
	}
	
	/// <summary>
	/// Public hook for other code to end a pending share as cancelled, which also releases its wait
	/// loop.
	/// </summary>
	public void ShareContentCancelledByUser() {
		ShareContentCancelled();
	}
	
	/// <summary>
	/// After waiting one frame it records a successful verification and reports true to pEndAction,
	/// if given.
	/// </summary>
	public IEnumerator ShowParentalGate(Action<bool> pEndAction) {
		mProcessResult = ProcessResult.None;
		mProcessResultInfo = string.Empty;
		
		yield return null;
		
		// Verification is recorded as passed without any user check.
		ParentalGateVerifyFinished(true);
		
		if (pEndAction != null) {
			pEndAction(mProcessResult == ProcessResult.ProcessSucceed);
		}
	}
	
	/// <summary>
	/// Maps the verification flag to ProcessSucceed or ProcessFailed for ShowParentalGate to read.
	/// </summary>
	private void ParentalGateVerifyFinished(bool pIsVerified) {
		Debug.Log("GamePluginManager->ParentalGateClosed: " + pIsVerified);
		
		mProcessResult = pIsVerified ? ProcessResult.ProcessSucceed : ProcessResult.ProcessFailed;
	}
	
	public void ShowMoreApps(bool pShow) {
	}
	
	public IEnumerator PhotoAlbumSaveImage(string pImagePath) {
		StartActivityIndicator(Localization.Localize("txt_loading_info_processing"));
		
		mProcessResult = ProcessResult.None;
		mProcessResultInfo = string.Empty;
		
		// The save call returns its result directly; the image's file name without extension is
		// passed as the second argument.
		bool lRes = EtceteraAndroid.saveImageToGallery(pImagePath, Path.GetFileNameWithoutExtension(pImagePath));
		
		// Waits one frame so the indicator can be drawn before the result alert.
		yield return null;
		
		// No error text is set here, so the failure alert shows only the localized message.
		mProcessResult = lRes ? ProcessResult.ProcessSucceed : ProcessResult.ProcessFailed;
		
		StopActivityIndicator();
		
		switch (mProcessResult) {
		case ProcessResult.ProcessSucceed:
			yield return StartCoroutine(AlertViewShow(Localization.Localize("txt_prompt_title_info"), Localization.Localize("txt_prompt_info_share_photo_album_succeed"), Localization.Localize("txt_prompt_button_ok")));
			
			ShowPromotionOrRateByProbability(0f, 1f);
			break;
			
		case ProcessResult.ProcessFailed:
			yield return StartCoroutine(AlertViewShow(Localization.Localize("txt_prompt_title_info"), Localization.Localize("txt_prompt_info_share_photo_album_failed") + "\n" + mProcessResultInfo, Localization.Localize("txt_prompt_button_ok")));
			break;
			
		default:
			break;
		}
	}
	
	//utility
	private string mPickedImagePath = null;
	/// <summary>
	/// Opens the album chooser, waits for the chosen path and hands pPhotoAlbumImagePicked a file
	/// URL texture reference, or null on cancel or failure.
	/// </summary>
	public IEnumerator PhotoAlbumPickImage(Vector2 pPosition, Action<TextureRefData> pPhotoAlbumImagePicked) {
		mProcessResult = ProcessResult.None;
		mProcessResultInfo = string.Empty;
		mPickedImagePath = null;
		
		// Subscribed before the prompt so the chooser's result is caught.
		EtceteraAndroidManager.albumChooserPathSucceededEvent += PhotoAlbumChooserSucceededEvent;
		EtceteraAndroidManager.albumChooserCancelledEvent += PhotoAlbumChooserCancelledEvent;
		
		// Cycles 1, 2, ..., 19, 0, so at most 20 distinct picture names are used.
		mLastAlbumImageId = (mLastAlbumImageId + 1)%20;
		// Name is the screenshot file name without extension plus the counter, e.g. a screenshot
		// named "shot.png" with counter 3 gives "shot3".
		string lPictureName = Path.GetFileNameWithoutExtension(MainController.SharedController.ScreenshotPath) + mLastAlbumImageId;
		EtceteraAndroid.promptForPictureFromAlbum(0, 0, lPictureName);
		
		// Android waits for a chooser event; elsewhere a bundled image under the project folder is
		// reported after one second.
		if (Application.platform == RuntimePlatform.Android) {
			while (mProcessResult == ProcessResult.None) {
				yield return new WaitForEndOfFrame();
			}
		} else {
			yield return new WaitForSeconds(1f);
			// Cuts Application.dataPath after its last DirectorySeparatorChar, keeping that
			// separator, to build the base for the test image path.
			string lResourcesPath = Application.dataPath.Substring(0, Application.dataPath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
			PhotoAlbumChooserSucceededEvent(lResourcesPath + "Assets/Game/UIs/dress_bg.png");
		}
		
		EtceteraAndroidManager.albumChooserPathSucceededEvent -= PhotoAlbumChooserSucceededEvent;
		EtceteraAndroidManager.albumChooserCancelledEvent -= PhotoAlbumChooserCancelledEvent;
		
		// Stays null for cancelled or failed picks, which is what the callback receives then.
		TextureRefData lPhotoAlbumTextureData = null;
		if (mProcessResult == ProcessResult.ProcessSucceed) {
			// The second argument is -1 and the path is turned into a file URL.
			lPhotoAlbumTextureData = new TextureRefData("file://" + mPickedImagePath, -1);
		} 
		
		if (pPhotoAlbumImagePicked != null) {
			pPhotoAlbumImagePicked(lPhotoAlbumTextureData);
		}
	}
	
	private void PhotoAlbumChooserCancelledEvent() {
		Debug.Log("GamePluginManager->PhotoAlbumChooserCancelledEvent");
		mProcessResult = ProcessResult.ProcessCancelled;
	}
	
	/// <summary>
	/// An empty or null path counts as a failure, so the callback then gets null.
	/// </summary>
	private void PhotoAlbumChooserSucceededEvent(string pImagePath) {
		Debug.Log("GamePluginManager->PhotoAlbumChooserSucceededEvent: " + pImagePath);
		
		mPickedImagePath = pImagePath;
		
		mProcessResult = string.IsNullOrEmpty (mPickedImagePath) ? ProcessResult.ProcessFailed : ProcessResult.ProcessSucceed;
	}
	
	private string mAlertViewClickedButtonTitle = null;
	private bool mAlertViewIsShowing = false;
	/// <summary>
	/// Shows a one- or two-button native alert, waits for it to close, then tells
	/// pActionOtherButtonClicked whether the pressed button differs from pButtonTitle.
	/// </summary>
	public IEnumerator AlertViewShow(string pTitle, string pContent, string pButtonTitle, string pOtherButtonTitle = null, Action<bool> pActionOtherButtonClicked = null) {
		Debug.Log("GamePluginManager->AlertViewShow: " + pTitle + ", " + pContent + ", " + pButtonTitle + ", " + pOtherButtonTitle);
			
		// Subscribed before showing so a fast click is still received.
		EtceteraAndroidManager.alertButtonClickedEvent += AlertViewButtonClicked;
		EtceteraAndroidManager.alertCancelledEvent += AlertViewCancelled;
		
		// Cleared by the click or cancel handler, which ends the wait below.
		mAlertViewIsShowing = true;
		if (string.IsNullOrEmpty(pOtherButtonTitle)) {
			EtceteraAndroid.showAlert(pTitle, pContent, pButtonTitle);
		} else {
			EtceteraAndroid.showAlert(pTitle, pContent, pButtonTitle, pOtherButtonTitle);
		}
		
		if (Application.platform == RuntimePlatform.Android) {
			while (mAlertViewIsShowing) {
				yield return new WaitForEndOfFrame();
			}
		} else {
			yield return new WaitForSeconds(1f);
			
			// Off Android, a one-button alert always reports pButtonTitle; a two-button one picks
			// either title with equal chance.
			AlertViewButtonClicked(string.IsNullOrEmpty(pOtherButtonTitle) ? pButtonTitle : UnityEngine.Random.value < 0.5f ? pButtonTitle : pOtherButtonTitle);
		}
		
		EtceteraAndroidManager.alertButtonClickedEvent -= AlertViewButtonClicked;
		EtceteraAndroidManager.alertCancelledEvent -= AlertViewCancelled;
		
		if (pActionOtherButtonClicked != null) {
			// A cancelled alert leaves the clicked title null, which differs from pButtonTitle, so
			// the callback receives true just as for the other button.
			pActionOtherButtonClicked (mAlertViewClickedButtonTitle != pButtonTitle);
		}
	}
	
	/// <summary>
	/// Records which title was pressed and ends AlertViewShow's polling loop.
	/// </summary>
	private void AlertViewButtonClicked(string pButtonTitle) {
		Debug.Log(Time.frameCount + "GamePluginManager->AlertViewButtonClicked: " + pButtonTitle);
		
		mAlertViewClickedButtonTitle = pButtonTitle;
		mAlertViewIsShowing = false;
	}
	
	/// <summary>
	/// A null title marks dismissal without a button, which AlertViewShow reports as not the main
	/// button.
	/// </summary>
	private void AlertViewCancelled () {
		Debug.Log(Time.frameCount + "GamePluginManager->AlertViewCancelled. ");
		
		mAlertViewClickedButtonTitle = null;
		mAlertViewIsShowing = false;
	}
	
	//-----------------------------------------------------------------
	// store
	//-----------------------------------------------------------------
	public bool StoreKitIsSupported {
		get {
			// Reflects the current store support flag, which may change after Init as billing
			// events arrive.
			return mIsIAPSupported;
		}
	}
	
	/// <summary>
	/// Purchase result alerts are shown only for the non-Amazon store.
	/// </summary>
	public bool StoreKitShouldShowPrompt {
		get {
			return !mIsAmazonAppStore;
		}
	}
	
	/// <summary>
	/// Queries the store for every product known to DressAssetManager and, on success, copies the
	/// returned prices into those product records.
	/// </summary>
	public IEnumerator StoreKitUpdateProductInfos() {
		StartActivityIndicator(Localization.Localize("txt_loading_info_product_info_updating"));
		
		mProcessResult = ProcessResult.None;
		mProcessResultInfo = string.Empty;
		// Both branches follow the same pattern: subscribe, request by bundle id, poll or
		// simulate, unsubscribe.
		if (mIsAmazonAppStore) {
			AmazonIAPManager.itemDataRequestFinishedEvent += StoreKitAmazonItemDataRequestFinishedEvent;
			AmazonIAPManager.itemDataRequestFailedEvent += StoreKitAmazonItemDataRequestFailedEvent;
			
			// The product list order determines the id array; each entry contributes its bundleId.
			List<DressStoreProductItemData> lProductDatas = DressAssetManager.SharedManager.StoreProductDatas;
			string[] lProductIds = new string[ lProductDatas.Count];
			for (int i = 0; i < lProductIds.Length; i++) {
				lProductIds[i] = lProductDatas[i].bundleId;
			}
			AmazonIAP.initiateItemDataRequest(lProductIds);
			
			// Only Android waits for the real response; elsewhere every product is reported as
			// available after one second.
			if (Application.platform == RuntimePlatform.Android) {
				while (mProcessResult == ProcessResult.None) {
					yield return new WaitForEndOfFrame();
				}
			} else {
				// The test item's fields are fixed except sku, which is set to each product's
				// bundle id before building that product's AmazonItem.
				yield return new WaitForSeconds(1f);
				Hashtable lTestItem = new Hashtable();
				lTestItem.Add("description", "test");
				lTestItem.Add("type", "ENTITLED");
				lTestItem.Add("price", "0.99");
				lTestItem.Add("sku", string.Empty);
				lTestItem.Add("smallIconUrl", "http://");
				lTestItem.Add("title", "TEST");
				
				List<AmazonItem> lAvailableItems = new List<AmazonItem>();
				foreach (DressStoreProductItemData lProductItem in lProductDatas) {
					lTestItem["sku"] = lProductItem.bundleId;
					lAvailableItems.Add(new AmazonItem(lTestItem));
				}
				
				// No skus are reported unavailable in the simulated response.
				StoreKitAmazonItemDataRequestFinishedEvent(new List<string>(), lAvailableItems);
			}
			
			// Removed before prices are copied so a late response cannot change the result.
			AmazonIAPManager.itemDataRequestFinishedEvent -= StoreKitAmazonItemDataRequestFinishedEvent;
			AmazonIAPManager.itemDataRequestFailedEvent -= StoreKitAmazonItemDataRequestFailedEvent;
		} else {
			GoogleIABCustomAndroid.queryInventorySucceededEvent += StoreKitGoogleQueryInventorySucceededEvent;
			GoogleIABCustomAndroid.queryInventoryFailedEvent += StoreKitGoogleQueryInventoryFailedEvent;
			List<DressStoreProductItemData> lProductDatas = DressAssetManager.SharedManager.StoreProductDatas;
			string[] lProductIds = new string [lProductDatas.Count];
			for (int i = 0; i < lProductIds.Length; i++) {
				lProductIds [i] = lProductDatas [i].bundleId;
			}
			
			GoogleIABCustomAndroid.QueryInventory (lProductIds);
			
			if (Application.platform == RuntimePlatform.Android) {
				while (mProcessResult == ProcessResult.None) {
					yield return new WaitForEndOfFrame();
				}
			} else {
				yield return new WaitForSeconds(1f);
				// Appended to each bundle id to form the string SkuInfoFromString parses.
				string lTestItemJson = "[|||]inapp[|||]0.99[|||]TEST[|||]test";
				
				List<GoogleIABCustomSkuInfo> lItemInfos = new List<GoogleIABCustomSkuInfo>();
				foreach (DressStoreProductItemData lProductItem in lProductDatas) {
					GoogleIABCustomSkuInfo lItemInfo = GoogleIABCustomSkuInfo.SkuInfoFromString (lProductItem.bundleId + lTestItemJson);
					// Strings the parser rejects are left out of the simulated list.
					if (lItemInfo != null) {
						lItemInfos.Add(lItemInfo);
					}
				}
				
				// Simulated response contains no existing purchases, so nothing is granted in that
				// case.
				StoreKitGoogleQueryInventorySucceededEvent(new List<GoogleIABCustomPurchase>(), lItemInfos);
			}
			
			GoogleIABCustomAndroid.queryInventorySucceededEvent -= StoreKitGoogleQueryInventorySucceededEvent;
			GoogleIABCustomAndroid.queryInventoryFailedEvent -= StoreKitGoogleQueryInventoryFailedEvent;
		}
		
		// Prices are copied only after a successful query, which is when the handlers have stored
		// the item list.
		if (mProcessResult == ProcessResult.ProcessSucceed) {
			StoreKitUpdateProductItemDatas();
		}
		
		StopActivityIndicator();
	}
	
	public IEnumerator StoreKitPurchaseProduct(string pProductBundleIdentifier) {
		StartActivityIndicator(Localization.Localize("txt_loading_info_processing"));
		
		mProcessResult = ProcessResult.None;
		mProcessResultInfo = string.Empty;
		if (mIsAmazonAppStore) {
			AmazonIAPManager.purchaseSuccessfulEvent += StoreKitAmazonPurchaseSuccessfulEvent;
			AmazonIAPManager.purchaseFailedEvent += StoreKitAmazonPurchaseFailedEvent;
			// Starts the purchase for the given bundle id; the result comes back through the
			// purchase events.
			AmazonIAP.initiatePurchaseRequest (pProductBundleIdentifier);
			
			if (Application.platform == RuntimePlatform.Android) {
				while (mProcessResult == ProcessResult.None) {
					yield return new WaitForEndOfFrame();
				}
			} else {
				yield return new WaitForSeconds(1f);
				
				Hashtable lPurchaseItem = new Hashtable();
				lPurchaseItem.Add("type", "ENTITLED");
				lPurchaseItem.Add("token", "token");
				lPurchaseItem.Add("sku", pProductBundleIdentifier);
				// Off Android the purchase is simulated as a successful receipt for the requested
				// sku.
				StoreKitAmazonPurchaseSuccessfulEvent(new AmazonReceipt(lPurchaseItem));
			}
			
			AmazonIAPManager.purchaseSuccessfulEvent -= StoreKitAmazonPurchaseSuccessfulEvent;
			AmazonIAPManager.purchaseFailedEvent -= StoreKitAmazonPurchaseFailedEvent;
		} else {
			GoogleIABCustomAndroid.purchaseSucceededEvent += StoreKitGooglePurchaseSucceededEvent;
			GoogleIABCustomAndroid.purchaseFailedEvent += StoreKitGooglePurchaseFailedEvent;
			// Google branch uses the same poll-or-simulate wait as the Amazon branch above.
			GoogleIABCustomAndroid.PurchaseProduct(pProductBundleIdentifier);
			
			if (Application.platform == RuntimePlatform.Android) {
				while (mProcessResult == ProcessResult.None) {
					yield return new WaitForEndOfFrame();
				}
			} else {
				yield return new WaitForSeconds(1f);
				// Test purchase string built around the requested bundle id and parsed by
				// PruchaseFromString.
				string lTestTtemJson = "inapp[|||]0[|||]package[|||]" + pProductBundleIdentifier + "[|||]0[|||]1[|||]token[|||]signature";
				StoreKitGooglePurchaseSucceededEvent(GoogleIABCustomPurchase.PruchaseFromString (lTestTtemJson));
			}
			
			GoogleIABCustomAndroid.purchaseSucceededEvent -= StoreKitGooglePurchaseSucceededEvent;
			GoogleIABCustomAndroid.purchaseFailedEvent -= StoreKitGooglePurchaseFailedEvent;
		}
		
		// Indicator is hidden before granting the product and before any alert.
		StopActivityIndicator();
		
		// Grants the content only on success; an Amazon "Already Entitled" error has already been
		// turned into success.
		if (mProcessResult == ProcessResult.ProcessSucceed) {
			DressAssetManager.SharedManager.PurchaseStoreProduct(pProductBundleIdentifier);
		}
		
		// Cancelled and failed purchases still update nothing; the alerts only report them.
		if (StoreKitShouldShowPrompt) {
			switch (mProcessResult) {
			case ProcessResult.ProcessSucceed:
				yield return StartCoroutine(AlertViewShow(Localization.Localize("txt_prompt_title_info"), Localization.Localize("txt_prompt_info_store_purchase_succeed"), Localization.Localize("txt_prompt_button_ok")));
				break;
				
			case ProcessResult.ProcessFailed:
				yield return StartCoroutine(AlertViewShow(Localization.Localize("txt_prompt_title_info"), Localization.Localize("txt_prompt_info_store_purchase_failed") + "\n" + mProcessResultInfo, Localization.Localize("txt_prompt_button_ok")));
				break;
				
			case ProcessResult.ProcessCancelled:
				yield return StartCoroutine(AlertViewShow(Localization.Localize("txt_prompt_title_info"), Localization.Localize("txt_prompt_info_store_purchase_cancelled"), Localization.Localize("txt_prompt_button_ok")));
				break;
				
			default:
				break;
			}
		}
	}
	
	//-----------------------------------------------------------------
	// Restore 
	//-----------------------------------------------------------------
	public bool StoreKitCanRestore {
		get {
			// While this returns false, StoreKitRestore ends at its first step.
			return false;
		}
	}
	
	/// <summary>
	/// Restores purchases only when StoreKitCanRestore allows, then shows an alert for success or
	/// failure.
	/// </summary>
	public IEnumerator StoreKitRestore() {
		if (!StoreKitCanRestore) {
			yield break;
		}
		
		StartActivityIndicator (Localization.Localize("txt_loading_info_processing"));
		
		mProcessResult = ProcessResult.None;
		mProcessResultInfo = string.Empty;
		
		StopActivityIndicator();
		
		switch (mProcessResult) {
		case ProcessResult.ProcessSucceed:
			StoreKitRestoreSavedTransactions();
			yield return StartCoroutine(AlertViewShow(Localization.Localize("txt_prompt_title_info"), Localization.Localize("txt_prompt_info_store_restore_succeed"), Localization.Localize("txt_prompt_button_ok")));
			break;
			
		case ProcessResult.ProcessFailed:
			yield return StartCoroutine(AlertViewShow(Localization.Localize("txt_prompt_title_info"), Localization.Localize("txt_prompt_info_store_restore_failed") + "\n" + mProcessResultInfo, Localization.Localize("txt_prompt_button_ok")));
			break;
			
		default:
			break;
		}
	}
	
	/// <summary>
	/// Set by the Amazon item-data success handler and read by StoreKitUpdateProductItemDatas.
	/// </summary>
	private List<AmazonItem> mStoreKitAmazonProductItems = null;
	
	/// <summary>
	/// Set by the Google inventory success handler and read by StoreKitUpdateProductItemDatas.
	/// </summary>
	private List<GoogleIABCustomSkuInfo> mStoreKitGoogleProductItems = null;
	
	/// <summary>
	/// Copies store prices into matching product records by bundle id and marks the product info as
	/// updated once every product received a price.
	/// </summary>
	private void StoreKitUpdateProductItemDatas() {
		int lUpdateCount = 0;
		List<DressStoreProductItemData> lProductDatas = DressAssetManager.SharedManager.StoreProductDatas;
		if (mIsAmazonAppStore) {
			foreach (AmazonItem lAmazonItem in mStoreKitAmazonProductItems) {
				foreach (DressStoreProductItemData lProductItem in lProductDatas) {
					// A store item updates only the first product whose bundleId equals its sku;
					// items with no match are ignored.
					if (lProductItem.bundleId == lAmazonItem.sku) {
						lProductItem.price = lAmazonItem.price;
						// The currency symbol is cleared, so the price text from the store is
						// shown as received.
						lProductItem.currencySymbol = string.Empty;
						lUpdateCount++;
						
						Debug.Log(lProductItem.bundleId + " - " + lProductItem.currencySymbol + lProductItem.price);
						break;
					}
				}
			}
		} else {
			foreach (GoogleIABCustomSkuInfo lGoogleItem in mStoreKitGoogleProductItems) {
				foreach (DressStoreProductItemData lProductItem in lProductDatas) {
					if (lProductItem.bundleId == lGoogleItem.sku) {
						lProductItem.price = lGoogleItem.price;
						lProductItem.currencySymbol = string.Empty;
						lUpdateCount++;
						
						Debug.Log(lProductItem.bundleId + " - " + lProductItem.currencySymbol + lProductItem.price);
						break;
					}
				}
			}
		}
		
		// With 7 products and 7 matches the flag is set; if one product's sku was missing the
		// count is 6 and the flag stays unchanged.
		if (lUpdateCount >= lProductDatas.Count) {
			MainController.SharedController.StoreProductInfoIsUpdated = true;
		}
	}
	
	private void StoreKitRestoreSavedTransactions() {
	}
	
	//-----------------------------------------------------------------
	// StoreKit events
	//-----------------------------------------------------------------
	private void StoreKitAmazonSdkAvailableEvent (bool pIsTestMode) {
		Debug.Log("GamePluginManager->StoreKitSdkAvailableEvent. isTestMode: " + pIsTestMode);
		
		// Amazon SDK availability reports IAP as supported, whether or not it runs in test mode.
		mIsIAPSupported = true;
	}
	
	private void StoreKitAmazonItemDataRequestFinishedEvent (List<string> pUnavailableSkus, List<AmazonItem> pAvailableItems) {
		Debug.Log("GamePluginManager->StoreKitItemDataRequestFinishedEvent: unavailable skus: " + pUnavailableSkus.Count + ", avaiable items: " + pAvailableItems.Count);
		
		// Saving the available items lets StoreKitUpdateProductItemDatas read them after the wait
		// ends; unavailable skus are only logged.
		mProcessResult = ProcessResult.ProcessSucceed;
		mStoreKitAmazonProductItems = pAvailableItems;
	}
	
	private void StoreKitAmazonItemDataRequestFailedEvent () {
		Debug.Log("GamePluginManager->StoreKitItemDataRequestFailedEvent. ");
		
		mProcessResult = ProcessResult.ProcessFailed;
		// Amazon gives no error text here, so the stored info is null.
		mProcessResultInfo = null;
	}
	
	private void StoreKitAmazonPurchaseSuccessfulEvent (AmazonReceipt pReceipt) {
		Debug.Log("GamePluginManager->StoreKitAmazonPurchaseSuccessfulEvent: " + pReceipt);
		
		mProcessResult = ProcessResult.ProcessSucceed;
	}
	
	private void StoreKitAmazonPurchaseFailedEvent (string pError) {
		Debug.Log("GamePluginManager->StoreKitAmazonPurchaseFailedEvent: " + pError);
		
		//This is apparently a valid use that we're not seeing before Dec 1st-ish 2012
		//http://developer.amazon.com/sdk/android-iap/testing.html
		mProcessResult = pError == "Already Entitled" ? ProcessResult.ProcessSucceed : ProcessResult.ProcessFailed;
		mProcessResultInfo = pError;
	}
	
	/// <summary>
	/// Grants the content for every receipt Amazon reports, then refreshes store labels if the
	/// store scene is open; revoked skus are only logged.
	/// </summary>
	private void StoreKitAmazonPurchaseUpdatesRequestSuccessfulEvent (List<string> pRevokedSkus, List<AmazonReceipt> pReceipts) {
		Debug.Log("GamePluginManager->StoreKitAmazonPurchaseUpdatesRequestSuccessfulEvent. revoked skus: " + pRevokedSkus.Count + ", receipts: " + pReceipts.Count);
		
		foreach (var receipt in pReceipts) {
			Debug.Log(receipt);
			
			DressAssetManager.SharedManager.PurchaseStoreProduct(receipt.sku);
		}
		
		GameSceneManager lCurrSceneManager = MainController.SharedController.CurrSceneManager;
		// Labels are refreshed only when the current scene manager is a StoreSceneManager.
		if (lCurrSceneManager != null && lCurrSceneManager is StoreSceneManager) {
			StoreSceneManager lStoreSceneManager = (StoreSceneManager)lCurrSceneManager;
			lStoreSceneManager.UpdateStoreProductItemPriceLabels();
		}
	}
	
	private void StoreKitAmazonPurchaseUpdatesRequestFailedEvent () {
		Debug.Log("GamePluginManager->StoreKitPurchaseUpdatesRequestFailedEvent");
	}
	
	private void StoreKitGoogleBillingSupportedEvent () {
		Debug.Log("GamePluginManager->StoreKitBillingSupportedEvent");
		mIsIAPSupported = true;
	}
	
	private void StoreKitGoogleBillingNotSupportedEvent (string pError) {
		Debug.Log("GamePluginManager->StoreKitGoogleBillingNotSupportedEvent: " + pError);
		mIsIAPSupported = false;
	}
	
	private void StoreKitGoogleQueryInventorySucceededEvent (List<GoogleIABCustomPurchase> pPurchaseList, List<GoogleIABCustomSkuInfo> pSkuInfoList) {
		Debug.Log("GamePluginManager->StoreKitGoogleQueryInventorySucceededEvent: " + pPurchaseList.Count + " / " + pSkuInfoList.Count);
		
		mProcessResult = ProcessResult.ProcessSucceed;
		// Saved for StoreKitUpdateProductItemDatas, which runs once the waiting coroutine resumes.
		mStoreKitGoogleProductItems = pSkuInfoList;
		
		foreach (GoogleIABCustomPurchase lPurchase in pPurchaseList) {
			Debug.Log(lPurchase);
			
			// Only purchases in state 0 grant their sku; other states are only logged.
			if (lPurchase.purchaseState == 0) { // purchased
				DressAssetManager.SharedManager.PurchaseStoreProduct(lPurchase.sku);
			}
		}
		
		// Refreshes price labels when the store scene is active, as the Amazon updates handler
		// does.
		GameSceneManager lCurrSceneManager = MainController.SharedController.CurrSceneManager;
		if (lCurrSceneManager != null && lCurrSceneManager is StoreSceneManager) {
			StoreSceneManager lStoreSceneManager = (StoreSceneManager)lCurrSceneManager;
			lStoreSceneManager.UpdateStoreProductItemPriceLabels();
		}
	}
	
	/// <summary>
	/// Keeps the error for any caller that reads mProcessResultInfo.
	/// </summary>
	private void StoreKitGoogleQueryInventoryFailedEvent (string pError) {
		Debug.Log("GamePluginManager->StoreKitGoogleQueryInventoryFailedEvent: " + pError);
		
		mProcessResult = ProcessResult.ProcessFailed;
		mProcessResultInfo = pError;
	}
	
	private void StoreKitGooglePurchaseSucceededEvent (GoogleIABCustomPurchase pPurchase) {
		Debug.Log("GamePluginManager->StoreKitGooglePurchaseSucceededEvent: " + pPurchase);
		
		mProcessResult = ProcessResult.ProcessSucceed;
	}
	
	private void StoreKitGooglePurchaseFailedEvent (string pError) {
		Debug.Log("GamePluginManager->StoreKitGooglePurchaseFailedEvent: " + pError);
		
		mProcessResult = ProcessResult.ProcessFailed;
		mProcessResultInfo = pError;
	}
	
	//-----------------------------------------------------------------
	// web view 
	//-----------------------------------------------------------------
	public void WebViewShow(string pUrl) {
		// On Android the page opens in the plugin's web view; on other platforms it opens through
		// Application.OpenURL.
		if (Application.platform == RuntimePlatform.Android) {
			EtceteraAndroid.showWebView(pUrl);
			
			Debug.LogWarning(pUrl);
		} else {
			Application.OpenURL(pUrl);
		}
	}
	
	/// <summary>
	/// Opens pWebUrl through WebViewShow.
	/// </summary>
	public void WebViewShowAppUrl(string pAppUrl, string pWebUrl) {
		WebViewShow(pWebUrl);
	}
	
	public void WebViewShowFacebook() {
		WebViewShowAppUrl(mAppLikeFacebookAppUrl, mAppLikeFacebookWebUrl);
	}
	
	public void WebViewShowTwitter() {
		WebViewShowAppUrl(mAppLikeTwitterAppUrl, mAppLikeTwitterWebUrl);
	}
	
	public void WebViewShowSinaWeibo() {
		WebViewShow(mAppLikeSinaWeiboWebUrl);
	}
	
	public void WebViewShowContest() {
		WebViewShow(mAppContestLinkUrl);
	}
	
	public void WebViewShowPrivacyPolicy() {
		WebViewShow(mAppPrivacyPolicyLinkUrl);
	}
	
	public void MoreGamesViewShow() {
		WebViewShow(mAppMoreGamesLinkUrl);
	}
	
	//-----------------------------------------------------------------
	// rate
	//-----------------------------------------------------------------
	public void AppiraterAppLaunched(bool pCanPromptForRating) {
		// When DressAssetManager reports a version change, the review prompt state is reset before
		// asking again.
		if (DressAssetManager.SharedManager.RecordVersionIsChanged) {
			EtceteraAndroid.resetAskForReview();
		}
		
		if (pCanPromptForRating) {
			// mIsAmazonAppStore is passed so the plugin can target the matching store.
			EtceteraAndroid.askForReview(2, -1, 168, Localization.Localize("txt_app_rate_title"), Localization.Localize("txt_app_rate_content"), mIsAmazonAppStore);
		}
	}
	 
	/// <summary>
	/// Asks for a review immediately when allowed; ShowPromotionOrRateByProbability calls this with
	/// true.
	/// </summary>
	public void AppiraterUserDidSignificantEvent(bool pCanPromptForRating) {
		if (pCanPromptForRating) {
			EtceteraAndroid.askForReviewNow(Localization.Localize("txt_app_rate_title"), Localization.Localize("txt_app_rate_content"), mIsAmazonAppStore);
		}
	}
	
	//-----------------------------------------------------------------
	// local notifications 
	//-----------------------------------------------------------------
	public void InitLocalNotifications(bool pCancelAllOldOnes) {
	}
	
	public void CleanLocalNotifications() {
	}
	
	
	//-----------------------------------------------------------------
	// promotion view 
	//-----------------------------------------------------------------
	public IEnumerator PromotionViewShow(Action pCloseAction = null) {
		// Reset so the wait below ends only on this interstitial's dismiss or load failure.
		mProcessResult = ProcessResult.None;
		mProcessResultInfo = string.Empty;
		
		// Subscribed before showing so a load failure raised during the show call is caught.
		Chartboost.CBManager.didFailToLoadInterstitialEvent += PromotionDidFailToLoadInterstitialEvent;
		Chartboost.CBManager.didDismissInterstitialEvent += PromotionDidDismissInterstitialEvent;
		// The same location string is passed to the plugin and, in the editors, to the simulated
		// dismiss.
		string lLocation = "sessionStart";
		Chartboost.CBBinding.showInterstitial(lLocation);
		// Unlike the other waits this one polls on every non-editor platform; only the Windows and
		// macOS editors simulate a dismissal.
		if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor) {
			while (mProcessResult == ProcessResult.None) {
				yield return new WaitForEndOfFrame();
			}
		} else {
			yield return new WaitForSeconds(1f);
			PromotionDidDismissInterstitialEvent(lLocation);
		}
		
		Chartboost.CBManager.didFailToLoadInterstitialEvent -= PromotionDidFailToLoadInterstitialEvent;
		Chartboost.CBManager.didDismissInterstitialEvent -= PromotionDidDismissInterstitialEvent;
		
		// Called whether the interstitial was dismissed or failed to load.
		if (pCloseAction != null) {
			pCloseAction();
		}
	}
	
	public void PromotionViewClose() {
		// Dismisses a visible interstitial through the plugin's back handling.
		if (Chartboost.CBBinding.isImpressionVisible()) {
			Chartboost.CBBinding.onBackPressed();
		}
		
		// Always runs, even when no interstitial was visible.
		MainController.SharedController.PopupEaseMask(Color.clear, 0.3f, false);
	}
	
	private void PromotionDidFailToLoadInterstitialEvent(string pLocation, Chartboost.CBManager.CBImpressionError pError) {
		Debug.Log(this.GetType() + "->PromotionDidFailToLoadInterstitialEvent: location: " + pLocation + ", error: " + pError);
        
		mProcessResult = ProcessResult.ProcessFailed;
		// Stored as "[location]: error", e.g. "[sessionStart]: " followed by the error value.
		mProcessResultInfo = "[" + pLocation + "]: " + pError;
    }
	
	/// <summary>
	/// A dismissal counts as success and stores the location as the result info.
	/// </summary>
	private void PromotionDidDismissInterstitialEvent(string pLocation) {
		Debug.Log(this.GetType() + "->PromotionDidDismissInterstitialEvent: location: " + pLocation);
        
		mProcessResult = ProcessResult.ProcessSucceed;
		mProcessResultInfo = pLocation;
    }
}
