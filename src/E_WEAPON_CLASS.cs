/// <summary>
/// Weapon class, with the values of SCDEFINE.WeaponType (the inventory tab numbers).
/// </summary>
public enum E_WEAPON_CLASS
{
	RIFLE = 1,
	SNIPER
}
