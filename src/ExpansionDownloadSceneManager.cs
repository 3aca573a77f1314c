/*
 * On Android, makes sure the Google Play expansion (OBB) file is present before loading the next
 * scene, polling every half second after requesting a download; other platforms go straight to the
 * game. It also stretches a child background texture over the screen, cropping its UVs to keep the
 * aspect ratio, and unloads that texture when destroyed.
 */
using UnityEngine;

public class ExpansionDownloadSceneManager : MonoBehaviour
{
	private UITexture mBgUiTexture;
	
	void Start()
	{
		InitUI();
		StartCoroutine(DownloadExpansion());
	}

	void OnDestroy()
	{
		CleanUI();
	}
	
	
	private System.Collections.IEnumerator DownloadExpansion()
	{
		if(RuntimePlatform.Android != Application.platform)
		{
			StartGame();	
			yield break;
		}

		if(!GooglePlayDownloader.RunningOnAndroid())
		{
			ExitGame();
			yield break;
		}
	
		GooglePlayDownloader.Init(GamePluginManager.AppPublicKey);
		string expPath = GooglePlayDownloader.GetExpansionFilePath();
		if (expPath == null)
		{
			ExitGame();
			yield break;
		}
		
		if (GooglePlayDownloader.GetMainOBBPath(expPath) != null)
		{
			StartGame();
			yield break;
		}
 
		// expansion not yet downloaded, try fetching it
		GooglePlayDownloader.FetchOBB(); 
		// There is no timeout, so the coroutine waits for as long as the main OBB path stays null.
		while (GooglePlayDownloader.GetMainOBBPath(expPath) == null)
		{
		    yield return new WaitForSeconds(0.5f);
		}
		StartGame();
	}
	
	private void StartGame()
	{
		// Loads the scene at build index 1.
		Application.LoadLevel(1);
	}
 	
	private void ExitGame()
	{
		Application.Quit();
	}
	
	
	private void InitUI()
	{	
		mBgUiTexture = GetComponentInChildren<UITexture>();
		if(null == mBgUiTexture)
		{
			return;
		}
		
		Vector3 scale = Vector3.one;
		scale.x = Screen.width;
		scale.y = Screen.height;
		mBgUiTexture.transform.localScale = scale;
		
		Texture texture = mBgUiTexture.mainTexture; 
		float screenRatio = Mathf.Abs(scale.x/scale.y);
		float textureRatio = (float)(texture.width) / (float)(texture.height);
		
		// Example: a 1920x1080 screen (ratio 1.78) with a 1024x1024 texture (ratio 1) gives v =
		// 0.5625, showing the middle band starting at 0.21875.
		if(screenRatio > textureRatio)
		{	
			float v = textureRatio/screenRatio;
			mBgUiTexture.uvRect = new Rect(0.0f,(1.0f-v)/2, 1.0f, v);
		}
		else
		{
			float u = screenRatio/textureRatio;
			mBgUiTexture.uvRect = new Rect((1.0f-u)/2,0.0f, u, 1.0f);
		}
	}
	
	private void CleanUI()
	{
		if(null == mBgUiTexture)
		{
			return;
		}
		
		Texture texture = mBgUiTexture.mainTexture;
		mBgUiTexture.mainTexture = null;
		Resources.UnloadAsset(texture);		
	}
}
