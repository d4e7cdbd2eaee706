/// <summary>
/// Holds one row with four header integers and five numbered item slots, each a triple of item
/// type, item index and count, suffixed 01 to 05. All nineteen fields start at zero. nTotalCount is
/// its own field: nothing in this class derives it from, or keeps it in step with, how many triples
/// are filled.
/// </summary>
public  class SPEC_SCPACKAGE
{
	public int nIndex ;
    public int nName;
	public int nExplanation ;
	public int nTotalCount ;
	public int nItemType01 ;
	public int nItemIndex01 ;
	public int nCount01 ;
	public int nItemType02 ;
	public int nItemIndex02 ;
	public int nCount02 ;
	public int nItemType03 ;
	public int nItemIndex03 ;
	public int nCount03 ;
	public int nItemType04 ;
	public int nItemIndex04 ;
	public int nCount04 ;
	public int nItemType05 ;
	public int nItemIndex05 ;
	public int nCount05 ;

    public SPEC_SCPACKAGE()
    {
        nIndex = 0;
        nName = 0;
        nExplanation = 0;
        nTotalCount = 0;
        nItemType01 = 0;
        nItemIndex01 = 0;
        nCount01 = 0;
        nItemType02 = 0;
        nItemIndex02 = 0;
        nCount02 = 0;
        nItemType03 = 0;
        nItemIndex03 = 0;
        nCount03 = 0;
        nItemType04 = 0;
        nItemIndex04 = 0;
        nCount04 = 0;
        nItemType05 = 0;
        nItemIndex05 = 0;
        nCount05 = 0;
    }
};
