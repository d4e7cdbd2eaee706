/*
 * Plays championship matches against the server's rival through the same text-command host. Lobby
 * makes the account on the server, starts the game at 8 times speed and logs in. EnterMatch,
 * Shoot, ShootOnce, PlayToResult and LoseMatch then carry a test from the lobby to the result
 * screen, and NoteTurns records the order of scores as a string of "U" and "E". Server records are
 * read under SyncRoot through User and Rifle. Where the rival's choices come from
 * UnityEngine.Random, Seed finds a seed whose System.Random draws give the wanted choice, and the
 * test calls InitState with it just before the action that draws. Each test stops its server in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using StandInServer;
using Xunit;

/// <summary>A championship match against a rival: stage select, matching, the match, the result and its extras.</summary>
public class MatchTests
{
    /// <summary>
    /// A named player in the lobby, logged in with strButton (btn_guest, or btn_facebook for the
    /// Facebook test user). The account is made on the server first, past the tutorial (step 5) unless
    /// fnSetup changes it; the game runs at 8 times real time and the shot time limit
    /// (wall-clock seconds) is cut to 2, so the rival's turns go fast.
    /// </summary>
    private static GameHost Lobby(GameServer xServer, string strDevice, Action<UserState> fnSetup = null, string strButton = "btn_guest")
    {
        // The Facebook button logs in as login type 1 with the SDK's test user id; any other
        // button logs in as type 3 with the device id, so device "m-play" becomes key "3:m-play".
        string strLoginType = strButton == "btn_facebook" ? "1" : "3";
        string strUserID = strButton == "btn_facebook" ? Facebook.Unity.FB.TestUserId : strDevice;
        // The account gets the nickname "Shooter" and tutorial step 5 before fnSetup runs, so a
        // setup can override either, as well as gold, level or items.
        TestHosts.Account(xServer, strLoginType + ":" + strUserID, strDevice, "Shooter", 5, fnSetup);
        // No data directory is passed, and the host runs at speed 8 from MainApp.
        GameHost xHost = TestHosts.Start(TestHosts.StartURL(xServer), strDevice, null, "MainApp", 8f);
        TestHosts.WaitFor(xHost, "[" + strButton + "]");
        // The limit is set on the controller once the game is up and before any match starts, so
        // every turn in the test uses 2 seconds.
        SCSingleton<GameController>.instance.nShotLimitSecond = 2;
        xHost.Execute("click " + strButton);
        TestHosts.WaitFor(xHost, "screen: UILobby");
        return xHost;
    }

    private static UserData User(GameServer xServer, string strKey)
    {
        // The server record is read under SyncRoot, the lock callers also take when they change
        // it.
        lock (xServer.SyncRoot) return xServer.Users[strKey].Data;
    }

    /// <summary>Runs the game until the server's tutorial step is nStep (the report has no reply to wait for).</summary>
    private static void WaitForTutorialStep(GameHost xHost, GameServer xServer, string strKey, int nStep)
    {
        TestHosts.WaitUntil(xHost, () => User(xServer, strKey).tutorial_step == nStep, "tutorial step " + nStep + " on the server");
    }

    private static ItemData Rifle(GameServer xServer, string strKey)
    {
        // The rifle is the user's item whose id matches equip_weapon, found through FindItem under
        // the same lock.
        lock (xServer.SyncRoot) return xServer.Users[strKey].FindItem(xServer.Users[strKey].Data.equip_weapon);
    }

    /// <summary>From the lobby through stage select (the centred stage) and matching into the match.</summary>
    private static string EnterMatch(GameHost xHost)
    {
        xHost.Execute("click btn_lobby_championshop");
        string strShow = TestHosts.WaitFor(xHost, "screen: UIStageSelect");
        // The first "[btn_stage_N]" in the dump is the one tappable stage; Groups[1] drops the
        // brackets, so "[btn_stage_2]" gives "btn_stage_2".
        xHost.Execute("click " + Regex.Match(strShow, @"\[(btn_stage_\d+)\]").Groups[1].Value);
        TestHosts.WaitFor(xHost, "screen: UIMatch");
        // The matching screen comes first; the game screen gets a 30 limit because matching has to
        // finish spinning.
        return TestHosts.WaitFor(xHost, "screen: UITestGame", 30f);
    }

    /// <summary>
    /// A held touch: down, the scope rises while it stays, then it lets go and fires; nMove drags the
    /// finger that far down and left first.
    /// </summary>
    private static void Shoot(GameHost xHost, int nMove = 0)
    {
        // The press is at the screen centre (360, 640), and the 2-second wait lets the scope rise
        // before any drag.
        xHost.Execute("touch began 360 640");
        xHost.Execute("wait 2");
        // With nMove 300 the finger moves to (60, 340), rests there for 8 seconds and is released
        // there; with 0 it is released where it went down.
        if (nMove != 0)
        {
            // The scope keeps sliding while the finger rests after a drag.
            xHost.Execute(string.Format("touch moved {0} {1}", 360 - nMove, 640 - nMove));
            xHost.Execute("wait 8");
        }
        xHost.Execute(string.Format("touch ended {0} {1}", 360 - nMove, 640 - nMove));
    }

    private static int Rounds(string strShow, string strSide)
    {
        // A score line must end in a single digit and be followed by "ROUND", as in
        // "label_user_score_3: ROUND 3 : 9.5", so the count is the number of rounds already scored
        // for that side.
        return Regex.Matches(strShow, "label_" + strSide + @"_score_\d: .*ROUND").Count;
    }

    /// <summary>
    /// Notes each score that appeared since the last call in strTurns: "U" the player's, "E" the
    /// rival's. The totals, sums of tenths, read without float noise.
    /// </summary>
    private static void NoteTurns(string strShow, ref string strTurns)
    {
        // A total shown with two or more decimals, such as 27.30000001, fails the test.
        Assert.DoesNotMatch(@"total_\w+_score: .*\d\.\d\d", strShow);
        // strTurns already holds one letter per score seen, so only new rounds are appended; if
        // both sides score between two polls, "U" is written before "E" whatever the real order
        // was.
        for (int i = strTurns.Count(c => c == 'U'); i < Rounds(strShow, "user"); i++) strTurns += "U";
        for (int i = strTurns.Count(c => c == 'E'); i < Rounds(strShow, "enemy"); i++) strTurns += "E";
    }

    /// <summary>
    /// Plays the match out, shooting unmoved whenever the shot timer runs (a touch on the rival's turn
    /// only shows the pointer) and turning down a double-reward chance; gives the last match screen.
    /// </summary>
    private static string PlayToResult(GameHost xHost, ref string strTurns)
    {
        // The last game dump is kept because the result screen's dump does not carry the score
        // lines the callers parse.
        string strLastGame = string.Empty;
        // The 400 limit counts only the 0.25 polling waits, not the waits inside Shoot, so the
        // game may run longer than 400 before the exception.
        for (float fWaited = 0; fWaited < 400f; fWaited += 0.25f)
        {
            string strShow = xHost.Show();
            if (strShow.Contains("screen: UIResult")) return strLastGame;
            strLastGame = strShow;
            NoteTurns(strShow, ref strTurns);
            // A double-reward offer is turned down before the shot timer is checked, so the test
            // never takes the chance here.
            if (strShow.Contains("[btn_double_select_no]"))
                xHost.Execute("click btn_double_select_no");
            else if (strShow.Contains("txt_state: "))
                Shoot(xHost);
            // Each poll advances the game by 0.25 so the timer and the rival's turns move on
            // between reads.
            xHost.Wait(0.25f);
        }
        throw new Exception("no result after the match:\n" + strLastGame);
    }

    /// <summary>
    /// Waits for the player's first turn (the rival's first turn shows its weapon notice) and takes one
    /// shot (see Shoot).
    /// </summary>
    private static string ShootOnce(GameHost xHost, int nMove, ref string strTurns)
    {
        // Unlike PlayToResult, this stops at the player's first score and leaves the rest of the
        // match running.
        for (float fWaited = 0; fWaited < 200f; fWaited += 0.25f)
        {
            string strShow = xHost.Show();
            NoteTurns(strShow, ref strTurns);
            // The returned dump is the one that first shows a player score, which callers parse
            // for round 1.
            if (Rounds(strShow, "user") > 0) return strShow;
            // No touch is made while the rival's weapon notice shows, so the moved shot goes to
            // the player's own turn.
            if (strShow.Contains("txt_state: ") && !strShow.Contains("label_enter_notice: ")) Shoot(xHost, nMove);
            xHost.Wait(0.25f);
        }
        throw new Exception("the player got no turn");
    }

    /// <summary>Enters a match and leaves it at once through the pause panel: a loss.</summary>
    private static string LoseMatch(GameHost xHost)
    {
        EnterMatch(xHost);
        // The pause button is waited for because the game screen may still be coming up after
        // matching.
        TestHosts.WaitFor(xHost, "[btn_option]");
        xHost.Execute("click btn_option");
        xHost.Execute("click btn_leave");
        // Leaving through the pause panel goes straight to the result as a loss.
        return TestHosts.WaitFor(xHost, "screen: UIResult");
    }

    [Fact]
    public void StageSelectShowsTheRifleStagesWithLocksMovesAndOpensMatching()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            // Level 4 with 1,000 gold: Training Range and City Park are open, Harbor (2,000) is locked
            // by gold and Mountain Pass (level 5) by level; the screen opens on the last open stage.
            GameHost xHost = Lobby(xServer, "m-stage", u => { u.Data.user_gold = 1000; u.Data.user_level = 4; });
            xHost.Execute("click btn_lobby_championshop");
            string strShow = TestHosts.WaitFor(xHost, "screen: UIStageSelect");
            Assert.Contains("label_stage_name_1: Training Range", strShow);
            Assert.Contains("label_stage_reward_1: 180", strShow);
            Assert.Contains("label_stage_enter_price_1: 100", strShow);
            Assert.Contains("label_stage_name_2: City Park", strShow);
            Assert.Contains("label_lock_level_3: 2000 gold required", strShow);
            Assert.Contains("label_lock_level_4: Level 5 required", strShow);
            Assert.DoesNotContain("label_lock_level_2", strShow);
            Assert.DoesNotContain("label_stage_name_5", strShow);
            // The centred stage is City Park, the last open one, so its button is the only stage
            // button.
            Assert.Contains("[btn_stage_2]", strShow);
            Assert.Contains("[btn_left]", strShow);

            // Going back and reopening checks that stage select opens on City Park again before
            // the moves below.
            xHost.Execute("click btn_back");
            TestHosts.WaitFor(xHost, "screen: UILobby");
            xHost.Execute("click btn_lobby_championshop");
            TestHosts.WaitFor(xHost, "screen: UIStageSelect");

            // Right to the locked Harbor: no stage takes a tap there.
            xHost.Execute("click btn_right");
            strShow = xHost.Show();
            Assert.DoesNotContain("[btn_stage_", strShow);
            Assert.Contains("[btn_right]", strShow);
            // Each move slides the row for a second; then a swipe to the left moves on to the last
            // stage, one to the right back to Harbor.
            xHost.Execute("wait 2");
            xHost.Execute("touch began 600 640");
            xHost.Execute("touch moved 300 640");
            xHost.Execute("touch ended 300 640");
            Assert.DoesNotContain("[btn_right]", xHost.Show());
            xHost.Execute("wait 2");
            xHost.Execute("touch began 200 640");
            xHost.Execute("touch moved 500 640");
            xHost.Execute("touch ended 500 640");
            Assert.Contains("[btn_right]", xHost.Show());
            xHost.Execute("wait 2");
            xHost.Execute("click btn_left");
            // Two left moves from Harbor pass City Park and reach Training Range, where btn_left
            // disappears because it is the first stage.
            Assert.Contains("[btn_stage_2]", xHost.Show());
            xHost.Execute("wait 2");
            xHost.Execute("click btn_left");
            strShow = xHost.Show();
            Assert.Contains("[btn_stage_1]", strShow);
            Assert.DoesNotContain("[btn_left]", strShow);

            xHost.Execute("wait 2");
            xHost.Execute("click btn_stage_1");
            strShow = TestHosts.WaitFor(xHost, "screen: UIMatch");
            // Tapping Training Range bets its entry price of 100.
            Assert.Contains("label_user_betting_money: 100", strShow);
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void WithNoStageOpenTheFirstIsCentredAndTakesNoTap()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            // 50 gold is below Training Range's 100 entry price, so no stage is open at all.
            GameHost xHost = Lobby(xServer, "m-locked", u => u.Data.user_gold = 50);
            xHost.Execute("click btn_lobby_championshop");
            string strShow = TestHosts.WaitFor(xHost, "screen: UIStageSelect");
            Assert.Contains("label_lock_level_1: 100 gold required", strShow);
            Assert.DoesNotContain("[btn_stage_1]", strShow);
        }
        finally { xServer.Stop(); }
    }

    [Theory]
    [InlineData("btn_lobby_championshop", "Your weapon needs repair.", "Training Rifle", false)]
    [InlineData("btn_lobby_championshop", "Your weapon needs repair.", "Training Rifle", true)]
    [InlineData("btn_looby_dynamicmode", "Equip a sniper rifle first.", "Hunter Sniper", false)]
    public void WeaponGateStopsAtANoticeThatOpensTheInventoryOnThatWeaponType(string strMode, string strNotice, string strWeapon, bool bNoRifle)
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            // The rifle is worn down to 4, or none is equipped; a sniper is owned but not equipped.
            GameHost xHost = Lobby(xServer, "m-gate", u =>
            {
                // The durability is set on the equipped rifle before equip_weapon may be cleared,
                // so the lookup still finds it in the no-rifle row.
                u.FindItem(u.Data.equip_weapon).item_durability = 4;
                if (bNoRifle) u.Data.equip_weapon = 0;
                u.Items.Add(new ItemData { user_index = u.Data.user_index, item_master_id = 200100101, item_master_type = 1, item_durability = 50, item_durability_max = 50 });
            });
            xHost.Execute("click " + strMode);
            string strShow = TestHosts.WaitFor(xHost, "popup: UIPopupNotice");
            Assert.Contains("txt_notice_message: " + strNotice, strShow);
            // The stage select built under the notice has an empty first stage name.
            Assert.Contains("label_stage_name_1: \n", strShow);

            xHost.Execute("click btn_notice_ok");
            strShow = TestHosts.WaitFor(xHost, "screen: UIInven");
            // The inventory is checked for the weapon named in the row, Training Rifle for the
            // rifle gate and Hunter Sniper for the sniper gate.
            Assert.Contains(": " + strWeapon, strShow);
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void AnExceptionInAClickHandlerIsLoggedAndTheGameGoesOn()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            // The sniper gate leaves the stage select without stages: its btn_right throws.
            GameHost xHost = Lobby(xServer, "m-throw", u =>
                u.Items.Add(new ItemData { user_index = u.Data.user_index, item_master_id = 200100101, item_master_type = 1, item_durability = 50, item_durability_max = 50 }));
            xHost.Execute("click btn_looby_dynamicmode");
            TestHosts.WaitFor(xHost, "popup: UIPopupNotice");
            // Backspace closes the notice and leaves the stage select, which has no stages, in
            // front.
            xHost.Execute("key backspace");

            // The throwing click returns an empty string, the exception goes to the log, and the
            // host neither quits nor leaves the stage select.
            Assert.Equal(string.Empty, xHost.Execute("click btn_right"));
            Assert.Contains("System.NullReferenceException", TestHosts.Log.ToString());
            Assert.False(xHost.IsQuit);
            Assert.Contains("screen: UIStageSelect", xHost.Show());
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void MatchingSpinsTenRivalsCountsThePrizeAndEntersTheMatchForTheEntryPrice()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer, "m-matching");
            xHost.Execute("click btn_lobby_championshop");
            TestHosts.WaitFor(xHost, "screen: UIStageSelect");
            xHost.Execute("click btn_stage_1");
            string strShow = TestHosts.WaitFor(xHost, "screen: UIMatch");
            Assert.Contains("label_my_name: Shooter", strShow);
            Assert.Contains("label_user_betting_money: 100", strShow);
            Assert.Contains("label_enemy_betting_money: 100", strShow);
            Assert.Contains("label_enemy_name_0: Alex", strShow);
            Assert.Contains("label_enemy_name_9: Jade", strShow);
            // 10,000 is the gold before the entry price is taken; the check below shows 9,900 once
            // the match starts.
            Assert.Equal(10000, User(xServer, "3:m-matching").user_gold);

            TestHosts.WaitFor(xHost, "label_reward_money: 180", 30f);
            strShow = TestHosts.WaitFor(xHost, "screen: UITestGame");
            Assert.Contains("label_enemy_name: Alex", strShow);
            Assert.Contains("label_enter_notice: Alex enters with Training Rifle", strShow);
            // The prize of 180 counted on the matching screen is carried into the match.
            Assert.Contains("label_game_reward: 180", strShow);
            Assert.Equal(9900, User(xServer, "3:m-matching").user_gold);
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void TheMatchAlternatesFiveTurnsEachScoresTouchShotsByDistanceAndOpensTheResult()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer, "m-play");
            string strShow = EnterMatch(xHost);
            Assert.Contains("label_user_name: Shooter", strShow);
            Assert.Contains("label_enemy_name: Alex", strShow);

            TestHosts.WaitFor(xHost, "[btn_option]");
            xHost.Execute("click btn_option");
            strShow = xHost.Show();
            Assert.Contains("[btn_continue]", strShow);
            Assert.Contains("[btn_leave]", strShow);
            xHost.Execute("click btn_continue");
            // Continue closes the pause panel, so the leave button is gone from the dump.
            Assert.DoesNotContain("[btn_leave]", xHost.Show());

            // The first shot is dragged far off the target while the finger stays down; the rest are unmoved.
            string strTurns = string.Empty;
            // A 300-pixel drag moves the scope well off the target before the shot.
            strShow = ShootOnce(xHost, 300, ref strTurns);
            // The score is parsed with the invariant culture so the decimal point reads the same
            // on any machine; the pattern allows the padding spaces around the colon.
            float fPanned = float.Parse(Regex.Match(strShow, @"label_user_score_1: ROUND 1 +: +([\d.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
            strShow = PlayToResult(xHost, ref strTurns);

            // Five scores each, alternating, with either side able to start.
            Assert.True(strTurns == "UEUEUEUEUE" || strTurns == "EUEUEUEUEU", strTurns);
            // The dragged shot has to score under 7, and every later unmoved shot at least 7.
            Assert.True(fPanned < 7f, "panned shot scored " + fPanned);
            foreach (Match xRound in Regex.Matches(strShow, @"label_user_score_[2-5]: ROUND \d +: +([\d.]+)"))
                Assert.True(float.Parse(xRound.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) >= 7f, xRound.Value);
            strShow = xHost.Show();
            Assert.Contains("screen: UIResult", strShow);
            Assert.Contains("label_enemy_name: Alex", strShow);
        }
        finally { xServer.Stop(); }
    }

    [Theory]
    [InlineData("leave")]
    [InlineData("pause")]
    public void LeavingOrPausingTheMatchForfeitsItAsALoss(string strHow)
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer, "m-forfeit");
            EnterMatch(xHost);
            TestHosts.WaitFor(xHost, "[btn_option]");
            if (strHow == "leave")
            {
                xHost.Execute("click btn_option");
                xHost.Execute("click btn_leave");
            }
            else
            {
                // The host's pause and resume commands stand for the app going to the background
                // and coming back, which forfeits the match as leaving does.
                xHost.Execute("pause");
                xHost.Execute("resume");
            }
            TestHosts.WaitFor(xHost, "screen: UIResult");
            TestHosts.WaitFor(xHost, "[btn_back]");
            // The result request sent to the server carries win_flag "0".
            Assert.Contains("\"win_flag\":\"0\"", TestHosts.Log.ToString());

            // A later pause in the lobby forfeits nothing more.
            xHost.Execute("click btn_back");
            TestHosts.WaitFor(xHost, "screen: UILobby");
            xHost.Execute("pause");
            xHost.Execute("resume");
            xHost.Execute("wait 2");
            Assert.Contains("screen: UILobby", xHost.Show());
            // Only one loss is recorded, so the pause in the lobby did not send a second forfeit.
            lock (xServer.SyncRoot) Assert.Equal(1, xServer.Users["3:m-forfeit"].Record.total_lose);
        }
        finally { xServer.Stop(); }
    }

    /// <summary>Lets the player's first turn run out without a shot, up to the double-reward chance.</summary>
    private static GameHost ReachTheChance(GameServer xServer, string strDevice)
    {
        GameHost xHost = Lobby(xServer, strDevice);
        EnterMatch(xHost);
        // The player's first turn is left to run out, and the chance appears when it does; 120 is
        // the limit for that.
        string strShow = TestHosts.WaitFor(xHost, "[btn_double_select_ok]", 120f);
        Assert.Contains("[btn_double_select_no]", strShow);
        return xHost;
    }

    [Fact]
    public void ATurnWithNoShotTimesOutAndOnlyTheFirstOffersTheDoubleChance()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = ReachTheChance(xServer, "m-timeout");
            xHost.Execute("click btn_double_select_no");
            TestHosts.WaitFor(xHost, "label_double_notice_fail: No double reward this time.");
            // The exact spacing of the label is part of the match, so the round must show as 0.
            TestHosts.WaitFor(xHost, "label_user_score_1: ROUND 1     :    0");

            // The next turn without a shot scores 0 at once.
            for (float fWaited = 0; !xHost.Show().Contains("label_user_score_2: ROUND 2     :    0"); fWaited += 0.25f)
            {
                Assert.True(fWaited < 120f, "no second time-out");
                Assert.DoesNotContain("[btn_double_select_ok]", xHost.Show());
                xHost.Wait(0.25f);
            }
        }
        finally { xServer.Stop(); }
    }

    /// <summary>A seed for UnityEngine.Random whose first draws (System.Random, as the stand-in) pass fnWanted.</summary>
    private static int Seed(Func<int, bool> fnWanted)
    {
        // The search starts at 0 and returns the smallest seed that passes; it keeps going until
        // one does.
        int nSeed = 0;
        while (!fnWanted(nSeed)) nSeed++;
        return nSeed;
    }

    [Fact]
    public void TakingTheDoubleChanceTheRivalAcceptsReplaysTheRoundForADoubleReward()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = ReachTheChance(xServer, "m-double");
            // The rival decides after 3 seconds (the first draw) and accepts (an even draw), whether or
            // not its timer took the first draw already.
            UnityEngine.Random.InitState(Seed(n =>
            {
                // xEarly checks the 3-second delay and then an even accept draw, and xLate checks
                // that the very first draw is even, for when the accept draw is taken first; both
                // have to hold for the seed to be used.
                System.Random xEarly = new System.Random(n), xLate = new System.Random(n);
                return xEarly.Next(3, 12) == 3 && xEarly.Next(1, 100) % 2 == 0 && xLate.Next(1, 100) % 2 == 0;
            }));
            xHost.Execute("click btn_double_select_ok");
            // The offer disappears as soon as it is taken, before the rival answers.
            Assert.DoesNotContain("[btn_double_select_ok]", xHost.Show());
            TestHosts.WaitFor(xHost, "label_double_notice_success: Double reward!", 60f);

            TestHosts.WaitFor(xHost, "[btn_option]");
            xHost.Execute("click btn_option");
            xHost.Execute("click btn_leave");
            TestHosts.WaitFor(xHost, "screen: UIResult");
            // The result request carries double_reward "1".
            Assert.Contains("\"double_reward\":\"1\"", TestHosts.Log.ToString());
            // The result counts the reward over to the winner a second after it opens.
            Assert.Contains("label_enemy_betting_money: 360", TestHosts.WaitFor(xHost, "[btn_back]"));
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void TheResultRecordsTheMatchAndBackShowsTheServersNewGold()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            // Level 2 opens on City Park: entry 500, prize 900, 50 for a loss.
            GameHost xHost = Lobby(xServer, "m-result", u => u.Data.user_level = 2);
            EnterMatch(xHost);
            string strTurns = string.Empty;
            string strShow = ShootOnce(xHost, 0, ref strTurns);
            // The score is taken from the dump that first shows the player's round 1, before the
            // test leaves.
            string strScore = Regex.Match(strShow, @"label_user_score_1: ROUND 1 +: +([\d.]+)").Groups[1].Value;
            xHost.Execute("click btn_option");
            xHost.Execute("click btn_leave");
            strShow = TestHosts.WaitFor(xHost, "screen: UIResult");
            Assert.Contains("label_my_point: " + strScore, strShow);
            // score_sum is the part of the shown score before the decimal point, so "8.5" is sent
            // as "8"; one shot uses 1 durability.
            Assert.Contains("\"win_flag\":\"0\",\"score_sum\":\"" + strScore.Split('.')[0] + "\",\"use_durability\":\"1\"", TestHosts.Log.ToString());

            strShow = TestHosts.WaitFor(xHost, "[btn_back]");
            // The rival is shown City Park's 900 prize and the player gets 0.
            Assert.Contains("label_enemy_betting_money: 900", strShow);
            Assert.Contains("label_reward_money: 0", strShow);
            // One shot takes the rifle from 100 to 99 on the server.
            TestHosts.WaitUntil(xHost, () => Rifle(xServer, "3:m-result").item_durability == 99, "the shot's durability on the server");
            // 10,000 less City Park's 500 entry plus the 50 loss payment gives 9,550, which the
            // lobby then shows as "9,550".
            Assert.Equal(9550, User(xServer, "3:m-result").user_gold);
            xHost.Execute("click btn_back");
            strShow = TestHosts.WaitFor(xHost, "screen: UILobby");
            Assert.Contains("txt_maininfo_gold: 9,550", strShow);
        }
        finally { xServer.Stop(); }
    }

    [Theory]
    [InlineData(500, 100, false)]
    [InlineData(10000, 5, true)]
    public void NoRematchWithoutGoldAboveTheEntryPriceOrWithAWornWeapon(int nGold, int nDurability, bool bShoot)
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer, "m-norematch", u =>
            {
                u.Data.user_level = 2;
                u.Data.user_gold = nGold;
                u.FindItem(u.Data.equip_weapon).item_durability = nDurability;
            });
            EnterMatch(xHost);
            if (bShoot)
            {
                string strTurns = string.Empty;
                ShootOnce(xHost, 0, ref strTurns);
            }
            TestHosts.WaitFor(xHost, "[btn_option]");
            xHost.Execute("click btn_option");
            xHost.Execute("click btn_leave");
            string strShow = TestHosts.WaitFor(xHost, "[btn_back]");
            Assert.DoesNotContain("[btn_rematch]", strShow);
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void RematchWhenTheRivalAcceptsStartsANewMatchForAnotherEntryPrice()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer, "m-rematch", u => u.Data.user_level = 2);
            LoseMatch(xHost);
            TestHosts.WaitFor(xHost, "[btn_rematch]");
            // The rival answers after a second (the first draw) and accepts (the second draw, 5 or more of 0-11).
            UnityEngine.Random.InitState(Seed(n =>
            {
                System.Random xRandom = new System.Random(n);
                return xRandom.Next(1, 8) == 1 && xRandom.Next(0, 12) >= 5;
            }));
            xHost.Execute("click btn_rematch");
            Assert.Contains("label_rematch_notice: Waiting for Alex", xHost.Show());
            TestHosts.WaitFor(xHost, "label_rematch_notice: Alex accepted the rematch!");
            string strShow = TestHosts.WaitFor(xHost, "screen: UITestGame");
            Assert.Contains("label_enemy_name: Alex", strShow);
            // SCEnterGame is logged twice, once for each match.
            Assert.Equal(2, Regex.Matches(TestHosts.Log.ToString(), "SCGame/SCEnterGame").Count);
            // Two entries at 500 and one 50 loss payment: 10,000 - 500 + 50 - 500 = 9,050.
            Assert.Equal(9050, User(xServer, "3:m-rematch").user_gold);
        }
        finally { xServer.Stop(); }
    }

    [Theory]
    [InlineData("btn_rematch_request_ok")]
    [InlineData("btn_rematch_request_refuse")]
    public void TheRivalsOwnRematchRequestCanBeTakenOrRefused(string strAnswer)
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer, "m-request", u => u.Data.user_level = 2);
            LoseMatch(xHost);
            // Every frame draws from the same seed, whose first two draws of 1-999 are multiples of 3:
            // the rival asks for a rematch.
            int nSeed = Seed(n =>
            {
                System.Random xRandom = new System.Random(n);
                return xRandom.Next(1, 1000) % 3 == 0 && xRandom.Next(1, 1000) % 3 == 0;
            });
            string strShow = xHost.Show();
            for (float fWaited = 0; !strShow.Contains("[btn_rematch_request_ok]"); fWaited += 0.1f)
            {
                Assert.True(fWaited < 20f, "no rematch request");
                // The seed is reset before every 0.1 step, so each frame's draws start from it and
                // give two multiples of 3 until the request shows.
                UnityEngine.Random.InitState(nSeed);
                xHost.Wait(0.1f);
                strShow = xHost.Show();
            }
            Assert.Contains("[btn_rematch_request_refuse]", strShow);
            // The request shows a countdown timer.
            TestHosts.WaitFor(xHost, "txt_rematch_request_time: 00:");

            xHost.Execute("click " + strAnswer);
            Assert.DoesNotContain("[btn_rematch_request_ok]", xHost.Show());
            if (strAnswer == "btn_rematch_request_ok")
            {
                TestHosts.WaitFor(xHost, "screen: UITestGame");
                Assert.Equal(2, Regex.Matches(TestHosts.Log.ToString(), "SCGame/SCEnterGame").Count);
            }
            else
            {
                TestHosts.WaitFor(xHost, "[btn_back]");
                // After a refusal the result stays open and no second game is entered.
                xHost.Execute("wait 2");
                Assert.Contains("screen: UIResult", xHost.Show());
                Assert.Single(Regex.Matches(TestHosts.Log.ToString(), "SCGame/SCEnterGame"));
            }
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void RecoverAfterALossPaysDiamondsForTheEntryGold()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer, "m-recover", u => u.Data.user_level = 2);
            string strShow = LoseMatch(xHost);
            // City Park's recover price is 5 diamonds, and the ad bonus is not offered alongside
            // it.
            Assert.Contains("label_Recover: Recover (5)", strShow);
            Assert.DoesNotContain("[btn_bonus_reward]", strShow);
            xHost.Execute("click btn_Recover");
            strShow = TestHosts.WaitFor(xHost, "popup: UIPopupNotice");
            Assert.Contains("txt_notice_message: Use 5 diamonds to recover your entry gold?", strShow);
            xHost.Execute("click btn_right");
            strShow = TestHosts.WaitFor(xHost, "popup: UIPopupReward");
            Assert.Contains("txt_reward_confirm_goods: 500", strShow);
            Assert.DoesNotContain("[btn_Recover]", strShow);
            UserData xUser = User(xServer, "3:m-recover");
            // 45 diamonds after paying 5, and 10,050 gold, which is 9,550 after the loss plus the
            // 500 entry returned.
            Assert.Equal(45, xUser.user_diamond);
            Assert.Equal(10050, xUser.user_gold);
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void RecoverWithTooFewDiamondsOpensTheDiamondShopWhoseSlotsBuy()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer, "m-diashop", u => { u.Data.user_level = 2; u.Data.user_diamond = 2; });
            LoseMatch(xHost);

            // Seven goods take two pages; the shop opens again on the first.
            xServer.FaultCommand = "SCShop/SCGetDiamondShop";
            xServer.BadReply = "{\"PINDEX\":100205,\"Result\":0,\"CODE\":0,\"Data\":{\"shop_type\":5,\"shop_list\":["
                + string.Join(",", Enumerable.Range(1, 7).Select(i => "{\"shop_index\":" + i + ",\"title_string_id\":901000504,\"shop_icon\":\"shop_gem_1\",\"price_goods_index\":" + i + "}")) + "]}}";
            xHost.Execute("click btn_Recover");
            TestHosts.WaitFor(xHost, "popup: UIPopupNotice");
            xHost.Execute("click btn_right");
            TestHosts.WaitFor(xHost, "label_page_index: 1/2");
            xHost.Execute("click btn_next_page");
            Assert.Contains("txt_buy_goods_slot_1: 7", TestHosts.WaitFor(xHost, "label_page_index: 2/2"));
            xHost.Execute("click btn_dia_close");
            // With BadReply cleared, the next shop is the server's own list, which fits on one
            // page.
            xServer.BadReply = null;

            xHost.Execute("click btn_Recover");
            string strShow = TestHosts.WaitFor(xHost, "popup: UIPopupNotice");
            // 2 diamonds are too few for the 5-diamond recover, so the notice leads to the shop.
            Assert.Contains("txt_notice_message: Not enough diamonds.", strShow);
            xHost.Execute("click btn_right");
            strShow = TestHosts.WaitFor(xHost, "[btn_dia_close]");
            Assert.Contains("label_page_index: 1/1", strShow);
            Assert.Contains("txt_count_goods_slot_1: 60 Diamonds", strShow);
            Assert.Contains("txt_count_goods_slot_4: 10 Diamonds", strShow);
            Assert.Contains("txt_buy_goods_slot_4: 3,000", strShow);

            // The fourth goes through the game server (the others are store products).
            xHost.Execute("click btn_buy_goods_slot_4");
            strShow = TestHosts.WaitFor(xHost, "popup: UIPopupReward");
            Assert.Contains("txt_reward_confirm_goods: 10", strShow);
            Assert.Contains("SCShop/SCBuyShopItem", TestHosts.Log.ToString());
            // 2 diamonds plus the 10 bought gives 12 on the server.
            Assert.Equal(12, User(xServer, "3:m-diashop").user_diamond);
            xHost.Execute("click btn_reward_confirm_ok");
            xHost.Execute("click btn_dia_close");
            // Closing the shop leaves no buy slots in the dump.
            Assert.DoesNotContain("[btn_buy_goods_slot_", xHost.Show());
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void BonusRewardPlaysAnAdThenTheServerPaysIt()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            // Training Range has no recover price, so the result offers the ad instead.
            GameHost xHost = Lobby(xServer, "m-ad");
            string strShow = LoseMatch(xHost);
            Assert.Contains("label_bonus_reward: Consolation reward", strShow);
            Assert.DoesNotContain("[btn_Recover]", strShow);
            xHost.Execute("click btn_bonus_reward");
            strShow = TestHosts.WaitFor(xHost, "popup: UIPopupReward");
            // The ad pays 100, and its button is gone once it is used.
            Assert.Contains("txt_reward_confirm_goods: 100", strShow);
            Assert.DoesNotContain("[btn_bonus_reward]", strShow);
            // The bonus request names the stage's world_index and the loss.
            Assert.Contains("\"world_index\":\"300000001\",\"win_flag\":\"0\"}", TestHosts.Log.ToString());
            Assert.Equal(10000, User(xServer, "3:m-ad").user_gold);
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void AfterAWinAFacebookPlayerSharesForAReward()
    {
        GameServer xServer = TestHosts.StartServer();
        // Every rival shot scores 10, and the match below is expected to end in a win.
        xServer.RivalScores = new[] { 10, 10, 10, 10, 10 };
        string strKey = "1:" + Facebook.Unity.FB.TestUserId;
        try
        {
            GameHost xHost = Lobby(xServer, "m-facebook", null, "btn_facebook");
            EnterMatch(xHost);
            string strTurns = string.Empty;
            PlayToResult(xHost, ref strTurns);
            TestHosts.WaitFor(xHost, "[btn_back]");
            string strShow = TestHosts.WaitFor(xHost, "[btn_Facebook]");
            Assert.Contains("label_facebook: Share", strShow);
            // A won match sends its five scores (in tenths) and the five shots' durability.
            Assert.Matches("\"win_flag\":\"1\",\"score_sum\":\"\\d+\",\"use_durability\":\"5\",\"enemy_index\":\"400000001\",\"game_score\":\"[\\d.]+(;[\\d.]+){4}\"", TestHosts.Log.ToString());
            // The share button shows before the server has answered the result.
            TestHosts.WaitUntil(xHost, () => Rifle(xServer, strKey).item_durability == 95, "the five shots' durability on the server");
            // The gold before the share is noted so the share's 200 can be checked as a
            // difference.
            int nGold = User(xServer, strKey).user_gold;

            xHost.Execute("click btn_Facebook");
            strShow = TestHosts.WaitFor(xHost, "popup: UIPopupReward");
            Assert.Contains("txt_reward_confirm_goods: 200", strShow);
            Assert.DoesNotContain("[btn_Facebook]", strShow);
            // The share goes through FB.FeedShare, and the server's gold rises by exactly 200.
            Assert.Contains("FB.FeedShare", TestHosts.Log.ToString());
            Assert.Equal(nGold + 200, User(xServer, strKey).user_gold);
        }
        finally
        {
            Facebook.Unity.FB.LogOut();
            xServer.Stop();
        }
    }

    [Fact]
    public void TheTutorialLeadsFromTheLobbyThroughStageSelectIntoMatchingAndReportsEachStep()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer, "m-tutorial", u => u.Data.tutorial_step = 1);
            // The lobby reports step 1 without waiting; its answer (PINDEX 0) comes before the next report is sent.
            TestHosts.WaitLog(xHost, "{\"PINDEX\":0,");
            xHost.Execute("click btn_tutorial_championshop");
            string strShow = TestHosts.WaitFor(xHost, "screen: UIStageSelect");
            Assert.Contains("[btn_tutorial_stage]", strShow);
            Assert.Contains("label_tutorial_stage_name: Training Range", strShow);
            Assert.Contains("label_tutorial_reward: 180", strShow);
            Assert.Contains("label_tutorial_enter_price: 100", strShow);
            // Opening the tutorial stage select moves the server to step 2.
            WaitForTutorialStep(xHost, xServer, "3:m-tutorial", 2);

            xHost.Execute("click btn_tutorial_stage");
            strShow = TestHosts.WaitFor(xHost, "screen: UIMatch");
            // The tutorial stage button is gone once matching opens, and the bet is Training
            // Range's 100.
            Assert.DoesNotContain("[btn_tutorial_stage]", strShow);
            Assert.Contains("label_user_betting_money: 100", strShow);
            // Entering matching moves the server to step 3.
            WaitForTutorialStep(xHost, xServer, "3:m-tutorial", 3);
        }
        finally { xServer.Stop(); }
    }
}
