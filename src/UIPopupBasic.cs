/*
 * Shows a reusable dialog with a title, a description, up to two buttons and an optional input
 * field. RegisterControl finds the parts and hides the buttons and the input. InitPopupBasic must
 * then be called to choose the layout, fill in the texts and bind the callbacks. A single button
 * is centered; with two buttons, confirm sits at x 90 and cancel at x -90. The back key runs the
 * cancel callback when one is given, and otherwise closes the popup.
 */
using UnityEngine;

public class UIPopupBasic : UIBase
{
	SCDEFINE.POPUPTYPE m_enumPopupType;

	UILabel m_labelTitle;
	UILabel m_labelDesc;

	UILabel m_labelConfirm;
	UILabel m_labelCancel;

    GameObject m_objConfirm;
    GameObject m_objCancel;

    public UIInput InputField;

    /// <summary>
    /// Set by InitPopupBasic: the cancel callback when one was supplied, otherwise
    /// InputPopupDefaultCallback.
    /// </summary>
    EventDelegate.Callback m_callbackBackButton;

    public override void InputBackButtonClicked()
    {
        m_callbackBackButton.Invoke();
    }
	
	public override void InitUI(GameObject xObject)
    {
		base.InitUI(xObject);

		RegisterControl();
    }

    public override void RegisterControl()
    {
		m_labelTitle = FindLabelObject("txt_basic_title");
		m_labelDesc = FindLabelObject("txt_basic_desc");

        m_objConfirm = FindObject("btn_basic_confirm");
        m_labelConfirm = FindLabelObject("txt_basic_confirm");

        m_objCancel = FindObject("btn_basic_cancel");
        m_labelCancel = FindLabelObject("txt_basic_cancel");


        InputField = FindObject("basic_input_field").GetComponent<UIInput>();
        InputField.gameObject.SetActive(false);

        m_objConfirm.SetActive(false);
        m_objConfirm.transform.localPosition = new Vector3(90, -100, 0);

        m_objCancel.SetActive(false);
        m_objCancel.transform.localPosition = new Vector3(-90, -100, 0);
    }

    public SCDEFINE.POPUPTYPE GetPopupType()
    {
        return m_enumPopupType;
    }

    void InputPopupDefaultCallback()
    {
        ClosePopup();
    }

    public UIBase InitPopupBasic(SCDEFINE.POPUPTYPE enumPopupType, string strTitle, string strDesc, T_POPUP_CALLBACK tConfirmData, T_POPUP_CALLBACK tCancelData = null)
    {
        // CONFIRM_TYPE and INPUT_TYPE differ in the description's height and in whether the input
        // field shows. Any other type only logs an error and still fills in the texts and buttons.
        if (enumPopupType == SCDEFINE.POPUPTYPE.CONFIRM_TYPE)
        {
            m_labelDesc.gameObject.transform.localPosition = new Vector3(0, 12, 0);
            InputField.gameObject.SetActive(false);
        }
        else if (enumPopupType == SCDEFINE.POPUPTYPE.INPUT_TYPE)
        {
            m_labelDesc.gameObject.transform.localPosition = new Vector3(0, 40, 0);
            InputField.gameObject.SetActive(true);
        }
        else
        {
            Debug.LogError("POPUP TYPE ERROR");
        }

        m_enumPopupType = enumPopupType;

        m_labelTitle.text = strTitle;
        m_labelDesc.text = strDesc;

        // A confirm entry with no callback still gets a button, and that button just closes the
        // popup.
        if (tConfirmData != null)
        {
            m_objConfirm.SetActive(true);

            // center
            m_objConfirm.transform.localPosition = new Vector3(0, -100, 0);

            m_labelConfirm.text = tConfirmData.strText;

            if (tConfirmData.xCallback != null)
                SetButtonEvent(m_objConfirm, tConfirmData.xCallback);
            else
                SetButtonEvent(m_objConfirm, InputPopupDefaultCallback);
        }

        // Reset on every call, so a cancel callback left over from an earlier use of this popup is
        // not kept for the back key.
        m_callbackBackButton = InputPopupDefaultCallback;
        m_objCancel.SetActive(false);
        if (tCancelData != null)
        {
            m_objCancel.SetActive(true);

            // inner
            m_objConfirm.transform.localPosition = new Vector3(90, -100, 0);
            m_objCancel.transform.localPosition = new Vector3(-90, -100, 0);

            m_labelCancel.text = tCancelData.strText;

            if (tCancelData.xCallback != null)
            {
                m_callbackBackButton = tCancelData.xCallback;
                SetButtonEvent(m_objCancel, tCancelData.xCallback);
            }
            else
            {
                SetButtonEvent(m_objCancel, InputPopupDefaultCallback);
            }
        }

		return this; 
    }
}
