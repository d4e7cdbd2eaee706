/*
 * Per-user record with a device ID, coins starting at 100000, start and end counts, game and total
 * match counts, and zeroed tallies for 9 line and 10 pattern slots; JSON comes from
 * SC_STRUCT_BASE.
 */
using UnityEngine;

public class T_LOCAL_USER_DATA : SC_STRUCT_BASE {

	public string strDeviceID = string.Empty;
	public int nGold = 100000;
	public int nStartCount = 0;
	public int nEndCount = 0;
	public int[] nLineMatchCount = new int[9];
	public int[] nPatternMatchCount = new int[10];
	public int nGameMatchCount = 0;
	public int nTotalMatchCount = 0;

	public T_LOCAL_USER_DATA()
	{
		strDeviceID = string.Empty;
		nGold = 100000;
		nStartCount = 0;
		nEndCount = 0;
		nTotalMatchCount = 0;
		nGameMatchCount = 0;
		for(var i=0; i<nLineMatchCount.Length; i++)
		{
			nLineMatchCount[i] = 0;
		}
		for(var i=0; i<nPatternMatchCount.Length; i++)
		{
			nPatternMatchCount[i] = 0;
		}
	}
}
