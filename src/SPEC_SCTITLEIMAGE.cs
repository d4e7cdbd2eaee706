/// <summary>
/// Pairs an index with a resource name string that is empty rather than null when new.
/// </summary>
public  class SPEC_SCTITLEIMAGE
{
	public int nIndex ;
	public string strResource ;

    public SPEC_SCTITLEIMAGE()
    {
        nIndex = 0;
        strResource = string.Empty;
    }
};
