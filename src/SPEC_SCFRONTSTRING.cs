/// <summary>
/// Pairs a string ID with a fixed 13-slot text array whose elements start null.
/// </summary>
public  class SPEC_SCFRONTSTRING
{
	public int nStringID ;
	public string[] strTextValue = new string[13] ;

    public SPEC_SCFRONTSTRING()
    {
        nStringID = 0;
    }
};
