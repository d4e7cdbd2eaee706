/// <summary>
/// Holds seven integer fields for one row, from nIndex through nAppearCycle. The constructor sets
/// each to zero, so an unfilled object reads as all zeros.
/// </summary>
public  class SPEC_SCFREECOIN
{
	public int nIndex ;
    public int nName;
	public int nFreeCoinType ;
	public int nItemType ;
	public int nItemIndex ;
	public int nCount ;
	public int nAppearCycle ;

    public SPEC_SCFREECOIN()
    {
        nIndex = 0;
        nName = 0;
        nFreeCoinType = 0;
        nItemType = 0;
        nItemIndex = 0;
        nCount = 0;
        nAppearCycle = 0;
    }
};
