/*
 * Drives a sliding stage picker of up to ten stage buttons set 520 units apart inside one widget;
 * only the centred button can be clicked. RegisterControl wires and lays out the buttons.
 * InitStageSelect then gates entry on the equipped weapon, fills each button from the world list
 * in key order, locks stages by level or gold, and centres the last stage the user can enter.
 * Arrow buttons and swipes of more than 200 pixels both call MoveWidget, which tweens the widget
 * one slot and moves the 1-based m_nSelectIndex; m_bMoveFlag blocks input until the tween's finish
 * callback clears it. OpenUserMatching hands the world at m_nSelectIndex to the match screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIStageSelect : UIBase
{
    public GameObject m_objStageWidget;

    /// <summary>
    /// Slides m_objStageWidget. Its from and to x are rewritten before each slide, and its finish
    /// callback is EndMoveWidget.
    /// </summary>
    private TweenPosition m_xWidgetTweenPosition;

    /// <summary>
    /// 1-based slot of the centred stage. The world it stands for is
    /// m_slistWorld.Values[m_nSelectIndex - 1].
    /// </summary>
    private int m_nSelectIndex;

    /// <summary>
    /// Serves both as the spacing between stage buttons and as the distance the widget slides per
    /// step, so a stage lands centred only while the two stay equal.
    /// </summary>
    private float m_fOffsetX = 520.0f;

    /// <summary>
    /// Screen x where the current touch began, or -1 once its swipe is spent, so one drag gives at
    /// most one slide.
    /// </summary>
    private float m_fStartPositionX;

    /// <summary>
    /// True while a slide tween plays. OnUpdate and MoveWidget ignore input while it is set.
    /// </summary>
    private bool m_bMoveFlag;

    /// <summary>
    /// Number of stage buttons in the layout. Slots past the world count are hidden.
    /// </summary>
    private int m_nMaxStageCount = 10;

    /// <summary>
    /// Worlds in ascending key order. Values[i] fills button i + 1.
    /// </summary>
    private SortedList<int, SPEC_SCWORLD> m_slistWorld;

    private bool m_bFirstPostion = true;

    public override void InitUI(GameObject xObject)
    {
        // RegisterControl runs from here, so controls are found and wired once, when the UI is
        // created.
        base.InitUI(xObject);

        RegisterControl();;
    }

    public override void RegisterControl()
    {
        // Starts on the first slot, which is why the left arrow is hidden at the end of this
        // method.
        m_nSelectIndex = 1;

        m_objStageWidget = FindObject("widget_stage");
        m_xWidgetTweenPosition = m_objStageWidget.GetComponent<TweenPosition>();
        // Clearing m_bMoveFlag when the tween finishes is what lets the next slide or swipe
        // through.
        m_xWidgetTweenPosition.AddOnFinished(EndMoveWidget);

        EventDelegate.Add(FindObject("btn_left").GetComponent<UIButton>().onClick, btn_left_onClicked);
        EventDelegate.Add(FindObject("btn_right").GetComponent<UIButton>().onClick, btn_right_onClicked);

        EventDelegate.Add(FindObject("btn_back").GetComponent<UIButton>().onClick, btn_back_onClicked);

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

        // Button n (1-based) sits at x = (n - 1) * 520; for example, button 3 sits at 1040. With
        // the widget at -(n - 1) * 520, that button lands at x 0.
        for (int i = 0; i < m_nMaxStageCount; ++i)
        {
            FindObject(string.Format("btn_stage_{0}", i + 1)).transform.localPosition = new Vector3(i * m_fOffsetX, 0f, 1f);
            // Every stage button starts unclickable. Only the centred, unlocked one is enabled
            // later, by SetStartStage or MoveWidget.
            FindObject(string.Format("btn_stage_{0}", i + 1)).GetComponent<UIButton>().enabled = false;
        }

        SetChildActive("btn_left", false);
    }
    
    /// <summary>
    /// Returns false and opens a one-button notice when the stage type needs a sniper or rifle that
    /// is missing or below durability 5. The notice's callback moves to that weapon's inventory.
    /// Any other stage type returns true.
    /// </summary>
    private bool IsAbleEnterWorld(SCGAMEDEFINE.StageType eStageType)
    {
        if (eStageType == SCGAMEDEFINE.StageType.SNIPER)
        {
            if (SCSingleton<MainApp>.instance.GAMEDATA.GetUserEquipWeapon(SCDEFINE.WeaponType.SNIPER) == null)
            {
                string strMessage = string.Format(SCSingleton<UIManager>.instance.GetGameString(900000191));
                // OpenPopup must come before GetCurrentPopup, so that the cast finds the notice
                // just opened.
                SCSingleton<UIManager>.instance.OpenPopup("UIPopupNotice");
                T_POPUP_CALLBACK eventRetry = new T_POPUP_CALLBACK("callback", MoveWeaponinvenTorySNIPER);
                (SCSingleton<UIManager>.instance.GetCurrentPopup() as UIPopupNotice).InitNoticePopup(eventRetry, strMessage, string.Empty, null, string.Empty, SCDEFINE.NOTICEPOPUPTYPE.OEN_BUTTON);
                return false;
            }
            else if (5 <= SCSingleton<MainApp>.instance.GAMEDATA.GetUserEquipWeapon(SCDEFINE.WeaponType.SNIPER).item_durability)
            {
            }
            else
            {
                // A sniper below durability 5 lands here; for example, durability 4 fails the 5 <=
                // check.
                string strMessage = string.Format(SCSingleton<UIManager>.instance.GetGameString(900000192));
                SCSingleton<UIManager>.instance.OpenPopup("UIPopupNotice");
                T_POPUP_CALLBACK eventRetry = new T_POPUP_CALLBACK("callback", MoveWeaponinvenTorySNIPER);
                (SCSingleton<UIManager>.instance.GetCurrentPopup() as UIPopupNotice).InitNoticePopup(eventRetry, strMessage, string.Empty, null, string.Empty, SCDEFINE.NOTICEPOPUPTYPE.OEN_BUTTON);
                return false;
            }
        }
        else if (eStageType == SCGAMEDEFINE.StageType.RIFLE)
        {
            // Same durability rule of at least 5 for the equipped rifle. With no rifle equipped the
            // notice also leads to the rifle inventory.
            if (SCSingleton<MainApp>.instance.GAMEDATA.GetUserEquipWeapon(SCDEFINE.WeaponType.RIFLE) != null && 5 <= SCSingleton<MainApp>.instance.GAMEDATA.GetUserEquipWeapon(SCDEFINE.WeaponType.RIFLE).item_durability)
            {
            }
            else
            {
                string strMessage = string.Format(SCSingleton<UIManager>.instance.GetGameString(900000192));
                SCSingleton<UIManager>.instance.OpenPopup("UIPopupNotice");
                T_POPUP_CALLBACK eventRetry = new T_POPUP_CALLBACK("callback", MoveWeaponinvenToryRIFLE);
                (SCSingleton<UIManager>.instance.GetCurrentPopup() as UIPopupNotice).InitNoticePopup(eventRetry, strMessage, string.Empty, null, string.Empty, SCDEFINE.NOTICEPOPUPTYPE.OEN_BUTTON);
                return false;
            }
        }

        return true;
    }

    private void MoveWeaponinvenTorySNIPER()
    {
        // Passes the sniper weapon type as the event's value.
        SCSingleton<UIManager>.instance.OnEvent(UIEvent.MOVE_WEAPON_INVENTORY, (int)SCDEFINE.WeaponType.SNIPER, null);
    }
    private void MoveWeaponinvenToryRIFLE()
    {
        // Passes the rifle weapon type as the event's value.
        SCSingleton<UIManager>.instance.OnEvent(UIEvent.MOVE_WEAPON_INVENTORY, (int)SCDEFINE.WeaponType.RIFLE, null);
    }

    public void InitStageSelect(SCGAMEDEFINE.StageType eStageType, SortedList<int, SPEC_SCWORLD> slistWorld)
    {
        // When the weapon check fails, the notice is shown and none of the buttons, labels or
        // tutorial state below are touched.
        if (false == IsAbleEnterWorld(eStageType))
        {
            return;
        }

        m_slistWorld = slistWorld;
        // Ends as the highest slot that is neither level-locked nor gold-locked, because each
        // passing stage overwrites it. It stays 0 if none pass.
        int nEnterIndex = 0;
        for(int i = 0;i<m_nMaxStageCount; ++i)
        {         
            if(i >= slistWorld.Count)
            {
                // Slots past the list are hidden; for example, a six-world list hides slots 7 to
                // 10.
                FindObject(string.Format("btn_stage_{0}", i + 1)).SetActive(false);
            }
            else
            {
                SetSpriteName(string.Format("btn_stage_{0}", i + 1), slistWorld.Values[i].strImgStageSelectBodyAtlas, slistWorld.Values[i].strImgStageSelectBodyImage);
                SetSpriteName(string.Format("img_stage_image_{0}", i + 1), slistWorld.Values[i].strImgStageSelectTopAtlas, slistWorld.Values[i].strImgStageSelectTopImage);

                SetLabelText(string.Format("label_stage_name_{0}", i + 1), SCSingleton<UIManager>.instance.GetGameString(slistWorld.Values[i].nName));
                SetLabelText(string.Format("label_stage_reward_{0}", i + 1), string.Format("{0:N0}", slistWorld.Values[i].nWinningPrice));
                SetLabelText(string.Format("label_stage_enter_price_{0}", i + 1), string.Format("{0:N0}", slistWorld.Values[i].nEnterPrice));

                // The level lock is checked first, so a stage that fails both level and gold shows
                // only the level message.
                if (slistWorld.Values[i].nEnterLevel > SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().user_level)
                {
                    FindObject(string.Format("btn_stage_{0}", i + 1)).GetComponent<UIButton>().state = UIButtonColor.State.Disabled;

                    FindObject(string.Format("spr_lock_{0}", i + 1)).SetActive(true);
                    // The game string is a format whose {0} receives the required level.
                    SetLabelText(string.Format("label_lock_level_{0}", i + 1), string.Format(SCSingleton<UIManager>.instance.GetGameString(900000226), slistWorld.Values[i].nEnterLevel));
                    FindObject(string.Format("btn_stage_{0}", i + 1)).GetComponent<UIButton>().enabled = false;
                }
                else if (slistWorld.Values[i].nEnterPrice > SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().user_gold)
                {
                    FindObject(string.Format("btn_stage_{0}", i + 1)).GetComponent<UIButton>().state = UIButtonColor.State.Disabled;

                    FindObject(string.Format("spr_lock_{0}", i + 1)).SetActive(true);
                    FindObject(string.Format("btn_stage_{0}", i + 1)).GetComponent<UIButton>().enabled = false;
                    // Same lock as the level case, but the label's {0} receives the entry price.
                    SetLabelText(string.Format("label_lock_level_{0}", i + 1), string.Format(SCSingleton<UIManager>.instance.GetGameString(900000227), slistWorld.Values[i].nEnterPrice));
                }
                else
                {
                    nEnterIndex = i;
                }
            }
        }

        // Runs after every slot is filled, because SetStartStage reads each lock sprite and
        // m_slistWorld.Count.
        SetStartStage(nEnterIndex);

        // While the tutorial step is 2 or lower, it is set to 2, sent to the server, and the
        // stage-select tutorial starts. This repeats on each successful entry until the step
        // rises.
        if (SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().tutorial_step <= 2)
        {
            SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().tutorial_step = 2;
            SCSingleton<WebNetworkSendManager>.instance.SCSetTutorialStep(SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().tutorial_step);
            SCSingleton<UIManager>.instance.SetTutorial(SCDEFINE.TutorialProgress.FIRST_ENTER_STAGE_SELECT);
        }
    }

    /// <summary>
    /// Requires m_slistWorld to be set, since the arrow checks read its Count.
    /// </summary>
    private void SetStartStage(int nIndex)
    {
        m_nSelectIndex = nIndex + 1;

        // For example, nIndex 2 gives m_nSelectIndex 3 and x = (-3 + 1) * 520 = -1040, which
        // places button 3 at the centre.
        float fWidgetPosX = (-m_nSelectIndex + 1) * m_fOffsetX;
        // Placed directly rather than by tween, so no finish callback runs and m_bMoveFlag is
        // unchanged.
        m_objStageWidget.transform.localPosition = new Vector3(fWidgetPosX, m_objStageWidget.transform.localPosition.y);

        // A locked stage, centred when none is unlocked, keeps its click off.
        FindObject(string.Format("btn_stage_{0}", m_nSelectIndex)).GetComponent<UIButton>().enabled = !FindObject(string.Format("spr_lock_{0}", m_nSelectIndex)).activeSelf;
        // The centred stage is drawn at 1.1 scale; MoveWidget sets it back to 1 when the stage
        // leaves the centre.
        FindObject(string.Format("btn_stage_{0}", m_nSelectIndex)).transform.localScale = new Vector3(1.1f, 1.1f, 1f);

        // The right arrow hides on the last listed world and the left arrow on the first.
        if (m_nSelectIndex >= m_slistWorld.Count)
        {
            SetChildActive("btn_right", false);
        }
        else
        {
            SetChildActive("btn_right", true);
        }

        if (m_nSelectIndex <= 1)
        {
            SetChildActive("btn_left", false);
        }
        else
        {
            SetChildActive("btn_left", true);
        }
    }

    public override void InputBackButtonClicked()
    {
        SCSingleton<UIManager>.instance.SendUIEvent(UIEvent.BACK, null);
    }

    public override void OnUpdate()
    {
        if (m_bMoveFlag == true)
        {
            return;
        }

        // Start, push and end are tested in that order, on the first touch only.
        if (GetTouchStartCheck() == true)
        {
            StartTouch();
        }

        if (GetTouchPushCheck() == true)
        {
            CheckTouch();
        }

        if (GetTouchEndCheck() == true)
        {
            EndTouch();
        }
    }

    private void StartTouch()
    {
        // Reached only after GetTouchStartCheck has seen a touch, so GetTouch(0) has one to read.
        m_fStartPositionX = GetTouchPositionX();
    }

    private void CheckTouch()
    {
        // -1 marks a touch whose swipe is already spent or whose start was skipped during a slide.
        if (m_fStartPositionX == -1 )
        {
            return;
        }

        // A finger moving right by more than 200 pixels shows the previous stage, and moving left
        // shows the next. For example, start 300 and now 80 gives -220, which advances.
        float fDiff = GetTouchPositionX() - m_fStartPositionX;
        if (fDiff > 200)
        {
            // Spent at once so the same drag can't trigger a second slide.
            m_fStartPositionX = -1;
            MoveWidget(false);
        }
        else if (fDiff < -200)
        {
            m_fStartPositionX = -1;
            MoveWidget(true);
        }
    }

    /// <summary>
    /// When bMoveLeft is true, the widget slides left by one offset and the next stage is centred;
    /// when false, it goes back one stage. Out-of-range moves return before anything changes.
    /// </summary>
    private void MoveWidget(bool bMoveLeft)
    {
        if (m_bMoveFlag == true)
        {
            return;
        }

        if (bMoveLeft == true)
        {
            if (m_nSelectIndex >= m_slistWorld.Count)
            {
                return;
            }

            // For example, from stage 2 the tween runs from x -520 to -1040.
            float fBeforeWidgetPosX = (-m_nSelectIndex + 1) * m_fOffsetX;
            m_xWidgetTweenPosition.from.x = fBeforeWidgetPosX;
            m_xWidgetTweenPosition.to.x = fBeforeWidgetPosX - m_fOffsetX;
            m_xWidgetTweenPosition.ResetToBeginning();
            m_xWidgetTweenPosition.PlayForward();

            // The stage leaving the centre shrinks back and loses its click.
            FindObject(string.Format("btn_stage_{0}", m_nSelectIndex)).transform.localScale = new Vector3(1f, 1f, 1f);
            FindObject(string.Format("btn_stage_{0}", m_nSelectIndex)).GetComponent<UIButton>().enabled = false;
            m_nSelectIndex = m_nSelectIndex + 1;
        }
        else 
        {
            if (m_nSelectIndex <= 1)
            {
                return;
            }

            float fBeforeWidgetPosX = (-m_nSelectIndex + 1) * m_fOffsetX;
            m_xWidgetTweenPosition.from.x = fBeforeWidgetPosX;
            m_xWidgetTweenPosition.to.x = fBeforeWidgetPosX + m_fOffsetX;
            m_xWidgetTweenPosition.ResetToBeginning();
            m_xWidgetTweenPosition.PlayForward();

            FindObject(string.Format("btn_stage_{0}", m_nSelectIndex)).transform.localScale = new Vector3(1f, 1f, 1f);
            FindObject(string.Format("btn_stage_{0}", m_nSelectIndex)).GetComponent<UIButton>().enabled = false;
            m_nSelectIndex = m_nSelectIndex - 1;
        }

        // Applies InitStageSelect's lock rules to the newly centred stage: level first, then gold,
        // and otherwise the stage becomes clickable.
        if (m_slistWorld.Values[m_nSelectIndex - 1].nEnterLevel > SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().user_level)
        {
            FindObject(string.Format("btn_stage_{0}", m_nSelectIndex)).GetComponent<UIButton>().state = UIButtonColor.State.Disabled;
            FindObject(string.Format("spr_lock_{0}", m_nSelectIndex)).SetActive(true);
            FindObject(string.Format("btn_stage_{0}", m_nSelectIndex)).GetComponent<UIButton>().enabled = false;
        }
        else if (m_slistWorld.Values[m_nSelectIndex - 1].nEnterPrice > SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().user_gold)
        {
            FindObject(string.Format("btn_stage_{0}", m_nSelectIndex)).GetComponent<UIButton>().state = UIButtonColor.State.Disabled;

            FindObject(string.Format("spr_lock_{0}", m_nSelectIndex)).SetActive(true);
            FindObject(string.Format("btn_stage_{0}", m_nSelectIndex)).GetComponent<UIButton>().enabled = false;
        }
        else
        {
            FindObject(string.Format("btn_stage_{0}", m_nSelectIndex)).GetComponent<UIButton>().enabled = true;
        }

        FindObject(string.Format("btn_stage_{0}", m_nSelectIndex)).transform.localScale = new Vector3(1.1f, 1.1f, 1f);

        // Set after the tween starts so no further slide or touch starts until it finishes. A drag
        // whose start was skipped meanwhile moves nothing until a new touch starts.
        m_bMoveFlag = true;
        m_fStartPositionX = -1;

        // Arrow visibility follows the new index, as in SetStartStage.
        if (m_nSelectIndex <= 1)
        {
            SetChildActive("btn_left",false);
        }
        else
        {
            SetChildActive("btn_left", true);
        }

        if (m_nSelectIndex >= m_slistWorld.Count)
        {
            SetChildActive("btn_right", false);
        }
        else
        {
            SetChildActive("btn_right", true);
        }
    }

    private void EndMoveWidget()
    {
        // Tween finish callback registered in RegisterControl.
        m_bMoveFlag = false;
    }

    private void EndTouch()
    {
        // Sets the start to 0 rather than the -1 sentinel. StartTouch overwrites it when the next
        // touch begins.
        m_fStartPositionX = 0f;
    }
    
    void EnterStage(int nIndex)
    {        
        // Only the centred stage's button is enabled, so m_nSelectIndex already names the clicked
        // stage when OpenUserMatching reads it.
        SCSingleton<WebNetworkSendManager>.instance.SCGetMatchingUserData();     
    }

    public void OpenUserMatching(T_NPC_DATA[] TNpc)
    {
        // CreateUI must come first so that CurrentUI returns the new UIMatch, which then receives
        // the centred world.
        SCSingleton<UIManager>.instance.CreateUI("UIMatch");
        (SCSingleton<UIManager>.instance.CurrentUI() as UIMatch).InitUIMatch(TNpc, m_slistWorld.Values[m_nSelectIndex - 1]);
    }

    private void btn_left_onClicked()
    {
        // Goes back one stage, the same as a rightward swipe.
        MoveWidget(false);
    }

    private void btn_right_onClicked()
    {
        // Advances one stage, the same as a leftward swipe.
        MoveWidget(true);
    }

    private void btn_stage_1_onClicked()
    {
        EnterStage(1);
    }

    private void btn_stage_2_onClicked()
    {
        EnterStage(2);
    }

    private void btn_stage_3_onClicked()
    {
        EnterStage(3);
    }

    private void btn_stage_4_onClicked()
    {
        EnterStage(4);
    }

    private void btn_stage_5_onClicked()
    {
        EnterStage(5);
    }

    private void btn_stage_6_onClicked()
    {
        EnterStage(6);
    }

    private void btn_stage_7_onClicked()
    {
        EnterStage(7);
    }

    private void btn_stage_8_onClicked()
    {
        EnterStage(8);
    }

    private void btn_stage_9_onClicked()
    {
        EnterStage(9);
    }

    private void btn_stage_10_onClicked()
    {
        EnterStage(10);
    }

    private void btn_back_onClicked()
    {
        // Same back event as the hardware back button.
        SCSingleton<UIManager>.instance.SendUIEvent(UIEvent.BACK, null);
    }

    private bool GetTouchEndCheck()
    {
        // With no touches, each of the three checks returns false, so no GetTouch(0) call is
        // reached.
        if (Input.touchCount <= 0)
        {
            return false;
        }

        if (Input.GetTouch(0).phase == TouchPhase.Ended)
        {
            return true;
        }
        return false;
    }

    private bool GetTouchPushCheck()
    {
        if (Input.touchCount <= 0)
        {
            return false;
        }

        Touch xTouch = Input.GetTouch(0);
        // Stationary counts as a push, so CheckTouch runs every frame the finger is held.
        if (xTouch.phase == TouchPhase.Moved || xTouch.phase == TouchPhase.Stationary)
        {
            return true;
        }
        return false;
    }

    private bool GetTouchStartCheck()
    {
        if (Input.touchCount <= 0)
        {
            return false;
        }

        if (Input.GetTouch(0).phase == TouchPhase.Began)
        {
            return true;
        }
        return false;
    }

    float GetTouchPositionX()
    {
        // Callers must make sure a touch exists. In OnUpdate, the phase checks guard this.
        return Input.GetTouch(0).position.x;
    }

    float GetTouchPositionY()
    {
        return Input.GetTouch(0).position.y;
    }
}
