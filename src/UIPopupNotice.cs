/*
 * Shows a message popup in one of two layouts, either a single OK button or a right and left pair,
 * and runs a callback supplied by the caller when a button is pressed. InitUI binds the buttons
 * once. InitNoticePopup is then called for each message; it fills the text and stores the
 * callbacks that the click handlers read. Each handler closes the popup first and then calls the
 * stored callback's xCallback, if both the callback and xCallback are non-null.
 */
using UnityEngine;

public class UIPopupNotice : UIBase {

    private SCDEFINE.POPUPTYPE m_enumPopupType;
    private T_POPUP_CALLBACK m_tMainCallBack;
    private T_POPUP_CALLBACK m_tSubCallBack;
	
    public UIPopupNotice() : base()
    {
    }
    public override void InitUI(GameObject xObject)
    {
        base.InitUI(xObject);
        RegisterControl();
    }
    /// <summary>
    /// The back key does the same as the left (NO) button, so it runs the sub callback rather than
    /// the main one.
    /// </summary>
    public override void InputBackButtonClicked()
    {
        this.btn_no_onClicked();
    }
    public override void RegisterControl()
    {
        // The single OK button and the right button of the pair share one handler, so both run the
        // main callback.
        EventDelegate.Add(FindObject("btn_notice_ok").GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.btn_ok_onClicked));
        EventDelegate.Add(FindObject("btn_right").GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.btn_ok_onClicked));
        EventDelegate.Add(FindObject("btn_left").GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.btn_no_onClicked));
    }

    /// <summary>
    /// eType chooses the layout, and any value other than OEN_BUTTON gives the two-button one. An
    /// empty button string falls back to "OK" for the main button and "NO" for the left one.
    /// </summary>
    public void InitNoticePopup(T_POPUP_CALLBACK tConfirmData, string strMessage, string strButton = "", T_POPUP_CALLBACK tSubConfirmData = null, string strSubButton = "", SCDEFINE.NOTICEPOPUPTYPE eType = SCDEFINE.NOTICEPOPUPTYPE.OEN_BUTTON)
    {
        if (eType == SCDEFINE.NOTICEPOPUPTYPE.OEN_BUTTON)
        {
            SetChildActive("widget_one_button", true);
            SetChildActive("widget_two_button", false);
            m_tMainCallBack = tConfirmData;
            SetLabelText("txt_notice_message", strMessage);
            if (strButton != string.Empty)
                SetLabelText("txt_notice_ok", strButton);
            else
                SetLabelText("txt_notice_ok", "OK");
        }
        else
        {
            SetLabelText("txt_notice_message", strMessage);
            SetChildActive("widget_one_button", false);
            SetChildActive("widget_two_button", true);
            if (strButton != string.Empty)
                SetLabelText("txt_right", strButton);
            else
                SetLabelText("txt_right", "OK");

            if (strSubButton != string.Empty)
                SetLabelText("txt_left", strSubButton);
            else
                SetLabelText("txt_left", "NO");

            this.m_tMainCallBack = tConfirmData;
            this.m_tSubCallBack = tSubConfirmData;
        }
    }
    void btn_ok_onClicked()
    {
        // The popup is closed before the callback runs, so the callback sees it already closed.
        this.ClosePopup();
        if (this.m_tMainCallBack != null)
        {
            if (this.m_tMainCallBack.xCallback != null)
            {
                this.m_tMainCallBack.xCallback();
            }
        }
    }
    void btn_no_onClicked()
    {
        this.ClosePopup();
        if (this.m_tSubCallBack != null)
        {
            if (this.m_tSubCallBack.xCallback != null)
            {
                this.m_tSubCallBack.xCallback();
            }
        }
    }
}
