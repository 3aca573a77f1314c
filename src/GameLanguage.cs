/// <summary>
/// The game's languages, numbered from zero in declaration order.
/// </summary>
public enum GameLanguage
{
	English,
	ChineseSimplified,
	Japanese,
	Korean
}
