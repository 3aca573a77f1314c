using UnityEngine;

/// <summary>
/// Dress HUD button item.
/// </summary>
[AddComponentMenu("Game/UI/Dress Item - (Button) Hud Button")]
public class UIDressHudButtonItem : UIDressButtonItem
{
	/// <summary>
	/// The scene managers switch on this value to choose the button's action.
	/// </summary>
	public GameHudButtonId buttonId;
}
