/*
 * Drives the main screen's top info bar: player currency, nickname, level, portrait and experience
 * gauge, plus the badges and rank-change arrow beside them. InitUI hands off to RegisterControl,
 * which wires each button found by name to a click handler, caches the widgets, raises
 * bRegisterControls and fills the labels once. UpateUserData and SetShow do nothing until that
 * flag is set. When OnUpdate is called it toggles the badges from the shared game data, while
 * UpdateRankInfo and CheckFaceBookButton update the rank arrow and the two social buttons. Most
 * click handlers only forward an event or popup request to the UIManager singleton.
 */
using UnityEngine;
using Boo.Lang;


public class UIMainInfo : UIBase
{
    /// <summary>
    /// Lets RegisterControl run its lookups and wiring only once, and gates UpateUserData and
    /// SetShow until the widgets below have been found.
    /// </summary>
    bool bRegisterControls = false;

    UILabel m_labelUserDia;                                         // 다이아몬드 값
    UILabel m_labelUserGold;                                        // 골드 값

    UILabel m_labelUserNickname;
    UILabel m_labelUserLevel;

    UnityEngine.GameObject m_xMainInfo;                 // 패널 오브젝트
    UIButton m_btnUserPortrait;
    UISprite m_sprUserLevelGage;

    UnityEngine.GameObject m_xInventoryNew;
    UnityEngine.GameObject m_xFreeGoldNew;
    UnityEngine.GameObject m_xMessageNew;

    UISprite m_sprUserRank;
    /// <summary>
    /// Rank from the previous UpdateRankInfo call. -1 means no rank is known yet, so the next real
    /// rank has nothing to compare with.
    /// </summary>
    int m_nUserOldRank = -1;

    public UIMainInfo()
    {
    }

    public override void InitUI(UnityEngine.GameObject xObject)
    {
        base.InitUI(xObject);

        RegisterControl();
    }

    public override void RegisterControl()
    {
        // Returns at once after the first full run, so the lookups and handler wiring happen only
        // once per instance.
        if (bRegisterControls == true)
            return;

        UnityEngine.GameObject xObj = FindObject("btn_maininfo_dia");
        // A missing button is skipped, so the prefab may leave out any of these buttons without
        // stopping the rest of the setup.
        if (xObj != null)
            EventDelegate.Add(xObj.GetComponent<UIButton>().onClick, btn_maininfo_dia_onClick);

        xObj = FindObject("btn_maininfo_gold");
        if (xObj != null)
            EventDelegate.Add(xObj.GetComponent<UIButton>().onClick, btn_maininfo_gold_onClick);

        xObj = FindObject("btn_maininfo_portrait");
        if (xObj != null)
            EventDelegate.Add(xObj.GetComponent<UIButton>().onClick, btn_maininfo_portrait_onClick);

        xObj = FindObject("btn_maininfo_gift");
        if (xObj != null)
            EventDelegate.Add(xObj.GetComponent<UIButton>().onClick, btn_maininfo_gift_onClick);

        xObj = FindObject("btn_maininfo_ranking");
        if (xObj != null)
            EventDelegate.Add(xObj.GetComponent<UIButton>().onClick, btn_maininfo_ranking_onClick);

        xObj = FindObject("btn_maininfo_freegold");
        if (xObj != null)
            EventDelegate.Add(xObj.GetComponent<UIButton>().onClick, btn_maininfo_freegold_onClick);

        xObj = FindObject("btn_maininfo_setting");
        if (xObj != null)
            EventDelegate.Add(xObj.GetComponent<UIButton>().onClick, btn_maininfo_setting_onClick);

        xObj = FindObject("btn_maininfo_option");
        if (xObj != null)
            EventDelegate.Add(xObj.GetComponent<UIButton>().onClick, btn_maininfo_option_onClick);

        xObj = FindObject("btn_maininfo_inventory");
        if (xObj != null)
            EventDelegate.Add(xObj.GetComponent<UIButton>().onClick, btn_maininfo_inventory_onClick);

        xObj = FindObject("btn_maininfo_shop");
        if (xObj != null)
            EventDelegate.Add(xObj.GetComponent<UIButton>().onClick, btn_maininfo_shop_onClick);

        xObj = FindObject("btn_maininfo_facebook");
        if (xObj != null)
            EventDelegate.Add(xObj.GetComponent<UIButton>().onClick, btn_maininfo_facebook_onClick);

        // UpateUserData, OnUpdate and UpdateRankInfo use these cached widgets directly, so each
        // named object is expected to exist.
        m_xMainInfo = FindObject("widget_maininfo");

        m_labelUserDia = FindLabelObject("txt_maininfo_dia");
        m_labelUserGold = FindLabelObject("txt_maininfo_gold");
        m_labelUserNickname = FindLabelObject("txt_maininfo_nickname");
        m_labelUserLevel = FindLabelObject("txt_maininfo_level");
        m_btnUserPortrait = FindButtonObject("btn_maininfo_portrait");
        m_sprUserLevelGage = FindSpriteObject("img_maininfo_levelgage");

        m_sprUserRank = FindSpriteObject("img_ranking_changes_mark");

        m_xInventoryNew = FindObject("img_maininfo_inventory_new");
        m_xFreeGoldNew = FindObject("img_maininfo_freegold_new");
        m_xMessageNew = FindObject("img_maininfo_gift_alarm");

        InitStaticText();
        // UpateUserData returns early while bRegisterControls is false, so the flag is set before
        // this call fills the labels.
        bRegisterControls = true;

        UpateUserData();

        // The Facebook and gift buttons start hidden until CheckFaceBookButton shows them. The
        // rank mark stays hidden until UpdateRankInfo finds a change.
        SetChildActive("btn_maininfo_facebook", false);
        SetChildActive("btn_maininfo_gift", false);
        SetChildActive("img_ranking_changes_mark", false);
    }

