/*
 * Runs one shooting match as a singleton component. Update drives a state machine over GameState.
 * While PLAYING, it reads the first touch to drag the background under the aim and fire, or it
 * steps the enemy through a numbered NPC sequence when it is not the player's turn. Both sides
 * fire through ProcessShot, which chains CoroutineTargetDirection and SetNextTurn into ChangeTurn,
 * the chance flow or a tutorial retry. Round counters, the turn flag, the drag momentum m_vecMove
 * and the last touch position are shared by player and NPC code. SetInitGameManager must run first
 * so that m_xGame and the aim centres exist before Update acts on INIT.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps all per-match state in fields rather than locals, because the flow is split across Update
/// frames, coroutines and public callbacks such as EndTweenFunction, AddStep and ResetRound.
/// </summary>
public class SingleManager : SCSingleton<SingleManager>
{
	bool m_bIsTutorial;
	/// <summary>
	/// Index into TutorialProgress. Each branch advances it before starting its coroutine, and
	/// SetNextTurn moves it back by one to repeat a step after a zero score.
	/// </summary>
	int m_nTutorialStep;
		
	//--- State information variable
	SCGAMEDEFINE.GameState m_eGameState = SCGAMEDEFINE.GameState.CLOSE;
	SCGAMEDEFINE.GamePlayerState m_ePlayerState;

	//--- Game Object Variable
	GameObject m_objGame;
	BoxCollider m_boxTarget;
	UITestGame m_xGame;
	Dictionary<string, Texture2D> m_dicTargetTexture = new Dictionary<string, Texture2D>(); 

	//--- Controller Variable
	bool m_bIsAimMove;
	Transform m_xMoveObjectTransform;
	/// <summary>
	/// Last touch (or NPC virtual touch) position. MoveControl subtracts the new position from it
	/// to get the drag delta, so it must be reset whenever a new drag begins.
	/// </summary>
	float m_fOldPositionX;
	float m_fOldPositionY;
	float m_fBGSizeX;
	float m_fBGSizeY;
	/// <summary>
	/// Local position of img_aim captured at init. ProcessShot subtracts the background offset from
	/// it to find where the shot lands.
	/// </summary>
	float m_fAimCenterPositionX;
	float m_fAimCenterPositionY;
	float m_fEnemyAimCenterPositionX;
	float m_fEnemyAimCenterPositionY;

	//--- Touch & Background Variable
	GameObject m_BackGroundPrefab;
	/// <summary>
	/// Offset that SetTarget... NPC step 3 sets so that TARGET_POSITION minus this gap is the
	/// background position that yields the chosen target score.
	/// </summary>
	Vector2 m_vecEnemyTargetGap = Vector2.zero;	
	Vector2 m_vecTurnMOA = Vector2.zero;
	/// <summary>
	/// How close, scaled by fTargetScale, the NPC must get to its aim point before it may fire in
	/// step 4.
	/// </summary>
	float m_fRandomDistance;
	SCGAMEDEFINE.GameTurn m_enumTurnFlag = SCGAMEDEFINE.GameTurn.MY_TURN;
	/// <summary>
	/// Frames the NPC has spent moving in step 4. The value 1 marks the first coarse jump, and
	/// larger counts gate firing and tighten MoveControl's cap.
	/// </summary>
	int m_nOtherMoveCount = 1;
	/// <summary>
	/// NPC sequence position. 1 and 7 are reached only through AddStep; step 6 idles until AddStep
	/// moves it to 7.
	/// </summary>
	int m_nOtherStep;
	int m_nOtherDelay;
	/// <summary>
	/// Intermediate point for the NPC's first fast swing. Vector2.zero means no swing is in
	/// progress.
	/// </summary>
	Vector2 m_vecTempTarget = Vector2.zero;
	/// <summary>
	/// Accumulated drag momentum. MoveControl adds each delta, clamps it, and moves the background
	/// by a fraction of it every call, so a zero delta keeps the previous motion going.
	/// </summary>
	Vector2 m_vecMove;
	float m_fTargetScore;

	//--- Round Variable
	int m_nUserRound;
	int m_nEnemyRound;

	//--- Weapon Variable
	SPEC_SCWEAPONITEM m_specUserWeapon;
	SPEC_SCWEAPONITEM m_specEnemyWeapon;

	//--- Game Step Variable
	public GameObject m_xMapSky;
	SCGAMEDEFINE.GameTurn m_eStartTurn;

	//--- Game Reward Variable
	bool m_bDoubleReward;

	//--- Game Chance Variable
	int m_nChanceRound;
	/// <summary>
	/// Counts shots the user fired this match. SetInitGameManager resets it to 0, and only
	/// ProcessShot on MY_TURN increments it.
	/// </summary>
	int m_nUseDurability;

	//--- On, Off, Pause
	bool m_bGamePause;
	
// public functions below this line

	public void SetGameState( SCGAMEDEFINE.GameState eGameState ) { m_eGameState = eGameState; }
	/// <summary>
	/// Plain accessors over the fields above; they add no logic.
	/// </summary>
	public SCGAMEDEFINE.GameState GetGameState() { return m_eGameState; }
	public SCGAMEDEFINE.GameTurn GetTurnFlag() { return m_enumTurnFlag; }
	public SCGAMEDEFINE.GameTurn GetStartTurn() { return m_eStartTurn; }

	public bool GetDoubleReward() { return m_bDoubleReward; }
	public void SetDoubleReward( bool bDoubleReward ) { m_bDoubleReward = bDoubleReward; }
	public int GetChanceRound() { return m_nChanceRound; }
	public int GetUseDurability() { return m_nUseDurability; }

	/// <summary>
	/// Unity calls this on pause and on resume. A pause while UITestGame is the current UI sets
	/// m_bGamePause, and the next callback, normally the resume with bPause false, ends the match
	/// as a user choice. The tutorial is exempt.
	/// </summary>
	void OnApplicationPause(bool bPause)
	{
		if( m_bIsTutorial ) { return; }

		if( m_bGamePause )
		{
			m_bGamePause = false;
			EndGame(true);
		}

		if(bPause && SCSingleton<UIManager>.instance.CurrentUI() is UITestGame) {
			m_bGamePause = true;
		}
	}

	public int GetUserRound() { return m_nUserRound; }
	public int GetEnemyRound() { return m_nEnemyRound; }
	/// <summary>
	/// Advances the NPC step by one. This is the only way this class moves m_nOtherStep from 0 to 1
	/// or from 6 to 7.
	/// </summary>
	public void AddStep() { m_nOtherStep++; }

	/// <summary>
	/// Adds the BoxCollider that StartGame later sizes. It also loads every Texture2D under
	/// Resources/Target keyed by asset name; Dictionary.Add throws if two textures share a name.
	/// </summary>
	void Awake()
	{
		gameObject.AddComponent<BoxCollider>();
		m_boxTarget = gameObject.GetComponent<BoxCollider>();

		m_dicTargetTexture.Clear();
		Texture2D[] arrTexture = Resources.LoadAll<Texture2D>("Target");
		foreach(var xTexture in arrTexture)
		{
			m_dicTargetTexture.Add(xTexture.name, xTexture);
		}

	}
	 
	/// <summary>
	/// Returns null instead of throwing when no texture has that name.
	/// </summary>
	public Texture2D GetTargetTexture(string strName)
	{
		if( m_dicTargetTexture.ContainsKey(strName) ) { return m_dicTargetTexture[strName]; }
		return null;
	}

    /// <summary>
    /// Prepares a new match and sets the state to INIT, so the next Update calls StartGame. It
    /// reads aim centres from the UI, and the enemy aim is read only outside the tutorial, where
    /// img_enemy_aim is expected to exist.
    /// </summary>
    public void SetInitGameManager(bool bIsTutorial) 
	{
		m_bIsTutorial = bIsTutorial;
		m_nTutorialStep = 0;
		//--- Game Object Load
		m_xGame = SCSingleton<UIManager>.instance.GetUI("UITestGame") as UITestGame;

		//--- Usage durability reset
		m_nUseDurability = 0;

		m_eGameState = SCGAMEDEFINE.GameState.INIT;
		m_ePlayerState = SCGAMEDEFINE.GamePlayerState.WAIT;
		m_bIsAimMove = false;

		//--- multi reward
		m_bDoubleReward = false;

		//--- chance round reset
		m_nChanceRound = 0;

		//--- Aim Move Variable Set By Center Position
		m_fAimCenterPositionX = m_xGame.FindObject("img_aim").transform.localPosition.x;
		m_fAimCenterPositionY = m_xGame.FindObject("img_aim").transform.localPosition.y;

		m_bGamePause = false;

		if( bIsTutorial == false )
		{
			m_fEnemyAimCenterPositionX = m_xGame.FindObject("img_enemy_aim").transform.localPosition.x;
			m_fEnemyAimCenterPositionY = m_xGame.FindObject("img_enemy_aim").transform.localPosition.y;
		}
    }

    /// <summary>
    /// The state checks are sequential ifs, not else-ifs. A state changed earlier in the same frame
    /// is handled at once, so INIT becomes TUTORIAL or READY through StartGame and that branch also
    /// runs in the same frame.
    /// </summary>
    void Update() 
	{
		if( m_eGameState == SCGAMEDEFINE.GameState.CLOSE ) { return; }
		
		//--- Initialize Game Variable
        if( m_eGameState == SCGAMEDEFINE.GameState.INIT ) 
		{
            StartGame();
        }

		if( m_eGameState == SCGAMEDEFINE.GameState.TUTORIAL )
		{
			TutorialProgress();
		}

		if( m_eGameState == SCGAMEDEFINE.GameState.READY )
		{
			// CoroutineReadyDirection sets the state to CLOSE on its first line, which keeps later
			// frames from starting the countdown again.
			StartCoroutine(CoroutineReadyDirection());
		}

        if( m_eGameState != SCGAMEDEFINE.GameState.PLAYING ) { return; }

        ProcessControl();

		//--- Enemy Progress
		if( m_enumTurnFlag != SCGAMEDEFINE.GameTurn.MY_TURN )
		{
			NPCProcess();
		}
    }

	/// <summary>
	/// Each branch advances m_nTutorialStep and parks the state in WAIT, so the branch runs once.
	/// Its coroutine, or later code, sets TUTORIAL again to run the next branch. Branches 2, 5 and
	/// 6 end in PLAYING so the player can take a shot.
	/// </summary>
	void TutorialProgress()
	{
		if( m_nTutorialStep == 0 )
		{
			m_nTutorialStep = 1;
			m_xGame.SetLabelText("label_tutorial_guide", SCSingleton<UIManager>.instance.GetGameString(900820119));
			m_xGame.SetLabelText("label_tutorial_next", SCSingleton<UIManager>.instance.GetGameString(900820120));

			m_eGameState = SCGAMEDEFINE.GameState.WAIT;
			StartCoroutine(CoroutineTutorialStep0());
			return;
		}

		// Starts the player's turn with round 1. Nothing in this branch sets TUTORIAL again, so
		// the state stays WAIT until changed from elsewhere.
		if( m_nTutorialStep == 1 )
		{
			m_nTutorialStep = 2;
			m_eGameState = SCGAMEDEFINE.GameState.WAIT;

			m_eStartTurn = SCGAMEDEFINE.GameTurn.MY_TURN;
			m_enumTurnFlag = SCGAMEDEFINE.GameTurn.MY_TURN;
			m_nUserRound = 1;
			m_nEnemyRound = 0;
			m_nOtherStep = 0;
			StartCoroutine(m_xGame.SetTurn(m_enumTurnFlag, 1));
			return;
		}

		if( m_nTutorialStep == 2 )
		{
			m_nTutorialStep = 3;
			m_eGameState = SCGAMEDEFINE.GameState.PLAYING;
			m_xGame.SetLabelText("label_tutorial_notice", SCSingleton<UIManager>.instance.GetGameString(900820105));
			m_xGame.SetChildActive("img_tutorial_retry", false);
			m_xGame.SetChildActive("btn_tutorial_guide", true);
			return;
		}

		// Rounds are reset to 1 and 0 so the scripted shots that follow are counted as the first
		// round again.
		if( m_nTutorialStep == 3 )
		{
			m_nUserRound = 1;
			m_nEnemyRound = 0;
			m_nTutorialStep = 4;
			m_eGameState = SCGAMEDEFINE.GameState.WAIT;
			StartCoroutine(CoroutineTutorialStep3());
			return;
		}

		if( m_nTutorialStep == 4 )
		{
			m_nTutorialStep = 5;
			m_eGameState = SCGAMEDEFINE.GameState.WAIT;
			StartCoroutine(CoroutineTutorialStep4());
			return;
		}

		if( m_nTutorialStep == 5 )
		{
			m_nTutorialStep = 6;
			m_eGameState = SCGAMEDEFINE.GameState.WAIT;
			m_xGame.SetSpriteName("img_tutorial_round_1", "ui_tut_icon_target_on");
			StartCoroutine(CoroutineTutorialStep5());
			return;
		}

		if( m_nTutorialStep == 6 )
		{
			m_nTutorialStep = 7;
			m_eGameState = SCGAMEDEFINE.GameState.WAIT;
			m_xGame.SetSpriteName("img_tutorial_round_2", "ui_tut_icon_target_on");
			StartCoroutine(CoroutineTutorialStep6());
			return;
		}
	}

	/// <summary>
	/// Final tutorial message: after 5 seconds it shows the next button. It does not change the
	/// game state.
	/// </summary>
	IEnumerator CoroutineTutorialStep6()
	{
		m_xGame.SetLabelText("label_tutorial_notice", SCSingleton<UIManager>.instance.GetGameString(900820088));
		yield return new WaitForSeconds(5.0f);

		m_xGame.SetLabelText("label_tutorial_notice", SCSingleton<UIManager>.instance.GetGameString(900820089));
		m_xGame.SetChildActive("btn_tutorial_next", true);
		yield return null;
	}

	/// <summary>
	/// Same as CoroutineTutorialStep4 but with a MOA offset of -9 on x. After 3 seconds it returns
	/// to PLAYING for another shot.
	/// </summary>
	IEnumerator CoroutineTutorialStep5()
	{
		m_xGame.SetLabelText("label_tutorial_notice", SCSingleton<UIManager>.instance.GetGameString(900820087));
		m_xGame.SetTutorialMoa(-9.0f, 0.0f);
		m_xGame.SetChildActive("img_moa", true);
		yield return new WaitForSeconds(3.0f);		
		m_xGame.SetChildActive("img_tutorial_retry", false);
		m_xGame.SetChildActive("btn_tutorial_guide", true);

		m_eGameState = SCGAMEDEFINE.GameState.PLAYING;
		yield return null;
	}

	/// <summary>
	/// Shows a MOA offset of 6 on x, waits 3 seconds, then re-enables the guide and hands control
	/// back with PLAYING.
	/// </summary>
	IEnumerator CoroutineTutorialStep4()
	{
		m_xGame.SetLabelText("label_tutorial_notice", SCSingleton<UIManager>.instance.GetGameString(900820087));
		m_xGame.SetTutorialMoa(6.0f, 0.0f);
		m_xGame.SetChildActive("img_moa", true);
		yield return new WaitForSeconds(3.0f);		
		m_xGame.SetChildActive("img_tutorial_retry", false);
		m_xGame.SetChildActive("btn_tutorial_guide", true);

		m_eGameState = SCGAMEDEFINE.GameState.PLAYING;
		yield return null;
	}


	/// <summary>
	/// After 5 seconds it reveals both round markers and sets TUTORIAL, so TutorialProgress runs
	/// step 4.
	/// </summary>
	IEnumerator CoroutineTutorialStep3()
	{
		m_xGame.SetLabelText("label_tutorial_notice", SCSingleton<UIManager>.instance.GetGameString(900820086));
		yield return new WaitForSeconds(5.0f);

		m_xGame.SetChildActive("img_tutorial_round_1", true);
		m_xGame.SetChildActive("img_tutorial_round_2", true);

		m_eGameState = SCGAMEDEFINE.GameState.TUTORIAL;
		yield return null;
	}

	/// <summary>
	/// Resets the tutorial widgets to hidden, shows the first notice for 5 seconds, then sets
	/// TUTORIAL to trigger step 1.
	/// </summary>
	IEnumerator CoroutineTutorialStep0()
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

    #region -- Game Ready Function

    /// <summary>
    /// Plays a 3-2-1 countdown, one second per image with its sound. It then starts
    /// CoroutineReadyFinishDirection, which decides who shoots first.
    /// </summary>
    IEnumerator CoroutineReadyDirection()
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
    /// Random.Range(int,int) excludes the maximum, so the roll is 1 to 9. Values 1 to 5 (5 in 9)
    /// give the player the first turn. Otherwise the enemy starts with round 1 and NPC step 2, so
    /// it begins aiming at once.
    /// </summary>
    IEnumerator CoroutineReadyFinishDirection()
    {
		m_xGame.SetChildActive("img_ready_1", false);
		m_xGame.SetChildActive("img_ready_2", false);
        m_xGame.SetChildActive("img_ready_3", false);
        m_xGame.SetChildActive("img_start", true);
        SCSingleton<AudioManager>.instance.PlaySfx("count_start");
        yield return new WaitForSeconds(1.0f); 

		int nRandomValue = UnityEngine.Random.Range(1, 10);
		if( nRandomValue < 6 )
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
			m_nOtherStep = 2;
			StartCoroutine(m_xGame.SetTurn(m_enumTurnFlag, 1));
		}
		
        m_xGame.SetChildActive("btn_option", true);
        m_xGame.SetChildActive("img_start", false);

        yield return null;
    }

	#endregion

	#region -- Money Rush 100 Round Function

	/// <summary>
	/// Zero-based index of the current shot across both sides. For example, user 1 and enemy 0
	/// gives 0, and after the enemy's first turn gives 1.
	/// </summary>
	public int GetRoundArrayIndex() { return m_nUserRound + m_nEnemyRound - 1; }

	#endregion

	#region -- Manage Enemy Function

	/// <summary>
	/// Advances at most one step per frame. 2 enables the aim, 3 picks a target score and aim
	/// point, 4 moves toward it, 5 fires, 6 waits, and 7 resets and changes turn.
	/// </summary>
	void NPCProcess()
	{
		if( m_nOtherStep == 1 )
		{
			StartGame();
			StartCoroutine(m_xGame.SetTurn(SCGAMEDEFINE.GameTurn.OTHER_TURN, m_nEnemyRound));
			m_nOtherStep = 2;
			return;
		}

		if( m_nOtherStep == 2 )
		{
			m_bIsAimMove = true;
			m_xGame.SetAimMove(m_bIsAimMove, m_enumTurnFlag);
			m_nOtherStep = 3;
			return;
		}

		if( m_nOtherStep == 3 )
		{
			m_fOldPositionX = 0;
			m_fOldPositionY = 0;
			m_nOtherMoveCount = 0;

			// A recorded round score is reused as is. Only a zero result makes the NPC derive a
			// score range from the player's last score, in tenths.
			float fTargetScore = SCSingleton<MainApp>.instance.GAMEDATA.GetGameRecordRoundScore(m_nEnemyRound);
			if(fTargetScore == 0)
			{
				//--- 이긴 판이 없다면
				int nDownRate = 0;
				int nUpRate = 109;
				int nContinuousResult = SCSingleton<MainApp>.instance.GAMEDATA.GetContinuousResult();

				// At user level 3 or lower the range sits just below the player. For example, a
				// last score of 9.5 gives down 75 and up 95, so the target is 7.5 to 9.4.
				if(SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.user_level <= 3)
				{
					float fPreUserScore = m_xGame.GetLastUserScore();
					if(fPreUserScore == 0)
					{
						nDownRate = 60;
						nUpRate = 109;
					}
					else
					{
						nDownRate = (int) (fPreUserScore * 10) - 20;
						nUpRate = (int) (fPreUserScore * 10);

						nDownRate = (nDownRate < 0) ? 0 : nDownRate;
						nUpRate = (nUpRate > 109) ? 109 : nUpRate;
					}
				}
				else
				{
					float fPreUserScore = m_xGame.GetLastUserScore();
					if(fPreUserScore == 0)
					{
						nDownRate = 60;
						nUpRate = 109;
					}
					else
					{
						// The roll is 0 to 9999 against a threshold of 5000, or 3400 when
						// IsEnemyWin is false. The threshold drops by nContinuousResult times 500
						// (or times 100 if that is not positive). For example, with 5000 and a
						// result of 2 it becomes 4000, so there is a 40% chance of a lower band.
						int nDownRateLevel = UnityEngine.Random.Range(0, 10000);

						int nDownRateRatio = 5000;
						if(m_xGame.IsEnemyWin() == false) { nDownRateRatio = 3400; }
						
						int nDownRateStep = 100;
						if(nContinuousResult > 0) { nDownRateStep = 500; }

						nDownRateRatio -= nContinuousResult * nDownRateStep;

						Debug.Log(string.Format("===== DOWNRATE : {0} {1} =====", nDownRateRatio, nDownRateLevel));

						if(nDownRateLevel < nDownRateRatio)
						{
							Debug.Log(string.Format("===== LOW SCORE ====="));
							nDownRate = (int) (fPreUserScore * 10) - 20;
							nUpRate = (int) (fPreUserScore * 10);
						}
						else
						{
							Debug.Log(string.Format("===== HIGH SCORE ====="));
							nDownRate = (int) (fPreUserScore * 10);
							nUpRate = (int) (fPreUserScore * 10) + 20;
						}

						// Clamping keeps the integer range within 0 to 109, and Random.Range
						// excludes the top, so the target never exceeds 10.8.
						nDownRate = (nDownRate < 0) ? 0 : nDownRate;
						nUpRate = (nUpRate > 109) ? 109 : nUpRate;
					}
				}
				

				if( nDownRate == nUpRate ) { fTargetScore = nDownRate / 10.0f; }
				else { fTargetScore = UnityEngine.Random.Range(nDownRate, nUpRate) / 10.0f; }
			}
			
			m_fTargetScore = fTargetScore;
			Debug.Log(string.Format("===== TARGET SCORE : {0} =====", fTargetScore));

			// Shifts the score's position by the game MOA and stores the difference from
			// TARGET_POSITION. Step 4 then steers the background to TARGET_POSITION minus this
			// gap.
			Vector2 vecTouchMOA = m_xGame.GetScorePosition(fTargetScore);
			vecTouchMOA += m_xGame.GetGameMOA();
			m_vecEnemyTargetGap = m_xGame.TARGET_POSITION - vecTouchMOA;

			// The tolerance is 1 to 9 units times the target scale. Moving targets use 15 and
			// snipe mode uses 20; snipe mode wins because it is checked last.
			m_fRandomDistance = UnityEngine.Random.Range(1, 10) * m_xGame.fTargetScale;
			if( m_xGame.IsMovingTarget() ) { m_fRandomDistance = 15 * m_xGame.fTargetScale; }
			if( m_xGame.IsSnipeMode() ) { m_fRandomDistance = 20 * m_xGame.fTargetScale; }
			m_nOtherStep = 4;
			return;
		}

		if( m_nOtherStep == 4 )
		{
			// The count is 0 after step 3 and is incremented here first, so this step always aims
			// at the offset point TARGET_POSITION minus the gap.
			m_nOtherMoveCount ++;

			Vector2 vecStateTarget = m_xGame.TARGET_POSITION;
			if( m_nOtherMoveCount > 0 ) { vecStateTarget = m_xGame.TARGET_POSITION - m_vecEnemyTargetGap; }

			int nMinimumCount = 400;
			// The NPC must spend at least 400 frames, or 100 for a moving target or a target score
			// under 8, before being close enough lets it fire.
			if( m_xGame.IsMovingTarget() || m_fTargetScore < 8 ) { nMinimumCount = 100; }

			if( Vector2.Distance(m_xGame.BG_POSITION, vecStateTarget) < m_fRandomDistance && m_nOtherMoveCount > nMinimumCount ) 
			{ 
				m_nOtherStep = 5; 
			}
			else
			{
				// If the UI state label reads below 1.0, the NPC also fires next frame, while this
				// frame's move still happens.
				if( float.Parse( m_xGame.FindObject("txt_state").GetComponent<UILabel>().text ) < 1.0f ) { m_nOtherStep = 5; }

				//--- left or right
				int nLRValue = -1;
				int nTBValue = -1;
				if( m_xGame.BG_POSITION.x > vecStateTarget.x ) { nLRValue = 1; }
				if( m_xGame.BG_POSITION.y > vecStateTarget.y ) { nTBValue = 1; }

				float fMOV_Distance = Vector2.Distance(m_xGame.BG_POSITION, vecStateTarget);
				// The first frame makes one coarse swing. The virtual touch is set twice the
				// remaining distance away, which MoveControl turns into a large clamped momentum.
				// The stop point is stored in m_vecTempTarget, 150 to the right for moving
				// targets.
				if( m_nOtherMoveCount == 1 )
				{
					if( m_xGame.IsMovingTarget() == false )
					{
						MoveControl(m_fOldPositionX + nLRValue * 2 * Mathf.Abs(m_xGame.BG_POSITION.x - vecStateTarget.x), m_fOldPositionY + nTBValue * 2 * Mathf.Abs(m_xGame.BG_POSITION.y - vecStateTarget.y));
						m_vecTempTarget = new Vector2(vecStateTarget.x, vecStateTarget.y);
					}
					else
					{
						MoveControl(m_fOldPositionX + nLRValue * 2 * Mathf.Abs(m_xGame.BG_POSITION.x - vecStateTarget.x - 150), m_fOldPositionY + nTBValue * 2 * Mathf.Abs(m_xGame.BG_POSITION.y - vecStateTarget.y));
						m_vecTempTarget = new Vector2(vecStateTarget.x + 150, vecStateTarget.y);
					}
					
				}
				else if( m_vecTempTarget != Vector2.zero )
				{
					float fTempDistance = Vector2.Distance(m_xGame.BG_POSITION, m_vecTempTarget);
					if( m_xGame.IsMovingTarget() == false )
					{
						// Passing the old position gives a zero delta, so the stored momentum
						// keeps carrying the background until it is within 100 times scale of the
						// stop point.
						if( fTempDistance > 100 * m_xGame.fTargetScale ) { MoveControl(m_fOldPositionX, m_fOldPositionY); }
						else { m_vecTempTarget = Vector2.zero; }	
					}
					else
					{
						if( fTempDistance > 10 * m_xGame.fTargetScale && m_vecTempTarget.y < m_xGame.BG_POSITION.y ) 
						{ 
							MoveControl(m_fOldPositionX, m_fOldPositionY); 
						}
						else
						{
							m_vecTempTarget = Vector2.zero;
							// For a moving target the horizontal momentum is reversed and the
							// vertical part is dropped once the swing ends.
							m_vecMove = new Vector2(-m_vecMove.x, 0.0f);							
						}
					}
					
				}
				else
				{
					if( m_xGame.IsMovingTarget() == false )
					{
						// After the swing, each frame nudges the virtual touch by one unit on each
						// axis toward the target, which MoveControl accumulates into momentum.
						MoveControl((m_fOldPositionX + nLRValue * 1), (m_fOldPositionY + nTBValue * 1));		//--- 점점 움직이면서 타겟에 다가감
					}
					else
					{
						MoveControl((m_fOldPositionX + nLRValue * 2), (m_fOldPositionY + nTBValue * 0.2f));		//--- 점점 움직이면서 타겟에 다가감
					}
				}
			}
			return;
		}

		// The NPC fires through the same ProcessShot as the player, using the enemy aim centre and
		// enemy round.
		if( m_nOtherStep == 5 )
		{
			m_xGame.SetStateLabel("SHOT");
			ProcessShot();
			m_ePlayerState = SCGAMEDEFINE.GamePlayerState.SHOT;
			m_nOtherDelay = 0;
			m_nOtherStep = 6;
			return;
		}

		if( m_nOtherStep == 6 )
		{
			m_nOtherDelay ++;
			return;
		}

		if( m_nOtherStep == 7 )
		{
			m_bIsAimMove = false;
			m_xGame.SetAimMove(m_bIsAimMove, m_enumTurnFlag);
			m_ePlayerState = SCGAMEDEFINE.GamePlayerState.WAIT;
			m_nOtherStep = 0;
			ChangeTurn();
		}
	}

	#endregion

	#region -- Shooting Method

	/// <summary>
	/// StopAllCoroutines cancels pending turn, tutorial and countdown coroutines before OutGame
	/// starts, so none of them can change the state after CLOSE.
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
	/// Waits 2 seconds after the game UI's end handling, then opens the result screen.
	/// </summary>
	IEnumerator OutGame()
	{
		m_eGameState = SCGAMEDEFINE.GameState.CLOSE;
		yield return new WaitForSeconds(2.0f);
		m_xGame.OpenResult();
		yield return null;
	}

    /// <summary>
    /// Flips the turn and increments the incoming side's round. For example, with user 3 and enemy
    /// 2, handing over to the enemy makes it enemy 3. The match ends when either count exceeds
    /// MAX_GAME_ROUND, before the next turn is shown. Enemy turns restart the NPC at step 2.
    /// </summary>
    public void ChangeTurn() 
	{
		m_vecTurnMOA = m_xGame.GetGameMOA();

		m_xGame.SetChildActive("img_dragmark", false);

		int nRoundCount = 0;
        if (m_enumTurnFlag == SCGAMEDEFINE.GameTurn.MY_TURN ) 
		{
            m_enumTurnFlag = SCGAMEDEFINE.GameTurn.OTHER_TURN;
			m_nOtherStep = 2;

			m_nEnemyRound ++;
			nRoundCount = m_nEnemyRound;

			m_xGame.SetChildActive("img_dragmark", false);
        }
		else
		{
			m_enumTurnFlag = SCGAMEDEFINE.GameTurn.MY_TURN;
			m_xGame.SetChildActive("img_ravalpointer", false);

			m_nUserRound ++;
			nRoundCount = m_nUserRound;    
		}

		if(m_nUserRound > SCDEFINE.MAX_GAME_ROUND || m_nEnemyRound > SCDEFINE.MAX_GAME_ROUND)
		{		
			EndGame(false);
			return;
		}		

		m_xGame.ZoomActive(false, m_enumTurnFlag);
		StartCoroutine(m_xGame.SetTurn(m_enumTurnFlag, nRoundCount));
    }
	
	#endregion

	#region -- Play Screen Method

	/// <summary>
	/// Instantiates the world's background prefab under the target object and scales its sky child
	/// for the screen aspect. It then sets TUTORIAL or READY.
	/// </summary>
	public void StartGame() 
	{
		GameObject xBGPrefab = Resources.Load<GameObject>("Prefab/world/" + m_xGame.GetSpecWorld().strPrefabBGName);
		GameObject xBGObject = Instantiate
		(
			xBGPrefab, 
			Vector3.zero, 
			Quaternion.identity
		);

		xBGObject.name = m_xGame.GetSpecWorld().strPrefabBGName;
		xBGObject.transform.parent = m_xGame.GetTargetObject().transform;

		//--- Game start Background Map Sky Manage Variable

		m_xMapSky = xBGObject.transform.FindChild("sky").gameObject;
		
		// Screen.width / 9 is integer division. For example, 1080 by 2160 gives 120 and 135, so
		// the sky is scaled up by 1.125 from its x scale. Both axes take the same value.
		float fWidthRatio = Screen.width / 9;
		float fHeightRatio = Screen.height / 16;

		if( fWidthRatio > fHeightRatio ) { m_xMapSky.transform.localScale = new Vector3(m_xMapSky.transform.localScale.y * (fWidthRatio / fHeightRatio), m_xMapSky.transform.localScale.y * (fWidthRatio / fHeightRatio), 1.0f); }
		else { m_xMapSky.transform.localScale = new Vector3(m_xMapSky.transform.localScale.x * (fHeightRatio / fWidthRatio), m_xMapSky.transform.localScale.x * (fHeightRatio / fWidthRatio), 1.0f); }



		m_boxTarget.size = new Vector3(2000, 2000, 0);

		m_xMoveObjectTransform = m_xGame.FindObject("img_bg").transform;
		m_objGame = m_xGame.GetTargetObject();

		transform.localScale = m_objGame.transform.localScale;

		if( m_bIsTutorial )
		{
			m_eGameState = SCGAMEDEFINE.GameState.TUTORIAL;
		}
		else
		{
			m_eGameState = SCGAMEDEFINE.GameState.READY;
		}
	}

	/// <summary>
	/// Called when a tween finishes. After a shot it only resets the tween and momentum. Otherwise
	/// it stores the current touch as the drag origin so the first MoveControl delta is small, then
	/// sets READY. This is the only place the player state becomes READY, which is what allows
	/// dragging and firing.
	/// </summary>
	public void EndTweenFunction()
	{
		if( m_bIsTutorial ) 
		{ 
			m_xGame.SetChildActive("btn_tutorial_guide", false);
			if( m_nTutorialStep == 2 ) { m_xGame.SetLabelText("label_tutorial_notice", SCSingleton<UIManager>.instance.GetGameString(900820085)); }
		}

		if( m_ePlayerState == SCGAMEDEFINE.GamePlayerState.SHOT )
		{
			m_xGame.ResetTweenPosition();
			m_vecMove = Vector2.zero;
			return;
		}

		m_fOldPositionX = GetTouchPositionX();
		m_fOldPositionY = GetTouchPositionY();
		
		GameObject imgBG = m_xGame.FindObject("img_bg");
		m_fBGSizeX = imgBG.transform.localScale.x * imgBG.GetComponent<UISprite>().localSize.x;
		m_fBGSizeY = imgBG.transform.localScale.y * imgBG.GetComponent<UISprite>().localSize.y;
		
		m_xGame.SetStateLabel("Ready Finished");
		m_ePlayerState = SCGAMEDEFINE.GamePlayerState.READY;
		m_xGame.ZoomActive(true, m_enumTurnFlag);
	}

    /// <summary>
    /// Gives the current side a zero score and changes turn immediately, without the chance check
    /// in SetNextTurn.
    /// </summary>
    public void SkipTurn() 
	{
		m_xGame.SetScore(m_enumTurnFlag, 0);
		m_xGame.StopRemainTimeGaague();

		m_xGame.ResetTweenPosition();

		m_vecMove = Vector2.zero;
		m_bIsAimMove = false;
		m_xGame.SetAimMove(m_bIsAimMove, m_enumTurnFlag);
		m_ePlayerState = SCGAMEDEFINE.GamePlayerState.WAIT;
		ChangeTurn();
	}
	
	/// <summary>
	/// Waits 3 seconds, then changes turn.
	/// </summary>
	IEnumerator CoroutineSkipTurn()
	{
		Debug.Log("Next Turn Start");

		yield return new WaitForSeconds(3.0f);
		ChangeTurn();
		yield return null;
	}

	/// <summary>
	/// Runs 3 seconds after the shot result. Outside the tutorial, a zero score while no chance
	/// round is recorded starts the chance flow and stops here. In the tutorial it steps back one,
	/// so step 3 becomes 2 and the shot is retried.
	/// </summary>
	IEnumerator SetNextTurn(float fScore)
	{
		yield return new WaitForSeconds(3.0f);

		//--- Time OverTime
		if( fScore == 0 && m_nChanceRound == 0 ) 
		{ 
			if( m_bIsTutorial == false )
			{
				ProcessChance();
				yield break;
			}
			else
			{
				m_nTutorialStep --;
				m_eGameState = SCGAMEDEFINE.GameState.TUTORIAL;
			}
		}

		m_xGame.ShotDirection(false, 0.0f);
		m_xGame.StopRemainTimeGaague();

		m_bIsAimMove = false;
		m_xGame.SetAimMove(m_bIsAimMove, m_enumTurnFlag);
		m_ePlayerState = SCGAMEDEFINE.GamePlayerState.WAIT;

		if( m_bIsTutorial == false ) { ChangeTurn(); }
		else { m_eGameState = SCGAMEDEFINE.GameState.TUTORIAL; }

		yield return null;
	}

	#endregion

	#region -- MAP Method

	/// <summary>
	/// Puts the sky back at a fixed point far behind the scene, undoing the parallax that
	/// MoveControl accumulated.
	/// </summary>
	public void ResetMapSky () 
	{
		if(m_xMapSky != null)
		{
			m_xMapSky.transform.position = new Vector3(0.0f, 0.3f, 10000);
		}
	}

	#endregion

	#region -- Chance Method

	/// <summary>
	/// Shows the chance portrait for 1 second, then the selection image, and starts a looping
	/// heartbeat sound that ProcessShot stops.
	/// </summary>
	IEnumerator CoroutineChanceStartDirection()
	{
		//--- 애니메이션 연출
		m_xGame.SetChildActive("img_double_portrait", true);
		SCSingleton<AudioManager>.instance.PlaySfx("Double");
		yield return new WaitForSeconds(1.0f);

		m_xGame.SetChildActive("img_double_portrait", false);
		m_xGame.SetChildActive("img_double_select", true);
		
		m_xGame.ZoomActive(false, m_enumTurnFlag);

		SCSingleton<AudioManager>.instance.PlaySfxLoop("efs_Heartbeat_normal_Loop");
		yield return null;
	}

	#endregion

	#region -- Target Image Method

	/// <summary>
	/// After 0.5 seconds it shows the shot result, then chains into SetNextTurn with the same
	/// score.
	/// </summary>
	IEnumerator CoroutineTargetDirection(float fScore)
	{
		yield return new WaitForSeconds(0.5f);
		m_xGame.ShotDirection(true, fScore);
		m_xGame.ZoomActive(true, m_enumTurnFlag);
		m_xGame.PlaySound(m_enumTurnFlag, fScore);

		StartCoroutine(SetNextTurn(fScore));
		yield return null;
	}

	#endregion

	#region -- Chance Round Function

	/// <summary>
	/// Records the higher round count as the chance round. A nonzero value keeps SetNextTurn from
	/// starting the chance flow again.
	/// </summary>
	public void ProcessChance()
	{
		if( m_nUserRound > m_nEnemyRound )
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
	/// Evens the round counts, clears that round's scores, and then rewinds one round, pointing the
	/// flag away from the starting side. ChangeTurn then hands the turn back to the starter. For
	/// example, with a player start and 3 to 3, it sets 2 to 2 with the enemy flag, and ChangeTurn
	/// makes it MY_TURN with round 3 again.
	/// </summary>
	public void ResetRound()
	{
		if( m_enumTurnFlag == SCGAMEDEFINE.GameTurn.MY_TURN )	{ m_nEnemyRound = m_nUserRound; }
		else { m_nUserRound = m_nEnemyRound; }
		
		m_xGame.ResetRoundScore(m_nUserRound);

		if( m_eStartTurn == SCGAMEDEFINE.GameTurn.MY_TURN ) 
        { 
			m_nUserRound -= 1;
			m_nEnemyRound = m_nUserRound;
			m_enumTurnFlag = SCGAMEDEFINE.GameTurn.OTHER_TURN; 
		}
        else 
        { 
			m_nEnemyRound -= 1; 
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
	/// A value of 100 is nonzero, so the zero-score check in SetNextTurn no longer calls
	/// ProcessChance.
	/// </summary>
	public void SetChanceDisAble()
	{
		m_nChanceRound = 100;
	}

	#endregion

	#region -- Process Function

	/// <summary>
	/// The landing point is the shooter's aim centre minus the background offset plus the MOA. For
	/// example, aim (0,0), background (20,-10) and MOA (1,2) give (-19,12). The score is read after
	/// img_shot is moved there.
	/// </summary>
	void ProcessShot()
	{
		m_xGame.SetChildActive("img_shot", true);
		SCSingleton<AudioManager>.instance.StopLoopSfx();

		if (SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.nVibrate == (int)SCDEFINE.VIBRATE_USE.USE) Handheld.Vibrate();

		float fShotPositionX; 
		float fShotPositionY;

		int nRoundValue = 0;
		if(m_enumTurnFlag == SCGAMEDEFINE.GameTurn.MY_TURN)
		{
			m_nUseDurability++;

			fShotPositionX = m_fAimCenterPositionX - m_xMoveObjectTransform.localPosition.x;
			fShotPositionY = m_fAimCenterPositionY - m_xMoveObjectTransform.localPosition.y;	

			nRoundValue = m_nUserRound;
		}
		else // 상대편이 쏠 때
		{
			fShotPositionX = m_fEnemyAimCenterPositionX - m_xMoveObjectTransform.localPosition.x;
			fShotPositionY = m_fEnemyAimCenterPositionY - m_xMoveObjectTransform.localPosition.y;	

			nRoundValue = m_nEnemyRound;
		}

		Vector2 vecMOA = m_xGame.GetGameMOA();
		fShotPositionX += vecMOA.x;
		fShotPositionY += vecMOA.y;

		m_xGame.SetObjectPosition("img_shot", fShotPositionX, fShotPositionY);
		float fShotScore = m_xGame.GetScore();
		m_xGame.SetScore(m_enumTurnFlag, fShotScore);

		//--- Reaction
		m_xGame.AimReaction(m_enumTurnFlag);		
		m_xGame.BGReaction(m_enumTurnFlag);

		//--- 타이머 멈추는 것
		m_xGame.StopRemainTimeGaague();
		//--- 마지막 이펙트 처리 
		m_xGame.PlayShotEffect(m_enumTurnFlag);
		//--- 타겟 moving 타입이면 멈추는 것
		m_xGame.StopTargetMove();
		//--- 강제로 타겟의 이동을 멈추게 하는 것
		m_vecMove = Vector2.zero;
			
		StartCoroutine(CoroutineTargetDirection(fShotScore));	
	}

	/// <summary>
	/// Only the first touch is read. Outside the player's turn, a touch only positions the rival
	/// pointer. On the player's turn, holding in WAIT enters aim mode, dragging in READY moves the
	/// view, and lifting in READY fires.
	/// </summary>
	void ProcessControl()
	{
		if(GetTouchStartCheck()) 
		{
			if(m_enumTurnFlag != SCGAMEDEFINE.GameTurn.MY_TURN) 
			{
				// Maps screen pixels to a 720 by 1280 layout centred on the screen. For example,
				// on 1080 by 1920 a touch at (1080,1920) becomes (360,640).
				float resolution_X = 720f / Screen.width;
				float resolution_Y = 1280f / Screen.height;
				float touchPositionX = (GetTouchPositionX() - (Screen.width /2f)) * resolution_X;
				float touchPositionY = (GetTouchPositionY() - (Screen.height /2f)) * resolution_Y;

				m_xGame.SetObjectPosition("img_ravalpointer", touchPositionX, touchPositionY);
			
				m_xGame.SetChildActive("img_ravalpointer", true);
				return;
			}

			m_xGame.SetChildActive("img_dragmark", false);
		}	

		if(GetTouchPushCheck()) 
		{
			if(m_enumTurnFlag != SCGAMEDEFINE.GameTurn.MY_TURN) { return; }
			if(m_bIsAimMove == false && m_ePlayerState == SCGAMEDEFINE.GamePlayerState.WAIT) 
			{ 
				m_bIsAimMove = true; 
				m_xGame.SetAimMove(m_bIsAimMove, m_enumTurnFlag);
				m_xGame.SetStateLabel("Ready Start");

				if(m_enumTurnFlag == SCGAMEDEFINE.GameTurn.MY_TURN) 
					m_xGame.SetChildActive("img_turn_notice", false);				
			}			
			if(m_ePlayerState == SCGAMEDEFINE.GamePlayerState.READY) 
			{
				MoveControl(GetTouchPositionX(), GetTouchPositionY());
				return;
			}
		}

		if(GetTouchEndCheck()) 
		{
			if(m_enumTurnFlag != SCGAMEDEFINE.GameTurn.MY_TURN) 
			{
				m_xGame.SetChildActive("img_ravalpointer", false);
				return;
			}

			if(m_ePlayerState == SCGAMEDEFINE.GamePlayerState.READY)
			{
				m_xGame.SetStateLabel("SHOT");
				ProcessShot();
				m_ePlayerState = SCGAMEDEFINE.GamePlayerState.SHOT;
                return;
			}

			if(m_ePlayerState == SCGAMEDEFINE.GamePlayerState.WAIT && m_bIsAimMove == true) 
			{ 
				m_bIsAimMove = false; 
				m_xGame.SetAimMove(m_bIsAimMove, m_enumTurnFlag);
				m_xGame.SetStateLabel("Cancel");
			}
		}
	}

	/// <summary>
	/// Adds the old minus new position to m_vecMove, so dragging right moves the background left.
	/// Each axis is clamped to the cap and the other axis is scaled by the same ratio. For example,
	/// (300,100) with a cap of 200 becomes (200,66.7).
	/// </summary>
	void MoveControl(float fTouchPositionX, float fTouchPositionY) 
	{
		float fControlMaximum = 200;
		float fMoveSpeed = 3.0f;
		float fControlSpeed = 0.02f;
		if(m_enumTurnFlag != SCGAMEDEFINE.GameTurn.MY_TURN) 
		{
			// The NPC moves at a quarter of the player's rate with a higher cap. Near its aim
			// point the cap shrinks with the target scale, with floors of 30 and 15, so the
			// approach slows for precision.
			fControlSpeed = 0.005f;
			fMoveSpeed = 0.0f;
			fControlMaximum = 400;

			Vector2 vecStateTarget = m_xGame.TARGET_POSITION;
			if( m_nOtherMoveCount > 0 ) { vecStateTarget = m_xGame.TARGET_POSITION - m_vecEnemyTargetGap; }

			float fMOV_Distance = Vector2.Distance(m_xGame.BG_POSITION, vecStateTarget);
			if( m_xGame.IsMovingTarget() == false ) 
			{ 
				if( fMOV_Distance < 150 * m_xGame.fTargetScale )
				{ 
					fControlMaximum = 200 * m_xGame.fTargetScale;
					if( fControlMaximum < 30 ) { fControlMaximum = 30; }
					if( m_nOtherMoveCount > 300 ) 
					{ 
						fControlMaximum = 100 * m_xGame.fTargetScale;
						if( fControlMaximum < 15 ) { fControlMaximum = 15; }
					}
				}
			}
			else
			{
				if( m_vecTempTarget == Vector2.zero && fMOV_Distance < 150 * m_xGame.fTargetScale ) 
				{ 
					fControlMaximum = 200 * m_xGame.fTargetScale;
					if( fControlMaximum < 50 ) { fControlMaximum = 50; }
				}
			}
		}
		Vector2 vecOld = new Vector2(m_fOldPositionX, m_fOldPositionY);
		Vector2 vecTouch = new Vector2(fTouchPositionX, fTouchPositionY);
		Vector2 vecGap = (vecOld - vecTouch);

		if(vecGap != Vector2.zero) { m_vecMove += vecGap; }
		
		if(m_vecMove.x > fControlMaximum) 
		{
			m_vecMove.y = m_vecMove.y * Mathf.Abs(fControlMaximum / m_vecMove.x);
			m_vecMove.x = fControlMaximum;
		} 
		else if(m_vecMove.x < -fControlMaximum) 
		{
			m_vecMove.y = m_vecMove.y * Mathf.Abs(fControlMaximum / m_vecMove.x);
			m_vecMove.x = -fControlMaximum; 
		}

		if(m_vecMove.y > fControlMaximum) 
		{
			m_vecMove.x = m_vecMove.x * Mathf.Abs(fControlMaximum / m_vecMove.y);
			m_vecMove.y = fControlMaximum;
		}
		else if(m_vecMove.y < -fControlMaximum)
		{
			m_vecMove.x = m_vecMove.x * Mathf.Abs(fControlMaximum / m_vecMove.y);
			m_vecMove.y = -fControlMaximum;
		}

		GameObject imgBG = m_xGame.FindObject("img_bg");
		GameObject imgAim = m_xGame.FindObject("img_aim");

		if(m_enumTurnFlag != SCGAMEDEFINE.GameTurn.MY_TURN) 
		{ 
			imgAim = m_xGame.FindObject("img_enemy_aim");
		}

		Vector3 vecBG = imgBG.transform.localPosition;	
		Vector3 vecSky = m_xMapSky.transform.position;

		// The player's cap of 200 times 0.02 moves the background at most 4 units per call. An
		// axis is frozen instead of letting the background go beyond 300 from centre.
		float fMoveX = m_vecMove.x * fControlSpeed;
		float fMoveY = m_vecMove.y * fControlSpeed;

		if(Math.Abs(vecBG.x + (m_vecMove.x * fControlSpeed)) > 300)
		{
			fMoveX = 0;
		}

		if(Math.Abs(vecBG.y + (m_vecMove.y * fControlSpeed)) > 300)
		{
			fMoveY = 0;
		}
		
		// The sky shifts by a small fraction of the background move, giving a parallax effect.
		m_xMapSky.transform.position = new Vector3(vecSky.x + (fMoveX) * 0.001f, vecSky.y + (fMoveY) * 0.0005f, vecSky.z);					
		imgBG.transform.localPosition = new Vector3(vecBG.x + fMoveX, vecBG.y + fMoveY, vecBG.z);	

		// Storing the new position makes the next delta cover only the movement since this call.
		m_fOldPositionX = fTouchPositionX; 
		m_fOldPositionY = fTouchPositionY;

		m_xGame.SetStateLabel(string.Format("{0} / {1} / {2}", m_vecMove, Vector2.Distance(m_xGame.BG_POSITION, m_xGame.TARGET_POSITION), m_nOtherMoveCount));
	}

	bool GetTouchEndCheck()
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

	bool GetTouchPushCheck()
	{
		if (Input.touchCount > 0)
		{
			Touch currTouch = Input.GetTouch(0);
			if (currTouch.phase == TouchPhase.Moved || currTouch.phase == TouchPhase.Stationary)
			{
				return true;
			}
			return false;
		}
		return false;
	}

	bool GetTouchStartCheck() 
	{
		if(Input.touchCount > 0) 
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began) 
			{
				return true;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Returns 0 when there is no touch, so callers should check a touch phase first.
	/// </summary>
	float GetTouchPositionX()
	{
		if(Input.touchCount > 0) { return Input.GetTouch(0).position.x; }
		return 0;
	}

	float GetTouchPositionY()
	{
		if(Input.touchCount > 0) { return Input.GetTouch(0).position.y; }
		return 0;
	}

	#endregion
}
