/*
 * Shows the user's new level with an OK button and, for Facebook logins only, a button that shares
 * it. Both the OK button and the back key close the popup.
 */
using UnityEngine;

public class UIPopupLevelup : UIBase
{
    SCDEFINE.POPUPTYPE m_enumPopupType;
    T_POPUP_CALLBACK m_tCallBack;

    public override void InitUI(GameObject xObject)
    {
        base.InitUI(xObject);

        RegisterControl();
    }
    public override void InputBackButtonClicked()
    {
        btn_ok_onClicked();
    }

    public override void RegisterControl()
    {
        EventDelegate.Add(FindObject("btn_levelup_confirm_ok").GetComponent<UIButton>().onClick, btn_ok_onClicked);
        EventDelegate.Add(FindObject("btn_levelup_confirm_boast").GetComponent<UIButton>().onClick, btn_levelup_confirm_boast_onClicked);

        SetLabelText("txt_levelup_confirm_level", SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().user_level.ToString());

        // Reads the login type from SC_LOCALDATA, which is the value UIOption resets to TYPE_NONE
        // on logout.
        if (SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.nLoginType == (int)SCDEFINE.ACCOUNTBINDINGTYPE.TYPE_FACEBOOK)
        {
                SetChildActive("btn_levelup_confirm_boast", true);
        }
        else
        {
            SetChildActive("btn_levelup_confirm_boast", false);
        }
    }

    void btn_levelup_confirm_boast_onClicked()
    {
        string caption = SCSingleton<UIManager>.instance.GetGameString(900000235);
        string description = SCSingleton<UIManager>.instance.GetGameString(900000236);
        // The link caption is a format string that takes the user level as its {0} argument.
        string link_caption = string.Format(SCSingleton<UIManager>.instance.GetGameString(900000237), SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().user_level);
        SCSingleton<FaceBookManager>.instance.FBFeedShare(caption, description, link_caption);
    }

	void btn_ok_onClicked()
	{
        ClosePopup();
    }

	}