    public override void OnUpdate()
    {
        // Both values are time left: the stored deadline tick minus the current client tick, so
        // zero or less means that wait is over.
        int nFreeGoldLeftTime = SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.freecoin_tick - SCSingleton<MainApp>.instance.GAMEDATA.GetClientTick();
        int nAdLeftTime = SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.advertising_tick - SCSingleton<MainApp>.instance.GAMEDATA.GetClientTick();

        // The free-gold badge shows when either wait is over. For example, deadlines of 500 and
        // 900 at client tick 600 give -100 and 300, so the badge turns on.
        if (nAdLeftTime <= 0 || nFreeGoldLeftTime <= 0)
            m_xFreeGoldNew.SetActive(true);
        else
            m_xFreeGoldNew.SetActive(false);

        if (SCSingleton<MainApp>.instance.GAMEDATA.IsInventoryNew() == true)
            m_xInventoryNew.SetActive(true);
        else
            m_xInventoryNew.SetActive(false);

        // Any positive unread message count lights the gift alarm.
        if (SCSingleton<MainApp>.instance.GAMEDATA.NEW_MESSAGE_COUNT > 00)
            m_xMessageNew.SetActive(true);
        else
            m_xMessageNew.SetActive(false);

    }


    /// <summary>
    /// Lower rank numbers are better, so a smaller number draws an up arrow with the gain. Old 10
    /// and new 7 give common_arrow_up and label 3, while old 7 and new 10 give common_arrow_down
    /// and 3.
    /// </summary>
    public void UpdateRankInfo(int nRank)
    {
        // -1 means no rank. It hides the mark and resets the stored rank, so the next real rank is
        // treated as the first one.
        if(nRank == -1)
        {
            m_nUserOldRank = nRank;
            SetChildActive("img_ranking_changes_mark", false);
            return;
        }

            
        // First rank after none: this sets the up arrow and shows the rank itself rather than a
        // difference, and it leaves the mark's visibility as it was.
        if(m_nUserOldRank == -1)
        {
            m_sprUserRank.spriteName = "common_arrow_up";
            SetLabelText("txt_ranking_changes_count", nRank.ToString());
        }
        else if( m_nUserOldRank == nRank)
        {
            SetChildActive("img_ranking_changes_mark", false);
        }
        else if( m_nUserOldRank > nRank)
        {
            SetChildActive("img_ranking_changes_mark", true);
            m_sprUserRank.spriteName = "common_arrow_up";
            SetLabelText("txt_ranking_changes_count",( m_nUserOldRank - nRank).ToString());
        }
        else
        {
            SetChildActive("img_ranking_changes_mark", true);
            m_sprUserRank.spriteName = "common_arrow_down";
            SetLabelText("txt_ranking_changes_count", (nRank- m_nUserOldRank).ToString());
        }

        // Stored last so that every branch above compares against the rank from the previous call.
        m_nUserOldRank = nRank;
    }

