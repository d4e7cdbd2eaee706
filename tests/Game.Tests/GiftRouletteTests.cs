/*
 * Drives the game through the lobby's gift, message, roulette, free coin, ranking and test popup
 * flows. Each test checks two things: the text the host shows, and the player's state held by a
 * GameServer. Every test starts its own server and builds a player with Lobby. It then alternates
 * clicks with TestHosts.WaitFor, which returns the shown text once the awaited piece appears.
 * Server fields are changed, and some are read, under xServer.SyncRoot. Tests that log in through
 * Facebook call FB.LogOut in finally, because FB is static and its login would otherwise carry
 * into the next test.
 */
using System;
using System.IO;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>Gifts and messages, roulette, free coins, ranking and the test popup, from the lobby against the server stand-in.</summary>
public class GiftRouletteTests
{
    /// <summary>
    /// A player past the tutorial in the lobby: the first login makes the account, fnSetup edits it
    /// on the server, and the saved start logs in again (as Facebook with bFacebook, else as a guest).
    /// </summary>
    private static GameHost Lobby(GameServer xServer, string strDevice, bool bFacebook, Action<UserState> fnSetup = null)
    {
        // One temporary directory serves both starts below, so the second start finds the login
        // the first one saved; a fresh directory per call keeps tests from seeing each other's
        // saves.
        string strData = Directory.CreateTempSubdirectory("game-test-").FullName;
        GameHost xHost = TestHosts.Start(TestHosts.StartURL(xServer), strDevice, strData);
        TestHosts.WaitFor(xHost, "[btn_guest]");
        xHost.Execute(bFacebook ? "click btn_facebook" : "click btn_guest");
        // Waiting for the first game screen means the login reply has arrived, so the account
        // exists on the server before it is edited below.
        TestHosts.WaitFor(xHost, "screen: UITestGame");
        lock (xServer.SyncRoot)
        {
            // Accounts are keyed by login kind and id: "1:" with the Facebook test user id, or
            // "3:" with the device name given to the host.
            UserState xUser = xServer.Users[(bFacebook ? "1:" + Facebook.Unity.FB.TestUserId : "3:" + strDevice)];
            // The nickname follows the account index, so index 7 gives "Player7".
            xUser.Data.nickname = "Player" + xUser.Data.user_index;
            // Step 4 puts the player past the tutorial, so the second login lands in the lobby.
            xUser.Data.tutorial_step = 4;
            // An hour ahead keeps the free spin unready, so the lobby does not open the roulette
            // by itself.
            xUser.Data.roulette_tick = xServer.Now + 3600;
            // fnSetup runs after the defaults above, so a test can override any of them, as the
            // roulette test does with roulette_tick.
            if (fnSetup != null) fnSetup(xUser);
        }
        // The first host is dropped; the new one starts on the same device and data directory, so
        // it reads the saved login.
        xHost = TestHosts.Start(TestHosts.StartURL(xServer), strDevice, strData);
        TestHosts.WaitFor(xHost, "[btn_start]");
        xHost.Execute("click btn_start");
        // The lobby may still be loading, so each caller waits for the screen it needs.
        return xHost;
    }

    [Fact]
    public void MessagesShowTenRowsAndAreReceivedOneByOneAndAll()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            // The server adds ten friend messages, each worth goods_count 50, on top of those it
            // already gives the player.
            GameHost xHost = Lobby(xServer, "msg-phone", true, u =>
            {
                for (int i = 0; i < 10; i++)
                    u.Messages.Add(new UserMessage { message_index = u.NextMessageIndex++, send_user_nickname = "Friend" + i, send_user_portrait = 200900002, goods_type = 2, goods_index = 200200001, goods_count = 50 });
            });
            TestHosts.WaitFor(xHost, "screen: UILobby");
            UserState xUser = TestHosts.User(xServer, "1:" + Facebook.Unity.FB.TestUserId);
            int nGold = xUser.Data.user_gold;
            xHost.Execute("click btn_maininfo_gift");
            xHost.Execute("click btn_gift_message");
            // Row 10 reading Friend7 and row 01 reading Range Master show that the list holds ten
            // rows, with a Range Master message ahead of the friends.
            string strShow = TestHosts.WaitFor(xHost, "txt_message_nickname_10: Friend7");
            Assert.Contains("txt_message_nickname_01: Range Master", strShow);
            // Row 10 holds a friend message, so its portrait sprite comes from the
            // send_user_portrait set above.
            Assert.Equal("sc_common_title_2", GameObject.Find("img_message_portrait_10").GetComponent<UISprite>().spriteName);

