using System;
using System.Collections.Generic;
using System.Linq;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>The single-player challenge stages: stage select, stage info, the stage game and its result.</summary>
public class SingleStageTests
{
    /// <summary>
    /// An account that has played the tutorial, set up on the server with fnSetup, then a host
    /// logged in to the lobby with it (login type 3 guest, 1 Facebook).
    /// </summary>
    private static GameHost Lobby(GameServer xServer, string strDevice, Action<UserState> fnSetup, int nLoginType = 3)
    {
        // A Facebook login uses the SDK's test user id as the account id, while a guest uses the
        // device string, so later lookups use keys like "3:select-phone" or "1:" plus the test
        // user id.
        string strUserID = nLoginType == 1 ? Facebook.Unity.FB.TestUserId : strDevice;
        // The account is seeded before the host boots, so the state fnSetup writes is already in
        // place when the host logs in.
        TestHosts.Account(xServer, nLoginType + ":" + strUserID, strDevice, "Shooter", 4, fnSetup);
        GameHost xHost = TestHosts.Start(TestHosts.StartURL(xServer), strDevice);
        // Both login types wait for the guest button, since it marks that the login screen is
        // ready.
        TestHosts.WaitFor(xHost, "[btn_guest]");
        xHost.Execute(nLoginType == 1 ? "click btn_facebook" : "click btn_guest");
        // The helper returns only once the lobby shows; otherwise WaitFor throws after its default
        // 20 s of game time.
        TestHosts.WaitFor(xHost, "screen: UILobby");
        return xHost;
    }

