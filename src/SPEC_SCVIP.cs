/// <summary>
/// Holds one grade row: an index, a grade, a grade image name, an EXP pair, a VIP point count and
/// six float values. The constructor zeroes every number and sets the image name empty, so the
/// float fields read 0.0 until assigned.
/// </summary>
public  class SPEC_SCVIP
{
    public int nIndex;
    public int nGrade;
    public string strGradeImage;
    public int nMinGradeEXP;
    public int nMaxGradeEXP;
    public int nGetVIPPoint;
    public float fBuyGold;
    public float fBuyDia;
    public float fLotteryReward;
    public float fGetEXP;
    public float fFreeLorttery;
    public float fDefeatPrice;
    public SPEC_SCVIP()
    {
        nIndex = 0;
        nGrade = 0;
        strGradeImage = string.Empty;
        nMinGradeEXP = 0;
        nMaxGradeEXP = 0;
        nGetVIPPoint = 0;
        fBuyGold = 0.0f;
        fBuyDia = 0.0f;
        fLotteryReward = 0.0f;
        fGetEXP = 0.0f;
        fFreeLorttery = 0.0f;
        fDefeatPrice = 0.0f;
    }
};
