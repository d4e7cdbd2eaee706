/// <summary>
/// Pairs an index with a fixed 13-slot strDesc array whose elements start null.
/// </summary>
public  class SPEC_SCSTRING
{
	public int nIndex ;
	public string[] strDesc = new string[13] ;

    public SPEC_SCSTRING()
    {
        nIndex = 0;
    }
};
