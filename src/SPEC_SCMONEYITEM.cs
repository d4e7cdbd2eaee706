/// <summary>
/// Holds an index, an item type and three icon names by size. The constructor sets the numbers to
/// zero and the names to empty strings.
/// </summary>
public  class SPEC_SCMONEYITEM
{
	public int nIndex ;
	public int nItemType ;
	public string strSmallIcon;
    public string strMiddleIcon;
	public string strLargeIcon;

    public SPEC_SCMONEYITEM()
    {
        nIndex = 0;
        nItemType = 0;
        strSmallIcon = string.Empty;
        strMiddleIcon = string.Empty;
        strLargeIcon = string.Empty;
    }
};
