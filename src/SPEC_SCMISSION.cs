/// <summary>
/// Holds one row with six header integers and three numbered reward slots, each a triple of item
/// type, item index and count, suffixed 01 to 03. The constructor zeroes all fifteen fields, so an
/// unused slot reads as type 0, index 0 and count 0.
/// </summary>
public  class SPEC_SCMISSION
{
	public int nIndex ;
    public int nName;
	public int nDesc ;
	public int nClearType ;
	public int nClearCount ;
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

    public SPEC_SCMISSION()
    {
        nIndex = 0;
        nName = 0;
        nDesc = 0;
        nClearType = 0;
        nClearCount = 0;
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
