/*
 * Runs the login screen. RegisterControl calls IGWANotice, creates main info if none exists, wires
 * the provider buttons, loads local save data and applies its volumes. It then shows either the
 * start button or the login choice image, depending on the saved login type. The start button
 * replays the saved provider's handler. Each Send*Login method writes the login type, and for most
 * providers a user id, into SC_LOGINDATA, hides the choice image and calls SCLoginToServer.
 * OnFBInitComplete and OnFBLoginResult carry the Facebook SDK flow through to SendFBLogin.
 */
using UnityEngine;
using Facebook.Unity;
using Boo.Lang;

public class UILogin : UIBase
{
    /// <summary>
    /// Cached only when btn_start is found. RegisterControl and btn_start_onClick both dereference
    /// it.
    /// </summary>
    UIButton m_btnStart = null;
    /// <summary>
    /// Login choice image, shown only when no login type is saved and hidden by each Send*Login and
    /// the Facebook button.
    /// </summary>
    GameObject m_xCheckLogin = null;

    public override void InputBackButtonClicked()
    {
        // Back input asks for confirmation. YES runs SCDEFINE.ApplicationQuit and NO carries no
        // action.
        UIPopupBasic popup = (UIPopupBasic)SCSingleton<UIManager>.instance.OpenPopup("UIPopupBasic");

        T_POPUP_CALLBACK sOKCallBack = new T_POPUP_CALLBACK("YES", SCDEFINE.ApplicationQuit);
        T_POPUP_CALLBACK sCancelCallBack = new T_POPUP_CALLBACK("NO", null);
        popup.InitPopupBasic(SCDEFINE.POPUPTYPE.CONFIRM_TYPE, SCSingleton<UIManager>.instance.GetGameString(900000186)
            , SCSingleton<UIManager>.instance.GetGameString(900000187), sOKCallBack, sCancelCallBack);
    }
    //////////////////////////////////////////////////////////////////////
    public override void InitUI(GameObject xObject)
    {
        base.InitUI(xObject);

        RegisterControl();
    }
    //////////////////////////////////////////////////////////////////////
    public void Update()
    {
    }
    //////////////////////////////////////////////////////////////////////
    public override void RegisterControl()
    {

        SCSingleton<SOLMEMEXManager>.instance.IGWANotice();

		// Main info is created only once; a later registration keeps the existing one.
		if( SCSingleton<UIManager>.instance.GetUIMainInfo() == null )
        {
            SCSingleton<UIManager>.instance.InitMainInfo();
        }
		
		
        GameObject xObject = null;

        // ui init
        xObject = FindObject("btn_start");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_start_onClick);
            m_btnStart = xObject.GetComponent<UIButton>();
        }


        xObject = FindObject("btn_facebook");
        if (xObject != null)
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_facebook_onClick);

        xObject = FindObject("btn_google");
        if (xObject != null)
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_google_onClick);

        xObject = FindObject("btn_gamecenter");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_gamecenter_onClick);
        }

        xObject = FindObject("btn_guest");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_guest_onClick);
        }

        // Fixed visibility whatever the saved type: btn_google is shown and btn_gamecenter is
        // hidden.
        SetChildActive("btn_google", true);
        SetChildActive("btn_gamecenter", false);

        m_xCheckLogin = FindObject("img_login");
        // The local save is loaded before the volume and login type reads below, which depend on
        // it.
        SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA = SCSingleton<FileIOManager>.instance.ES2_CLASS_LOAD<T_SHOOTINGCHAMPION_LOCALDATA>("SHOOTINGCHAMPION_SAVEDATA_FILE");

        // Sound Init///////////////////////////////
        SCSingleton<AudioManager>.instance.SetBGMVolume(SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.fBgmVolume);
        SCSingleton<AudioManager>.instance.SetSoundVolume(SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.fSoundVolume);
        ////////////////////////////////////////////

        if (SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.nLoginType == (int)SCDEFINE.ACCOUNTBINDINGTYPE.TYPE_NONE)
        {
            // With no saved login type the user must choose a provider; otherwise the start button
            // replays the saved one.
            m_btnStart.gameObject.SetActive(false);
            m_xCheckLogin.SetActive(true);
        }
        else
        {
            m_xCheckLogin.SetActive(false);
            m_btnStart.gameObject.SetActive(true);
        }

    }
    //////////////////////////////////////////////////////////////////////
    void OnFBInitComplete()
    {
        string debugMessage = string.Format( "OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'" , FB.IsLoggedIn, FB.IsInitialized );
        Debug.Log(debugMessage);

        if( FB.IsInitialized ) 
        {
            // When already logged in, the permission request is skipped; otherwise the SDK login
            // runs and OnFBLoginResult continues.
            if( FB.IsLoggedIn == false ) 
            {
                // List resolves to Boo.Lang.List through the using directive, since
                // System.Collections.Generic is not imported.
                FB.LogInWithReadPermissions( new List<string>(){"public_profile", "email", "user_friends"}, OnFBLoginResult);

            }
            else
            {
                SendFBLogin();
            }
        }
        else
        {
            Debug.Log("FB InitFailed.");
        }

    }
    //////////////////////////////////////////////////////////////////////
    private void OnFBLoginResult(IResult result)
    {
        string tempMessage = string.Format( "FBLoginResult : {0}" , result );

        // Checks FB.IsLoggedIn rather than the result's contents, so any callback that leaves a
        // logged-in state proceeds.
        if (FB.IsLoggedIn)
        {
            SendFBLogin();
        }
        else
        {
            Debug.Log("OnFBLoginResult Login false");
        }

    }
    //////////////////////////////////////////////////////////////////////
    public void SendFBLogin()
    {
        SCSingleton<MainApp>.instance.GAMEDATA.SC_LOGINDATA.nLoginType = (int)SCDEFINE.ACCOUNTBINDINGTYPE.TYPE_FACEBOOK;
        // The user id is read from the current access token, so this needs a completed Facebook
        // login.
        SCSingleton<MainApp>.instance.GAMEDATA.SC_LOGINDATA.strUserID = AccessToken.CurrentAccessToken.UserId;

        m_xCheckLogin.SetActive(false);

        SCSingleton<WebNetworkSendManager>.instance.SCLoginToServer();
    }
    //////////////////////////////////////////////////////////////////////
    public void SendGoogleLogin()
    {
        SCSingleton<MainApp>.instance.GAMEDATA.SC_LOGINDATA.nLoginType = (int)SCDEFINE.ACCOUNTBINDINGTYPE.TYPE_GOOGLE;
        SCSingleton<MainApp>.instance.GAMEDATA.SC_LOGINDATA.strUserID = SCSingleton<GPGSManager>.instance.GetUserID();

        m_xCheckLogin.SetActive(false);

        SCSingleton<WebNetworkSendManager>.instance.SCLoginToServer();
    }
    //////////////////////////////////////////////////////////////////////
    public void SendGameCenterLogin()
    {
        SCSingleton<MainApp>.instance.GAMEDATA.SC_LOGINDATA.nLoginType = (int)SCDEFINE.ACCOUNTBINDINGTYPE.TYPE_GAMECENTER;
        SCSingleton<MainApp>.instance.GAMEDATA.SC_LOGINDATA.strUserID = SCSingleton<GameCenterManager>.instance.GetUserID();

        m_xCheckLogin.SetActive(false);

        SCSingleton<WebNetworkSendManager>.instance.SCLoginToServer();
    }
    //////////////////////////////////////////////////////////////////////
    public void SendGuestLogin()
    {
        // Guest login sets only the type, and strUserID keeps whatever value it already had.
        SCSingleton<MainApp>.instance.GAMEDATA.SC_LOGINDATA.nLoginType = (int)SCDEFINE.ACCOUNTBINDINGTYPE.TYPE_GUEST;

        m_xCheckLogin.SetActive(false);
        
        SCSingleton<WebNetworkSendManager>.instance.SCLoginToServer();
    }
    //////////////////////////////////////////////////////////////////////
    void btn_start_onClick()
    {
        // 로그인 여부를 저장하고 있다 배치는게 옳다...
        // 그래야 게스트/페북 등 로그인 꼬이는 현상을 방지할 수 있다.
        if (SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.nLoginType == (int)SCDEFINE.ACCOUNTBINDINGTYPE.TYPE_FACEBOOK)
        {
            btn_facebook_onClick();
        }
        else if (SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.nLoginType == (int)SCDEFINE.ACCOUNTBINDINGTYPE.TYPE_GOOGLE)
        {
            btn_google_onClick();
        }
        else if (SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.nLoginType == (int)SCDEFINE.ACCOUNTBINDINGTYPE.TYPE_GUEST)
        {
            btn_guest_onClick();
        }
        else if (SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.nLoginType == (int)SCDEFINE.ACCOUNTBINDINGTYPE.TYPE_GAMECENTER)
        {
            btn_gamecenter_onClick();
        }

        // Loading shows and the start button is disabled after the dispatch, even when no saved
        // type matched.
        SCSingleton<UIManager>.instance.SetLoading(true);

        SetChildActive("btn_start", false);
        m_btnStart.enabled = false;
    }
    //////////////////////////////////////////////////////////////////////
    void btn_facebook_onClick()
    {
        // This only hides the choice image and marks FaceBookManager with DontDestroyOnLoad. It
        // does not set nLoginType; SendFBLogin sets it.
        m_xCheckLogin.SetActive(false);
        DontDestroyOnLoad(SCSingleton<FaceBookManager>.instance);
    }
    //////////////////////////////////////////////////////////////////////
    void btn_gamecenter_onClick()
    {
        // The type is recorded before Login is called, and the user id is not set here.
        SCSingleton<MainApp>.instance.GAMEDATA.SC_LOGINDATA.nLoginType = (int)SCDEFINE.ACCOUNTBINDINGTYPE.TYPE_GAMECENTER;
        SCSingleton<GameCenterManager>.instance.Login();
    }
    //////////////////////////////////////////////////////////////////////
    void btn_google_onClick()
    {
        // The type is recorded before GPGSLogin is called, and the user id is not set here.
        SCSingleton<MainApp>.instance.GAMEDATA.SC_LOGINDATA.nLoginType = (int)SCDEFINE.ACCOUNTBINDINGTYPE.TYPE_GOOGLE;
        SCSingleton<GPGSManager>.instance.GPGSLogin();
    }
    //////////////////////////////////////////////////////////////////////
    void btn_guest_onClick()
    {
        SendGuestLogin();
    }
    //////////////////////////////////////////////////////////////////////
    void btn_Close_onClick()
    {
        // Sends FOURCE_CLOSE with no arguments.
        SCSingleton<UIManager>.instance.SendUIEvent(SCDEFINE.LOGINEVENT.FOURCE_CLOSE, null, null);
    }
    //////////////////////////////////////////////////////////////////////
};
