/// <summary>
/// Three gift menu modes, numbered 0 to 2 in declared order.
/// </summary>
public enum GiftMenuType
{
	NONE,
	SEND,
	REQUEST
}
