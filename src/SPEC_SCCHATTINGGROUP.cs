/// <summary>
/// Holds an index plus five numbered integer slots, nChatting01 to nChatting05. A new instance
/// starts with all six fields at zero.
/// </summary>
public  class SPEC_SCCHATTINGGROUP
{
	public int nIndex ;
	public int nChatting01 ;
	public int nChatting02 ;
	public int nChatting03 ;
	public int nChatting04 ;
	public int nChatting05 ;

    public SPEC_SCCHATTINGGROUP()
    {
        nIndex = 0;
        nChatting01 = 0;
        nChatting02 = 0;
        nChatting03 = 0;
        nChatting04 = 0;
        nChatting05 = 0;
    }
};
