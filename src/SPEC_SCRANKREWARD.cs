/// <summary>
/// Holds one row with a group index, an nMinRanking to nMaxRanking pair, a reward count and three
/// reward triples of item type, item index and count, suffixed 01 to 03. The constructor zeroes all
/// fourteen fields.
/// </summary>
public  class SPEC_SCRANKREWARD
{
	public int nIndex ;
	public int nGroupIndex ;
	public int nMinRanking ;
	public int nMaxRanking ;
	public int nRewardCount ;
	public int nItemType01 ;
	public int nItemIndex01 ;
	public int nCount01 ;
	public int nItemType02 ;
	public int nItemIndex02 ;
	public int nCount02 ;
	public int nItemType03 ;
	public int nItemIndex03 ;
	public int nCount03 ;

    public SPEC_SCRANKREWARD()
    {
        nIndex = 0;
        nGroupIndex = 0;
        nMinRanking = 0;
        nMaxRanking = 0;
        nRewardCount = 0;
        nItemType01 = 0;
        nItemIndex01 = 0;
        nCount01 = 0;
        nItemType02 = 0;
        nItemIndex02 = 0;
        nCount02 = 0;
        nItemType03 = 0;
        nItemIndex03 = 0;
        nCount03 = 0;
    }
};
