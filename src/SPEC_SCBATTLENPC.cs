/// <summary>
/// Holds one record of four integer fields, two weapon numbers and two strings. The constructor
/// zeroes every number and sets both strings to empty rather than null.
/// </summary>
public  class SPEC_SCBATTLENPC
{
	public int nIndex ;
	public string strName ;
	public int nWin ;
	public int nLose ;
	public string strPhoto ;
	public int nGameType1Weapon ;
	public int nGameType2Weapon ;

    public SPEC_SCBATTLENPC()
    {
        nIndex = 0;
        strName = string.Empty;
        nWin = 0;
        nLose = 0;
        strPhoto = string.Empty;
        nGameType1Weapon = 0;
        nGameType2Weapon = 0;
    }
};
