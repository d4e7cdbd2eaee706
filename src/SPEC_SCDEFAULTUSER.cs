/// <summary>
/// Holds one row of six integer fields: an index and five nStandard values. The constructor sets
/// each to zero, so every field reads zero until it is assigned.
/// </summary>
public  class SPEC_SCDEFAULTUSER
{
    public int nIndex;
	public int nStandardWeapon;
	public int nStandardGold;
	public int nStandardDia;
	public int nStandardTitleImage;
	public int nStandardChatting ;
    public SPEC_SCDEFAULTUSER()
    {
        nIndex = 0;
        nStandardWeapon = 0;
        nStandardGold = 0;
        nStandardDia = 0;
        nStandardTitleImage = 0;
        nStandardChatting = 0;
    }
};