            xHost.Execute("click btn_message_receive_01");
            // After one receive, Friend8 reaches row 10 and row 01 still reads Range Master, so
            // the rows moved up by one and another Range Master message took the first place.
            strShow = TestHosts.WaitFor(xHost, "txt_message_nickname_10: Friend8");
            Assert.Contains("popup: UIPopupReward", strShow);
            Assert.Contains("txt_reward_confirm_goods: 1,000", strShow);
            Assert.Contains("txt_message_nickname_01: Range Master", strShow);
            // The 1,000 in the reward popup is the same amount added to the server's gold.
            Assert.Equal(nGold + 1000, xUser.Data.user_gold);

            xHost.Execute("click btn_reward_confirm_ok");
            xHost.Execute("click btn_message_receive_all");
            // The empty label appears only once no message rows remain.
            strShow = TestHosts.WaitFor(xHost, "txt_message_empty");
            Assert.Contains("popup: UIPopupReward", strShow);
            Assert.DoesNotContain("txt_message_nickname_01", strShow);
            lock (xServer.SyncRoot) Assert.Empty(xUser.Messages);
            // 1,500 is the 1,000 from row 01 plus the ten friend messages at 50 each (500).
            Assert.Equal(nGold + 1500, xUser.Data.user_gold);
        }
        finally
        {
            Facebook.Unity.FB.LogOut();
            xServer.Stop();
        }
    }

    [Fact]
    public void GiftsAreSentAndRequestedOneByOneAndAllThenCloseToTheLobby()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer, "gift-phone", true);
            TestHosts.WaitFor(xHost, "screen: UILobby");
            UserState xUser = TestHosts.User(xServer, "1:" + Facebook.Unity.FB.TestUserId);
            xHost.Execute("click btn_maininfo_gift");
            // The gift screen opens on its menu, with the send tab button showing.
            Assert.Contains("[btn_gift_menu_send]", TestHosts.WaitFor(xHost, "screen: UIGift"));

            xHost.Execute("click btn_gift_menu_send");
            // The send list shows the five friends in rows 01 to 05, from Alex to Eric.
            string strShow = TestHosts.WaitFor(xHost, "txt_gift_list_nickname_05: Eric");
            Assert.Contains("txt_gift_list_nickname_01: Alex", strShow);
            Assert.Contains("txt_gift_list_01: Send", strShow);
            Assert.Contains("txt_gift_list_all: Send all", strShow);
            xHost.Execute("click btn_gift_list_01");
            // Sending to row 01 removes Alex, Bella moves up to row 01, and row 05 is gone.
            strShow = TestHosts.WaitFor(xHost, "txt_gift_list_nickname_01: Bella");
            Assert.DoesNotContain("txt_gift_list_nickname_05", strShow);
            xHost.Execute("click btn_gift_list_all");
            TestHosts.WaitFor(xHost, "txt_gift_list_empty");
            // After "Send all", every friend on the server has a send_tick set.
            lock (xServer.SyncRoot) Assert.All(xUser.Friends, f => Assert.True(f.send_tick > 0));

            int nMessages = xUser.Messages.Count;
            xHost.Execute("click btn_gift_gift");
            xHost.Execute("click btn_gift_menu_request");
            // The request tab shows all five friends again, because sending did not remove them
            // from this list.
            strShow = TestHosts.WaitFor(xHost, "txt_gift_list_nickname_05: Eric");
            Assert.Contains("txt_gift_list_02: Request", strShow);
            xHost.Execute("click btn_gift_list_02");
            // Requesting row 02 removes Bella, so Chris moves up while Alex stays in row 01.
            strShow = TestHosts.WaitFor(xHost, "txt_gift_list_nickname_02: Chris");
            Assert.Contains("txt_gift_list_nickname_01: Alex", strShow);
            xHost.Execute("click btn_gift_list_all");
            TestHosts.WaitFor(xHost, "txt_gift_list_empty");
            // One single request plus four from "Request all" make the five new entries in the
            // player's own Messages.
            lock (xServer.SyncRoot) Assert.Equal(nMessages + 5, xUser.Messages.Count);

            xHost.Execute("click btn_gift_close");
            TestHosts.WaitFor(xHost, "screen: UILobby");
        }
        finally
        {
            Facebook.Unity.FB.LogOut();
            xServer.Stop();
        }
    }

    [Fact]
    public void FreeSpinStopsAtTheServerAngleAndPaysOnOkThenAnUnpaidSpinGivesNothing()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            // The free spin is ready: the lobby opens the roulette at once.
            GameHost xHost = Lobby(xServer, "spin-phone", false, u => u.Data.roulette_tick = 0);
            string strShow = TestHosts.WaitFor(xHost, "txt_roulette_price: FREE");
            Assert.Contains("screen: UIRoulette", strShow);
            // The trailing newline makes the match exact, so a "10" is not found inside "100".
            Assert.Contains("txt_roulette_free_reward_15: 10\n", strShow);
            UserState xUser = TestHosts.User(xServer, "3:spin-phone");
            int nGold = xUser.Data.user_gold;

            xHost.Execute("click btn_roulette_start");
            // The wheel animates before it stops, hence the 60-second limit in game time.
            strShow = TestHosts.WaitFor(xHost, "txt_roulette_confirm_reward: You won 100!", 60f);
            // The wheel's z angle is cut to an int, so a stop at 11.4 degrees reads 11, the angle
            // the server chose.
            Assert.Equal(11, (int)GameObject.Find("img_roulette_freebg").transform.eulerAngles.z);
            // Gold is still unchanged while the result popup is up; it is paid only when OK is
            // clicked.
            Assert.Contains(string.Format("txt_maininfo_gold: {0:N0}", nGold), strShow);
            xHost.Execute("click btn_roulette_confirm_ok");
            strShow = TestHosts.WaitFor(xHost, "txt_roulette_free_remain_time: FREE REMAIN 0");
            Assert.Contains(string.Format("txt_maininfo_gold: {0:N0}", nGold + 100), strShow);
            // With the free spin used, the wheel shows the charged price and the charged rewards.
            Assert.Contains("txt_roulette_price: 1200", strShow);
            Assert.Contains("txt_roulette_charge_reward_15: 50\n", strShow);

            xHost.Execute("click btn_roulette_start");
            // A charged spin goes through a store purchase, which fails in the test host; the
            // failure is awaited in the log.
            TestHosts.WaitLog(xHost, "OnPurchaseFailed : com.vellefen.shootingchampion_a_roulette");
            Assert.DoesNotContain("txt_roulette_confirm_reward", xHost.Show());
            // The failed purchase leaves the server at one spin and adds no gold.
            Assert.Equal(1, xUser.RouletteSpins);
            Assert.Equal(nGold + 100, xUser.Data.user_gold);

            xHost.Execute("click btn_roulette_close");
            // Closing the roulette brings up a propose popup instead of leaving at once;
            // cancelling it returns to the lobby.
            Assert.Contains("[btn_roulette_propose_cancel]", xHost.Show());
            xHost.Execute("click btn_roulette_propose_cancel");
            TestHosts.WaitFor(xHost, "screen: UILobby");
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void FreeCoinAndAdvertisingPayAndStartTheirCountdowns()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer, "coin-phone", false);
            TestHosts.WaitFor(xHost, "screen: UILobby");
            UserState xUser = TestHosts.User(xServer, "3:coin-phone");
            int nGold = xUser.Data.user_gold;
            xHost.Execute("click btn_maininfo_freegold");
            string strShow = TestHosts.WaitFor(xHost, "screen: UIFreeCoin");
            // The trailing newline shows both countdown labels empty while both rewards can be
            // claimed.
            Assert.Contains("txt_freecoin_freecoin_time: \n", strShow);
            Assert.Contains("txt_freecoin_advertising_time: \n", strShow);

            xHost.Execute("click btn_freecoin_freecoin");
            // A label starting with 0 means the free coin countdown has begun.
            strShow = TestHosts.WaitFor(xHost, "txt_freecoin_freecoin_time: 0");
            Assert.Contains("txt_reward_confirm_goods: 500", strShow);
            // The countdown is one hour: 01:00:0x right after the claim, or 00:59:xx if a second
            // has passed.
            Assert.Matches(@"txt_freecoin_freecoin_time: (01:00:0\d|00:59:\d\d)", strShow);
            // The free coin button stays hidden while its countdown runs.
            Assert.DoesNotContain("[btn_freecoin_freecoin]", strShow);
            xHost.Execute("click btn_reward_confirm_ok");

            xHost.Execute("click btn_freecoin_advertising");
            strShow = TestHosts.WaitFor(xHost, "txt_freecoin_advertising_time: 0");
            Assert.Contains("txt_reward_confirm_goods: 300", strShow);
            // Advertising pays 300 and runs a 30-minute countdown, read the same way as the hour
            // above.
            Assert.Matches(@"txt_freecoin_advertising_time: (00:30:0\d|00:29:\d\d)", strShow);
            Assert.DoesNotContain("[btn_freecoin_advertising]", strShow);
            // 500 from free coin plus 300 from advertising makes 800.
            Assert.Equal(nGold + 800, xUser.Data.user_gold);
            Assert.True(xUser.Data.advertising_tick > xServer.Now);
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void RankingShowsThePlayerOnItsPageAndPagesOn()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            // Twenty season wins put this player at rank 6 among the server's players.
            GameHost xHost = Lobby(xServer, "rank-phone", false, u => u.Record.season_win = 20);
            TestHosts.WaitFor(xHost, "screen: UILobby");
            string strName = TestHosts.User(xServer, "3:rank-phone").Data.nickname;
            xHost.Execute("click btn_maininfo_ranking");
            string strShow = TestHosts.WaitFor(xHost, "screen: UIRanking");
            // Pages hold ten rows, and the list has 13 players, so there are two pages.
            Assert.Contains("txt_ranking_page: 1/2", strShow);
            Assert.Contains("txt_ranking_my_rank: 6", strShow);
            Assert.Contains("txt_ranking_nickname_06: " + strName, strShow);
            Assert.Contains("txt_ranking_rank_10: 10", strShow);

            xHost.Execute("click btn_ranking_next");
            strShow = TestHosts.WaitFor(xHost, "txt_ranking_page: 2/2");
            // Page 2 continues the numbering: rows 01 to 03 hold ranks 11 to 13, and there is no
            // row 04.
            Assert.Contains("txt_ranking_rank_01: 11", strShow);
            Assert.Contains("txt_ranking_rank_03: 13", strShow);
            Assert.DoesNotContain("txt_ranking_rank_04", strShow);

            xHost.Execute("click btn_ranking_close");
            TestHosts.WaitFor(xHost, "screen: UILobby");
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void TestPopupButtonsMakeTheirCalls()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer, "test-phone", false);
            TestHosts.WaitFor(xHost, "screen: UILobby");
            xHost.Execute("click btn_maininfo_setting");
            // In this build the setting button opens the test popup.
            Assert.Contains("popup: UIPopupTest", xHost.Show());

            xHost.Execute("click btn_test_facebook_init");
            // IsLoggedIn may be either value, depending on earlier logins, so the pattern accepts
            // both.
            Assert.Matches("txt_test_description: OnInitCompleteCalled IsLoggedIn='(True|False)' IsInitialized='True'", TestHosts.WaitFor(xHost, "OnInitCompleteCalled"));
            // The reward popup that follows the init is awaited before the next click.
            TestHosts.WaitFor(xHost, "popup: UIPopupReward");
            xHost.Execute("click btn_test_facebook_login");
            TestHosts.WaitFor(xHost, "txt_test_description: FBLoginResult : {\"user_id\":\"" + Facebook.Unity.FB.TestUserId);
            xHost.Execute("click btn_test_facebook_invite");
            TestHosts.WaitFor(xHost, "txt_test_description: FBAppInviteResult : {\"didComplete\":true}");
            xHost.Execute("click btn_test_facebook_logout");
            // Logout takes effect at once, so FB.IsLoggedIn is checked without waiting.
            Assert.False(Facebook.Unity.FB.IsLoggedIn);
            xHost.Execute("click btn_test_adsmob_video");
            TestHosts.WaitFor(xHost, "txt_test_description: TESTTESTTEST");
            xHost.Execute("click btn_test_unityads");
            xHost.Execute("click btn_test_buy_product");
            xHost.Execute("click btn_test_google_login");
            // Google login and logout are seen through GPGSManager's user id, which is emptied on
            // logout.
            Assert.Equal(Social.TestPlayerId, SCSingleton<GPGSManager>.instance.GetUserID());
            xHost.Execute("click btn_test_google_logout");
            Assert.Equal(string.Empty, SCSingleton<GPGSManager>.instance.GetUserID());
            xHost.Execute("click btn_test_solmemex_notice");
            xHost.Execute("click btn_test_logout");
            TestHosts.WaitFor(xHost, "txt_test_description: LOCALDATA LOGINTYPE SET ZERO.");
            // Logging out saves login type 0 to the local data file, so the next start shows the
            // login buttons.
            Assert.Equal(0, ES2.Load<T_SHOOTINGCHAMPION_LOCALDATA>(SCDEFINE.SAVE_DATA_FILE_NAME).nLoginType);
            xHost.Execute("click btn_test_gamerecord");
            TestHosts.WaitFor(xHost, "txt_test_description: GameRecord Send 300000001 / 1 / 0");

            // Some buttons change nothing on screen, so their calls are checked by name in the
            // shared log.
            string strLog = TestHosts.Log.ToString();
            foreach (string strCall in new[] { "SCFreecoin/SCGetFaceBookLevelShareCoin", "FB.LogOut", "SCGift/SCFacebookFriendAdd", "Advertisement.Show",
                "Social.localUser.Authenticate", "LiveOps notice" })
                Assert.Contains(strCall, strLog);
            xHost.Execute("click btn_test_close");
            // Closing removes the test popup from the shown text.
            Assert.DoesNotContain("[UIPopupTest]", xHost.Show());
        }
        finally
        {
            Facebook.Unity.FB.LogOut();
            xServer.Stop();
        }
    }
}
