/*
 * Runs a free-coin popup with two reward buttons, a timed free claim and an ad-watch claim, each
 * bound to its own SPEC_SCFREECOIN row. RegisterControl wires the buttons, loads both rows, shows
 * their names and checks whether an ad can be shown. OnUpdate subtracts the client tick from the
 * stored freecoin_tick and advertising_tick, disabling a button and showing an HH:MM:SS countdown
 * while time remains. A claim calls the server or the ad manager with its row's nIndex; the close
 * button and the back key both send SCENE_MSG_RENEWAL_DATA.
 */
using UnityEngine;

public class UIFreeCoin : UIBase
{
    private UILabel m_labelFreeCoinTime = null;
    private UILabel m_labelAdvertisingTime = null;
    private UIButton m_btnAdvertising = null;
    private UIButton m_btnFreeCoin = null;

    private SPEC_SCFREECOIN tFreecoinInfo01;                   // 일반 무료코인 정보(테이블)
    private SPEC_SCFREECOIN tFreecoinInfo02;                   // 광고 무료코인 정보(테이블)

	public override void InputBackButtonClicked()
	{
		// The back key does the same as the close button by sending SCENE_MSG_RENEWAL_DATA.
		SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_RENEWAL_DATA, null, null);
	}


    public override void InitUI(GameObject xObject)
    {
        // The base call indexes the objects that RegisterControl then looks up by name.
        base.InitUI(xObject);

        RegisterControl();
    }

    public override void RegisterControl()
    {
        GameObject xObject = null;

        xObject = FindObject("btn_freecoin_freecoin");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_freecoin_freecoin_onClick);
            m_btnFreeCoin = xObject.GetComponent<UIButton>();
        }

        xObject = FindObject("btn_freecoin_advertising");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_freecoin_advertising_onClick);
            m_btnAdvertising = xObject.GetComponent<UIButton>();
        }

        xObject = FindObject("btn_freecoin_close");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_freecoin_close_onClick);
        }

        m_labelFreeCoinTime = FindLabelObject("txt_freecoin_freecoin_time");
        m_labelAdvertisingTime = FindLabelObject("txt_freecoin_advertising_time");

        // 무료코인 정보
        tFreecoinInfo01 = (SPEC_SCFREECOIN)SCSingleton<SpecManager>.instance.GetSpecData("SPEC_SCFREECOIN", SCDEFINE.MASTER_FREECOINUI_INDEX_01);
        tFreecoinInfo02 = (SPEC_SCFREECOIN)SCSingleton<SpecManager>.instance.GetSpecData("SPEC_SCFREECOIN", SCDEFINE.MASTER_FREECOINUI_INDEX_02);

        if (tFreecoinInfo01 == null || tFreecoinInfo02 == null)
        {
            Debug.LogError("FREECOIN DATA MISSING");
        }

        // Must follow the row lookups, since it reads nName from both rows.
        InitStaticText();

        // The timer labels stay blank until the first OnUpdate fills them.
        m_labelFreeCoinTime.text = string.Empty;
        m_labelAdvertisingTime.text = string.Empty;

        // Sets the ad button from ad availability before the first update runs.
        CheckADs();
    }

    public override void OnUpdate()
    {
        // 타임틱 사용해서 남은시간 출력 - 서버시간 맞추기. 300tick = 5분
        int nFreecoinRemainTick = SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.freecoin_tick - SCSingleton<MainApp>.instance.GAMEDATA.GetClientTick();

        // A zero or negative remainder means the wait is over.
        if (nFreecoinRemainTick > 0)
        {
            m_btnFreeCoin.enabled = false;
            // Setting state to Disabled greys the button as well as blocking clicks; the else
            // branch re-enables it without touching state.
            m_btnFreeCoin.state = UIButtonColor.State.Disabled;
            // Ticks are shown as seconds, e.g. 3725 gives 3725/3600 = 1 hour, (3725%3600)/60 = 2
            // minutes and 125%60 = 5 seconds, displayed as 01:02:05.
            m_labelFreeCoinTime.text = string.Format("{0:00}:{1:00}:{2:00}", nFreecoinRemainTick / 3600, (nFreecoinRemainTick % 3600) / 60, (nFreecoinRemainTick % 3600) % 60);
        }
        else
        {
            m_btnFreeCoin.enabled = true;
            m_labelFreeCoinTime.text = string.Empty;
        }

        int nAdsRemainTick = SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.advertising_tick - SCSingleton<MainApp>.instance.GAMEDATA.GetClientTick();

        if (nAdsRemainTick > 0)
        {
            m_btnAdvertising.enabled = false;
            m_btnAdvertising.state = UIButtonColor.State.Disabled;
            m_labelAdvertisingTime.text = string.Format("{0:00}:{1:00}:{2:00}", nAdsRemainTick / 3600, (nAdsRemainTick % 3600) / 60, (nAdsRemainTick % 3600) % 60);
        }
        else
        {
            m_labelAdvertisingTime.text = string.Empty;

            // 30 tick 마다 광고 보여지는 여부 확인
            if (nAdsRemainTick % 30 == 0)
            {
                CheckADs();
            }
        }
    }

    // 광고 가능 체크
    public void CheckADs()
    {
        // ADsManager decides availability; when no ad is possible the button is also forced into
        // the Disabled state so it shows as greyed.
        if (SCSingleton<ADsManager>.instance.IsViewADsPossible())
        {
            m_btnAdvertising.enabled = true;
        }
        else
        {
			m_btnAdvertising.enabled = false;
			m_btnAdvertising.state = UIButtonColor.State.Disabled;
        }
    }

    // 텍스트 한글화
    public void InitStaticText()
    {
        SetLabelText("txt_freecoin_freecoin", SCSingleton<UIManager>.instance.GetGameString(tFreecoinInfo01.nName));
        SetLabelText("txt_freecoin_advertising", SCSingleton<UIManager>.instance.GetGameString(tFreecoinInfo02.nName));
    }

    private void btn_freecoin_freecoin_onClick()
    {
        SCSingleton<AudioManager>.instance.PlaySfx("ui_click_button");

        // 무료코인받기 - 서버통신
        SCSingleton<WebNetworkSendManager>.instance.SCGetFreecoin(tFreecoinInfo01.nIndex);
    }

    private void btn_freecoin_advertising_onClick()
    {
        SCSingleton<AudioManager>.instance.PlaySfx("ui_click_button");

        // 광고 보여주기 - 광고코인받기, 서버통신
        SCSingleton<ADsManager>.instance.ViewADs(tFreecoinInfo02.nIndex, ADViewType.FREECOIN);
        // Disabled at once so a second tap cannot start another ad; OnUpdate's timer or a later
        // CheckADs call can enable it again.
        m_btnAdvertising.enabled = false;
		m_btnAdvertising.state = UIButtonColor.State.Disabled;
    }

    private void btn_freecoin_close_onClick()
    {
		SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_RENEWAL_DATA, null, null);
    }
}
