/*
 * Shows a single-player stage's entry details and lets the stage start only with an equipped
 * weapon and enough stamina. RegisterControl loads the stamina settings from spec data and wires
 * the buttons. InitSingleStageinfo must then receive the stage before the start or close buttons
 * behave as intended. OnUpdate redraws the stamina count on each update and either shows a
 * countdown to the next regeneration or asks the server to recheck once it has passed. It also
 * keeps the charge panel's price current. The charge panel buys stamina back up to the cap, paid
 * in gold or gems as the spec sets.
 */
using UnityEngine;

public class UISingleStageinfo : UIBase
{
    public SPEC_SCSINGLESTAGE   m_specSingleStage;
    /// <summary>
    /// Stamina settings: nCount is the cap, nAppearCycle the regeneration period, and nItemType
    /// with nItemIndex give the currency and per-point price.
    /// </summary>
    private SPEC_SCFREECOIN     m_tStaminaInfo;

    public UILabel			    m_labelStamina;
    public UILabel			    m_labelStaminaTick;

    public GameObject			m_xChargeStamina;
    public UILabel              m_labelBuyStaminaCount;
    public UILabel              m_labelBuyStaminaAmount;

    //----------------------------------------------------------
    public UISingleStageinfo() {}
    public override void InputBackButtonClicked()
    {
        SCSingleton<UIManager>.instance.SendUIEvent(EVENT_TYPE.EVENT_24_SINGLEGAME_INFOCLOSED);
    }
    public override void InitUI(GameObject xObject)
	{
		base.InitUI(xObject);
		RegisterControl();
	}
	public override void RegisterControl()
	{
        // Loaded once here; OnUpdate and the stamina handlers read it with no null check, so the
        // spec entry must exist.
        m_tStaminaInfo = (SPEC_SCFREECOIN)SCSingleton<SpecManager>.instance.GetSpecData("SPEC_SCFREECOIN", SCDEFINE.MASTER_STAMINA_DATA_INDEX);

        EventDelegate.Add(FindObject("btn_stageinfo_start").GetComponent<UIButton>().onClick, btn_stageinfo_start_onClicked);
        EventDelegate.Add(FindObject("btn_stageinfo_close").GetComponent<UIButton>().onClick, btn_stageinfo_close_onClicked);

        m_labelStamina = FindLabelObject("txt_singlestage_energy_count");
        m_labelStaminaTick = FindLabelObject("txt_singlestage_energy_time");

        EventDelegate.Add(FindObject("btn_singlestage_stamina").GetComponent<UIButton>().onClick, btn_singlestage_stamina_onClicked);
        m_xChargeStamina = FindObject("widget_charge_energy");
        m_labelBuyStaminaCount = FindLabelObject("txt_charge_energy_buycount");
        m_labelBuyStaminaAmount = FindLabelObject("txt_charge_energy_goods");
        EventDelegate.Add(FindObject("btn_charge_energy_ok").GetComponent<UIButton>().onClick, btn_charge_energy_ok_onClicked);
        EventDelegate.Add(FindObject("btn_charge_energy_cancel").GetComponent<UIButton>().onClick, btn_charge_energy_cancel_onClicked);

        // The charge panel starts hidden until the stamina button opens it.
        m_xChargeStamina.SetActive(false);
	}

    public override void OnUpdate()
    {
        m_labelStamina.text = string.Format("{0}", SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.stage_stamina);

		// At or above the cap no countdown is shown, and an open charge panel closes since there
		// is nothing to buy.
		if (SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.stage_stamina >= m_tStaminaInfo.nCount)
		{
			m_labelStaminaTick.text = SCSingleton<UIManager>.instance.GetGameString(900820134);

            if (m_xChargeStamina != null && m_xChargeStamina.activeSelf == true)
				m_xChargeStamina.SetActive(false);
        }
        else
        {
            if (m_xChargeStamina != null && m_xChargeStamina.activeSelf == true)
            {
                // The price updates while the panel is open. With a cap of 5, stamina of 2 and a
                // price of 100 gold, the labels read X 3 and 300 Gold.
                int nBuyCount = m_tStaminaInfo.nCount - SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.stage_stamina;
                m_labelBuyStaminaCount.text = string.Format ("X {0}", nBuyCount);
                if (m_tStaminaInfo.nItemType == (int)SCDEFINE.E_PROD_TYPE.GOLD)
                {
                    m_labelBuyStaminaAmount.text = string.Format("{0:N0} Gold", (nBuyCount * m_tStaminaInfo.nItemIndex));
                }
                else if(m_tStaminaInfo.nItemType == (int)SCDEFINE.E_PROD_TYPE.GEM)
                {
                    m_labelBuyStaminaAmount.text = string.Format("{0:N0} Dia", (nBuyCount * m_tStaminaInfo.nItemIndex));
                }
            }

            // A stored tick of 0 skips the countdown entirely.
            if (SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.stage_stamina_tick != 0)//tick
            {
                // Seconds until the next point are the period plus the last regeneration tick
                // minus the current client tick. For example, 600 + 1000 - 1450 = 150, which shows
                // as 02:30.
                int nNextTick = m_tStaminaInfo.nAppearCycle + SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.stage_stamina_tick - SCSingleton<MainApp>.instance.GAMEDATA.GetClientTick();
                if (nNextTick > 0)
                {
                    // The % 3600 drops whole hours, so the label only ever shows minutes and
                    // seconds.
                    m_labelStaminaTick.text = string.Format("{0:00}:{1:00}", nNextTick % 3600 / 60, nNextTick % 3600 % 60);
                }
                else
                {
                    // Once the countdown runs out, a recheck is sent on every update until the
                    // stored tick or the stamina changes.
                    SCSingleton<WebNetworkSendManager>.instance.SCCheckStamina();
                }                
            }
        }
    }

