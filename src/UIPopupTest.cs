/*
 * A panel of buttons, each triggering one platform or service call, such as Facebook init, login,
 * invite and logout, Google Play login and logout, a Unity ad and a local logout. Results and
 * status messages are written to a single description label. RegisterControl looks up each button
 * by name and binds it only when the object is found, so the layout may leave any of them out. The
 * label is cached in RegisterControl and used by the Facebook result callbacks and by several
 * handlers, so these rely on InitUI having run first.
 */
using UnityEngine;

public class UIPopupTest : UIBase
{
    private UILabel m_labelDescription;
    public UIPopupTest()
        : base()
    {

    }
    public override void InitUI(GameObject xObject)
    {
        base.InitUI(xObject);
        RegisterControl();
    }
    public override void InputBackButtonClicked()
    {
        this.ClosePopup();
    }
    public override void RegisterControl()
    {
        GameObject xObject = null;

        xObject = FindObject("btn_test_facebook_init");
        // The null check lets a layout without this button load, leaving the button unbound.
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.btn_test_facebook_init_onClick));
        }

        xObject = FindObject("btn_test_facebook_login");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.btn_test_facebook_login_onClick));
        }

        xObject = FindObject("btn_test_facebook_invite");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.btn_test_facebook_invite_onClick));
        }

        xObject = FindObject("btn_test_facebook_logout");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.btn_test_facebook_logout_onClick));
        }

        xObject = FindObject("btn_test_adsmob_video");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.btn_test_adsmob_video_onClick));
        }

        xObject = FindObject("btn_test_unityads");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.btn_test_unityads_onClick));
        }

        xObject = FindObject("btn_test_buy_product");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.btn_test_buy_product_onClick));
        }

        xObject = FindObject("btn_test_google_login");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.btn_test_google_login_onClick));
        }
        xObject = FindObject("btn_test_google_logout");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.btn_test_google_logout_onClick));
        }
        xObject = FindObject("btn_test_solmemex_notice");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.btn_test_solmemex_notice_onClick));
        }

        xObject = FindObject("btn_test_logout");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.btn_test_logout_onClick));
        }

        xObject = FindObject("btn_test_gamerecord");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.btn_test_gamerecord_onClick));
        }

        // The label is looked up after the buttons. Every handler and callback that writes status
        // text depends on this field.
        m_labelDescription = FindLabelObject("txt_test_description");

        xObject = FindObject("btn_test_close");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.btn_test_close_onClick));
        }
        InitStaticText();
    }
    /// <summary>
    /// This is the completion callback passed to FB.Init. It reports the SDK's logged-in and
    /// initialized flags to the log and to the label.
    /// </summary>
    void OnInitComplete()
    {
        string strText = string.Format("OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'", Facebook.Unity.FB.IsLoggedIn,Facebook.Unity.FB.IsInitialized);
        Debug.Log(strText);
        
        m_labelDescription.text = strText;
    }
    void OnHideUnity(bool isGameShown)
    {

    }
    void FBLoginResult(Facebook.Unity.IResult result)
    {
        // The result object is formatted through {0}, so the label shows its string form.
        string strText = string.Format("FBLoginResult : {0}", result);
        Debug.Log(strText);

        m_labelDescription.text = strText;
    }

    void FBAppInviteResult(Facebook.Unity.IAppInviteResult xInviteResult)
    {
        string strText = string.Format("FBAppInviteResult : {0}", xInviteResult);
        Debug.Log(strText);

        m_labelDescription.text = strText;
    }
    public void InitStaticText()
    {

    }

    public void PrintLog(string strLog)
    {
        m_labelDescription.text = strLog;
    }
    void btn_test_facebook_init_onClick()
    {
        // A server request is sent through WebNetworkSendManager before Facebook SDK
        // initialization starts, with OnInitComplete as the completion callback.
        SCSingleton<WebNetworkSendManager>.instance.SCGetFaceBookLevelShareCoin();
        Facebook.Unity.FB.Init(OnInitComplete, OnHideUnity);
    }
    void btn_test_facebook_login_onClick()
    {
        // Three read permissions are requested, and FBLoginResult receives the outcome.
        Facebook.Unity.FB.LogInWithReadPermissions(new System.Collections.Generic.List<string>() { "public_profile", "email", "user_friends" }, this.FBLoginResult);
        
    }
    void btn_test_facebook_invite_onClick()
    {
        // The invite outcome arrives in FBAppInviteResult, which writes it to the label.
        Facebook.Unity.FB.Mobile.AppInvite(new System.Uri("https://fb.me/YOUR_APP_LINK_ID"), new System.Uri("http://i.imgur.com/zkYlB.jpg"), this.FBAppInviteResult);
    }
    void btn_test_unityads_onClick()
    {
        // Only a false result from ViewUnityAD writes to the label; otherwise the label keeps its
        // previous text.
        bool bResult = SCSingleton<ADsManager>.instance.ViewUnityAD();
        if (!bResult)
        {
            this.m_labelDescription.text = "UNITYADS NOT LOADED.";
        }
    }
    void btn_test_buy_product_onClick()
    {
    }
    void btn_test_google_login_onClick()
    {
        SCSingleton<GPGSManager>.instance.GPGSLogin();
    }
    void btn_test_google_logout_onClick()
    {
        SCSingleton<GPGSManager>.instance.GPGSLogout();
    }
    void btn_test_solmemex_notice_onClick()
    {
        SCSingleton<SOLMEMEXManager>.instance.IGWANotice();
    }
    void btn_test_logout_onClick()
    {
        // The stored login type is reset to TYPE_NONE, and the local data is then saved through
        // FileIOManager.
        SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.nLoginType = (int)SCDEFINE.ACCOUNTBINDINGTYPE.TYPE_NONE;
        SCSingleton<FileIOManager>.instance.SaveLocalData();

        this.m_labelDescription.text = "LOCALDATA LOGINTYPE SET ZERO.";
    }
    void btn_test_gamerecord_onClick()
    {
        this.m_labelDescription.text = "GameRecord Send 300000001 / 1 / 0";
    }
    void btn_test_facebook_logout_onClick()
    {
        Facebook.Unity.FB.LogOut();
    }
    void btn_test_adsmob_video_onClick()
    {
        m_labelDescription.text = "TESTTESTTEST";
        // Writes a fixed text to the label and then calls InitFacebookFreinds on FaceBookManager.
        SCSingleton<FaceBookManager>.instance.InitFacebookFreinds();
    }
    void btn_test_close_onClick()
    {
        this.ClosePopup();
    }

}
