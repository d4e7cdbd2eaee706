/// <summary>
/// Holds an index, name and description numbers, an nMinLevel to nMaxLevel pair and a reward index,
/// all zero when new.
/// </summary>
public  class SPEC_SCRANKLEAGUE
{
    public int nIndex;
    public int nName;
    public int nDesc;
    public int nMinLevel;
    public int nMaxLevel;
    public int nRewardIndex;
    public SPEC_SCRANKLEAGUE()
    {
        nIndex = 0;
        nName = 0;
        nDesc = 0;
        nMinLevel = 0;
        nMaxLevel = 0;
        nRewardIndex = 0;
    }
};
