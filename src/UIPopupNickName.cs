using UnityEngine;

/// <summary>
/// Nickname entry for a new account, opened after the tutorial match. The popup stays open until
/// the server accepts the name; the nickname reply closes it by name and starts the login load.
/// </summary>
public class UIPopupNickName : UIBase
{
	private UIInput m_inputNickName;

	public override void InitUI(GameObject xObject)
	{
		base.InitUI(xObject);

		RegisterControl();
	}

	public override void RegisterControl()
	{
		m_inputNickName = FindObject("nickname_input_field").GetComponent<UIInput>();
		EventDelegate.Add(FindObject("btn_nickname_ok").GetComponent<UIButton>().onClick, btn_nickname_ok_onClick);
	}

	void btn_nickname_ok_onClick()
	{
		SCSingleton<AudioManager>.instance.PlaySfx("ui_click_button");
		SCSingleton<WebNetworkSendManager>.instance.SCCreateNickName(m_inputNickName.value);
	}
}
