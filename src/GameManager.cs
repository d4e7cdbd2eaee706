/*
 * Runs one shooting match against an NPC on the UITestGame screen, through a state machine that
 * Update drives every frame: setup, then either a scripted tutorial or a 3-2-1 countdown, then
 * alternating turns. On the player's turn, touch drags move a background image under a fixed aim
 * with momentum, and lifting the finger fires. On the NPC turn, a step counter picks a target
 * score, steers the same background with synthetic touch positions, and fires. The UI scores each
 * shot; timed coroutines then advance the turn and round counters, may grant a one-time chance
 * round after a zero score, and end the game once either side passes the maximum round count.
 * SetInitGameManager must run before the state leaves CLOSE, because nearly every path uses the UI
 * it caches.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : SCSingleton<GameManager>
{
    /// <summary>
    /// Update dispatches on this value every frame, and CLOSE makes Update do nothing. Handlers
    /// that start a coroutine first set WAIT or CLOSE, so Update does not start the same work again
    /// on the next frame.
    /// </summary>
    private SCGAMEDEFINE.GameState      m_eGameState                    = SCGAMEDEFINE.GameState.CLOSE;
    private bool                        m_bIsTutorial                   = false;
    /// <summary>
    /// Index of the next tutorial branch to run. Each branch increments it on entry, and
    /// SetNextTurn steps it back by one to replay a step after a zero-score shot.
    /// </summary>
    private int                         m_nTutorialStep                 = 0;
    /// <summary>
    /// Moves from WAIT to READY in EndTweenFunction, then to SHOT when a shot fires; SetNextTurn,
    /// SkipTurn and ResetRound return it to WAIT.
    /// </summary>
    private SCGAMEDEFINE.GamePlayerState   m_ePlayerState                  = SCGAMEDEFINE.GamePlayerState.WAIT;
    private SCGAMEDEFINE.GameTurn          m_enumTurnFlag                  = SCGAMEDEFINE.GameTurn.MY_TURN;
    /// <summary>
    /// Set in NPC step 3. Once the NPC has made more than CHANGE_TARGET_MOVECOUNT moves, it steers
    /// toward TARGET_POSITION minus this gap instead of TARGET_POSITION itself.
    /// </summary>
    private Vector2                     m_vecEnemyTargetGap             = Vector2.zero;     // NPC 오차 발생값 계산
    private Vector2                     m_vecTurnMOA                    = Vector2.zero;     // 턴이 바뀌기전의 장탄 위치값 변수화
    private GameObject                  m_objGame                       = null;
    private BoxCollider                 m_boxTarget                     = null;
    private UITestGame                  m_xGame                         = null;
    /// <summary>
    /// True while an aim run is under way, for the player after the first push or for the NPC from
    /// step 2. Every change is mirrored to the UI through SetAimMove.
    /// </summary>
    private bool                        m_bIsAimMove                    = false;
    private Transform                   m_xMoveObjectTransform          = null;
    /// <summary>
    /// Touch position from the previous MoveControl call. MoveControl adds old minus new to the
    /// momentum, so this must hold the current touch before the first drag; otherwise the first
    /// frame jumps.
    /// </summary>
    private float                       m_fOldPositionX                 = 0f;
    private float                       m_fOldPositionY                 = 0f;
    private float                       m_fBGSizeX                      = 0f;
    private float                       m_fBGSizeY                      = 0f;
    /// <summary>
    /// Local positions of img_aim and img_enemy_aim cached at init. ProcessShot turns them into a
    /// shot point on the background.
    /// </summary>
    private float                       m_fAimCenterPositionX           = 0f;
    private float                       m_fAimCenterPositionY           = 0f;
    private float                       m_fEnemyAimCenterPositionX      = 0f;
    private float                       m_fEnemyAimCenterPositionY      = 0f;
    private Dictionary<string, Texture2D>m_dicTargetTexture             = new Dictionary<string, Texture2D>();
    private GameObject                  m_BackGroundPrefab              = null;
    /// <summary>
    /// Radius around the NPC's steering target within which step 4 may stop and shoot. It is scaled
    /// by fTargetScale.
    /// </summary>
    private float                       m_fRandomDistance               = 0f;
    /// <summary>
    /// NPC turn step counter running from 0 to 7. ChangeTurn sets it to 2 on entering the NPC turn,
    /// and step 7 resets it to 0.
    /// </summary>
    private int                         m_nOtherStep                    = 0;
    private int                         m_nOtherDelay                   = 0;
    /// <summary>
    /// Number of NPC step-4 frames this turn. Step 3 sets it to 0, so the first step-4 frame sees
    /// 1.
    /// </summary>
    private int                         m_nOtherMoveCount               = 1;
    /// <summary>
    /// Accumulated drag momentum. MoveControl clamps each axis to ±fMaxValue, and shots, skips and
    /// resets zero it.
    /// </summary>
    private Vector2                     m_vecMove                       = Vector2.zero;     // 타겟 이동값
    /// <summary>
    /// Vector2.zero means there is no temporary target, so a temporary target exactly at the origin
    /// would count as none.
    /// </summary>
    private Vector2                     m_vecTempTarget                 = Vector2.zero;     // 상하 흔들림 임시 타겟값
    private float                       m_fTargetScore                  = 0f;
    private int                         m_nUserRound                    = 0;                // 플레이어 라운드 수
    private int                         m_nEnemyRound                   = 0;                // NPC 라운드 수
    private SPEC_SCWEAPONITEM           m_specUserWeapon                = null;
    private SPEC_SCWEAPONITEM           m_specEnemyWeapon               = null;
    public GameObject                   m_xMapSky                       = null;
    /// <summary>
    /// The side that opened the match. ResetRound uses it to rewind to the start of a round.
    /// </summary>
    private SCGAMEDEFINE.GameTurn          m_eStartTurn                    = SCGAMEDEFINE.GameTurn.MY_TURN;
    private bool                        m_bDoubleReward                 = false;
    /// <summary>
    /// Zero means the chance round has not been used. ProcessChance stores the current round here,
    /// and SetChanceDisAble stores 100; any nonzero value stops SetNextTurn from granting another
    /// chance.
    /// </summary>
    private int                         m_nChanceRound                  = 0;
    /// <summary>
    /// Counts player shots only, because ProcessShot increments it on MY_TURN. SetInitGameManager
    /// resets it.
    /// </summary>
    private int                         m_nUseDurability                = 0;
    /// <summary>
    /// Set while pausing during UITestGame; the next OnApplicationPause call sees it and ends the
    /// game.
    /// </summary>
    private bool                        m_bGamePause                    = false;

    /// <summary>
    /// Lets outside code change the state directly. Within this class, only this method, ResetRound
    /// and the tutorial steps put the game into PLAYING.
    /// </summary>
    public void SetGameState(SCGAMEDEFINE.GameState eGameState)
    {
        m_eGameState = eGameState;
    }

    public SCGAMEDEFINE.GameState GetGameState()
    {
        return m_eGameState;
    }

    public SCGAMEDEFINE.GameTurn GetTurnFlag()
    {
        return m_enumTurnFlag;
    }

    public SCGAMEDEFINE.GameTurn GetStartTurn()
    {
        return m_eStartTurn;
    }

    public bool GetDoubleReward()
    {
        return m_bDoubleReward;
    }

    public void SetDoubleReward(bool bDoubleReward)
    {
        m_bDoubleReward = bDoubleReward;
    }

    public int GetChanceRound()
    {
        return m_nChanceRound;
    }

    public int GetUseDurability()
    {
        return m_nUseDurability;
    }

    /// <summary>
    /// A pause while UITestGame is the current UI only sets the flag. The following call, normally
    /// the resume, finds the flag set and ends the game as a user choice. The tutorial ignores
    /// pauses entirely.
    /// </summary>
    void OnApplicationPause(bool bPause)
    {
        if (m_bIsTutorial == true)
            return;

        if (m_bGamePause == true)
        {
            m_bGamePause = false;
            EndGame(true);
        }

        if (bPause == true)
        {
            if(SCSingleton<UIManager>.instance.CurrentUI() is UITestGame)
            {
                m_bGamePause = true;
            }
        }
    }

    public int GetUserRound()
    {
        return m_nUserRound;
    }

    public int GetEnemyRound()
    {
        return m_nEnemyRound;
    }

    /// <summary>
    /// Moves the NPC step machine on by one. Step 6 in NPCProcess only counts frames, and within
    /// this class this call is what advances it to step 7.
    /// </summary>
    public void AddStep()
    {
        m_nOtherStep = m_nOtherStep + 1;
    }

    /// <summary>
    /// Adds a BoxCollider to this object and keeps a reference to it; StartGame later sizes it.
    /// Then caches every Texture2D under the Resources folder "Target", keyed by asset name.
    /// </summary>
    void Awake()
    {
        gameObject.AddComponent<BoxCollider>();
        m_boxTarget = gameObject.GetComponent<BoxCollider>();

        // 타겟 이미지 캐싱
        m_dicTargetTexture.Clear();
        Texture2D[] txAry = Resources.LoadAll<Texture2D>("Target");
        foreach (Texture2D txTexture in txAry)
        {
            // Dictionary.Add throws if two loaded textures share a name.
            m_dicTargetTexture.Add(txTexture.name, txTexture);
        }
    }

    /// <summary>
    /// Returns the cached texture, or null when no loaded texture has that name.
    /// </summary>
    public Texture2D GetTargetTexture(string strName)
    {
        if (m_dicTargetTexture.ContainsKey(strName) == true)
        {
            return m_dicTargetTexture[strName];
        }

        return null;
    }

    /// <summary>
    /// Must run before Update leaves CLOSE. It binds the UITestGame instance that almost every
    /// method calls, clears per-match flags and counters, and sets INIT so the next Update builds
    /// the world through StartGame.
    /// </summary>
    public void SetInitGameManager(bool bIsTutorial)
    {
        m_bIsTutorial = bIsTutorial;
        m_nTutorialStep = 0;
        m_xGame = SCSingleton<UIManager>.instance.GetUI("UITestGame") as UITestGame;
        m_nUseDurability = 0;

        // 플레이 준비 시작
        m_eGameState = SCGAMEDEFINE.GameState.INIT;
        m_ePlayerState = SCGAMEDEFINE.GamePlayerState.WAIT;

        // 에임 이동 초기화
        m_bIsAimMove = false;

        // 2배 보상 고정 비활성화
        m_bDoubleReward = false;

        // 찬스턴 고정 비활성화
        m_nChanceRound = 0;

        // 에임 위치 초기화
        m_fAimCenterPositionX = m_xGame.FindObject("img_aim").transform.localPosition.x;
        m_fAimCenterPositionY = m_xGame.FindObject("img_aim").transform.localPosition.y;

        m_bGamePause = false;

        // Outside the tutorial the NPC aim center is also cached; ProcessShot reads it for
        // OTHER_TURN shots.
        if (bIsTutorial == false)
        {
            m_fEnemyAimCenterPositionX = m_xGame.FindObject("img_enemy_aim").transform.localPosition.x;
            m_fEnemyAimCenterPositionY = m_xGame.FindObject("img_enemy_aim").transform.localPosition.y;
        }
    }

    /// <summary>
    /// The state checks are separate ifs, not else-ifs, so a state set by one handler is handled in
    /// the same frame. For example, INIT runs StartGame, which sets READY, and the countdown then
    /// starts in that same Update.
    /// </summary>
    void Update()
    {
        if (m_eGameState == SCGAMEDEFINE.GameState.CLOSE)
        {
            return;
        }

        if (m_eGameState == SCGAMEDEFINE.GameState.INIT)
        {
            StartGame();
        }

        if (m_eGameState == SCGAMEDEFINE.GameState.TUTORIAL)
        {
            TutorialProgress();
        }

        // CoroutineReadyDirection sets CLOSE before its first yield, so the countdown starts only
        // once.
        if (m_eGameState == SCGAMEDEFINE.GameState.READY)
        {
            StartCoroutine(CoroutineReadyDirection());
        }

        // Input and NPC steering run only in PLAYING.
        if (m_eGameState != SCGAMEDEFINE.GameState.PLAYING)
        {
            return;
        }

        ProcessControl();

        // NPCProcess runs after ProcessControl. During the NPC turn, touches only move the rival
        // pointer and never steer.
        if (m_enumTurnFlag != SCGAMEDEFINE.GameTurn.MY_TURN)
        {
            NPCProcess();
        }
    }

    /// <summary>
    /// One branch runs per entry into the TUTORIAL state. Each branch increments the step, and most
    /// set WAIT and start a coroutine that later restores TUTORIAL or PLAYING. After step 6 the
    /// step is 7, and no branch matches it.
    /// </summary>
    private void TutorialProgress()
    {
        if (m_nTutorialStep == 0)
        {
            m_nTutorialStep = m_nTutorialStep + 1;
            m_xGame.SetLabelText("label_tutorial_guide", SCSingleton<UIManager>.instance.GetGameString(900820119));
            m_xGame.SetLabelText("label_tutorial_next", SCSingleton<UIManager>.instance.GetGameString(900820120));
            m_eGameState = SCGAMEDEFINE.GameState.WAIT;
            StartCoroutine(CoroutineTutorialStep0());
        }
        else if (m_nTutorialStep == 1)
        {
            m_nTutorialStep = m_nTutorialStep + 1;
            m_eGameState = SCGAMEDEFINE.GameState.WAIT;

            // 1라운드 카운팅
            m_eStartTurn = SCGAMEDEFINE.GameTurn.MY_TURN;
            m_enumTurnFlag = SCGAMEDEFINE.GameTurn.MY_TURN;
            m_nUserRound = 1;
            m_nEnemyRound = 0;
            m_nOtherStep = 0;
            StartCoroutine(m_xGame.SetTurn(m_enumTurnFlag, 1));
        }
        else if (m_nTutorialStep == 2)
        {
            m_nTutorialStep = m_nTutorialStep + 1;
            // Step 2 hands control to the player at once. After the shot, SetNextTurn sets
            // TUTORIAL again, which leads to step 3.
            m_eGameState = SCGAMEDEFINE.GameState.PLAYING;
            m_xGame.SetLabelText("label_tutorial_notice", SCSingleton<UIManager>.instance.GetGameString(900820105));
            m_xGame.SetChildActive("img_tutorial_retry", false);
            m_xGame.SetChildActive("btn_tutorial_guide", true);
        }
        else if (m_nTutorialStep == 3)
        {
            // Resets the counters to the player's first round before the two target rounds shown
            // by the round icons.
            m_nUserRound = 1;
            m_nEnemyRound = 0;
            m_nTutorialStep = m_nTutorialStep + 1;
            m_eGameState = SCGAMEDEFINE.GameState.WAIT;
            StartCoroutine(CoroutineTutorialStep3());
        }
        else if (m_nTutorialStep == 4)
        {
            m_nTutorialStep = m_nTutorialStep + 1;
            m_eGameState = SCGAMEDEFINE.GameState.WAIT;
            StartCoroutine(CoroutineTutorialStep4());
        }
        else if (m_nTutorialStep == 5)
        {
            m_nTutorialStep = m_nTutorialStep + 1;
            m_eGameState = SCGAMEDEFINE.GameState.WAIT;
            // Marks the first tutorial round icon as done before step 5 runs.
            m_xGame.SetSpriteName("img_tutorial_round_1", "ui_tut_icon_target_on");
            StartCoroutine(CoroutineTutorialStep5());
        }
        else if (m_nTutorialStep == 6)
        {
            m_nTutorialStep = m_nTutorialStep + 1;
            m_eGameState = SCGAMEDEFINE.GameState.WAIT;
            m_xGame.SetSpriteName("img_tutorial_round_2", "ui_tut_icon_target_on");
            StartCoroutine(CoroutineTutorialStep6());
        }
    }

    /// <summary>
    /// Shows a notice, waits 5 s, then shows the next text and the next button. It does not change
    /// the state, so the tutorial stays in WAIT.
    /// </summary>
    private IEnumerator CoroutineTutorialStep6()
    {
        m_xGame.SetLabelText("label_tutorial_notice", SCSingleton<UIManager>.instance.GetGameString(900820088));
        yield return new WaitForSeconds(5.0f);
        m_xGame.SetLabelText("label_tutorial_notice", SCSingleton<UIManager>.instance.GetGameString(900820089));
        m_xGame.SetChildActive("btn_tutorial_next", true);
        yield return   null;
    }

    /// <summary>
    /// Sets a fixed tutorial MOA and shows it, then after 3 s lets the player shoot again by
    /// setting PLAYING.
    /// </summary>
    private IEnumerator CoroutineTutorialStep5()
    {
        m_xGame.SetLabelText("label_tutorial_notice", SCSingleton<UIManager>.instance.GetGameString(900820087));
        m_xGame.SetTutorialMoa(-9f, 0f);
        m_xGame.SetChildActive("img_moa", true);
        yield return new WaitForSeconds(3.0f);
        m_xGame.SetChildActive("img_tutorial_retry", false);
        m_xGame.SetChildActive("btn_tutorial_guide", true);
        m_eGameState = SCGAMEDEFINE.GameState.PLAYING;
        yield return null;
    }

    /// <summary>
    /// Same as step 5 but with a different tutorial MOA offset.
    /// </summary>
    private IEnumerator CoroutineTutorialStep4()
    {
        m_xGame.SetLabelText("label_tutorial_notice", SCSingleton<UIManager>.instance.GetGameString(900820087));
        m_xGame.SetTutorialMoa(6f, 0f);
        m_xGame.SetChildActive("img_moa", true);
        yield return new WaitForSeconds(3.0f);
        m_xGame.SetChildActive("img_tutorial_retry", false);
        m_xGame.SetChildActive("btn_tutorial_guide", true);
        m_eGameState = SCGAMEDEFINE.GameState.PLAYING;
        yield return null;
    }

    /// <summary>
    /// Shows a notice for 5 s, reveals both round icons, and sets TUTORIAL so step 4 runs next.
    /// </summary>
    private IEnumerator CoroutineTutorialStep3()
    {
        m_xGame.SetLabelText("label_tutorial_notice", SCSingleton<UIManager>.instance.GetGameString(900820086));
        yield return new WaitForSeconds(5.0f);
        m_xGame.SetChildActive("img_tutorial_round_1", true);
        m_xGame.SetChildActive("img_tutorial_round_2", true);
        m_eGameState = SCGAMEDEFINE.GameState.TUTORIAL;
        yield return null;
    }

    /// <summary>
    /// Hides the tutorial controls and icons, shows the intro notice for 5 s, then sets TUTORIAL so
    /// step 1 runs.
    /// </summary>
    private IEnumerator CoroutineTutorialStep0()
    {
        m_xGame.SetChildActive("widget_tutorial", true);
        m_xGame.SetChildActive("img_tutorial_round_1", false);
        m_xGame.SetChildActive("img_tutorial_round_2", false);
        m_xGame.SetChildActive("btn_tutorial_next", false);
        m_xGame.SetChildActive("btn_tutorial_guide", false);
        m_xGame.SetChildActive("img_tutorial_retry", false);
        m_xGame.SetLabelText("label_tutorial_notice", SCSingleton<UIManager>.instance.GetGameString(900820083));
        yield return new WaitForSeconds(5.0f);
        m_eGameState = SCGAMEDEFINE.GameState.TUTORIAL;
        yield return null;
    }

    /// <summary>
    /// Shows the 3, 2 and 1 images one second apart, each with its sound, then hands off to the
    /// start direction.
    /// </summary>
    private IEnumerator CoroutineReadyDirection()
    {
        m_eGameState = SCGAMEDEFINE.GameState.CLOSE;
        m_xGame.SetChildActive("img_ready_1", false);
        m_xGame.SetChildActive("img_ready_2", false);
        m_xGame.SetChildActive("img_ready_3", true);
        SCSingleton<AudioManager>.instance.PlaySfx("3");

        yield return new WaitForSeconds(1.0f);
        m_xGame.SetChildActive("img_ready_1", false);
        m_xGame.SetChildActive("img_ready_2", true);
        m_xGame.SetChildActive("img_ready_3", false);
        SCSingleton<AudioManager>.instance.PlaySfx("2");

        yield return new WaitForSeconds(1.0f);
        m_xGame.SetChildActive("img_ready_1", true);
        m_xGame.SetChildActive("img_ready_2", false);
        m_xGame.SetChildActive("img_ready_3", false);
        SCSingleton<AudioManager>.instance.PlaySfx("1");

        yield return new WaitForSeconds(1.0f);
        StartCoroutine(CoroutineReadyFinishDirection());
        yield return null;
    }

    /// <summary>
    /// After showing the start image for 1 s, picks who opens the match and starts the turn display
    /// for round 1.
    /// </summary>
    private IEnumerator CoroutineReadyFinishDirection()
    {
        m_xGame.SetChildActive("img_ready_1", false);
        m_xGame.SetChildActive("img_ready_2", false);
        m_xGame.SetChildActive("img_ready_3", false);
        m_xGame.SetChildActive("img_start", true);
        SCSingleton<AudioManager>.instance.PlaySfx("count_start");

        yield return new WaitForSeconds(1.0f);
        // Random.Range with ints excludes the maximum, so this gives 1 to 9. Values 1 to 5 let the
        // player start, which is a 5 in 9 chance.
        int nRandomValue = UnityEngine.Random.Range(1, 10);
        if (nRandomValue < 6)
        {
            m_eStartTurn = SCGAMEDEFINE.GameTurn.MY_TURN;
            m_enumTurnFlag = SCGAMEDEFINE.GameTurn.MY_TURN;
            m_nUserRound = 1;
            m_nEnemyRound = 0;
            m_nOtherStep = 0;

            StartCoroutine(m_xGame.SetTurn(m_enumTurnFlag, 1));
        }
        else
        {
            m_eStartTurn = SCGAMEDEFINE.GameTurn.OTHER_TURN;
            m_enumTurnFlag = SCGAMEDEFINE.GameTurn.OTHER_TURN;
            m_nUserRound = 0;
            m_nEnemyRound = 1;
            // Step 2 skips NPCProcess step 1, so the world built by StartGame is not rebuilt for
            // the first NPC turn.
            m_nOtherStep = 2;

            StartCoroutine(m_xGame.SetTurn(m_enumTurnFlag, 1));
        }

        m_xGame.SetChildActive("btn_option", true);
        m_xGame.SetChildActive("img_start", false);
        yield return null;
    }

    /// <summary>
    /// Zero-based index of the current round across both sides. A player-first match gives index 0
    /// for (user 1, enemy 0) and index 1 after ChangeTurn makes it (1, 1).
    /// </summary>
    public int GetRoundArrayIndex()
    {
        return m_nUserRound + m_nEnemyRound - 1;
    }

    /// <summary>
    /// One step per frame during the NPC turn. Step 1 rebuilds the world, step 2 starts the aim,
    /// step 3 picks a score and steering target, step 4 steers frame by frame, step 5 fires, step 6
    /// waits, and step 7 ends the turn.
    /// </summary>
    private void NPCProcess()
    {
        // Runs StartGame again, which instantiates another world prefab and sets the state to
        // TUTORIAL or READY.
        if(m_nOtherStep == 1)
        {
            StartGame();
            StartCoroutine(m_xGame.SetTurn(SCGAMEDEFINE.GameTurn.OTHER_TURN, m_nEnemyRound));
            m_nOtherStep = m_nOtherStep + 1;
        }
        else if(m_nOtherStep == 2)
        {
            // Starts the aim run; the next frame goes to target selection.
            m_bIsAimMove = true;
            m_xGame.SetAimMove(m_bIsAimMove, m_enumTurnFlag);
            m_nOtherStep = m_nOtherStep + 1;
        }
        else if(m_nOtherStep == 3)
        {
            // Clears the synthetic touch origin and the move counter before steering starts.
            m_fOldPositionX = 0f;
            m_fOldPositionY = 0f;
            m_nOtherMoveCount = 0;

            // A nonzero recorded score for this round is used as is; otherwise a score is drawn in
            // tenths between nMinValue and nMaxValue.
            float fScore = SCSingleton<MainApp>.instance.GAMEDATA.GetGameRecordRoundScore(m_nEnemyRound);
            if (fScore == 0f)
            {
                int nMinValue = 0;
                int nMaxValue = 109;
                int nContinuousResult = SCSingleton<MainApp>.instance.GAMEDATA.GetContinuousResult();
                // At user level 3 or below, the NPC aims up to 2.0 points under the player's last
                // score, or at 6.0 to 10.8 when that score is 0.
                if (SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.user_level <= 3)
                {
                    float fUserLastScore = m_xGame.GetLastUserScore();

                    if (fUserLastScore == 0f)
                    {
                        nMinValue = 60;
                        nMaxValue = 109;
                    }
                    else
                    {
                        // Worked example: a last user score of 8.5 gives nMinValue 65 and
                        // nMaxValue 85, so the NPC scores from 6.5 to 8.4.
                        nMinValue = (int)((fUserLastScore * 10.0f) - 20.0f);
                        nMaxValue = (int)(fUserLastScore * 10.0f);

                        nMinValue = nMinValue < 0 ? 0 : nMinValue;
                        nMaxValue = nMaxValue > 109 ? 109 : nMaxValue;
                    }
                }
                else
                {
                    float fUserLastScore = m_xGame.GetLastUserScore();

                    if (fUserLastScore == 0f)
                    {
                        nMinValue = 60;
                        nMaxValue = 109;
                    }
                    else
                    {
                        // Above level 3, nHighRnd from 0 to 9999 picks the low band when it falls
                        // below nDownRate, and the high band otherwise.
                        int nHighRnd = UnityEngine.Random.Range(0, 10000);
                        int nDownRate = 5000;
                        if (m_xGame.IsEnemyWin() == false)
                        {
                            nDownRate = 3400;
                        }

                        int nRate = 100;
                        if (nContinuousResult > 0)
                        {
                            nRate = 500;
                        }
                        // Each consecutive result moves the low-band chance by 1% (rate 100), or
                        // by 5% per step once the count is positive. For example, 5000 with
                        // nContinuousResult 2 gives 4000, a 40% chance of the low band; a count of
                        // -3 gives 5300.
                        nDownRate = nDownRate - (nContinuousResult * nRate);

                        Debug.Log(string.Format("===== DOWNRATE : {0} {1} =====", nDownRate, nHighRnd));
                        if (nHighRnd < nDownRate)
                        {
                            Debug.Log(string.Format("===== LOW SCORE ====="));
                            nMinValue = (int)((fUserLastScore * 10.0f) - 20.0f);
                            nMaxValue = (int)(fUserLastScore * 10.0f);
                        }
                        else
                        {
                            Debug.Log(string.Format("===== HIGH SCORE ====="));
                            nMinValue = (int)(fUserLastScore * 10.0f);
                            nMaxValue = (int)((fUserLastScore * 10.0f) + 20.0f);
                        }

                        // Clamps to 0 and 109. Together with the exclusive maximum below, the
                        // drawn score is at most 10.8, and exactly 10.9 only when both bounds
                        // clamp to 109.
                        nMinValue = nMinValue < 0 ? 0 : nMinValue;
                        nMaxValue = nMaxValue > 109 ? 109 : nMaxValue;
                    }
                }

                // Equal bounds cannot go through Range. For example, a last score of 10.9 in the
                // high band gives 109 and 109, and the score becomes 10.9.
                if (nMinValue == nMaxValue)
                {
                    fScore = nMinValue / 10.0f;
                }
                else
                {
                    // Integer Range excludes nMaxValue, so bounds 65 and 85 give 6.5 to 8.4.
                    // Bounds 0 and 1 always give 0.
                    fScore = UnityEngine.Random.Range(nMinValue, nMaxValue) / 10.0f;
                }
            }

            m_fTargetScore = fScore;
            Debug.Log(string.Format("===== TARGET SCORE : {0} =====", fScore));
            // Turns the chosen score into a board position offset by the current MOA, and stores
            // how far that lies from TARGET_POSITION.
            Vector2 vecOtherGap = m_xGame.GetScorePosition(fScore);
            vecOtherGap += m_xGame.GetGameMOA();
            m_vecEnemyTargetGap = m_xGame.TARGET_POSITION - vecOtherGap;
            // Stop radius: a random 1 to 9 units for a still target, 15 for a moving one, and 20
            // in snipe mode, all times fTargetScale. Snipe mode is checked last, so it wins.
            m_fRandomDistance = UnityEngine.Random.Range(1, 10) * m_xGame.fTargetScale;
            if (m_xGame.IsMovingTarget() == true)
            {
                m_fRandomDistance = 15f * m_xGame.fTargetScale;
            }

            // 스나이프 모드는 여유값 없앰
            if (m_xGame.IsSnipeMode() == true)
            {
                m_fRandomDistance = 20f * m_xGame.fTargetScale;
            }

            m_nOtherStep = m_nOtherStep + 1;
        }
        else if(m_nOtherStep == 4)
        {
            // Counts this frame, then switches to the score-offset target once the count passes
            // CHANGE_TARGET_MOVECOUNT.
            m_nOtherMoveCount = m_nOtherMoveCount + 1;
            Vector2 targetPosition = m_xGame.TARGET_POSITION;
            if (m_nOtherMoveCount > SCGAMEDEFINE.CHANGE_TARGET_MOVECOUNT)
            {
                targetPosition = m_xGame.TARGET_POSITION - m_vecEnemyTargetGap;
            }

            // A still target needs more than 400 frames before the NPC may shoot. A moving target,
            // or a chosen score under 8, needs only 100.
            int nMinMoveCount = 400;
            if(m_xGame.IsMovingTarget() == true || m_fTargetScore < 8f)
            {
                nMinMoveCount = 100;
            }
            // Shoots on the next frame once BG_POSITION is within the stop radius and the minimum
            // frame count has passed.
            if (Vector2.Distance(m_xGame.BG_POSITION, targetPosition) < m_fRandomDistance && m_nOtherMoveCount > nMinMoveCount)
            {
                m_nOtherStep = m_nOtherStep + 1;
            }
            else
            {
                // When the number in txt_state drops below 1, the next frame shoots anyway. This
                // frame's move still runs.
                if (float.Parse(m_xGame.FindObject("txt_state").GetComponent<UILabel>().text) < 1f)
                {
                    m_nOtherStep = m_nOtherStep + 1;
                }

                // MoveControl adds old minus touch to the momentum. A rate of +1, used when
                // BG_POSITION is past the target on that axis, therefore gives a negative push on
                // that axis.
                int xRateValue = -1;
                int yRateValue = -1;
                if (m_xGame.BG_POSITION.x > targetPosition.x)
                {
                    xRateValue = 1;
                }
                if (m_xGame.BG_POSITION.y > targetPosition.y)
                {
                    yRateValue = 1;
                }

                float fNowDistance = Vector2.Distance(m_xGame.BG_POSITION, targetPosition);

                // 목표 타겟이 정해진 이동 패턴
                if (m_nOtherMoveCount == 1)
                {
                    if(m_xGame.IsMovingTarget() == false)
                    {
                        MoveControl(m_fOldPositionX + xRateValue * 2f * Mathf.Abs(m_xGame.BG_POSITION.x - targetPosition.x),
                            m_fOldPositionY + yRateValue * 2f * Mathf.Abs(m_xGame.BG_POSITION.y - targetPosition.y));
                        m_vecTempTarget = new Vector2(targetPosition.x, targetPosition.y);
                    }
                    else
                    {
                        MoveControl(m_fOldPositionX + xRateValue * 2f * Mathf.Abs(m_xGame.BG_POSITION.x - targetPosition.x - 150f),
                            m_fOldPositionY + yRateValue * 2f * Mathf.Abs(m_xGame.BG_POSITION.y - targetPosition.y));
                        m_vecTempTarget = new Vector2(targetPosition.x + 150f, targetPosition.y);
                    }
                }
                else
                {
                    // While a temporary target is set, calling MoveControl with the previous
                    // position adds no new drag, so the existing momentum keeps sliding the
                    // background. Once close enough, the temporary target is cleared.
                    if(m_vecTempTarget != Vector2.zero)
                    {
                        float fTempDistance = Vector2.Distance(m_xGame.BG_POSITION, m_vecTempTarget);
                        if(m_xGame.IsMovingTarget() == false)
                        {
                            if(fTempDistance > (100f * m_xGame.fTargetScale))
                            {
                                MoveControl(m_fOldPositionX, m_fOldPositionY);
                            }
                            else
                            {
                                m_vecTempTarget = Vector2.zero;
                            }
                        }
                        else
                        {
                            // For a moving target, coasting ends within 10 units times scale, or
                            // once the temporary target is no longer below BG_POSITION on y.
                            // Ending reverses the x momentum and drops the y momentum.
                            if (fTempDistance > (10f * m_xGame.fTargetScale) && m_vecTempTarget.y < m_xGame.BG_POSITION.y)
                            {
                                MoveControl(m_fOldPositionX, m_fOldPositionY);
                            }
                            else
                            {
                                m_vecTempTarget = Vector2.zero;
                                m_vecMove = new Vector2(-m_vecMove.x, 0);
                            }
                        }
                    }
                    else if(m_xGame.IsMovingTarget() == false)
                    {
                        MoveControl(m_fOldPositionX + xRateValue * 1f,
                                    m_fOldPositionY + yRateValue * 1f);
                    }
                    else
                    {
                        MoveControl(m_fOldPositionX + xRateValue * 2f, m_fOldPositionY + yRateValue * 0.2f);
                    }
                }
            }
        }
        else if(m_nOtherStep == 5)
        {
            // Fires exactly as a player release does, then waits in step 6.
            m_xGame.SetStateLabel("SHOT");
            ProcessShot();
            m_ePlayerState = SCGAMEDEFINE.GamePlayerState.SHOT;
            m_nOtherDelay = 0;
            m_nOtherStep = m_nOtherStep + 1;
        }
        else if(m_nOtherStep == 6)
        {
            // Counts frames only; the step stays here until AddStep is called.
            m_nOtherDelay = m_nOtherDelay + 1;
        }
        else if(m_nOtherStep == 7)
        {
            // Ends the NPC aim run and passes the turn back.
            m_bIsAimMove = false;
            m_xGame.SetAimMove(m_bIsAimMove, m_enumTurnFlag);
            m_ePlayerState = SCGAMEDEFINE.GamePlayerState.WAIT;
            m_nOtherStep = 0;
            ChangeTurn();
        }
    }

    /// <summary>
    /// Stops every coroutine on this component, including any pending SetNextTurn, before starting
    /// OutGame, so OutGame is not stopped with them. CLOSE makes Update do nothing from here on.
    /// </summary>
    public void EndGame(bool bUserChoice = false)
    {
            StopAllCoroutines();
            m_eGameState = SCGAMEDEFINE.GameState.CLOSE;
            m_xGame.EndGame(bUserChoice);
            m_xGame.StopRemainTimeGaague();
            StartCoroutine(OutGame());
    }

    /// <summary>
    /// Opens the result screen 2 s after the game ends.
    /// </summary>
    private IEnumerator OutGame()
    {
        m_eGameState = SCGAMEDEFINE.GameState.CLOSE;
        yield return new WaitForSeconds(2.0f);
        m_xGame.OpenResult();
        yield return null;
    }

    /// <summary>
    /// Flips the turn and increments the new side's round, so each side's count is its current
    /// round number. Going to the NPC sets step 2, so NPCProcess starts at the aim run.
    /// </summary>
    public void ChangeTurn()
    {
        m_vecTurnMOA = m_xGame.GetGameMOA();
        m_xGame.SetChildActive("img_dragmark", false);
        int nRound = 0;

        if (m_enumTurnFlag == SCGAMEDEFINE.GameTurn.MY_TURN)
        {
            m_enumTurnFlag = SCGAMEDEFINE.GameTurn.OTHER_TURN;
            m_nOtherStep = 2;
            m_nEnemyRound = m_nEnemyRound + 1;
            nRound = m_nEnemyRound;
            m_xGame.SetChildActive("img_dragmark", false);
        }
        else
        {
            m_enumTurnFlag = SCGAMEDEFINE.GameTurn.MY_TURN;
            m_xGame.SetChildActive("img_ravalpointer", false);
            m_nUserRound = m_nUserRound + 1;
            nRound = m_nUserRound;
        }

        // Once either count passes MAX_GAME_ROUND, the game ends instead of showing a new turn.
        if (m_nUserRound > SCDEFINE.MAX_GAME_ROUND || m_nEnemyRound > SCDEFINE.MAX_GAME_ROUND)
        {
                EndGame();
            return;
        }

        m_xGame.ZoomActive(false, m_enumTurnFlag);

        StartCoroutine(m_xGame.SetTurn(m_enumTurnFlag, nRound));
    }

    public void StartGame()
    {
        // Loads the world prefab named by the spec world, instantiates it under the UI's target
        // object, and keeps its "sky" child for parallax in MoveControl.
        GameObject xGameObject = Resources.Load<GameObject>("Prefab/world/" + m_xGame.GetSpecWorld().strPrefabBGName);
        GameObject instObject = Instantiate(xGameObject, Vector3.zero, Quaternion.identity);
        instObject.name = m_xGame.GetSpecWorld().strPrefabBGName;
        instObject.transform.parent = m_xGame.GetTargetObject().transform;

        m_xMapSky = instObject.transform.FindChild("sky").gameObject;

        // Integer division runs before the float conversion. For 1080×2340, the values are 120 and
        // 146, so the sky scale is multiplied by 146/120 on both axes; 1080×1920 gives 120 and
        // 120, a ratio of 1.
        float fSkyWidthScale = Screen.width / 9;
        float fSkyHeightScale = Screen.height / 16;

        if(fSkyWidthScale > fSkyHeightScale)
        {
            m_xMapSky.transform.localScale = new Vector3(m_xMapSky.transform.localScale.y * (fSkyWidthScale / fSkyHeightScale), m_xMapSky.transform.localScale.y * (fSkyWidthScale / fSkyHeightScale), 1);
        }
        else
        {
            m_xMapSky.transform.localScale = new Vector3(m_xMapSky.transform.localScale.x * (fSkyHeightScale / fSkyWidthScale), m_xMapSky.transform.localScale.x * (fSkyHeightScale / fSkyWidthScale), 1);
        }

        // Enlarges the collider added in Awake.
        m_boxTarget.size = new Vector3(2000, 2000, 0);

        // img_bg is the object MoveControl and ProcessShot move and measure.
        m_xMoveObjectTransform = m_xGame.FindObject("img_bg").transform;
        m_objGame = m_xGame.GetTargetObject();
        transform.localScale = m_objGame.transform.localScale;

        // StartGame leaves the tutorial in TUTORIAL and a normal match in READY; in the same
        // frame, Update then starts the tutorial step or the countdown.
        if (m_bIsTutorial == true)
        {
            m_eGameState = SCGAMEDEFINE.GameState.TUTORIAL;
        }
        else
        {
            m_eGameState = SCGAMEDEFINE.GameState.READY;
        }
    }

    /// <summary>
    /// A shared tween-end callback. In SHOT it clears the background tween and momentum. Otherwise
    /// it ends the aim-in animation: it takes the current touch as the drag origin, moves the
    /// player to READY so drags steer, and turns the zoom on.
    /// </summary>
    public void EndTweenFunction()
    {
        if(m_bIsTutorial == true)
        {
            m_xGame.SetChildActive("btn_tutorial_guide", false);

            // At tutorial step 2 this shows the aiming hint text.
            if (m_nTutorialStep == 2)
            {
                m_xGame.SetLabelText("label_tutorial_notice", SCSingleton<UIManager>.instance.GetGameString(900820085));
            }
        }

        if (m_ePlayerState == SCGAMEDEFINE.GamePlayerState.SHOT)
        {
            m_xGame.ResetTweenPosition();
            m_vecMove = Vector2.zero;
        }
        else
        {
            // Starting from the live touch makes the first MoveControl delta zero.
            m_fOldPositionX = GetTouchPositionX();
            m_fOldPositionY = GetTouchPositionY();

            GameObject xGameObject = m_xGame.FindObject("img_bg");
            m_fBGSizeX = xGameObject.transform.localScale.x * xGameObject.GetComponent<UISprite>().localSize.x;
            m_fBGSizeY = xGameObject.transform.localScale.y * xGameObject.GetComponent<UISprite>().localSize.y;
            m_xGame.SetStateLabel("Ready Finished");
            m_ePlayerState = SCGAMEDEFINE.GamePlayerState.READY;
            m_xGame.ZoomActive(true, m_enumTurnFlag);
        }
    }

    /// <summary>
    /// Records a score of 0 for the current side, clears the aim and momentum, and passes the turn
    /// at once without any direction or chance check.
    /// </summary>
    public void SkipTurn()
    {
        m_xGame.SetScore(m_enumTurnFlag, 0f);
        m_xGame.StopRemainTimeGaague();
        m_xGame.ResetTweenPosition();
        m_vecMove = Vector2.zero;
        m_bIsAimMove = false;
        m_xGame.SetAimMove(m_bIsAimMove, m_enumTurnFlag);
        m_ePlayerState = SCGAMEDEFINE.GamePlayerState.WAIT;

        ChangeTurn();
    }

    /// <summary>
    /// Logs, waits 3 s, then passes the turn.
    /// </summary>
    private IEnumerator CoroutineSkipTurn()
    {
        Debug.Log("Next Turn Start");
        yield return new WaitForSeconds(3.0f);
        ChangeTurn();
        yield return null;
    }

    /// <summary>
    /// Runs 3 s after the hit direction. A zero score with the chance still unused starts the
    /// chance sequence outside the tutorial and returns before the turn changes. In the tutorial,
    /// the step is decremented instead, so the same step replays.
    /// </summary>
    IEnumerator SetNextTurn(float fScore)
    {
        yield return new WaitForSeconds(3.0f);

        if (fScore == 0f && m_nChanceRound == 0)
        {
            if (m_bIsTutorial == false)
            {
                ProcessChance();
                yield break;
            }
            else
            {
                // The step was incremented on entry, so subtracting one replays it. For example, a
                // miss at step 2 leaves the step at 3, and this sets it back to 2.
                m_nTutorialStep = m_nTutorialStep - 1;
                m_eGameState = SCGAMEDEFINE.GameState.TUTORIAL;
            }
        }

        m_xGame.ShotDirection(false, 0f);
        m_xGame.StopRemainTimeGaague();
        m_bIsAimMove = false;
        m_xGame.SetAimMove(m_bIsAimMove, m_enumTurnFlag);
        m_ePlayerState = SCGAMEDEFINE.GamePlayerState.WAIT;

        // The tutorial never changes the turn here; it returns to TUTORIAL for the next step.
        if (m_bIsTutorial == false)
        {
            ChangeTurn();
        }
        else
        {
            m_eGameState = SCGAMEDEFINE.GameState.TUTORIAL;
        }
        yield return null;
    }

    /// <summary>
    /// Puts the sky back at a fixed world position, since MoveControl shifts it on every move.
    /// </summary>
    public void ResetMapSky()
    {
        if(m_xMapSky != null)
        {
            m_xMapSky.transform.position = new Vector3(0, 0.3f, 10000f);
        }
    }

    /// <summary>
    /// Shows the chance portrait for 1 s, then the chance selection, and turns off the zoom while a
    /// heartbeat loop plays.
    /// </summary>
    private IEnumerator CoroutineChanceStartDirection()
    {
        m_xGame.SetChildActive("img_double_portrait", true);
        SCSingleton<AudioManager>.instance.PlaySfx("Double");
        yield return new WaitForSeconds(1.0f);
        m_xGame.SetChildActive("img_double_portrait", false);
        m_xGame.SetChildActive("img_double_select", true);
        m_xGame.ZoomActive(false, m_enumTurnFlag);
        SCSingleton<AudioManager>.instance.PlaySfxLoop("efs_Heartbeat_normal_Loop");
        yield return null;
    }

    /// <summary>
    /// Waits 0.5 s, plays the hit direction, zoom and score sound, then schedules SetNextTurn.
    /// </summary>
    private IEnumerator CoroutineTargetDirection(float fScore)
    {
        yield return new WaitForSeconds(0.5f);

        m_xGame.ShotDirection(true, fScore);
        m_xGame.ZoomActive(true, m_enumTurnFlag);
        m_xGame.PlaySound(m_enumTurnFlag, fScore);
        StartCoroutine(SetNextTurn(fScore));
        yield return null;
    }

    /// <summary>
    /// Stores the larger round count as the chance round, which also blocks any further chance,
    /// then stops the timer gauge and plays the chance start direction.
    /// </summary>
    public void ProcessChance()
    {
        if (m_nUserRound > m_nEnemyRound)
        {
            m_nChanceRound = m_nUserRound;
        }
        else
        {
            m_nChanceRound = m_nEnemyRound;
        }
        m_xGame.StopRemainTimeGaague();
        StartCoroutine(CoroutineChanceStartDirection());
    }

    /// <summary>
    /// Rewinds to the start of the current round. For example, with the player starting, user 3,
    /// enemy 3 and the NPC on turn: both counts become 3, round 3's score is reset, both drop to 2,
    /// and the flag is set to OTHER_TURN. ChangeTurn then flips to MY_TURN and raises the user
    /// count to 3.
    /// </summary>
    public void ResetRound()
    {
        if (m_enumTurnFlag == SCGAMEDEFINE.GameTurn.MY_TURN)
        {
            m_nEnemyRound = m_nUserRound;
        }
        else
        {
            m_nUserRound = m_nEnemyRound;
        }

        m_xGame.ResetRoundScore(m_nUserRound);

        if (m_eStartTurn == SCGAMEDEFINE.GameTurn.MY_TURN)
        {
            m_nUserRound = m_nUserRound - 1;
            m_nEnemyRound = m_nUserRound;

            m_enumTurnFlag = SCGAMEDEFINE.GameTurn.OTHER_TURN;
        }
        else
        {
            m_nEnemyRound = m_nEnemyRound - 1;
            m_nUserRound = m_nEnemyRound;

            m_enumTurnFlag = SCGAMEDEFINE.GameTurn.MY_TURN;
        }

        m_xGame.ResetTweenPosition();
        m_vecMove = Vector2.zero;
        m_bIsAimMove = false;
        m_xGame.SetAimMove(m_bIsAimMove, m_eStartTurn);
        m_ePlayerState = SCGAMEDEFINE.GamePlayerState.WAIT;

        m_eGameState = SCGAMEDEFINE.GameState.PLAYING;

        ChangeTurn();
    }

    /// <summary>
    /// Any nonzero value stops SetNextTurn from offering a chance.
    /// </summary>
    public void SetChanceDisAble()
    {
        m_nChanceRound = 100;
    }

    /// <summary>
    /// Computes the shot point on the background, lets the UI score it, plays reactions and
    /// effects, and stops the timer and any target motion. The turn only changes later, through
    /// CoroutineTargetDirection and SetNextTurn.
    /// </summary>
    private void ProcessShot()
    {
        m_xGame.SetChildActive("img_shot", true);
        SCSingleton<AudioManager>.instance.StopLoopSfx();
        if (SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.nVibrate == (int)SCDEFINE.VIBRATE_USE.USE)
        {
            Handheld.Vibrate();
        }
        float fShotPositionX, fShotPositionY;
        int nNowRound = 0;
        if (m_enumTurnFlag == SCGAMEDEFINE.GameTurn.MY_TURN)
        {
            m_nUseDurability = m_nUseDurability + 1;
            // Shot point equals aim center minus the background offset, plus MOA. For example, aim
            // (0, 0), background at (40, -20) and MOA (2, 1) give (-38, 21).
            fShotPositionX = m_fAimCenterPositionX - m_xMoveObjectTransform.localPosition.x;
            fShotPositionY = m_fAimCenterPositionY - m_xMoveObjectTransform.localPosition.y;
            nNowRound = m_nUserRound;
        }
        else
        {
            fShotPositionX = m_fEnemyAimCenterPositionX - m_xMoveObjectTransform.localPosition.x;
            fShotPositionY = m_fEnemyAimCenterPositionY - m_xMoveObjectTransform.localPosition.y;
            nNowRound = m_nEnemyRound;
        }

        Vector2 vecMOA = m_xGame.GetGameMOA();

        fShotPositionX = fShotPositionX + vecMOA.x;
        fShotPositionY = fShotPositionY + vecMOA.y;

        m_xGame.SetObjectPosition("img_shot", fShotPositionX, fShotPositionY);

        float fScore = m_xGame.GetScore();
        m_xGame.SetScore(m_enumTurnFlag, fScore);

        m_xGame.AimReaction(m_enumTurnFlag);
        m_xGame.BGReaction(m_enumTurnFlag);
        m_xGame.StopRemainTimeGaague();

        // 효과
        m_xGame.PlayShotEffect(m_enumTurnFlag);

        m_xGame.StopTargetMove();

        m_vecMove = Vector2.zero;

        StartCoroutine(CoroutineTargetDirection(fScore));
    }

    /// <summary>
    /// Reads only the first touch each frame. On the NPC turn, touches just show or hide the rival
    /// pointer. On the player turn, a push starts the aim from WAIT and drags steer in READY; a
    /// release fires from READY or cancels an aim that has not finished its tween.
    /// </summary>
    private void ProcessControl()
    {
        if (GetTouchStartCheck() == true)
        {
            if (m_enumTurnFlag != SCGAMEDEFINE.GameTurn.MY_TURN)
            {
                // Converts screen pixels to a 720×1280 layout centered on the screen. For example,
                // on 1080×1920, a touch at (1080, 1920) becomes (360, 640).
                float fWidthScale = 720.0f / Screen.width;
                float fHeightScale = 1280.0f / Screen.height;

                m_xGame.SetObjectPosition("img_ravalpointer", (GetTouchPositionX() - Screen.width / 2f) * fWidthScale, (GetTouchPositionY() - Screen.height / 2f) * fHeightScale);
                m_xGame.SetChildActive("img_ravalpointer", true);
                return;
            }

            m_xGame.SetChildActive("img_dragmark", false);
        }

        if (GetTouchPushCheck() == true)
        {
            if (m_enumTurnFlag != SCGAMEDEFINE.GameTurn.MY_TURN)
            {
                return;
            }

            // The first push in WAIT only starts the aim. EndTweenFunction later switches to
            // READY, and after that drags steer.
            if (m_bIsAimMove == false)
            {
                if (m_ePlayerState == SCGAMEDEFINE.GamePlayerState.WAIT)
                {
                    m_bIsAimMove = true;
                    m_xGame.SetAimMove(m_bIsAimMove, m_enumTurnFlag);
                    m_xGame.SetStateLabel("Ready Start");
                    if (m_enumTurnFlag == SCGAMEDEFINE.GameTurn.MY_TURN)
                    {
                        m_xGame.SetChildActive("img_turn_notice", false);
                    }
                }
            }

            if (m_ePlayerState == SCGAMEDEFINE.GamePlayerState.READY)
            {
                MoveControl(GetTouchPositionX(), GetTouchPositionY());
            }
        }

        if (GetTouchEndCheck() == true)
        {
            if (m_enumTurnFlag != SCGAMEDEFINE.GameTurn.MY_TURN)
            {
                m_xGame.SetChildActive("img_ravalpointer", false);
                return;
            }

            if (m_ePlayerState == SCGAMEDEFINE.GamePlayerState.READY)
            {
                m_xGame.SetStateLabel("SHOT");
                ProcessShot();
                m_ePlayerState = SCGAMEDEFINE.GamePlayerState.SHOT;
            }
            else if (m_ePlayerState == SCGAMEDEFINE.GamePlayerState.WAIT)
            {
                if (m_bIsAimMove == true)
                {
                    m_bIsAimMove = false;
                    m_xGame.SetAimMove(m_bIsAimMove, m_enumTurnFlag);
                    m_xGame.SetStateLabel("Cancel");
                }
            }
        }
    }

    /// <summary>
    /// Adds old-minus-new position to the momentum, clamps it, and moves img_bg by momentum ×
    /// fMoveModify within ±300. It shifts the sky by a much smaller amount and stores the touch as
    /// the next origin. The NPC uses a smaller factor and wider limits that tighten near its
    /// target.
    /// </summary>
    private void MoveControl(float fTouchPositionX, float fTouchPositionY)
    {
        // 터치 이동 최고 값 설정
        float fMaxValue = 200f;
        float fMoveValue = 3.0f;
        float fMoveModify = 0.02f;

        // The NPC clamp starts at 400. Within 150 × scale of a still target it drops to 200 ×
        // scale (at least 30), and after 300 moves to 100 × scale (at least 15). A moving target
        // uses 200 × scale (at least 50) only once coasting is over.
        if (m_enumTurnFlag != SCGAMEDEFINE.GameTurn.MY_TURN)
        {
            fMoveModify = 0.005f;
            fMoveValue = 0.0f;
            // 타겟 근접시 속도 감소
            fMaxValue = 400f;
            Vector2 targetPosition = m_xGame.TARGET_POSITION;
            if (m_nOtherMoveCount > SCGAMEDEFINE.CHANGE_TARGET_MOVECOUNT)
            {
                targetPosition = m_xGame.TARGET_POSITION - m_vecEnemyTargetGap;
            }

            float fTargetDistance = Vector2.Distance(m_xGame.BG_POSITION, targetPosition);
            if (m_xGame.IsMovingTarget() == false)
            {
                if (fTargetDistance < 150f * m_xGame.fTargetScale)
                {
                    fMaxValue = 200f * m_xGame.fTargetScale;
                    if (fMaxValue < 30f)
                    {
                        fMaxValue = 30f;
                    }

                    if (m_nOtherMoveCount > 300)
                    {
                        fMaxValue = 100f * m_xGame.fTargetScale;
                        if (fMaxValue < 15f)
                        {
                            fMaxValue = 15f;
                        }
                    }
                }
            }
            else
            {
                if (m_vecTempTarget == Vector2.zero && fTargetDistance < 150f * m_xGame.fTargetScale)
                {
                    fMaxValue = 200f * m_xGame.fTargetScale;
                    if (fMaxValue < 50f)
                    {
                        fMaxValue = 50f;
                    }
                }
            }
        }

        Vector2 vecOldPosition = new Vector2(m_fOldPositionX, m_fOldPositionY);
        Vector2 vecTouchPosition = new Vector2(fTouchPositionX, fTouchPositionY);

        GameObject xGameObject = m_xGame.FindObject("img_bg");
        GameObject xAim = m_xGame.FindObject("img_aim");
        if (m_enumTurnFlag != SCGAMEDEFINE.GameTurn.MY_TURN)
        {
            xAim = m_xGame.FindObject("img_enemy_aim");
        }

        // 미끄러짐 이동 좌표계
        Vector3 vecCurrentMPosition = xGameObject.transform.localPosition;
        // sky 좌표계
        Vector3 vecCurrentSkyPosition = m_xMapSky.transform.position;

        // Dragging a finger right gives a negative x component, so momentum builds opposite to the
        // finger's movement.
        Vector2 vecResult = vecOldPosition - vecTouchPosition;
            if (vecResult != Vector2.zero)
            {
                m_vecMove += vecResult;
            }

            // Clamping one axis scales the other by the same ratio, which keeps the direction. For
            // example, (400, 100) with a limit of 200 becomes (200, 50).
            if (m_vecMove.x > fMaxValue)
            {
                m_vecMove.y = m_vecMove.y * Mathf.Abs((fMaxValue / m_vecMove.x));
                m_vecMove.x = fMaxValue;
            }
            else if (m_vecMove.x < -fMaxValue)
            {
                m_vecMove.y = m_vecMove.y * Mathf.Abs((fMaxValue / m_vecMove.x));
                m_vecMove.x = -fMaxValue;
            }

            if (m_vecMove.y > fMaxValue)
            {
                m_vecMove.x = m_vecMove.x * Mathf.Abs((fMaxValue / m_vecMove.y));
                m_vecMove.y = fMaxValue;
            }
            else if (m_vecMove.y < -fMaxValue)
            {
                m_vecMove.x = m_vecMove.x * Mathf.Abs((fMaxValue / m_vecMove.y));
                m_vecMove.y = -fMaxValue;
            }

            // 미끄러짐 이동시 X값 Y값 상한치 계산

            float fChangedMX = m_vecMove.x * fMoveModify;
            // Only a fraction of the momentum moves the image each frame. For the player, a
            // momentum of 200 moves it 4 units per frame, and for the NPC 1 unit.
            float fChangedMY = m_vecMove.y * fMoveModify;

            // X 좌표 최대치
            if (Math.Abs(vecCurrentMPosition.x + fChangedMX) > 300f)
            {
                // A step that would take the image past ±300 on an axis is dropped for that axis
                // only; the momentum itself is kept.
                fChangedMX = 0;
            }

            // 좌표 Y 최대치
            if (Math.Abs(vecCurrentMPosition.y + fChangedMY) > 300f)
            {
                fChangedMY = 0;
            }

        // The sky moves in world space by a small fraction of the image step, less on y than on x.
        m_xMapSky.transform.position = new Vector3(vecCurrentSkyPosition.x + (fChangedMX * 0.001f),
                                                    vecCurrentSkyPosition.y + (fChangedMY * 0.0005f),
                                                    vecCurrentSkyPosition.z);
        xGameObject.transform.localPosition = new Vector3(vecCurrentMPosition.x + fChangedMX, vecCurrentMPosition.y + fChangedMY, vecCurrentMPosition.z);

        // Storing the raw touch means the next call sees only the movement since this frame.
        m_fOldPositionX = fTouchPositionX;
        m_fOldPositionY = fTouchPositionY;

        m_xGame.SetStateLabel(string.Format("{0} / {1} / {2}", m_vecMove, Vector2.Distance(m_xGame.BG_POSITION, m_xGame.TARGET_POSITION), m_nOtherMoveCount));
    }

    /// <summary>
    /// Checks only touch 0 and returns false when nothing touches the screen. The two helpers below
    /// it do the same for the push and began phases.
    /// </summary>
    private bool GetTouchEndCheck()
    {
        if(Input.touchCount > 0)
        {
            Touch xTouch = Input.GetTouch(0);

            if(xTouch.phase == TouchPhase.Ended)
            {
                return true;
            }

            return false;
        }

        return false;
    }

    private bool GetTouchPushCheck()
    {
        if(Input.touchCount > 0)
        {
            Touch xTouch = Input.GetTouch(0);

            if(xTouch.phase == TouchPhase.Stationary || xTouch.phase == TouchPhase.Moved)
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
            Touch xTouch = Input.GetTouch(0);

            if (xTouch.phase == TouchPhase.Began)
            {
                return true;
            }

            return false;
        }

        return false;
    }

    /// <summary>
    /// Touch 0's screen position, or 0 with no touch. The Y version below works the same way.
    /// </summary>
    private float GetTouchPositionX()
    {
        if (Input.touchCount > 0)
        {
            Touch xTouch = Input.GetTouch(0);
            return xTouch.position.x;
        }

        return 0f;
    }

    private float GetTouchPositionY()
    {
        if (Input.touchCount > 0)
        {
            Touch xTouch = Input.GetTouch(0);
            return xTouch.position.y;
        }

        return 0f;
    }
}
