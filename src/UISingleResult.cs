/*
 * Shows the outcome of a single-player stage. InitSingleResult counts how many of the stage's
 * three clear thresholds the score reached. From that count it picks the result art, rewards and
 * buttons, then reports the count to the server through SCStageClear. InitUI must run first,
 * because RegisterControl caches the widgets and hooks the handlers that later methods use. The
 * stage spec, score and clear count stay in fields so the add-round, retry, next-stage and share
 * handlers can reuse them. A six-slot goods panel, filled by OpenBuyGoods, sends each purchase
 * either to in-app purchase or to a server shop request.
 */
using UnityEngine;
using Facebook.Unity;

public class UISingleResult : UIBase
{
    /// <summary>
    /// Stage definition passed to InitSingleResult; it stays null until that call, and the retry,
    /// next-stage and share handlers assume it has been set.
    /// </summary>
    private SPEC_SCSINGLESTAGE   m_specSingleStage;
    private float               m_fScore;

	private UISprite			m_sprClear;
	private UISprite			m_sprClearGrade;
	private UILabel				m_labelScore;

	private UILabel				m_labelGetGold;
	private UILabel				m_labelGetEXP;

	private UIButton			m_btnAddRound;
	private UILabel				m_labelAddRound;		//리라이드 횟수 추가
	private UISprite			m_sprAddRoundCost;
	private UILabel				m_labelAddRoundCost;	//리라이드 횟수 추가 비용

	private UIButton			m_btnLobby;
	private UIButton			m_btnRetry;
	private UIButton			m_btnNext;

    private GameObject          m_xBuyGoods;
    /// <summary>
    /// Goods shown in the buy panel, indexed by slot: slot button N buys element N-1 through
    /// BuyShopGoodsItem.
    /// </summary>
    private T_SHOP_ITEM[]       m_listBuyGoodsItem;

    /// <summary>
    /// Number of clear thresholds reached, 0 to 3, kept so the share reward request can send it
    /// later.
    /// </summary>
    private int                 m_nClearCount;
    //----------------------------------------------------------
    public UISingleResult() {}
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
		m_btnLobby = FindButtonObject("btn_stageresult_gotolobby");
		EventDelegate.Add(m_btnLobby.onClick, btn_stageresult_gotolobby_onClicked);

		m_btnRetry = FindButtonObject("btn_stageresult_retry");
		EventDelegate.Add(m_btnRetry.onClick, btn_stageresult_retry_onClicked);

		m_btnNext = FindButtonObject("btn_stageresult_nextstage");
		EventDelegate.Add(m_btnNext.onClick, btn_stageresult_nextstage_onClicked);

		m_sprClear = FindSpriteObject("img_stageresult_result");
		m_sprClearGrade = FindSpriteObject("img_stageresult_grade");
        m_labelScore = FindLabelObject("txt_stageresult_point");
		m_labelGetGold = FindLabelObject("txt_stageresult_gold");
		m_labelGetEXP = FindLabelObject("txt_stageresult_exp");

		m_btnAddRound = FindButtonObject("btn_stageresult_addround");
        EventDelegate.Add(m_btnAddRound.onClick, btn_stageresult_addround_onClicked);
		m_labelAddRound = FindLabelObject("txt_stageresult_addround");

		m_sprAddRoundCost = FindSpriteObject("img_stageresult_addroundcost");
		m_labelAddRoundCost = FindLabelObject("txt_stageresult_addroundcost");
        m_xBuyGoods = FindObject("widget_Goods_Item");

        // The close button and the six slot buttons are wired once here; the slot handlers map to
        // fixed list indexes 0 to 5.
        EventDelegate.Add(FindButtonObject("btn_dia_close").onClick, btn_dia_close_onClicked);

        EventDelegate.Add(FindButtonObject("btn_buy_goods_slot_1").onClick, btn_buy_goods_slot_1_onClick);
        EventDelegate.Add(FindButtonObject("btn_buy_goods_slot_2").onClick, btn_buy_goods_slot_2_onClick);
        EventDelegate.Add(FindButtonObject("btn_buy_goods_slot_3").onClick, btn_buy_goods_slot_3_onClick);
        EventDelegate.Add(FindButtonObject("btn_buy_goods_slot_4").onClick, btn_buy_goods_slot_4_onClick);
        EventDelegate.Add(FindButtonObject("btn_buy_goods_slot_5").onClick, btn_buy_goods_slot_5_onClick);
        EventDelegate.Add(FindButtonObject("btn_buy_goods_slot_6").onClick, btn_buy_goods_slot_6_onClick);

