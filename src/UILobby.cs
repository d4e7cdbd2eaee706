/*
 * Runs the lobby screen. RegisterControl wires the button handlers, shows the official-page gift
 * marker while facebook_like is 0, starts the outgame BGM and requests the package shop list.
 * OnUpdate counts down the free roulette each frame. SetRenewalData takes server refresh data and
 * does four things: it opens season notices, reports rank, locks sniper mode when no sniper weapon
 * is owned, and schedules pushes and popups. The season notices chain from SeasonStartCallBack to
 * SeasonRewardCallback, and both read the m_tRenewalData kept by SetRenewalData. The two stage
 * buttons filter SPEC_SCWORLD specs by game type and pass them to UIStageSelect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UILobby : UIBase
{
    // Local UI Controls ////////////////////////////////////////////////
    UILabel m_labelMinigameTime = null;
    GameObject m_xPackageLeft = null;
    GameObject m_xPackageRight = null;
    UIButton m_btnPackage = null;
    UISprite m_sprPackage = null;

    /// <summary>
    /// Roulette alarm marker, hidden at registration; OnUpdate shows it only while the countdown is
    /// at or below zero.
    /// </summary>
    GameObject m_xMiniGameNew = null;
    //////////////////////////////////////////////////////////////////////
    
    // Ui Data ///////////////////////////////////////////////////////////
    T_SHOP_ITEM[] m_tShopItemList = null;
    /// <summary>
    /// Kept so the season notice callbacks, which fire later, can read last_season_reward and
    /// last_season_rank. It is assigned only after the tutorial branch has been passed, so those
    /// callbacks depend on a non-tutorial call.
    /// </summary>
    T_WEB_RENEWALDATA m_tRenewalData = null;
    int m_nPackageListIndex = 0;
    //////////////////////////////////////////////////////////////////////
    
    //////////////////////////////////////////////////////////////////////
    public override void InitUI(GameObject xObject)
    {
        // Base setup runs before RegisterControl, which looks up child controls by name.
        base.InitUI(xObject);
        
        RegisterControl();
    }
    //////////////////////////////////////////////////////////////////////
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
    public override void RegisterControl()
    {
        GameObject xObject = null;

		// ui init
        xObject = FindObject("btn_lobby_championshop");
        // A missing object just gets no handler, but a found object is assumed to carry a
        // UIButton.
        if (xObject != null)
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_lobby_championshop_onClick);

        // SetRenewalData looks up this same name again to enable or disable the button.
        xObject = FindObject("btn_looby_dynamicmode");
        if( xObject != null )
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_looby_dynamicmode_onClick);
        
        xObject = FindObject("btn_lobby_minigame");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_lobby_minigame_onClick);
        }
        
        xObject = FindObject("btn_lobby_single");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_lobby_single_onClick);
        }

        xObject = FindObject("btn_lobby_officialpage");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_lobby_officialpage_onClick);
        }
        

        // 페북 좋아요 보상 받기 전까지만 활성화 시킨다.
        if (SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().facebook_like == 0)
        {
            // The gift marker stays while facebook_like is 0. facebook_like_reward also hides it
            // as soon as the reward is requested.
            SetChildActive("img_lobby_officialpage_gift", true);
        }
        else
        {
            SetChildActive("img_lobby_officialpage_gift", false);
        }

        m_labelMinigameTime = FindLabelObject("txt_lobby_minigame");
        m_xMiniGameNew = FindObject("img_lobby_minigame_alarm");

        // Hidden for now; OnUpdate sets its real state on the first tick.
        m_xMiniGameNew.SetActive(false);

        m_nPackageListIndex = 0;

        // InitStaticText also sends the package shop request, so every registration sends one.
        InitStaticText();

        //audio
        SCSingleton<AudioManager>.instance.PlayBgm("bgm_outgame");
    }
    //////////////////////////////////////////////////////////////////////
    public void InitStaticText()
    {
        // 스태틱 텍스트 
        SetLabelText("label_sinper_notice", SCSingleton<UIManager>.instance.GetGameString(900000182));
        
        // Only sends the request for the PACKAGE shop type; nothing here waits for or reads the
        // reply.
        SCSingleton<WebNetworkSendManager>.instance.SCGetShopList((int)T_SHOP_TYPE.PACKAGE);

    }
    //////////////////////////////////////////////////////////////////////
    public override void OnUpdate()
    {
        // Remaining time is roulette_tick minus the client tick, treated as seconds by the format
        // below. For example, 3725 gives 3725/3600=1, 125/60=2 and 125%60=5, which prints
        // 01:02:05.
        int nTime = SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.roulette_tick - SCSingleton<MainApp>.instance.GAMEDATA.GetClientTick();
        if (nTime > 0)
        {
            // Hours are not wrapped, so 90000 prints as 25:00:00.
            m_labelMinigameTime.text = string.Format("{0:00}:{1:00}:{2:00}", (nTime / 3600), (nTime % 3600) / 60, (nTime % 3600) % 60);
            m_xMiniGameNew.SetActive(false);
        }
        else
        {
            // At zero or below the label reads FREE and the alarm shows, the same test
            // SetRenewalData uses to open the roulette popup.
            m_labelMinigameTime.text = string.Format("FREE");
            m_xMiniGameNew.SetActive(true);
        }
    }
    //////////////////////////////////////////////////////////////////////
    public void SetRenewalData(T_WEB_RENEWALDATA tRenewal)
    {
        if (tRenewal == null)
            return;

        // Users at tutorial step 1 or lower are moved to PLAY_ENTERLOBBY_STEP, the step is sent to
        // the server and the lobby tutorial starts. The return then skips the season, rank, lock
        // and push handling, and m_tRenewalData stays unset for this call.
        if (SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().tutorial_step <= 1)
        {
            SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().tutorial_step = (int)SCDEFINE.TUTORIAL_INDEX.PLAY_ENTERLOBBY_STEP;
            SCSingleton<WebNetworkSendManager>.instance.SCSetTutorialStep(SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().tutorial_step);
            SCSingleton<UIManager>.instance.SetTutorial(SCDEFINE.TutorialProgress.FIRST_ENTER_LOBBY);
            return;
        }
        
        // 갱신 정보를 통해 팝업 관리
        //case 1: // 시즌 시작 날짜
        m_tRenewalData = tRenewal;
        // A new season takes priority over a pending reward. Its callback then shows the reward or
        // plain season text, so the else-if keeps the reward notice from opening twice.
        if (tRenewal.renewal_data.new_season == 1)
        {
            string noticeText = SCSingleton<UIManager>.instance.GetGameString(900000188);

            // OpenPopup's result is not used; the cast on GetCurrentPopup assumes the notice just
            // opened is now the current popup.
            SCSingleton<UIManager>.instance.OpenPopup("UIPopupNotice");
            T_POPUP_CALLBACK callback1 = new T_POPUP_CALLBACK("callback", SeasonStartCallBack);
            (SCSingleton<UIManager>.instance.GetCurrentPopup() as UIPopupNotice).InitNoticePopup(callback1, noticeText, string.Empty, null, string.Empty, SCDEFINE.NOTICEPOPUPTYPE.OEN_BUTTON);
        }
        else if (tRenewal.user_record_data.last_season_reward > 0)
        {
            // Pending reward with no new season: the text is formatted with last_season_rank, and
            // the button runs SeasonRewardCallback to claim it.
            string noticeText = string.Format(SCSingleton<UIManager>.instance.GetGameString(900000189), tRenewal.user_record_data.last_season_rank);

            SCSingleton<UIManager>.instance.OpenPopup("UIPopupNotice");
            T_POPUP_CALLBACK callback1 = new T_POPUP_CALLBACK("callback", SeasonRewardCallback);
            (SCSingleton<UIManager>.instance.GetCurrentPopup() as UIPopupNotice).InitNoticePopup(callback1, noticeText, string.Empty, null, string.Empty, SCDEFINE.NOTICEPOPUPTYPE.OEN_BUTTON);
        }

        // 대략적인 유저 등급 정보
        SCSingleton<UIManager>.instance.UpdateRankInfo(tRenewal.renewal_data.user_rank);

        //case 2: // 현재 무기 정보
        if (SCSingleton<MainApp>.instance.GAMEDATA.GetUserWeapon(SCDEFINE.WeaponType.SNIPER).Count == 0)
        {
            // No sniper weapons shows the lock and disables the dynamic mode button. Any owned
            // sniper weapon re-enables it, so a later call can lift the lock.
            SetChildActive("spr_lock", true);
            FindButtonObject("btn_looby_dynamicmode").enabled = false;
        }
        else
        {
             SetChildActive("spr_lock", false);
            FindButtonObject("btn_looby_dynamicmode").enabled = true;
        }

        // 로그인 보상 정보를 받아왔을때는 레이팅 보상 정보를 받지 않음.
        if (tRenewal.user_record_data.last_season_reward <= 0)
        {
            //case 4: // 다음 시즌 까지
            int nEndTimeSec = tRenewal.renewal_data.season_end_date_tick - SCSingleton<MainApp>.instance.GAMEDATA.GetClientTick();
            // This whole block runs only when no season reward is pending. The NewSeason push is
            // set only for a positive remainder; for example, end tick 5000 against client tick
            // 4000 schedules it 1000 later.
            if (nEndTimeSec > 0)
            {
                Debug.Log("dev next season remain second :" + nEndTimeSec);
                SCSingleton<SOLMEMEXManager>.instance.SetEventPush(SCDEFINE.PushEvent.NewSeason, nEndTimeSec, SCSingleton<UIManager>.instance.GetGameString(900820091));
            }

            //case 3: // 상점
            if (tRenewal.shop_list.Length > 0)
            {
                // A non-empty shop_list goes to the daily popup, and the review notice can only
                // appear when the list is empty.
                SCSingleton<UIManager>.instance.SendUIEvent(SCDEFINE.LOBBYEVENT.DAILY_POPUP, tRenewal.shop_list, null);
            }
            else
            {
                // The review prompt needs user_level exactly equal to USER_REVIEW_LEVEL and
                // user_review still 0. Its confirm opens the app store through
                // SCDEFINE.OpenAppStore.
                if (SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().user_level == SCDEFINE.USER_REVIEW_LEVEL && SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().user_review == 0)
                {
                    string reviewText = string.Format(SCSingleton<UIManager>.instance.GetGameString(900000259));

                    SCSingleton<UIManager>.instance.OpenPopup("UIPopupNotice");
                    T_POPUP_CALLBACK reviewcallback = new T_POPUP_CALLBACK("callback", SCDEFINE.OpenAppStore);
                    (SCSingleton<UIManager>.instance.GetCurrentPopup() as UIPopupNotice).InitNoticePopup(reviewcallback, reviewText, string.Empty, null, string.Empty, SCDEFINE.NOTICEPOPUPTYPE.TWO_BUTTON);
                }
            }

            //case 5: // 무료 룰렛 푸시
            if (!SCSingleton<MainApp>.instance.GAMEDATA.bFirestEnterLobbyCheck)
            {
                // Reached only while bFirestEnterLobbyCheck is false. If the roulette is available
                // its popup opens; otherwise a Roulette push is set for the remaining time.
                int nEndTime = SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.roulette_tick - SCSingleton<MainApp>.instance.GAMEDATA.GetClientTick();
                if (nEndTime <= 0)
                {
                    // 무료 룰렛 가능.
                    SCSingleton<UIManager>.instance.SendUIEvent(SCDEFINE.LOBBYEVENT.ROULETTE_POPUP, null, null);
                }
                else
                {
                    SCSingleton<SOLMEMEXManager>.instance.SetEventPush(SCDEFINE.PushEvent.Roulette, nEndTime, SCSingleton<UIManager>.instance.GetGameString(900820092));
                }
                    
                // Set after either branch, so later renewal calls skip both the roulette popup and
                // its push.
                SCSingleton<MainApp>.instance.GAMEDATA.bFirestEnterLobbyCheck = true;
            }
        }
    }
    //////////////////////////////////////////////////////////////////////
    public void SeasonStartCallBack()
    {
        // A pending reward selects the rank text; otherwise a plain season string is used. Either
        // way the button chains to SeasonRewardCallback, which only sends SCRankReward when a
        // reward is pending.
        string noticeText = string.Empty;
        if (m_tRenewalData.user_record_data.last_season_reward > 0)
        {
            noticeText = string.Format(SCSingleton<UIManager>.instance.GetGameString(900000189), m_tRenewalData.user_record_data.last_season_rank);
        }
        else
        {
            noticeText = string.Format(SCSingleton<UIManager>.instance.GetGameString(900000190));
        }

        SCSingleton<UIManager>.instance.OpenPopup("UIPopupNotice");
        T_POPUP_CALLBACK callback1 = new T_POPUP_CALLBACK("callback", SeasonRewardCallback);
        (SCSingleton<UIManager>.instance.GetCurrentPopup() as UIPopupNotice).InitNoticePopup(callback1, noticeText, string.Empty, null, string.Empty, SCDEFINE.NOTICEPOPUPTYPE.OEN_BUTTON);
    }
    //////////////////////////////////////////////////////////////////////
    public void SeasonRewardCallback()
    {
        // 받을 수 있는 보상이 있다면 받는다.
        if (m_tRenewalData.user_record_data.last_season_reward > 0)
            SCSingleton<WebNetworkSendManager>.instance.SCRankReward();
    }
    //////////////////////////////////////////////////////////////////////
    public void SetPackageData(T_SHOP_ITEM[] tShopItemList)
    {
        // The list is stored so the package buy handler can use it later.
        m_tShopItemList = tShopItemList;
        UpdatePackageData();
    }
    //////////////////////////////////////////////////////////////////////
    public void UpdatePackageData()
    {
    }
    //////////////////////////////////////////////////////////////////////
    void btn_lobby_championshop_onClick()
    {
        // 배경음 인게임용 활성화
        SCSingleton<AudioManager>.instance.PlayBgm("bgm_ingame");

        // Specs come from an untyped SortedList, and only RIFLE entries are kept, keyed by nIndex.
        // A repeated nIndex makes SortedList.Add throw ArgumentException.
        System.Collections.SortedList InSortedList = SCSingleton<SpecManager>.instance.GetSpecListData("SPEC_SCWORLD");
        SortedList<int, SPEC_SCWORLD> sceneSpec = new SortedList<int, SPEC_SCWORLD>();

        for (int iter = 0; iter < InSortedList.Count; iter++)
        {
            SPEC_SCWORLD spec = InSortedList.GetByIndex(iter) as SPEC_SCWORLD;
            if (spec.nGameType == (int)SCGAMEDEFINE.StageType.RIFLE)
                sceneSpec.Add(spec.nIndex, spec);
        }

        // CreateUI must leave the new screen current, because CurrentUI is cast to UIStageSelect
        // on the next line.
        SCSingleton<UIManager>.instance.CreateUI("UIStageSelect");
        (SCSingleton<UIManager>.instance.CurrentUI() as UIStageSelect).InitStageSelect(SCGAMEDEFINE.StageType.RIFLE, sceneSpec);
    }
    //////////////////////////////////////////////////////////////////////
    void btn_looby_dynamicmode_onClick()
    {
        // 배경음 인게임용 활성화
        SCSingleton<AudioManager>.instance.PlayBgm("bgm_ingame");

        // Same filtering as the RIFLE handler but keeps SNIPER stages. SetRenewalData disables
        // this button while no sniper weapon is owned.
        System.Collections.SortedList InSortedList = SCSingleton<SpecManager>.instance.GetSpecListData("SPEC_SCWORLD");
        SortedList<int, SPEC_SCWORLD> sceneSpec = new SortedList<int, SPEC_SCWORLD>();

        for (int iter = 0; iter < InSortedList.Count; iter++)
        {
            SPEC_SCWORLD spec = InSortedList.GetByIndex(iter) as SPEC_SCWORLD;
            if (spec.nGameType == (int)SCGAMEDEFINE.StageType.SNIPER)
                sceneSpec.Add(spec.nIndex, spec);
        }

        SCSingleton<UIManager>.instance.CreateUI("UIStageSelect");
        (SCSingleton<UIManager>.instance.CurrentUI() as UIStageSelect).InitStageSelect(SCGAMEDEFINE.StageType.SNIPER, sceneSpec);
    }
    //////////////////////////////////////////////////////////////////////
    void facebook_like_reward()
    {
        // Runs from the like notice's confirm: the reward is requested, the marker is hidden and
        // the site opens, in that order. facebook_like itself is not changed here.
        SCSingleton<WebNetworkSendManager>.instance.SCFacebookLikeReward();

		SetChildActive("img_lobby_officialpage_gift", false);
        SCDEFINE.OpenOfficialSite();
    }
    //////////////////////////////////////////////////////////////////////
    void btn_lobby_officialpage_onClick()
    {
        // Until the like reward is taken, a two-button notice sends confirms to
        // facebook_like_reward; after that the site opens directly.
        if (SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().facebook_like == 0)
        {
            string noticeText = SCSingleton<UIManager>.instance.GetGameString(900820104);

            SCSingleton<UIManager>.instance.OpenPopup("UIPopupNotice");
            T_POPUP_CALLBACK callback1 = new T_POPUP_CALLBACK("callback", facebook_like_reward);

            (SCSingleton<UIManager>.instance.GetCurrentPopup() as UIPopupNotice).InitNoticePopup(callback1, noticeText, string.Empty, null, string.Empty, SCDEFINE.NOTICEPOPUPTYPE.TWO_BUTTON);
        }
        else
        {
            SCDEFINE.OpenOfficialSite();
        }
    }
    //////////////////////////////////////////////////////////////////////
    void btn_lobby_minigame_onClick()
    {
        SCSingleton<UIManager>.instance.SendUIEvent(SCDEFINE.LOBBYEVENT.ROULETTE_POPUP, null, null);   
    }
    //////////////////////////////////////////////////////////////////////
    void btn_lobby_single_onClick()
    {
        SCSingleton<UIManager>.instance.SendUIEvent(SCDEFINE.LOBBYEVENT.CASINO_POPUP, null, null);
    }
    //////////////////////////////////////////////////////////////////////
    void btn_lobby_package_onClick()
    {
        // With no loaded packages the tap does nothing, which also keeps the index read below from
        // running on an empty array.
        if( m_tShopItemList == null || m_tShopItemList.Length == 0 )
            return;

        // A google_goods_id other than the string "0" buys through IAPManager with both platform
        // ids. "0" sends SCBuyShopItem with a fixed item id instead.
        if (m_tShopItemList[m_nPackageListIndex].google_goods_id != "0")
        {
            SCSingleton<IAPManager>.instance.BuyProductID(m_tShopItemList[m_nPackageListIndex].google_goods_id, m_tShopItemList[m_nPackageListIndex].ios_goods_id);
        }
        else
        {
            // 가상결제 PG
            SCSingleton<WebNetworkSendManager>.instance.SCBuyShopItem(200000015);
        }
    }
    //////////////////////////////////////////////////////////////////////
    void btn_lobby_package_left_onClick()
    {
        m_nPackageListIndex--;
        UpdatePackageData();
    }
    //////////////////////////////////////////////////////////////////////
    void btn_lobby_package_right_onClick()
    {
        m_nPackageListIndex++;
        UpdatePackageData();
    }
    //////////////////////////////////////////////////////////////////////
};
