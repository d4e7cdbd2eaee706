/*
 * Drives the single-player stage selection screen, which shows one page of stage buttons at a
 * time, tracks stamina, and offers to buy stamina back to full. RegisterControl binds the widgets,
 * loads the stamina spec and draws the first page. InitSingleStageSelect redraws a page starting
 * at a multiple of the page size, and the prev/next handlers call it again. OnUpdate refreshes the
 * stamina count, the regeneration countdown and the open charge panel from the shared user data on
 * each call. Clicking a stage opens the stage info screen for the matching stage spec, and the
 * charge panel checks gold or gem balance before asking the server to buy stamina.
 */
using UnityEngine;

/// <summary>
/// Screen object managed by UIManager. Stage slots are addressed by a zero-based slot index i, and
/// slot i always shows stage number m_nStartStage + 1 + i.
/// </summary>
public class UISingleStageSelect : UIBase
{
// 20개의 스테이지가 있다
	public UIButton[] m_btnStage;
	public UILabel[]  m_labelStage;
	public UISprite[] m_sprStageClose;
	public UISprite[] m_sprStageClear;

	public GameObject m_xStagePrev;
	public GameObject m_xStageNext;

	// stamina
	public UILabel m_labelStamina;
	public UILabel m_labelStaminaTick;
	/// <summary>
	/// Stamina spec record. nCount is compared against stage_stamina as the maximum, nItemIndex is
	/// multiplied by the missing points to get the price, nItemType chooses gold or gem, and
	/// nAppearCycle is added to the last stamina tick to get the next regeneration time.
	/// </summary>
	SPEC_SCFREECOIN m_tStaminaInfo;

	public GameObject m_xChargeStamina;
	public UILabel  m_labelBuyStaminaCount;
	public UILabel  m_labelBuyStaminaAmount;