        EventDelegate.Add(FindButtonObject("btn_stageresult_facebook").onClick, btn_stageresult_facebook_onClick);
        // The share button and the goods panel start hidden; InitSingleResult and OpenBuyGoods
        // decide when to show them.
        FindObject("btn_stageresult_facebook").SetActive(false);
        m_xBuyGoods.SetActive(false);
	}

    //----------------------------------------------------------
	// UI관련
	public void InitSingleResult(SPEC_SCSINGLESTAGE specSingleStage, float fScore)
	{
        // A null spec leaves the previous result on screen and sends no clear report.
        if (specSingleStage == null)
        {
            Debug.LogError("InitSingleResult specSingleStage is null.");
            return;
        }

		m_specSingleStage = specSingleStage;
		m_fScore = fScore;

		// Counts the thresholds met. With clear points 100, 200 and 300, a score of 250 meets the
		// first two and gives 2. nClearPoint must hold at least three entries.
		int nClearCount = 0;
		for (int i=0; i<3; i++)
		{
			if (m_fScore >= m_specSingleStage.nClearPoint[i])
				nClearCount++;
		}

		m_nClearCount = nClearCount;
		// G7 prints up to seven significant digits, so a whole-number score shows with no
		// decimals.
		m_labelScore.text = string.Format("{0:G7}", m_fScore);

		if (nClearCount > 0)
		{
            SCSingleton<AudioManager>.instance.PlaySfx("ui_result_victory");
			m_btnAddRound.gameObject.SetActive(false);
			m_btnNext.enabled = true;

			m_sprClear.spriteName = "single_ingame_result_clear";
			// Rewards are indexed by clear count minus one, so a count of 2 reads nGetGold[1] and
			// nGetExp[1]; this branch only runs with a count of at least 1.
			m_labelGetGold.text = string.Format("{0}", m_specSingleStage.nGetGold[nClearCount-1]);
			m_labelGetEXP.text = string.Format("{0}", m_specSingleStage.nGetExp[nClearCount-1]);

			if (nClearCount == 1)
			{
				m_sprClearGrade.spriteName = "single_entry_bronze_icon";
			}
			else if (nClearCount == 2)
			{
				m_sprClearGrade.spriteName = "single_entry_silver_icon";
			}
			else if (nClearCount == 3)
			{
				m_sprClearGrade.spriteName = "single_entry_gold_icon";
			}
            // The share button and its reward text only appear for accounts whose login type is
            // the Facebook binding.
            if (SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.nLoginType == (int)SCDEFINE.ACCOUNTBINDINGTYPE.TYPE_FACEBOOK)
            {
                SetLabelText("txt_stageresult_facebookgold", SCSingleton<UIManager>.instance.GetGameString(900820138));
                FindObject("btn_stageresult_facebook").SetActive(true);
            }
            else
                FindObject("btn_stageresult_facebook").SetActive(false);

		}
		else
		{
            // On failure the add-round button is offered, the grade icon is hidden and both
            // rewards show as zero.
            SCSingleton<AudioManager>.instance.PlaySfx("ui_Result_defeat");
			m_btnAddRound.gameObject.SetActive(true);

			bool bCheckNext = false;
			// After a failure, Next stays usable only if the saved clear index has already reached
			// this stage. For example, replaying stage 4 with CLEAR_SINGLE_INDEX 6 keeps it
			// enabled.
			if (SCSingleton<MainApp>.instance.GAMEDATA.CLEAR_SINGLE_INDEX >= m_specSingleStage.nIndex)
				bCheckNext = true;
			
			if (!bCheckNext)
				m_btnNext.normalSprite = "single_result_disable_button";
			m_btnNext.enabled = bCheckNext;

			m_sprClear.spriteName = "single_ingame_result_fail";
			m_labelAddRound.text = string.Format("{0}", m_specSingleStage.nAddRound);
			// The cost icon comes from the currency type in nAddRoundCostIndex, and the number
			// beside it comes from nAddRoundCost.
			m_sprAddRoundCost.spriteName = SCSingleton<MainApp>.instance.GAMEDATA.GetGoodsTypeSmailliconString(m_specSingleStage.nAddRoundCostIndex, 0);
			m_labelAddRoundCost.text = string.Format("{0}", m_specSingleStage.nAddRoundCost);

			m_sprClearGrade.gameObject.SetActive(false);
			m_labelGetGold.text = "0";
			m_labelGetEXP.text = "0";
		}
        // The clear is reported for both outcomes, with a count of 0 on failure.
        SCSingleton<WebNetworkSendManager>.instance.SCStageClear(m_specSingleStage.nIndex, nClearCount);
	}

    /// <summary>
    /// A null or empty list changes nothing, so the panel keeps whatever state it had.
    /// </summary>
    public void OpenBuyGoods(T_SHOP_ITEM[] tBuyGoodsList)
    {
        m_listBuyGoodsItem = tBuyGoodsList;
        if (m_listBuyGoodsItem != null && m_listBuyGoodsItem.Length>0)
        {
            // All six slots are first reset to hidden and disabled, so a shorter list doesn't
            // leave entries from an earlier call visible.
            for (int i = 0; i < (int)SCDEFINE.SC_MAX_BUTTON_TYPE.SIX; ++i)
            {
                FindObject(string.Format("img_goods_slot_{0}", i + 1)).SetActive(false);
                FindObject(string.Format("img_goods_sale_{0}", i + 1)).SetActive(false);
                UIButton xButton = FindButtonObject(string.Format("btn_buy_goods_slot_{0}", i + 1));
                xButton.enabled = false;
                xButton.normalSprite = "sc_common_btn_14";
            }

            for (int i = 0; i < m_listBuyGoodsItem.Length; i++)
            {

                // Items past the sixth are ignored because there are only six slots.
                if (i >= (int)SCDEFINE.SC_MAX_BUTTON_TYPE.SIX)
                    break;

                // idx is the 1-based slot number; because i stays below six, the modulo leaves it
                // equal to i+1.
                int idx = (i % (int)SCDEFINE.SC_MAX_BUTTON_TYPE.SIX) + 1;
                FindObject(string.Format("txt_count_goods_slot_{0}", idx)).GetComponent<UILabel>().text = SCSingleton<UIManager>.instance.GetGameString(m_listBuyGoodsItem[i].title_string_id);
                FindObject(string.Format("img_goods_slot_{0}", idx)).SetActive(true);
                FindObject(string.Format("img_goods_icon_{0}", idx)).GetComponent<UISprite>().spriteName = m_listBuyGoodsItem[i].shop_icon;
                if (m_listBuyGoodsItem[i].sale_view > 0)
                {
                    FindObject(string.Format("img_goods_sale_{0}", i + 1)).SetActive(true);
                    SetLabelText(string.Format("txt_count_goods_sale_{0}", i + 1), string.Format("{0}%", m_listBuyGoodsItem[i].sale_view));
                }

                FindObject(string.Format("img_buy_goods_slot_{0}", idx)).SetActive(true);
                FindObject(string.Format("img_buy_goods_slot_{0}", idx)).GetComponent<UISprite>().spriteName = SCSingleton<MainApp>.instance.GAMEDATA.GetGoodsTypeSmailliconString(m_listBuyGoodsItem[i].price_goods_type, 0);
                // The price is price_goods_index formatted with group separators, so 12000 shows
                // as 12,000 in cultures that use commas.
                FindObject(string.Format("txt_buy_goods_slot_{0}", idx)).GetComponent<UILabel>().text = string.Format("{0:N0}", m_listBuyGoodsItem[i].price_goods_index);

                UIButton xButton = FindButtonObject(string.Format("btn_buy_goods_slot_{0}", idx));
                xButton.enabled = true;
                xButton.normalSprite = "sc_common_btn_11";
            }

            m_xBuyGoods.SetActive(true);
        }
    }

    public void CloseBuyGoods()
    {
        m_xBuyGoods.SetActive(false);
    }

    //----------------------------------------------------------
    // 서버통신
    private void BuyShopGoodsItem(int nBuyIndex)
    {
        // An index beyond the list, such as slot 5 with only three items, is ignored.
        if (m_listBuyGoodsItem != null && m_listBuyGoodsItem.Length > nBuyIndex)
        {
            // A google_goods_id of "0" sends the purchase to the server shop by shop_index; any
            // other value goes to in-app purchase with both store ids.
            if (m_listBuyGoodsItem[nBuyIndex].google_goods_id != "0")
            {
                SCSingleton<IAPManager>.instance.BuyProductID(m_listBuyGoodsItem[nBuyIndex].google_goods_id, m_listBuyGoodsItem[nBuyIndex].ios_goods_id);
            }
            else
                SCSingleton<WebNetworkSendManager>.instance.SCBuyShopItem(m_listBuyGoodsItem[nBuyIndex].shop_index);
        }
    }
    //----------------------------------------------------------
    // Event 관련

    private void btn_stageresult_addround_onClicked()
	{
        if (m_specSingleStage != null)
        {
            bool bCanAddRound = false;
            // Only gold and gem cost types are checked; any other cost type leaves bCanAddRound
            // false and falls through to the goods list.
            if (m_specSingleStage.nAddRoundCostIndex == (int)SCDEFINE.E_PROD_TYPE.GOLD)
            {
                if (SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.user_gold >= m_specSingleStage.nAddRoundCost)
                    bCanAddRound = true;
            }
            else if (m_specSingleStage.nAddRoundCostIndex == (int)SCDEFINE.E_PROD_TYPE.GEM)
            {
                if (SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.user_diamond >= m_specSingleStage.nAddRoundCost)
                    bCanAddRound = true;
            }

            if (bCanAddRound == true)
            {
                // The add-round request is sent first, then the game screen reopens with the same
                // stage and the current score carried over.
                SCSingleton<WebNetworkSendManager>.instance.SCStageAddRound(m_specSingleStage.nIndex);

                SCSingleton<UIManager>.instance.CreateUI("UISingleGame");
                (SCSingleton<UIManager>.instance.CurrentUI() as UISingleGame).InitSingleGame(m_specSingleStage, m_fScore);
            }
            else
            {
                // If there is too little currency, the buy-goods list is requested from the server
                // instead of continuing the stage.
                SCSingleton<WebNetworkSendManager>.instance.SCStageBuyGoodsList();
            }
        }
        else
            Debug.LogError("btn_stageresult_addround_onClicked SPEC_SCSINGLESTAGE is null!!!");
	}

    private void btn_stageresult_gotolobby_onClicked()
	{
        SCSingleton<UIManager>.instance.SendUIEvent(EVENT_TYPE.EVENT_24_SINGLEGAME_INFOCLOSED);
	}

    private void btn_stageresult_retry_onClicked()
	{
        // Retry returns to the entry screen for the same stage, where stamina and weapon checks
        // run again.
        SCSingleton<UIManager>.instance.CreateUI("UISingleStageinfo");
        (SCSingleton<UIManager>.instance.CurrentUI() as UISingleStageinfo).InitSingleStageinfo(m_specSingleStage);
	}

    private void btn_stageresult_nextstage_onClicked()
	{
        // The next stage is looked up as this index plus one in spec data; if it doesn't exist,
        // only an error is logged.
        SPEC_SCSINGLESTAGE nextStage = SCSingleton<SpecManager>.instance.GetSpecData("SPEC_SCSINGLESTAGE", m_specSingleStage.nIndex + 1) as SPEC_SCSINGLESTAGE;
        if (nextStage != null)
        {
            SCSingleton<UIManager>.instance.CreateUI("UISingleStageinfo");
            (SCSingleton<UIManager>.instance.CurrentUI() as UISingleStageinfo).InitSingleStageinfo(nextStage);
        }
        else
            Debug.LogError("UISingleStageSelect EnterSingleStage SPEC_SCSINGLESTAGE is null!!!");
    }

    private void btn_dia_close_onClicked()
    {
        CloseBuyGoods();
    }

    private void btn_buy_goods_slot_1_onClick()
    {
        BuyShopGoodsItem(0);
    }

    private void btn_buy_goods_slot_2_onClick()
    {
        BuyShopGoodsItem(1);
    }

    private void btn_buy_goods_slot_3_onClick()
    {
        BuyShopGoodsItem(2);
    }

    private void btn_buy_goods_slot_4_onClick()
    {
        BuyShopGoodsItem(3);
    }

    private void btn_buy_goods_slot_5_onClick()
    {
        BuyShopGoodsItem(4);
    }

    private void btn_buy_goods_slot_6_onClick()
    {
        BuyShopGoodsItem(5);
    }

    private void btn_stageresult_facebook_onClick()
    {
        // The same game string is passed as the link, picture and caption arguments.
        string distLink = SCSingleton<UIManager>.instance.GetGameString(900820137);
        string picLink = SCSingleton<UIManager>.instance.GetGameString(900820137);

        string captionLink = SCSingleton<UIManager>.instance.GetGameString(900820137);
        SCSingleton<FaceBookManager>.instance.FBFeedShareCallBackEvent(distLink, picLink, captionLink, ShareCallback);
    }

    void ShareCallback(IShareResult result)
    {
        // A cancelled or errored share only logs. A result carrying a PostId only logs that id.
        // Only when neither applies does the code hide the share button and request the bonus for
        // this stage and clear count.
        if (result.Cancelled || (!string.IsNullOrEmpty(result.Error)))
        {
            Debug.Log("ShareLink Error: " + result.Error);
        }
        else if (!string.IsNullOrEmpty(result.PostId))
        {
            Debug.Log(result.PostId);
        }
        else
        {
            SetChildActive("btn_stageresult_facebook",false);
            SCSingleton<WebNetworkSendManager>.instance.SCStageFacebookBonusReward(m_specSingleStage.nIndex, m_nClearCount);
            Debug.Log("ShareLink success!");
        }
    }
}
