using UnityEngine;
using NorreNor.SolmemexLiveOpsPopupEventManager;
using LiveOps;

/// <summary>
/// Live-ops service: the notice popup at login, local pushes for timed events and activity logs.
/// </summary>
public class SOLMEMEXManager : SCSingleton<SOLMEMEXManager>, SolmemexLiveOpsPopupUnityEventListener
{
	public const string NOTICE_SPACE_KEY = "notice";

	public void IGWANotice()
	{
		LiveOpsClient.ShowNoticePopup(NOTICE_SPACE_KEY, onPopupClick, onCancelPopupBtnClick);
	}

	/// <summary>
	/// A local push nSeconds from now; a new push of the same event replaces the pending one.
	/// </summary>
	public void SetEventPush(SCDEFINE.PushEvent ePushEvent, int nSeconds, string strText)
	{
		LiveOpsClient.SetLocalPush((int)ePushEvent, nSeconds, strText);
	}

	public void WriteLog(SCDEFINE.SOLMEMEX_CATEGORY eCategory, string strLog)
	{
		LiveOpsClient.WriteActivity(eCategory.ToString(), strLog);
	}

	public void onPopupClick()
	{
		Debug.Log("LiveOps Notice Click");
	}

	public void onCancelPopupBtnClick()
	{
		Debug.Log("LiveOps Notice Close");
	}
}
