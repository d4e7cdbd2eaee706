/// <summary>
/// The server's shop_type codes, as sent by SCGetShopList and echoed in its reply: 4 gold (the gold
/// shop of the stage info screen), 6 package (the lobby), 12 weapon draw (the draw movie plays).
/// </summary>
public enum T_SHOP_TYPE
{
	GOLD = 4,
	GEM = 5,
	PACKAGE = 6,
	TITLE = 7,
	WEAPON = 12
}