	/// <summary>
	/// Zero-based offset of the page on screen, always a multiple of SINGLE_STAGE_SELECT_COUNT once
	/// InitSingleStageSelect has set it.
	/// </summary>
	public int      m_nStartStage;

//---------------------------------------------------------------------
	public override void InputBackButtonClicked()
	{
		// Back input closes the screen the same way as the close button.
		SCSingleton<UIManager>.instance.SendUIEvent(SCDEFINE.UI_EVENT.UI_CLOSE);
	}
//---------------------------------------------------------------------
//---------------------------------------------------------------------
	public override void InitUI(GameObject xObject)
	{
		base.InitUI(xObject);
		// Widgets are looked up only after the base class has received the root object.
		RegisterControl();
	}
//---------------------------------------------------------------------
	public override void RegisterControl()
	{
		// Loaded first because OnUpdate and the charge handlers read it without a null check.
		m_tStaminaInfo = (SPEC_SCFREECOIN)SCSingleton<SpecManager>.instance.GetSpecData("SPEC_SCFREECOIN", SCDEFINE.MASTER_STAMINA_DATA_INDEX);

		m_xStagePrev = FindObject("btn_singlestage_Previous");
		m_xStageNext = FindObject("btn_singlestage_next");

		EventDelegate.Add(m_xStagePrev.GetComponent<UIButton>().onClick, btn_singlestage_Previous_onClicked);
		EventDelegate.Add(m_xStageNext.GetComponent<UIButton>().onClick, btn_singlestage_next_onClicked);
		EventDelegate.Add(FindObject("btn_singlestage_close").GetComponent<UIButton>().onClick, btn_singlestage_close_onClicked);

		// The four slot arrays must be filled before InitSingleStageSelect runs at the end of this
		// method, because it indexes every slot without checking. Scene object names are 1-based,
		// so slot 0 is btn_stage_1.
		m_btnStage      = new UIButton[SCGAMEDEFINE.SINGLE_STAGE_SELECT_COUNT];
		m_labelStage    = new UILabel[SCGAMEDEFINE.SINGLE_STAGE_SELECT_COUNT];
		m_sprStageClose = new UISprite[SCGAMEDEFINE.SINGLE_STAGE_SELECT_COUNT];
		m_sprStageClear = new UISprite[SCGAMEDEFINE.SINGLE_STAGE_SELECT_COUNT];
		for(int i = 0;i < SCGAMEDEFINE.SINGLE_STAGE_SELECT_COUNT;i++)
		{
			m_btnStage[i]      = FindButtonObject(string.Format("btn_stage_{0}", i + 1));
			m_labelStage[i]    = FindLabelObject(string.Format("txt_stage_{0}", i + 1));
			m_sprStageClose[i] = FindSpriteObject(string.Format("img_stage_{0}_close", i + 1));
			m_sprStageClear[i] = FindSpriteObject(string.Format("img_stage_{0}_clearlevel", i + 1));
		}
		// Each stage button gets its own handler that passes its 1-based slot number to
		// EnterSingleStage.
		EventDelegate.Add(FindObject("btn_stage_1").GetComponent<UIButton>().onClick, btn_stage_1_onClicked);
		EventDelegate.Add(FindObject("btn_stage_2").GetComponent<UIButton>().onClick, btn_stage_2_onClicked);
		EventDelegate.Add(FindObject("btn_stage_3").GetComponent<UIButton>().onClick, btn_stage_3_onClicked);
		EventDelegate.Add(FindObject("btn_stage_4").GetComponent<UIButton>().onClick, btn_stage_4_onClicked);
		EventDelegate.Add(FindObject("btn_stage_5").GetComponent<UIButton>().onClick, btn_stage_5_onClicked);
		EventDelegate.Add(FindObject("btn_stage_6").GetComponent<UIButton>().onClick, btn_stage_6_onClicked);
		EventDelegate.Add(FindObject("btn_stage_7").GetComponent<UIButton>().onClick, btn_stage_7_onClicked);
		EventDelegate.Add(FindObject("btn_stage_8").GetComponent<UIButton>().onClick, btn_stage_8_onClicked);
		EventDelegate.Add(FindObject("btn_stage_9").GetComponent<UIButton>().onClick, btn_stage_9_onClicked);
		EventDelegate.Add(FindObject("btn_stage_10").GetComponent<UIButton>().onClick, btn_stage_10_onClicked);
		EventDelegate.Add(FindObject("btn_stage_11").GetComponent<UIButton>().onClick, btn_stage_11_onClicked);
		EventDelegate.Add(FindObject("btn_stage_12").GetComponent<UIButton>().onClick, btn_stage_12_onClicked);
		EventDelegate.Add(FindObject("btn_stage_13").GetComponent<UIButton>().onClick, btn_stage_13_onClicked);
		EventDelegate.Add(FindObject("btn_stage_14").GetComponent<UIButton>().onClick, btn_stage_14_onClicked);
		EventDelegate.Add(FindObject("btn_stage_15").GetComponent<UIButton>().onClick, btn_stage_15_onClicked);
		EventDelegate.Add(FindObject("btn_stage_16").GetComponent<UIButton>().onClick, btn_stage_16_onClicked);
		EventDelegate.Add(FindObject("btn_stage_17").GetComponent<UIButton>().onClick, btn_stage_17_onClicked);
		EventDelegate.Add(FindObject("btn_stage_18").GetComponent<UIButton>().onClick, btn_stage_18_onClicked);
		EventDelegate.Add(FindObject("btn_stage_19").GetComponent<UIButton>().onClick, btn_stage_19_onClicked);
		EventDelegate.Add(FindObject("btn_stage_20").GetComponent<UIButton>().onClick, btn_stage_20_onClicked);

		m_labelStamina = FindLabelObject("txt_singlestage_energy_count");
		m_labelStaminaTick = FindLabelObject("txt_singlestage_energy_time");
		EventDelegate.Add(FindObject("btn_singlestage_stamina").GetComponent<UIButton>().onClick, btn_singlestage_stamina_onClicked);

		m_xChargeStamina        = FindObject("widget_charge_energy");
		m_labelBuyStaminaCount  = FindLabelObject("txt_charge_energy_buycount");
		m_labelBuyStaminaAmount = FindLabelObject("txt_charge_energy_goods");
		EventDelegate.Add(FindObject("btn_charge_energy_ok").GetComponent<UIButton>().onClick, btn_charge_energy_ok_onClicked);
		EventDelegate.Add(FindObject("btn_charge_energy_cancel").GetComponent<UIButton>().onClick, btn_charge_energy_cancel_onClicked);
		// The charge panel starts hidden and opens only through the stamina button.
		m_xChargeStamina.SetActive(false);

		// Paging buttons start hidden. InitSingleStageSelect decides which ones to show for the
		// current page.
		m_xStagePrev.SetActive(false);
		m_xStageNext.SetActive(false);

		// Draws the page that holds the last cleared stage, since the default argument is 0.
		InitSingleStageSelect();
	}
//---------------------------------------------------------------------
	public override void OnUpdate()
	{
		// Rewritten on every update, so any other text placed in this label only lasts until the
		// next call.
		m_labelStamina.text = string.Format("{0}", SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.stage_stamina);
		// 스테미나 에너지가 최대값이 아니면 시간이 흐르고, 최대값이면 시간이 멈춘다.
		if(SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.stage_stamina >= m_tStaminaInfo.nCount)
		{
			// At or above the maximum, no countdown is shown and an open charge panel is closed,
			// since there is nothing left to buy.
			m_labelStaminaTick.text = SCSingleton<UIManager>.instance.GetGameString(900820134);
			if(m_xChargeStamina != null && m_xChargeStamina.activeSelf)
			{
				m_xChargeStamina.SetActive(false);
			}
		}
		else
		{
			if(m_xChargeStamina != null && m_xChargeStamina.activeSelf)
			{
				// Price preview. With nCount 30, stamina 25 and nItemIndex 100 of type GOLD, this
				// shows "X 5" and "500 Gold". Any other item type leaves the amount label
				// unchanged.
				int nCount = m_tStaminaInfo.nCount - SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.stage_stamina;
				m_labelBuyStaminaCount.text = string.Format("X {0}", nCount);
				if(m_tStaminaInfo.nItemType == (int)SCDEFINE.E_PROD_TYPE.GOLD)
				{
					m_labelBuyStaminaAmount.text = string.Format("{0:N0} Gold", nCount * m_tStaminaInfo.nItemIndex);
				}
				else if(m_tStaminaInfo.nItemType == (int)SCDEFINE.E_PROD_TYPE.GEM)
				{
					m_labelBuyStaminaAmount.text = string.Format("{0:N0} Dia", nCount * m_tStaminaInfo.nItemIndex);
				}
			}
			// A zero tick means no regeneration timer is running, so the countdown label keeps its
			// previous text.
			if(SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.stage_stamina_tick != 0)
			{
				// Seconds left until the next point, taken from the spec cycle plus the tick when
				// the timer started, minus the current client tick.
				int nRemainTick = m_tStaminaInfo.nAppearCycle + SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.stage_stamina_tick - SCSingleton<MainApp>.instance.GAMEDATA.GetClientTick();
				if(nRemainTick > 0)
				{
					// Shows minutes and seconds of the remainder within one hour. For example, 125
					// gives "02:05", and 3725 also gives "02:05" because whole hours are dropped.
					m_labelStaminaTick.text = string.Format("{0:00}:{1:00}", (nRemainTick % 3600) / 60, (nRemainTick % 3600) % 60);
				}
				else
				{
					// 스테미나 회복
					SCSingleton<WebNetworkSendManager>.instance.SCCheckStamina();
				}
			}
		}
	}
//---------------------------------------------------------------------
	void MoveWeaponinvenTorySNIPER()
	{
		// Sends a weapon inventory event filtered to the sniper class.
		SCSingleton<UIManager>.instance.OnEvent(SCDEFINE.UI_EVENT.UI_WEAPONINVEN_CLASS, (int)E_WEAPON_CLASS.SNIPER);
	}
//---------------------------------------------------------------------
	void MoveWeaponinvenToryRIFLE()
	{
		// Sends a weapon inventory event filtered to the rifle class.
		SCSingleton<UIManager>.instance.OnEvent(SCDEFINE.UI_EVENT.UI_WEAPONINVEN_CLASS, (int)E_WEAPON_CLASS.RIFLE);
	}
//---------------------------------------------------------------------
	void MoveGoldShop()
	{
		// Callback for the not-enough-currency popup. It requests the gold shop list from the
		// server.
		SCSingleton<WebNetworkSendManager>.instance.SCGetShopList((int)SCDEFINE.E_SHOP_TYPE.GOLD);
	}
//---------------------------------------------------------------------
	public void InitSingleStageSelect(int nStartStage = 0/*stage*/)
	{
		// effect
		FindObject("img_singlestage_effect_bg").GetComponent<TweenAlpha>().ResetToBeginning();
		// Restarts the background fade every time a page is drawn.
		FindObject("img_singlestage_effect_bg").GetComponent<TweenAlpha>().PlayForward();
		m_labelStamina.text = string.Format("{0} / {1}", 100, 200);

		// Zero means "page of the last cleared stage", so callers that want the first page pass 1
		// instead. Either value is rounded down to a page boundary. With a page size of 20, a
		// clear index of 45 gives 40, which shows stages 41 to 60, and an argument of 1 gives 0.
		if(nStartStage == 0)
		{
			nStartStage = (SCSingleton<MainApp>.instance.GAMEDATA.CLEAR_SINGLE_INDEX / SCGAMEDEFINE.SINGLE_STAGE_SELECT_COUNT) * SCGAMEDEFINE.SINGLE_STAGE_SELECT_COUNT;
		}
		else
		{
			nStartStage = (nStartStage / SCGAMEDEFINE.SINGLE_STAGE_SELECT_COUNT) * SCGAMEDEFINE.SINGLE_STAGE_SELECT_COUNT;
		}
		m_nStartStage = nStartStage;

		for(int i = 0;i < SCGAMEDEFINE.SINGLE_STAGE_SELECT_COUNT;i++)
		{
			// Every slot is hidden and its button disabled first, so slots past the last defined
			// stage stay hidden and inactive.
			m_btnStage[i].gameObject.SetActive(false);
			m_sprStageClose[i].gameObject.SetActive(false);
			m_sprStageClear[i].gameObject.SetActive(false);
			m_labelStage[i].gameObject.SetActive(false);

			m_btnStage[i].enabled = false;

			int nIndex = m_nStartStage + 1 + i;

			SPEC_SCSINGLESTAGE tSpecSingle = SCSingleton<SpecManager>.instance.GetSpecData("SPEC_SCSINGLESTAGE", nIndex) as SPEC_SCSINGLESTAGE;
			if(tSpecSingle != null)
			{
				m_btnStage[i].gameObject.SetActive(true);
				m_labelStage[i].gameObject.SetActive(true);
				m_labelStage[i].text = string.Format("{0}", nIndex);
				// Stages with cost 2 or more keep the boss icon. The branches below replace the
				// icon only for cheaper stages.
				if(tSpecSingle.nCost >= 2)
				{
					m_btnStage[i].normalSprite = "single_boss_stage_icon";
				}
				int nClearLevel = SCSingleton<MainApp>.instance.GAMEDATA.SingleStageClearCount(nIndex);
				// A clear count of 0 marks the stage that can be played next, so it is the only
				// uncleared state with an enabled button.
				if(nClearLevel == 0)
				{
					m_btnStage[i].enabled = true;
					if(tSpecSingle.nCost < 2)
					{
						m_btnStage[i].normalSprite = "single_current_stage_icon";
					}
				}
				else if(nClearLevel < 0)
				{
					m_sprStageClose[i].gameObject.SetActive(true);
					if(tSpecSingle.nCost < 2)
					{
						m_btnStage[i].normalSprite = "single_unlocked_stage_icon";
					}
				}
				else
				{
					if(tSpecSingle.nCost < 2)
					{
						m_btnStage[i].normalSprite = "single_completed_stage_icon";
					}
					// Counts 1 to 3 pick bronze, silver or gold and enable the button. Any higher
					// count keeps the completed icon but leaves the button disabled.
					if(nClearLevel == 1)
					{
						if(tSpecSingle.nCost < 2)
							m_btnStage[i].normalSprite = "single_completed_stage_icon";
						m_sprStageClear[i].gameObject.SetActive(true);
						m_sprStageClear[i].spriteName = "single_bronze_icon";
						m_btnStage[i].enabled = true;
					}
					else if(nClearLevel == 2)
					{
						m_sprStageClear[i].gameObject.SetActive(true);
						m_sprStageClear[i].spriteName = "single_silver_icon";
						m_btnStage[i].enabled = true;
					}
					else if(nClearLevel == 3)
					{
						m_sprStageClear[i].gameObject.SetActive(true);
						m_sprStageClear[i].spriteName = "single_gold_icon";
						m_btnStage[i].enabled = true;
					}
				}
			}
		}

		m_xStagePrev.SetActive(false);
		m_xStageNext.SetActive(false);

		// Previous appears on every page except the first.
		if(m_nStartStage >= SCGAMEDEFINE.SINGLE_STAGE_SELECT_COUNT)
		{
			m_xStagePrev.SetActive(true);
		}

		// Next appears only while stages exist past this page. With 50 stage specs, a start of 20
		// shows Next because 40 < 50, and a start of 40 hides it because 60 is not below 50.
		if(m_nStartStage + SCGAMEDEFINE.SINGLE_STAGE_SELECT_COUNT < SCSingleton<SpecManager>.instance.GetSpecListCount("SPEC_SCSINGLESTAGE"))
		{
			m_xStageNext.SetActive(true);
		}
	}
//---------------------------------------------------------------------
	void EnterSingleStage(int nIndex)
	{
		// nIndex is the 1-based slot, so adding the page offset gives the same stage number
		// printed on the button.
		SPEC_SCSINGLESTAGE tSpecSingle = SCSingleton<SpecManager>.instance.GetSpecData("SPEC_SCSINGLESTAGE", m_nStartStage + nIndex) as SPEC_SCSINGLESTAGE;
		if(tSpecSingle != null)
		{
			// The cast on the next line expects CreateUI to have made the new screen the current
			// UI.
			SCSingleton<UIManager>.instance.CreateUI("UISingleStageinfo");
			(SCSingleton<UIManager>.instance.CurrentUI() as UISingleStageinfo).InitSingleStageinfo(tSpecSingle);
		}
		else
		{
			Debug.LogError("UISingleStageSelect EnterSingleStage SPEC_SCSINGLESTAGE is null!!!");
		}
	}
//---------------------------------------------------------------------
	void btn_stage_1_onClicked()
	{
		EnterSingleStage(1);
	}
//---------------------------------------------------------------------
	void btn_stage_2_onClicked()
	{
		EnterSingleStage(2);
	}
//---------------------------------------------------------------------
	void btn_stage_3_onClicked()
	{
		EnterSingleStage(3);
	}
//---------------------------------------------------------------------
	void btn_stage_4_onClicked()
	{
		EnterSingleStage(4);
	}
//---------------------------------------------------------------------
	void btn_stage_5_onClicked()
	{
		EnterSingleStage(5);
	}
//---------------------------------------------------------------------
	void btn_stage_6_onClicked()
	{
		EnterSingleStage(6);
	}
//---------------------------------------------------------------------
	void btn_stage_7_onClicked()
	{
		EnterSingleStage(7);
	}
//---------------------------------------------------------------------
	void btn_stage_8_onClicked()
	{
		EnterSingleStage(8);
	}
//---------------------------------------------------------------------
	void btn_stage_9_onClicked()
	{
		EnterSingleStage(9);
	}
//---------------------------------------------------------------------
	void btn_stage_10_onClicked()
	{
		EnterSingleStage(10);
	}
//---------------------------------------------------------------------
	void btn_stage_11_onClicked()
	{
		EnterSingleStage(11);
	}
//---------------------------------------------------------------------
	void btn_stage_12_onClicked()
	{
		EnterSingleStage(12);
	}
//---------------------------------------------------------------------
	void btn_stage_13_onClicked()
	{
		EnterSingleStage(13);
	}
//---------------------------------------------------------------------
	void btn_stage_14_onClicked()
	{
		EnterSingleStage(14);
	}
//---------------------------------------------------------------------
	void btn_stage_15_onClicked()
	{
		EnterSingleStage(15);
	}
//---------------------------------------------------------------------
	void btn_stage_16_onClicked()
	{
		EnterSingleStage(16);
	}
//---------------------------------------------------------------------
	void btn_stage_17_onClicked()
	{
		EnterSingleStage(17);
	}
//---------------------------------------------------------------------
	void btn_stage_18_onClicked()
	{
		EnterSingleStage(18);
	}
//---------------------------------------------------------------------
	void btn_stage_19_onClicked()
	{
		EnterSingleStage(19);
	}
//---------------------------------------------------------------------
	void btn_stage_20_onClicked()
	{
		EnterSingleStage(20);
	}
//---------------------------------------------------------------------
	void btn_singlestage_next_onClicked()
	{
		SCSingleton<AudioManager>.instance.PlaySfx("ui_click_button");

		// Passes the start of the following page, which InitSingleStageSelect rounds to a
		// boundary. For example, 20 becomes 40.
		InitSingleStageSelect(m_nStartStage + 1 + 19);
	}
//---------------------------------------------------------------------
	void btn_singlestage_Previous_onClicked()
	{
		SCSingleton<AudioManager>.instance.PlaySfx("ui_click_button");

		// Stepping back from offset 20 would give 0, which InitSingleStageSelect reads as "page of
		// the last cleared stage". In that case it passes 1, which rounds down to the first page.
		// From 40, it passes 20.
		if(m_nStartStage - 1 - 19 == 0)
		{
			InitSingleStageSelect(1);
		}
		else
		{
			InitSingleStageSelect(m_nStartStage - 1 - 19);
		}
	}
//---------------------------------------------------------------------
	void btn_singlestage_stamina_onClicked()
	{
		SCSingleton<AudioManager>.instance.PlaySfx("ui_click_button");

		// The charge panel opens only when stamina is below the maximum.
		if(m_tStaminaInfo.nCount - SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.stage_stamina > 0)
		{
			m_xChargeStamina.SetActive(true);
		}
	}
//---------------------------------------------------------------------
	void btn_charge_energy_ok_onClicked()
	{
		SCSingleton<AudioManager>.instance.PlaySfx("ui_click_button");

		// The price is computed again at click time from the current stamina, not taken from the
		// preview labels.
		int nCount = m_tStaminaInfo.nCount - SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.stage_stamina;
		bool bPossible = false;
		if(nCount > 0)
		{
			int nCost = nCount * m_tStaminaInfo.nItemIndex;
			if(m_tStaminaInfo.nItemType == (int)SCDEFINE.E_PROD_TYPE.GOLD)
			{
				if(SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.user_gold >= nCost)
				{
					bPossible = true;
				}
			}
			else if(m_tStaminaInfo.nItemType == (int)SCDEFINE.E_PROD_TYPE.GEM)
			{
				if(SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.user_diamond >= nCost)
				{
					bPossible = true;
				}
			}
		}
		// The buy request is sent only when stamina is missing and the balance of the spec's
		// currency covers the price. Otherwise, including when the item type is neither gold nor
		// gem, a notice popup appears whose button leads to the gold shop.
		if(bPossible)
		{
			SCSingleton<WebNetworkSendManager>.instance.SCBuyStamina();
		}
		else
		{
			SCSingleton<UIManager>.instance.OpenPopup("UIPopupNotice");
			T_POPUP_CALLBACK tCallBack = new T_POPUP_CALLBACK("callback", MoveGoldShop);
			(SCSingleton<UIManager>.instance.GetCurrentPopup() as UIPopupNotice).InitNoticePopup(tCallBack, SCSingleton<UIManager>.instance.GetGameString(900820135), string.Empty, null, string.Empty, SCDEFINE.NOTICEPOPUPTYPE.OEN_BUTTON);
		}
	}
//---------------------------------------------------------------------
	void btn_charge_energy_cancel_onClicked()
	{
		SCSingleton<AudioManager>.instance.PlaySfx("ui_click_button");

		// Closes the charge panel without buying. OnUpdate also closes it once stamina reaches the
		// maximum.
		m_xChargeStamina.SetActive(false);
	}
//---------------------------------------------------------------------
	void btn_singlestage_close_onClicked()
	{
		// Asks UIManager to close this screen, the same as the back input.
		SCSingleton<UIManager>.instance.SendUIEvent(SCDEFINE.UI_EVENT.UI_CLOSE);
	}
//---------------------------------------------------------------------
}
