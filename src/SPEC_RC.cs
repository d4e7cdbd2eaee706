/// <summary>
/// Spec table keys of SpecManager.
/// </summary>
public static class SPEC_RC
{
	public const string SPEC_SCWEAPONITEM = "SPEC_SCWEAPONITEM";
}
