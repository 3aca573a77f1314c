/// <summary>
/// Two kinds of dress effect, valued 0 and 1 in declaration order.
/// </summary>
public enum GameDressEffectType
{
	Suit,
	Dressed
}