    //--------------------------------------------------------------------------
    // 이동
    private void MoveWeaponinvenTorySNIPER()
    {
        SCSingleton<UIManager>.instance.OnEvent(EVENT_TYPE.EVENT_27_CALLWEAPONINVENTORY, (int)E_WEAPON_CLASS.SNIPER);
    }
    private void MoveWeaponinvenToryRIFLE()
    {
        SCSingleton<UIManager>.instance.OnEvent(EVENT_TYPE.EVENT_27_CALLWEAPONINVENTORY, (int)E_WEAPON_CLASS.RIFLE);
    }

    private void MoveGoldShop()
    {
        // Opens the gold shop by requesting its item list from the server.
        SCSingleton<WebNetworkSendManager>.instance.SCGetShopList((int)SCDEFINE.E_SHOP_TYPE.GOLD);
    }

    //--------------------------------------------------------------------------
    // UI관련

    public void InitSingleStageinfo(SPEC_SCSINGLESTAGE specSingleStage)
	{
        // Expects a non-null spec whose threshold, gold and exp arrays each hold at least three
        // entries.
        m_specSingleStage = specSingleStage;

		FindLabelObject("txt_stageinfo_count").text = string.Format("{0}", m_specSingleStage.nIndex);
		FindLabelObject("txt_stageinfo_string").text = string.Format("{0}", SCSingleton<UIManager>.instance.GetGameString(m_specSingleStage.nString));
		// The stamina cost is shown as a negative number, so a cost of 5 reads -5.
		FindLabelObject("txt_stageinfo_remove_count").text = string.Format("-{0}", m_specSingleStage.nCost);

		for (int i=0; i<3; i++)
		{
			FindLabelObject(string.Format("txt_stageinfo_{0}_point", i+1)).text = string.Format("{0}", m_specSingleStage.nClearPoint[i]);
			FindLabelObject(string.Format("txt_stageinfo_{0}_gold", i+1)).text = string.Format("{0}", m_specSingleStage.nGetGold[i]);
			FindLabelObject(string.Format("txt_stageinfo_{0}_exp", i+1)).text = string.Format("{0}", m_specSingleStage.nGetExp[i]);
		}
	}

    //--------------------------------------------------------------------------
    // Event 관련

    private void btn_stageinfo_start_onClicked()
	{
        SCSingleton<AudioManager>.instance.PlaySfx("ui_click_button");
        if (m_specSingleStage == null)
        {
            Debug.LogError("UISingleStageSelect EnterSingleStage SPEC_SCSINGLESTAGE is null!!!");
            return;
        }
		T_USER_ITEM_DATA xWeaponData = null;
        // The stage type picks the required weapon: RIFLE needs an equipped rifle, and any other
        // value needs a sniper.
        if (m_specSingleStage.nUseRifel == (int)SCGAMEDEFINE.StageType.RIFLE)
        {
            xWeaponData = SCSingleton<MainApp>.instance.GAMEDATA.GetUserEquipWeapon(SCDEFINE.WeaponType.RIFLE);
            // Without that weapon, a one-button notice opens whose callback moves to the matching
            // inventory class, and the start stops here.
            if (xWeaponData == null) //장착무기 없음 메시지 
            {
                SCSingleton<UIManager>.instance.OpenPopup("UIPopupNotice");
                T_POPUP_CALLBACK tCallback = new T_POPUP_CALLBACK("callback", MoveWeaponinvenToryRIFLE);
                (SCSingleton<UIManager>.instance.GetCurrentPopup() as UIPopupNotice).InitNoticePopup(tCallback, SCSingleton<UIManager>.instance.GetGameString(900820132), string.Empty, null, string.Empty, SCDEFINE.NOTICEPOPUPTYPE.OEN_BUTTON);
                return;
            }
        }
        else
        {
            xWeaponData = SCSingleton<MainApp>.instance.GAMEDATA.GetUserEquipWeapon(SCDEFINE.WeaponType.SNIPER);   
            if (xWeaponData == null) //장착무기 없음 메시지 
            {
                SCSingleton<UIManager>.instance.OpenPopup("UIPopupNotice");
                T_POPUP_CALLBACK tCallback = new T_POPUP_CALLBACK("callback", MoveWeaponinvenTorySNIPER);
                (SCSingleton<UIManager>.instance.GetCurrentPopup() as UIPopupNotice).InitNoticePopup(tCallback, SCSingleton<UIManager>.instance.GetGameString(900820132), string.Empty, null, string.Empty, SCDEFINE.NOTICEPOPUPTYPE.OEN_BUTTON);        
                return;
            }
        }
		
		if (xWeaponData != null)
		{
	        // Stamina is checked locally against nCost. On success the start request is sent and
	        // the game screen opens at score 0 right away.
	        if (SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.stage_stamina >= m_specSingleStage.nCost)
	        {
                SCSingleton<WebNetworkSendManager>.instance.SCStageStart(m_specSingleStage.nIndex);

                SCSingleton<UIManager>.instance.CreateUI("UISingleGame");
                (SCSingleton<UIManager>.instance.CurrentUI() as UISingleGame).InitSingleGame(m_specSingleStage, 0);
	        }
	        else
	        {
	            // With too little stamina, a notice with no callback opens and nothing is sent.
	            SCSingleton<UIManager>.instance.OpenPopup("UIPopupNotice");
	            (SCSingleton<UIManager>.instance.GetCurrentPopup() as UIPopupNotice).InitNoticePopup(null, SCSingleton<UIManager>.instance.GetGameString(900820131), string.Empty, null, string.Empty, SCDEFINE.NOTICEPOPUPTYPE.OEN_BUTTON);
	        }
		}
	}

