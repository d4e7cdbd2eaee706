/*
 * Runs the options screen. On creation it finds every control by its child name, restores the
 * saved language, volume and vibration settings into those controls, and shows the user id. The
 * volume sliders push a change to AudioManager only when a drag ends on a new value. The language
 * and vibration handlers write straight into SC_LOCALDATA and then redraw their controls. Coupon
 * entry and the language list open as child widgets inside this same screen, while logout goes
 * through a UIPopupBasic confirmation. Destroy copies the slider values back into local data and
 * saves it.
 */
using UnityEngine;
using Facebook.Unity;

public class UIOption : UIBase
{
    UISlider m_sliderBGM = null;
    UISlider m_sliderSound = null;
    /// <summary>
    /// Holds the last volume sent to AudioManager. RegisterControl replaces the -1 start value with
    /// the loaded volume before any drag handler can compare against it.
    /// </summary>
    float m_fLastBGM = -1.0f;
    float m_fLastSound = -1.0f;

    UIButton m_btnVibrateOn;
    UIButton m_btnVibrateOff;
    int m_nVibrate;

    GameObject m_xCouponUI = null;
    GameObject m_xLanguageUI = null;
    /// <summary>
    /// Indexed by language value, so entry n holds the button named language_{n+1}, which
    /// SelectLanguage highlights.
    /// </summary>
    UIButton[] m_btnLanguage = null;

	public override void InitUI(GameObject xObject)
    {
        base.InitUI(xObject);

        RegisterControl();
    }

    public override void InputBackButtonClicked()
    {
        // The back key behaves exactly like the close button and sends the same UIEVENT_CLOSE
        // event.
        SCSingleton<UIManager>.instance.SendUIEvent(UIEVENT.UIEVENT_CLOSE, null, null);
    }

	public override void OnUpdate()
    {
        
    }


    /// <summary>
    /// Runs when a BGM slider drag ends. Comparing against m_fLastBGM skips the AudioManager call
    /// when the drag ends where it began; for example, dragging away from 0.5 and back to 0.5 sends
    /// nothing.
    /// </summary>
    void SetBGM()
    {
        if (m_sliderBGM.value == m_fLastBGM)
            return;

        m_fLastBGM = m_sliderBGM.value;
        SCSingleton<AudioManager>.instance.SetBGMVolume(m_fLastBGM);
    }

    /// <summary>
    /// Follows the same pattern as SetBGM, but for the sound-effect slider and its own last-sent
    /// value.
    /// </summary>
    void SetSound()
    {
        if (m_sliderSound.value == m_fLastSound)
            return;

        m_fLastSound = m_sliderSound.value;

        SCSingleton<AudioManager>.instance.SetSoundVolume(m_fLastSound);
    }

	public override void Destroy()
    {
        // The slider values are written even if no drag ever finished, so the stored volumes
        // always match what the sliders show. SaveLocalData is called after both writes so that
        // the save sees them.
        SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.fBgmVolume = m_sliderBGM.value;
        SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.fSoundVolume = m_sliderSound.value;
        SCSingleton<FileIOManager>.instance.SaveLocalData();

		base.Destroy();
	}

