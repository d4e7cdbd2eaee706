/*
 * Runs the pre-battle matchmaking screen. A scrolling list of ten opponent portraits spins, stops
 * after a random 2 to 5 seconds, and then an animation moves the stakes and counts up the prize
 * before a game-start event is sent. InitUIMatch fills the slots and starts two coroutines on the
 * UIManager. ScrollImg spins while m_bScrolling is true, StopScroll clears that flag after the
 * delay, and ScrollImg then recenters and chains into MatchDirection, which turns off back-button
 * handling. GameStart separately picks the portrait nearest the clip centre and opens the test
 * game with it.
 */
using System;
using System.Collections;
using System.Collections.Generic;



using UnityEngine;
using Boo.Lang;


public class UIMatch : UIBase 
{
    UIScrollView m_xScroll;
    UICenterOnChild m_xCenter;

    T_NPC_DATA[] m_arraysBattleNpc;
    /// <summary>
    /// Cleared only by StopScroll, and ScrollImg keeps spinning until then.
    /// </summary>
    bool m_bScrolling = true;

    /// <summary>
    /// Back is allowed while the list spins. MatchDirection clears it once the battle animation
    /// starts.
    /// </summary>
    bool m_bIsBack = true;
    SPEC_SCWORLD m_specWorld;

    public UIMatch()
    {
    }

    public override void InitUI(UnityEngine.GameObject xObject)
    {
        base.InitUI(xObject);

        RegisterControl();
    }

    public override void InputBackButtonClicked()
    {
        if (m_bIsBack == false)
            return;

        // Stops the spin and stop-timer coroutines, which run on the UIManager and not on this
        // screen, and the spin's looping sound, which only the spin's end would stop.
        SCSingleton<UIManager>.instance.StopAllCoroutines();
        SCSingleton<AudioManager>.instance.StopLoopSfx();
        SCSingleton<UIManager>.instance.SendUIEvent(Define.EUIEVENT.EUIEVENT_UIMAP_SHOW, null, null);
    }

    public override void RegisterControl()
    {
        // Runs on every InitUI and shows the player's own portrait, taken from the equipped title
        // spec, together with the nickname.
        m_xScroll = FindObject("scrollview_enemy_photo").GetComponent<UIScrollView>();
        m_xCenter = FindObject("wrap_content").GetComponent<UICenterOnChild>();

        int nPhotoTitleID = SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().equip_photo_title;
        SPEC_SCTITLEIMAGE specPhoto = SCSingleton<SpecManager>.instance.GetSpecData( "SPEC_SCTITLEIMAGE",nPhotoTitleID ) as SPEC_SCTITLEIMAGE;
        SetSpriteName("spr_my_photo", specPhoto.strResource );
        SetLabelText("label_my_name", SCSingleton<MainApp>.instance.GAMEDATA.GetUserData().nickname);
    }

