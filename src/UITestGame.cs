/*
 * Runs the in-game screen of a five-round, turn-based shooting match between the user and an NPC,
 * or a tutorial stage with no NPC. It loads the weapon specs, places the target and background for
 * each round, plays the aim, recoil and shot tweens, switches the zoom cameras, and turns shot
 * positions into scores and back. InitUI must run first: its RegisterControl caches every child
 * object the other methods use. InitTestGame then sets the stage, the weapons and the aim tween
 * endpoints, after which GameManager drives each turn through the SetTurn coroutine and the shot
 * methods, ending with EndGame and OpenResult. Per-round scores, totals, shot history, the current
 * MOA offset and the target scale are kept as fields across these calls. The aim timer and the
 * double-reward chance run as coroutines on UIManager and hand control back through
 * GameManager.SetGameState, SkipTurn, ProcessChance and ResetRound.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Child objects are reached by name through the UIBase helpers FindObject, SetChildActive,
/// SetLabelText and SetSpriteName. Apart from the button lookups in RegisterControl, no lookup here
/// checks for null, so renaming a child in the UI breaks the matching call.
/// </summary>
public class UITestGame : UIBase
{
    #region Public
    /// <summary>
    /// Scale of the current round's target sprite, copied from the world spec in SetTurn. GetScore,
    /// GetScorePosition, ShotDirection and the MOA label divide or multiply by it to move between
    /// screen units and unscaled target units.
    /// </summary>
    public float fTargetScale { get { return m_fTargetScale; } }
    #endregion

    #region Private
    bool m_bIsTutorial = false;
    UISlider m_xSlider = null;
    UISlider m_xChanceSlider = null;
    GameObject m_xLoading = null;
    TweenPosition m_xTweenPosition = null;
    TweenPosition m_xTweenEnemyAimPosition = null;
    TweenPosition m_xTargetTweenPosition = null;
    TweenPosition m_xBGTweenPosition = null;
    Vector3 m_vecTweenPositionTo = Vector3.zero;
    Vector3 m_vecTweenPositionFrom = Vector3.zero;
    Vector3 m_vecEnemyTweenPositionTo = Vector3.zero;
    Vector3 m_vecEnemyTweenPositionFrom = Vector3.zero;
    GameObject m_xBG = null;
    GameObject m_xShot = null;
    GameObject m_xTarget = null;
    GameObject m_xZoomCamera = null;
    GameObject m_xZoomScopeCamera = null;
    Camera m_cameraZoom = null;
    GameObject m_xEnemyZoomCamera = null;
    GameObject m_xEnemyZoomScopeCamera = null;
    Camera m_cameraEnemyZoom = null;
    /// <summary>
    /// Set only by EndGame and passed to UIResult by OpenResult, so it is still NONE if OpenResult
    /// runs before EndGame.
    /// </summary>
    SCGAMEDEFINE.GameResult m_eWinFlag = SCGAMEDEFINE.GameResult.NONE;
    float m_fUserTotalScore = 0;
    float m_fEnemyTotalScore = 0;
    /// <summary>
    /// Scores indexed by round minus one, for five rounds. A zero means the round has no score yet
    /// or was cleared by ResetRoundScore, and OpenResult treats any zero as an unfinished match.
    /// </summary>
    float[] m_fMyScore = new float[5];
    float[] m_fEnemyScore = new float[5];
    /// <summary>
    /// Handle to the SetRemainTimeGague countdown. The coroutine runs on UIManager rather than on
    /// this object, so it must also be stopped through UIManager.
    /// </summary>
    Coroutine m_currentRoutine = null;
    float m_fRemainSecond = 0;
    TweenAlpha m_talphaUserShot = null;
    TweenAlpha m_talphaEnemyUserShot = null;
    SPEC_SCWEAPONITEM m_specWeapon = null;
    SPEC_SCWEAPONITEM m_specNpcWeapon = null;
    SPEC_SCWORLD m_specWorld = null;
    T_NPC_DATA m_BattleNpc;
    GameObject m_xMOA = null;
    UILabel m_labelMOA = null;
    T_USER_ITEM_DATA m_tUserItem = null;
    /// <summary>
    /// Length of the aim countdown in seconds. RegisterControl seeds it from GameController, and
    /// SetTurn overwrites it on every turn.
    /// </summary>
    float m_fAimTime = 0;
    int m_nGameRound = 0;
    /// <summary>
    /// Ten slots of earlier hit positions in unscaled target units, two per round (see
    /// ResetRoundScore). Vector2.zero marks an empty slot, so a hit stored as exactly (0,0) is
    /// treated as empty and not redrawn.
    /// </summary>
    Vector2[] m_vecShotPositionList = null;
    /// <summary>
    /// Current aim offset for the turn, chosen by SetNewMOA or SetTutorialMoa and read back through
    /// GetGameMOA.
    /// </summary>
    Vector2 m_vecStageMOA = Vector2.zero;
    /// <summary>
    /// Starts at 1 until SetTurn copies the first round's scale, so any score computed before the
    /// first turn treats the target as unscaled.
    /// </summary>
    float m_fTargetScale = 1f;
    /// <summary>
    /// Handle to the SetChanceTimeGague coroutine, which also runs on UIManager. StartChance sets
    /// it, and the gauge clears it when its loop ends.
    /// </summary>
    Coroutine m_currentChanceRoutine = null;
    #endregion

    #region Other
    /// <summary>
    /// public
    /// </summary>
    public Vector2 TARGET_POSITION
    {
        // Offset of the target from the aim's resting position (m_vecTweenPositionTo). SetTurn
        // uses it as the background start X, and GetScorePosition as its origin. For example, the
        // aim resting at (0,-100) and the target at (200,50) give (-200,-150). It only has meaning
        // after InitTestGame has filled m_vecTweenPositionTo.
        get
        {
            return new Vector2(m_vecTweenPositionTo.x - m_xTarget.transform.localPosition.x
                , m_vecTweenPositionTo.y - m_xTarget.transform.localPosition.y);
        }
    }

    /// <summary>
    /// Background local position with z dropped.
    /// </summary>
    public Vector2 BG_POSITION
    {
        get
        {
            return new Vector2(m_xBG.transform.localPosition.x, m_xBG.transform.localPosition.y);
        }
    }

    /// <summary>
    /// GameManager's user round is one-based, so round 3 reads index 2. Rounds outside 1 to 5
    /// return 0 instead of throwing.
    /// </summary>
    public float GetLastUserScore()
    {
        float fScore = 0.0f;
        int rounds = SCSingleton<GameManager>.instance.GetUserRound() - 1;
        if (rounds >= 0 && rounds < 5)
        {
            fScore = m_fMyScore[rounds];
        }
        return fScore;
    }

    /// <summary>
    /// Uses a strict comparison, so a tie counts as the enemy not winning.
    /// </summary>
    public bool IsEnemyWin()
    {
        if (m_fEnemyTotalScore > m_fUserTotalScore)
        {
            Debug.Log("== ENEMY WIN ==");
            return true;
        }
        else
        {
            Debug.Log("== ENEMY LOSE ==");
        }

        return false;
    }

    public SPEC_SCWORLD GetSpecWorld()
    {
        return m_specWorld;
    }

	/// <summary>
	/// Opens the pause panel when the option button is showing. In the tutorial, where InitTestGame
	/// hides that button, it opens a confirm popup whose YES calls SCDEFINE.ApplicationQuit and
	/// whose NO has no callback.
	/// </summary>
	public override void InputBackButtonClicked()
	{
		if(FindObject("btn_option").activeSelf == true){
			btn_option_onClick();
		}
		if(m_bIsTutorial == true){
            UIPopupBasic popup = SCSingleton<UIManager>.instance.OpenPopup("UIPopupBasic") as UIPopupBasic;
            T_POPUP_CALLBACK PopCB = new T_POPUP_CALLBACK("YES", SCDEFINE.ApplicationQuit);
            T_POPUP_CALLBACK PopCB2 = new T_POPUP_CALLBACK("NO", null);
            popup.InitPopupBasic(SCDEFINE.POPUPTYPE.CONFIRM_TYPE,
			                     SCSingleton<UIManager>.instance.GetGameString(900000186),
			                     SCSingleton<UIManager>.instance.GetGameString(900000187),
			                     PopCB,
			                     PopCB2
			                    );
		}
	}

	/// <summary>
	/// The base setup runs before RegisterControl caches the child objects, and InitTestGame
	/// depends on those cached references.
	/// </summary>
	public override void InitUI(GameObject xObject)
    {
        base.InitUI(xObject);
        RegisterControl();
    }

    public override void OnUpdate()
    {
        if (Input.GetMouseButton(0))
        {
            return;
        }

		
        if (Input.GetMouseButtonUp(0))
        {
            return;
        }
    }

    /// <summary>
    /// Toggles the entry notice whose text InitBettleNpc fills with the NPC's name and weapon.
    /// SetTurn hides it each turn and shows it only on the enemy's first-round turn.
    /// </summary>
    public void SetEnemyWeaponNotice(bool bNotice)
    {
        if (bNotice)
        {
            SetChildActive("spr_enter_notice", true);
        }
        else
        {
            SetChildActive("spr_enter_notice", false);
        }
    }

    /// <summary>
    /// Returns false while no world spec has been set, which is the case before InitTestGame.
    /// </summary>
    public bool IsSnipeMode()
    {
        if (m_specWorld != null)
        {
            if (m_specWorld.nGameType == (int)SCGAMEDEFINE.StageType.SNIPER)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True only while the target tween is enabled, which SetTurn does for a target08 sprite
    /// outside sniper mode. StopTargetMove turns it off.
    /// </summary>
    public bool IsMovingTarget()
    {
        return m_xTargetTweenPosition.enabled;
    }

    /// <summary>
    /// Needs m_specWorld from InitTestGame and the cached tweens and cameras from RegisterControl.
    /// It is skipped in the tutorial, so the NPC fields stay unset there.
    /// </summary>
    void InitBettleNpc(T_NPC_DATA BattleNpc)
    {
        m_BattleNpc = BattleNpc;

        // Rifle stages take the NPC's game_type1_equip_weapon, and every other stage type takes
        // game_type2_equip_weapon.
        if (m_specWorld.nGameType == (int)SCGAMEDEFINE.StageType.RIFLE)
        {
            m_specNpcWeapon = SCSingleton<SpecManager>.instance.GetSpecData(typeof(SPEC_SCWEAPONITEM).Name, m_BattleNpc.game_type1_equip_weapon) as SPEC_SCWEAPONITEM;
        }
        else
        {
            m_specNpcWeapon = SCSingleton<SpecManager>.instance.GetSpecData(typeof(SPEC_SCWEAPONITEM).Name, m_BattleNpc.game_type2_equip_weapon) as SPEC_SCWEAPONITEM;
        }

		// Fills a formatted game string with the NPC's nickname and the localized name of its
		// weapon.
		SetLabelText("label_enter_notice", 
		             string.Format(SCSingleton<UIManager>.instance.GetGameString(900000181),
		              m_BattleNpc.nickname, 
		              SCSingleton<UIManager>.instance.GetGameString(m_specNpcWeapon.nName)));

        SetLabelText("label_enemy_name", m_BattleNpc.nickname);

        // The slide-in runs from one sprite height below the enemy aim's placed position up to
        // that position. For example, an aim at y 0 with a 200-unit-tall sprite slides in from y
        // -200. These endpoints must be captured before any tween has moved the aim.
        m_vecEnemyTweenPositionTo = new Vector3(
             m_xTweenEnemyAimPosition.gameObject.transform.localPosition.x
            , m_xTweenEnemyAimPosition.transform.localPosition.y
            , m_xTweenEnemyAimPosition.gameObject.transform.localPosition.z
        );

        m_vecEnemyTweenPositionFrom = new Vector3(
             m_xTweenEnemyAimPosition.gameObject.transform.localPosition.x
            , m_xTweenEnemyAimPosition.gameObject.transform.localPosition.y - m_xTweenEnemyAimPosition.gameObject.GetComponent<UISprite>().localSize.y
            , m_xTweenEnemyAimPosition.gameObject.transform.localPosition.z
        );

        SetSpriteName("img_enemy_aim", m_specNpcWeapon.strAimAtlas, m_specNpcWeapon.strAimImage);
        SetSpriteName("enemy_img_scope", m_specNpcWeapon.strAimAtlas, m_specNpcWeapon.strAimImage);
        SetSpriteName("img_enemy_shoot", m_specNpcWeapon.strShotEffect);

        //카메라
        float fZoomSize = m_specNpcWeapon.fAimingDistance / 10000.0f;

        // Zoom is the weapon's aiming distance divided by 10000, clamped to the SCGAMEDEFINE
        // range. For example, 25000 becomes 2.5 before clamping. A smaller orthographic size shows
        // less of the scene, so it magnifies more.
        if (fZoomSize > SCGAMEDEFINE.MAX_ZOOM_VALUE)
        {
            fZoomSize = SCGAMEDEFINE.MAX_ZOOM_VALUE;
        }
        else if (fZoomSize < SCGAMEDEFINE.MIN_ZOOM_VALUE)
        {
            fZoomSize = SCGAMEDEFINE.MIN_ZOOM_VALUE;
        }

        m_cameraEnemyZoom.orthographicSize = fZoomSize;

        // Places the enemy aim sprite at the vertical offset given by its weapon spec.
        SetObjectPosition("img_enemy_aim", 0, m_specNpcWeapon.nAimPositionY);
    }

    /// <summary>
    /// Every path leaves m_tUserItem non-null because SetTurn reads item_aim_time and item_moa from
    /// it on the user's turn.
    /// </summary>
    void InitUserData()
    {
        if (m_bIsTutorial == false)
        {
            // Outside the tutorial, the equipped rifle is used on rifle stages and the equipped
            // sniper weapon on all others.
            if (m_specWorld.nGameType == (int)SCGAMEDEFINE.StageType.RIFLE)
            {
                m_tUserItem = SCSingleton<MainApp>.instance.GAMEDATA.GetUserEquipWeapon(SCDEFINE.WeaponType.RIFLE);
            }
            else
            {
                m_tUserItem = SCSingleton<MainApp>.instance.GAMEDATA.GetUserEquipWeapon(SCDEFINE.WeaponType.SNIPER);
            }
            // The weapon spec is looked up through the item's item_master_id.
            m_specWeapon = SCSingleton<SpecManager>.instance.GetSpecData(typeof(SPEC_SCWEAPONITEM).Name, m_tUserItem.item_master_id) as SPEC_SCWEAPONITEM;

            SetLabelText("label_user_name", SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().nickname);
        }
        else
        {
            // The tutorial does not read the user's inventory. It builds an equipped item from one
            // fixed weapon spec, with full durability, no auto-repair, and stats copied from that
            // spec.
            m_specWeapon = SCSingleton<SpecManager>.instance.GetSpecData(typeof(SPEC_SCWEAPONITEM).Name, 200100001) as SPEC_SCWEAPONITEM;
            T_USER_ITEM_DATA tTutorialItem = new T_USER_ITEM_DATA();
            tTutorialItem.item_master_id = m_specWeapon.nIndex;
            tTutorialItem.item_durability = m_specWeapon.nDurabilityMax;
            tTutorialItem.item_equip_flag = 1;
            tTutorialItem.item_master_type = m_specWeapon.nType;
            tTutorialItem.auto_repair = 0;
            tTutorialItem.item_aim_time = m_specWeapon.fAimTime;
            tTutorialItem.item_stability = m_specWeapon.fStability;
            tTutorialItem.item_moa = m_specWeapon.fMOA;
            tTutorialItem.item_aiming_distance = m_specWeapon.fAimingDistance;
            tTutorialItem.item_durability_max = m_specWeapon.nDurabilityMax;
            m_tUserItem = tTutorialItem;
        }

        // The aim and scope sprites share the same image from the weapon spec.
        SetSpriteName("img_user_shoot", m_specWeapon.strShotEffect);
        SetSpriteName("img_aim", m_specWeapon.strAimAtlas, m_specWeapon.strAimImage);
        SetSpriteName("img_scope", m_specWeapon.strAimAtlas, m_specWeapon.strAimImage);

        //카메라
        float fZoomSize = m_specWeapon.fAimingDistance / 10000.0f;

        // Same clamp as for the NPC camera, applied here to the user's zoom camera.
        if (fZoomSize > SCGAMEDEFINE.MAX_ZOOM_VALUE)
        {
            fZoomSize = SCGAMEDEFINE.MAX_ZOOM_VALUE;
        }
        else if (fZoomSize < SCGAMEDEFINE.MIN_ZOOM_VALUE)
        {
            fZoomSize = SCGAMEDEFINE.MIN_ZOOM_VALUE;
        }

        m_cameraZoom.orthographicSize = fZoomSize;

        SetObjectPosition("img_aim", 0, m_specWeapon.nAimPositionY);
    }

    /// <summary>
    /// A null world spec only logs and returns, leaving the previous state untouched. The order
    /// matters: m_specWorld must be set before InitUserData and InitBettleNpc read its nGameType,
    /// and the aim endpoints must be computed before ResetTweenPosition copies them.
    /// </summary>
    public void InitTestGame(SPEC_SCWORLD specWorld, T_NPC_DATA BattleNpc, bool bIsTutorial = false)
    {
        if (specWorld == null)
        {
            Debug.Log("ERROR SPECWORLD!!!");
            return;
        }

        // Clears the round counter and all ten per-round score slots so a new match starts from
        // zero. The running totals are not reset here.
        m_nGameRound = 0;

        for (int i = 0; i < m_fMyScore.Length; ++i)
        {
            m_fMyScore[i] = 0;
            m_fEnemyScore[i] = 0;
        }

        m_bIsTutorial = bIsTutorial;
        m_specWorld = specWorld;

        // The N0 format adds group separators and drops decimals, so 15000 shows as "15,000" under
        // an English culture.
        SetLabelText("label_game_reward", string.Format("{0:N0}", specWorld.nWinningPrice));
        SetSpriteName("img_bg", specWorld.strImgBGAtlasName, specWorld.strImgBGName);

        InitUserData();

		// The tutorial hides the reward, both score boards and the option button, and sets up no
		// NPC.
		if (bIsTutorial == true)
        {
			SetChildActive("img_game_reward", false);
			SetChildActive("img_enemy_score", false);
			SetChildActive("img_user_score", false);
			SetChildActive("btn_option", false);
		}
        else
        {
            InitBettleNpc(BattleNpc);
            SetChildActive("img_moa", true);

			// Raises the stored tutorial step to 4 and sends it to the server once. Later games
			// skip this because the step is already at least 4.
			if(SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().tutorial_step < 4){
				SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().tutorial_step = 4;
				SCSingleton<WebNetworkSendManager>.instance.SCSetTutorialStep(SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().tutorial_step);
			}
        }

        // Same slide-in endpoints as the enemy aim: from one sprite height below the user aim up
        // to its placed position.
        m_vecTweenPositionTo = new Vector3(
            m_xTweenPosition.gameObject.transform.localPosition.x
            , m_xTweenPosition.transform.localPosition.y
            , m_xTweenPosition.gameObject.transform.localPosition.z
            );

        m_vecTweenPositionFrom = new Vector3(
             m_xTweenPosition.gameObject.transform.localPosition.x
            , m_xTweenPosition.gameObject.transform.localPosition.y - m_xTweenPosition.gameObject.GetComponent<UISprite>().localSize.y
            , m_xTweenPosition.gameObject.transform.localPosition.z
        );

        ResetTweenPosition();

        // GameManager.EndTweenFunction is notified whenever either aim tween finishes. This
        // includes the short recoil tweens from AimReaction, which reuse the same components.
        m_xTweenPosition.AddOnFinished(SCSingleton<GameManager>.instance.EndTweenFunction);
        m_xTweenEnemyAimPosition.AddOnFinished(SCSingleton<GameManager>.instance.EndTweenFunction);

        // Sets up the first round's target from index 0 of the spec arrays. SetTurn repeats the
        // same steps for later rounds.
        SetSpriteName("img_target", m_specWorld.strImgTargetName[0]);
        SetObjectPosition("img_target", m_specWorld.nImgTargetPositionX[0], m_specWorld.nImgTargetPositionY[0]);

        // The target swings from 150 units right of its spec X to 150 units left over 8 seconds.
        // For example, X 100 runs from 250 to -50. The tween stays disabled unless the check below
        // starts it.
        m_xTargetTweenPosition.to = new Vector3(m_specWorld.nImgTargetPositionX[0] - 150, m_xTarget.transform.localPosition.y, m_xTarget.transform.localPosition.z);
        m_xTargetTweenPosition.from = new Vector3(m_specWorld.nImgTargetPositionX[0] + 150, m_xTarget.transform.localPosition.y, m_xTarget.transform.localPosition.z);
        m_xTargetTweenPosition.duration = 8f;
        m_xTargetTweenPosition.enabled = false;

        if (IsSnipeMode() == true)
        {
            m_xTargetTweenPosition.enabled = false;
        }
        else
        {
            // Only a target sprite named target08 moves, and never in sniper mode.
            if (m_specWorld.strImgTargetName[0] == "target08")
            {
                m_xTargetTweenPosition.ResetToBeginning();
                m_xTargetTweenPosition.PlayForward();
                m_xTargetTweenPosition.enabled = true;
            }
        }

        SetSpriteScale("img_target", m_specWorld.fImgTargetScale[0], m_specWorld.fImgTargetScale[0]);

        SCSingleton<AudioManager>.instance.PlayBgm(m_specWorld.strBGMName);
        // GameManager is initialised last, once the UI, weapons and tweens are ready.
        SCSingleton<GameManager>.instance.SetInitGameManager(m_bIsTutorial);
    }

    /// <summary>
    /// Restores the 0.3-second slide-in endpoints that AimReaction overwrites with recoil
    /// endpoints. Without this, the next SetAimMove would replay the recoil instead of sliding the
    /// aim in.
    /// </summary>
    public void ResetTweenPosition()
    {
        m_xTweenPosition.to = m_vecTweenPositionTo;
        m_xTweenPosition.from = m_vecTweenPositionFrom;
        m_xTweenPosition.duration = 0.3f;

        m_xTweenEnemyAimPosition.to = m_vecEnemyTweenPositionTo;
        m_xTweenEnemyAimPosition.from = m_vecEnemyTweenPositionFrom;
        m_xTweenEnemyAimPosition.duration = 0.3f;
    }

    /// <summary>
    /// Plays a 0.1-second kick on the shooter's aim through the same tweens SetAimMove uses, so it
    /// overwrites their slide-in endpoints.
    /// </summary>
    public void AimReaction(SCGAMEDEFINE.GameTurn eTurn)
    {
        //타겟 이동 주기
        if (eTurn == SCGAMEDEFINE.GameTurn.MY_TURN)
        {
            // Recoil kick: the aim jumps to a point 60 units up and tweens back to where it was
            // in 0.1s.
            m_xTweenPosition.to = m_xTweenPosition.gameObject.transform.localPosition;
            m_xTweenPosition.from = m_xTweenPosition.gameObject.transform.localPosition
                + new Vector3(0, 60, 0);

            m_xTweenPosition.duration = 0.1f;
            // ResetToBeginning makes the tween start again from its from point even if it has
            // already played.
            m_xTweenPosition.ResetToBeginning();
            m_xTweenPosition.PlayForward();
            m_xTweenPosition.enabled = true;
        }
        else
        {
            m_xTweenEnemyAimPosition.to = m_xTweenEnemyAimPosition.gameObject.transform.localPosition;
            m_xTweenEnemyAimPosition.from = m_xTweenEnemyAimPosition.gameObject.transform.localPosition
                + new Vector3(m_xTweenEnemyAimPosition.gameObject.transform.localPosition.x, 60, m_xTweenEnemyAimPosition.gameObject.transform.localPosition.z);

            m_xTweenEnemyAimPosition.duration = 0.1f;
            m_xTweenEnemyAimPosition.ResetToBeginning();
            m_xTweenEnemyAimPosition.PlayForward();
            m_xTweenEnemyAimPosition.enabled = true;
        }
    }

    /// <summary>
    /// Drops the background 60 units below its current position over 0.25 seconds, so repeated
    /// calls keep shifting it lower. SetTurn moves it back to y 0 at the start of each turn.
    /// </summary>
    public void BGReaction(SCGAMEDEFINE.GameTurn eTurn)
    {
        m_xBGTweenPosition.to = new Vector3(m_xBG.transform.localPosition.x,
            m_xBG.transform.localPosition.y - 60, m_xBG.transform.localPosition.z);
        m_xBGTweenPosition.from = m_xBG.transform.localPosition;
        m_xBGTweenPosition.duration = 0.25f;
        m_xBGTweenPosition.ResetToBeginning();
        m_xBGTweenPosition.PlayForward();
        m_xBGTweenPosition.enabled = true;
    }

    /// <summary>
    /// Caches the components and child objects the rest of the class uses, wires the buttons and
    /// hides every transient widget. InitUI calls it before InitTestGame.
    /// </summary>
    public override void RegisterControl()
    {
        GameObject xObject = null;

        SetChildActive("img_aim", false);

        //Spec에 따른 설정
        xObject = FindObject("img_aim");
        // The aim sprites carry the TweenPosition components used for both the slide-in and the
        // recoil.
        m_xTweenPosition = xObject.GetComponent<TweenPosition>();

        xObject = FindObject("img_enemy_aim");
        m_xTweenEnemyAimPosition = xObject.GetComponent<TweenPosition>();

        m_xBG = FindObject("img_bg");
        m_xBGTweenPosition = m_xBG.GetComponent<TweenPosition>();

        m_xShot = FindObject("img_shot");

        xObject = FindObject("img_target");
        m_xTarget = xObject;
        m_xTargetTweenPosition = xObject.GetComponent<TweenPosition>();

        // Each button is optional. It is wired only if its object exists, unlike the sliders and
        // cameras below, which must exist.
        xObject = FindObject("btn_test");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_test_onClick);
        }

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

        xObject = FindObject("btn_double_select_no");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_double_select_no_onClick);
        }

        xObject = FindObject("btn_double_select_ok");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_double_select_ok_onClick);
        }

        xObject = FindObject("btn_tutorial_next");
        if (xObject != null)
        {
            EventDelegate.Add(xObject.GetComponent<UIButton>().onClick, btn_tutorial_next_onClick);
        }

        m_xSlider = FindObject("progressbar_state").GetComponent<UISlider>();
        m_xChanceSlider = FindObject("double_select_time").GetComponent<UISlider>();

        // Each shot effect hides itself when its fade tween finishes.
        m_talphaUserShot = FindObject("img_user_shoot").GetComponent<TweenAlpha>();
        m_talphaUserShot.AddOnFinished(UserEffectFinish);

        m_talphaEnemyUserShot = FindObject("img_enemy_shoot").GetComponent<TweenAlpha>();
        m_talphaEnemyUserShot.AddOnFinished(EnemyEffectFinish);

        m_xZoomCamera = FindObject("zoom_camera");
        m_cameraZoom = m_xZoomCamera.GetComponent<Camera>();

        m_xZoomScopeCamera = FindObject("zoom_scope_camera");
        m_xEnemyZoomCamera = FindObject("enemy_zoom_camera");
        m_cameraEnemyZoom = m_xEnemyZoomCamera.GetComponent<Camera>();
        m_xEnemyZoomScopeCamera = FindObject("enemy_zoom_scope_camera");

        // All four zoom cameras start off. ZoomActive turns a side's pair on only for sniper
        // weapons.
        m_xZoomScopeCamera.SetActive(false);
        m_xZoomCamera.SetActive(false);
        m_xEnemyZoomScopeCamera.SetActive(false);
        m_xEnemyZoomCamera.SetActive(false);

        m_xMOA = FindObject("img_moa_direction");
        m_labelMOA = FindLabelObject("label_moa_count");

        // Seeds the aim time from GameController. SetTurn overwrites it on every turn.
        m_fAimTime = SCSingleton<GameController>.instance.nShotLimitSecond;

        // Ten slots, two per round across five rounds, all starting empty.
        m_vecShotPositionList = new Vector2[10];
        for (int i = 0; i < m_vecShotPositionList.Length; ++i)
        {
            m_vecShotPositionList[i] = Vector2.zero;
        }

        m_xBGTweenPosition.enabled = false;
        m_xTargetTweenPosition.enabled = false;

        // When the double-select panel's pop-in scale tween finishes, StartChance starts the
        // 10-second chance gauge.
        TweenScale xTween = FindObject("img_double_select").GetComponent<TweenScale>();
        xTween.AddOnFinished(StartChance);

        SetChildActive("img_ravalpointer", false);
        SetChildActive("img_dragmark", false);
        SetChildActive("img_ready_1", false);
        SetChildActive("img_ready_2", false);
        SetChildActive("img_ready_3", false);
        SetChildActive("img_start", false);
        SetChildActive("btn_option", false);
        SetChildActive("progressbar_state", false);
        SetChildActive("img_double_notice", false);
        SetChildActive("img_double_select", false);
        SetChildActive("img_double_state_notice", false);
        SetChildActive("img_double_portrait", false);
        SetChildActive("label_double_notice_success", false);
        SetChildActive("label_double_notice_fail", false);
        SetChildActive("widget_tutorial", false);

        SetChildActive("img_moa", false);

        // The success and fail notice texts are set once here, and ChanceSuccess and ChanceFail
        // only toggle them.
        SetLabelText("label_double_notice_success", SCSingleton<UIManager>.instance.GetGameString(900820078));
        SetLabelText("label_double_notice_fail", SCSingleton<UIManager>.instance.GetGameString(900820079));
    }

    /// <summary>
    /// Only sniper weapons use the zoom and scope cameras, so calls for a rifle turn change
    /// nothing. It reads m_specWeapon or m_specNpcWeapon, so it must follow InitTestGame.
    /// </summary>
    public void ZoomActive(bool bActive, SCGAMEDEFINE.GameTurn eTurn)
    {
        if (eTurn == SCGAMEDEFINE.GameTurn.MY_TURN)
        {
            if (m_xZoomCamera != null)
            {
                if (m_specWeapon.nType == (int)SCDEFINE.WeaponType.SNIPER)
                {
                    m_xZoomScopeCamera.SetActive(bActive);
                    m_xZoomCamera.SetActive(bActive);
                }
            }
        }
        else
        {
            if (m_xEnemyZoomCamera != null)
            {
                if (m_specNpcWeapon.nType == (int)SCDEFINE.WeaponType.SNIPER)
                {
                    m_xEnemyZoomScopeCamera.SetActive(bActive);
                    m_xEnemyZoomCamera.SetActive(bActive);
                }
            }
        }
    }

    /// <summary>
    /// Called when the user shot-effect fade finishes.
    /// </summary>
    void UserEffectFinish()
    {
        SetChildActive("img_user_shoot", false);
    }

    /// <summary>
    /// Called when the enemy shot-effect fade finishes.
    /// </summary>
    void EnemyEffectFinish()
    {
        SetChildActive("img_enemy_shoot", false);
    }

    /// <summary>
    /// Advances GameManager by one step.
    /// </summary>
    public void btn_test_onClick()
    {
        SCSingleton<GameManager>.instance.AddStep();
    }

    /// <summary>
    /// Declining hides both choice buttons, stops the chance gauge and runs ChanceFail at once,
    /// without the gauge's 0.5-second delay.
    /// </summary>
    void btn_double_select_no_onClick()
    {
        SetChildActive("btn_double_select_ok", false);
        SetChildActive("btn_double_select_no", false);
        SCSingleton<UIManager>.instance.StopCoroutine(m_currentChanceRoutine);
        SCSingleton<UIManager>.instance.StartCoroutine(ChanceFail());
    }

    /// <summary>
    /// Hides itself after opening the nickname popup.
    /// </summary>
    void btn_tutorial_next_onClick()
    {
        SCSingleton<UIManager>.instance.OpenPopup("UIPopupNickName");
        SetChildActive("btn_tutorial_next", false);
    }

    /// <summary>
    /// Marks the player's side of the double-reward choice. Success needs the rival's mark too.
    /// </summary>
    void btn_double_select_ok_onClick()
    {
        ChanceCheck(true);
    }

    /// <summary>
    /// Closes the pause panel and ends the match through GameManager, passing true.
    /// </summary>
    void btn_leave_onClick()
    {
        SetChildActive("Panel_pause", false);
        SCSingleton<GameManager>.instance.EndGame(true);
    }

    void btn_continue_onClick()
    {
        SetChildActive("Panel_pause", false);
    }

    public void btn_option_onClick()
    {
        SetChildActive("Panel_pause", true);
    }
    
    /// <summary>
    /// The score string is built only when all five rounds have a non-zero score, so any miss or
    /// cleared round sends an empty string. Each score is multiplied by 10 and joined with ';', so
    /// rounds of 10.5 give "105".
    /// </summary>
    public void OpenResult()
    {
        //결과 호출을 한다.
        bool isSend = true;

        for (int i = 0; i < m_fMyScore.Length; ++i)
        {
            if (m_fMyScore[i] == 0)
            {
                isSend = false;
            }
        }

        string szScore = string.Empty;

        if (isSend == true)
        {
            szScore = string.Format("{0};{1};{2};{3};{4}", m_fMyScore[0] * 10, m_fMyScore[1] * 10, m_fMyScore[2] * 10, m_fMyScore[3] * 10, m_fMyScore[4] * 10);
        }

        Debug.Log(string.Format("GAME SCORE STRING : {0}", szScore));

        // Assumes CreateUI makes UIResult the current UI before the cast. The win flag comes from
        // EndGame.
        SCSingleton<UIManager>.instance.CreateUI("UIResult");
        (SCSingleton<UIManager>.instance.CurrentUI() as UIResult).InitUIResult(m_BattleNpc, m_specWorld, m_fUserTotalScore, m_fEnemyTotalScore, m_eWinFlag, SCSingleton<GameManager>.instance.GetDoubleReward(), szScore);
    }

    /// <summary>
    /// Showing one side's aim hides the other, replays its slide-in from the beginning and plays
    /// that weapon's reload sound. Passing false hides both aims and the shot marker and resets the
    /// map sky.
    /// </summary>
    public void SetAimMove(bool bIsAimMove, SCGAMEDEFINE.GameTurn eTurn)
    {
        if (bIsAimMove == true)
        {
            if (eTurn == SCGAMEDEFINE.GameTurn.MY_TURN)
            {
                SetChildActive("img_aim", true);
                SetChildActive("img_enemy_aim", false);
                m_xTweenPosition.ResetToBeginning();
                m_xTweenPosition.PlayForward();
                SCSingleton<AudioManager>.instance.PlaySfx(m_specWeapon.strReloadSoundName);
            }
            else
            {
                SetChildActive("img_enemy_aim", true);
                SetChildActive("img_aim", false);
                m_xTweenEnemyAimPosition.ResetToBeginning();
                m_xTweenEnemyAimPosition.PlayForward();
                SCSingleton<AudioManager>.instance.PlaySfx(m_specNpcWeapon.strReloadSoundName);
            }
        }
        else
        {
            SetChildActive("img_aim", false);
            SetChildActive("img_enemy_aim", false);
            SetChildActive("img_shot", false);

            SCSingleton<GameManager>.instance.ResetMapSky();
        }
    }

    public void SetStateLabel(string strState)
    {
    }

    public Vector2 GetGameMOA()
    {
        return m_vecStageMOA;
    }

    /// <summary>
    /// Uses a fixed offset instead of a random one, and divides the label value by 1 rather than by
    /// the target scale. An offset of (3,4) shows "5".
    /// </summary>
    public void SetTutorialMoa(float fMoaX, float fMoaY)
    {
        m_vecStageMOA = new Vector2(fMoaX, fMoaY);
        m_labelMOA.text = string.Format("{0}", (Mathf.Floor(Vector2.Distance(Vector2.zero, m_vecStageMOA) / 1f * 100f) / 100f));

        float fDirect = 1f;

        if (m_vecStageMOA.x < 0)
        {
            fDirect = -1f;
        }

        m_xMOA.transform.eulerAngles = new Vector3(0, 0, fDirect * Vector2.Angle(Vector2.down, m_vecStageMOA));
    }

    /// <summary>
    /// Picks a distance in hundredths from the world's MOA minimum up to its maximum minus the
    /// weapon's MOA. Integer Random.Range excludes its upper bound, so min 1.0, max 3.0 and weapon
    /// 0.5 give Range(100,250), which is 1.00 to 2.49. SCGAMEDEFINE.DistanceRandomPosition then
    /// turns that distance into a 2D offset from zero.
    /// </summary>
    public void SetNewMOA(float fWeaponMOA)
    {
        float fMOADistance = UnityEngine.Random.Range((int)(m_specWorld.fMOAMin * 100.0f), (int)((m_specWorld.fMOAMax - fWeaponMOA) * 100.0f)) / 100.0f;

        m_vecStageMOA = SCGAMEDEFINE.DistanceRandomPosition(Vector2.zero, fMOADistance);

        // The label shows the offset in target units, truncated to two decimals. For example,
        // distance 1.234 at scale 0.5 gives 2.468, shown as 2.46. SetTurn sets m_fTargetScale
        // before calling this method.
        m_labelMOA.text = string.Format("{0}", (Mathf.Floor(Vector2.Distance(Vector2.zero, m_vecStageMOA) / m_fTargetScale * 100f) / 100f));

        // The direction arrow rotates by the unsigned angle from straight down, negated when x is
        // negative. An offset of (-3,-4) is 36.87 degrees from down, so the arrow turns -36.87.
        float fDirect = 1f;

        if (m_vecStageMOA.x < 0)
        {
            fDirect = -1f;
        }

        m_xMOA.transform.eulerAngles = new Vector3(0, 0, fDirect * Vector2.Angle(Vector2.down, m_vecStageMOA));
    }

    /// <summary>
    /// Runs as a coroutine for one turn. The state stays WAIT while the turn is set up, and the
    /// method ends in PLAYING with the countdown running, or in TUTORIAL before any timer starts.
    /// nRound is one-based and indexes the world spec's per-round arrays, so it must be between 1
    /// and their length.
    /// </summary>
    public IEnumerator SetTurn(SCGAMEDEFINE.GameTurn eTurn, int nRound)
    {
        SCSingleton<GameManager>.instance.SetGameState(SCGAMEDEFINE.GameState.WAIT);

        float fWeaponMOA = 0;
        SetEnemyWeaponNotice(false);

        // The user's turn takes aim time and MOA from the user's item, and the enemy's turn from
        // the NPC weapon spec. The enemy's first-round turn also shows its weapon notice.
        if (eTurn == SCGAMEDEFINE.GameTurn.MY_TURN)
        {
            SetSpriteName("img_turn_notice", "ui_ingame_myturn");
            m_xSlider.value = 0;
            m_fAimTime = m_tUserItem.item_aim_time;
            fWeaponMOA = m_tUserItem.item_moa;
        }
        else
        {
            SetSpriteName("img_turn_notice", "ui_ingame_rivalturn");
            m_fAimTime = m_specNpcWeapon.fAimTime;
            fWeaponMOA = m_specNpcWeapon.fMOA;

            if (nRound == 1)
            {
                SetEnemyWeaponNotice(true);
            }
        }

        if (SCSingleton<GameManager>.instance.GetDoubleReward() == true)
        {
            SetChildActive("img_double_state_notice", true);
        }
        else
        {
            SetChildActive("img_double_state_notice", false);
        }

        // A non-zero GameController limit replaces the weapon's aim time for both sides.
        if (SCSingleton<GameController>.instance.nShotLimitSecond != 0)
        {
            m_fAimTime = SCSingleton<GameController>.instance.nShotLimitSecond;
        }


        // Stops any countdown still running, so two timers never drive the slider at once.
        if (m_currentRoutine != null)
        {
            SCSingleton<UIManager>.instance.StopCoroutine(m_currentRoutine);
            m_currentRoutine = null;
        }

        // Repeats InitTestGame's target setup for this round's spec index.
        SetSpriteName("img_target", m_specWorld.strImgTargetName[nRound - 1]);
        SetObjectPosition("img_target", m_specWorld.nImgTargetPositionX[nRound - 1], m_specWorld.nImgTargetPositionY[nRound - 1]);

        m_xTargetTweenPosition.to = new Vector3(m_specWorld.nImgTargetPositionX[nRound - 1] - 150, m_xTarget.transform.localPosition.y, m_xTarget.transform.localPosition.z);
        m_xTargetTweenPosition.from = new Vector3(m_specWorld.nImgTargetPositionX[nRound - 1] + 150, m_xTarget.transform.localPosition.y, m_xTarget.transform.localPosition.z);
        m_xTargetTweenPosition.duration = 8f;
        m_xTargetTweenPosition.enabled = false;

        if (IsSnipeMode() == true)
        {
            m_xTargetTweenPosition.enabled = false;
        }
        else
        {
            if (m_specWorld.strImgTargetName[nRound - 1] == "target08")
            {
                //움직이는거 (돌리기)
                m_xTargetTweenPosition.ResetToBeginning();
                m_xTargetTweenPosition.PlayForward();
                m_xTargetTweenPosition.enabled = true;
            }
        }

        SetSpriteScale("img_target", m_specWorld.fImgTargetScale[nRound - 1], m_specWorld.fImgTargetScale[nRound - 1]);

        // If the target sprite differs from the one last shown in the direct-shot panel, history
        // slots from the current round index down to 0 are cleared. This stops holes made in a
        // different target from being drawn on this one.
        if (FindSpriteObject("img_target_direct_shot").spriteName != m_specWorld.strImgTargetName[nRound - 1])
        {
            int nIndex = SCSingleton<GameManager>.instance.GetRoundArrayIndex();

            if (nIndex >= 0 && nIndex < m_vecShotPositionList.Length)
            {
                for (int i = nIndex; i >= 0; --i)
                {
                    m_vecShotPositionList[i] = Vector2.zero;
                }
            }
        }

        SetSpriteName("img_target_direct_shot", m_specWorld.strImgTargetName[nRound - 1]);
        m_fTargetScale = m_specWorld.fImgTargetScale[nRound - 1];

        // The background starts at the target offset plus nRandom - 50. For example, nRandom 70
        // moves it 20 units to the right.
        int nRandom = UnityEngine.Random.Range(0, SCDEFINE.MAX_START_RANDOM_POSITION);
        float fStartX = TARGET_POSITION.x + (nRandom - 50);

        // A moving target instead starts the background at the negative of the spec X.
        if (m_xTargetTweenPosition.enabled == true)
        {
            fStartX = -m_specWorld.nImgTargetPositionX[nRound - 1];
        }
        
        // Putting y back at 0 undoes any drops BGReaction made during the previous turn.
        m_xBG.transform.localPosition = new Vector3(fStartX, 0, 0);

        SetChildActive("img_dragmark", false);
        SetChildActive("img_turn_notice", false);

        if (m_bIsTutorial == true)
        {
            SCSingleton<GameManager>.instance.SetGameState(SCGAMEDEFINE.GameState.TUTORIAL);
            yield break;
        }

        if (eTurn == SCGAMEDEFINE.GameTurn.MY_TURN)
        {
            SetChildActive("img_my_turn_notice", true);
            FindObject("img_my_turn_notice").GetComponent<TweenPosition>().ResetToBeginning();
            FindObject("img_my_turn_notice").GetComponent<TweenPosition>().PlayForward();
        }
        else
        {
            SetChildActive("img_enemy_turn_notice", true);
            FindObject("img_enemy_turn_notice").GetComponent<TweenPosition>().ResetToBeginning();
            FindObject("img_enemy_turn_notice").GetComponent<TweenPosition>().PlayForward();
        }

        SetChildActive("img_dragmark", false);
        SetChildActive("progressbar_state", false);

        // The turn banner shows for 2 seconds before aiming opens.
        yield return new WaitForSeconds(2f);

        if (eTurn == SCGAMEDEFINE.GameTurn.MY_TURN)
        {
            SetChildActive("img_dragmark", true);
        }

        SetChildActive("img_turn_notice", true);
        FindObject("img_turn_notice").GetComponent<TweenAlpha>().ResetToBeginning();
        FindObject("img_turn_notice").GetComponent<TweenAlpha>().PlayForward();

        SetChildActive("img_my_turn_notice", false);
        SetChildActive("img_enemy_turn_notice", false);
        SetChildActive("progressbar_state", true);

        // The countdown runs on UIManager, so StopRemainTimeGaague has to stop it through
        // UIManager as well.
        m_currentRoutine = SCSingleton<UIManager>.instance.StartCoroutine(SetRemainTimeGague());

        // A new MOA is drawn only after m_fTargetScale holds this round's scale, so the label uses
        // the right scale.
        SetNewMOA(fWeaponMOA);
        
        // The round is recorded only when the turn becomes playable.
        m_nGameRound = nRound;
        SCSingleton<GameManager>.instance.SetGameState(SCGAMEDEFINE.GameState.PLAYING);

        yield return null;
    }

    /// <summary>
    /// For a hit, this draws the shot on the enlarged target in the direct-shot panel. The offset
    /// from the target is divided by the target scale, so a shot 30 units right at scale 0.5
    /// appears 60 units right. A score of zero or less shows MISS, or the tutorial retry prompt,
    /// and leaves the panel hidden.
    /// </summary>
    public void ShotDirection(bool bPlay, float fScore)
    {
        if (bPlay == true)
        {
            if (fScore > 0)
            {
                SetObjectPosition("img_target_direct_shot", 0, 0);
                float fSetPositionX = (m_xShot.transform.localPosition.x - m_xTarget.transform.localPosition.x) * (1.0f / m_fTargetScale); //targetscale
                float fSetPositionY = (m_xShot.transform.localPosition.y - m_xTarget.transform.localPosition.y) * (1.0f / m_fTargetScale);
                SetObjectPosition("img_shot_direct_shot", fSetPositionX, fSetPositionY);

                if (SCSingleton<GameManager>.instance.GetTurnFlag() == SCGAMEDEFINE.GameTurn.MY_TURN)
                {
                    SetSpriteName("img_shot_direct_shot", "bullet_user");
                }
                else
                {
                    SetSpriteName("img_shot_direct_shot", "bullet_enemy");
                }

                SetChildActive("img_notice", true);
                SetObjectPosition("label_notice", 0, -180);
                SetLabelText("label_notice", string.Format("{0:F1}", fScore));

                // Redraws earlier hits. Even slots belong to whoever took the first turn and odd
                // slots to the other side, and the bullet sprite is colored to match. The tutorial
                // never draws old hits.
                for (int i = 0; i < m_vecShotPositionList.Length; ++i)
                {
                    GameObject xObject = FindObject(string.Format("img_shot_direct_shot_old_{0}", i));

                    if (m_vecShotPositionList[i] != Vector2.zero && m_bIsTutorial == false)
                    {
                        xObject.SetActive(true);
                        xObject.transform.localPosition = new Vector3(m_vecShotPositionList[i].x, m_vecShotPositionList[i].y, xObject.transform.localPosition.z);

                        if (SCSingleton<GameManager>.instance.GetStartTurn() == SCGAMEDEFINE.GameTurn.MY_TURN)
                        {
                            if ((i % 2) == 0)
                            {
                                xObject.GetComponent<UISprite>().spriteName = "bullet_user";
                            }
                            else
                            {
                                xObject.GetComponent<UISprite>().spriteName = "bullet_enemy";
                            }
                        }
                        else
                        {
                            if ((i % 2) == 0)
                            {
                                xObject.GetComponent<UISprite>().spriteName = "bullet_enemy";
                            }
                            else
                            {
                                xObject.GetComponent<UISprite>().spriteName = "bullet_user";
                            }
                        }
                    }
                    else
                    {
                        xObject.SetActive(false);
                    }
                }

                // The current shot is stored only after the loop above, so it is not drawn a
                // second time as an old hit.
                m_vecShotPositionList[SCSingleton<GameManager>.instance.GetRoundArrayIndex()].x = fSetPositionX;
                m_vecShotPositionList[SCSingleton<GameManager>.instance.GetRoundArrayIndex()].y = fSetPositionY;

                SetObjectPosition("img_target_direct_shot", 0, -fSetPositionY);
            }
            else
            {
                if (m_bIsTutorial == false)
                {
                    SetChildActive("img_notice", true);
                    SetObjectPosition("label_notice", 0, 0);
                    SetLabelText("label_notice", string.Format("{0}", "MISS!"));
                    SetChildActive("img_dragmark", false);

                    bPlay = false;
                }
                else
                {
                    SetChildActive("img_tutorial_retry", true);
                    bPlay = false;
                }
            }
        }
        else
        {
            SetChildActive("img_notice", false);
            SetObjectPosition("label_notice", 0, 0);
        }

        // The panel stays visible only for a hit, because both miss paths clear bPlay.
        SetChildActive("Panel_direct_shot", bPlay);
    }

    /// <summary>
    /// Stopping the countdown before it runs out skips its time-out path: WAIT, the Time Out
    /// notice, and then the chance or skip-turn handoff.
    /// </summary>
    public void StopRemainTimeGaague()
    {
        if (m_currentRoutine != null)
        {
            SCSingleton<UIManager>.instance.StopCoroutine(m_currentRoutine);
            m_currentRoutine = null;
        }

        SetChildActive("progressbar_state", false);
        SetChildActive("img_notice", false);
    }

    public void StopTargetMove()
    {
        m_xTargetTweenPosition.enabled = false;
    }

    /// <summary>
    /// Each effect fades in, and its finish callback from RegisterControl hides it again.
    /// </summary>
    public void PlayShotEffect(SCGAMEDEFINE.GameTurn eTurn)
    {
        if (eTurn == SCGAMEDEFINE.GameTurn.MY_TURN)
        {
            SetChildActive("img_user_shoot", true);
            m_talphaUserShot.ResetToBeginning();
            m_talphaUserShot.PlayForward();
            SCSingleton<AudioManager>.instance.PlaySfx(m_specWeapon.strShotSoundName);
        }
        else
        {
            SetChildActive("img_enemy_shoot", true);
            m_talphaEnemyUserShot.ResetToBeginning();
            m_talphaEnemyUserShot.PlayForward();
            SCSingleton<AudioManager>.instance.PlaySfx(m_specNpcWeapon.strShotSoundName);
        }
    }

    /// <summary>
    /// Counts down in real time from DateTime.UtcNow, so it ignores Unity's time scale. An aim time
    /// of 0 or less skips the loop and goes straight to the time-out.
    /// </summary>
    IEnumerator SetRemainTimeGague()
    {
        DateTime EndDate = DateTime.UtcNow.AddSeconds(m_fAimTime);
        long longGapTick = EndDate.Ticks - DateTime.UtcNow.Ticks;

        while (longGapTick > 0)
        {
            longGapTick = EndDate.Ticks - DateTime.UtcNow.Ticks;

            // Ticks are 100-nanosecond units, so dividing by 10,000,000 gives seconds. For
            // example, 2 seconds left of 5 sets the slider to 0.4, which falls to the fast
            // heartbeat because the normal one needs more than 0.4.
            float fValue = longGapTick / 10000000f;
            m_xSlider.value = fValue / m_fAimTime;

            if (fValue < 0)
            {
                fValue = 0;
            }

            if (m_xSlider.value > 0.4f)
            {
                SCSingleton<AudioManager>.instance.PlaySfxLoop("efs_Heartbeat_normal_Loop");
            }
            else if (m_xSlider.value > 0)
            {
                SCSingleton<AudioManager>.instance.PlaySfxLoop("efs_Heartbeat_fast_Loop");
            }

            SetLabelText("txt_state", string.Format("{0:F3}", fValue));

            yield return null;
        }

        // Time ran out without a shot. The first time-out, when GameManager's chance round is 0,
        // starts the double-reward chance. Any later one skips the turn.
        SCSingleton<AudioManager>.instance.StopLoopSfx();
        SCSingleton<GameManager>.instance.SetGameState(SCGAMEDEFINE.GameState.WAIT);
        m_currentRoutine = null;

        SetChildActive("img_notice", true);
        SetLabelText("label_notice", "Time Out!!!");
        SetChildActive("img_dragmark", false);
        yield return new WaitForSeconds(3f);

        if (SCSingleton<GameManager>.instance.GetChanceRound() == 0)
        {
            SCSingleton<GameManager>.instance.ProcessChance();
        }
        else
        {
            SCSingleton<GameManager>.instance.SetGameState(SCGAMEDEFINE.GameState.PLAYING);
            SCSingleton<GameManager>.instance.SkipTurn();
            yield return null;
        }
    }


    /// <summary>
    /// Each side is marked by switching its checkbox sprite to the active image. Success is
    /// detected by reading both sprite names, and it stops the chance gauge and starts
    /// ChanceSuccess.
    /// </summary>
    void ChanceCheck(bool bPlayer)
    {
        if (bPlayer)
        {
            SetSpriteName("img_double_select_me", "sc_ingame_checkbox_active");

            SetChildActive("btn_double_select_ok", false);
            SetChildActive("btn_double_select_no", false);
        }
        else
        {
            SetSpriteName("img_double_select_rival", "sc_ingame_checkbox_active");
        }

        if (FindSpriteObject("img_double_select_me").spriteName == "sc_ingame_checkbox_active"
           && FindSpriteObject("img_double_select_rival").spriteName == "sc_ingame_checkbox_active")
        {
            SCSingleton<UIManager>.instance.StopCoroutine(m_currentChanceRoutine);
            SCSingleton<UIManager>.instance.StartCoroutine(ChanceSuccess());
        }
    }

    /// <summary>
    /// 점수를 리셋한다.
    /// </summary>
    public void ResetRoundScore(int nRound)
    {
        // Subtracts this round's scores from both totals and zeroes them, so SetScore can score
        // the round again. nRound must be between 1 and 5. The label name comes from GameManager's
        // current round, and the label text from nRound.
        m_fUserTotalScore = m_fUserTotalScore - m_fMyScore[nRound - 1];
        m_fMyScore[nRound - 1] = 0;
        SetLabelText(string.Format("label_user_score_{0}", SCSingleton<GameManager>.instance.GetUserRound()), string.Format("ROUND {0}     :    {1}", nRound, 0.ToString()));
        SetLabelText(string.Format("total_user_score"), string.Format("TOTAL       :   {0}", m_fUserTotalScore.ToString("G7")));

        // Clears the round's two shot slots: round n's shots are at 2n - 2 and 2n - 1
        // (GameManager.GetRoundArrayIndex).
        m_vecShotPositionList[nRound * 2 - 1] = Vector2.zero;
        m_vecShotPositionList[nRound * 2 - 2] = Vector2.zero;

        m_fEnemyTotalScore = m_fEnemyTotalScore - m_fEnemyScore[nRound - 1];
        m_fEnemyScore[nRound - 1] = 0;
        SetLabelText(string.Format("label_enemy_score_{0}", SCSingleton<GameManager>.instance.GetEnemyRound()), string.Format("{1}   :     ROUND {0}", nRound, 0.ToString()));
        SetLabelText(string.Format("total_enemy_score"), string.Format("{0}   :       TOTAL", m_fEnemyTotalScore.ToString("G7")));
    }

    /// <summary>
    /// Called when the double-select pop-in tween finishes.
    /// </summary>
    public void StartChance()
    {
        m_currentChanceRoutine = SCSingleton<UIManager>.instance.StartCoroutine(SetChanceTimeGague());
    }

    /// <summary>
    /// Integer Random.Range(1,100) gives 1 to 99, and 49 of those are even, so the NPC accepts
    /// slightly less than half the time.
    /// </summary>
    bool NpcChanceResult()
    {
        int nRandomValue = UnityEngine.Random.Range(1, 100);
        if (nRandomValue % 2 == 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Opens a 10-second window. The NPC decides once, after 3 to 11 seconds. An acceptance marks
    /// the rival and may finish through ChanceSuccess, which stops this coroutine. A refusal breaks
    /// out at once. If the decision time is past the window, or the player never accepts, the loop
    /// runs out and ends in ChanceFail after 0.5 seconds.
    /// </summary>
    IEnumerator SetChanceTimeGague()
    {
        int nNpcConfirmValue = UnityEngine.Random.Range(3, 12);

        DateTime NpcConfirmDate = DateTime.UtcNow.AddSeconds(nNpcConfirmValue);
        DateTime EndDate = DateTime.UtcNow.AddSeconds(10);
        long longGapTick = EndDate.Ticks - DateTime.UtcNow.Ticks;
        long longNpcCheckTick = NpcConfirmDate.Ticks - DateTime.UtcNow.Ticks;

        bool bNpcCheck = false;

        while (longGapTick > 0)
        {
            longGapTick = EndDate.Ticks - DateTime.UtcNow.Ticks;

            if (bNpcCheck == false)
            {
                longNpcCheckTick = NpcConfirmDate.Ticks - DateTime.UtcNow.Ticks;

                if (longNpcCheckTick < 0)
                {
                    bNpcCheck = true;

                    if (NpcChanceResult() == true)
                    {
                        ChanceCheck(false);
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // The window is fixed at 10 seconds, so the slider is the remaining seconds over 10.
            float fValue = longGapTick / 10000000f;
            m_xChanceSlider.value = fValue / 10f;

            if (fValue < 0)
            {
                fValue = 0;
            }

            SetLabelText("txt_chance_state", string.Format("{0:F3}", fValue));

            yield return null;
        }

        m_currentChanceRoutine = null;
        yield return new WaitForSeconds(0.5f);

        SCSingleton<UIManager>.instance.StartCoroutine(ChanceFail());
    }

    /// <summary>
    /// Shows the fail notice for 1 second and waits another second. It then disables the chance in
    /// GameManager and skips the turn that timed out.
    /// </summary>
    public IEnumerator ChanceFail()
    {
        SCSingleton<AudioManager>.instance.StopLoopSfx();
        SCSingleton<AudioManager>.instance.PlaySfx("efs_picnic");

        SetChildActive("img_double_select", false);
        SetChildActive("img_double_notice", true);
        SetChildActive("label_double_notice_success", false);
        SetChildActive("label_double_notice_fail", true);
        yield return new WaitForSeconds(1f);
        SetChildActive("img_double_notice", false);
        SetChildActive("label_double_notice_fail", false);

        yield return new WaitForSeconds(1f);

        SCSingleton<GameManager>.instance.SetChanceDisAble();
        SCSingleton<GameManager>.instance.SetGameState(SCGAMEDEFINE.GameState.PLAYING);
        SCSingleton<GameManager>.instance.SkipTurn();
        yield return null;
    }

    /// <summary>
    /// Shows the success notice after a 0.7-second pause and a further 2 seconds. It then turns on
    /// the double reward and has GameManager replay the round.
    /// </summary>
    public IEnumerator ChanceSuccess()
    {
        yield return new WaitForSeconds(0.7f);
        SCSingleton<AudioManager>.instance.PlaySfx("efs_cheer");

        SetChildActive("img_double_select", false);
        SetChildActive("img_double_notice", true);
        SetChildActive("label_double_notice_success", true);
        SetChildActive("label_double_notice_fail", false);
        yield return new WaitForSeconds(1f);
        SetChildActive("img_double_notice", false);
        SetChildActive("label_double_notice_success", false);

        yield return new WaitForSeconds(1f);

        SCSingleton<GameManager>.instance.SetDoubleReward(true);
        SCSingleton<GameManager>.instance.ResetRound();

        yield return null;
    }

    /// <summary>
    /// With a target texture, the score is read from the pixel at the texture's centre plus the
    /// unscaled, int-truncated shot offset. The red channel times 109, floored, over 10 gives 0 to
    /// 10.9, so red 0.5 scores 5.4.
    /// </summary>
    public float GetScore()
    {
        float fScore = 0.0f;

        Vector2 vecShotPosition = new Vector2(m_xShot.transform.localPosition.x, m_xShot.transform.localPosition.y);
        Vector2 vecPosition = new Vector2(m_xTarget.transform.localPosition.x, m_xTarget.transform.localPosition.y);

        UISprite xSprite = FindSpriteObject("img_target");
        Texture2D texture = SCSingleton<GameManager>.instance.GetTargetTexture(xSprite.spriteName);

        if (texture != null)
        {
            int nOffSetX = (int)((m_xShot.transform.localPosition.x - m_xTarget.transform.localPosition.x) * (1.0f / m_fTargetScale));
            int nOffSetY = (int)((m_xShot.transform.localPosition.y - m_xTarget.transform.localPosition.y) * (1.0f / m_fTargetScale));

            fScore = Mathf.Floor(texture.GetPixel(texture.width / 2 + nOffSetX, texture.height / 2 + nOffSetY).r * 109) / 10;
        }
        else
        {
            // Without a texture, the score falls with unscaled distance. Within 5 units it is
            // 10.9. Otherwise it is 11 minus the distance over 15, floored to tenths: 30 units
            // scores 9.0, and 165 units or more scores 0.
            float fScoreOffset = Vector2.Distance(vecShotPosition, vecPosition) * (1.0f / m_fTargetScale);

            if (fScoreOffset <= 5.0f)
            {
                fScore = 10.9f;
            }
            else
            {
                fScore = 11f - Mathf.Floor((fScoreOffset / 15f) * 10f) / 10;
            }

            if (fScore < 0)
            {
                fScore = 0;
            }
        }

        return fScore;
    }

    /// <summary>
    /// The reverse of GetScore: picks a position, relative to TARGET_POSITION, that lands near a
    /// given score.
    /// </summary>
    public Vector2 GetScorePosition(float fScore)
    {
        Vector2 vecPosition = TARGET_POSITION;

        UISprite xSprite = FindSpriteObject("img_target");
        Texture2D texture = SCSingleton<GameManager>.instance.GetTargetTexture(xSprite.spriteName);

        if (texture != null)
        {
            // The integer part of the score picks the entry in the matching SPEC_SCTARGETPOSITION
            // row, so 9.7 uses index 9. If no row matches the sprite name, TARGET_POSITION is
            // returned unchanged.
            int nScore = (int)fScore;
            SortedList SpecList = SCSingleton<SpecManager>.instance.GetSpecListData("SPEC_SCTARGETPOSITION");
            if (SpecList != null)
            {
                for (int i = 0; i < SpecList.Count; ++i)
                {
                    SPEC_SCTARGETPOSITION spec = SpecList.GetByIndex(i) as SPEC_SCTARGETPOSITION;

                    if (spec.strName == xSprite.spriteName)
                    {
                        vecPosition.x = vecPosition.x - (spec.fPositionX[nScore] * m_fTargetScale);
                        vecPosition.y = vecPosition.y - (spec.fPositionY[nScore] * m_fTargetScale);

                        if (spec.nRangeFlag[nScore] == 1)
                        {
                            vecPosition = SCGAMEDEFINE.DistanceRandomPositionRange(vecPosition, spec.fRange[nScore] * m_fTargetScale);
                        }
                        else
                        {
                            vecPosition = SCGAMEDEFINE.DistanceRandomPosition(vecPosition, spec.fRange[nScore] * m_fTargetScale);
                        }
                        break;
                    }
                }
            }
        }
        else
        {
            // Mirrors GetScore's fallback formula. A score of 9 at scale 1 gives a distance of 30,
            // which GetScore maps back to 9.0.
            float fDistance = (11f - fScore) * 15f * m_fTargetScale;
            vecPosition = SCGAMEDEFINE.DistanceRandomPosition(TARGET_POSITION, fDistance);
        }

        return vecPosition;
    }

    /// <summary>
    /// Stores the score in the shooter's current one-based round slot and adds it to that side's
    /// total. G7 shows up to seven significant digits, so 10.9 displays as "10.9".
    /// </summary>
    public void SetScore(SCGAMEDEFINE.GameTurn eTurn, float fScore)
    {
        if (eTurn == SCGAMEDEFINE.GameTurn.MY_TURN)
        {
            m_fMyScore[SCSingleton<GameManager>.instance.GetUserRound() - 1] = fScore;
            m_fUserTotalScore = m_fUserTotalScore + fScore;

            SetLabelText(string.Format("label_user_score_{0}", SCSingleton<GameManager>.instance.GetUserRound()), string.Format("ROUND {0}     :    {1}", SCSingleton<GameManager>.instance.GetUserRound(), fScore.ToString("G7")));
            SetLabelText(string.Format("total_user_score"), string.Format("TOTAL       :   {0}", m_fUserTotalScore.ToString("G7")));
        }
        else
        {
            m_fEnemyScore[SCSingleton<GameManager>.instance.GetEnemyRound() - 1] = fScore;
            m_fEnemyTotalScore = m_fEnemyTotalScore + fScore;
            SetLabelText(string.Format("label_enemy_score_{0}", SCSingleton<GameManager>.instance.GetEnemyRound()), string.Format("{1}    :     ROUND {0}", SCSingleton<GameManager>.instance.GetEnemyRound(), fScore.ToString("G7")));
            SetLabelText(string.Format("total_enemy_score"), string.Format("{0}   :       TOTAL", m_fEnemyTotalScore.ToString("G7")));
        }
    }

    /// <summary>
    /// The target sound for the shooter's current round plays only on a hit. A cheer follows for 8
    /// or more, and anything lower, including a miss, plays the other effect.
    /// </summary>
    public void PlaySound(SCGAMEDEFINE.GameTurn eTurn, float fScore)
    {
        string szTargetSound = string.Empty;

        if (eTurn == SCGAMEDEFINE.GameTurn.MY_TURN)
        {
            szTargetSound = m_specWorld.strTargetSound[SCSingleton<GameManager>.instance.GetUserRound() - 1];
        }
        else
        {
            szTargetSound = m_specWorld.strTargetSound[SCSingleton<GameManager>.instance.GetEnemyRound() - 1];
        }

        if (fScore > 0)
        {
            SCSingleton<AudioManager>.instance.PlaySfx(szTargetSound);
        }

        if (fScore >= 8)
        {
            SCSingleton<AudioManager>.instance.PlaySfx("efs_cheer");
        }
        else
        {
            SCSingleton<AudioManager>.instance.PlaySfx("efs_picnic");
        }
    }

    /// <summary>
    /// A match ended by the user's own choice always counts as a loss. Otherwise the totals decide
    /// the result, and equal totals give a draw. OpenResult later passes the flag set here to
    /// UIResult.
    /// </summary>
    public void EndGame(bool bUserChoice)
    {
        SetChildActive("img_game_result", true);
        SetChildActive("img_aim", false);
        SetChildActive("btn_option", false);
        SetChildActive("img_turn_notice", false);
        SetChildActive("img_dragmark", false);

        if (bUserChoice == true)
        {
            m_eWinFlag = SCGAMEDEFINE.GameResult.LOSE;
            SetSpriteName("img_game_result", "ui_ingame_lose");
        }
        else
        {
            if (m_fEnemyTotalScore < m_fUserTotalScore)
            {
                m_eWinFlag = SCGAMEDEFINE.GameResult.WIN;
                SetSpriteName("img_game_result", "ui_ingame_win");
            }
            else if (m_fEnemyTotalScore == m_fUserTotalScore)
            {
                m_eWinFlag = SCGAMEDEFINE.GameResult.DRAW;
                SetSpriteName("img_game_result", "ui_ingame_draw");
            }
            else
            {
                m_eWinFlag = SCGAMEDEFINE.GameResult.LOSE;
                SetSpriteName("img_game_result", "ui_ingame_lose");
            }
        }
    }
    #endregion
}
