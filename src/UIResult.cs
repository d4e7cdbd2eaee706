/*
 * Shows the end-of-match result screen against an NPC opponent, plays a coin-flow animation that
 * counts out the prize, and then offers follow-ups: going back, a rematch, an ad-based bonus, a
 * diamond-paid recovery after a loss, a Facebook share and a paged goods shop. InitUI wires the
 * buttons and hides the optional widgets, and InitUIResult then fills the screen and reports the
 * result to the server. The scale tween on the result sprite ends in EndTween, which starts
 * MatchDirection. The coroutines run on the UIManager singleton, not on this object, so
 * StopAllCoroutines there is what cancels them when leaving the screen. The rematch state fields
 * are shared between the button handlers, OnUpdate and the coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIResult : UIBase
{
    /// <summary>
    /// Opponent of the finished match; set by InitUIResult and reused for the rematch texts and by
    /// GameStart.
    /// </summary>
    private T_NPC_DATA m_BattleNpc = null;
    /// <summary>
    /// Stage spec that supplies entry price, winning price, recovery cost, game type and world
    /// index for every later request.
    /// </summary>
    private SPEC_SCWORLD m_specWorld;
    private float m_fUserScore;
    private float m_fEnemyScore;
    private float m_fCurrentUserScore;
    private float m_fCurrentEnemyScore;
    /// <summary>
    /// Result kept from InitUIResult; it picks the coin paths, the gold label target and the ad
    /// bonus flag.
    /// </summary>
    private SCGAMEDEFINE.GameResult m_eWinFlag;
    private bool m_bFlag = true;

    /// <summary>
    /// Keeps the loading-dots loop in SelectRandomRematch running until RematchDirection clears it.
    /// </summary>
    private bool m_bReMatchLoading = false;
    /// <summary>
    /// One-based page of the goods shop; BuyShopGoodsItem and SetGoodsUIObject both turn it into a
    /// list offset.
    /// </summary>
    private int m_nCurrentPage = 1;
    private int m_nTotalPage = 1;

    /// <summary>
    /// Set once the player presses rematch, so a later NPC rematch request from RandomNPCRematch is
    /// not shown.
    /// </summary>
    private bool m_bRematchFlag = false;
    /// <summary>
    /// Client tick at which the incoming rematch request expires; 0 means no request is pending and
    /// OnUpdate does nothing.
    /// </summary>
    private int m_nTickRematchRemain = 0;
    /// <summary>
    /// Doubles both the prize shown in InitUIResult and the amount counted out in MatchDirection.
    /// </summary>
    private bool m_bDoubleReward = false;
    private T_SHOP_ITEM[] m_listGoodsShopItem;

    public override void InitUI(GameObject xObject)
    {
        // The base class must set up the root object first, because RegisterControl looks up
        // children with FindObject.
        base.InitUI(xObject);
        RegisterControl();
    }

    public override void OnUpdate()
    {
        // No pending NPC rematch request, so there is no countdown to draw.
        if (m_nTickRematchRemain == 0)
        {
            return;
        }

        // Seconds-style countdown from the stored deadline; for example a deadline of 130 at tick
        // 112 leaves 18, shown as 00:18.
        int nRemainTime = m_nTickRematchRemain - MainApp.instance.GAMEDATA.GetClientTick();

        if (nRemainTime > 0)
        {
            SetLabelText("txt_rematch_request_time", string.Format("00:{0:00}", nRemainTime));
        }
        else
        {
            // The deadline is cleared before calling the refuse handler, so the timeout fires only
            // once.
            m_nTickRematchRemain = 0;
            SetLabelText("txt_rematch_request_time", string.Format("00:{0:00}", nRemainTime));
            btn_rematch_request_refuse_onClicked();
        }
    }

    public override void RegisterControl()
    {
        // The player's own portrait comes from the title-image spec selected by the equipped title
        // index.
        int photo_index = MainApp.instance.GAMEDATA.GetUserData().equip_photo_title;
        SPEC_SCTITLEIMAGE spec = SpecManager.instance.GetSpecData("SPEC_SCTITLEIMAGE", photo_index) as SPEC_SCTITLEIMAGE;
        SetSpriteName("spr_my_photo", spec.strResource);
        SetLabelText("label_my_name", MainApp.instance.GAMEDATA.GetUserData().nickname);

        EventDelegate.Add(FindObject("btn_back").GetComponent<UIButton>().onClick, new EventDelegate.Callback(btn_back_onClicked));
        EventDelegate.Add(FindObject("btn_rematch").GetComponent<UIButton>().onClick, new EventDelegate.Callback(btn_rematch_onClicked));
        EventDelegate.Add(FindObject("btn_bonus_reward").GetComponent<UIButton>().onClick, new EventDelegate.Callback(btn_bonus_reward_onClicked));
        EventDelegate.Add(FindObject("btn_Recover").GetComponent<UIButton>().onClick, new EventDelegate.Callback(btn_Recover_onClicked));
        EventDelegate.Add(FindObject("btn_dia_close").GetComponent<UIButton>().onClick, new EventDelegate.Callback(btn_dia_close_onClicked));

        // 상점
        EventDelegate.Add(FindObject("btn_buy_goods_slot_1").GetComponent<UIButton>().onClick, new EventDelegate.Callback(btn_buy_goods_slot_1_onClick));
        EventDelegate.Add(FindObject("btn_buy_goods_slot_2").GetComponent<UIButton>().onClick, new EventDelegate.Callback(btn_buy_goods_slot_2_onClick));
        EventDelegate.Add(FindObject("btn_buy_goods_slot_3").GetComponent<UIButton>().onClick, new EventDelegate.Callback(btn_buy_goods_slot_3_onClick));
        EventDelegate.Add(FindObject("btn_buy_goods_slot_4").GetComponent<UIButton>().onClick, new EventDelegate.Callback(btn_buy_goods_slot_4_onClick));
        EventDelegate.Add(FindObject("btn_buy_goods_slot_5").GetComponent<UIButton>().onClick, new EventDelegate.Callback(btn_buy_goods_slot_5_onClick));
        EventDelegate.Add(FindObject("btn_buy_goods_slot_6").GetComponent<UIButton>().onClick, new EventDelegate.Callback(btn_buy_goods_slot_6_onClick));
        EventDelegate.Add(FindObject("btn_next_page").GetComponent<UIButton>().onClick, new EventDelegate.Callback(btn_next_page_onClick));
        EventDelegate.Add(FindObject("btn_prev_page").GetComponent<UIButton>().onClick, new EventDelegate.Callback(btn_prev_page_onClick));

        EventDelegate.Add(FindObject("btn_rematch_request_refuse").GetComponent<UIButton>().onClick, new EventDelegate.Callback(btn_rematch_request_refuse_onClicked));
        EventDelegate.Add(FindObject("btn_rematch_request_ok").GetComponent<UIButton>().onClick, new EventDelegate.Callback(btn_rematch_request_ok_onClicked));
        EventDelegate.Add(FindObject("btn_Facebook").GetComponent<UIButton>().onClick, new EventDelegate.Callback(btn_Facebook_onClicked));

        SetLabelText("label_bonus_reward", SCSingleton<UIManager>.instance.GetGameString(900000183));
        SetLabelText("label_facebook", SCSingleton<UIManager>.instance.GetGameString(900820139));

        // Optional widgets start hidden; InitUIResult, MatchDirection and RandomNPCRematch turn
        // them on only when their conditions hold.
        SetChildActive("widget_rematch_request", false);
        SetChildActive("btn_rematch", false);
        SetChildActive("btn_bonus_reward", false);
        SetChildActive("widget_Goods_Item", false);
        SetChildActive("btn_Facebook", false);
    }

    public void InitUIResult(T_NPC_DATA bettle_npc, SPEC_SCWORLD spec_world, float fUserScore, float fEnemyScore, SCGAMEDEFINE.GameResult eWinFlag, bool bDoubleReward, string strGameScore)
    {
        // Finishing any match pushes the tutorial step up to 5 both locally and on the server;
        // higher steps are left alone.
        if (MainApp.instance.GAMEDATA.GetUserData().tutorial_step < 5)
        {
            Debug.Log("Set Tutorial Step 5");
            MainApp.instance.GAMEDATA.GetUserData().tutorial_step = 5;
            WebNetworkSendManager.instance.SCSetTutorialStep(MainApp.instance.GAMEDATA.GetUserData().tutorial_step);
        }

        // The fields are stored before the null checks, so even an early return leaves
        // m_bDoubleReward and the null references in place.
        m_specWorld = spec_world;
        m_BattleNpc = bettle_npc;
        m_bDoubleReward = bDoubleReward;

        if (bettle_npc == null)
        {
            Debug.Log("InitUIResult param is null ");
            return;
        }

        if (spec_world == null)
        {
            Debug.Log("InitUIResult spec_world is null ");
            return;
        }

        SetLabelText("label_user_betting_money", 0.ToString());
        SetLabelText("label_enemy_betting_money", 0.ToString());

        SetSpriteName("spr_enemy_photo", m_BattleNpc.photo_name);
        SetLabelText("label_enemy_name", m_BattleNpc.nickname);

        SetSpriteName("spr_rematch_photo", m_BattleNpc.photo_name);
        SetLabelText("label_rematch_name", m_BattleNpc.nickname);

        // The rematch widget shows the entry price that a new match would cost.
        SetLabelText("label_rematch_betting_money", string.Format("{0:N0}", spec_world.nEnterPrice));
        if (m_bDoubleReward)
        {
            SetLabelText("label_reward_money", string.Format("{0:N0}", spec_world.nWinningPrice*2));
            SetChildActive("img_doublechance", true);
        }
        else
        {
            SetLabelText("label_reward_money", string.Format("{0:N0}", spec_world.nWinningPrice));
            SetChildActive("img_doublechance", false);
        }

        m_eWinFlag = eWinFlag;


        // The share button is considered only for a win in a stage whose entry price is from 1 to
        // 25000, and shown only for a Facebook login; otherwise it keeps its hidden state from
        // RegisterControl.
        if (m_specWorld != null && m_specWorld.nEnterPrice < 25001 && m_specWorld.nEnterPrice > 0 && m_eWinFlag == SCGAMEDEFINE.GameResult.WIN)
        {
            if (MainApp.instance.GAMEDATA.SC_LOCALDATA.nLoginType == (int)SCDEFINE.ACCOUNTBINDINGTYPE.TYPE_FACEBOOK)
            {
                FindObject("btn_Facebook").SetActive(true);
            }
            else
            {
                FindObject("btn_Facebook").SetActive(false);
            }
        }

        // Both optional buttons are hidden first, so only the branches below can turn them on.
        FindObject("btn_Recover").SetActive(false);
        FindObject("btn_bonus_reward").SetActive(false);

        // Free stages (entry price 0 or below) offer neither recovery nor an ad bonus.
        if (spec_world.nEnterPrice > 0)
        {
            // Stages without a diamond recovery cost offer the ad bonus instead, and only when an
            // ad can be shown now.
            if (m_specWorld.nRecoverNeedDiamond == 0)
            {
                FindObject("btn_Recover").SetActive(false);
                if (SCSingleton<ADsManager>.instance.IsViewADsPossible())
                {
                    FindObject("btn_bonus_reward").SetActive(true);
                }
                else
                {
                    FindObject("btn_bonus_reward").SetActive(false);
                }
            }
            else
            {
                // Recovery is offered only after a loss, with the diamond cost put into the button
                // text.
                if (eWinFlag == SCGAMEDEFINE.GameResult.LOSE)
                {
                    FindObject("btn_Recover").SetActive(true);
                    SetLabelText("label_Recover", string.Format(SCSingleton<UIManager>.instance.GetGameString(900820080), m_specWorld.nRecoverNeedDiamond));
                }
                else
                {
                    FindObject("btn_Recover").SetActive(false);
                }
                FindObject("btn_bonus_reward").SetActive(false);
            }
      
        }

        if (eWinFlag == SCGAMEDEFINE.GameResult.WIN)
        {
            SetSpriteName("spr_result", "ui_ingame_win");
            SCSingleton<AudioManager>.instance.PlaySfx("ui_result_victory");
            SetLabelText("label_bonus_reward", SCSingleton<UIManager>.instance.GetGameString(900000183));
        }
        else if (eWinFlag == SCGAMEDEFINE.GameResult.DRAW)
        {
            SetSpriteName("spr_result", "ui_ingame_draw");
            SCSingleton<AudioManager>.instance.PlaySfx("ui_Result_defeat");
            // A draw never offers the ad bonus, even if the stage branch above turned it on.
            SetChildActive("btn_bonus_reward", false);
        }
        else
        {
            SetSpriteName("spr_result", "ui_ingame_lose");
            SCSingleton<AudioManager>.instance.PlaySfx("ui_Result_defeat");
            SetLabelText("label_bonus_reward", SCSingleton<UIManager>.instance.GetGameString(900000263));
        }
        // Up to two decimals; a score of 0 shows as 0.
        SetLabelText("label_my_point", string.Format("{0:0.##}", fUserScore));
        SetLabelText("label_enemy_point", string.Format("{0:0.##}", fEnemyScore));

        SetChildActive("spr_result", true);
        // Rewinding before playing lets the pop-in run again when the screen is reused; its finish
        // callback starts the gold animation.
        TweenScale scale = FindObject("spr_result").GetComponent<TweenScale>();
        scale.ResetToBeginning();
        scale.PlayForward();
        scale.AddOnFinished(EndTween);
        
        // The user score is cast to int, so 12.9 is reported as 12; the durability used and the
        // double-reward flag go in the same record.
        SCSingleton<WebNetworkSendManager>.instance.SCGameRecord(m_specWorld.nIndex, (int)m_eWinFlag, (int) fUserScore, SCSingleton<GameManager>.instance.GetUseDurability(), bettle_npc.user_index, bDoubleReward, strGameScore);
        MainApp.instance.GAMEDATA.SetContinuousResult(m_eWinFlag);
    }

    public void WebRecvGameResult()
    {
        // Runs on UIManager so the NPC rematch offer survives independently of this object's own
        // coroutine state.
        SCSingleton<UIManager>.instance.StartCoroutine(RandomNPCRematch());
    }

    private void EndTween()
    {
        SCSingleton<UIManager>.instance.StartCoroutine(MatchDirection());
    }

    IEnumerator RandomNPCRematch()
    {
        // Float Range is inclusive, so the offer can come from 1.5 to 5 seconds after this call.
        float fRandomTime = Random.Range(1.5f, 5f);
        Debug.Log("fRandomTime" + fRandomTime);

        yield return new WaitForSeconds(fRandomTime);

        // The player already chose a rematch, so the NPC offer is dropped.
        if(m_bRematchFlag)
        {
            yield break;
        }

        // Integer Range excludes the upper bound, giving 1 to 999; the 333 multiples of 3 make the
        // offer appear exactly one time in three.
        int nRandomValue = Random.Range(1, 1000);

        if ( nRandomValue%3 != 0)
        {
            yield break;
        }

        // The request expires 30 client ticks from now; OnUpdate counts down to it and
        // auto-refuses.
        m_nTickRematchRemain = MainApp.instance.GAMEDATA.GetClientTick() + 30;

        // The player's own rematch button is hidden while the NPC request is on screen.
        SetChildActive("btn_rematch", false);
        SetChildActive("widget_rematch_request", true);
        FindObject("widget_rematch_request").GetComponent<TweenScale>().PlayForward();
        yield return null;
    }

    IEnumerator MatchDirection()
    {
        // Short pause after the result pop-in before the coins move.
        yield return new WaitForSeconds(1f);

        SetChildActive("widget_move_gold", true);
        
        string strPath = string.Empty;
        string strPath2 = string.Empty;
        string strGoldTarget = string.Empty;

        // A win sends all coins along the user path and counts up the user's label, a loss does
        // both for the enemy, and a draw alternates coins between the two paths.
        if (m_eWinFlag == SCGAMEDEFINE.GameResult.WIN)
        {
            strPath = "user";
            strPath2 = "user";
            strGoldTarget = "label_user_betting_money";
        }
        else if(m_eWinFlag == SCGAMEDEFINE.GameResult.DRAW)
        {
            strPath = "user";
            strPath2 = "enemy";
        }
        else
        {
            strPath = "enemy";
            strPath2 = "enemy";
            strGoldTarget = "label_enemy_betting_money";
        }

        // Eight coins share one 0.5-second linear move, staggered by delays from 0 to 0.42 seconds
        // so they arrive as a stream.
        iTween.MoveTo(FindObject("spr_move_gold_1"), iTween.Hash("path", iTweenPath.GetPath(strPath), "easeType", "linear", "time", 0.5f, "delay", 0.0f));
        iTween.MoveTo(FindObject("spr_move_gold_2"), iTween.Hash("path", iTweenPath.GetPath(strPath2), "easeType", "linear", "time", 0.5f, "delay", 0.1f));
        iTween.MoveTo(FindObject("spr_move_gold_3"), iTween.Hash("path", iTweenPath.GetPath(strPath), "easeType", "linear", "time", 0.5f, "delay", 0.15f));
        iTween.MoveTo(FindObject("spr_move_gold_4"), iTween.Hash("path", iTweenPath.GetPath(strPath2), "easeType", "linear", "time", 0.5f, "delay", 0.2f));
        iTween.MoveTo(FindObject("spr_move_gold_5"), iTween.Hash("path", iTweenPath.GetPath(strPath), "easeType", "linear", "time", 0.5f, "delay", 0.25f));
        iTween.MoveTo(FindObject("spr_move_gold_6"), iTween.Hash("path", iTweenPath.GetPath(strPath2), "easeType", "linear", "time", 0.5f, "delay", 0.3f));
        iTween.MoveTo(FindObject("spr_move_gold_7"), iTween.Hash("path", iTweenPath.GetPath(strPath), "easeType", "linear", "time", 0.5f, "delay", 0.40f));
        iTween.MoveTo(FindObject("spr_move_gold_8"), iTween.Hash("path", iTweenPath.GetPath(strPath2), "easeType", "linear", "time", 0.5f, "delay", 0.42f));

        FindObject("spr_move_gold_1").GetComponent<TweenAlpha>().PlayForward();
        FindObject("spr_move_gold_2").GetComponent<TweenAlpha>().PlayForward();
        FindObject("spr_move_gold_3").GetComponent<TweenAlpha>().PlayForward();
        FindObject("spr_move_gold_4").GetComponent<TweenAlpha>().PlayForward();
        FindObject("spr_move_gold_5").GetComponent<TweenAlpha>().PlayForward();
        FindObject("spr_move_gold_6").GetComponent<TweenAlpha>().PlayForward();
        FindObject("spr_move_gold_7").GetComponent<TweenAlpha>().PlayForward();
        FindObject("spr_move_gold_8").GetComponent<TweenAlpha>().PlayForward();

		int nGold = 0;
        // Each frame adds from nMinValue to nMinValue+19, where nMinValue is one percent of the
        // prize; for a prize of 5000 that is 50 to 69 per frame, about 75 to 100 frames in total.
        int nMinValue = m_specWorld.nWinningPrice / 100;
        int nGoldValue = m_specWorld.nWinningPrice;
        if (m_bDoubleReward)
        {
            nMinValue = nMinValue * 2;
            nGoldValue =  nGoldValue * 2;
        }

        // The clamp below makes nGold land exactly on nGoldValue, so the loop always ends; with a
        // prize of 0 it never runs.
        while ( nGold != nGoldValue)
        {
            int nAddValue = Random.Range(nMinValue, nMinValue+20);
            nGold += nAddValue;
            if (nGold > nGoldValue)
            {
                nGold = nGoldValue;
            }
            // The prize label counts down while the receiver's label counts up by the same amount.
            SetLabelText("label_reward_money", string.Format("{0:N0}", (nGoldValue -  nGold)));

            if (m_eWinFlag == SCGAMEDEFINE.GameResult.DRAW)
            {
                SetLabelText("label_reward_money", string.Format("{0:N0}", (nGoldValue - nGold)));
                // In a draw each side shows half of the counted gold, with integer division, so
                // 5001 shows 2500 on both.
                SetLabelText("label_user_betting_money", string.Format("{0:N0}", (nGold / 2)));
                SetLabelText("label_enemy_betting_money", string.Format("{0:N0}", (nGold / 2)));
            }
            else
            {
                SetLabelText("label_reward_money", string.Format("{0:N0}", (nGoldValue - nGold)));
                SetLabelText(strGoldTarget, string.Format("{0:N0}", nGold));
            }
            

            yield return null;
        }

        SetChildActive("widget_move_gold", false);
        yield return new WaitForSeconds(2f);
        
        // The back button appears only after the count-up and a 2-second pause.
        SetChildActive("btn_back", true);

        // A rematch is offered only if the player has more gold than the entry price and the stage
        // weapon has at least 5 durability; other stage types never get the button.
        if ( m_specWorld.nEnterPrice < MainApp.instance.GAMEDATA.GetUserData().user_gold)
        {
            if (m_specWorld.nGameType == (int)SCGAMEDEFINE.StageType.SNIPER)
            {
                if (5 <= MainApp.instance.GAMEDATA.GetUserEquipWeapon(SCDEFINE.WeaponType.SNIPER).item_durability)
                {
                    SetChildActive("btn_rematch", true);
                }
            }
            else if (m_specWorld.nGameType == (int)SCGAMEDEFINE.StageType.RIFLE)
            {
                if (5 <= MainApp.instance.GAMEDATA.GetUserEquipWeapon(SCDEFINE.WeaponType.RIFLE).item_durability)
                {
                    SetChildActive("btn_rematch", true);
                }
            }
        }
    }

    IEnumerator SelectRandomRematch()
    {
        // Integer Range gives a decision delay of 1 to 7 seconds, run in parallel with the dots
        // animation below.
        int nRandomTimeSecond = Random.Range(1, 8);
        SCSingleton<UIManager>.instance.StartCoroutine(RematchDirection(nRandomTimeSecond));

        int nLodingCount = 1;
        m_bReMatchLoading = true;
        while (m_bReMatchLoading)
        {
            nLodingCount++;
            string strTempText = string.Empty;
            // Dot count is the counter mod 5: starting from 2 it shows 2, 3, 4, 0, 1, 2 dots on
            // successive half-second ticks.
            for(int i=0; i < nLodingCount % 5; i++)
            {
                strTempText += "."; 
            }
            SetLabelText("label_rematch_notice", string.Format(SCSingleton<UIManager>.instance.GetGameString(900000214), m_BattleNpc.nickname, strTempText));
            yield return new WaitForSeconds(0.5f);
        }
        yield return null;
    }

    IEnumerator RematchDirection(int nSecond)
    {
        yield return new WaitForSeconds(nSecond);

        // Clearing the flag ends the loading loop in SelectRandomRematch on its next tick.
        m_bReMatchLoading = false;

        // Values 0 to 4 out of 0 to 11 mean the NPC declines, a 5 in 12 chance; the other 7 start
        // a new match.
        int nRandomValue = Random.Range(0, 12);
        if (nRandomValue < 5)
        {
            SetLabelText("label_rematch_notice", string.Format(SCSingleton<UIManager>.instance.GetGameString(900000212), m_BattleNpc.nickname));
            SetChildActive("btn_rematch", false);
            SetChildActive("img_loding", false);
            yield break;
        }
        else
        {
            SetChildActive("spr_result", false);
            SetChildActive("btn_back", false);
            SetChildActive("btn_rematch", false);
            SetLabelText("label_rematch_notice", string.Format(SCSingleton<UIManager>.instance.GetGameString(900000213), m_BattleNpc.nickname));
            SetChildActive("widget_score", false);
            SetChildActive("widget_result", true);
            SetChildActive("widget_rematch", false);
            // Both sides show the entry price as their stake for the new match.
            SetLabelText("label_user_betting_money", string.Format("{0:N0}", m_specWorld.nEnterPrice));
            SetLabelText("label_enemy_betting_money", string.Format("{0:N0}", m_specWorld.nEnterPrice));

            SCSingleton<EffectManager>.instance.PlayCustomEffect("fx_UI_Battle_Start", 0.0f, 0.0f);

            // The start effect stays up for 2 seconds before it is removed and the world-select
            // event sends the player into the stage again.
            yield return new WaitForSeconds(2f);
            SCSingleton<EffectManager>.instance.DeleteCustomEffect("fx_UI_Battle_Start");
            SCSingleton<UIManager>.instance.SendUIEvent(SCDEFINE.EVENT_ID.EVENT_WORLD_SELECT, m_specWorld.nIndex, null);
        }
    }

    public void GameStart()
    {
        // The as-cast gives null if the current UI is not a UITestGame, and the following call
        // would then throw.
        SCSingleton<UIManager>.instance.CreateUI("UITestGame");
        (SCSingleton<UIManager>.instance.CurrentUI() as UITestGame).InitTestGame(m_specWorld, m_BattleNpc);
    }

    void btn_back_onClicked()
    {
        // Stopping UIManager's coroutines cancels the coin count-up, rematch and offer coroutines
        // of this screen before leaving.
        SCSingleton<UIManager>.instance.StopAllCoroutines();
        SCSingleton<UIManager>.instance.SendUIEvent(SCDEFINE.EVENT_ID.EVENT_WORLD_BACK, null, null);
    }

    void MoveWeaponinvenTorySNIPER()
    {
        // Popup callback that opens the weapon inventory on the sniper tab so the player can deal
        // with low durability.
        SCSingleton<UIManager>.instance.OnEvent(SCDEFINE.EVENT_ID.EVENT_WEAPON_INVENTORY_OPEN, (int)SCDEFINE.WeaponType.SNIPER, null);
    }
    void MoveWeaponinvenToryRIFLE()
    {
        SCSingleton<UIManager>.instance.OnEvent(SCDEFINE.EVENT_ID.EVENT_WEAPON_INVENTORY_OPEN, (int)SCDEFINE.WeaponType.RIFLE, null);
    }

    void btn_rematch_onClicked()
    {
        // Set first so a pending RandomNPCRematch will not show its offer even if this click stops
        // at a durability popup.
        m_bRematchFlag = true;

        SetChildActive("btn_rematch", false);

        if (m_specWorld.nGameType == (int)SCGAMEDEFINE.StageType.SNIPER)
        {
            // Durability below 5 blocks the rematch and shows a one-button notice that leads to
            // the weapon inventory.
            if (5 > MainApp.instance.GAMEDATA.GetUserEquipWeapon(SCDEFINE.WeaponType.SNIPER).item_durability)
            {
                string str = string.Format(SCSingleton<UIManager>.instance.GetGameString(900000192));
                SCSingleton<UIManager>.instance.OpenPopup("UIPopupNotice");
                T_POPUP_CALLBACK t_popup_call = new T_POPUP_CALLBACK("callback", MoveWeaponinvenTorySNIPER);
                (SCSingleton<UIManager>.instance.GetCurrentPopup() as UIPopupNotice).InitNoticePopup(t_popup_call, str, string.Empty, null, string.Empty, SCDEFINE.NOTICEPOPUPTYPE.OEN_BUTTON);
                return;
            }
        }
        else if (m_specWorld.nGameType == (int)SCGAMEDEFINE.StageType.RIFLE)
        {
            if (5 > MainApp.instance.GAMEDATA.GetUserEquipWeapon(SCDEFINE.WeaponType.RIFLE).item_durability)
            {
                string str = string.Format(SCSingleton<UIManager>.instance.GetGameString(900000192));
                SCSingleton<UIManager>.instance.OpenPopup("UIPopupNotice");
                T_POPUP_CALLBACK t_popup_call = new T_POPUP_CALLBACK("callback", MoveWeaponinvenToryRIFLE);
                (SCSingleton<UIManager>.instance.GetCurrentPopup() as UIPopupNotice).InitNoticePopup(t_popup_call, str, string.Empty, null, string.Empty, SCDEFINE.NOTICEPOPUPTYPE.OEN_BUTTON);
                return;
            }
        }
        else
        {
            // Stage types other than sniper and rifle cannot be rematched here.
            return;
        }

        // Swaps the result widget for the rematch widget and starts the simulated wait for the
        // NPC's answer.
        SetLabelText("label_rematch_notice", string.Empty);
        SetChildActive("widget_result", false);
        SetChildActive("widget_rematch", true);
        SCSingleton<UIManager>.instance.StartCoroutine(SelectRandomRematch());
    }

    private void BuyShopGoodsItem(int nBuyIndex)
    {
        // Turns a zero-based slot into a list index; with a page size of 6, slot index 2 on page 2
        // becomes 8.
        nBuyIndex += (m_nCurrentPage - 1) * SCDEFINE.SHOP_PAGE_OBJECT_COUNT;
        // Items with a store product id other than "0" are bought through in-app purchase with
        // both store ids, and no server shop request is sent here.
        if(m_listGoodsShopItem[nBuyIndex].google_goods_id != "0")
        {
            SCSingleton<IAPManager>.instance.BuyProductID(m_listGoodsShopItem[nBuyIndex].google_goods_id, m_listGoodsShopItem[nBuyIndex].ios_goods_id);
            return;
        }

        // Weapon purchases play a full-screen gacha movie, the special one when paid with
        // diamonds, and then the purchase continues below.
        if (m_listGoodsShopItem[nBuyIndex].shop_type == (int)T_SHOP_TYPE.WEAPON)
        {
            if ( m_listGoodsShopItem[nBuyIndex].price_goods_type == (int)T_PAYMENT_TYPE.DIA)
            {
                Handheld.PlayFullScreenMovie("special_gacha.mp4", Color.black, FullScreenMovieControlMode.Hidden);
            }
            else
            {
                Handheld.PlayFullScreenMovie("normal_gacha.mp4", Color.black, FullScreenMovieControlMode.Hidden); 
            }
        }

        // An owned title is equipped instead of bought again; SetGoodsUIObject labels those
        // buttons to match.
        if (m_listGoodsShopItem[nBuyIndex].goods_type == (int)T_REWARD_TYPE.TITLE && IsHaveInventory(m_listGoodsShopItem[nBuyIndex]))
        {
            WebNetworkSendManager.instance.SCEquipUserItem((int)T_REWARD_TYPE.TITLE, m_listGoodsShopItem[nBuyIndex].goods_index);
            return;
        }

        WebNetworkSendManager.instance.SCBuyShopItem(m_listGoodsShopItem[nBuyIndex].shop_index);
    }

    /// <summary>
    /// The price amount is read from price_goods_index; having exactly the price counts as
    /// affordable.
    /// </summary>
    private bool IsAbleBuyItem(T_SHOP_ITEM t_ShopItem)
    {
        if (t_ShopItem.price_goods_type == (int)T_PAYMENT_TYPE.GOLD)
        {
            if (MainApp.instance.GAMEDATA.GetUserData().user_gold < t_ShopItem.price_goods_index)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else if (t_ShopItem.price_goods_type == (int)T_PAYMENT_TYPE.DIA)
        {
            if (MainApp.instance.GAMEDATA.GetUserData().user_diamond < t_ShopItem.price_goods_index)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else if (t_ShopItem.price_goods_type == (int)T_PAYMENT_TYPE.FREE)
        {
            // Free items are always affordable; any payment type not handled here makes the item
            // unaffordable.
            return true;
        }
        else
        {
            return false;
        }
    }

    private bool IsHaveInventory(T_SHOP_ITEM t_ShopItem)
    {
        // Only title goods are checked; for any other goods type this returns false.
        if (t_ShopItem.goods_type == (int)T_REWARD_TYPE.TITLE)
        {
            if(MainApp.instance.GAMEDATA.GetUserItemData(t_ShopItem.goods_index) != null)
            {
                return true;
            }
        }
        return false;
    }

    public void SetShopList(WebSCGetShopList TShopList)
    {
        SetChildActive("widget_Goods_Item", true);

        // A new list always restarts at page 1.
        m_listGoodsShopItem = TShopList.Data.shop_list;
        m_nCurrentPage = 1;

        // With an empty list the slot widgets are not redrawn and m_nTotalPage keeps its previous
        // value.
        if (m_listGoodsShopItem.Length == 0)
        {
            return;
        }
        SetGoodsUIObject();
    }

    public void SetGoodsUIObject()
    {
        // Ceiling division: with a page size of 6, 13 items give (12 / 6) + 1 = 3 pages, and 6
        // items give 1.
        m_nTotalPage = ((m_listGoodsShopItem.Length - 1) / SCDEFINE.SHOP_PAGE_OBJECT_COUNT) + 1;
        SetLabelText("label_page_index", string.Format("{0}/{1}", m_nCurrentPage, m_nTotalPage));

        // Every slot is first reset to hidden and disabled with the grey sprite, so slots beyond
        // the last item on a short page stay empty.
        for (int i = 0; i < SCDEFINE.SHOP_PAGE_OBJECT_COUNT; i++)
        {
            FindObject(string.Format("img_goods_slot_{0}", i + 1)).SetActive(false);
            FindObject(string.Format("img_goods_sale_{0}", i + 1)).SetActive(false);
            UIButton btn = FindButtonObject(string.Format("btn_buy_goods_slot_{0}", i + 1));
            btn.enabled = false;
            btn.normalSprite = "sc_common_btn_14";
        }

        int nStartIndex = (m_nCurrentPage - 1) * SCDEFINE.SHOP_PAGE_OBJECT_COUNT;

        for (int i = nStartIndex; i < m_listGoodsShopItem.Length; i++)
        {
            // Stops after one page worth of items starting at nStartIndex.
            if (i >= SCDEFINE.SHOP_PAGE_OBJECT_COUNT + nStartIndex)
            {
                break;
            }
            // Maps the list index to a one-based slot name; with a page size of 6, index 8 on page
            // 2 fills slot 3.
            int nRealEnableIndex = (i % SCDEFINE.SHOP_PAGE_OBJECT_COUNT) + 1;
            FindObject(string.Format("txt_count_goods_slot_{0}", nRealEnableIndex)).GetComponent<UILabel>().text = SCSingleton<UIManager>.instance.GetGameString(m_listGoodsShopItem[i].title_string_id);
            FindObject(string.Format("img_goods_slot_{0}", nRealEnableIndex)).SetActive(true);
            FindObject(string.Format("img_goods_icon_{0}", nRealEnableIndex)).GetComponent<UISprite>().spriteName = m_listGoodsShopItem[i].shop_icon;

            // The sale badge appears only for a positive sale value, shown as a percentage.
            if (m_listGoodsShopItem[i].sale_view > 0)
            {
                FindObject(string.Format("img_goods_sale_{0}", nRealEnableIndex)).SetActive(true);
                SetLabelText(string.Format("txt_count_goods_sale_{0}", nRealEnableIndex), string.Format("{0}%", m_listGoodsShopItem[i].sale_view));
            }

            FindObject(string.Format("img_buy_goods_slot_{0}", nRealEnableIndex)).SetActive(true);
            FindObject(string.Format("img_buy_goods_slot_{0}", nRealEnableIndex)).GetComponent<UISprite>().spriteName = MainApp.instance.GAMEDATA.GetGoodsTypeSmailliconString(m_listGoodsShopItem[i].price_goods_type);
            FindObject(string.Format("txt_buy_goods_slot_{0}", nRealEnableIndex)).GetComponent<UILabel>().text = string.Format("{0:N0}", m_listGoodsShopItem[i].price_goods_index);

            UIButton btn = FindButtonObject(string.Format("btn_buy_goods_slot_{0}", nRealEnableIndex));

            // Affordable items get an enabled button with the active sprite; unaffordable ones
            // keep the reset disabled state.
            if (IsAbleBuyItem(m_listGoodsShopItem[i]))
            {
                btn.enabled = true;
                btn.normalSprite = "sc_common_btn_11";
            }

            // An owned title overrides the price display: the currency icon is hidden and the
            // button is enabled even if the player could not afford it.
            if (m_listGoodsShopItem[i].goods_type == (int)T_REWARD_TYPE.TITLE && IsHaveInventory(m_listGoodsShopItem[i]))
            {
                btn.enabled = true;
                btn.normalSprite = "sc_common_btn_13";
                FindObject(string.Format("img_buy_goods_slot_{0}", nRealEnableIndex)).SetActive(false);
                // The currently equipped title is disabled again and gets its own label, since it
                // cannot be equipped twice.
                if (m_listGoodsShopItem[i].goods_index == MainApp.instance.GAMEDATA.GetUserData().equip_photo_title)
                {
                    btn.enabled = false;
                    btn.normalSprite = "sc_common_btn_14";
                    FindObject(string.Format("txt_buy_goods_slot_{0}", nRealEnableIndex)).GetComponent<UILabel>().text = SCSingleton<UIManager>.instance.GetGameString(900000131);
                }
                else
                {
                    FindObject(string.Format("txt_buy_goods_slot_{0}", nRealEnableIndex)).GetComponent<UILabel>().text = SCSingleton<UIManager>.instance.GetGameString(900000130);
                }
            }
        }
    }

    private void OpenDiamondShop()
    {
        // Popup callback used when the player lacks diamonds for recovery.
        WebNetworkSendManager.instance.SCGetDiamondShop();
    }

    private void btn_dia_close_onClicked()
    {
        SetChildActive("widget_Goods_Item", false);
    }

    private void SendWebRecover()
    {
        // Hidden before the request so recovery is not sent twice from this screen.
        SetChildActive("btn_Recover", false);
        WebNetworkSendManager.instance.SCGoldRecover(m_specWorld.nIndex);
    }

    void btn_Facebook_onClicked()
    {
        string Name = SCSingleton<UIManager>.instance.GetGameString(900820136);
        string Descripton = SCSingleton<UIManager>.instance.GetGameString(900820136);
        string Caption = SCSingleton<UIManager>.instance.GetGameString(900820136);

        // The share result comes back through ShareCallback.
        SCSingleton<FaceBookManager>.instance.FBFeedShareCallBackEvent(Name, Descripton, Caption, ShareCallback);
    }

    void ShareCallback(Facebook.Unity.IShareResult result)
    {
        // A cancelled share or one with an error only logs, and so does a result carrying a post
        // id; the reward request is sent only in the remaining case.
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("ShareLink Error: " + result.Error);
        }
        else if (!string.IsNullOrEmpty(result.PostId))
        {

            Debug.Log(result.PostId);
        }
        else
        {
            // The share button is hidden before requesting the reward so it is offered once.
            SetChildActive("btn_Facebook", false);
            WebNetworkSendManager.instance.SCFacebookShareReward(m_specWorld.nIndex);
            Debug.Log("ShareLink success!");
        }
    }

    void btn_Recover_onClicked()
    {
        string strPopupNoticeText = string.Empty;
        T_POPUP_CALLBACK t_popup_call = null;

        // Owning exactly the recovery cost counts as enough; with fewer diamonds the popup offers
        // the diamond shop instead.
        if (m_specWorld.nRecoverNeedDiamond > MainApp.instance.GAMEDATA.GetUserData().user_diamond)
        {
            strPopupNoticeText = string.Format(SCSingleton<UIManager>.instance.GetGameString(900820081));
            SCSingleton<UIManager>.instance.OpenPopup("UIPopupNotice");
            t_popup_call = new T_POPUP_CALLBACK("callback", OpenDiamondShop);
            (SCSingleton<UIManager>.instance.GetCurrentPopup() as UIPopupNotice).InitNoticePopup(t_popup_call, strPopupNoticeText, string.Empty, null, string.Empty, SCDEFINE.NOTICEPOPUPTYPE.TWO_BUTTON);
            return;
        }

        // Confirmation popup showing the diamond cost; confirming calls SendWebRecover.
        strPopupNoticeText = string.Format(SCSingleton<UIManager>.instance.GetGameString(900820082), m_specWorld.nRecoverNeedDiamond);
        SCSingleton<UIManager>.instance.OpenPopup("UIPopupNotice");
        t_popup_call = new T_POPUP_CALLBACK("callback", SendWebRecover);
        (SCSingleton<UIManager>.instance.GetCurrentPopup() as UIPopupNotice).InitNoticePopup(t_popup_call, strPopupNoticeText, string.Empty, null, string.Empty, SCDEFINE.NOTICEPOPUPTYPE.TWO_BUTTON);
    }


    void btn_bonus_reward_onClicked()
    {
        // The ads manager receives the result first, then the ad for this world index.
        SCSingleton<ADsManager>.instance.SetWinflag(m_eWinFlag);
        SCSingleton<ADsManager>.instance.ViewADs(m_specWorld.nIndex, ADViewType.ADD_GAME_REWARD);
        
        // Hidden so the bonus cannot be requested again from this screen.
        SetChildActive("btn_bonus_reward", false);
    }

    void btn_rematch_request_refuse_onClicked()
    {
        // Clearing the deadline stops the OnUpdate countdown; the player's own rematch button
        // stays hidden too.
        m_nTickRematchRemain = 0;
        SetChildActive("btn_rematch", false);
        SetChildActive("widget_rematch_request", false);
    }

    void btn_rematch_request_ok_onClicked()
    {
        SetChildActive("btn_rematch", false);
        SetChildActive("widget_rematch_request", false);

        // Accepting needs gold at least equal to the entry price; with less, the notice's only
        // action returns to the world screen.
        if (m_specWorld.nEnterPrice > MainApp.instance.GAMEDATA.GetUserData().user_gold)
        {
            string strPopupNoticeText = string.Format(SCSingleton<UIManager>.instance.GetGameString(900000225));
            SCSingleton<UIManager>.instance.OpenPopup("UIPopupNotice");
            T_POPUP_CALLBACK t_popup_call = new T_POPUP_CALLBACK("callback", btn_back_onClicked);
            (SCSingleton<UIManager>.instance.GetCurrentPopup() as UIPopupNotice).InitNoticePopup(t_popup_call, strPopupNoticeText, string.Empty, null, string.Empty, SCDEFINE.NOTICEPOPUPTYPE.OEN_BUTTON);
            return;
        }

        // Same durability rule as btn_rematch_onClicked: below 5 opens a notice that leads to the
        // weapon inventory.
        if (m_specWorld.nGameType == (int)SCGAMEDEFINE.StageType.SNIPER)
        {
            if (5 > MainApp.instance.GAMEDATA.GetUserEquipWeapon(SCDEFINE.WeaponType.SNIPER).item_durability)
            {
                string str = string.Format(SCSingleton<UIManager>.instance.GetGameString(900000192));
                SCSingleton<UIManager>.instance.OpenPopup("UIPopupNotice");
                T_POPUP_CALLBACK t_popup_call = new T_POPUP_CALLBACK("callback", MoveWeaponinvenTorySNIPER);
                (SCSingleton<UIManager>.instance.GetCurrentPopup() as UIPopupNotice).InitNoticePopup(t_popup_call, str, string.Empty, null, string.Empty, SCDEFINE.NOTICEPOPUPTYPE.OEN_BUTTON);
                return;
            }
        }
        else if (m_specWorld.nGameType == (int)SCGAMEDEFINE.StageType.RIFLE)
        {
            if (5 > MainApp.instance.GAMEDATA.GetUserEquipWeapon(SCDEFINE.WeaponType.RIFLE).item_durability)
            {
                string str = string.Format(SCSingleton<UIManager>.instance.GetGameString(900000192));
                SCSingleton<UIManager>.instance.OpenPopup("UIPopupNotice");
                T_POPUP_CALLBACK t_popup_call = new T_POPUP_CALLBACK("callback", MoveWeaponinvenToryRIFLE);
                (SCSingleton<UIManager>.instance.GetCurrentPopup() as UIPopupNotice).InitNoticePopup(t_popup_call, str, string.Empty, null, string.Empty, SCDEFINE.NOTICEPOPUPTYPE.OEN_BUTTON);
                return;
            }
        }
        else
        {
            return;
        }

        SetLabelText("label_rematch_notice", string.Empty);
        SetChildActive("widget_result", false);
        SetChildActive("widget_rematch", false);
        SetChildActive("spr_result", false);
        SetChildActive("btn_back", false);
        SetChildActive("btn_rematch", false);
        // Cancels the coin animation and any other coroutines on UIManager before the world-select
        // event starts the new match.
        SCSingleton<UIManager>.instance.StopAllCoroutines();
		SCSingleton<UIManager>.instance.SendUIEvent(SCDEFINE.EVENT_ID.EVENT_WORLD_SELECT, m_specWorld.nIndex, null);
    }

    void btn_buy_goods_slot_1_onClick()
    {
        // Slot buttons pass zero-based indexes; the page offset is added in BuyShopGoodsItem.
        BuyShopGoodsItem(0);
    }
    void btn_buy_goods_slot_2_onClick()
    {
        BuyShopGoodsItem(1);
    }
    void btn_buy_goods_slot_3_onClick()
    {
        BuyShopGoodsItem(2);
    }
    void btn_buy_goods_slot_4_onClick()
    {
        BuyShopGoodsItem(3);
    }
    void btn_buy_goods_slot_5_onClick()
    {
        BuyShopGoodsItem(4);
    }
    void btn_buy_goods_slot_6_onClick()
    {
        BuyShopGoodsItem(5);
    }
    void btn_next_page_onClick()
    {
        // Stays on the last page; m_nTotalPage is set by SetGoodsUIObject.
        if (m_nCurrentPage >= m_nTotalPage) return;
        m_nCurrentPage += 1;
        SetGoodsUIObject();
    }

    void btn_prev_page_onClick()
    {
        // Pages are one-based, so page 1 is the lower bound.
        if (m_nCurrentPage <= 1) return;
        m_nCurrentPage -= 1;
        SetGoodsUIObject();
    }

}
