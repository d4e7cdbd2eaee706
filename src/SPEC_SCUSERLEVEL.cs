/// <summary>
/// Holds an index, a level and an nMinEXP to nMaxEXP pair, all zero when new.
/// </summary>
public  class SPEC_SCUSERLEVEL
{
    public int nIndex;
    public int nLevel;
    public int nMinEXP;
    public int nMaxEXP;
    public SPEC_SCUSERLEVEL()
    {
        nIndex = 0;
        nLevel = 0;
        nMinEXP = 0;
        nMaxEXP = 0;
    }
};
