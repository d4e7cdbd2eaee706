/*
 * Runs one single-player shooting stage on a UI screen. A per-frame state machine in OnUpdate
 * carries the game from a countdown, through aiming rounds, to a result screen. RegisterControl
 * (called from InitUI) binds the scene objects, then InitSingleGame loads the stage, flow, target
 * and weapon data. Targets spawn by local tick, move along up to six tween legs and disappear by
 * tick or at the end of their path, while the player drags the background under a fixed aim and
 * lifts the finger to fire. Coroutines run on the UIManager singleton for the countdown, the
 * per-round aim timer, the whole-game time limit and the shot presentation, and they coordinate
 * with OnUpdate only through shared fields such as m_eSingleGameState, m_ePlayerState and
 * m_currentRoutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UISingleGame : UIBase
{
    /// <summary>
    /// One entry per flow slot, in the same order as m_specFlow.nTargetIndex, so index i here
    /// matches target object i; empty flow slots hold null.
    /// </summary>
    private List<SPEC_SCSINGLETARGET> m_specTarget = new List<SPEC_SCSINGLETARGET>();

    private UILabel m_labelBoardRoundCount;
    private UILabel m_labelBoardPoint;
    private UILabel m_labelBoardGoalText;

    private UISprite m_sprBoardPointGuage;

    private UISprite[] m_sprBoardPointMark;

    private GameObject m_xLimitTime;
    private UILabel m_labelLimitTime;

    private SPEC_SCSINGLESTAGE m_specStage;

    private SPEC_SCSINGLEFLOW m_specFlow;

    private T_USER_ITEM_DATA m_tUserWeapon;
    private SPEC_SCWEAPONITEM m_specUserWeapon;

    private GameObject[] m_xTargetList;
    private TweenPosition[] m_xTargetTweenPositionList;
    /// <summary>
    /// Which of a target's six movement legs (fMoveX, fMoveY, fMoveSec) is playing;
    /// TargetEndTweenFunction advances it and wraps it to 0.
    /// </summary>
    private int[] m_nTargetTweenPositionMoveIndex;
    /// <summary>
    /// Per target: 0 means no timed removal, a positive value is the local tick after which
    /// OnUpdate hides the target, and -1 means it has been removed for good and will not spawn
    /// again.
    /// </summary>
    private int[] m_nTargetDeleteTick;
    /// <summary>
    /// Hits recorded by ShotDirection, so that later shots on the same target can redraw the
    /// earlier bullet holes.
    /// </summary>
    private List<T_GAME_HIT_INFO> m_listHitInfo = new List<T_GAME_HIT_INFO>();
    /// <summary>
    /// Client tick taken when the countdown finished; it stays 0 until then, which keeps
    /// GetLocalGameTick at 0.
    /// </summary>
    private int m_nStartTick;

    public GameObject m_xMapSky;

    private SCGAMEDEFINE.SingleGameState m_eSingleGameState;
    private SCGAMEDEFINE.GamePlayerState m_ePlayerState;

    /// <summary>
    /// Shots left in the stage; OnUpdate decrements it each time the state passes through SHOT.
    /// </summary>
    private int m_nReaminBullet;
    /// <summary>
    /// Whole-stage time limit from the spec; 0 or less means no limit clock runs.
    /// </summary>
    private float m_fLimitTime;

    /// <summary>
    /// True once an aim slide-in has been started for the current touch, so a held touch starts it
    /// only once.
    /// </summary>
    private bool m_bIsAimMove;
    /// <summary>
    /// Last touch position seen by MoveControl; WeaponEndTweenFunction seeds it so the first drag
    /// frame after aiming begins has no jump.
    /// </summary>
    private float m_fOldPositionX;
    private float m_fOldPositionY;
    private int m_nUseDurability;
    /// <summary>
    /// Running total of shot scores, starting from the score passed to InitSingleGame.
    /// </summary>
    private float m_fScore;
    /// <summary>
    /// Accumulated drag offset in screen pixels, clamped to 200 per axis. MoveControl scrolls the
    /// background by 2% of it on every call, so the view keeps drifting while the finger is held
    /// away from where it started.
    /// </summary>
    private Vector2 m_vecMove;

    /// <summary>
    /// Same object as m_xBG (img_bg); ProcessShot reads its position to find where the shot lands.
    /// </summary>
    private Transform m_xMoveObjectTransform;
    /// <summary>
    /// Local position of img_aim, captured in RegisterControl; the aim stays at this point and the
    /// background moves beneath it.
    /// </summary>
    private float m_fAimCenterPositionX;
    private float m_fAimCenterPositionY;

    private TweenPosition m_xAimTweenPosition;
    private TweenPosition m_xBGTweenPosition;
    private UISlider m_xSlider;

    private GameObject m_xBG;
    private GameObject m_xShot;
    private GameObject m_xTarget;

    private GameObject m_xZoomCamera;
    private GameObject m_xZoomScopeCamera;
    private Camera m_cameraZoom;

    private SCGAMEDEFINE.GameResult m_eWinFlag;
    private float m_fUserTotalScore;

    /// <summary>
    /// Handle of the current round's aim-timer coroutine. While it is non-null, OnUpdate starts no
    /// new round; it goes back to null only when a shot presentation or a timeout finishes.
    /// </summary>
    private Coroutine m_currentRoutine;
    private float m_fRemainSecond;

    private TweenAlpha m_alphaShotEffect;

    private GameObject m_xMOA;
    private UILabel m_labelMOA;

    /// <summary>
    /// Seconds the player gets per aim round; set from the equipped weapon at the end of the
    /// countdown.
    /// </summary>
    private float m_fAimTime;
    private int m_nGameRound;
    private Vector2[] m_vecShotPositionList;

    /// <summary>
    /// Aim slide-in endpoints set in InitSingleGame: To is the aim's resting position, and From is
    /// one sprite height below it.
    /// </summary>
    private Vector3 m_vecTweenPositionTo = Vector3.zero;
    private Vector3 m_vecTweenPositionFrom = Vector3.zero;

    private float[] m_fMyScore = new float[5];

    /// <summary>
    /// Wind offset added to every shot and every hit test; InitMOA rolls it once per stage.
    /// </summary>
    private Vector2 m_vecStageMOA = Vector2.zero;

    public UISingleGame()
        : base()
    {
    }

    /// <summary>
    /// Vector from the first target's local position to the aim's resting position.
    /// </summary>
    public Vector2 TARGET_POSITION
    {
        get
        {
            return new Vector2(m_vecTweenPositionTo.x - m_xTarget.transform.localPosition.x, m_vecTweenPositionTo.y - m_xTarget.transform.localPosition.y);
        }
    }

    public Vector2 BG_POSITION
    {
        get
        {
            return new Vector2(m_xBG.transform.localPosition.x, m_xBG.transform.localPosition.y);
        }
    }

    public override void InputBackButtonClicked()
    {
        // The back button opens the pause panel only once btn_option is visible, which happens at
        // the end of the countdown.
        if (FindObject("btn_option").activeSelf)
        {
            btn_option_onClick();
        }
    }

    public override void InitUI(GameObject xObject)
    {
        base.InitUI(xObject);

        // Binds scene objects and handlers; this must run before InitSingleGame, which uses the
        // target arrays, tweens and zoom camera found here.
        RegisterControl();
    }

    /// <summary>
    /// Raises the update event.
    /// </summary>
    public override void OnUpdate()
    {
        // Per-frame state machine. READY starts the countdown; START turns on the time limit and
        // becomes PLAYING; PLAYING with no running round starts an aim round. SHOT spends a bullet
        // and returns to PLAYING or moves to END, and END starts CloseGame, which moves to CLOSE.
        if (m_eSingleGameState == SCGAMEDEFINE.SingleGameState.CLOSE)
        {
            return;
        }

        int nLocalTick = GetLocalGameTick();

        // Spawning and timed removal run even during WAIT_READY, so a target with spawn tick 0
        // appears during the countdown, while the local tick is still 0.
        if (m_specStage != null && m_specFlow != null && m_specTarget != null)
        {
            for (int i = 0; i < m_specTarget.Count; i++)
            {
                // Skips empty flow slots and targets already removed for good (-1).
                if (m_specFlow.nTargetIndex[i] != 0 && m_nTargetDeleteTick[i] != -1)
                {
                    if (m_xTargetList[i].activeSelf == false)
                    {
                        if (nLocalTick >= m_specFlow.nTargetSpawnSec[i])
                        {
                            m_xTargetList[i].SetActive(true);

                            if (m_specTarget[i].nDeleteSec != 0)
                            {
                                // Example: a target spawned at local tick 3 with nDeleteSec 5 gets
                                // delete tick 8 and is hidden on the first frame whose tick is
                                // past 8.
                                m_nTargetDeleteTick[i] = nLocalTick + m_specTarget[i].nDeleteSec;
                            }

                            // Leg 0 starts from wherever InitSingleGame placed the target; a zero
                            // duration leaves the target standing still.
                            if (m_specTarget[i].fMoveSec[m_nTargetTweenPositionMoveIndex[i]] != 0)
                            {
                                m_xTargetTweenPositionList[i].from = m_xTargetTweenPositionList[i].gameObject.transform.localPosition;
                                m_xTargetTweenPositionList[i].to = new Vector3(m_specTarget[i].fMoveX[m_nTargetTweenPositionMoveIndex[i]], m_specTarget[i].fMoveY[m_nTargetTweenPositionMoveIndex[i]], m_xTargetTweenPositionList[i].gameObject.transform.localPosition.z);
                                m_xTargetTweenPositionList[i].duration = m_specTarget[i].fMoveSec[m_nTargetTweenPositionMoveIndex[i]];
                                m_xTargetTweenPositionList[i].ResetToBeginning();
                                m_xTargetTweenPositionList[i].PlayForward();
                                m_xTargetTweenPositionList[i].enabled = true;
                            }
                            else
                            {
                                m_xTargetTweenPositionList[i].enabled = false;
                            }
                        }
                    }
                    else
                    {
                        // A delete tick of 0 means the target stays until its path ends or the
                        // stage closes.
                        if (m_nTargetDeleteTick[i] != 0 && m_nTargetDeleteTick[i] < nLocalTick)
                        {
                            m_xTargetList[i].SetActive(false);
                            m_nTargetDeleteTick[i] = -1;
                        }
                    }
                }
            }
        }

        if (m_eSingleGameState == SCGAMEDEFINE.SingleGameState.WAIT_READY)
        {
            return;
        }

        if (m_eSingleGameState == SCGAMEDEFINE.SingleGameState.READY)
        {
            // StartCoroutine runs the countdown up to its first yield at once, and that part sets
            // WAIT_READY, so this branch fires only once.
            SCSingleton<UIManager>.instance.StartCoroutine(CoroutineSingleGameReadyDirection());
        }

        if (m_eSingleGameState == SCGAMEDEFINE.SingleGameState.START)
        {
            // With no limit, no clock is shown and the stage ends only when the bullets run out.
            if (m_fLimitTime > 0f)
            {
                m_xLimitTime.SetActive(true);
                SCSingleton<UIManager>.instance.StartCoroutine(CoroutineLimitTimeDirection());
            }

            m_eSingleGameState = SCGAMEDEFINE.SingleGameState.PLAYING;
        }

        if (m_eSingleGameState == SCGAMEDEFINE.SingleGameState.PLAYING)
        {
            // A new round starts only after the previous shot presentation or timeout has cleared
            // m_currentRoutine.
            if (m_currentRoutine == null)
            {
                if (m_nReaminBullet > 0)
                {
                    // Each round starts with the background and the sky recentred.
                    m_xBG.transform.localPosition = new Vector3(0, 0, 0.0f);
                    m_xMapSky.transform.position = new Vector3(0, 0.3f, 10000f);

                    SetChildActive("img_notice", false);
                    SetChildActive("img_dragmark", true);
                    SetChildActive("progressbar_state", true);

                    RefreshSingleBoard();

                    m_currentRoutine = SCSingleton<UIManager>.instance.StartCoroutine(SetRemainTimeGague());
                }
            }
        }

        // CoroutineTargetDirection and SetRemainTimeGague set SHOT when a round finishes; the
        // bullet is spent here, on the following frame.
        if (m_eSingleGameState == SCGAMEDEFINE.SingleGameState.SHOT)
        {
            m_nReaminBullet -= 1;

            if (m_nReaminBullet > 0)
            {
                m_eSingleGameState = SCGAMEDEFINE.SingleGameState.PLAYING;
            }
            else
            {
                m_eSingleGameState = SCGAMEDEFINE.SingleGameState.END;
            }
        }

        // 입력 처리를 한다.
        if (m_eSingleGameState != SCGAMEDEFINE.SingleGameState.END && m_eSingleGameState != SCGAMEDEFINE.SingleGameState.CLOSE)
        {
            ProcessControl();
        }

        if (m_eSingleGameState == SCGAMEDEFINE.SingleGameState.END)
        {
            // CloseGame switches to CLOSE before its first yield, so this starts it only once.
            SCSingleton<UIManager>.instance.StartCoroutine(CloseGame());
        }
    }

    /// <summary>
    /// Hides the aiming UI, shows the final board and stops OnUpdate by entering CLOSE. After two
    /// seconds it opens UISingleResult with the stage spec and the total score.
    /// </summary>
    private IEnumerator CloseGame()
    {
        SetChildActive("img_dragmark", false);
        SetChildActive("progressbar_state", false);
        RefreshSingleBoard();

        m_eSingleGameState = SCGAMEDEFINE.SingleGameState.CLOSE;

        yield return new WaitForSeconds(2f);

        SCSingleton<UIManager>.instance.CreateUI("UISingleResult");
        (SCSingleton<UIManager>.instance.CurrentUI() as UISingleResult).InitSingleResult(m_specStage, m_fScore);

        yield return null;
    }


    /// <summary>
    /// Reads the first touch each frame. A held touch (moved or stationary) while the player waits
    /// starts the aim slide-in, whose end puts the player in READY; while READY, drags scroll the
    /// background. Lifting the finger fires when READY and otherwise cancels the aim.
    /// </summary>
    private void ProcessControl()
    {
        if (GetTouchStartCheck())
        {
            SetChildActive("img_dragmark", false);
        }

        if (GetTouchPushCheck())
        {
            if (m_bIsAimMove == false && m_ePlayerState == SCGAMEDEFINE.GamePlayerState.WAIT)
            {
                m_bIsAimMove = true;
                SetAimMove(m_bIsAimMove);
            }

            if (m_ePlayerState == SCGAMEDEFINE.GamePlayerState.READY)
            {
                MoveControl(GetTouchPositionX(), GetTouchPositionY());
            }
        }

        if (GetTouchEndCheck())
        {
            SetChildActive("img_dragmark", false);
            if (m_ePlayerState == SCGAMEDEFINE.GamePlayerState.READY)
            {
                ProcessShot();
            }
            else
            {
                m_bIsAimMove = false;
                SetAimMove(m_bIsAimMove);
            }
        }
    }


    /// <summary>
    /// Turns drag into scrolling. The finger's movement since the last call adds to m_vecMove,
    /// which is clamped to ±200 per axis with the other axis scaled down by the same ratio; then 2%
    /// of it moves the background. Example: (300, 100) becomes (200, 66.7), so the background moves
    /// 4 and about 1.33 units.
    /// </summary>
    private void MoveControl(float fTouchPositionX, float fTouchPositionY)
    {
        float maxValue = 200.0f;
        float multifly = 0.02f;

        Vector2 vecOld = new Vector2(m_fOldPositionX , m_fOldPositionY);
        Vector2 vecTouch = new Vector2(fTouchPositionX, fTouchPositionY);
        // Old minus new, so the background moves against the finger's direction.
        Vector2 vecGap = vecOld - vecTouch;
        if (vecGap != Vector2.zero)
        {
            m_vecMove += vecGap;
        }

        if (m_vecMove.x > maxValue)
        {
            m_vecMove.y = m_vecMove.y * Mathf.Abs(maxValue / m_vecMove.x);
            m_vecMove.x = maxValue;
        }
        else if (m_vecMove.x < -maxValue)
        {
            m_vecMove.y = m_vecMove.y * Mathf.Abs(maxValue / m_vecMove.x);
            m_vecMove.x = -maxValue;
        }

        if (m_vecMove.y > maxValue)
        {
            m_vecMove.x = m_vecMove.x * Mathf.Abs(maxValue / m_vecMove.y);
            m_vecMove.y = maxValue;
        }
        else if (m_vecMove.y < -maxValue)
        {
            m_vecMove.x = m_vecMove.x * Mathf.Abs(maxValue / m_vecMove.y);
            m_vecMove.y = -maxValue;
        }

        GameObject xMapImage = FindObject("img_bg");
        GameObject xAimObject = FindObject("img_aim");

        Vector3 vecBG = xMapImage.transform.localPosition;
        Vector3 vecSky = m_xMapSky.transform.position;

        float fMoveX = m_vecMove.x * multifly;
        float fMoveY = m_vecMove.y * multifly;

        // The background may not move more than 300 units from centre; an axis that would cross
        // that edge stays put for this call.
        if (System.Math.Abs(vecBG.x + (m_vecMove.x * multifly)) > 300.0f)
        {
            fMoveX = 0;
        }
        if (System.Math.Abs(vecBG.y + (m_vecMove.y * multifly)) > 300.0f)
        {
            fMoveY = 0;
        }

        // The sky moves far less than the background, and its vertical factor is half the
        // horizontal one.
        m_xMapSky.transform.position = new Vector3(vecSky.x + (fMoveX * 0.001f), vecSky.y + (fMoveY * 0.0005f), vecSky.z);
        xMapImage.transform.localPosition = new Vector3(vecBG.x + fMoveX, vecBG.y + fMoveY, vecBG.z);

        m_fOldPositionX = fTouchPositionX;
        m_fOldPositionY = fTouchPositionY;
    }

    /// <summary>
    /// Fires at the aim point. The shot lands at the aim centre minus the background offset plus
    /// wind, is tested against the targets and adds any score. It then stops the aim timer and
    /// starts the recoil and the three-second shot presentation.
    /// </summary>
    private void ProcessShot()
    {
        m_ePlayerState = SCGAMEDEFINE.GamePlayerState.SHOT;
        SetChildActive("img_shot", true);

        SCSingleton<AudioManager>.instance.StopLoopSfx();

        if (SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.nVibrate == (int)SCDEFINE.VIBRATE_USE.USE)
        {
            Handheld.Vibrate();
        }

        // Counts shots fired in this stage.
        m_nUseDurability += 1;

        float fShotPositionX = m_fAimCenterPositionX - m_xMoveObjectTransform.localPosition.x;
        float fShotPositionY = m_fAimCenterPositionY - m_xMoveObjectTransform.localPosition.y;
        Vector2 vecMOA = GetGameMOA();
        fShotPositionX += vecMOA.x;
        fShotPositionY += vecMOA.y;

        SetObjectPosition("img_shot", fShotPositionX, fShotPositionY);

        T_GAME_HIT_INFO tHitInfo = GetHitTargetIndex();
        if (tHitInfo != null)
        {
            tHitInfo.fScore = GetScore(tHitInfo);
            SetLabelText("label_game_log", string.Format("HIT TARGET : {0} / {1} / {2} / {3}", tHitInfo.nTargetIndex, tHitInfo.fHitPositionX, tHitInfo.fHitPositionY, tHitInfo.fScore));

            m_fScore += tHitInfo.fScore;
        }
        else
        {
            SetLabelText("label_game_log", string.Format("{0} {1} {2} {3}", m_xBG.transform.localPosition, m_fAimCenterPositionX, m_fAimCenterPositionY, m_xTargetList[0].transform.localPosition));
        }

        // The aim timer stops here, but m_currentRoutine stays set until CoroutineTargetDirection
        // clears it, which blocks a new round during the presentation.
        StopRemainTimeGuague();
        PlayShotReactionEffect();

        m_vecMove = Vector2.zero;
        SCSingleton<UIManager>.instance.StartCoroutine(CoroutineTargetDirection(tHitInfo));
    }

    /// <summary>
    /// Box test of the wind-shifted aim point against each active target, in index order; the first
    /// match wins. The box is 530 by 800 units times the target's scale, so a target at scale 0.5
    /// is hit within 132.5 horizontally and 200 vertically of its centre. The distances become the
    /// hit offset used for scoring.
    /// </summary>
    private T_GAME_HIT_INFO GetHitTargetIndex()
    {
        Vector2 vecMOA = GetGameMOA();

        for (int i = 0; i < m_xTargetList.Length; i++)
        {
            if (m_xTargetList[i].activeSelf)
            {
                float fDistanceX = m_fAimCenterPositionX + vecMOA.x - m_xTargetList[i].transform.localPosition.x - m_xBG.transform.localPosition.x;
                float fDistanceY = m_fAimCenterPositionY + vecMOA.y - m_xTargetList[i].transform.localPosition.y - m_xBG.transform.localPosition.y;
                if (System.Math.Abs(fDistanceX) < (530.0f * m_xTargetList[i].transform.localScale.x / 2f))
                {
                    if (System.Math.Abs(fDistanceY) < (800.0f * m_xTargetList[i].transform.localScale.y / 2f))
                    {
                        Debug.Log("===== HIT TARGET =====");
                        return new T_GAME_HIT_INFO()
                        {
                            nTargetIndex = i,
                            strTargetName = m_xTargetList[i].GetComponent<UISprite>().spriteName,
                            fTargetScale = m_xTargetList[i].transform.localScale.x,
                            fHitPositionX = fDistanceX,
                            fHitPositionY = fDistanceY,
                            fScore = 0f,
                        };
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Shows the hit or miss and the zoom, waits three seconds, then hides the aim and returns the
    /// player to WAIT. Clearing m_currentRoutine lets OnUpdate start the next round once the bullet
    /// is spent.
    /// </summary>
    public IEnumerator CoroutineTargetDirection(T_GAME_HIT_INFO tHitInfo)
    {
        ShotDirection(tHitInfo); // 연출처리
        ZoomActive(true);

        yield return new WaitForSeconds(3f);

        SetChildActive("Panel_direct_shot", false);
        SetAimMove(false);

        m_ePlayerState = SCGAMEDEFINE.GamePlayerState.WAIT;
        m_currentRoutine = null;

        // Once the time limit has ended the game, the shot no longer spends a round.
        if (m_eSingleGameState == SCGAMEDEFINE.SingleGameState.PLAYING)
            m_eSingleGameState = SCGAMEDEFINE.SingleGameState.SHOT;

        yield return null;
    }

    /// <summary>
    /// A 3-2-1-start countdown, one second per step. At the end it sets the start tick, which
    /// starts the local game clock, moves to START and takes the aim time from the equipped weapon.
    /// </summary>
    public IEnumerator CoroutineSingleGameReadyDirection()
    {
        m_eSingleGameState = SCGAMEDEFINE.SingleGameState.WAIT_READY;

        SetChildActive("img_ready_1", false);
        SetChildActive("img_ready_2", false);
        SetChildActive("img_ready_3", true);
        SCSingleton<AudioManager>.instance.PlaySfx("3");

        yield return new WaitForSeconds(1);

        SetChildActive("img_ready_1", false);
        SetChildActive("img_ready_2", true);
        SetChildActive("img_ready_3", false);
        SCSingleton<AudioManager>.instance.PlaySfx("2");

        yield return new WaitForSeconds(1);

        SetChildActive("img_ready_1", true);
        SetChildActive("img_ready_2", false);
        SetChildActive("img_ready_3", false);
        SCSingleton<AudioManager>.instance.PlaySfx("1");

        yield return new WaitForSeconds(1);

        SetChildActive("img_ready_1", false);
        SetChildActive("img_ready_2", false);
        SetChildActive("img_ready_3", false);
        SetChildActive("img_start", true);
        SCSingleton<AudioManager>.instance.PlaySfx("count_start");

        yield return new WaitForSeconds(1);

        SetChildActive("btn_option", true);
        SetChildActive("img_start", false);

        m_nStartTick = SCSingleton<MainApp>.instance.GAMEDATA.GetClientTick();
        m_eSingleGameState = SCGAMEDEFINE.SingleGameState.START;
        SetChildActive("img_dragmark", true);
        SetChildActive("progressbar_state", true);

        m_fAimTime = m_tUserWeapon.item_aim_time;

        yield return null;
    }

    /////////////////////////////////////////////////////////////////////////////////////////////////////////////////

    public bool IsSnipeMode()
    {
        // True only when a stage is loaded and its nUseRifel is the SNIPER stage type.
        if (m_specStage != null && m_specStage.nUseRifel == (int)SCGAMEDEFINE.StageType.SNIPER)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Picks the equipped rifle for RIFLE stages and the sniper weapon for any other type, loads
    /// that weapon's spec, and sets the aim sprite, shot sprite and zoom size from it. If the spec
    /// is missing, it logs and returns before setting any of these.
    /// </summary>
    private void InitUserWeaponData()
    {
        if (m_specStage.nUseRifel == (int)SCGAMEDEFINE.StageType.RIFLE)
        {
            m_tUserWeapon = SCSingleton<MainApp>.instance.GAMEDATA.GetUserEquipWeapon(SCDEFINE.WeaponType.RIFLE);
        }
        else
        {
            m_tUserWeapon = SCSingleton<MainApp>.instance.GAMEDATA.GetUserEquipWeapon(SCDEFINE.WeaponType.SNIPER);
        }

        m_specUserWeapon = SCSingleton<SpecManager>.instance.GetSpecData("SPEC_SCWEAPONITEM", m_tUserWeapon.item_master_id) as SPEC_SCWEAPONITEM;
        if (m_specUserWeapon == null)
        {
            Debug.LogError(string.Format("SingleGame InitUserData() user weapon [{0}] spec is null.", m_tUserWeapon.item_master_id));
            return;
        }

        SetSpriteName("img_user_shoot", m_specUserWeapon.strShotEffect);
        SetSpriteName("img_aim", m_specUserWeapon.strAimAtlas, m_specUserWeapon.strAimImage);
        SetSpriteName("img_scope", m_specUserWeapon.strAimAtlas, m_specUserWeapon.strAimImage);

        // Example: an aiming distance of 5000 gives 0.5, which is then kept within the MIN and MAX
        // zoom values.
        float fZoomScale = (m_specUserWeapon.fAimingDistance / 10000.0f);
        if (fZoomScale > SCGAMEDEFINE.MAX_ZOOM_VALUE)
        {
            fZoomScale = SCGAMEDEFINE.MAX_ZOOM_VALUE;
        }
        else if (fZoomScale < SCGAMEDEFINE.MIN_ZOOM_VALUE)
        {
            fZoomScale = SCGAMEDEFINE.MIN_ZOOM_VALUE;
        }
        m_cameraZoom.orthographicSize = fZoomScale;

        SetObjectPosition("img_aim", 0f, m_specUserWeapon.nAimPositionY);
        SetChildActive("img_user_shoot", false);
    }

    public void InitMOA()
    {
        // The int overload of Random.Range excludes its upper bound, and the weapon's item_moa is
        // subtracted from the top of the range. Example: fWindMin 1, fWindMax 3 and item_moa 0.5
        // give Range(100, 250), so a wind strength from 1.00 to 2.49.
        float fRandomWind = UnityEngine.Random.Range((int)(m_specStage.fWindMin * 100), (int)((m_specStage.fWindMax - m_tUserWeapon.item_moa) * 100)) / 100f;
        m_vecStageMOA = SCGAMEDEFINE.DistanceRandomPosition(Vector2.zero, fRandomWind);

        float fMOA = 1f;
        // The label shows the wind vector's length, truncated to two decimals.
        m_labelMOA.text = string.Format("{0}", Mathf.Floor(Vector2.Distance(Vector2.zero, m_vecStageMOA) / fMOA * 100f) / 100f);

        float fRotateValue = 1.0f;
        // Vector2.Angle is unsigned (0 to 180), so the sign taken from x decides which way the
        // arrow turns from straight down.
        if (m_vecStageMOA.x < 0.0f)
        {
            fRotateValue = -1.0f;
        }

        m_xMOA.transform.eulerAngles = new Vector3(0f, 0f, fRotateValue * Vector2.Angle(Vector2.down, m_vecStageMOA));
    }

    /// <summary>
    /// Loads the stage background sprite and world prefab, parents the prefab under the target
    /// object, and scales its sky so it covers screens wider or taller than 9:16.
    /// </summary>
    public void InitBackground()
    {
        SetSpriteName("img_bg", m_specStage.strImgBGAtlasName, m_specStage.strImgBGName);

        GameObject oBackgroundPrefab = Resources.Load<GameObject>("Prefab/world/" + m_specStage.strBFName2);
        GameObject oInstance = GameObject.Instantiate(oBackgroundPrefab, Vector3.zero, Quaternion.identity);
        oInstance.name = m_specStage.strBFName2;
        oInstance.transform.parent = GetTargetObject().transform;

        m_xMapSky = oInstance.transform.FindChild("sky").gameObject;

        // Both divisions are integer divisions. Example at 1440x1920: 160 against 120, so both sky
        // axes take the y scale times about 1.33; on an exact 9:16 screen the factor is 1.
        float fWidthRatio = Screen.width / 9;
        float fHeightRatio = Screen.height / 16;
        if (fWidthRatio > fHeightRatio)
        {
            m_xMapSky.transform.localScale = new Vector3(m_xMapSky.transform.localScale.y * (fWidthRatio / fHeightRatio), m_xMapSky.transform.localScale.y * (fWidthRatio / fHeightRatio), 1);
        }
        else
        {
            m_xMapSky.transform.localScale = new Vector3(m_xMapSky.transform.localScale.x * (fHeightRatio / fWidthRatio), m_xMapSky.transform.localScale.x * (fHeightRatio / fWidthRatio), 1);
        }
    }

    /// <summary>
    /// Sets up a stage. An fScore above 0 counts as a continuation and gets nAddRound bullets
    /// instead of nLimitRound. A failed spec lookup logs and returns at that point. The flow may
    /// list at most nine targets, the number of target objects bound in RegisterControl.
    /// </summary>
    public void InitSingleGame(SPEC_SCSINGLESTAGE specStage, float fScore = 0f)
    {
        if (specStage == null)
        {
            Debug.LogError("ERROR SPEC_SCSINGLESTAGE!!!");
            return;
        }

        m_specStage = specStage;

        m_specFlow = SCSingleton<SpecManager>.instance.GetSpecData("SPEC_SCSINGLEFLOW", specStage.nFlowIndex) as SPEC_SCSINGLEFLOW;
        if (m_specFlow == null)
        {
            Debug.LogError("ERROR SPEC_SCSINGLEFLOW!!!");
            return;
        }

        m_specTarget.Clear();
        // Flow entries of 0 hold a null, so m_specTarget[i] stays the spec of flow slot i.
        for (int i = 0; i < m_specFlow.nTargetIndex.Length; i++)
        {
            m_specTarget.Add(null);
            if (m_specFlow.nTargetIndex[i] != 0)
            {
                SPEC_SCSINGLETARGET specTarget = SCSingleton<SpecManager>.instance.GetSpecData("SPEC_SCSINGLETARGET", m_specFlow.nTargetIndex[i]) as SPEC_SCSINGLETARGET;
                if (specTarget != null)
                {
                    m_specTarget[i] = specTarget;
                }
                else
                {
                    Debug.LogError("ERROR SPEC_SCSINGLETARGET!!!");
                    return;
                }
            }
        }

        // Order matters: InitMOA reads m_tUserWeapon, which InitUserWeaponData sets.
        InitUserWeaponData();
        InitMOA();
        InitBackground();

        for (int i = 0; i < m_specTarget.Count; i++)
        {
            if (m_specTarget[i] == null)
                continue;
            m_xTargetList[i].GetComponent<UISprite>().spriteName = m_specTarget[i].strTargetName;
            m_xTargetList[i].transform.localPosition = new Vector3(m_specTarget[i].fStartX, m_specTarget[i].fStartY, 0);
            m_xTargetList[i].transform.localScale = new Vector3(m_specTarget[i].fScale, m_specTarget[i].fScale, 1);
        }
        
        m_fScore = fScore;
        if (m_fScore > 0f)
        {
            m_nReaminBullet = m_specStage.nAddRound;
        }
        else
        {
            m_nReaminBullet = m_specStage.nLimitRound;
        }
        m_fLimitTime = m_specStage.nLimitTime;
        m_nGameRound = 0;
        for (int i = 0; i < m_fMyScore.Length; i++)
        {
            m_fMyScore[i] = 0f;
        }

        RefreshSingleBoard();

        SetChildActive("img_moa", true);
        m_vecTweenPositionTo = new Vector3(m_xAimTweenPosition.gameObject.transform.localPosition.x, m_xAimTweenPosition.transform.localPosition.y, m_xAimTweenPosition.gameObject.transform.localPosition.z);
        m_vecTweenPositionFrom = new Vector3(m_xAimTweenPosition.gameObject.transform.localPosition.x, m_xAimTweenPosition.gameObject.transform.localPosition.y - m_xAimTweenPosition.gameObject.GetComponent<UISprite>().localSize.y, m_xAimTweenPosition.gameObject.transform.localPosition.z);
        ResetTweenPosition();

        // This finish handler decides what happens after both the aim slide-in and the recoil
        // tween.
        m_xAimTweenPosition.AddOnFinished(new EventDelegate.Callback(WeaponEndTweenFunction));

        SCSingleton<AudioManager>.instance.PlayBgm(specStage.strBGMName);
        m_eSingleGameState = SCGAMEDEFINE.SingleGameState.READY;
    }

    /// <summary>
    /// Called whenever the aim tween ends. After recoil (player SHOT), it restores the slide-in
    /// endpoints and clears the drag. After a slide-in, it puts the player in READY, seeds the last
    /// touch position so the first drag has no jump, and turns the zoom on.
    /// </summary>
    public void WeaponEndTweenFunction()
    {
        if (m_ePlayerState == SCGAMEDEFINE.GamePlayerState.SHOT)
        {
            ResetTweenPosition();
            m_vecMove = Vector2.zero;
        }
        else
        {
            m_bIsAimMove = false;

            m_fOldPositionX = GetTouchPositionX();
            m_fOldPositionY = GetTouchPositionY();
            m_ePlayerState = SCGAMEDEFINE.GamePlayerState.READY;

            ZoomActive(true);
        }
    }

    /// <summary>
    /// Ticks since the countdown ended, in GetClientTick's units; 0 before that.
    /// </summary>
    public int GetLocalGameTick()
    {
        int nLocalTick = 0;
        if (m_nStartTick == 0)
        {
            nLocalTick = 0;
        }
        else
        {
            nLocalTick = SCSingleton<MainApp>.instance.GAMEDATA.GetClientTick() - m_nStartTick;
        }

        return nLocalTick;
    }

    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////
    public void TargetTweenPosition_EndTweenFunction_1()
    {
        TargetEndTweenFunction(0);
    }

    public void TargetTweenPosition_EndTweenFunction_2()
    {
        TargetEndTweenFunction(1);
    }

    public void TargetTweenPosition_EndTweenFunction_3()
    {
        TargetEndTweenFunction(2);
    }

    public void TargetTweenPosition_EndTweenFunction_4()
    {
        TargetEndTweenFunction(3);
    }

    public void TargetTweenPosition_EndTweenFunction_5()
    {
        TargetEndTweenFunction(4);
    }

    public void TargetTweenPosition_EndTweenFunction_6()
    {
        TargetEndTweenFunction(5);
    }

    public void TargetTweenPosition_EndTweenFunction_7()
    {
        TargetEndTweenFunction(6);
    }

    public void TargetTweenPosition_EndTweenFunction_8()
    {
        TargetEndTweenFunction(7);
    }

    public void TargetTweenPosition_EndTweenFunction_9()
    {
        TargetEndTweenFunction(8);
    }

    /// <summary>
    /// Called when a target finishes a movement leg. It moves to the next of up to six legs,
    /// wrapping to leg 0 after leg 5 or at the first zero-duration leg; on a wrap, a target with
    /// nDeleteFlag 1 is removed for good. Example: with durations 2, 3, 0, once leg 1 ends the path
    /// restarts at leg 0, or the target is removed.
    /// </summary>
    public void TargetEndTweenFunction(int nIndex)
    {
        if (m_xTargetList[nIndex].activeSelf)
        {
            int nTargetTweenPositionMoveIndex = m_nTargetTweenPositionMoveIndex[nIndex] + 1;
            bool bIsReset = false;
            bool bIsDelete = false;
            if (nTargetTweenPositionMoveIndex >= 6 || m_specTarget[nIndex].fMoveSec[nTargetTweenPositionMoveIndex] == 0f)
            {
                bIsReset = true;
                nTargetTweenPositionMoveIndex = 0;
            }

            if (bIsReset && m_specTarget[nIndex].nDeleteFlag == 1)
            {
                m_xTargetList[nIndex].SetActive(false);
                m_nTargetDeleteTick[nIndex] = -1;
                bIsDelete = true;
            }

            if (bIsDelete == false)
            {
                if (m_specTarget[nIndex].fMoveSec[nTargetTweenPositionMoveIndex] != 0)
                {
                    m_xTargetTweenPositionList[nIndex].from = m_xTargetTweenPositionList[nIndex].gameObject.transform.localPosition;
                    m_xTargetTweenPositionList[nIndex].to = new Vector3(m_specTarget[nIndex].fMoveX[nTargetTweenPositionMoveIndex], m_specTarget[nIndex].fMoveY[nTargetTweenPositionMoveIndex], m_xTargetTweenPositionList[nIndex].gameObject.transform.localPosition.z);
                    m_xTargetTweenPositionList[nIndex].duration = m_specTarget[nIndex].fMoveSec[nTargetTweenPositionMoveIndex];
                    m_xTargetTweenPositionList[nIndex].ResetToBeginning();
                    m_xTargetTweenPositionList[nIndex].PlayForward();
                    m_xTargetTweenPositionList[nIndex].enabled = true; ;

                    m_nTargetTweenPositionMoveIndex[nIndex] = nTargetTweenPositionMoveIndex;
                }
                else
                {
                    Debug.LogError(string.Format("TargetEndTweenFunction is ERROR!!!!!"));
                }
            }
        }
    }

    /// <summary>
    /// Restores the aim slide-in: from one sprite height below to the resting position in 0.3
    /// seconds.
    /// </summary>
    public void ResetTweenPosition()
    {
        m_xAimTweenPosition.to = m_vecTweenPositionTo;
        m_xAimTweenPosition.from = m_vecTweenPositionFrom;
        m_xAimTweenPosition.duration = 0.3f;
    }

    /// <summary>
    /// Finds the screen's objects once. These include nine target slots, img_target_1 to
    /// img_target_9, hidden with their counters at 0, plus the tween finish handlers, buttons, zoom
    /// cameras and board labels. UI that is shown later starts hidden here.
    /// </summary>
    public override void RegisterControl()
    {

        GameObject xObject = null;

        SetChildActive("img_aim", false);
        xObject = FindObject("img_aim");
        m_xAimTweenPosition = xObject.GetComponent<TweenPosition>();

        m_xBG = FindObject("img_bg");
        m_xBGTweenPosition = m_xBG.GetComponent<TweenPosition>();
        m_xShot = FindObject("img_shot");

        m_xTargetList = new GameObject[9];
        m_xTargetTweenPositionList = new TweenPosition[9];
        m_nTargetDeleteTick = new int[9];
        m_nTargetTweenPositionMoveIndex = new int[9];
        for (int i = 0; i < 9; i++)
        {
            m_xTargetList[i] = FindObject(string.Format("img_target_{0}", i + 1));
            m_xTargetList[i].SetActive(false);
            m_xTargetTweenPositionList[i] = m_xTargetList[i].GetComponent<TweenPosition>();
            m_nTargetDeleteTick[i] = 0;
            m_nTargetTweenPositionMoveIndex[i] = 0;
        }
        m_xTarget = m_xTargetList[0];

        m_xTargetTweenPositionList[0].AddOnFinished(new EventDelegate.Callback(TargetTweenPosition_EndTweenFunction_1));
        m_xTargetTweenPositionList[1].AddOnFinished(new EventDelegate.Callback(TargetTweenPosition_EndTweenFunction_2));
        m_xTargetTweenPositionList[2].AddOnFinished(new EventDelegate.Callback(TargetTweenPosition_EndTweenFunction_3));
        m_xTargetTweenPositionList[3].AddOnFinished(new EventDelegate.Callback(TargetTweenPosition_EndTweenFunction_4));
        m_xTargetTweenPositionList[4].AddOnFinished(new EventDelegate.Callback(TargetTweenPosition_EndTweenFunction_5));
        m_xTargetTweenPositionList[5].AddOnFinished(new EventDelegate.Callback(TargetTweenPosition_EndTweenFunction_6));
        m_xTargetTweenPositionList[6].AddOnFinished(new EventDelegate.Callback(TargetTweenPosition_EndTweenFunction_7));
        m_xTargetTweenPositionList[7].AddOnFinished(new EventDelegate.Callback(TargetTweenPosition_EndTweenFunction_8));
        m_xTargetTweenPositionList[8].AddOnFinished(new EventDelegate.Callback(TargetTweenPosition_EndTweenFunction_9));

        
        m_xMoveObjectTransform = FindObject("img_bg").transform;

        // The aim centre is read once; every shot is measured from this fixed point.
        m_fAimCenterPositionX = FindObject("img_aim").transform.localPosition.x;
        m_fAimCenterPositionY = FindObject("img_aim").transform.localPosition.y;

        xObject = FindObject("btn_option");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_option_onClick);
        }

        xObject = FindObject("btn_continue");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_continue_onClick);
        }

        xObject = FindObject("btn_leave");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_leave_onClick);
        }

        m_xSlider = FindObject("progressbar_state").GetComponent<UISlider>();

        m_alphaShotEffect = FindObject("img_user_shoot").GetComponent<TweenAlpha>();
        m_alphaShotEffect.AddOnFinished(new EventDelegate.Callback(UserEffectFinish));

        m_xZoomCamera = FindObject("zoom_camera");
        m_cameraZoom = m_xZoomCamera.GetComponent<Camera>();
        m_xZoomScopeCamera = FindObject("zoom_scope_camera");
        m_xZoomScopeCamera.SetActive(false);
        m_xZoomCamera.SetActive(false);

        m_xMOA = FindObject("img_moa_direction");
        m_labelMOA = FindLabelObject("label_moa_count");

        m_fAimTime = SCSingleton<GameController>.instance.nShotLimitSecond;

        m_vecShotPositionList = new Vector2[10];
        for (int i = 0; i < m_vecShotPositionList.Length; i++)
        {
            m_vecShotPositionList[i] = Vector2.zero;
        }

        m_xBGTweenPosition.enabled = false;

        SetChildActive("img_dragmark", false);
        SetChildActive("img_ready_1", false);
        SetChildActive("img_ready_2", false);
        SetChildActive("img_ready_3", false);
        SetChildActive("img_start", false);
        SetChildActive("btn_option", false);
        SetChildActive("progressbar_state", false);

        SetChildActive("img_moa", false);

        m_labelBoardRoundCount = FindLabelObject("label_single_board_roundcount");
        m_labelBoardPoint = FindLabelObject("label_single_board_point");
        m_labelBoardGoalText = FindLabelObject("label_single_board_goal_text");

        m_sprBoardPointGuage = FindSpriteObject("img_single_board_pointgage");

        // Index 0 is the third-place mark and index 2 the first-place mark, matching
        // nClearPoint[0] to nClearPoint[2].
        m_sprBoardPointMark = new UISprite[3];
        m_sprBoardPointMark[0] = FindSpriteObject("img_single_board_point_3rd");
        m_sprBoardPointMark[1] = FindSpriteObject("img_single_board_point_2nd");
        m_sprBoardPointMark[2] = FindSpriteObject("img_single_board_point_1st");

        m_xLimitTime = FindObject("img_limit_time");
        m_labelLimitTime = FindLabelObject("label_limit_time");
        m_xLimitTime.SetActive(false);

        m_listHitInfo.Clear();
    }

    /// <summary>
    /// Fills the board: remaining bullets, the score against the top clear point nClearPoint[2], a
    /// 400-wide gauge, and three marks placed along a 390-unit bar starting at -195.
    /// </summary>
    public void RefreshSingleBoard()
    {
        if (m_specStage != null)
        {
            m_labelBoardRoundCount.text = string.Format("{0}", m_nReaminBullet);
            m_labelBoardPoint.text = string.Format("{0:G7} / {1}", m_fScore, m_specStage.nClearPoint[2]);
            m_labelBoardGoalText.text = string.Format(SCSingleton<UIManager>.instance.GetGameString(900820124), m_specStage.nClearPoint[2]);

            // Example: a score of 45 against a top goal of 90 gives width 200; past the goal the
            // width stops at 400.
            m_sprBoardPointGuage.width = (int)(m_fScore / m_specStage.nClearPoint[2] * 400);
            if (m_sprBoardPointGuage.width > 400)
            {
                m_sprBoardPointGuage.width = 400;
            }

            for (int i = 0; i < 3; i++)
            {
                float fMarkPosX = -195;
                float fMarkTotalSizeX = System.Math.Abs(fMarkPosX * 2);
                // Example: clear points 30, 60 and 90 put the marks at -65, 65 and 195.
                float fMarkValue = fMarkPosX + ((float)m_specStage.nClearPoint[i] / m_specStage.nClearPoint[2] * fMarkTotalSizeX);
                m_sprBoardPointMark[i].transform.localPosition = new Vector3(fMarkValue, 0f, 0f);
            }
        }
    }

    public void ZoomActive(bool bActive)
    {
        // The zoom cameras are used only with sniper-type weapons, judged by the weapon spec
        // rather than by the stage.
        if (m_xZoomCamera != null && m_specUserWeapon.nType == (int)SCDEFINE.WeaponType.SNIPER)
        {
            m_xZoomScopeCamera.SetActive(bActive);
            m_xZoomCamera.SetActive(bActive);
        }
    }

    private void UserEffectFinish()
    {
        SetChildActive("img_user_shoot", false);
    }

    /// <summary>
    /// Leaves the stage. StopAllCoroutines on UIManager ends the countdown, timers and presentation
    /// started there, and CLOSE stops OnUpdate before the challenge scene message is sent.
    /// </summary>
    private void btn_leave_onClick()
    {
        SCSingleton<AudioManager>.instance.PlaySfx("ui_click_button");
        SetChildActive("Panel_pause", false);
        SCSingleton<UIManager>.instance.StopAllCoroutines();
        StopRemainTimeGuague();

        m_eSingleGameState = SCGAMEDEFINE.SingleGameState.CLOSE;
        SCSingleton<UIManager>.instance.SendUIEvent((uint)SceneMsgID.SCENE_MSG_MOVE_TO_CHALLENGE, null, null);
    }

    private void btn_continue_onClick()
    {
        SCSingleton<AudioManager>.instance.PlaySfx("ui_click_button");
        SetChildActive("Panel_pause", false);
    }

    public void btn_option_onClick()
    {
        SCSingleton<AudioManager>.instance.PlaySfx("ui_click_button");
        SetChildActive("Panel_pause", true);
    }

    /// <summary>
    /// Showing the aim replays the slide-in tween with its current endpoints and plays the reload
    /// sound; hiding it also hides the shot marker and calls GameManager.ResetMapSky.
    /// </summary>
    public void SetAimMove(bool bIsAimMove)
    {
        if (bIsAimMove)
        {
            SetChildActive("img_aim", true);

            m_xAimTweenPosition.ResetToBeginning();
            m_xAimTweenPosition.PlayForward();
            m_xAimTweenPosition.enabled = true;

            SCSingleton<AudioManager>.instance.PlaySfx(m_specUserWeapon.strReloadSoundName);
        }
        else
        {
            SetChildActive("img_aim", false);
            SetChildActive("img_shot", false);

            SCSingleton<GameManager>.instance.ResetMapSky();
        }
    }

    public Vector2 GetGameMOA()
    {
        return m_vecStageMOA;
    }

    /// <summary>
    /// A hit scoring above 0 shows the target close up with this bullet and up to ten earlier
    /// bullets on the same target index, then records the hit. Anything else, including a hit that
    /// scores 0, shows MISS and is not recorded.
    /// </summary>
    public void ShotDirection(T_GAME_HIT_INFO tHitInfo)
    {
        if (tHitInfo != null && tHitInfo.fScore > 0f)
        {
            SetChildActive("Panel_direct_shot", true);

            SetObjectPosition("img_target_direct_shot", 0, 0);
            SetSpriteName("img_target_direct_shot", tHitInfo.strTargetName);

            // Hit offsets are divided by the target's scale to give positions on the unscaled
            // target image.
            float fHitPositionX = tHitInfo.fHitPositionX * (1f / tHitInfo.fTargetScale); ;
            float fHitPositionY = tHitInfo.fHitPositionY * (1f / tHitInfo.fTargetScale); ;

            SetObjectPosition("img_shot_direct_shot", fHitPositionX, fHitPositionY);
            SetSpriteName("img_shot_direct_shot", "bullet_user");

            SetChildActive("img_notice", true);
            SetObjectPosition("label_notice", 0, -180f);
            SetLabelText("label_notice", string.Format("{0:F1}", tHitInfo.fScore));

            for (int i = 0; i < 10; i++)
            {
                SetChildActive(string.Format("img_shot_direct_shot_old_{0}", i), false);
            }

            // Earlier holes fill old_0, old_1 and onward in order; a missing object is skipped
            // without using up a slot.
            int nOldShotCount = 0;
            for (int i = 0; i < m_listHitInfo.Count; i++)
            {
                if (m_listHitInfo[i].nTargetIndex == tHitInfo.nTargetIndex)
                {
                    GameObject xObject = FindObject(string.Format("img_shot_direct_shot_old_{0}", nOldShotCount));
                    if (xObject != null)
                    {
                        nOldShotCount += 1;

                        xObject.SetActive(true);
                        xObject.transform.localPosition = new Vector3(m_listHitInfo[i].fHitPositionX * (1f / m_listHitInfo[i].fTargetScale), m_listHitInfo[i].fHitPositionY * (1f / m_listHitInfo[i].fTargetScale), xObject.transform.localPosition.z);
                        xObject.GetComponent<UISprite>().spriteName = "bullet_user";

                        if (nOldShotCount >= 10)
                        {
                            break;
                        }
                    }
                }
            }

            // The hit is recorded after drawing, so the current hit is not drawn twice.
            m_listHitInfo.Add(tHitInfo);

            SetObjectPosition("img_target_direct_shot", 0, -fHitPositionY);

            if (tHitInfo.fScore >= 8)
            {
                SCSingleton<AudioManager>.instance.PlaySfx("efs_cheer");
            }
            else
            {
                SCSingleton<AudioManager>.instance.PlaySfx("efs_picnic");
            }
        }
        else
        {
            SetChildActive("img_notice", true);
            SetObjectPosition("label_notice", 0, 0);
            SetLabelText("label_notice", string.Format("MISS!"));
            SetChildActive("img_dragmark", false);
        }
    }

    /// <summary>
    /// Stops the aim timer and hides its bar and notice; m_currentRoutine is left as it was.
    /// </summary>
    public void StopRemainTimeGuague()
    {
        if (m_currentRoutine != null)
        {
            SCSingleton<UIManager>.instance.StopCoroutine(m_currentRoutine);
        }

        SetChildActive("progressbar_state", false);
        SetChildActive("img_notice", false);
    }

    /// <summary>
    /// Recoil: the aim drops 60 units back to its place in 0.1 s, and the background slides 60
    /// units down in 0.25 s. The muzzle sprite fades by its alpha tween, and the end of that tween
    /// hides it via UserEffectFinish.
    /// </summary>
    public void PlayShotReactionEffect()
    {
        m_xAimTweenPosition.to = m_xAimTweenPosition.gameObject.transform.localPosition;
        m_xAimTweenPosition.from = m_xAimTweenPosition.gameObject.transform.localPosition + new Vector3(0f, 60f, 0f);
        m_xAimTweenPosition.duration = 0.1f;
        m_xAimTweenPosition.ResetToBeginning();
        m_xAimTweenPosition.PlayForward();
        m_xAimTweenPosition.enabled = true;

        m_xBGTweenPosition.to = new Vector3(m_xBG.transform.localPosition.x, m_xBG.transform.localPosition.y - 60f, m_xBG.transform.localPosition.z);
        m_xBGTweenPosition.from = m_xBG.transform.localPosition;
        m_xBGTweenPosition.duration = 0.25f;
        m_xBGTweenPosition.ResetToBeginning();
        m_xBGTweenPosition.PlayForward();
        m_xBGTweenPosition.enabled = true;
        
        SetChildActive("img_user_shoot", true);
        m_alphaShotEffect.ResetToBeginning();
        m_alphaShotEffect.PlayForward();

        SCSingleton<AudioManager>.instance.PlaySfx(m_specUserWeapon.strShotSoundName);
    }

    /// <summary>
    /// Whole-stage clock. It counts m_fLimitTime seconds down on the label, shows the time-out
    /// notice, and after three seconds hides the aim and sets END, whatever round is in progress.
    /// </summary>
    private IEnumerator CoroutineLimitTimeDirection()
    {
        System.DateTime EndDate = System.DateTime.UtcNow.AddSeconds(m_fLimitTime);
        // DateTime ticks are 100 ns, so dividing by 10,000,000 gives seconds.
        long longGapTick = EndDate.Ticks - System.DateTime.UtcNow.Ticks;

        while (longGapTick > 0)
        {
            longGapTick = EndDate.Ticks - System.DateTime.UtcNow.Ticks;
            float fValue = longGapTick / 10000000f;

            if (fValue < 0f)
            {
                fValue = 0f;
            }

            m_labelLimitTime.text = string.Format("{0:F3}", fValue);

            yield return null;
        }

        SCSingleton<AudioManager>.instance.StopLoopSfx();

        SetChildActive("img_notice", true);
        SetLabelText("label_notice", "Game Total Time Out!!!");
        SetChildActive("img_dragmark", false);

        yield return new WaitForSeconds(3f);

        m_bIsAimMove = false;
        SetAimMove(m_bIsAimMove);
        StopRemainTimeGuague();
        m_currentRoutine = null;
        m_eSingleGameState = SCGAMEDEFINE.SingleGameState.END;
        m_ePlayerState = SCGAMEDEFINE.GamePlayerState.WAIT;
        m_vecMove = Vector2.zero;

        yield return null;
    }

    /// <summary>
    /// Per-round aim timer. The bar shows remaining time over total time; the normal heartbeat
    /// plays above 40% and the fast one below. On timeout it shows a notice; after three seconds it
    /// hides the aim and, if still PLAYING, sets SHOT, so the round's bullet is spent unfired.
    /// </summary>
    private IEnumerator SetRemainTimeGague()
    {
        System.DateTime EndDate = System.DateTime.UtcNow.AddSeconds(m_fAimTime);
        long longGapTick = EndDate.Ticks - System.DateTime.UtcNow.Ticks;

        while (longGapTick > 0)
        {
            longGapTick = EndDate.Ticks - System.DateTime.UtcNow.Ticks;
            float fValue = longGapTick / 10000000f;
            m_xSlider.value = fValue / m_fAimTime;

            if (fValue < 0f)
            {
                fValue = 0f;
            }

            if (m_xSlider.value > 0.4f)
            {
                SCSingleton<AudioManager>.instance.PlaySfxLoop("efs_Heartbeat_normal_Loop");
            }
            else if (m_xSlider.value > 0f)
            {    
                SCSingleton<AudioManager>.instance.PlaySfxLoop("efs_Heartbeat_fast_Loop");
            }

            SetLabelText("txt_state", string.Format("{0:F3}", fValue));

            yield return null;
        }

        SCSingleton<AudioManager>.instance.StopLoopSfx();

        SetChildActive("img_notice", true);
        SetLabelText("label_notice", "Time Out!!!");
        SetChildActive("img_dragmark", false);
        SetChildActive("progressbar_state", false);

        yield return new WaitForSeconds(3f);

        m_bIsAimMove = false;
        SetAimMove(m_bIsAimMove);
        m_currentRoutine = null;
        // Once the time limit has set END, the timeout spends no round.
        if (m_eSingleGameState == SCGAMEDEFINE.SingleGameState.PLAYING)
            m_eSingleGameState = SCGAMEDEFINE.SingleGameState.SHOT;
        m_ePlayerState = SCGAMEDEFINE.GamePlayerState.WAIT;
        m_vecMove = Vector2.zero;

        yield return null;
    }

    /// <summary>
    /// With a target texture, the red channel of the pixel at the hit offset from the image centre
    /// (in unscaled units) gives the score. For example, red 0.5 gives floor(54.5)/10 = 5.4, and
    /// full red gives 10.9. Without a texture, each 1.5 units of distance costs 0.1 point.
    /// </summary>
    public float GetScore(T_GAME_HIT_INFO tHitInfo)
    {
        float fPoint = 0f;
        Texture2D xTexture2D = SCSingleton<GameManager>.instance.GetTargetTexture(tHitInfo.strTargetName);
        if (xTexture2D != null)
        {
            int nTargetPositionX = (int)(tHitInfo.fHitPositionX * (1f / tHitInfo.fTargetScale));
            int nTargetPositionY = (int)(tHitInfo.fHitPositionY * (1f / tHitInfo.fTargetScale));
            fPoint = Mathf.Floor(xTexture2D.GetPixel(xTexture2D.width / 2 + nTargetPositionX, xTexture2D.height / 2 + nTargetPositionY).r * 109f) / 10f;
        }
        else
        {
            // Example: a distance of 7 gives 11 - floor(4.67)/10 = 10.6, and 30 gives 9.0.
            // Anything within 5 gives 10.9, and 165 or more gives 0.
            float fDistance = Vector2.Distance(Vector2.zero, new Vector2(tHitInfo.fHitPositionX, tHitInfo.fHitPositionY)) * (1f / tHitInfo.fTargetScale);
            if (fDistance <= 5.0f)
            {
                fPoint = 10.9f;
            }
            else
            {
                fPoint = (11.0f - Mathf.Floor(fDistance / 15.0f * 10.0f) / 10.0f);
            }

            if (fPoint < 0f)
            {
                fPoint = 0f;
            }
        }

        return fPoint;
    }

    public void PlaySound(float fScore)
    {
        // Same 8-point threshold as ShotDirection: the cheer plays at 8 or more.
        if (fScore >= 8f)
        {
            SCSingleton<AudioManager>.instance.PlaySfx("efs_cheer");
        }
        else
        {
            SCSingleton<AudioManager>.instance.PlaySfx("efs_picnic");
        }
    }

    /// <summary>
    /// The touch helpers read only the first touch; with no touch they report false or a position
    /// of 0.
    /// </summary>
    private bool GetTouchEndCheck()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                return true;
            }

            return false;
        }

        return false;
    }

    private bool GetTouchPushCheck()
    {
        if (Input.touchCount > 0)
        {
            Touch xTouch = Input.GetTouch(0);
            if (xTouch.phase == TouchPhase.Stationary || xTouch.phase == TouchPhase.Moved)     // 터치는 시작터치, 시프터치, 무브터치, 정지터치, 취소터치가 존재한다.
            {
                return true;
            }

            return false;
        }

        return false;
    }

    private bool GetTouchStartCheck()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)     // 터치는 시작터치, 시프터치, 무브터치, 정지터치, 취소터치가 존재한다.
            {
                return true;
            }

            return false;
        }

        return false;
    }

    private float GetTouchPositionX()
    {
        if (Input.touchCount > 0)
        {
            return Input.GetTouch(0).position.x;
        }

        return 0f;
    }

    private float GetTouchPositionY()
    {
        if (Input.touchCount > 0)
        {
            return Input.GetTouch(0).position.y;
        }

        return 0f;
    }
}
