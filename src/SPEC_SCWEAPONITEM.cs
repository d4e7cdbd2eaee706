/// <summary>
/// Holds one weapon row: integer IDs and a grade, icon and aim image names, four stats that each
/// store a base, a Max and an UpValue float, an integer durability triple in the same pattern, a
/// charge item type, item and fee, and shot effect and sound settings. The constructor sets numbers
/// to zero and names to empty strings.
/// </summary>
public class SPEC_SCWEAPONITEM
{
	public int nIndex ;
    public int nName ;
	public int nExplanation ;
	public int nType ;
	public int nWeaponGrade ;
	public int nGachaRate ;

	public string strIcon ;
	public string strAimAtlas ;
	public string strAimImage ;

	/// <summary>
	/// Each stat below comes as a base, Max and UpValue set. Nothing in this class applies UpValue
	/// or clamps the base to Max.
	/// </summary>
	public float fAimTime ;
	public float fAimTimeMax ;
	public float fAimTimeUpValue ;
	public float fStability ;
	public float fStabilityMax ;
	public float fStabilityUpValue ;
	public float fMOA ;
	public float fMOAMax ;
	public float fMOAUpValue ;
	public float fAimingDistance ;
	public float fAimingDistanceMax ;
	public float fAimingDistanceUpValue ;

	/// <summary>
	/// Durability follows the same base, Max and UpValue pattern, but as integers rather than
	/// floats.
	/// </summary>
	public int nDurability ;
	public int nDurabilityMax ;
	public int nDurabilityUpValue ;

	public int nChargeItemType ;
	public int nChargeItem ;
	public int nChargefee ;

	public string strGetIcon ;
	public string strShotEffect ;

	public int nShotEffectPositionX ;
	public int nShotEffectPositionY ;

	public int nAimPositionY ;
			
	public string strShotSoundName;
	public string strReloadSoundName;

    public SPEC_SCWEAPONITEM()
    {
        nIndex = 0;
        nName = 0;
        nExplanation = 0;
        nType = 0;
        nWeaponGrade = 0;
        strIcon = string.Empty;
        strAimAtlas = string.Empty;
        strAimImage = string.Empty;
        fAimTime = 0.0f;
        fAimTimeMax = 0.0f;
        fAimTimeUpValue = 0.0f;
        fStability = 0.0f;
        fStabilityMax = 0.0f;
        fStabilityUpValue = 0.0f;
        fMOA = 0.0f;
        fMOAMax = 0.0f;
        fMOAUpValue = 0.0f;
        fAimingDistance = 0.0f;
        fAimingDistanceMax = 0.0f;
        fAimingDistanceUpValue = 0.0f;
        nDurability = 0;
        nDurabilityMax = 0;
        nDurabilityUpValue = 0;
        nChargeItemType = 0;
        nChargeItem = 0;
        nChargefee = 0;
        strGetIcon = string.Empty;
        strShotEffect = string.Empty;
        nShotEffectPositionX = 0;
        nShotEffectPositionY = 0;
        nAimPositionY = 0;
        strShotSoundName = string.Empty;
    }
};