    public void CheckFaceBookButton()
    {
        // Both social buttons follow the stored login type together and are shown only for a
        // Facebook-bound account.
        if (SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.nLoginType == (int)SCDEFINE.ACCOUNTBINDINGTYPE.TYPE_FACEBOOK)
        {
            SetChildActive("btn_maininfo_facebook", true);
            SetChildActive("btn_maininfo_gift", true);
        }
        else
        {
            SetChildActive("btn_maininfo_facebook", false);
            SetChildActive("btn_maininfo_gift", false);
        }
       
    }

    // 보여주거나 숨기거나?
    public void SetShow(bool bShow)
    {
        // Until RegisterControl has run, m_xMainInfo is still null, so the call is ignored.
        if (bRegisterControls == false)
            return;

        m_xMainInfo.SetActive(bShow);
    }

    // 데이터 정보 갱신하거나
    public void UpateUserData()
    {
        // Same gate as SetShow: the labels stay null until RegisterControl caches them.
        if (bRegisterControls == false)
            return;

        // 다이아몬드 골드 갱신
        m_labelUserDia.text = string.Format("{0:N0}", SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.user_diamond);
        // N0 adds group separators and drops decimals, so 1234567 shows as 1,234,567 under a
        // culture that uses commas.
        m_labelUserGold.text = string.Format("{0:N0}", SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.user_gold);
        

        // 닉네임, 레벨갱신
        m_labelUserNickname.text = string.Format("{0}",SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.nickname );
        m_labelUserLevel.text = string.Format("{0}", SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.user_level);
        // The portrait button's normal sprite comes from the equipped photo title id through
        // SCDEFINE's name lookup.
        m_btnUserPortrait.normalSprite = SCDEFINE.GetPortraitSpriteName( SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.equip_photo_title);

        // 게이지 갱신
        SPEC_SCUSERLEVEL specLevel = SCSingleton<SpecManager>.instance.GetSpecData("SPEC_SCUSERLEVEL",SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.user_level + SCDEFINE.UI_LEVEL_TABLE_BASE_INDEX ) as SPEC_SCUSERLEVEL;
        // Defaults to the full gauge when no level row is found for user_level plus the table base
        // index.
        int nGaugeWith = SCDEFINE.UI_LEVEL_GAGE_MAX;
        if ( specLevel != null )
        {
            // Integer math gives the level progress times 120, truncated. With min 100, max 300
            // and exp 200, 12000*100/200/100 = 60.
            nGaugeWith = 12000 * (SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.user_exp - specLevel.nMinEXP) / (specLevel.nMaxEXP - specLevel.nMinEXP) / 100;
        }
        // Only an upper cap: experience beyond nMaxEXP cannot stretch the sprite past its maximum
        // width.
        if ( nGaugeWith > SCDEFINE.UI_LEVEL_GAGE_MAX )
        {
            nGaugeWith = SCDEFINE.UI_LEVEL_GAGE_MAX;
        }
        m_sprUserLevelGage.width = nGaugeWith;
    }

    public void InitStaticText()
    {

    }

    void btn_maininfo_dia_onClick()
    {
        // The diamond, gold and shop buttons share one main-menu event and differ only in the
        // ShopType passed with it.
        SCSingleton<UIManager>.instance.SendUIEvent(Define.EUIEVENT.EUIEVENT_MAINMENU_SHOW, ShopType.DIAMOND, null);
    }

    void btn_maininfo_gold_onClick()
    {
        SCSingleton<UIManager>.instance.SendUIEvent(Define.EUIEVENT.EUIEVENT_MAINMENU_SHOW, ShopType.GOLD, null);
    }