    public override void RegisterControl()
    {
        // Unless server info has event_flag 1, the coupon button is hidden. Its click handler is
        // still attached below, but it only fires while the button is visible.
        if (SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.event_flag != 1)
            SetChildActive("btn_lobby_coupon", false);

        EventDelegate.Add(FindObject("btn_close").GetComponent<UIButton>().onClick, btn_back_onClicked);
        EventDelegate.Add(FindObject("btn_logout").GetComponent<UIButton>().onClick, btn_logout_onClicked);
        EventDelegate.Add(FindObject("btn_lobby_tutorial").GetComponent<UIButton>().onClick, btn_lobby_tutorial_onClicked);
        EventDelegate.Add(FindObject("btn_lobby_coupon").GetComponent<UIButton>().onClick, btn_lobby_coupon_onClicked);
        EventDelegate.Add(FindObject("btn_coupon_enter").GetComponent<UIButton>().onClick, btn_coupon_enter_onClicked);
        EventDelegate.Add(FindObject("btn_coupon_cancel").GetComponent<UIButton>().onClick, btn_coupon_cancel_onClicked);
        EventDelegate.Add(FindObject("btn_language").GetComponent<UIButton>().onClick, btn_language_onClicked);
        EventDelegate.Add(FindObject("btn_language_popup_cancel").GetComponent<UIButton>().onClick, btn_language_popup_cancel_onClicked);
        
        EventDelegate.Add(FindObject("btn_language_popup_language_1").GetComponent<UIButton>().onClick, btn_language_popup_language_1_onClicked);
        EventDelegate.Add(FindObject("btn_language_popup_language_2").GetComponent<UIButton>().onClick, btn_language_popup_language_2_onClicked);
        EventDelegate.Add(FindObject("btn_language_popup_language_3").GetComponent<UIButton>().onClick, btn_language_popup_language_3_onClicked);
        EventDelegate.Add(FindObject("btn_language_popup_language_4").GetComponent<UIButton>().onClick, btn_language_popup_language_4_onClicked);
        EventDelegate.Add(FindObject("btn_language_popup_language_5").GetComponent<UIButton>().onClick, btn_language_popup_language_5_onClicked);
        EventDelegate.Add(FindObject("btn_language_popup_language_6").GetComponent<UIButton>().onClick, btn_language_popup_language_6_onClicked);
        EventDelegate.Add(FindObject("btn_language_popup_language_7").GetComponent<UIButton>().onClick, btn_language_popup_language_7_onClicked);
        EventDelegate.Add(FindObject("btn_language_popup_language_8").GetComponent<UIButton>().onClick, btn_language_popup_language_8_onClicked);
        EventDelegate.Add(FindObject("btn_language_popup_language_9").GetComponent<UIButton>().onClick, btn_language_popup_language_9_onClicked);

        EventDelegate.Add(FindObject("btn_language_popup_language_10").GetComponent<UIButton>().onClick, btn_language_popup_language_10_onClicked);
        EventDelegate.Add(FindObject("btn_language_popup_language_11").GetComponent<UIButton>().onClick, btn_language_popup_language_11_onClicked);
        EventDelegate.Add(FindObject("btn_language_popup_language_12").GetComponent<UIButton>().onClick, btn_language_popup_language_12_onClicked);
        EventDelegate.Add(FindObject("btn_language_popup_language_13").GetComponent<UIButton>().onClick, btn_language_popup_language_13_onClicked);

        // The array is sized by LANGUAGE.MAX and filled in button order. It has to be filled
        // before the SelectLanguage call, because that call indexes it with the saved language.
        m_btnLanguage = new UIButton[(int)SCDEFINE.LANGUAGE.MAX];
        m_btnLanguage[0] = FindButtonObject("btn_language_popup_language_1");
        m_btnLanguage[1] = FindButtonObject("btn_language_popup_language_2");
        m_btnLanguage[2] = FindButtonObject("btn_language_popup_language_3");
        m_btnLanguage[3] = FindButtonObject("btn_language_popup_language_4");
        m_btnLanguage[4] = FindButtonObject("btn_language_popup_language_5");
        m_btnLanguage[5] = FindButtonObject("btn_language_popup_language_6");
        m_btnLanguage[6] = FindButtonObject("btn_language_popup_language_7");
        m_btnLanguage[7] = FindButtonObject("btn_language_popup_language_8");
        m_btnLanguage[8] = FindButtonObject("btn_language_popup_language_9");
        m_btnLanguage[9] = FindButtonObject("btn_language_popup_language_10");
        m_btnLanguage[10] = FindButtonObject("btn_language_popup_language_11");
        m_btnLanguage[11] = FindButtonObject("btn_language_popup_language_12");
        m_btnLanguage[12] = FindButtonObject("btn_language_popup_language_13");
            // Restoring the saved language highlights its button and, through InitStaticText, sets
            // every localized label before the rest of setup runs.
            SelectLanguage(SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.nLanguage);

        // Both child widgets start hidden. The coupon and language buttons show them, and their
        // cancel buttons hide them again.
        m_xCouponUI = FindObject("widget_coupon");
        m_xLanguageUI = FindObject("widget_language_popup");
        m_xCouponUI.SetActive(false);
        m_xLanguageUI.SetActive(false);
        
        m_sliderBGM = FindObject("slider_bgm").GetComponent<UISlider>();
        m_sliderSound = FindObject("slider_sound").GetComponent<UISlider>();

        // Volume is applied only when a drag finishes, not on every value change during the drag.
        m_sliderBGM.onDragFinished = SetBGM;
        m_sliderSound.onDragFinished = SetSound;

        // The last-sent values are seeded after the saved volumes load, so a drag that ends
        // unchanged does not re-send the stored volume.
        m_sliderBGM.value = SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.fBgmVolume;
        m_sliderSound.value = SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.fSoundVolume;
        m_fLastBGM = m_sliderBGM.value;
        m_fLastSound = m_sliderSound.value;

        // The vibration buttons are kept in fields because RefreshUI swaps their sprites each time
        // the setting changes.
        m_btnVibrateOn = FindButtonObject("btn_vibrate_on");
        m_btnVibrateOff = FindButtonObject("btn_vibrate_off");
        EventDelegate.Add(m_btnVibrateOn.onClick, btn_vibrate_on_onClicked);
        EventDelegate.Add(m_btnVibrateOff.onClick, btn_vibrate_off_onClicked);

        SetLabelText("label_id", SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().user_id);
        InitStaticText();
        // RefreshUI runs last so the vibration buttons reflect the stored setting as soon as the
        // screen opens.
        RefreshUI();
    }
	public override void RefreshUI()
    {
        // Only VIBRATE_USE.USE, the value the "on" handler stores, counts as on; any other stored
        // value shows vibration as off.
        if (SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.nVibrate == (int)SCDEFINE.VIBRATE_USE.USE)
        {
            // Both branches swap the same two sprites between the buttons, so exactly one button
            // carries sc_common_btn_4 at any time.
            m_btnVibrateOn.normalSprite = "sc_common_btn_4";
            m_btnVibrateOff.normalSprite = "sc_common_btn_7";
        }
        else
        {
            m_btnVibrateOn.normalSprite = "sc_common_btn_7";
            m_btnVibrateOff.normalSprite = "sc_common_btn_4";
        }
    }

