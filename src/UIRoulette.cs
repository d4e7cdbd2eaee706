/*
 * Runs a prize-wheel screen with a free wheel and a paid wheel. It picks which wheel to show by
 * comparing the user's roulette_tick with the client tick. Registering the controls requests the
 * wheel data, and InitRoulette fills 15 slots on each wheel and remembers each wheel's highlighted
 * prize. A start click either asks the server for a free reward or starts an in-app purchase.
 * RoultteResult then spins the chosen wheel in a coroutine to the server's stop angle and shows
 * the reward. m_bIsSpin is set when a free spin is requested or a result arrives, is cleared on
 * confirmation, and blocks new spins and closing; closing first offers the highlighted prize.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections;
using System.Collections.Generic;

public class UIRoulette : UIBase
{
    //대기
    GameObject m_widget_free;
    // 원 부과금
    GameObject m_widget_charge;
    // 결과
    GameObject m_widget_confirm;
    // 무료 스핀 남은시간
    GameObject m_objlabel_remain_time;

    /// <summary>
    /// Wheel data kept from InitRoulette; the confirmation handler reuses its cash price when it
    /// redraws the paid mode.
    /// </summary>
    T_WEB_ROULETTE_LIST m_TWebRouletteData = null;
    /// <summary>
    /// Result of the current spin, holding the stop angle, the prize and the refreshed user goods.
    /// RoultteResult sets it and the confirmation nulls it, so RouletteEnd and the confirm handler
    /// need it to be set.
    /// </summary>
    T_WEB_ROULETTE_REWARD m_TRouletteReward = null;
    // 광고시 주력 하는 아이템 
    T_ROULETTE m_tRouletteADCash = null;
    /// <summary>
    /// Slots with roulette_high_good == 1 on the paid and free wheels, shown in the proposal on
    /// close. If several slots are flagged, the highest index wins; both stay null until
    /// InitRoulette runs.
    /// </summary>
    T_ROULETTE m_tRouletteADFree = null;

    //룰렛 중하나면 true..
    bool m_bIsSpin = false;
    /// <summary>
    /// Degrees the spin coroutine rotates the wheel each frame.
    /// </summary>
    float m_fSpeed = 0;
    // 룰렛
    Transform m_xRoultte;
    UILabel m_labelRemainTime;



    public UIRoulette()
    {
    }

    public override void InitUI(GameObject xObject)
    {
        base.InitUI(xObject);
        RegisterControl();
    }

    public override void OnUpdate()
    {
        // The countdown only updates while its label is shown, which is the paid mode. For
        // example, 3725 seconds left shows 01:02:05. At zero only the text changes; the wheels
        // switch modes only in InitRoulette or on confirmation.
        if ( m_objlabel_remain_time.activeSelf )
        {
            int currentTime = SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.roulette_tick - SCSingleton<MainApp>.instance.GAMEDATA.GetClientTick();
            if (currentTime > 0)
            {
                m_labelRemainTime.text = string.Format("FREE REMAIN {0:00}:{1:00}:{2:00}", currentTime / 3600, (currentTime % 3600) / 60, (currentTime % 3600) % 60);
            }
            else
            {
                m_labelRemainTime.text = string.Format("무료 가능!");
            }
        }
    }

    public override void RegisterControl()
    {

        EventDelegate.Add(FindObject("btn_roulette_start").GetComponent<UIButton>().onClick, btn_roulette_start_onClick);
        EventDelegate.Add(FindObject("btn_roulette_confirm_ok").GetComponent<UIButton>().onClick, btn_roulette_confirm_ok_onClick);
        // The confirm close button shares the OK handler, so closing the result also applies the
        // refreshed data and clears the spin flag.
        EventDelegate.Add(FindObject("btn_roulette_confirm_close").GetComponent<UIButton>().onClick, btn_roulette_confirm_ok_onClick);
        EventDelegate.Add(FindObject("btn_roulette_close").GetComponent<UIButton>().onClick, btn_roulette_close_onClick);
        EventDelegate.Add(FindObject("btn_roulette_propose_cancel").GetComponent<UIButton>().onClick, btn_roulette_propose_cancel_onClick);
        EventDelegate.Add(FindObject("btn_roulette_propose_spin").GetComponent<UIButton>().onClick, btn_roulette_propose_spin_onClick);

        m_widget_free = FindObject("widget_roulette_free");
        m_widget_charge = FindObject("widget_roulette_charge");
        m_widget_confirm = FindObject("widget_roulette_confirm");
        m_objlabel_remain_time = FindObject("txt_roulette_free_remain_time");

        m_labelRemainTime = m_objlabel_remain_time.GetComponent<UILabel>();

        // The widgets above must be cached before this, because InitRoulette toggles them.
        SCSingleton<WebNetworkSendManager>.instance.SCGetRoulette();

        InitStaticText();
    }

    public void InitStaticText()
    {

    }

    public void InitRoulette( T_WEB_ROULETTE_LIST T_WebData )
    {
        if (T_WebData == null)
        {
            // On null data nothing changes and both highlighted prizes stay null, so closing
            // leaves the screen without a proposal.
            Debug.Log("T_WebData IS NULL ");
            return;
        }

        m_TWebRouletteData = T_WebData;

        // A positive value means the free spin is still cooling down: the paid wheel is shown with
        // its price and countdown. Zero or less shows the free wheel labelled FREE.
        int currentTime = SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.roulette_tick - SCSingleton<MainApp>.instance.GAMEDATA.GetClientTick();
        if ( currentTime > 0)
        {
            m_widget_free.SetActive(false);
            m_widget_charge.SetActive(true);
            FindObject("img_roulette_price").SetActive(true);
            SetLabelText("txt_roulette_price", m_TWebRouletteData.roulette_cash_price.ToString());
            m_objlabel_remain_time.SetActive(true);
            FindObject(string.Format("btn_roulette_start")).GetComponent<UIButton>().state = UIButtonColor.State.Normal;
            FindObject(string.Format("btn_roulette_start")).GetComponent<UIButton>().enabled = true;
        }
        else
        {
            m_widget_free.SetActive(true);
            m_widget_charge.SetActive(false);
            FindObject("img_roulette_price").SetActive(false);
            SetLabelText("txt_roulette_price", "FREE");
            m_objlabel_remain_time.SetActive(false);
            FindObject(string.Format("btn_roulette_start")).GetComponent<UIButton>().state = UIButtonColor.State.Normal;
            FindObject(string.Format("btn_roulette_start")).GetComponent<UIButton>().enabled = true;
        }
        
        // Each wheel has 15 slots, so both reward lists need at least 15 entries; slot i fills the
        // objects numbered i+1.
        for (int i = 0; i < 15; ++i)
        {
            // 무료
            FindObject( string.Format("img_roulette_free_reward_{0}", (i + 1))).GetComponent<UISprite>().spriteName = m_TWebRouletteData.roulette_data.free[i].roulette_reward_goods_image;
            SetLabelText(string.Format("txt_roulette_free_reward_{0}", (i + 1)), string.Format("{0:N0}", m_TWebRouletteData.roulette_data.free[i].roulette_reward_goods_count) );

            Color col;
            ColorUtility.TryParseHtmlString(m_TWebRouletteData.roulette_data.free[i].roulette_reward_goods_color, out col);
            SetLabelColor(string.Format("txt_roulette_free_reward_{0}", (i + 1)), col);
            // 충전
            FindObject(string.Format("img_roulette_charge_reward_{0}", (i + 1))).GetComponent<UISprite>().spriteName = m_TWebRouletteData.roulette_data.cash[i].roulette_reward_goods_image;
            SetLabelText(string.Format("txt_roulette_charge_reward_{0}", (i + 1)), string.Format("{0:N0}", m_TWebRouletteData.roulette_data.cash[i].roulette_reward_goods_count));

            ColorUtility.TryParseHtmlString(m_TWebRouletteData.roulette_data.cash[i].roulette_reward_goods_color, out col);
            SetLabelColor(string.Format("txt_roulette_charge_reward_{0}", (i + 1)), col);

            // Later flagged slots overwrite earlier ones, so the last flagged slot becomes the
            // prize proposed on close.
            if (m_TWebRouletteData.roulette_data.cash[i].roulette_high_good == 1)
                m_tRouletteADCash = m_TWebRouletteData.roulette_data.cash[i];
            if( m_TWebRouletteData.roulette_data.free[i].roulette_high_good == 1)
                m_tRouletteADFree = m_TWebRouletteData.roulette_data.free[i];
        }

    }
    // 보상확인 창을 띄워준다.
    public void RouletteEnd()
    {
        m_widget_confirm.SetActive( true );
        // The prize count fills the placeholder of the game string.
        SetLabelText("txt_roulette_confirm_reward", string.Format(SCSingleton<UIManager>.instance.GetGameString( 900000129 ), m_TRouletteReward.roulette_data.roulette_reward_goods_count) );
        SetLabelText("txt_roulette_confirm_reward_2", SCSingleton<UIManager>.instance.GetGameString(900000126));

        FindObject("img_roulette_confirm_reward").GetComponent<UISprite>().spriteName = m_TRouletteReward.roulette_data.roulette_reward_goods_image;
    }

    public void RoultteResult(T_WEB_ROULETTE_REWARD T_RouletteReward)
    {
        // Set here as well, because a paid start click does not set the flag before the purchase.
        m_bIsSpin = true;
        int nAngle = T_RouletteReward.stop_angle;
        m_TRouletteReward = T_RouletteReward;
        SCSingleton<UIManager>.instance.StartCoroutine(StartRoultte(nAngle));

        
    }

    private IEnumerator StartRoultte(int nAngleZ)
    {
        // fAngle is only logged; the stop test below uses nAngleZ directly.
        float fAngle = m_xRoultte.eulerAngles.z + nAngleZ;

        bool bStopFlag = false;

        Debug.Log("fangle" + fAngle.ToString());

        float fSpinTotal = 0.0f;

        // Speed drops by 0.09 each frame. From 15 it takes about 156 frames to fall below 1,
        // covering roughly 1250 degrees.
        m_fSpeed = 15;

        while ( !bStopFlag )
        {
            // Once below 1, the speed is held at 1 degree per frame so the wheel creeps until it
            // reaches the target.
            if (m_fSpeed < 1.0f)
            {
                m_fSpeed = 1.0f;
                m_xRoultte.Rotate(0, 0, m_fSpeed);
            }
            else
            {
                m_xRoultte.Rotate(0, 0, m_fSpeed);
                m_fSpeed = m_fSpeed - 0.09f;
            }

            // Counts the decremented speed, which is what the 1080-degree minimum below is checked
            // against.
            fSpinTotal += m_fSpeed;


            // Stopping needs at least three full turns (1080 degrees) and the truncated z angle
            // equal to the server's stop angle. From a speed of 15, the total passes 1080 around
            // frame 105 at about 5.5 degrees per frame.
            if (nAngleZ == (int)m_xRoultte.eulerAngles.z && fSpinTotal > 1080.0f )
            {
                bStopFlag = true;
            }

            yield return null;
        }
        // The reward popup only opens after the wheel has stopped.
        RouletteEnd();
        yield break;
    }

    private void RouletteAdClose()
    {
        FindObject("widget_roulette_propose").SetActive(false);
    }

    private void RouletteAdOpen()
    {
        // Closing or going back during a spin is ignored.
        if (m_bIsSpin)
        {
            Debug.Log("Palying.. Don't Close");
            return;
        }

        // Before the wheel data has arrived there is no prize to propose, so the screen closes.
        if ((m_widget_free.activeSelf ? m_tRouletteADFree : m_tRouletteADCash) == null)
        {
            btn_roulette_propose_cancel_onClick();
            return;
        }

        FindObject("widget_roulette_propose").SetActive(true);
        // Which wheel widget is active decides whether the free or paid highlighted prize is
        // proposed.
        if (m_widget_free.activeSelf)
        {
            FindObject("img_roulette_propose_reward").GetComponent<UISprite>().spriteName = m_tRouletteADFree.roulette_reward_goods_image;
            FindObject("txt_roulette_propose_reward").GetComponent<UILabel>().text = string.Format(SCSingleton<UIManager>.instance.GetGameString(900000127), m_tRouletteADFree.roulette_reward_goods_count);
            FindObject("txt_roulette_propose_reward_2").GetComponent<UILabel>().text = SCSingleton<UIManager>.instance.GetGameString(900000128);
          }
        else
        {
            FindObject("img_roulette_propose_reward").GetComponent<UISprite>().spriteName = m_tRouletteADCash.roulette_reward_goods_image;
            FindObject("txt_roulette_propose_reward").GetComponent<UILabel>().text= string.Format(SCSingleton<UIManager>.instance.GetGameString(900000127), m_tRouletteADCash.roulette_reward_goods_count);
            FindObject("txt_roulette_propose_reward_2").GetComponent<UILabel>().text = SCSingleton<UIManager>.instance.GetGameString(900000128);
        }
       
    }


    private void btn_roulette_start_onClick()
    {
        if (m_bIsSpin)
        {
            //이미 돌고 있음.. 클릭할 수가 없다..
            return;
        }
      

        // The free path sets the flag at once and sends the reward request with 1. The paid path
        // only picks the wheel and starts the purchase with two product identifiers, so the flag
        // stays false until a result arrives.
        if (m_widget_free.activeSelf)
        {
            // StartRoultte rotates the transform chosen here, so a result has to follow a start
            // click.
            m_xRoultte = FindObject("img_roulette_freebg").gameObject.transform;
            m_bIsSpin = true;
            SCSingleton<WebNetworkSendManager>.instance.SCRouletteReward(1);
        }
        else
        {
            m_xRoultte = FindObject("img_roulette_chargebg").gameObject.transform;
            SCSingleton<IAPManager>.instance.BuyProductID("com.vellefen.shootingchampion_a_roulette", "com.vellefen.shootingchampion_i_roulette");

            Debug.Log("IAP START");
        }
           
    }

    private void btn_roulette_confirm_ok_onClick()
    {
        m_widget_confirm.SetActive(false);
        //서버어서 유저 정보 받아서 최신화해주자
        if (m_TRouletteReward.refresh_server_goods_data.user_array != null)
        {
            SCSingleton<MainApp>.instance.GAMEDATA.SetUserData(m_TRouletteReward.refresh_server_goods_data.user_array);
        }
        if (m_TRouletteReward.refresh_server_goods_data.item_array != null)
        {
            SCSingleton<MainApp>.instance.GAMEDATA.SetUserItemData(m_TRouletteReward.refresh_server_goods_data.item_array, false);
        }


        // Same mode check as in InitRoulette, rerun because the spin may have started the
        // free-spin cooldown.
        int currentTime = SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.roulette_tick - SCSingleton<MainApp>.instance.GAMEDATA.GetClientTick();
        if ( currentTime > 0)
        {
            m_widget_free.SetActive(false);
            m_widget_charge.SetActive(true);
            FindObject("img_roulette_price").SetActive(true);
            SetLabelText("txt_roulette_price", m_TWebRouletteData.roulette_cash_price.ToString());
            m_objlabel_remain_time.SetActive(true);
            FindObject(string.Format("btn_roulette_start")).GetComponent<UIButton>().state = UIButtonColor.State.Normal;
            FindObject(string.Format("btn_roulette_start")).GetComponent<UIButton>().enabled = true;
        }
        else
        {
            m_widget_free.SetActive(true);
            m_widget_charge.SetActive(false);
            FindObject("img_roulette_price").SetActive(false);
            SetLabelText("txt_roulette_price", "FREE");
            m_objlabel_remain_time.SetActive(false);
            FindObject(string.Format("btn_roulette_start")).GetComponent<UIButton>().state = UIButtonColor.State.Normal;
            FindObject(string.Format("btn_roulette_start")).GetComponent<UIButton>().enabled = true;
        }


        // Clearing the reward and the flag lets the start and close buttons act again.
        m_TRouletteReward = null;
        m_bIsSpin = false;
    }
    // 룰렛 종료
    private void btn_roulette_close_onClick()
    {
        // Close and back both go through the proposal instead of leaving directly.
        RouletteAdOpen();
    }

    public override void InputBackButtonClicked()
    {
        RouletteAdOpen();
    }


    /// <summary>
    /// Leaves the roulette by sending the renewal scene message. RouletteAdOpen also calls it when
    /// no prize can be proposed.
    /// </summary>
    private void btn_roulette_propose_cancel_onClick()
    {
        //  종료
        SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_RENEWAL_DATA, null, null);
    }

    private void btn_roulette_propose_spin_onClick()
    {
        // Choosing to spin only hides the proposal and returns the user to the wheel.
        RouletteAdClose();
    }
}
