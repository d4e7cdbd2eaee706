/// <summary>
/// price_goods_type of a shop item: the goods type paid with, or FREE.
/// </summary>
public enum T_PAYMENT_TYPE
{
	GOLD = 2,
	DIA = 3,
	FREE = 10
}
