using UnityEngine;

/// <summary>
/// The game's two levels, built as the engine player would load them from the game's scenes:
/// level 0 checks the expansion file, level 1 holds the main controller and the objects that it
/// looks up by tag.
/// </summary>
public static class Levels
{
	public const int UILayer = 8;

	// The character's skeleton: the names the model packs bind their bones to.
	static readonly string[] BoneNames = { "Bip01", "Bip01 Pelvis", "Bip01 Spine", "Bip01 Head", "Bip01 L Foot", "Bip01 R Foot" };

	// Every clip the game names: the basic idles (DressAssetManager) and the catalogue's
	// special and additive animations.
	static readonly string[] ClipNames = {
		"daiji_01", "daiji_02", "daiji_03", "daiji_04", "daiji_05", "daiji_06", "daiji_07", "daiji_08",
		"daiji_09", "daiji_10", "daiji_11", "daiji_12", "daiji_13",
		"daiji_bag_01", "daiji_bag_02", "daiji_bag_03", "daiji_bag_04", "daiji_dress_01", "daiji_dress_02", "tiptoe_01" };

	public static void BuildExpansionLevel()
	{
		GameObject root = new GameObject("ExpansionDownload");
		root.AddComponent<ExpansionDownloadSceneManager>();
		GameObject background = Child(root, "Background", UILayer);
		background.AddComponent<UITexture>().mainTexture = new Texture2D(1024, 768);
	}

	public static void BuildMainLevel()
	{
		NewMainCamera(new Vector3(0f, 1f, -10f));

		GameObject content = new GameObject("Scene_Content_Root");
		content.tag = "Scene_Content_Root";
		GameObject characterRoot = Child(content, "Scene_Character_Root", 0);
		characterRoot.tag = "Scene_Character_Root";
		characterRoot.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
		characterRoot.GetComponent<BoxCollider>().center = new Vector3(0f, 1f, 0f);
		GameObject backgroundRoot = Child(content, "Scene_Background_Root", 0);
		backgroundRoot.tag = "Scene_Background_Root";
		backgroundRoot.transform.localPosition = new Vector3(0f, 0f, 5f);
		backgroundRoot.AddComponent<BoxCollider>().size = new Vector3(20f, 15f, 0f);

		GameObject character = Child(characterRoot, "Character", 0);
		character.tag = "Player";
		Animation animation = character.AddComponent<Animation>();
		foreach (string clipName in ClipNames)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = clipName;
			clip.length = 2f;
			clip.wrapMode = WrapMode.Once;
			animation.AddClip(clip, clipName);
		}
		GameObject bone = character;
		foreach (string boneName in BoneNames)
		{
			bone = Child(bone, boneName, 0);
		}
		GameObject shadow = Child(character, "Shadow", 0);
		shadow.AddComponent<MeshRenderer>();
		shadow.AddComponent<GameSceneCharacterShadow>().followingRootTrans = character.transform.Find("Bip01");

		GameObject effect = Child(characterRoot, "Scene_Character_ParticleEffect", 0);
		effect.tag = "Scene_Character_ParticleEffect";
		effect.AddComponent<ParticleSystem>().playOnAwake = false;
		effect.AddComponent<AudioSource>();

		Camera uiCamera = NewUICamera();
		GameObject popupRoot = Child(uiCamera.gameObject, "UIPopup_Root", UILayer);
		popupRoot.tag = "UIPopup_Root";
		GameObject popupMask = Child(uiCamera.gameObject, "UIPopup_Mask", UILayer);
		popupMask.tag = "UIPopup_Mask";
		popupMask.AddComponent<UITexture>().mainTexture = new Texture2D(2, 2);
		popupMask.AddComponent<BoxCollider>().size = new Vector3(Screen.width, Screen.height, 0f);
		popupMask.AddComponent<UIScreenMask>();

		// The controller wakes once its fields are set, as a scene's objects do.
		GameObject controllerObject = new GameObject("MainController");
		controllerObject.SetActive(false);
		controllerObject.AddComponent<AudioSource>();
		MainController controller = controllerObject.AddComponent<MainController>();
		controller.bgMusicNames = new[] { "game_bg_music" };
		controller.dressFlashEffectObjectPrefab = Resources.Load("dress_flash_effect", typeof(GameObject)) as GameObject;
		controllerObject.SetActive(true);
	}

	/// <summary>The perspective camera that draws the scene, every layer but the UI's.</summary>
	public static Camera NewMainCamera(Vector3 pPosition)
	{
		Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
		camera.gameObject.tag = "MainCamera";
		camera.fieldOfView = 30f;
		camera.cullingMask = ~(1 << UILayer);
		camera.transform.position = pPosition;
		return camera;
	}

	/// <summary>The UI's orthographic camera: one unit a pixel, origin at the screen's centre.</summary>
	public static Camera NewUICamera()
	{
		Camera camera = new GameObject("UI Camera").AddComponent<Camera>();
		camera.gameObject.layer = UILayer;
		camera.orthographic = true;
		camera.orthographicSize = Screen.height / 2f;
		camera.nearClipPlane = -10f;
		camera.cullingMask = 1 << UILayer;
		camera.depth = 1f;
		return camera;
	}

	public static GameObject Child(GameObject pParent, string pName, int pLayer)
	{
		GameObject child = new GameObject(pName);
		child.layer = pLayer;
		child.transform.parent = pParent.transform;
		return child;
	}
}