    /// <summary>
    /// Fills each fixed label with the string for its ID from UIManager.GetGameString.
    /// SelectLanguage calls this again after storing a new nLanguage, so the open screen refetches
    /// its labels without reopening.
    /// </summary>
    public void InitStaticText()
    {
        SetLabelText("label_id_title", SCSingleton<UIManager>.instance.GetGameString(900000166));
        SetLabelText("label_bgm_title", SCSingleton<UIManager>.instance.GetGameString(900000167));
        SetLabelText("label_sound_title", SCSingleton<UIManager>.instance.GetGameString(900000169));
        SetLabelText("label_logout", SCSingleton<UIManager>.instance.GetGameString(900000170));

        SetLabelText("label_language_title", SCSingleton<UIManager>.instance.GetGameString(900000267));
        SetLabelText("txt_language_popup_title", SCSingleton<UIManager>.instance.GetGameString(900000267));
        SetLabelText("txt_language_popup_cancel", SCSingleton<UIManager>.instance.GetGameString(900000268));
        
        SetLabelText("label_vibration_title", SCSingleton<UIManager>.instance.GetGameString(900000230));

        // The language-name string ID is the base plus the language index; for example, index 2
        // gives 900820108. The name strings must therefore sit at consecutive IDs in enum order.
        int nLanguageStringID = 900820106 + SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.nLanguage;
        SetLabelText("label_language", SCSingleton<UIManager>.instance.GetGameString(nLanguageStringID));

    }