    private void btn_stageinfo_close_onClicked()
    {
        SCSingleton<AudioManager>.instance.PlaySfx("ui_click_button");
        if (m_specSingleStage != null)
        {
            // Close reports the previous stage index with a floor of 1, so stage 5 sends 4 and
            // stage 1 sends 1.
            int nStageInfo = m_specSingleStage.nIndex;
            if (nStageInfo > 1)
            {
                nStageInfo--;
            }
            SCSingleton<UIManager>.instance.SendUIEvent(EVENT_TYPE.EVENT_24_SINGLEGAME_INFOCLOSED, nStageInfo);

        }
        else
            SCSingleton<UIManager>.instance.SendUIEvent(EVENT_TYPE.EVENT_24_SINGLEGAME_INFOCLOSED);
    }

    private void btn_singlestage_stamina_onClicked()
    {
        SCSingleton<AudioManager>.instance.PlaySfx("ui_click_button");
        // Opens the charge panel only when stamina is below the cap.
        if (m_tStaminaInfo.nCount - SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.stage_stamina > 0)
        {
            m_xChargeStamina.SetActive(true);
        }
    }

    private void btn_charge_energy_ok_onClicked()
    {
        SCSingleton<AudioManager>.instance.PlaySfx("ui_click_button");
        // The shortfall is recomputed here. At or above the cap it is 0, and the
        // insufficient-funds notice opens.
        int nBuyCount = m_tStaminaInfo.nCount - SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.stage_stamina;
        bool bCheckBuy = false;
        if (nBuyCount > 0)
        {
            // The total cost is shortfall times the per-point price, e.g. 3 * 100 = 300. Only gold
            // and gem types can pass the check.
            int nNeedAmount = nBuyCount * m_tStaminaInfo.nItemIndex;
            if (m_tStaminaInfo.nItemType == (int)SCDEFINE.E_PROD_TYPE.GOLD)
            {
                if (SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.user_gold >= nNeedAmount)
                    bCheckBuy = true;
            }
            else if (m_tStaminaInfo.nItemType == (int)SCDEFINE.E_PROD_TYPE.GEM)
            {
                if (SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.user_diamond >= nNeedAmount)
                    bCheckBuy = true;
            }
        }

        if (bCheckBuy == true)
        {
            // Only the request is sent; the panel stays open until OnUpdate sees the cap reached
            // or cancel is pressed.
            SCSingleton<WebNetworkSendManager>.instance.SCBuyStamina();
        }
        else
        {
            //스테미너를 구매할 수 없습니다. 보유골드가 부족합니다.
            SCSingleton<UIManager>.instance.OpenPopup("UIPopupNotice");
            // The notice callback opens the gold shop.
            T_POPUP_CALLBACK tCallback = new T_POPUP_CALLBACK("callback", MoveGoldShop);
            (SCSingleton<UIManager>.instance.GetCurrentPopup() as UIPopupNotice).InitNoticePopup(tCallback, SCSingleton<UIManager>.instance.GetGameString(900820135), string.Empty, null, string.Empty, SCDEFINE.NOTICEPOPUPTYPE.OEN_BUTTON);
        }
    }

    private void btn_charge_energy_cancel_onClicked()
    {
        SCSingleton<AudioManager>.instance.PlaySfx("ui_click_button");
        m_xChargeStamina.SetActive(false);
    }
}
