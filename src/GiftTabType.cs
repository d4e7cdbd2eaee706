/// <summary>
/// Two gift screen tabs, numbered 0 and 1 in declared order.
/// </summary>
public enum GiftTabType
{
	GIFT,
	MESSAGE
}
