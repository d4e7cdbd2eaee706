/// <summary>
/// Pairs a string ID with 13 text slots, whose elements start null, and an nCloseFlag that starts
/// at 1 rather than 0.
/// </summary>
public  class SPEC_SCERRORSTRING
{
	public int nStringID ;
	public string[] strTextValue = new string[13] ;
	public int nCloseFlag ;

    public SPEC_SCERRORSTRING()
    {
        nStringID = 0;
        nCloseFlag = 1;
    }
};