    public void InitUIMatch( T_NPC_DATA[] arrayBattleNpc,SPEC_SCWORLD spec_world)
    {
		// Reaching this screen advances the tutorial to step 3, both locally and on the server.
		// Players already at step 3 or later are left alone.
		if (SCSingleton <MainApp>.instance.GAMEDATA.GetUserData().tutorial_step < 3) 
		{
			// 튜토리얼 스텝 3을 셋팅	
			Debug.Log ("Set Tutorial Step 3");
			SCSingleton <MainApp>.instance.GAMEDATA.GetUserData().tutorial_step = 3;
			SCSingleton <WebNetworkSendManager>.instance.SCSetTutorialStep (SCSingleton <MainApp>.instance.GAMEDATA.GetUserData().tutorial_step);
		}

        // Stored before the null checks, so a null world still replaces the previous one.
        m_specWorld = spec_world;
        if (arrayBattleNpc == null)
        {
            Debug.Log("InitUIMatch param is null ");
            return;
        }

        if (spec_world == null)
        {
            Debug.Log("InitUIMatch spec_world is null ");
            return;
        }

        SetLabelText("label_user_betting_money", string.Format("{0:N0}", spec_world.nEnterPrice));
        SetLabelText("label_enemy_betting_money", string.Format("{0:N0}", spec_world.nEnterPrice));
        m_arraysBattleNpc = arrayBattleNpc;

        // Exactly ten slots are filled, so the array must hold at least ten opponents or the
        // indexing throws.
        for (int i = 0; i < 10; i++ )
        {
            string strSpriteName = string.Format("spr_enemy_{0}",i);
            SetSpriteName(strSpriteName, m_arraysBattleNpc[i].photo_name);

            string strLabelName = string.Format("label_enemy_name_{0}", i);
            SetLabelText(strLabelName, arrayBattleNpc[i].nickname);
        }

        SCSingleton<UIManager>.instance.StartCoroutine(ScrollImg());
        // The float overload of Random.Range picks a spin time between 2 and 5 seconds.
        float fRun = UnityEngine.Random.Range(2f, 5f);
        SCSingleton<UIManager>.instance.StartCoroutine(StopScroll(fRun));
    }


    public void GameStart()
    {
        int nIndex = 0;
        // The clip offset's y is the visible centre of the scroll panel. The active portrait whose
        // local y lies closest is chosen, and index 0 is used if none are active.
        float fCenterY = FindObject("scrollview_enemy_photo").GetComponent<UIPanel>().clipOffset.y;
        float fMinDistance = float.MaxValue;
        for (int i = 0; i < 10; ++i)
        {
            string strObjName = string.Format("spr_enemy_{0}", i);
            UnityEngine.GameObject xObj = FindObject(strObjName);
            if (xObj.activeSelf == false)
                continue;

            float fDistance = UnityEngine.Mathf.Abs(fCenterY - xObj.transform.localPosition.y);
            if (fMinDistance > fDistance)
            {
                nIndex = i;
                fMinDistance = fDistance;
            }
        }

        SCSingleton<UIManager>.instance.CreateUI("UITestGame");
        (SCSingleton<UIManager>.instance.CurrentUI() as UITestGame).InitTestGame(m_specWorld, m_arraysBattleNpc[nIndex],false );
    }

    IEnumerator ScrollImg()
    {
        SCSingleton<AudioManager>.instance.PlaySfxLoop("efs_enemy_select_Loop");
        while (m_bScrolling)
        {
            // Scrolls about 4 units per second regardless of frame rate.
            float fDelta = Time.deltaTime * 4;
            m_xScroll.Scroll(fDelta);
            yield return null;
        }

        // Snaps to the nearest portrait after the spin ends, so the chosen opponent sits in the
        // centre.
        m_xCenter.Recenter();
        SCSingleton<AudioManager>.instance.StopLoopSfx();
        SCSingleton<UIManager>.instance.StartCoroutine(MatchDirection());

        yield return null;
    }

