/*
 * Manages the game's UI as one full-screen view plus stacked popups. Each is built from a prefab
 * whose name is also a UIBase class name and is stored under that name in one of two dictionaries.
 * CreateBackground must run before CreateUI, OpenPopup or the tutorial, loading and error helpers,
 * because they use the background with no null check. Update calls OnUpdate on every pooled screen
 * and the main info bar, then sends the back key to the picked popup, or else to the picked
 * screen. OnEvent turns scene message IDs into screen changes, popups, server requests, or calls
 * on the current screen when it has the expected type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIManager : SCSingleton<UIManager>
{
    /// <summary>
    /// Key of the current screen in m_dicUIPool; empty until the first CreateUI.
    /// </summary>
    private string m_strPickUI;
    /// <summary>
    /// Key of the most recently opened popup. It is not cleared when that popup leaves the pool, so
    /// every reader checks ContainsKey first.
    /// </summary>
    private string m_strPickPopup;
    /// <summary>
    /// Panel depth last handed out, recomputed from the pool sizes on each CreateUI or OpenPopup.
    /// </summary>
    private int m_nUIDepth;
    private UIBackground m_xUIBackGround;
    public UIMainInfo m_xUIMainInfo;
    private bool m_bStop;
    /// <summary>
    /// Screens keyed by prefab name, which is also their class name; within this class, entries are
    /// removed only by DeleteUI.
    /// </summary>
    private Dictionary<string, UIBase> m_dicUIPool = new Dictionary<string, UIBase>();
    /// <summary>
    /// Popups keyed the same way; DeletePopup is the only removal in this class.
    /// </summary>
    private Dictionary<string, UIBase> m_dicUIPopupPool = new Dictionary<string, UIBase>();
    /// <summary>
    /// Set to the same name as m_strPickUI after a successful CreateUI and exposed through
    /// GetPickUIName.
    /// </summary>
    private string m_strPickUIName = string.Empty;

    public string GetPickUIName()
    {
        return m_strPickUIName;
    }

    private void Awake()
    {
        m_dicUIPool.Clear();
        m_dicUIPopupPool.Clear();
        m_strPickUI = string.Empty;
        m_nUIDepth = 0;
        m_strPickPopup = string.Empty;
    }

    private void Update()
    {
        // While m_bStop is set, no screen updates and the back key is ignored.
        if (m_bStop)
            return;

        if (m_dicUIPool.Count > 0)
        {
            // The dictionary is enumerated directly, so an OnUpdate must not add or remove screens
            // during the loop.
            foreach (KeyValuePair<string, UIBase> kvUI in m_dicUIPool)
            {
                kvUI.Value.OnUpdate();
            }
        }

        if (!ReferenceEquals(m_xUIMainInfo, null))
            m_xUIMainInfo.OnUpdate();

        ProcessBackButton();
    }

    private void ProcessBackButton()
    {
        // Unity reports the Android back key as Escape; other platforms use Backspace.
        KeyCode eBackKey = Application.platform == RuntimePlatform.Android ? KeyCode.Escape : KeyCode.Backspace;
        if (!Input.GetKeyUp(eBackKey))
            return;

        // A live popup takes the back key before the screen beneath it; a stale popup key fails
        // ContainsKey and the key falls through to the screen.
        if (m_dicUIPopupPool.ContainsKey(m_strPickPopup))
            m_dicUIPopupPool[m_strPickPopup].InputBackButtonClicked();
        else if (m_dicUIPool.ContainsKey(m_strPickUI))
            m_dicUIPool[m_strPickUI].InputBackButtonClicked();
    }

    /// <summary>
    /// Hides the tutorial widget and both tutorial buttons.
    /// </summary>
    public void TutorialOff()
    {
        m_xUIBackGround.SetChildActive("widget_tutorial", false);
        m_xUIBackGround.SetChildActive("btn_tutorial_championshop", false);
        m_xUIBackGround.SetChildActive("btn_tutorial_stage", false);
    }

    /// <summary>
    /// Shows the tutorial widget first, then picks which of the two tutorial buttons is visible; an
    /// unknown step logs and hides the widget again.
    /// </summary>
    public void SetTutorial(SCDEFINE.TutorialProgress eTutorial)
    {
        m_xUIBackGround.SetChildActive("widget_tutorial", true);
        switch (eTutorial)
        {
            case SCDEFINE.TutorialProgress.FIRST_ENTER_LOBBY:
                m_xUIBackGround.SetChildActive("btn_tutorial_championshop", true);
                m_xUIBackGround.SetChildActive("btn_tutorial_stage", false);
                break;
            case SCDEFINE.TutorialProgress.FIRST_ENTER_STAGE_SELECT:
                m_xUIBackGround.SetStageSelectTutorialButton();
                m_xUIBackGround.SetChildActive("btn_tutorial_championshop", false);
                m_xUIBackGround.SetChildActive("btn_tutorial_stage", true);
                break;
            default:
                Debug.Log("UnKwon Tutorial ID ");
                m_xUIBackGround.SetChildActive("widget_tutorial", false);
                break;
        }
    }

    public void SetLoading(bool bActive)
    {
        m_xUIBackGround.SetLoadingImageActive(bActive);
    }

    public void SetBackgroundLog(string strLog)
    {
        m_xUIBackGround.SetBackgroundLog(strLog);
    }

    /// <summary>
    /// Loads the prefab through ResourceManager and names the clone after the key, so the object
    /// name, dictionary key and class name are one string.
    /// </summary>
    private GameObject InstantiateUIObject(string strDataName)
    {
        GameObject xPrefab = SCSingleton<ResourceManager>.instance.GetAssetLoaderPrefabObject(strDataName);
        GameObject xObject = Instantiate(xPrefab, Vector3.zero, Quaternion.identity);
        xObject.name = strDataName;
        return xObject;
    }

    /// <summary>
    /// Builds the background only once; later calls return at once. Its loading image starts
    /// hidden.
    /// </summary>
    public void CreateBackground()
    {
        if (m_xUIBackGround != null)
            return;

        GameObject xObject = InstantiateUIObject("UIBackground");
        xObject.transform.parent = transform;
        m_xUIBackGround = new UIBackground();
        m_xUIBackGround.InitUI(xObject);
        m_xUIBackGround.SetLoadingImageActive(false);
    }

    public void CreateUI(string strDataName)
    {
        SCSingleton<AudioManager>.instance.StopLoopSfx();
        // Depth is the screen count plus one, counted while the previous screen is still pooled.
        // With one screen pooled, the new panel gets depth 2 and the background 15.
        m_nUIDepth = m_dicUIPool.Count + 1;
        m_xUIBackGround.SetUIDepth(m_nUIDepth + 13);

        GameObject xObject = InstantiateUIObject(strDataName);
        // The clone stays inactive while its panel depth is set and is activated only after
        // parenting.
        xObject.SetActive(false);
        xObject.GetComponent<UIPanel>().depth = m_nUIDepth;
        if (xObject != null)
        {
            xObject.transform.parent = transform;
            xObject.SetActive(true);
            // The previous screen's Destroy runs before the new one is registered; the empty-key
            // check skips this for the first screen.
            if (m_strPickUI != string.Empty)
                m_dicUIPool[m_strPickUI].Destroy();

            // Type.GetType with a bare name finds only a type whose full name is that string in
            // the calling assembly or mscorlib. If none is found, the clone stays active but is
            // never pooled, and the previous screen is already destroyed.
            Type xType = Type.GetType(strDataName);
            if (xType == null)
            {
                Debug.LogError(strDataName + " type is null");
                return;
            }

            UIBase xUI = Activator.CreateInstance(xType) as UIBase;
            xUI.InitUI(xObject);
            m_strPickUI = strDataName;
            // Add throws on an existing key, so a screen of the same name must have left the pool
            // before it is created again.
            m_dicUIPool.Add(strDataName, xUI);
            m_strPickUIName = strDataName;
        }
        CheckVisiableMainInfo();
    }

    private void CheckVisiableMainInfo()
    {
        UIBase xCurrentUI = CurrentUI();
        // A null current screen matches none of these types, so the main info bar is then shown;
        // only the listed screens hide it.
        bool bHide = xCurrentUI is UIIntro || xCurrentUI is UILogin || xCurrentUI is UITestGame
            || xCurrentUI is UIResult || xCurrentUI is UIMatch || xCurrentUI is UISingleGame;
        ShowMainInfo(!bHide);
    }

    /// <summary>
    /// Returns the popup named by m_strPickPopup, or null once it has left the pool.
    /// </summary>
    public UIBase GetCurrentPopup()
    {
        if (m_dicUIPopupPool.ContainsKey(m_strPickPopup))
            return m_dicUIPopupPool[m_strPickPopup];

        Debug.Log("UIManager GetCurrentPopup() m_strPickPopup == '' ");
        return null;
    }

    public UIBase OpenPopup(string strDataName)
    {
        // Popup depth counts both screens and popups. One screen and one popup give depth 3, panel
        // depth 13 and background depth 16.
        m_nUIDepth = m_dicUIPool.Count + m_dicUIPopupPool.Count + 1;
        m_xUIBackGround.SetUIDepth(m_nUIDepth + 13);
        // A popup of the same name is asked to close first; the Add below still throws if that
        // close leaves its entry in the pool.
        if (m_dicUIPopupPool.ContainsKey(strDataName))
        {
            Debug.Log("팝업위에 팝업 발생..");
            m_dicUIPopupPool[strDataName].ClosePopup();
        }

        GameObject xObject = InstantiateUIObject(strDataName);
        xObject.SetActive(false);
        xObject.GetComponent<UIPanel>().depth = m_nUIDepth + 10;
        if (xObject == null)
            return null;

        xObject.transform.parent = transform;
        xObject.SetActive(true);

        Type xType = Type.GetType(strDataName);
        if (xType == null)
        {
            Debug.LogError(strDataName + " type is null");
            return null;
        }

        UIBase xPopup = Activator.CreateInstance(xType) as UIBase;
        xPopup.InitUI(xObject);
        // Making this the picked popup is what lets OnEvent reach it through GetCurrentPopup right
        // after opening.
        m_strPickPopup = strDataName;
        m_dicUIPopupPool.Add(strDataName, xPopup);
        return xPopup;
    }

    public UIBase GetUI(string strUIName)
    {
        if (m_dicUIPool.ContainsKey(strUIName))
            return m_dicUIPool[strUIName];
        return null;
    }

    /// <summary>
    /// Removes only the dictionary entry; the game object and m_strPickUI are left as they are.
    /// Unknown names are just logged.
    /// </summary>
    public void DeleteUI(string strUIName)
    {
        if (m_dicUIPool.ContainsKey(strUIName))
            m_dicUIPool.Remove(strUIName);
        else
            Debug.Log("UIManager/DeletePrefab Called by the incorrect Object name .. = " + strUIName);
    }

    /// <summary>
    /// Removes only the popup's entry and leaves m_strPickPopup as it is; unknown names are logged.
    /// </summary>
    public void DeletePopup(string strUIName)
    {
        if (m_dicUIPopupPool.ContainsKey(strUIName))
            m_dicUIPopupPool.Remove(strUIName);
        else
            Debug.Log("UIManager/ClosePopup Called by the incorrect Object name .. = " + strUIName);
    }

    /// <summary>
    /// Indexes the pool directly, so an unknown name throws KeyNotFoundException.
    /// </summary>
    public void ClosePopup(string strUIName)
    {
        m_dicUIPopupPool[strUIName].ClosePopup();
    }

    /// <summary>
    /// Looks up by the instance's type name, which equals its key because OpenPopup created it from
    /// Type.GetType of that key.
    /// </summary>
    public void ClosePopup(UIBase xUIBase)
    {
        ClosePopup(xUIBase.GetType().ToString());
    }

    /// <summary>
    /// Shows the error on the background layer rather than as a pooled popup, and sends tLog to the
    /// server only when one is given.
    /// </summary>
    public void OpenErrorPopup(string strTitle, string strDesc, T_LOG_ERROR_DATA tLog = null, SCDEFINE.ERRORTYPE enumErrorType = SCDEFINE.ERRORTYPE.NORMAL)
    {
        m_xUIBackGround.SetBackgroundError(strTitle, strDesc, enumErrorType);
        if (tLog != null)
            SCSingleton<WebNetworkSendManager>.instance.SCCommonErrorSendCommand(tLog);
    }

    public void ShowMainInfo(bool bShow)
    {
        // This and the other main info helpers do nothing until InitMainInfo has created the bar.
        if (!ReferenceEquals(m_xUIMainInfo, null))
            m_xUIMainInfo.SetShow(bShow);
    }

    public void UpdateRankInfo(int nRank)
    {
        if (!ReferenceEquals(m_xUIMainInfo, null))
            m_xUIMainInfo.UpdateRankInfo(nRank);
    }

    public void UpdateMainInfo()
    {
        if (!ReferenceEquals(m_xUIMainInfo, null))
            m_xUIMainInfo.UpateUserData();
    }

    public UIMainInfo GetUIMainInfo()
    {
        return m_xUIMainInfo;
    }

    /// <summary>
    /// Creates the bar once and hides it; CheckVisiableMainInfo later shows or hides it for each
    /// screen. Always returns true.
    /// </summary>
    public bool InitMainInfo()
    {
        if (m_xUIMainInfo == null)
        {
            GameObject xObject = InstantiateUIObject("UIMainInfo");
            xObject.transform.parent = transform;
            m_xUIMainInfo = new UIMainInfo();
            m_xUIMainInfo.InitUI(xObject);
            ShowMainInfo(false);
        }
        return true;
    }

    /// <summary>
    /// Null before the first screen, or after the picked screen has left the pool.
    /// </summary>
    public UIBase CurrentUI()
    {
        if (m_dicUIPool.ContainsKey(m_strPickUI))
            return m_dicUIPool[m_strPickUI];
        return null;
    }

    /// <summary>
    /// Returns the row's first text value, or an empty string when the index has no row.
    /// </summary>
    public string GetForntString(int nIndex)
    {
        string strText = string.Empty;
        SPEC_SCFRONTSTRING xSpec = (SPEC_SCFRONTSTRING)SCSingleton<SpecManager>.instance.GetSpecData("SPEC_SCFRONTSTRING", nIndex);
        if (xSpec != null)
            strText = xSpec.strTextValue[0];
        return strText;
    }

    /// <summary>
    /// Falls back to the index as text when the row is missing, so 1005 gives "1005". Otherwise the
    /// saved language setting indexes strDesc.
    /// </summary>
    public string GetGameString(int nIndex)
    {
        SPEC_SCSTRING xSpec = (SPEC_SCSTRING)SCSingleton<SpecManager>.instance.GetSpecData("SPEC_SCSTRING", nIndex);
        if (xSpec == null)
            return nIndex.ToString();
        return xSpec.strDesc[SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.nLanguage];
    }

    /// <summary>
    /// Always returns false, even when OnEvent handled the message.
    /// </summary>
    public bool SendUIEvent(uint uID, object param1 = null, object param2 = null)
    {
        OnEvent(uID, param1, param2);
        return false;
    }

    private void PlayClickSound()
    {
        SCSingleton<AudioManager>.instance.PlaySfx("ui_click_button");
    }

    /// <summary>
    /// Returns true for every listed ID, even when the current screen is not the expected type and
    /// the message is dropped, and false for unknown IDs.
    /// </summary>
    public bool OnEvent(uint uID, object param1 = null, object param2 = null)
    {
        switch ((SceneMsgID)uID)
        {
            case SceneMsgID.MATCHING_START:
                if (CurrentUI() is UIStageSelect)
                    (CurrentUI() as UIStageSelect).OpenUserMatching(param1 as T_NPC_DATA[]);
                return true;

            case SceneMsgID.LOBBY_MSG_EVENT_SHOP_OPEN:
                // OpenPopup sets the picked popup, so GetCurrentPopup here returns the popup just
                // opened.
                OpenPopup("UIPopupEventshop");
                (GetCurrentPopup() as UIPopupEventshop).InitPopupEventShop(param1 as T_SHOP_ITEM[]);
                return true;

            case SceneMsgID.SEND_ENTER_START:
                if (CurrentUI() is UIMatch)
                    (CurrentUI() as UIMatch).GameStart();
                else if (CurrentUI() is UIResult)
                    (CurrentUI() as UIResult).GameStart();
                return true;

            case SceneMsgID.SEND_ENTER_GAME:
                SCSingleton<WebNetworkSendManager>.instance.SCEnterGame((int)param1);
                return true;

            case SceneMsgID.RANKING_MSG_POPUP_REWARD:
                OpenPopup("UIPopupReward");
                (GetCurrentPopup() as UIPopupReward).InitRewardPopup(param1 as T_GOODS_DATA[]);
                return true;

            case SceneMsgID.RANKING_MSG_DATA_GET:
                SCSingleton<WebNetworkSendManager>.instance.SCGetRank((int)param1);
                return true;

            case SceneMsgID.RANKING_MSG_OPEN_UI:
                PlayClickSound();
                // Builds the ranking screen only when it is not already current, then fills it
                // with the fetched data either way.
                if (!(CurrentUI() is UIRanking))
                    CreateUI("UIRanking");
                (CurrentUI() as UIRanking).InitRanking((T_WEB_GET_RANK)param1);
                return true;

            case SceneMsgID.SCENE_MSG_RENEWAL_DATA:
                SCSingleton<WebNetworkSendManager>.instance.SCRenewalData();
                return true;

            case SceneMsgID.SCENE_MSG_MOVE_TO_LOBBY:
                PlayClickSound();
                // CreateUI has just switched screens, so CurrentUI is now the new lobby.
                CreateUI("UILobby");
                (CurrentUI() as UILobby).SetRenewalData(param1 as T_WEB_RENEWALDATA);
                return true;

            case SceneMsgID.SCENE_MSG_MOVE_TO_FREECOIN:
                PlayClickSound();
                CreateUI("UIFreeCoin");
                return true;

            case SceneMsgID.SCENE_MSG_MOVE_TO_GIFT:
                PlayClickSound();
                CreateUI("UIGift");
                return true;

            case SceneMsgID.SCENE_MSG_MOVE_TO_ROULETTE:
                PlayClickSound();
                CreateUI("UIRoulette");
                return true;

            case SceneMsgID.SCENE_MSG_MOVE_TO_CHALLENGE:
                PlayClickSound();
                CreateUI("UISingleStageSelect");
                // The starting stage is passed on only when param1 is a boxed int.
                if (param1 is int)
                    (CurrentUI() as UISingleStageSelect).InitSingleStageSelect((int)param1);
                return true;

            case SceneMsgID.SCENE_MSG_MOVE_TO_SINGLEGAME_RESULT:
                CreateUI("UISingleResult");
                (CurrentUI() as UISingleResult).InitSingleResult(param1 as SPEC_SCSINGLESTAGE, (float)param2);
                return true;

            case SceneMsgID.SCENE_MSG_REFRESH_UI:
                if (!ReferenceEquals(CurrentUI(), null))
                    CurrentUI().RefreshUI();
                return true;

            case SceneMsgID.SCENE_MSG_MOVE_TO_SHOP:
                PlayClickSound();
                // Stores the requested shop type. If the shop screen is already open, the list for
                // that type is requested instead of rebuilding the screen.
                if (param1 is ShopType)
                    SCSingleton<MainApp>.instance.GAMEDATA.OPEN_SHOP_TYPE = (ShopType)param1;
                if (CurrentUI() is UIShop)
                    SCSingleton<WebNetworkSendManager>.instance.SCGetShopList((int)param1);
                else
                    CreateUI("UIShop");
                return true;

            case SceneMsgID.SCENE_MSG_MOVE_TO_INVEN:
                PlayClickSound();
                CreateUI("UIInven");
                // A null param1 skips InitUIInven and leaves the inventory in its default state.
                if (param1 != null && CurrentUI() is UIInven)
                    (CurrentUI() as UIInven).InitUIInven((int)param1);
                return true;

            case SceneMsgID.INTRO_MSG_LOGIN_GAMECENTER_CALLBACK:
                PlayClickSound();
                if (CurrentUI() is UILogin)
                    (CurrentUI() as UILogin).SendGameCenterLogin();
                return true;

            case SceneMsgID.INTRO_MSG_LOGIN_GOOGLE_CALLBACK:
                PlayClickSound();
                if (CurrentUI() is UILogin)
                    (CurrentUI() as UILogin).SendGoogleLogin();
                return true;

            case SceneMsgID.GIFT_MSG_MESSAGE_LIST:
                PlayClickSound();
                if (CurrentUI() is UIGift)
                    (CurrentUI() as UIGift).SetMessageList((T_USER_MESSAGE[])param1);
                return true;

            case SceneMsgID.GIFT_MSG_MESSAGE_RECEIVE:
                PlayClickSound();
                if (CurrentUI() is UIGift)
                    (CurrentUI() as UIGift).InitUIGift(GiftTabType.MESSAGE, GiftMenuType.NONE, true);
                return true;

            case SceneMsgID.GIFT_MSG_SEND_USER_LIST:
                PlayClickSound();
                if (CurrentUI() is UIGift)
                    (CurrentUI() as UIGift).SetGiftUserList((T_GIFT_USER[])param1, GiftMenuType.SEND);
                return true;

            case SceneMsgID.GIFT_MSG_REQUEST_USER_LIST:
                PlayClickSound();
                if (CurrentUI() is UIGift)
                    (CurrentUI() as UIGift).SetGiftUserList((T_GIFT_USER[])param1, GiftMenuType.REQUEST);
                return true;

            case SceneMsgID.GIFT_MSG_SEND:
                PlayClickSound();
                if (CurrentUI() is UIGift)
                    (CurrentUI() as UIGift).InitUIGift(GiftTabType.GIFT, GiftMenuType.SEND, true);
                return true;

            case SceneMsgID.GIFT_MSG_REQUEST:
                PlayClickSound();
                if (CurrentUI() is UIGift)
                    (CurrentUI() as UIGift).InitUIGift(GiftTabType.GIFT, GiftMenuType.REQUEST, true);
                return true;

            case SceneMsgID.SCENE_MSG_POPUP_REWARD:
                // Closes an open event shop popup through its own back-button handling before the
                // reward popup opens.
                if (GetCurrentPopup() is UIPopupEventshop)
                    (GetCurrentPopup() as UIPopupEventshop).InputBackButtonClicked();
                if (param1 != null)
                {
                    UIPopupReward xRewardPopup = (UIPopupReward)SCSingleton<UIManager>.instance.OpenPopup("UIPopupReward");
                    xRewardPopup.InitRewardPopup((T_GOODS_DATA[])param1);
                }
                return true;

            case SceneMsgID.SHOP_GET_LIST:
                if (CurrentUI() is UIShop)
                    (CurrentUI() as UIShop).InitUIShop((int)param1, (WebSCGetShopList)param2);
                else if (CurrentUI() is UILobby && param1 != null && param2 is WebSCGetShopList && (int)param1 == (int)T_SHOP_TYPE.PACKAGE)
                    (CurrentUI() as UILobby).SetPackageData((param2 as WebSCGetShopList).Data.shop_list);
                return true;

            case SceneMsgID.SHOP_GET_DIAMOND:
                if (CurrentUI() is UIResult)
                    (CurrentUI() as UIResult).SetShopList((WebSCGetShopList)param2);
                return true;

            case SceneMsgID.ROULETTE_MSG_GET_LIST:
                PlayClickSound();
                if (CurrentUI() is UIRoulette)
                    (CurrentUI() as UIRoulette).InitRoulette((T_WEB_ROULETTE_LIST)param1);
                return true;

            case SceneMsgID.ROULETTE_MSG_REWARD:
                PlayClickSound();
                if (CurrentUI() is UIRoulette)
                    (CurrentUI() as UIRoulette).RoultteResult((T_WEB_ROULETTE_REWARD)param1);
                return true;

            default:
                return false;
        }
    }
}
