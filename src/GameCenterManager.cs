using UnityEngine;

/// <summary>
/// Game Center sign-in through the platform's Social API. A successful sign-in sends
/// INTRO_MSG_LOGIN_GAMECENTER_CALLBACK, which makes the login screen send the server login.
/// </summary>
public class GameCenterManager : SCSingleton<GameCenterManager>
{
	private string m_strUserID = string.Empty;

	public void Login()
	{
		Social.localUser.Authenticate((bool bSuccess) =>
		{
			if (bSuccess)
			{
				m_strUserID = Social.localUser.id;
				SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.INTRO_MSG_LOGIN_GAMECENTER_CALLBACK, null, null);
			}
			else
			{
				Debug.Log("GameCenter Login Fail");
			}
		});
	}

	public string GetUserID()
	{
		return m_strUserID;
	}

	public void GameCenterLogout()
	{
		m_strUserID = string.Empty;
	}
}
