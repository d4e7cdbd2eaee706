/// <summary>
/// Holds an index and start and end season values stored as strings, both empty when new.
/// </summary>
public  class SPEC_SCRANKSEASON
{
	public int nIndex ;
	public string strStartSeason ;
	public string strEndSeason ;

    public SPEC_SCRANKSEASON()
    {
        nIndex = 0;
        strStartSeason = string.Empty;
        strEndSeason = string.Empty;
    }
};