    IEnumerator MatchDirection()
    {
        m_bIsBack = false;
        SCSingleton<EffectManager>.instance.PlayCustomEffect("fx_UI_Battle_Start", 0.0f, 0.0f);
        yield return new WaitForSeconds(1.0f);

        SetChildActive("widget_user_move_gold", true);
        SetChildActive("widget_enemy_move_gold",true);

        float fFlyTime = 0.5f;
        // Six coins per side start 0 to 0.3 seconds apart and each flies for 0.5 seconds. The last
        // one lands at 0.8 seconds, inside the one-second wait before the widgets are hidden.
        iTween.MoveTo(FindObject("spr_user_move_gold_1"), iTween.Hash("path", iTweenPath.GetPath("11"), "easeType", "linear", "time", fFlyTime, "delay", 0.0f));
        iTween.MoveTo(FindObject("spr_user_move_gold_2"), iTween.Hash("path", iTweenPath.GetPath("11"), "easeType", "linear", "time", fFlyTime, "delay", 0.1f));
        iTween.MoveTo(FindObject("spr_user_move_gold_3"), iTween.Hash("path", iTweenPath.GetPath("11"), "easeType", "linear", "time", fFlyTime, "delay", 0.15f));
        iTween.MoveTo(FindObject("spr_user_move_gold_4"), iTween.Hash("path", iTweenPath.GetPath("11"), "easeType", "linear", "time", fFlyTime, "delay", 0.2f));
        iTween.MoveTo(FindObject("spr_user_move_gold_5"), iTween.Hash("path", iTweenPath.GetPath("11"), "easeType", "linear", "time", fFlyTime, "delay", 0.25f));
        iTween.MoveTo(FindObject("spr_user_move_gold_6"), iTween.Hash("path", iTweenPath.GetPath("11"), "easeType", "linear", "time", fFlyTime, "delay", 0.3f));

        iTween.MoveTo(FindObject("spr_enemy_move_gold_1"), iTween.Hash("path", iTweenPath.GetPath("22"), "easeType", "linear", "time", fFlyTime ,"delay", 0.0f));
        iTween.MoveTo(FindObject("spr_enemy_move_gold_2"), iTween.Hash("path", iTweenPath.GetPath("22"), "easeType", "linear", "time", fFlyTime, "delay", 0.1f));
        iTween.MoveTo(FindObject("spr_enemy_move_gold_3"), iTween.Hash("path", iTweenPath.GetPath("22"), "easeType", "linear", "time", fFlyTime, "delay", 0.15f));
        iTween.MoveTo(FindObject("spr_enemy_move_gold_4"), iTween.Hash("path", iTweenPath.GetPath("22"), "easeType", "linear", "time", fFlyTime, "delay", 0.2f));
        iTween.MoveTo(FindObject("spr_enemy_move_gold_5"), iTween.Hash("path", iTweenPath.GetPath("22"), "easeType", "linear", "time", fFlyTime, "delay", 0.25f));
        iTween.MoveTo(FindObject("spr_enemy_move_gold_6"), iTween.Hash("path", iTweenPath.GetPath("22"), "easeType", "linear", "time", fFlyTime, "delay", 0.3f));

        SCSingleton<AudioManager>.instance.PlaySfx("efs_gold_get");
        yield return new WaitForSeconds(1.0f);

        SetChildActive("widget_user_move_gold", false);
        SetChildActive("widget_enemy_move_gold",false);

        int nGold = 0;
        // Each frame adds a random step from a hundredth of the prize up to 19 more, clamped so
        // the loop ends exactly on the prize. A prize of 10,000 adds 100 to 119 per frame and
        // finishes in 85 to 100 frames, while a prize of 0 skips the loop.
        int nMinValue = m_specWorld.nWinningPrice / 100;
        while ( nGold != m_specWorld.nWinningPrice )
        {
            int nAddValue = UnityEngine.Random.Range(nMinValue, nMinValue + 20);
            nGold += nAddValue;
            if (nGold > m_specWorld.nWinningPrice)
                nGold = m_specWorld.nWinningPrice;

            SetLabelText("label_reward_money", string.Format("{0:N0}", nGold));
            yield return null;
        }

        
        
        yield return new WaitForSeconds(2.0f);
        SCSingleton<EffectManager>.instance.DeleteCustomEffect("fx_UI_Battle_Start");
        // Hands the world index to the UIManager so the actual game can begin.
        SCSingleton<UIManager>.instance.SendUIEvent(Define.EUIEVENT.EUIEVENT_GAMESTART, m_specWorld.nIndex, null);
    }

    void Counter(int moneyNum)
    {
        SetLabelText("label_reward_money", moneyNum.ToString());
    }

    /// <summary>
    /// Ends the spin only by clearing the flag, which ScrollImg sees on its next frame.
    /// </summary>
    IEnumerator StopScroll(float StopSecond)
    {
        yield return new WaitForSeconds(StopSecond);
        m_bScrolling = false;
        yield return null;
    }

}