    /// <summary>
    /// Signs out of the provider recorded in SC_LOGINDATA.nLoginType (other login types skip this
    /// step). It then closes the confirmation, resets the saved login type to TYPE_NONE, calls
    /// ClearGameData and opens the login screen. The provider check runs before ClearGameData is
    /// called.
    /// </summary>
    void LogoutOK()
    {
        if (SCSingleton<MainApp>.instance.GAMEDATA.SC_LOGINDATA.nLoginType == (int)SCDEFINE.ACCOUNTBINDINGTYPE.TYPE_GOOGLE)
            SCSingleton<GPGSManager>.instance.GPGSLogout();
        else if (SCSingleton<MainApp>.instance.GAMEDATA.SC_LOGINDATA.nLoginType == (int)SCDEFINE.ACCOUNTBINDINGTYPE.TYPE_FACEBOOK)
            FB.LogOut();
        else if (SCSingleton<MainApp>.instance.GAMEDATA.SC_LOGINDATA.nLoginType == (int)SCDEFINE.ACCOUNTBINDINGTYPE.TYPE_GAMECENTER)
            SCSingleton<GameCenterManager>.instance.GameCenterLogout();

        
        SCSingleton<UIManager>.instance.ClosePopup("UIPopupBasic");

        SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.nLoginType = (int)SCDEFINE.ACCOUNTBINDINGTYPE.TYPE_NONE;

        SCSingleton<MainApp>.instance.GAMEDATA.ClearGameData();

        SCSingleton<UIManager>.instance.CreateUI("UILogin");
    }

    void LogOutCancel()
    {
        SCSingleton<UIManager>.instance.ClosePopup("UIPopupBasic");
    }

    void btn_back_onClicked()
    {
        SCSingleton<UIManager>.instance.SendUIEvent(UIEVENT.UIEVENT_CLOSE, null, null);
    }

    /// <summary>
    /// Asks for confirmation first. YES runs LogoutOK and NO runs LogOutCancel; because
    /// LogOutCancel is the cancel callback, UIPopupBasic also binds it to the back key.
    /// </summary>
    void btn_logout_onClicked()
    {
        UIPopupBasic xPopup = (UIPopupBasic)SCSingleton<UIManager>.instance.OpenPopup("UIPopupBasic");
        T_POPUP_CALLBACK tCallback1 = new T_POPUP_CALLBACK("YES", LogoutOK);
        T_POPUP_CALLBACK tCallback2 = new T_POPUP_CALLBACK("NO", LogOutCancel);
        xPopup.InitPopupBasic(SCDEFINE.POPUPTYPE.CONFIRM_TYPE, SCSingleton<UIManager>.instance.GetGameString(900000233), SCSingleton<UIManager>.instance.GetGameString(900000234), tCallback1, tCallback2);
    }

    void btn_lobby_tutorial_onClicked()
    {
        // Plays the tutorial movie full screen on a black background, with the playback controls
        // hidden.
        Handheld.PlayFullScreenMovie("sc_tutorial.mp4", Color.black, FullScreenMovieControlMode.Hidden);
    }

    void btn_lobby_coupon_onClicked()
    {
        m_xCouponUI.SetActive(true);
    }

    /// <summary>
    /// An empty code sends nothing and leaves the coupon widget open. Otherwise the code goes to
    /// the server, the input label is reset to its prompt text, and the widget closes right after
    /// the send call.
    /// </summary>
    void btn_coupon_enter_onClicked()
    {
        string strCoupon = FindLabelObject("txt_coupon_input").text;

        if (strCoupon.Length == 0)
            return;

        SCSingleton<WebNetworkSendManager>.instance.SCCouponReward(strCoupon);

        FindLabelObject("txt_coupon_input").text = "Enter coupon code";
        m_xCouponUI.SetActive(false);
    }

