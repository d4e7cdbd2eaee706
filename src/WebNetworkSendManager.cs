/*
 * Sends HTTP POST requests to the game server through Unity's WWW class and routes each reply
 * either to an error popup or to WebNetworkRecvManager. Each public command method fills a
 * WebSendCommand with a URL and fields, then starts the SetWebEvent coroutine, which shows the
 * loading indicator, builds and waits for the request, and either reports a transport error or
 * hands the request to VerificationWWW. VerificationWWW checks the STATUS header and the Result
 * field of the JSON body, and passes successful bodies on together with their PINDEX. A shared
 * pending list and a timer, driven by Update, raise a time-out popup when entries stay pending for
 * more than 20 seconds after the most recent AddWWWProcessList call. Command methods return as
 * soon as the coroutine starts, so callers see a reply only through the receive side.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Net.Security;
using System.Security.Cryptography;
using System.Collections.Generic;
using Newtonsoft.Json;
using PN;

/// <summary>
/// Inherits SCSingleton&lt;WebNetworkSendManager&gt;, and because it uses Awake, Update and
/// StartCoroutine it runs as a Unity component. The coroutines it starts belong to this object, so
/// they stop if its GameObject is deactivated or destroyed.
/// </summary>
public class WebNetworkSendManager : SCSingleton<WebNetworkSendManager>
{
    /// <summary>
    /// Requests counted as pending for the time-out check. Entries arrive only through
    /// AddWWWProcessList and leave through DeleteWWWProcessList or the bulk clear in Update.
    /// Entries are matched by URL, not by object identity.
    /// </summary>
    List<WebSendCommand> m_listWWW = new List<WebSendCommand>();

    /// <summary>
    /// Seconds accumulated by Update while the pending list is non-empty. Only AddWWWProcessList
    /// resets it to zero, so it measures time since the latest add rather than since the oldest
    /// request. Example: adds at 0 s and 15 s with no replies make the time-out fire just after 35
    /// s.
    /// </summary>
    private float m_fDelayTime;

    /// <summary>
    /// Registers a request with the time-out watch. Because every add resets the timer, a steady
    /// stream of new requests keeps postponing the time-out for older ones that are still pending.
    /// </summary>
    public void AddWWWProcessList(WebSendCommand xWWW)
    {
        m_listWWW.Add(xWWW);
        m_fDelayTime = 0;
    }

    void DeleteWWWProcessList(WebSendCommand xWWW)
    {
        for (int i = 0; i < m_listWWW.Count; ++i)
        {
            if (xWWW.www.url == m_listWWW[i].www.url)
            {
                m_listWWW.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// The component wakes with an empty pending list, and the timer keeps its default of zero.
    /// </summary>
    void Awake()
    {
        m_listWWW.Clear();
    }

    /// <summary>
    /// Runs once per frame but only counts time while something is pending, so an idle manager
    /// never raises the time-out.
    /// </summary>
    void Update()
    {
        if (m_listWWW.Count > 0)
        {
            m_fDelayTime += Time.deltaTime;
            // The test is strictly greater than 20 seconds. At 60 frames per second that is about
            // 1,200 frames of roughly 0.0167 s each, with no new add in between.
            if (m_fDelayTime > 20)
            {
                // The popup has one YES button wired to SCDEFINE.GetApplicationUpdateEvent and
                // passes null for the other callback.
                UIPopupBasic pPopup = (UIPopupBasic)SCSingleton<UIManager>.instance.OpenPopup("UIPopupBasic");
                T_POPUP_CALLBACK cbtYes = new T_POPUP_CALLBACK("YES", SCDEFINE.GetApplicationUpdateEvent);
                pPopup.InitPopupBasic(SCDEFINE.POPUPTYPE.CONFIRM_TYPE, "WEB ERROR", "Time Out", cbtYes, null);
                // Hides the loading indicator while the coroutines are still waiting on their
                // requests. If those requests finish later, they run their normal handling and
                // call SetLoading(false) again.
                SCSingleton<UIManager>.instance.SetLoading(false);
                // Drops every pending entry at once. The timer stays above 20 but stops counting
                // because the list is empty, and the next AddWWWProcessList sets it back to zero.
                m_listWWW.Clear();
            }
        }
    }

    /// <summary>
    /// Coroutine that carries one request from sending to handling. StartCoroutine runs it
    /// synchronously up to the first yield, so the loading indicator and MakeSendWWW happen inside
    /// the calling command method's frame.
    /// </summary>
    public IEnumerator SetWebEvent(WebSendCommand xSendCommand)
    {
        SCSingleton<UIManager>.instance.SetLoading(true);
        // Must run before the yield: the next line waits on xSendCommand.www, and both branches
        // below read www and wwwfrom.
        xSendCommand.MakeSendWWW();
            
        // Unity resumes the coroutine once the WWW request has finished, whether it succeeded or
        // failed, so everything below sees a completed response.
        yield return xSendCommand.www;

        // error
        if (xSendCommand.www.error != null)
        {
            // The log text joins the URL, the form body decoded as UTF-8 and URL-unescaped, and
            // the response text, so the error report carries the whole exchange.
            string log = "SetWebEvent www Error ON" + string.Format("Error URL : {0} Post Data : {1}", xSendCommand.www.url, WWW.UnEscapeURL(System.Text.Encoding.UTF8.GetString(xSendCommand.wwwfrom.data)) + " Result : " + xSendCommand.www.text);
            SCSingleton<UIManager>.instance.OpenErrorPopup("ERROR", SCSingleton<UIManager>.instance.GetForntString(910000007), new T_LOG_ERROR_DATA(log, xSendCommand.www.error.ToString()), SCDEFINE.ERRORTYPE.UPDATE);
            // The entry is removed here because the yield break below skips VerificationWWW, which
            // would otherwise remove it.
            DeleteWWWProcessList(xSendCommand);
            SCSingleton<UIManager>.instance.SetLoading(false);
            Debug.Log(xSendCommand.www.error);
            // Ends the coroutine at once, so the trailing yield return null never runs on this
            // path.
            yield break;

        }
        // not error
        else
        {
            // VerificationWWW does the parsing and the removal from the pending list. If it throws
            // anything other than a JsonException, the coroutine stops there and the
            // SetLoading(false) on the next line does not run.
            VerificationWWW(xSendCommand);
            // Loading is one on/off switch, so when several requests are in flight, the first one
            // to finish hides the indicator for all of them.
            SCSingleton<UIManager>.instance.SetLoading(false);
        }
        // Delays the end of the coroutine by one frame. The coroutine produces no value.
        yield return null;
    }

    /// <summary>
    /// Checks a completed reply in three stages: the STATUS response header must be present, the
    /// trimmed body must parse as WebBaseProtocol, and its Result must be 0. Only then does the
    /// body reach WebNetworkRecvManager, keyed by PINDEX.
    /// </summary>
    private void VerificationWWW(WebSendCommand recvWWW)
    {
        // A reply without a STATUS entry, or with a null value under that key, is not treated as a
        // server reply at all.
        if (!recvWWW.www.responseHeaders.ContainsKey("STATUS") || recvWWW.www.responseHeaders["STATUS"] == null)
        {
            Debug.Log("아예 헤더가 없음.." + recvWWW.www.url);
            // This early return skips the DeleteWWWProcessList call at the end of the method. The
            // entry therefore stays pending and can later trigger the Update time-out. No error
            // popup is shown on this path.
            return;
        }

        // Trimming strips leading and trailing whitespace before parsing. The same trimmed text is
        // what WebNetworkRecvManager later receives.
        string retString = recvWWW.www.text.Trim();
        Debug.Log(retString);
        try
        {
            // TypeNameHandling.None stops any type name inside the body from choosing which object
            // Json.NET creates, so the result is always built as WebBaseProtocol from the members
            // it declares.
            WebBaseProtocol xWWWJsonDefault = JsonConvert.DeserializeObject<WebBaseProtocol>(retString, new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.None
            });

            // Json.NET returns null for input such as the literal null. That case shows no popup
            // and goes straight to the removal at the end.
            if (xWWWJsonDefault != null)
            {
                // Any nonzero Result counts as a server error. The popup's text and error type are
                // then chosen from CODE, not from Result.
                if (xWWWJsonDefault.Result != 0)
                {
                    string log = "VerificationWWW xWWWJsonDefault.CODE Error" + string.Format("Error URL : {0} Post Data : {1}", recvWWW.www.url, WWW.UnEscapeURL(System.Text.Encoding.UTF8.GetString(recvWWW.wwwfrom.data)) + " Result : " + recvWWW.www.text);
                    // CODE, cast to int, selects a row of the SPEC_SCERRORSTRING table. The result
                    // is null either when no row exists or when the row is of another type,
                    // because the as cast yields null.
                    SPEC_SCERRORSTRING sError = SCSingleton<SpecManager>.instance.GetSpecData("SPEC_SCERRORSTRING", (int)xWWWJsonDefault.CODE) as SPEC_SCERRORSTRING;
                    if (sError == null)
                    {
                        // With no table row, the player sees the bare code with the QUIT error
                        // type.
                        SCSingleton<UIManager>.instance.OpenErrorPopup("ERROR", "Error Code" + xWWWJsonDefault.CODE.ToString(), new T_LOG_ERROR_DATA(log, xWWWJsonDefault.CODE.ToString()), SCDEFINE.ERRORTYPE.QUIT);
                    }
                    else
                    {
                        // Only nCloseFlag equal to 1 maps to QUIT; 0, 2 or any other value gives
                        // NORMAL. Both branches show the row's first text, strTextValue[0].
                        if (sError.nCloseFlag == 1)
                        {
                            SCSingleton<UIManager>.instance.OpenErrorPopup("ERROR", sError.strTextValue[0], new T_LOG_ERROR_DATA(log, xWWWJsonDefault.CODE.ToString()), SCDEFINE.ERRORTYPE.QUIT);
                        }
                        else
                        {
                            SCSingleton<UIManager>.instance.OpenErrorPopup("ERROR", sError.strTextValue[0], new T_LOG_ERROR_DATA(log, xWWWJsonDefault.CODE.ToString()), SCDEFINE.ERRORTYPE.NORMAL);
                        }
                    }
                }
                else
                {
                    // Success path. PINDEX tells the receiver which reply this is, and the whole
                    // trimmed string is passed on so the receiver can parse its own reply type.
                    SCSingleton<WebNetworkRecvManager>.instance.RecvDataProcess(xWWWJsonDefault.PINDEX, retString);
                }
            }
        }
        catch (JsonException jsonerr)
        {
            // Only Json.NET exceptions are caught here. The popup uses the UPDATE type and carries
            // the exception text in its log data, and the method still reaches the removal below.
            string log = "VerificationWWW jsonerr Error" + string.Format("Error URL : {0} Post Data : {1}", recvWWW.www.url, WWW.UnEscapeURL(System.Text.Encoding.UTF8.GetString(recvWWW.wwwfrom.data)) + " Result : " + recvWWW.www.text);
            SCSingleton<UIManager>.instance.OpenErrorPopup("ERROR", "Web Error", new T_LOG_ERROR_DATA(log, jsonerr.ToString()), SCDEFINE.ERRORTYPE.UPDATE);
            Debug.Log(jsonerr.ToString());
        }
        // Reached after a success, an error code, a null parse or a handled JSON error.
        // Each of those requests leaves the pending list here.
        DeleteWWWProcessList(recvWWW);
    }

    /// <summary>
    /// Asks for server info using the base address from GameController rather than
    /// SC_SERVERINFODATA. It sends only the client version, so it can run before any session
    /// exists. Its path starts with a slash, while the server_url paths below do not.
    /// </summary>
    public void SCGetAuthVersionCommand()
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<GameController>.instance.strStartURL + "/core/SCLogin/SCLoginServerInfo");
        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());

        StartCoroutine(SetWebEvent(_sendData));
    }

	/// <summary>
	/// Reports a T_LOG_ERROR_DATA to the server outside the SetWebEvent pipeline. It never touches
	/// the loading indicator or the pending list, and it reads no reply.
	/// </summary>
	public void SCCommonErrorSendCommand(T_LOG_ERROR_DATA tLog)
	{
		Dictionary<string, string> log_data = new Dictionary<string, string>();
		// Here user_index holds the device identifier.
		log_data.Add("user_index",SystemInfo.deviceUniqueIdentifier);

		// The error data is serialized first and then stored as a string value, so log_message
		// carries JSON text nested inside the outer JSON object.
		string err_string = JsonConvert.SerializeObject(tLog);

		log_data.Add("log_message", err_string);
		string log_obj = JsonConvert.SerializeObject(log_data);
		var form = new WWWForm();
        // The whole outer JSON object travels in a single form field named msg.
        form.AddField("msg", log_obj);

		// Uses the same server_url base as the session commands, so it reads SC_SERVERINFODATA at
		// call time.
		string _sendURL = SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCCommon/SCInsertClientErrorLog";

		// Creating the WWW starts the POST. The object is neither yielded nor stored, so its
		// result and any error are never read here.
		WWW www = new WWW(_sendURL, form);
		// Logs the URL and the form body, decoded as UTF-8 and URL-unescaped.
		Debug.Log(string.Format("MakeWWW - {0} === {1}", _sendURL, WWW.UnEscapeURL(System.Text.Encoding.UTF8.GetString(form.data))));

	}

	/// <summary>
	/// Sends the device identifier and client version to a test path under the GameController base
	/// address. The reply goes through the same checks as any other command.
	/// </summary>
	public void SCTestommand()
	{
		var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<GameController>.instance.strStartURL + "/core/SCCommon/Test");

		_sendData.dicJsonCollection.Add("user_index", SystemInfo.deviceUniqueIdentifier);
		_sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());

		StartCoroutine(SetWebEvent(_sendData));
	}

	#region fcm

	/// <summary>
	/// Registers the given FCM id together with the device identifier and client version. Unlike
	/// the session commands, it sends no session_id.
	/// </summary>
	public void SCFCMRegisterommand(string strFCMID)
	{
		var _sendData = new WebSendCommand();

		// Like the other server_url commands, the path has no leading slash.
		_sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCCommon/SCFCMRegister");

        _sendData.dicJsonCollection.Add("user_index", "1212");
        _sendData.dicJsonCollection.Add("device_id", SystemInfo.deviceUniqueIdentifier);
        _sendData.dicJsonCollection.Add("project_version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("fcm_id", strFCMID);


        StartCoroutine(SetWebEvent(_sendData));
	}

    #endregion

    /// <summary>
    /// Requests server info like SCGetAuthVersionCommand but on another path. Its base address is
    /// written into the call instead of read from GameController.
    /// </summary>
    public void SLobinServerInfoCommand()
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl("http://dev-server.example:200/core/SLogin/SLoginServerInfo");
        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// Logs in with the device id, user id and login type stored in SC_LOGINDATA, and sends no
    /// session_id. The commands after it read session_id from GAMEDATA.GetSessionID.
    /// </summary>
    public void SCLoginToServer()
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCLogin/SCLoginToServer");
        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("device", SCSingleton<MainApp>.instance.GAMEDATA.SC_LOGINDATA.strDeviceID);
        _sendData.dicJsonCollection.Add("user_id", SCSingleton<MainApp>.instance.GAMEDATA.SC_LOGINDATA.strUserID);
        // nLoginType goes out as its decimal string.
        _sendData.dicJsonCollection.Add("login_type", SCSingleton<MainApp>.instance.GAMEDATA.SC_LOGINDATA.nLoginType.ToString());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// Sets the nickname for the current session. It shows the pattern the commands below repeat:
    /// version and session_id first, then the call's own fields, then SetWebEvent. The method
    /// returns before any reply, and the reply arrives later through WebNetworkRecvManager.
    /// </summary>
    public void SCCreateNickName(string strNickName)
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url  + "SCLogin/SCCreateNickName");
        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());
        // The nickname is sent as given; this method does not check its length or characters.
        _sendData.dicJsonCollection.Add("nickname", strNickName);

        StartCoroutine(SetWebEvent(_sendData));
    }
    
    #region 아이템 관련
    /// <summary>
    /// Fetches the item inventory using only the common version and session fields.
    /// </summary>
    public void SCGetUserItemInventory()
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCItem/SCGetUserItemInventory");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());

        StartCoroutine(SetWebEvent(_sendData));

    }

    /// <summary>
    /// 아이템 구매 프로세스
    /// </summary>
    /// <param name="nItemID"></param>
    public void SBuyGoodsTypeitem(int nItemID)
    {
        // Posts to the SShop controller rather than SCShop. It differs from SBuyGoodsTypeNone only
        // in the path, since both send item_id.
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SShop/SBuyGoodsTypeitem");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());
        _sendData.dicJsonCollection.Add("item_id", nItemID.ToString());

        StartCoroutine(SetWebEvent(_sendData));

    }

    /// <summary>
    /// 아이템 구매 프로세스
    /// </summary>
    /// <param name="nItemID"></param>
    public void SBuyGoodsTypeNone(int nItemID)
    {
        // Sends the same fields as SBuyGoodsTypeitem, to the SBuyGoodsTypeNone path.
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SShop/SBuyGoodsTypeNone");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());
        _sendData.dicJsonCollection.Add("item_id", nItemID.ToString());

        StartCoroutine(SetWebEvent(_sendData));

    }

    /// <summary>
    /// Buys by shop entry, so the id goes out under shop_item_id rather than item_id.
    /// </summary>
    public void SCBuyShopItem(int nItemID)
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCShop/SCBuyShopItem");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());
        _sendData.dicJsonCollection.Add("shop_item_id", nItemID.ToString());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// Sends both the item type and the item id, under the master_item_type and master_item_id
    /// keys.
    /// </summary>
    public void SCEquipUserItem(int nItemType, int nItemID)
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCItem/SCEquipUserItem");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());
        _sendData.dicJsonCollection.Add("master_item_type", nItemType.ToString());
        _sendData.dicJsonCollection.Add("master_item_id", nItemID.ToString());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// Repair request for one item, keyed by master_item_id like the equip call.
    /// </summary>
    public void SCRepairUserItem(int nItemID)
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCItem/SCRepairUserItem");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());
        _sendData.dicJsonCollection.Add("master_item_id", nItemID.ToString());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// Uses the SItem controller and the item_id key, unlike the repair call. The auto-repair flag
    /// is sent as given, with no range check here.
    /// </summary>
    public void SChangeAutoRepairUserItem(int nItemID, int nAutoRepairFlag)
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SItem/SChangeAutoRepairUserItem");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());
        _sendData.dicJsonCollection.Add("item_id", nItemID.ToString());
        _sendData.dicJsonCollection.Add("auto_repair_flag", nAutoRepairFlag.ToString());

        StartCoroutine(SetWebEvent(_sendData));
    }
    #endregion


    /// <summary>
    /// Fetches the diamond shop using only the common fields.
    /// </summary>
    public void SCGetDiamondShop()
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCShop/SCGetDiamondShop");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());

        StartCoroutine(SetWebEvent(_sendData));
    }

    #region 상점
    /// <summary>
    /// The shop type integer goes out as its decimal string; for example, 3 becomes 3 in text.
    /// </summary>
    public void SCGetShopList(int nShopType)
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCShop/SCGetShopList");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());
        _sendData.dicJsonCollection.Add("shop_type", nShopType.ToString());

        StartCoroutine(SetWebEvent(_sendData));
    }
    #endregion

    #region 룰렛
    /// <summary>
    /// Reads the roulette state using only the common fields.
    /// </summary>
    public void SCGetRoulette()
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCRoulette/SCGetRoulette");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// Here the caller picks roulette_type, whereas SCReciptToRouletteReward sends a fixed value.
    /// </summary>
    public void SCRouletteReward(int nRouletteType)
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCRoulette/SCRouletteReward");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());
        _sendData.dicJsonCollection.Add("roulette_type", nRouletteType.ToString());

        StartCoroutine(SetWebEvent(_sendData));
    }
    #endregion


    /// <summary>
    /// Claims a free-coin reward identified by scfreecoin_index.
    /// </summary>
    public void SCGetFreecoin(int nSCFreecoinIndex)
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCFreecoin/SCGetFreecoin");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());
        _sendData.dicJsonCollection.Add("scfreecoin_index", nSCFreecoinIndex.ToString());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// The coupon id is sent exactly as passed in, with no trimming or case change in this method.
    /// </summary>
    public void SCCouponReward(string strCouponID)
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCFreecoin/SCCouponReward");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());
        _sendData.dicJsonCollection.Add("coupon_id", strCouponID);

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// This call and SCFacebookLikeReward below send only the common fields, so the path alone
    /// tells the server which reward is meant.
    /// </summary>
    public void SCGetFaceBookLevelShareCoin()
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCFreecoin/SCGetFaceBookLevelShareCoin");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());

        StartCoroutine(SetWebEvent(_sendData));
    }

    public void SCFacebookLikeReward()
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCFreecoin/SCFacebookLikeReward");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());

        StartCoroutine(SetWebEvent(_sendData));
    }

    #region 선물
    /// <summary>
    /// Lists gift messages using only the common fields.
    /// </summary>
    public void SCMessageList()
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCGift/SCMessageList");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// Claims one message by message_index, whereas SCMessageReceiveAll below takes no index.
    /// </summary>
    public void SCMessageReceive(int nMessageIndex)
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCGift/SCMessageReceive");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());
        _sendData.dicJsonCollection.Add("message_index", nMessageIndex.ToString());

        StartCoroutine(SetWebEvent(_sendData));
    }

    public void SCMessageReceiveAll()
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCGift/SCMessageReceiveAll");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// Fetches a user list using only the common fields. SCRequestUserList below follows the same
    /// shape on its own path.
    /// </summary>
    public void SCSendUserList()
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCGift/SCSendUserList");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// Sends friend_list_index and user_value as strings. SCGiftRequest below uses the same two
    /// keys on its own path.
    /// </summary>
    public void SCGiftSend(int nFriendListIndex, int nUserValue)
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCGift/SCGiftSend");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());
        _sendData.dicJsonCollection.Add("friend_list_index", nFriendListIndex.ToString());
        _sendData.dicJsonCollection.Add("user_value", nUserValue.ToString());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// Takes no target; only the path separates it from the single-target SCGiftSend.
    /// </summary>
    public void SCGiftSendAll()
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCGift/SCGiftSendAll");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());

        StartCoroutine(SetWebEvent(_sendData));
    }

    public void SCRequestUserList()
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCGift/SCRequestUserList");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// Sends the same keys as SCGiftSend, on the SCGiftRequest path.
    /// </summary>
    public void SCGiftRequest(int nFriendListIndex, int nUserValue)
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCGift/SCGiftRequest");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());
        _sendData.dicJsonCollection.Add("friend_list_index", nFriendListIndex.ToString());
        _sendData.dicJsonCollection.Add("user_value", nUserValue.ToString());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// Takes no target; only the path separates it from the single-target SCGiftRequest.
    /// </summary>
    public void SCGiftRequestAll()
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCGift/SCGiftRequestAll");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// The friend list travels as one string under friend_string, so any formatting of the list is
    /// up to the caller.
    /// </summary>
    public void SCFacebookFriendAdd(string strFriendList)
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCGift/SCFacebookFriendAdd");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());
        _sendData.dicJsonCollection.Add("friend_string", strFriendList);

        StartCoroutine(SetWebEvent(_sendData));
    }
    #endregion

    /// <summary>
    /// Sends a store receipt to the server: store type, order id, product id, purchase token and
    /// check code, each as a string.
    /// </summary>
    public void SCReciptToProduct(int nStoreType, string strOrderID, string strProductID, string strToken, string strCheckCode)
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCShop/SCReciptToProduct");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());
        _sendData.dicJsonCollection.Add("store_type", nStoreType.ToString());
        _sendData.dicJsonCollection.Add("order_id", strOrderID);
        _sendData.dicJsonCollection.Add("product_id", strProductID);
        _sendData.dicJsonCollection.Add("purchase_token", strToken);
        _sendData.dicJsonCollection.Add("purchase_checkcode", strCheckCode);

        StartCoroutine(SetWebEvent(_sendData));
        // The log line is written right after the request starts and before any reply, so it
        // records the attempt whatever the server answers.
        SCSingleton<SOLMEMEXManager>.instance.WriteLog(SCDEFINE.SOLMEMEX_CATEGORY.INAPP, strProductID);
    }

    public void SCReciptToRouletteReward(int nStoreType, string strOrderID, string strProductID, string strToken, string strCheckCode)
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCRoulette/SCReciptToRouletteReward");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());
        _sendData.dicJsonCollection.Add("store_type", nStoreType.ToString());
        _sendData.dicJsonCollection.Add("order_id", strOrderID);
        _sendData.dicJsonCollection.Add("product_id", strProductID);
        _sendData.dicJsonCollection.Add("purchase_token", strToken);
        _sendData.dicJsonCollection.Add("purchase_checkcode", strCheckCode);
        // roulette_type is fixed at 2 here, unlike SCRouletteReward, where the caller supplies it.
        _sendData.dicJsonCollection.Add("roulette_type", 2.ToString());

        StartCoroutine(SetWebEvent(_sendData));
        // Same timing as in SCReciptToProduct: the log is written when the request is sent, not
        // when it is confirmed.
        SCSingleton<SOLMEMEXManager>.instance.WriteLog(SCDEFINE.SOLMEMEX_CATEGORY.INAPP, strProductID);
    }

    /// <summary>
    /// Reports a finished game. nEnemyID goes out under the enemy_index key, and the score string
    /// is sent unchanged as game_score.
    /// </summary>
    public void SCGameRecord(int nWorldIndex, int nWinFlag, int nScoreSum, int nUseDurability, int nEnemyID, bool bDoubleReward, string strGameScore)
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCGame/SCGameRecord");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());
        _sendData.dicJsonCollection.Add("world_index", nWorldIndex.ToString());
        _sendData.dicJsonCollection.Add("win_flag", nWinFlag.ToString());
        _sendData.dicJsonCollection.Add("score_sum", nScoreSum.ToString());
        _sendData.dicJsonCollection.Add("use_durability", nUseDurability.ToString());
        _sendData.dicJsonCollection.Add("enemy_index", nEnemyID.ToString());
        _sendData.dicJsonCollection.Add("game_score", strGameScore);

        // The bool becomes "1" for true and "0" for false.
        if (bDoubleReward == true)
            _sendData.dicJsonCollection.Add("double_reward", "1");
        else
            _sendData.dicJsonCollection.Add("double_reward", "0");

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// Announces entry into the given world, sent as world_index.
    /// </summary>
    public void SCEnterGame(int nWorldIndex)
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCGame/SCEnterGame");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());
        _sendData.dicJsonCollection.Add("world_index", nWorldIndex.ToString());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// Sends world_index, the same key used by SCEnterGame and SCFacebookShareReward.
    /// </summary>
    public void SCGoldRecover(int nWorldIndex)
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCGame/SCGoldRecover");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());
        _sendData.dicJsonCollection.Add("world_index", nWorldIndex.ToString());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// Share reward tied to a world, keyed by world_index.
    /// </summary>
    public void SCFacebookShareReward(int nWorldIndex)
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCGame/SCFacebookShareReward");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());
        _sendData.dicJsonCollection.Add("world_index", nWorldIndex.ToString());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// Fetches matching user data using only the common fields.
    /// </summary>
    public void SCGetMatchingUserData()
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCGame/SCGetMatchingUserData");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// Fetches the game record using only the common fields.
    /// </summary>
    public void SCGetRecord()
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCGame/SCGetRecord");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());

        StartCoroutine(SetWebEvent(_sendData));
    }

	/// <summary>
	/// Asks the lobby controller to refresh data, using only the common fields.
	/// </summary>
	public void SCRenewalData()
	{
		var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCLobby/SCRenewalData");

		_sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
		_sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());

		StartCoroutine(SetWebEvent(_sendData));
	}

    /// <summary>
    /// Lobby call that carries only version and session_id.
    /// </summary>
    public void SCFaceBookInvite()
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCLobby/SCFaceBookInvite");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// Lobby call that carries only version and session_id; the path alone names the action.
    /// </summary>
    public void SCOpenAppStore()
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCLobby/SCOpenAppStore");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// page_index passes the caller's page number unchanged, with no bounds check here.
    /// </summary>
    public void SCGetRank(int nPageIndex)
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCRank/SCGetRank");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());
        _sendData.dicJsonCollection.Add("page_index", nPageIndex.ToString());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// Claims the rank reward using only the common fields.
    /// </summary>
    public void SCRankReward()
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCRank/SCRankReward");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// Sends world_index and win_flag, the same keys SCGameRecord uses.
    /// </summary>
    public void SCADReward(int nWorldIndex, int nWinflag)
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCGame/SCADReward");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());
        _sendData.dicJsonCollection.Add("world_index", nWorldIndex.ToString());
        _sendData.dicJsonCollection.Add("win_flag", nWinflag.ToString());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// Sends the tutorial step as given, with no check against the current step.
    /// </summary>
    public void SCSetTutorialStep(int nTutorialStep)
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCCommon/SCSetTutorialStep");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());
        _sendData.dicJsonCollection.Add("tutorial_step", nTutorialStep.ToString());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// Sends stage_index and clear_count, the same pair SCStageFacebookBonusReward uses on its own
    /// path.
    /// </summary>
    public void SCStageClear(int nStageIndex, int nClearCount)
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCSingleGame/SCStageClear");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());
        _sendData.dicJsonCollection.Add("stage_index", nStageIndex.ToString());
        _sendData.dicJsonCollection.Add("clear_count", nClearCount.ToString());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// Same fields as SCStageClear, sent to the bonus-reward path.
    /// </summary>
    public void SCStageFacebookBonusReward(int nStageIndex, int nClearCount)
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCSingleGame/SCStageFacebookBonusReward");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());
        _sendData.dicJsonCollection.Add("stage_index", nStageIndex.ToString());
        _sendData.dicJsonCollection.Add("clear_count", nClearCount.ToString());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// Fetches the stage list using only the common fields.
    /// </summary>
    public void SCStageList()
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCSingleGame/SCStageList");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// Starts a stage identified by stage_index.
    /// </summary>
    public void SCStageStart(int nStageIndex)
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCSingleGame/SCStageStart");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());
        _sendData.dicJsonCollection.Add("stage_index", nStageIndex.ToString());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// Sends the stamina check only while GAMEDATA.SEND_CHECK_STAMINA is false. This class sets the
    /// flag but never sets it back to false, so later calls send nothing until other code resets
    /// it.
    /// </summary>
    public void SCCheckStamina()
    {
        if(SCSingleton<MainApp>.instance.GAMEDATA.SEND_CHECK_STAMINA == false)
        {
            var _sendData = new WebSendCommand();

            _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCSingleGame/SCCheckStamina");

            _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
            _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());

            StartCoroutine(SetWebEvent(_sendData));
            // The flag is set once the request is sent, not once it succeeds, so this method does
            // not retry a failed check.
            SCSingleton<MainApp>.instance.GAMEDATA.SEND_CHECK_STAMINA = true;
        }
    }

    /// <summary>
    /// Buys stamina using only the common fields.
    /// </summary>
    public void SCBuyStamina()
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCSingleGame/SCBuyStamina");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// Adds a round to the stage identified by stage_index.
    /// </summary>
    public void SCStageAddRound(int nStageIndex)
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCSingleGame/SCStageAddRound");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());
        _sendData.dicJsonCollection.Add("stage_index", nStageIndex.ToString());

        StartCoroutine(SetWebEvent(_sendData));
    }

    /// <summary>
    /// Fetches the stage goods list using only the common fields; like every command here, it
    /// returns before the reply arrives.
    /// </summary>
    public void SCStageBuyGoodsList()
    {
        var _sendData = new WebSendCommand();

        _sendData.SetUrl(SCSingleton<MainApp>.instance.GAMEDATA.SC_SERVERINFODATA.server_url + "SCSingleGame/SCStageBuyGoodsList");

        _sendData.dicJsonCollection.Add("version", SCDEFINE.GetClientVersionCode());
        _sendData.dicJsonCollection.Add("session_id", SCSingleton<MainApp>.instance.GAMEDATA.GetSessionID());

        StartCoroutine(SetWebEvent(_sendData));
    }
}
