using UnityEngine;

public class T_ACCOUNT_DATA : SC_STRUCT_BASE {

	public string strDeviceID = string.Empty;
	public int nGold = 100000;			// 보유 코인
	public int nStartCount = 0;		// 처음 카운트 피격 수
	public int nEndCount = 0;			// 마지막 카운트 피격 수
    public int[] nLineMatchCount = new int[9];	// 유니크 라인 맞춘 횟수
    public int[] nPatternMatchCount = new int[10];	// 유니크 패턴 맞춘 횟수
	public int nGameMatchCount = 0;	
	public int nTotalMatchCount = 0;

	/// <summary>
	/// Resets every field to the same values as the initializers: 100000 gold, zero counts, and all
	/// 9 line and 10 pattern counters cleared.
	/// </summary>
	public T_ACCOUNT_DATA()
	{
		strDeviceID = string.Empty;
		nGold = 100000;
		nStartCount = 0;
		nEndCount = 0;
		nTotalMatchCount = 0;
		nGameMatchCount = 0;
		// The array lengths come from the field initializers, so resizing an array only needs
		// changing its declaration.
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
