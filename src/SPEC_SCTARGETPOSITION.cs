/// <summary>
/// Holds a name and four 11-slot arrays of positions, ranges and range flags. The constructor
/// zeroes every slot in one loop, whose bound must match all four lengths.
/// </summary>
public  class SPEC_SCTARGETPOSITION
{
	public int nIndex ;
	public string strName ;
	public float[] fPositionX = new float[11] ;
	public float[] fPositionY = new float[11] ;
	public float[] fRange = new float[11] ;
	public int[] nRangeFlag = new int[11] ;

    public SPEC_SCTARGETPOSITION()
    {
        nIndex = 0;
        strName = string.Empty;
        for (int i = 0; i < 11; i++)
        {
            fPositionX[i] = 0.0f;
            fPositionY[i] = 0.0f;
            fRange[i] = 0.0f;
            nRangeFlag[i] = 0;
        }
    }
};
