/// <summary>
/// Inventory tab numbers; a tab shows the weapons whose nType equals it.
/// </summary>
public static class INVENTORY_WEAPON_TYPE
{
	public const int AR_WEAPON = 1;
}
