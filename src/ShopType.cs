/// <summary>
/// Shop tab to open, stored in GAMEDATA.OPEN_SHOP_TYPE and sent as the server's shop_type code
/// (same codes as T_SHOP_TYPE).
/// </summary>
public enum ShopType
{
	NONE = 0,
	GOLD = 4,
	DIAMOND = 5,
	PACKAGE = 6,
	WEAPON_LOTTERY = 12
}
