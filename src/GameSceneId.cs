/// <summary>
/// Scene identifiers, with None first at zero, ahead of every real scene.
/// </summary>
public enum GameSceneId
{
	None,
	Splash,
	Main,
	Dress,
	Store,
	ImagePhoto,
	CameraPhoto
}
