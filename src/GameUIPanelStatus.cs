/// <summary>
/// A panel's display states, numbered from zero in order from Hide to Disappear.
/// </summary>
public enum GameUIPanelStatus
{
	Hide,
	Appear,
	Show,
	Disappear
}
