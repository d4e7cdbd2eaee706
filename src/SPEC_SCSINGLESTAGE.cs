/// <summary>
/// Holds one stage row: ten integer settings, four resource-name strings, a flow index, an fWindMin
/// to fWindMax pair and three 3-slot integer arrays. The constructor zeroes the numbers and sets
/// the strings empty.
/// </summary>
public  class SPEC_SCSINGLESTAGE
{
	public int nIndex ;
	public int nString ;
	public int nCostIndex ;
	public int nCost ;
	public int nUseRifel ;
	public int nLimitTime ;
	public int nLimitRound ;
	public int nAddRoundCostIndex ;
	public int nAddRoundCost ;
	public int nAddRound ;

	public string strBGMName ;
	public string strImgBGName ;
	public string strImgBGAtlasName ;
	public string strBFName2 ;

	public int nFlowIndex ;

	public float fWindMin ; 
	public float fWindMax ;

	/// <summary>
	/// Each of these three arrays has exactly 3 slots, fixed by its initializer, and the
	/// constructor loop depends on that length.
	/// </summary>
	public int[] nClearPoint = new int[3] ;
	public int[] nGetGold = new int[3] ;
	public int[] nGetExp = new int[3] ;

    public SPEC_SCSINGLESTAGE()
    {
        nIndex = 0;
        nString = 0;
        nCostIndex = 0;
        nCost = 0;
        nUseRifel = 0;
        nLimitTime = 0;
        nLimitRound = 0;
        nAddRoundCostIndex = 0;
        nAddRoundCost = 0;
        nAddRound = 0;
        strBGMName = string.Empty;
        strImgBGName = string.Empty;
        strImgBGAtlasName = string.Empty;
        strBFName2 = string.Empty;
        nFlowIndex = 0;
        fWindMin = 0.0f;
        fWindMax = 0.0f;
        // The bound 3 must match all three array initializers: a larger value throws
        // IndexOutOfRangeException, and a smaller one leaves later slots unset.
        for (int i = 0; i < 3; i++)
        {
            nClearPoint[i] = 0;
            nGetGold[i] = 0;
            nGetExp[i] = 0;
        }
    }
};