    /// <summary>An object under the UI roots by name, active or not.</summary>
    private static GameObject Find(string strName)
    {
        // The true argument includes inactive objects, so tests can check activeSelf on hidden
        // ones. First throws if no object has the name, which fails the test, and with duplicate
        // names the first one in hierarchy order wins.
        return UnityEngine.Object.FindObjectOfType<UIManager>().GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).First(g => g.name == strName);
    }

    /// <summary>
    /// Waits for the aim timer of a round, raises the scope and fires. With nDragFrames the finger
    /// is held 200 above (below, when negative) where it went down for that many frames first: the
    /// view drifts 4 units a frame, so 37 frames bring the target 150 above the aim to within 2 of
    /// it (10.9 points) and -10 frames take it 40 further away (0 points).
    /// </summary>
    private static void Shoot(GameHost xHost, int nDragFrames = 0)
    {
        // The 40 s limit leaves room for the pause between rounds before the next aim timer
        // appears.
        TestHosts.WaitFor(xHost, "txt_state: ", 40f);
        xHost.Execute("touch began 360 640");
        xHost.Execute("wait 0.5");
        // 840 is 200 above the touch-down point of 640 and 440 is 200 below it; only the sign of
        // nDragFrames picks which one is used.
        string strHeld = nDragFrames < 0 ? "360 440" : "360 840";
        // With zero frames there is no move event, so the finger lifts where it went down and the
        // view does not drift.
        if (nDragFrames != 0)
            xHost.Execute("touch moved " + strHeld);
        // The loop starts at 1 because the moved event counts as the first held frame. For 37 that
        // is one moved plus 36 stationary, and for -10 one moved plus 9 stationary.
        for (int i = 1; i < Math.Abs(nDragFrames); i++)
            xHost.Execute("touch stationary " + strHeld);
        // The finger lifts at the held point, which fires the shot.
        xHost.Execute("touch ended " + strHeld);
    }

    /// <summary>From the lobby, opens the stage select and starts stage nStage; returns when the countdown is over.</summary>
    private static string StartStage(GameHost xHost, int nStage)
    {
        // The helper must be called with the lobby on screen, because the first click is the
        // lobby's single-player button.
        xHost.Execute("click btn_lobby_single");
        TestHosts.WaitFor(xHost, "screen: UISingleStageSelect");
        xHost.Execute("click btn_stage_" + nStage);
        TestHosts.WaitFor(xHost, "screen: UISingleStageinfo");
        xHost.Execute("click btn_stageinfo_start");
        // The returned text is the screen at the moment the option button appears, and callers
        // read the board labels from it.
        return TestHosts.WaitFor(xHost, "[btn_option]");
    }

    private static string Label(string strShow, string strName)
    {
        string strLine = strShow.Split('\n').First(l => l.Trim().StartsWith(strName + ": "));
        // Skips the name and the ": " that follows it. For example, "  label_moa_count: 0.8" with
        // the name label_moa_count gives "0.8". If no line matches, First throws.
        return strLine.Trim().Substring(strName.Length + 2);
    }

    [Fact]
    public void StageSelectShowsProgressAndStaminaRefillsAndBuysStamina()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer, "select-phone", u =>
            {
                // A clear level of 3 shows the gold medal and 1 shows the bronze, which makes
                // stage 3 the current stage.
                u.StageClears[1] = 3;
                u.StageClears[2] = 1;
                u.Data.stage_stamina = 5;
                // Setting the stamina tick 294 s back makes the timer start under ten seconds
                // ("00:0"), so the next point arrives within the 40 s wait.
                u.Data.stage_stamina_tick = xServer.Now - 294;
            });
            xHost.Execute("click btn_lobby_single");
            string strShow = TestHosts.WaitFor(xHost, "screen: UISingleStageSelect");

            Assert.Contains("[btn_stage_1]", strShow);
            Assert.Contains("[btn_stage_3]", strShow);
            // Stage 4 has no button yet, but its locked image is active.
            Assert.DoesNotContain("[btn_stage_4]", strShow);
            Assert.Contains("txt_stage_5: 5", strShow);
            Assert.Equal("single_gold_icon", Find("img_stage_1_clearlevel").GetComponent<UISprite>().spriteName);
            Assert.Equal("single_bronze_icon", Find("img_stage_2_clearlevel").GetComponent<UISprite>().spriteName);
            Assert.Equal("single_current_stage_icon", Find("btn_stage_3").GetComponent<UIButton>().normalSprite);
            Assert.True(Find("img_stage_4_close").activeSelf);
            Assert.Equal("single_boss_stage_icon", Find("btn_stage_5").GetComponent<UIButton>().normalSprite);
            Assert.DoesNotContain("btn_singlestage_next", strShow);
            Assert.Contains("txt_singlestage_energy_count: 5", strShow);
            Assert.Contains("txt_singlestage_energy_time: 00:0", strShow);

            strShow = TestHosts.WaitFor(xHost, "txt_singlestage_energy_count: 6", 40f);
            // The refill must also be confirmed by the server call in the log, not only by the
            // client's count.
            Assert.Contains("SCSingleGame/SCCheckStamina", TestHosts.Log.ToString());
            // After a refill the timer starts over at 04 or 05 minutes.
            Assert.Matches("txt_singlestage_energy_time: 0[45]:", strShow);

            xHost.Execute("click btn_singlestage_stamina");
            strShow = xHost.Show();
            // Topping up from 6 to 10 buys 4 points at 400 gold, which is 100 each.
            Assert.Contains("txt_charge_energy_buycount: X 4", strShow);
            Assert.Contains("txt_charge_energy_goods: 400 Gold", strShow);
            xHost.Execute("click btn_charge_energy_ok");
            strShow = TestHosts.WaitFor(xHost, "txt_singlestage_energy_count: 10");
            Assert.Contains("txt_singlestage_energy_time: MAX", strShow);
            Assert.DoesNotContain("btn_charge_energy_ok", strShow);
            // The account starts with 10000 gold, and the server takes exactly the price shown.
            Assert.Equal(10000 - 400, TestHosts.User(xServer, "3:select-phone").Data.user_gold);

            xHost.Execute("click btn_singlestage_close");
            TestHosts.WaitFor(xHost, "screen: UILobby");
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void StageInfoShowsGradesAndStartsTheStageOrGoesBack()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            // A stage 1 clear at level 2 is what opens stage 2 here.
            GameHost xHost = Lobby(xServer, "info-phone", u => u.StageClears[1] = 2);
            xHost.Execute("click btn_lobby_single");
            TestHosts.WaitFor(xHost, "screen: UISingleStageSelect");
            xHost.Execute("click btn_stage_2");
            string strShow = TestHosts.WaitFor(xHost, "screen: UISingleStageinfo");

            Assert.Contains("txt_stageinfo_count: 2", strShow);
            Assert.Contains("txt_stageinfo_remove_count: -1", strShow);
            Assert.Contains("txt_stageinfo_1_point: 20", strShow);
            Assert.Contains("txt_stageinfo_2_gold: 400", strShow);
            Assert.Contains("txt_stageinfo_3_exp: 60", strShow);
            Assert.Contains("txt_singlestage_energy_count: 10", strShow);

            xHost.Execute("click btn_stageinfo_close");
            strShow = TestHosts.WaitFor(xHost, "screen: UISingleStageSelect");
            Assert.Contains("[btn_stage_2]", strShow);

            xHost.Execute("click btn_stage_2");
            TestHosts.WaitFor(xHost, "screen: UISingleStageinfo");
            xHost.Execute("click btn_stageinfo_start");
            strShow = TestHosts.WaitFor(xHost, "screen: UISingleGame");
            Assert.Contains("label_single_board_roundcount: 5", strShow);
            // Starting a stage charges one stamina (10 to 9). This is read from the server, which
            // it reaches after the game screen is already up.
            TestHosts.WaitUntil(xHost, () => TestHosts.User(xServer, "3:info-phone").Data.stage_stamina == 9, "charged one stamina");
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void StartNeedsTheStagesWeaponTypeAndStaminaAndStaminaNeedsGold()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer, "short-phone", u =>
            {
                // Stages 1 to 3 are open, and the account holds only a rifle (see the sniper
                // notice below).
                u.StageClears[1] = 1; u.StageClears[2] = 1; u.StageClears[3] = 1;
                u.Data.stage_stamina = 0;
                // The tick is set to now, so no refill is due during the test's short waits and
                // stamina stays at 0.
                u.Data.stage_stamina_tick = xServer.Now;
                u.Data.user_gold = 50;
            });
            xHost.Execute("click btn_lobby_single");
            TestHosts.WaitFor(xHost, "screen: UISingleStageSelect");

            // A sniper stage with only a rifle: the notice leads to the sniper tab of the inventory.
            xHost.Execute("click btn_stage_4");
            TestHosts.WaitFor(xHost, "screen: UISingleStageinfo");
            xHost.Execute("click btn_stageinfo_start");
            string strShow = TestHosts.WaitFor(xHost, "popup: UIPopupNotice");
            Assert.Contains("txt_notice_message: Equip a weapon of this type first.", strShow);
            xHost.Execute("click btn_notice_ok");
            TestHosts.WaitFor(xHost, "screen: UIInven");

            // A rifle stage without stamina.
            xHost.Execute("click btn_inven_close");
            TestHosts.WaitFor(xHost, "screen: UILobby");
            xHost.Execute("click btn_lobby_single");
            TestHosts.WaitFor(xHost, "screen: UISingleStageSelect");
            xHost.Execute("click btn_stage_3");
            TestHosts.WaitFor(xHost, "screen: UISingleStageinfo");
            xHost.Execute("click btn_stageinfo_start");
            strShow = TestHosts.WaitFor(xHost, "popup: UIPopupNotice");
            Assert.Contains("txt_notice_message: Not enough stamina.", strShow);
            // The notice covers the stage info screen without leaving it.
            Assert.Contains("screen: UISingleStageinfo", strShow);
            xHost.Execute("click btn_notice_ok");

            // Too little gold for the missing stamina: the notice asks the server for the gold shop.
            xHost.Execute("click btn_stageinfo_close");
            TestHosts.WaitFor(xHost, "screen: UISingleStageSelect");
            xHost.Execute("click btn_singlestage_stamina");
            // Ten missing points at 100 each come to 1,000 gold, more than the 50 the account
            // holds.
            Assert.Contains("txt_charge_energy_goods: 1,000 Gold", xHost.Show());
            xHost.Execute("click btn_charge_energy_ok");
            strShow = TestHosts.WaitFor(xHost, "popup: UIPopupNotice");
            Assert.Contains("txt_notice_message: Not enough gold to buy stamina.", strShow);
            xHost.Execute("click btn_notice_ok");
            // The gold-shop request is recognised in the log by its shop_type parameter. No
            // stamina purchase was sent, and the server's stamina is still 0.
            TestHosts.WaitLog(xHost, "\"shop_type\":\"4\"");
            Assert.DoesNotContain("SCSingleGame/SCBuyStamina", TestHosts.Log.ToString());
            Assert.Equal(0, TestHosts.User(xServer, "3:short-phone").Data.stage_stamina);
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void StageGameScoresTouchShotsWithTheWindCountsRoundsDownAndEndsInTheResult()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            // Uses a default account: 10000 gold, stage 1 only and full stamina.
            GameHost xHost = Lobby(xServer, "game-phone", u => { });
            string strShow = StartStage(xHost, 1);
            Assert.Contains("label_single_board_roundcount: 5", strShow);
            Assert.Contains("label_single_board_point: 0 / 40", strShow);
            // InvariantCulture makes "0.8" parse the same way whatever the machine's locale.
            float fWind = float.Parse(Label(strShow, "label_moa_count"), System.Globalization.CultureInfo.InvariantCulture);
            Assert.InRange(fWind, 0.5f, 1.3f);
            Assert.True(Find("img_target_1").activeSelf);
            // The target sits 150 above the aim, the offset that Shoot's 37-frame drag brings to
            // within 2 units.
            Assert.Equal(new Vector3(0f, 150f, 0f), Find("img_target_1").transform.localPosition);
            Assert.False(Find("img_target_2").activeSelf);

            // The shot lands where the aim points plus the wind: 2 units short of the target's centre, drifted by the wind.
            Shoot(xHost, 37);
            strShow = TestHosts.WaitFor(xHost, "label_notice: 10.9");
            // Fields 1 and 2 of the '/'-separated game log are read as the hit's x and y.
            float[] arrHit = Label(strShow, "label_game_log").Split('/').Skip(1).Take(2).Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            // Adding 2 to y removes the aim's shortfall and leaves only the wind drift, whose
            // length must match the wind. For a wind of 0.8, the length must lie between 0.799 and
            // 0.811.
            Assert.InRange(new Vector2(arrHit[0], arrHit[1] + 2f).magnitude, fWind - 0.001f, fWind + 0.011f);
            strShow = TestHosts.WaitFor(xHost, "label_single_board_roundcount: 4");
            Assert.Contains("label_single_board_point: 10.9 / 40", strShow);

            // A -10 frame drag misses. This plus the three misses below uses the last four of the
            // five rounds, so the result holds only the first hit.
            Shoot(xHost, -10);
            TestHosts.WaitFor(xHost, "label_notice: MISS!");
            for (int i = 0; i < 3; i++)
                Shoot(xHost, -10);
            strShow = TestHosts.WaitFor(xHost, "screen: UISingleResult");
            Assert.Contains("txt_stageresult_point: 10.9", strShow);
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void TimeLimitEndsTheStageWhileTargetsSpawnMoveAndExpireByTheirRows()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            // Clearing stage 1 opens stage 2, the timed stage.
            GameHost xHost = Lobby(xServer, "limit-phone", u => u.StageClears[1] = 1);
            StartStage(xHost, 2);
            TestHosts.WaitFor(xHost, "label_limit_time: ");
            GameObject xMover = Find("img_target_2");
            Assert.True(Find("img_target_1").activeSelf);
            Assert.False(xMover.activeSelf);

            // The second target starts hidden, and it must both appear and move within game time.
            TestHosts.WaitUntil(xHost, () => xMover.activeSelf, "spawned", 30f);
            float fX = xMover.transform.localPosition.x;
            xHost.Execute("wait 0.5");
            Assert.NotEqual(fX, xMover.transform.localPosition.x);
            // The moving target disappears again while the fixed one stays up.
            TestHosts.WaitUntil(xHost, () => !xMover.activeSelf, "expired", 30f);
            Assert.True(Find("img_target_1").activeSelf);

            // Unshot rounds take 8 s each: the 10 s limit ends the stage well before its five rounds.
            TestHosts.WaitFor(xHost, "label_limit_time: 0.000", 30f);
            string strShow = TestHosts.WaitFor(xHost, "screen: UISingleResult");
            // No round was shot, so the result is 0.
            Assert.Contains("txt_stageresult_point: 0", strShow);
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void OptionPausesContinueResumesAndLeaveGoesBackToTheStageSelect()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer, "pause-phone", u => { });
            // Option tests start on stage 1 so the scoring matches Shoot's 37-frame hit.
            StartStage(xHost, 1);
            xHost.Execute("click btn_option");
            string strShow = xHost.Show();
            Assert.Contains("[btn_continue]", strShow);
            Assert.Contains("[btn_leave]", strShow);
            xHost.Execute("click btn_continue");
            // Continue closes the menu, and a shot then scores normally, so the game resumed.
            Assert.DoesNotContain("[btn_continue]", xHost.Show());
            Shoot(xHost, 37);
            TestHosts.WaitFor(xHost, "label_single_board_point: 10.9 / 40");

            xHost.Execute("click btn_option");
            xHost.Execute("click btn_leave");
            strShow = TestHosts.WaitFor(xHost, "screen: UISingleStageSelect");
            Assert.Contains("[btn_stage_1]", strShow);
            // Two seconds of game time pass with no SCStageClear in the log, so leaving reports no
            // clear.
            xHost.Execute("wait 2");
            Assert.DoesNotContain("SCStageClear", TestHosts.Log.ToString());
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void ClearGivesTheGradesGoldAndExpAndTheStageSelectShowsTheMedal()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer, "clear-phone", u => { });
            StartStage(xHost, 1);
            // Three hits of 10.9 make 32.7, still under the 40 needed.
            for (int i = 0; i < 3; i++)
                Shoot(xHost, 37);
            TestHosts.WaitFor(xHost, "label_single_board_point: 32.7 / 40");
            // A fourth hit brings the total to 43.6, past 40. One miss then ends the fifth round.
            Shoot(xHost, 37);
            Shoot(xHost, -10);
            string strShow = TestHosts.WaitFor(xHost, "screen: UISingleResult");

            Assert.Contains("txt_stageresult_point: 43.6", strShow);
            Assert.Contains("txt_stageresult_gold: 300", strShow);
            Assert.Contains("txt_stageresult_exp: 30", strShow);
            Assert.Equal("single_entry_gold_icon", Find("img_stageresult_grade").GetComponent<UISprite>().spriteName);
            // A cleared stage offers no extra rounds, and a guest gets no share button.
            Assert.DoesNotContain("btn_stageresult_addround", strShow);
            Assert.DoesNotContain("btn_stageresult_facebook", strShow);
            // The server records the clear after the result screen appears, so this waits before
            // reading the account.
            TestHosts.WaitUntil(xHost, () => TestHosts.User(xServer, "3:clear-phone").StageClears.ContainsKey(1), "cleared on the server");
            UserState xUser = TestHosts.User(xServer, "3:clear-phone");
            Assert.Equal(3, xUser.StageClears[1]);
            // 10000 + 300 gold and 30 exp: the reward is added once, on top of the starting
            // values.
            Assert.Equal(10000 + 300, xUser.Data.user_gold);
            Assert.Equal(30, xUser.Data.user_exp);

            xHost.Execute("click btn_stageresult_gotolobby");
            strShow = TestHosts.WaitFor(xHost, "[btn_stage_2]");
            Assert.Contains("screen: UISingleStageSelect", strShow);
            Assert.Equal("single_gold_icon", Find("img_stage_1_clearlevel").GetComponent<UISprite>().spriteName);
            Assert.Equal("single_current_stage_icon", Find("btn_stage_2").GetComponent<UIButton>().normalSprite);
            // The lobby's gold label uses a thousands separator (10,300).
            Assert.Contains("txt_maininfo_gold: 10,300", strShow);
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void FailBuysGoodsWhenShortThenAddsRoundsThatContinueWithTheScore()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            // Only 100 gold, less than the 300 an extra round costs.
            GameHost xHost = Lobby(xServer, "fail-phone", u => u.Data.user_gold = 100);
            StartStage(xHost, 1);
            Shoot(xHost, 37);
            for (int i = 0; i < 4; i++)
                Shoot(xHost, -10);
            string strShow = TestHosts.WaitFor(xHost, "screen: UISingleResult");
            Assert.Contains("txt_stageresult_point: 10.9", strShow);
            // One hit (10.9) falls short of 40, so two extra rounds are offered for 300.
            Assert.Contains("txt_stageresult_addround: 2", strShow);
            Assert.Contains("txt_stageresult_addroundcost: 300", strShow);
            Assert.DoesNotContain("btn_stageresult_nextstage", strShow);

            // 100 gold is short of the 300 an extra round costs: the stage goods are offered instead.
            xHost.Execute("click btn_stageresult_addround");
            strShow = TestHosts.WaitFor(xHost, "[btn_buy_goods_slot_1]");
            Assert.Contains("[btn_buy_goods_slot_4]", strShow);
            Assert.Contains("txt_buy_goods_slot_1: 10", strShow);
            xHost.Execute("click btn_buy_goods_slot_1");
            TestHosts.WaitFor(xHost, "popup: UIPopupReward");
            // The client's gold goes from 100 to 1100 after the gold pack.
            TestHosts.WaitUntil(xHost, () => SCSingleton<MainApp>.instance.GAMEDATA.SC_USERDATA.user_gold == 1100, "paid the gold pack");
            xHost.Execute("click btn_reward_confirm_ok");
            xHost.Execute("click btn_dia_close");

            xHost.Execute("click btn_stageresult_addround");
            strShow = TestHosts.WaitFor(xHost, "[btn_option]");
            Assert.Contains("label_single_board_point: 10.9 / 40", strShow);
            // The extra rounds keep the 10.9 score and show two rounds left.
            Assert.Contains("label_single_board_roundcount: 2", strShow);
            // The server charges 300 for the rounds: 1100 - 300 = 800.
            TestHosts.WaitUntil(xHost, () => TestHosts.User(xServer, "3:fail-phone").Data.user_gold == 800, "paid the extra round");
            Shoot(xHost, 37);
            Shoot(xHost, -10);
            strShow = TestHosts.WaitFor(xHost, "screen: UISingleResult");
            // 10.9 + 10.9 = 21.8, still a fail, which pays 100 gold.
            Assert.Contains("txt_stageresult_point: 21.8", strShow);
            Assert.Contains("txt_stageresult_gold: 100", strShow);

            // Retry returns to the same stage's info screen (stage 1).
            xHost.Execute("click btn_stageresult_retry");
            strShow = TestHosts.WaitFor(xHost, "screen: UISingleStageinfo");
            Assert.Contains("txt_stageinfo_count: 1", strShow);
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void FacebookPlayerSharesAClearForTheBonusAndGoesOnToTheNextStage()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            // Login type 1 is the Facebook login, the only case that shows the share button.
            GameHost xHost = Lobby(xServer, "share-phone", u => { }, 1);
            StartStage(xHost, 1);
            Shoot(xHost, 37);
            // Two hits (21.8) and three misses give a bronze result worth 100 gold, which the
            // server adds to make 10100.
            Shoot(xHost, 37);
            for (int i = 0; i < 3; i++)
                Shoot(xHost, -10);
            string strShow = TestHosts.WaitFor(xHost, "screen: UISingleResult");
            Assert.Contains("txt_stageresult_facebookgold: Share to get bonus gold", strShow);
            TestHosts.WaitUntil(xHost, () => TestHosts.User(xServer, "1:" + Facebook.Unity.FB.TestUserId).Data.user_gold == 10100, "paid the bronze gold");

            // Sharing pays another 100 (10200) and hides the share button.
            xHost.Execute("click btn_stageresult_facebook");
            TestHosts.WaitFor(xHost, "popup: UIPopupReward");
            Assert.DoesNotContain("[btn_stageresult_facebook]", xHost.Show());
            Assert.Equal(10200, TestHosts.User(xServer, "1:" + Facebook.Unity.FB.TestUserId).Data.user_gold);
            xHost.Execute("click btn_reward_confirm_ok");

            // A clear shows the next-stage button, which opens stage 2's info screen.
            xHost.Execute("click btn_stageresult_nextstage");
            strShow = TestHosts.WaitFor(xHost, "screen: UISingleStageinfo");
            Assert.Contains("txt_stageinfo_count: 2", strShow);
        }
        finally
        {
            // Logs the Facebook SDK out before stopping the server, whatever the outcome.
            Facebook.Unity.FB.LogOut();
            xServer.Stop();
        }
    }
}
