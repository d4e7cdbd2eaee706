/// <summary>
/// goods_type of a shop item; only the title type is tested.
/// </summary>
public enum T_REWARD_TYPE
{
	TITLE = 9
}
