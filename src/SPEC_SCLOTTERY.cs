/// <summary>
/// Holds one row of ten integer fields and two strings: a group and order, a rate, an nMinAngle to
/// nMaxAngle pair, and an item type, index and count. The constructor zeroes every number and
/// leaves both strings empty rather than null.
/// </summary>
public  class SPEC_SCLOTTERY
{
	public int nIndex ;
	public int nGroupIndex ;
	public int nOrder ;
	public int nHighgoods ;
	public int nRate ;
	public int nMinAngle ;
	public int nMaxAngle ;
	public int nItemType ;
	public int nItemIndex ;
	public int nCount ;
	public string strImage ;
	public string strColor ;

    public SPEC_SCLOTTERY()
    {
        nIndex = 0;
        nGroupIndex = 0;
        nOrder = 0;
        nHighgoods = 0;
        nRate = 0;
        nMinAngle = 0;
        nMaxAngle = 0;
        nItemType = 0;
        nItemIndex = 0;
        nCount = 0;
        strImage = string.Empty;
        strColor = string.Empty;
    }
};