    void btn_coupon_cancel_onClicked()
    {
        m_xCouponUI.SetActive(false);
    }

    void btn_language_onClicked()
    {
        m_xLanguageUI.SetActive(true);
    }

    void btn_language_popup_cancel_onClicked()
    {
        m_xLanguageUI.SetActive(false);
    }
    
    /// <summary>
    /// Button k passes the enum value whose number must equal k-1. SelectLanguage highlights
    /// m_btnLanguage at that value, so the highlight only matches the pressed button under that
    /// rule.
    /// </summary>
    void btn_language_popup_language_1_onClicked()
    {
        SelectLanguage((int)SCDEFINE.LANGUAGE.LANGUAGE_KOREAN);
    }

    void btn_language_popup_language_2_onClicked()
    {
        SelectLanguage((int)SCDEFINE.LANGUAGE.LANGUAGE_ENGLISH);
    }

    void btn_language_popup_language_3_onClicked()
    {
        SelectLanguage((int)SCDEFINE.LANGUAGE.LANGUAGE_JAPANESE);
    }

    void btn_language_popup_language_4_onClicked()
    {
        SelectLanguage((int)SCDEFINE.LANGUAGE.LANGUAGE_FRECH);
    }

    void btn_language_popup_language_5_onClicked()
    {
        SelectLanguage((int)SCDEFINE.LANGUAGE.LANGUAGE_GERMAN);
    }

    void btn_language_popup_language_6_onClicked()
    {
        SelectLanguage((int)SCDEFINE.LANGUAGE.LANGUAGE_RUSSIAN);
    }

    void btn_language_popup_language_7_onClicked()
    {
        SelectLanguage((int)SCDEFINE.LANGUAGE.LANGUAGE_SPANISN);
    }

    void btn_language_popup_language_8_onClicked()
    {
        SelectLanguage((int)SCDEFINE.LANGUAGE.LANGUAGE_ITALIAN);
    }

    void btn_language_popup_language_9_onClicked()
    {
        SelectLanguage((int)SCDEFINE.LANGUAGE.LANGUAGE_PORTUGUESE);
    }

    void btn_language_popup_language_10_onClicked()
    {
        SelectLanguage((int)SCDEFINE.LANGUAGE.LANGUAGE_INDONESIAN);
    }

    void btn_language_popup_language_11_onClicked()
    {
        SelectLanguage((int)SCDEFINE.LANGUAGE.LANGUAGE_TURKISH);
    }

    void btn_language_popup_language_12_onClicked()
    {
        SelectLanguage((int)SCDEFINE.LANGUAGE.LANGUAGE_POLISH);
    }

    void btn_language_popup_language_13_onClicked()
    {
        SelectLanguage((int)SCDEFINE.LANGUAGE.LANGUAGE_VIETNAM);
    }

    /// <summary>
    /// Resets every language button to the unselected sprite, then marks the chosen one, stores the
    /// index in SC_LOCALDATA and relabels the screen. The index must lie between 0 and
    /// LANGUAGE.MAX-1, or the array access throws.
    /// </summary>
    void SelectLanguage(int nLanguageIndex)
    {
        for (int i = 0; i < m_btnLanguage.Length; i++)
        {
            m_btnLanguage[i].normalSprite = "option_btn_language_0";
        }
        m_btnLanguage[nLanguageIndex].normalSprite = "option_btn_language";
        
        SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.nLanguage = nLanguageIndex;
        InitStaticText();
    }

    /// <summary>
    /// Both vibration handlers store the new value in SC_LOCALDATA and call RefreshUI to swap the
    /// button sprites.
    /// </summary>
    void btn_vibrate_on_onClicked()
    {
        SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.nVibrate = (int)SCDEFINE.VIBRATE_USE.USE;
        RefreshUI();
    }

    void btn_vibrate_off_onClicked()
    {
        SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.nVibrate = (int)SCDEFINE.VIBRATE_USE.NOT_USE;
        RefreshUI();
    }

}
