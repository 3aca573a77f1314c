/// <summary>
/// Store product identifiers, with All first at zero, ahead of the rest.
/// </summary>
public enum GameStoreProductId
{
	All,
	Casual,
	Fashion,
	Fairytale,
	Wedding,
	Fun,
	Uniform
}
