/// <summary>
/// Identifiers of the HUD buttons, grouped by the screen prefix before the underscore. Values run
/// from zero in order, so inserting one renumbers every later button.
/// </summary>
public enum GameHudButtonId
{
	Main_Start,
	Main_Music,

	Info_Main,
	Info_Store,
	Info_Option,
	Info_Music,
	Info_Facebook,
	Info_Twitter,
	Info_MoreGames,
	Info_SinaWeibo,
	Info_Contest,

	Scene_Dress,
	Scene_PhotoImage,
	Scene_PhotoCamera,

	Store_Back,
	Store_Restore,
	Store_Preview_Buy,
	Store_Preview_Close,

	Photo_Shoot,
	Photo_Pose,
	Photo_Effect,
	Photo_SwitchCamera,
	Photo_PrevBackground,
	Photo_NextBackground,
	Photo_Album,

	Share_PhotoAlbum,
	Share_Mail,
	Share_Contest,
	Share_Facebook,
	Share_SinaWeibo
}
