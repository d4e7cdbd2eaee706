/// <summary>
/// Holds one world row: eleven integer settings, eight image, sound and prefab name strings, five
/// parallel 5-slot arrays for target images, positions, scales and sounds, an fMOAMin to fMOAMax
/// pair and an nRecoverNeedDiamond count. The constructor zeroes the numbers and sets all strings,
/// including every string array slot, to empty.
/// </summary>
public  class SPEC_SCWORLD
{
	public int nIndex ;
    public int nName ;
	public int nDesc ;
	public int nEnterLevel ;
	public int nEnterPriceType ;
	public int nEnterPrice ;
	public int nWinningPrice ;
	public int nDefeatPrice ;
	public int nTakenEXP ;
	public int nTax ;
	public int nGameType ;

	public string strImgStageSelectTopAtlas ;
	public string strImgStageSelectTopImage ;
	public string strImgStageSelectBodyAtlas ;
	public string strImgStageSelectBodyImage ;
	public string strImgBGName ;
	public string strImgBGAtlasName ;
	public string strBGMName ;
	public string strPrefabBGName ;

	/// <summary>
	/// These five arrays share length 5 and are filled in the same constructor loop, so slot i is
	/// set in all of them together.
	/// </summary>
	public string[] strImgTargetName = new string[5] ;
	public int[] nImgTargetPositionX = new int[5] ;
	public int[] nImgTargetPositionY = new int[5] ;
	public float[] fImgTargetScale = new float[5] ;
	public string[] strTargetSound = new string[5] ;
	public float fMOAMin ;
	public float fMOAMax ;

	public int nRecoverNeedDiamond ;

    public SPEC_SCWORLD()
    {
        nIndex = 0;
        nName = 0;
        nDesc = 0;
        nEnterLevel = 0;
        nEnterPriceType = 0;
        nEnterPrice = 0;
        nWinningPrice = 0;
        nDefeatPrice = 0;
        nTakenEXP = 0;
        nTax = 0;
        nGameType = 0;
        strPrefabBGName = string.Empty;
        strImgBGName = string.Empty;
        strImgBGAtlasName = string.Empty;
        strBGMName = string.Empty;
        strImgStageSelectTopAtlas = string.Empty;
        strImgStageSelectTopImage = string.Empty;
        strImgStageSelectBodyAtlas = string.Empty;
        strImgStageSelectBodyImage = string.Empty;
        // The bound 5 must match all five array initializers: a larger value throws
        // IndexOutOfRangeException, and a smaller one leaves the trailing string slots null.
        for (int i = 0; i < 5; i++)
        {
            strImgTargetName[i] = string.Empty;
            nImgTargetPositionX[i] = 0;
            nImgTargetPositionY[i] = 0;
            fImgTargetScale[i] = 0.0f;
            strTargetSound[i] = string.Empty;
        }
        fMOAMin = 0.0f;
        fMOAMax = 0.0f;
        nRecoverNeedDiamond = 0;
    }
};
