/// <summary>
/// Holds one target row: a name, a scale, two deletion settings, a start point and three 6-slot
/// float arrays, fMoveX, fMoveY and fMoveSec. The constructor allocates and zeroes the three arrays
/// together, so all of them start with the same length.
/// </summary>
public class SPEC_SCSINGLETARGET
{
    public int nIndex;
    public string strTargetName;
    public float fScale;
    public int nDeleteSec;
    public int nDeleteFlag;
    public float fStartX;
    public float fStartY;
    public float[] fMoveX;
    public float[] fMoveY;
    public float[] fMoveSec;
    public SPEC_SCSINGLETARGET()
    {
        nIndex = 0;
        strTargetName = string.Empty;
        fScale = 0.0f;
        nDeleteSec = 0;
        nDeleteFlag = 0;
        fStartX = 0.0f;
        fStartY = 0.0f;
        fMoveX = new float[6];
        fMoveY = new float[6];
        fMoveSec = new float[6];
        for (int i = 0; i < 6; i++)
        {
            fMoveX[i] = 0.0f;
            fMoveY[i] = 0.0f;
            fMoveSec[i] = 0.0f;
        }
    }
};
