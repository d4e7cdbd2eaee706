/// <summary>
/// Holds an index and two 9-slot integer arrays, nTargetIndex and nTargetSpawnSec, which the
/// constructor creates and zeroes together in one loop.
/// </summary>
public class SPEC_SCSINGLEFLOW
{
    public int nIndex;
    public int[] nTargetIndex;
    public int[] nTargetSpawnSec;
    public SPEC_SCSINGLEFLOW()
    {
        nIndex = 0;
        nTargetIndex = new int[9];
        nTargetSpawnSec = new int[9];
        for (int i = 0; i < 9; i++)
        {
            nTargetIndex[i] = 0;
            nTargetSpawnSec[i] = 0;
        }
    }
};
