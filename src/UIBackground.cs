/*
 * Drives a background UI layer with a loading overlay, an error panel, a log label and two
 * tutorial buttons. After UIBase indexes the prefab's objects by name, RegisterControl looks these
 * up, wires the buttons and hides the overlay and the error panel. Other code then toggles the
 * overlay during server calls, appends log lines and raises the error panel with an ERRORTYPE that
 * decides what its close button does. Each tutorial button first turns the tutorial off, then
 * either requests matching user data from the server or opens stage select filtered to rifle
 * stages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIBackground : UIBase
{
    private GameObject m_xBackgroundLoading = null;			    // Loading 배경 이미지
    private GameObject m_xBackgroundError = null;				// Error 배경 이미지
    private UILabel m_labelTextLog = null;						// 배경 로그 텍스트
    private UILabel m_labelErrorTitle = null;					// Error 타이틀
    private UILabel m_labelErrorDesc = null;					// Error 상세 설명
    private SPEC_SCWORLD m_specWorld = null;					// 월드-스테이지 테이블 데이터
    /// <summary>
    /// Set by SetBackgroundError and read by the close click, then put back to NORMAL after each
    /// click.
    /// </summary>
    private SCDEFINE.ERRORTYPE m_enumErrorType = SCDEFINE.ERRORTYPE.NORMAL;	// 에러 타입

    public override void InitUI(GameObject xObject)
    {
        // The base call must run first so that every FindObject call in RegisterControl can
        // resolve names.
        base.InitUI(xObject);

        RegisterControl();
    }

    public override void RegisterControl()
    {
        GameObject xObject = null;

        // image
        m_xBackgroundLoading = FindObject("widget_loading");
        m_xBackgroundError = FindObject("widget_background_error");

        // label
        m_labelErrorTitle = FindLabelObject("txt_background_error_title");
        m_labelErrorDesc = FindLabelObject("txt_background_error_desc");

        // button
        SetButtonEvent(FindObject("btn_background_error_close"), btn_background_error_close_onClick);
        
        m_labelTextLog = FindLabelObject("txt_background_log");

		xObject = FindObject("btn_tutorial_championshop");
		if (xObject != null)
		{
			EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_tutorial_championshop_onClick);
		}

        xObject = FindObject("btn_tutorial_stage");
		if (xObject != null)
		{
			EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_tutorial_stage_onClick);
		}

        // Visibility follows bViewBackgroundLog only when controls are registered;
        // SetBackgroundLog still appends text while the label is hidden.
        if (SCSingleton<GameController>.instance.bViewBackgroundLog)
        {
            m_labelTextLog.gameObject.SetActive(true);
        }
        else
        {
            m_labelTextLog.gameObject.SetActive(false);
        }

        // Both panels start hidden; SetLoadingImageActive and SetBackgroundError show them later.
        m_xBackgroundLoading.SetActive(false);
        m_xBackgroundError.SetActive(false);
    }

    // 튜토리얼 스테이지 선택 버튼 세팅
    public void SetStageSelectTutorialButton()
    {
        // Row 300000001 of SPEC_SCWORLD supplies the atlas and image names, the name string ID and
        // both prices shown on the tutorial stage button.
        m_specWorld = SCSingleton<SpecManager>.instance.GetSpecData("SPEC_SCWORLD", 300000001) as SPEC_SCWORLD;

        // Scale 1.1 on both axes draws this button 10% larger than its unscaled size.
        SetSpriteScale("btn_tutorial_stage", 1.1f, 1.1f);
        SetSpriteName(string.Format("btn_tutorial_stage"), m_specWorld.strImgStageSelectBodyAtlas, m_specWorld.strImgStageSelectBodyImage);
        SetSpriteName(string.Format("img_tutorial_stage_image"), m_specWorld.strImgStageSelectTopAtlas, m_specWorld.strImgStageSelectTopImage);
        SetLabelText(string.Format("label_tutorial_stage_name"), SCSingleton<UIManager>.instance.GetGameString(m_specWorld.nName));
        // {0:N0} adds group separators and drops decimals, so 15000 shows as 15,000 under an en-US
        // culture.
        SetLabelText(string.Format("label_tutorial_reward"), string.Format("{0:N0}", m_specWorld.nWinningPrice));
        SetLabelText(string.Format("label_tutorial_enter_price"), string.Format("{0:N0}", m_specWorld.nEnterPrice));
    }

    // 스테이지 선택 버튼 클릭
    private void btn_tutorial_stage_onClick()
    {
        SCSingleton<UIManager>.instance.TutorialOff();

        SCSingleton<WebNetworkSendManager>.instance.SCGetMatchingUserData();
    }

    // 챔피언쉽 배경BGM, 챔피언쉽 UI 출력
    private void btn_tutorial_championshop_onClick()
    {
        SCSingleton<UIManager>.instance.TutorialOff();

        SCSingleton<AudioManager>.instance.PlayBgm("bgm_ingame");

        // The table is filtered to rows whose nGameType is RIFLE and rekeyed by nIndex;
        // SortedList.Add throws ArgumentException if two of those rows share an nIndex.
        SortedList spec = SCSingleton<SpecManager>.instance.GetSpecListData("SPEC_SCWORLD");
        SortedList<int, SPEC_SCWORLD> listData = new SortedList<int, SPEC_SCWORLD>();
        for (int i = 0; i < spec.Count; i++)
        {
            SPEC_SCWORLD item = spec.GetByIndex(i) as SPEC_SCWORLD;
            if (item.nGameType == (int)SCGAMEDEFINE.StageType.RIFLE)
            {
                listData.Add(item.nIndex, item);
            }
        }

        // InitStageSelect is called on whatever CurrentUI returns right after CreateUI, cast to
        // UIStageSelect.
        SCSingleton<UIManager>.instance.CreateUI("UIStageSelect");
        (SCSingleton<UIManager>.instance.CurrentUI() as UIStageSelect).InitStageSelect(SCGAMEDEFINE.StageType.RIFLE, listData);
    }

    // 에러 확인 버튼 클릭 - 타입에 따라 상이
    private void btn_background_error_close_onClick()
    {
        // NORMAL only hides the panel, UPDATE opens the app store link and then quits, QUIT only
        // quits; any other value does nothing here.
        switch (m_enumErrorType)
        {
            // 닫기, 배경 에러창 off
            case SCDEFINE.ERRORTYPE.NORMAL:
                m_xBackgroundError.SetActive(false);
                break;
            // 스토어 버전 에러 - 스토어 화면으로 이동, 종료
            case SCDEFINE.ERRORTYPE.UPDATE:
                Application.OpenURL(SCDEFINE.GetURL(SCDEFINE.URLType.APPSTORE));
                Application.Quit();
                break;
            // 게임 종료
            case SCDEFINE.ERRORTYPE.QUIT:
                Application.Quit();
                break;
        }

        m_enumErrorType = SCDEFINE.ERRORTYPE.NORMAL;
    }

    // 서버 통신시 로딩이미지 보이게 표시
    public void SetLoadingImageActive(bool bActive)
    {
        m_xBackgroundLoading.SetActive(bActive);
    }

    // 배경 로그 세팅
    public void SetBackgroundLog(string strLog)
    {
        if (m_labelTextLog != null)
        {
            // Each call adds a newline before the text, so a label that starts empty gets a blank
            // first line.
            m_labelTextLog.text = m_labelTextLog.text + "\n" + strLog;
        }
    }

    // 배경 에러 띄우기
    public void SetBackgroundError(string strTitle, string strDesc, SCDEFINE.ERRORTYPE enumErrorType = SCDEFINE.ERRORTYPE.NORMAL)
    {
        // Title, description and type are overwritten, so a second error raised before closing
        // replaces the first one and its close behaviour.
        m_xBackgroundError.SetActive(true);
        m_enumErrorType = enumErrorType;
        m_labelErrorTitle.text = strTitle;
        m_labelErrorDesc.text = strDesc;
    }
}
