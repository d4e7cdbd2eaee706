/// <summary>
/// What a watched ad pays. FREECOIN is the name the free coin screen passes and FREE_COIN the one
/// the ads manager tests; they are one value.
/// </summary>
public enum ADViewType
{
	FREE_COIN,
	FREECOIN = FREE_COIN,
	ADD_GAME_REWARD
}
