using UnityEngine;

/// <summary>
/// Google sign-in and achievements through the platform's Social API. A successful sign-in sends
/// INTRO_MSG_LOGIN_GOOGLE_CALLBACK, which makes the login screen send the server login.
/// </summary>
public class GPGSManager : SCSingleton<GPGSManager>
{
	private string m_strUserID = string.Empty;

	public void GPGSLogin()
	{
		Social.localUser.Authenticate((bool bSuccess) =>
		{
			if (bSuccess)
			{
				m_strUserID = Social.localUser.id;
				SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.INTRO_MSG_LOGIN_GOOGLE_CALLBACK, null, null);
			}
			else
			{
				Debug.Log("GPGSLogin Fail");
			}
		});
	}

	public string GetUserID()
	{
		return m_strUserID;
	}

	public void GPGSLogout()
	{
		m_strUserID = string.Empty;
	}

	public void OpenAchievements()
	{
		Social.ShowAchievementsUI();
	}

	public void RegisterAchievements(string strAchievementID)
	{
		Social.ReportProgress(strAchievementID, 100.0, (bool bSuccess) =>
		{
			Debug.Log(string.Format("RegisterAchievements {0} : {1}", strAchievementID, bSuccess));
		});
	}
}