    void btn_maininfo_portrait_onClick()
    {
        // The popup must be opened first so that GetCurrentPopup below returns it for the cast.
        SCSingleton<UIManager>.instance.OpenPopup("UIPopupUserInfo");
        T_RANK_DATA rankData = new T_RANK_DATA();
        rankData.user_index = SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().user_index;
        rankData.nickname = SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().nickname;
        // The player's own card has no ranking place, so rank is 0 and the score is the gold
        // gained this season.
        rankData.rank = 0;
        rankData.score =SCSingleton<MainApp>.instance.GAMEDATA.GetUserRecord().season_get_gold;
        rankData.season_lose = SCSingleton<MainApp>.instance.GAMEDATA.GetUserRecord().season_lose;
        rankData.season_win = SCSingleton<MainApp>.instance.GAMEDATA.GetUserRecord().season_win; 
        rankData.total_lose = SCSingleton<MainApp>.instance.GAMEDATA.GetUserRecord().total_lose;
        rankData.total_win = SCSingleton<MainApp>.instance.GAMEDATA.GetUserRecord().total_win ;
        rankData.user_equip_photo = SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().equip_photo_title;
        rankData.user_equip_weapon = SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().equip_weapon;
        rankData.user_level = SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().user_level;
        (SCSingleton<UIManager>.instance.GetCurrentPopup() as UIPopupUserInfo).InitUserInfo(rankData);
    }

    void btn_maininfo_gift_onClick()
    {
        SCSingleton<UIManager>.instance.SendUIEvent(Define.EUIEVENT.EUIEVENT_GIFT_SHOW, null, null);
    }

    void btn_maininfo_ranking_onClick()
    {
        SCSingleton<UIManager>.instance.SendUIEvent(Define.EUIEVENT.EUIEVENT_RANKING_SHOW, 1, null);
    }

    void btn_maininfo_freegold_onClick()
    {
        SCSingleton<UIManager>.instance.SendUIEvent(Define.EUIEVENT.EUIEVENT_FREEGOLD_SHOW, null, null);
    }
    void btn_maininfo_option_onClick()
    {
        SCSingleton<UIManager>.instance.CreateUI("UIOption");
    }

    // 설정 팝업
    void btn_maininfo_setting_onClick()
    {
        SCSingleton<UIManager>.instance.OpenPopup("UIPopupTest");
    }
    
    void btn_maininfo_inventory_onClick()
    {
        SCSingleton<UIManager>.instance.SendUIEvent(Define.EUIEVENT.EUIEVENT_INVENTORY_SHOW, null, null);
    }

    void btn_maininfo_shop_onClick()
    {
        SCSingleton<UIManager>.instance.SendUIEvent( Define.EUIEVENT.EUIEVENT_MAINMENU_SHOW, ShopType.WEAPON_LOTTERY, null);
    }

    void btn_maininfo_facebook_onClick()
    {

		// The notice text receives the player's invite count and 50 as its two format arguments.
		string contentText = string.Format( SCSingleton<UIManager>.instance.GetGameString(900000228),
                                            SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().facebook_invite_count,
                                            50);
        string callText = SCSingleton<UIManager>.instance.GetGameString(900000229);

		// 팝업 호출
		SCSingleton<UIManager>.instance.OpenPopup("UIPopupNotice");
		// Confirming the notice calls FaceBookManager's AppInvite through this callback. The popup
		// is opened before GetCurrentPopup fetches it for setup.
		T_POPUP_CALLBACK callback = new T_POPUP_CALLBACK("callback",SCSingleton<FaceBookManager>.instance.AppInvite);
		(SCSingleton<UIManager>.instance.GetCurrentPopup() as UIPopupNotice).InitNoticePopup( callback, contentText, callText, null, string.Empty,SCDEFINE.NOTICEPOPUPTYPE.OEN_BUTTON );                                   
    }


    void btn_maininfo_mission_onClick()
    {
        SCSingleton<AudioManager>.instance.PlaySfx("ui_click_button");
    }
}
