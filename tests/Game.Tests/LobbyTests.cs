/*
 * Covers the lobby, its top info bar, the profile popup, options, coupons, level-up and the back
 * key, each against its own GameServer. Lobby starts the host and waits for the login button. It
 * then creates the account with TestHosts.Account and clicks login, so the first login finds a
 * finished tutorial. Read takes every server read under SyncRoot, and WaitServer runs the game
 * until such a read holds. Click fails at the click itself if the command prints anything.
 * LiveOpsClient.ScheduledPushes is static, so tests that check pushes clear it first. Tests that
 * log in through Facebook log out in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LiveOps;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>The lobby, the top info bar, the profile popup, options, level-up and the back button, against the server stand-in.</summary>
public class LobbyTests
{
    /// <summary>
    /// The guest key is login kind 3 plus the device name that Lobby passes to every host.
    /// </summary>
    private const string GUEST = "3:lobby-phone";

    /// <summary>
    /// Boots to the login screen, makes the account on the server with the tutorial done (then
    /// fSetup changes it), and logs in with strButton (guest: the device's account; facebook,
    /// google: the stand-in's test user): the game opens the lobby.
    /// </summary>
    private static GameHost Lobby(GameServer xServer, Action<UserState> fSetup = null, string strButton = "btn_guest", string strData = null, string strWait = "screen: UILobby")
    {
        // Most tests pass no data directory; the options test passes one so a later start can read
        // what was saved.
        GameHost xHost = TestHosts.Start(TestHosts.StartURL(xServer), "lobby-phone", strData);
        TestHosts.WaitFor(xHost, "[" + strButton + "]");
        // The server key follows the login button: Facebook is "1:" with its test user, Google is
        // "2:" with Social's test player, anything else is the guest key.
        string strKey = strButton == "btn_facebook" ? "1:" + Facebook.Unity.FB.TestUserId
            : strButton == "btn_google" ? "2:" + Social.TestPlayerId : GUEST;
        // The account is made after the login screen is up and before the click, so the login
        // finds the nickname "Lobbyist" and tutorial step 4, then any fSetup changes.
        TestHosts.Account(xServer, strKey, "lobby-phone", "Lobbyist", 4, fSetup);
        xHost.Execute("click " + strButton);
        // strWait defaults to the lobby; tests pass a popup or screen when something opens over it
        // or in its place.
        TestHosts.WaitFor(xHost, strWait);
        return xHost;
    }

    private static T Read<T>(GameServer xServer, Func<T> fRead)
    {
        // Reads take the same lock that guards server state, so a value is never read halfway
        // through a server change.
        lock (xServer.SyncRoot) return fRead();
    }

    /// <summary>Runs the game until fDone holds on the server; fails after fSeconds of game time.</summary>
    private static void WaitServer(GameHost xHost, GameServer xServer, Func<bool> fDone, float fSeconds = 10f)
    {
        // The condition is polled under the server lock until it holds, or the wait fails after
        // fSeconds of game time.
        TestHosts.WaitUntil(xHost, () => Read(xServer, fDone), "there on the server", fSeconds);
    }

    private static string Click(GameHost xHost, string strButton, string strWait)
    {
        // A click should print nothing, so a missing button fails here instead of as a timeout in
        // the wait.
        Assert.Equal(string.Empty, xHost.Execute("click " + strButton));
        return TestHosts.WaitFor(xHost, strWait);
    }

    // ---- 1. lobby renewal ----

    [Fact]
    public void LobbyShowsRouletteCountdownSniperLockAndSchedulesBothPushes()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            // The pushes are cleared so that only those this test schedules are found.
            LiveOpsClient.ScheduledPushes.Clear();
            GameHost xHost = Lobby(xServer);
            // The minigame countdown reads 00:59: because the account's roulette time is about an
            // hour ahead, as the Roulette push range also shows.
            string strShow = TestHosts.WaitFor(xHost, "txt_lobby_minigame: 00:59:");

            Assert.Contains("popup: -", strShow);
            // Without a sniper weapon, the sniper world shows its lock and has no dynamic mode
            // button.
            Assert.Contains("(spr_lock)", strShow);
            Assert.DoesNotContain("[btn_looby_dynamicmode]", strShow);
            Assert.DoesNotContain("(img_lobby_minigame_alarm)", strShow);
            Assert.Contains("(img_maininfo_freegold_new)", strShow);
            // The new season push lies seven days (604,800 seconds) ahead, less up to 100 seconds
            // for the time taken to reach the lobby.
            Assert.InRange(LiveOpsClient.ScheduledPushes[(int)SCDEFINE.PushEvent.NewSeason].Seconds, 7 * 24 * 3600 - 100, 7 * 24 * 3600);
            // The client's clock gap is taken in whole seconds, so it may run one second behind the server.
            Assert.InRange(LiveOpsClient.ScheduledPushes[(int)SCDEFINE.PushEvent.Roulette].Seconds, 3500, 3601);

            // A free spin ready: the first lobby of the session opens the roulette; back in the lobby it reads FREE.
            xHost = Lobby(xServer, u => u.Data.roulette_tick = xServer.Now - 10, strWait: "screen: UIRoulette");
            Click(xHost, "btn_maininfo_option", "screen: UIOption");
            Click(xHost, "btn_close", "screen: UILobby");
            // Coming back through the options screen shows the lobby without reopening the
            // roulette, and the minigame label reads FREE with its alarm.
            strShow = TestHosts.WaitFor(xHost, "txt_lobby_minigame: FREE");
            Assert.Contains("(img_lobby_minigame_alarm)", strShow);
        }
        finally { xServer.Stop(); }
    }

    [Theory]
    [InlineData(true, true, "A new season has started!", "You finished last season ranked 2. Collect your reward!")]
    [InlineData(true, false, "A new season has started!", "Good luck in the new season!")]
    [InlineData(false, true, "You finished last season ranked 2. Collect your reward!", null)]
    public void SeasonNoticesLeadToTheLastSeasonRewardWhenOneIsPending(bool bNewSeason, bool bPendingReward, string strFirst, string strSecond)
    {
        GameServer xServer = TestHosts.StartServer();
        // The server flags are set before any host starts, so the first lobby reply carries them.
        xServer.NewSeason = bNewSeason;
        xServer.PendingReward = bPendingReward;
        xServer.PendingRewardRank = 2;
        try
        {
            LiveOpsClient.ScheduledPushes.Clear();
            // Every case opens a notice first, so the lobby is not awaited here.
            GameHost xHost = Lobby(xServer, strWait: "popup: UIPopupNotice");
            int nGold = Read(xServer, () => xServer.Users[GUEST].Data.user_gold);

            Assert.Contains("txt_notice_message: " + strFirst, TestHosts.WaitFor(xHost, "popup: UIPopupNotice"));
            // Rows with two notices check that the second one follows the first OK.
            if (strSecond != null)
                Assert.Contains("txt_notice_message: " + strSecond, Click(xHost, "btn_notice_ok", strSecond));
            // This OK closes the last notice; with a pending reward it also claims the reward.
            xHost.Execute("click btn_notice_ok");
            if (bPendingReward)
            {
                TestHosts.WaitFor(xHost, "popup: UIPopupReward");
                Assert.True(Read(xServer, () => xServer.Users[GUEST].SeasonRewardClaimed));
                Assert.True(Read(xServer, () => xServer.Users[GUEST].Data.user_gold) > nGold);
                // Once the reward is claimed, the new season push is removed from the schedule.
                Assert.False(LiveOpsClient.ScheduledPushes.ContainsKey((int)SCDEFINE.PushEvent.NewSeason));
            }
            else
            {
                // A second of game time gives any late popup the chance to open before the check.
                xHost.Execute("wait 1");
                Assert.Contains("popup: -", xHost.Show());
                Assert.False(Read(xServer, () => xServer.Users[GUEST].SeasonRewardClaimed));
            }
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void DailyShopListOpensTheEventShop()
    {
        GameServer xServer = TestHosts.StartServer();
        // With the daily shop flag set, the lobby opens the event shop popup instead of showing
        // the lobby alone.
        xServer.DailyShop = true;
        try
        {
            GameHost xHost = Lobby(xServer, strWait: "popup: UIPopupEventshop");
            string strShow = xHost.Show();

            Assert.Contains("[btn_eventshop_price]", strShow);
            Assert.Contains("txt_eventshop_title: ", strShow);
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void LevelThreeWithoutReviewAsksForAReviewThenOpensTheStore()
    {
        GameServer xServer = TestHosts.StartServer();
        // A player at level 3 who has not reviewed is asked for a review on entering the lobby.
        xServer.NewUserLevel = 3;
        try
        {
            GameHost xHost = Lobby(xServer, strWait: "popup: UIPopupNotice");
            Assert.Contains("txt_notice_message: Enjoying the game? Please leave a review.", xHost.Show());

            xHost.Execute("click btn_right");
            // The right button records the review on the server and opens the store page, which
            // the log shows.
            WaitServer(xHost, xServer, () => xServer.Users[GUEST].Data.user_review == 1);
            Assert.Contains("Application.OpenURL " + SCDEFINE.GetURL(SCDEFINE.URLType.APPSTORE), TestHosts.Log.ToString());

            // Reviewed: the next lobby asks no more.
            xHost = Lobby(xServer);
            // A second of game time passes before the check that no popup opened, because
            // user_review is now 1 on the server.
            xHost.Execute("wait 1");
            Assert.Contains("popup: -", xHost.Show());
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void RankArrowShowsHowFarTheRankMovedSinceTheLastVisit()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer);
            // The first rank known shows no arrow.
            Assert.DoesNotContain("(img_ranking_changes_mark", xHost.Show());

            // Wins move the player to the top: the next lobby shows the up arrow and the places gained.
            lock (xServer.SyncRoot) xServer.Users[GUEST].Record.season_win = 1000;
            Click(xHost, "btn_maininfo_option", "screen: UIOption");
            // Going through options and back reloads the lobby, so it fetches the new rank.
            Click(xHost, "btn_close", "screen: UILobby");
            string strShow = TestHosts.WaitFor(xHost, "(img_ranking_changes_mark common_arrow_up)");
            // The pattern only needs a first digit from 1 to 9, so any count of places gained
            // passes.
            Assert.Matches("txt_ranking_changes_count: [1-9]", strShow);
        }
        finally { xServer.Stop(); }
    }

    // ---- 2. lobby buttons ----

    [Fact]
    public void LobbyButtonsOpenRifleAndSniperWorldsRouletteAndChallenges()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer, u =>
            {
                // Equipping a sniper weapon unlocks the sniper world, so the dynamic mode button
                // appears.
                u.Items.Add(new ItemData { user_index = u.Data.user_index, item_master_id = 200100101, item_master_type = 1, item_equip_flag = 1, item_durability = 100, item_durability_max = 100 });
                u.Data.equip_sniper = 200100101;
            });
            string strShow = TestHosts.WaitFor(xHost, "[btn_looby_dynamicmode]");
            Assert.DoesNotContain("(spr_lock)", strShow);

            // The rifle button opens the stage select on the rifle stages, and the back key
            // returns to the lobby.
            strShow = Click(xHost, "btn_lobby_championshop", "screen: UIStageSelect");
            Assert.Contains("label_stage_name_1: Training Range", strShow);
            xHost.Execute("key backspace");
            TestHosts.WaitFor(xHost, "screen: UILobby");

            strShow = Click(xHost, "btn_looby_dynamicmode", "screen: UIStageSelect");
            // The sniper world lists exactly two stages.
            Assert.Contains("label_stage_name_1: Desert Outpost", strShow);
            Assert.Contains("label_stage_name_2: Snow Ridge", strShow);
            Assert.DoesNotContain("label_stage_name_3:", strShow);
            xHost.Execute("key backspace");
            TestHosts.WaitFor(xHost, "screen: UILobby");

            Click(xHost, "btn_lobby_minigame", "screen: UIRoulette");
            // Leaving through options returns to the lobby; the roulette's back key would bring up
            // its propose popup instead, as BackOnAScreenGoesWhereItsBackButtonSays shows.
            Click(xHost, "btn_maininfo_option", "screen: UIOption");
            Click(xHost, "btn_close", "screen: UILobby");

            Click(xHost, "btn_lobby_single", "screen: UISingleStageSelect");
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void OfficialPageClaimsTheLikeRewardOnceThenOpensTheSite()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer);
            int nGold = Read(xServer, () => xServer.Users[GUEST].Data.user_gold);
            // The gift badge marks the like reward as unclaimed.
            Assert.Contains("(img_lobby_officialpage_gift)", xHost.Show());

            string strShow = Click(xHost, "btn_lobby_officialpage", "popup: UIPopupNotice");
            Assert.Contains("txt_notice_message: Like our official page to get a reward?", strShow);
            xHost.Execute("click btn_right");
            strShow = TestHosts.WaitFor(xHost, "popup: UIPopupReward");
            Assert.DoesNotContain("(img_lobby_officialpage_gift)", strShow);
            // The right button pays 500 gold, removes the badge and opens the official site.
            Assert.Equal(nGold + 500, Read(xServer, () => xServer.Users[GUEST].Data.user_gold));
            string strSite = "Application.OpenURL " + SCDEFINE.GetURL(SCDEFINE.URLType.OFFCIALSITE);
            Assert.Contains(strSite, TestHosts.Log.ToString());

            // Claimed: the page opens straight away.
            xHost.Execute("click btn_reward_confirm_ok");
            // Clearing the log makes the next URL check depend on the second click alone.
            TestHosts.Log.GetStringBuilder().Clear();
            xHost.Execute("click btn_lobby_officialpage");
            // With the reward claimed, the click opens the site with no notice.
            Assert.Contains("popup: -", xHost.Show());
            Assert.Contains(strSite, TestHosts.Log.ToString());
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void TutorialButtonsLeadFromTheLobbyThroughTheStageSelectToTheMatch()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            // Tutorial step 1 shows the tutorial button instead of the normal lobby, hence the
            // custom wait.
            GameHost xHost = Lobby(xServer, u => u.Data.tutorial_step = 1, strWait: "[btn_tutorial_championshop]");
            // Each step is reported without waiting: each report is answered (PINDEX 0) before the next is sent.
            TestHosts.WaitLog(xHost, "{\"PINDEX\":0,");

            // The tutorial rifle button leads to the stage select with the tutorial stage
            // highlighted.
            string strShow = Click(xHost, "btn_tutorial_championshop", "[btn_tutorial_stage]");
            Assert.Contains("screen: UIStageSelect", strShow);
            Assert.Contains("label_tutorial_stage_name: Training Range", strShow);
            // Each tutorial step is saved on the server: 2 after the stage select, and 3 after the
            // match opens.
            WaitServer(xHost, xServer, () => xServer.Users[GUEST].Data.tutorial_step == 2);
            strShow = Click(xHost, "btn_tutorial_stage", "screen: UIMatch");
            // The match screen has no info bar buttons.
            Assert.DoesNotContain("[btn_maininfo_", strShow);
            WaitServer(xHost, xServer, () => xServer.Users[GUEST].Data.tutorial_step == 3);
        }
        finally { xServer.Stop(); }
    }

    // ---- 3. top info bar ----

    [Fact]
    public void InfoBarShowsTheUserDataAndBadges()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer, u =>
            {
                u.Data.user_gold = 1234567;
                u.Data.user_diamond = 89;
                u.Data.user_level = 2;
                u.Data.user_exp = 150;
                u.Data.freecoin_tick = xServer.Now + 600;
                u.Data.advertising_tick = xServer.Now + 600;
            });
            string strShow = xHost.Show();

            // Gold is shown with thousands separators.
            Assert.Contains("txt_maininfo_gold: 1,234,567", strShow);
            Assert.Contains("txt_maininfo_dia: 89", strShow);
            Assert.Contains("txt_maininfo_nickname: Lobbyist", strShow);
            Assert.Contains("txt_maininfo_level: 2", strShow);
            // The portrait button carries the default title sprite.
            Assert.Contains("[btn_maininfo_portrait] sc_common_title_1", strShow);
            // The level bar is drawn with some pixel width; only its presence is checked.
            Assert.Matches(@"\(img_maininfo_levelgage width \d+\)", strShow);
            // With both free coin and advertising ten minutes away, the free gold badge stays
            // hidden.
            Assert.DoesNotContain("(img_maininfo_freegold_new)", strShow);
            // A guest has no gift button; the Facebook tests use it instead.
            Assert.DoesNotContain("[btn_maininfo_gift]", strShow);
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void InfoBarButtonsOpenTheirScreensAndPopups()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer);

            // The info bar stays on each screen, so its next button is clicked from the screen the
            // last one opened.
            Click(xHost, "btn_maininfo_dia", "screen: UIShop");
            // Each shop button sets which tab the shop opens on.
            Assert.Equal(ShopType.DIAMOND, SCSingleton<MainApp>.instance.GAMEDATA.OPEN_SHOP_TYPE);
            Click(xHost, "btn_maininfo_gold", "screen: UIShop");
            Assert.Equal(ShopType.GOLD, SCSingleton<MainApp>.instance.GAMEDATA.OPEN_SHOP_TYPE);
            Click(xHost, "btn_maininfo_shop", "screen: UIShop");
            Assert.Equal(ShopType.WEAPON_LOTTERY, SCSingleton<MainApp>.instance.GAMEDATA.OPEN_SHOP_TYPE);
            Click(xHost, "btn_maininfo_inventory", "screen: UIInven");
            Click(xHost, "btn_maininfo_freegold", "screen: UIFreeCoin");
            Click(xHost, "btn_maininfo_ranking", "screen: UIRanking");
            // The ranking screen asks the server for ranks, which the log shows.
            Assert.Contains("SCRank/SCGetRank", TestHosts.Log.ToString());
            Click(xHost, "btn_maininfo_option", "screen: UIOption");
            Click(xHost, "btn_maininfo_setting", "popup: UIPopupTest");
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void FacebookPlayersGetGiftsAndInviteFriendsForAReward()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer, strButton: "btn_facebook");
            string strKey = "1:" + Facebook.Unity.FB.TestUserId;
            int nGold = Read(xServer, () => xServer.Users[strKey].Data.user_gold);

            string strShow = Click(xHost, "btn_maininfo_facebook", "popup: UIPopupNotice");
            // The invite notice counts the friends invited against the cap of 50.
            Assert.Contains("txt_notice_message: Friends invited: 0 / 50", strShow);
            Assert.Contains("txt_notice_ok: Invite friends", strShow);
            xHost.Execute("click btn_notice_ok");
            // The invite goes through the Facebook app invite, raises the server's invite count to
            // 1 and pays 100 gold.
            WaitServer(xHost, xServer, () => xServer.Users[strKey].Data.facebook_invite_count == 1);
            Assert.Contains("FB.Mobile.AppInvite", TestHosts.Log.ToString());
            Assert.Equal(nGold + 100, Read(xServer, () => xServer.Users[strKey].Data.user_gold));

            // A Facebook player has the gift button, with its alarm showing.
            Assert.Contains("(img_maininfo_gift_alarm)", xHost.Show());
            Click(xHost, "btn_maininfo_gift", "screen: UIGift");
        }
        finally
        {
            Facebook.Unity.FB.LogOut();
            xServer.Stop();
        }
    }

    // ---- 4. profile ----

    [Fact]
    public void PortraitOpensTheOwnProfileWithRecordAndWeapon()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer, u =>
            {
                u.Record.total_win = 30;
                u.Record.total_lose = 10;
                u.Record.season_win = 0;
                u.Record.season_lose = 0;
            });

            string strShow = Click(xHost, "btn_maininfo_portrait", "popup: UIPopupUserInfo");
            Assert.Contains("label_nickname: Lobbyist", strShow);
            Assert.Contains("label_level: 1", strShow);
            // 30 wins out of 40 games give 75%, and a record of 0W/0L shows 0%.
            Assert.Contains("label_record_record: 30W/10L(75%)", strShow);
            Assert.Contains("label_seasonrecord_record: 0W/0L(0%)", strShow);
            Assert.Contains("(spr_user_photo sc_common_title_1)", strShow);
            // With no weapon equipped, the profile shows the training rifle.
            Assert.Contains("label_weapon: Training Rifle", strShow);
            Assert.Contains("(spr_weapon_icon weapon_icon_200100001)", strShow);
            // A guest profile has no achievements button.
            Assert.DoesNotContain("[btn_achieve]", strShow);

            Click(xHost, "btn_close", "popup: -");
            Click(xHost, "btn_maininfo_portrait", "popup: UIPopupUserInfo");
            // The shop button closes the profile and opens the shop on the weapon lottery tab.
            strShow = Click(xHost, "btn_shop", "screen: UIShop");
            Assert.Contains("popup: -", strShow);
            Assert.Equal(ShopType.WEAPON_LOTTERY, SCSingleton<MainApp>.instance.GAMEDATA.OPEN_SHOP_TYPE);
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void GooglePlayersOpenTheirAchievementsFromTheProfile()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer, strButton: "btn_google");

            // A Google profile has the achievements button, which opens the platform's
            // achievements UI.
            Click(xHost, "btn_maininfo_portrait", "[btn_achieve]");
            xHost.Execute("click btn_achieve");
            Assert.Contains("Social.ShowAchievementsUI", TestHosts.Log.ToString());
        }
        finally { xServer.Stop(); }
    }

    // ---- 5. options ----

    [Fact]
    public void OptionsSaveVolumesVibrationAndLanguageForTheNextLogin()
    {
        GameServer xServer = TestHosts.StartServer();
        // This directory outlives the first host, so the second start reads the saved options.
        string strData = Directory.CreateTempSubdirectory("game-test-").FullName;
        try
        {
            GameHost xHost = Lobby(xServer, strData: strData);
            string strShow = Click(xHost, "btn_maininfo_option", "screen: UIOption");
            // For a guest, the id label shows the device name.
            Assert.Contains("label_id: lobby-phone", strShow);
            Assert.Contains("slider_bgm: 1", strShow);
            // The highlighted sprite marks which vibration button is on.
            Assert.Contains("[btn_vibrate_on] sc_common_btn_4", strShow);

            xHost.Execute("slide slider_bgm 0.3");
            xHost.Execute("slide slider_sound 0.6");
            // The first AudioSource plays the music, so its volume follows the music slider at
            // once.
            Assert.Equal(0.3f, SCSingleton<AudioManager>.instance.GetComponents<AudioSource>()[0].volume, 3);
            xHost.Execute("click btn_vibrate_off");
            xHost.Execute("click btn_language");
            strShow = xHost.Show();
            Assert.Contains("[btn_language_popup_language_1] option_btn_language", strShow);
            xHost.Execute("click btn_language_popup_language_2");
            xHost.Execute("click btn_language_popup_cancel");
            strShow = xHost.Show();
            // After choosing language 2 and cancelling, the label still reads English, and the
            // value saved below is 1.
            Assert.Contains("label_language: English", strShow);
            Assert.Contains("[btn_vibrate_off] sc_common_btn_4", strShow);
            xHost.Execute("click btn_lobby_tutorial");
            // The tutorial button plays the tutorial movie full screen.
            Assert.Contains("Handheld.PlayFullScreenMovie sc_tutorial.mp4", TestHosts.Log.ToString());

            Click(xHost, "btn_close", "screen: UILobby");
            // Closing the options screen has saved the values in the local data file, which is
            // read back here.
            T_SHOOTINGCHAMPION_LOCALDATA xSaved = ES2.Load<T_SHOOTINGCHAMPION_LOCALDATA>(SCDEFINE.SAVE_DATA_FILE_NAME);
            Assert.Equal(0.3f, xSaved.fBgmVolume, 3);
            Assert.Equal(0.6f, xSaved.fSoundVolume, 3);
            Assert.Equal(0, xSaved.nVibrate);
            Assert.Equal(1, xSaved.nLanguage);

            // The next start applies them at the login screen.
            xHost = TestHosts.Start(TestHosts.StartURL(xServer), "lobby-phone", strData);
            TestHosts.WaitFor(xHost, "[btn_start]");
            Assert.Equal(0.3f, SCSingleton<AudioManager>.instance.GetComponents<AudioSource>()[0].volume, 3);
            // The second AudioSource carries the sound effects volume.
            Assert.Equal(0.6f, SCSingleton<AudioManager>.instance.GetComponents<AudioSource>()[1].volume, 3);
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void CouponGivesItsRewardAndAnUnknownCodeShowsTheServerError()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer);
            int nGold = Read(xServer, () => xServer.Users[GUEST].Data.user_gold);
            Click(xHost, "btn_maininfo_option", "screen: UIOption");

            Click(xHost, "btn_lobby_coupon", "[btn_coupon_enter]");
            xHost.Execute("type txt_coupon_input WELCOME");
            xHost.Execute("click btn_coupon_enter");
            TestHosts.WaitFor(xHost, "popup: UIPopupReward");
            // WELCOME pays 1,000 gold.
            Assert.Equal(nGold + 1000, Read(xServer, () => xServer.Users[GUEST].Data.user_gold));
            xHost.Execute("click btn_reward_confirm_ok");

            Click(xHost, "btn_lobby_coupon", "[btn_coupon_enter]");
            xHost.Execute("type txt_coupon_input SNIPER");
            xHost.Execute("click btn_coupon_enter");
            string strShow = TestHosts.WaitFor(xHost, "popup: UIPopupReward");
            // SNIPER gives a weapon, shown in its own popup, and marks the inventory as new.
            Assert.Contains("txt_getweapon_name: Hunter Sniper", strShow);
            Assert.Contains("(img_maininfo_inventory_new)", strShow);
            xHost.Execute("click btn_getweapon_close");

            Click(xHost, "btn_lobby_coupon", "[btn_coupon_enter]");
            xHost.Execute("type txt_coupon_input NOSUCHCODE");
            xHost.Execute("click btn_coupon_enter");
            // An unknown code shows the error text the server returns.
            TestHosts.WaitFor(xHost, "That coupon is not valid.");

            // Without the server's event flag there is no coupon box.
            xServer.EventFlag = 0;
            // A new lobby is needed to fetch the cleared event flag.
            xHost = Lobby(xServer);
            Assert.DoesNotContain("[btn_lobby_coupon]", Click(xHost, "btn_maininfo_option", "screen: UIOption"));
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void LogoutSignsOutOfTheAccountAndReturnsToTheLoginScreen()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer, strButton: "btn_google");
            Click(xHost, "btn_maininfo_option", "screen: UIOption");

            string strShow = Click(xHost, "btn_logout", "popup: UIPopupBasic");
            Assert.Contains("txt_basic_desc: Do you want to log out?", strShow);
            // Confirming logs out and returns to the login screen, without the info bar.
            strShow = Click(xHost, "btn_basic_confirm", "screen: UILogin");
            Assert.Contains("[btn_guest]", strShow);
            Assert.DoesNotContain("[btn_maininfo_", strShow);
            Assert.Equal(string.Empty, SCSingleton<GPGSManager>.instance.GetUserID());
            // The Google id is cleared and login type 0 is saved, so the next start asks for a
            // login again.
            Assert.Equal(0, ES2.Load<T_SHOOTINGCHAMPION_LOCALDATA>(SCDEFINE.SAVE_DATA_FILE_NAME).nLoginType);
        }
        finally { xServer.Stop(); }
    }

    // ---- 6. level-up ----

    [Fact]
    public void AHigherLevelInAReplyOpensTheLevelUpPopupAndTheBoastShares()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer, strButton: "btn_facebook");
            string strKey = "1:" + Facebook.Unity.FB.TestUserId;
            int nGold = Read(xServer, () => xServer.Users[strKey].Data.user_gold);
            // Only the server level is raised; the client sees it in the next reply.
            lock (xServer.SyncRoot) xServer.Users[strKey].Data.user_level = 2;

            Click(xHost, "btn_maininfo_facebook", "popup: UIPopupNotice");
            xHost.Execute("click btn_notice_ok");
            // The invite's reward popup opens over it.
            string strShow = TestHosts.WaitFor(xHost, "txt_levelup_confirm_level: 2");
            Assert.Contains("[UIPopupLevelup]", strShow);
            Assert.Contains("txt_maininfo_level: 2", strShow);

            // Boast posts a feed share, and the server records level 2 as shared.
            xHost.Execute("click btn_levelup_confirm_boast");
            Assert.Contains("FB.FeedShare", TestHosts.Log.ToString());
            WaitServer(xHost, xServer, () => xServer.Users[strKey].ShareLevel == 2);
            xHost.Execute("click btn_levelup_confirm_ok");
            Assert.DoesNotContain("[UIPopupLevelup]", xHost.Show());
        }
        finally
        {
            Facebook.Unity.FB.LogOut();
            xServer.Stop();
        }
    }

    // ---- 7. back button ----

    [Fact]
    public void BackOnTheLobbyAsksToQuitAndAPopupClosesFirst()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = Lobby(xServer);
            Click(xHost, "btn_maininfo_portrait", "popup: UIPopupUserInfo");
            // The back key closes the open popup first and leaves the lobby showing.
            xHost.Execute("key backspace");
            Assert.Contains("popup: -", xHost.Show());
            Assert.Contains("screen: UILobby", xHost.Show());

            xHost.Execute("key backspace");
            string strShow = TestHosts.WaitFor(xHost, "popup: UIPopupBasic");
            Assert.Contains("txt_basic_desc: Do you want to quit the game?", strShow);
            // The back key on the quit popup closes it without quitting.
            xHost.Execute("key backspace");
            Assert.Contains("popup: -", xHost.Show());
            Assert.False(xHost.IsQuit);

            xHost.Execute("key backspace");
            TestHosts.WaitFor(xHost, "popup: UIPopupBasic");
            xHost.Execute("click btn_basic_confirm");
            Assert.True(xHost.IsQuit);
        }
        finally { xServer.Stop(); }
    }

    [Theory]
    [InlineData("btn_maininfo_freegold", "screen: UIFreeCoin", "screen: UILobby")]
    [InlineData("btn_maininfo_shop", "screen: UIShop", "screen: UILobby")]
    [InlineData("btn_maininfo_inventory", "screen: UIInven", "screen: UILobby")]
    [InlineData("btn_maininfo_option", "screen: UIOption", "screen: UILobby")]
    [InlineData("btn_maininfo_ranking", "screen: UIRanking", "screen: UILobby")]
    [InlineData("btn_lobby_championshop", "screen: UIStageSelect", "screen: UILobby")]
    [InlineData("btn_lobby_single", "screen: UISingleStageSelect", "screen: UILobby")]
    [InlineData("btn_lobby_minigame", "txt_roulette_price: 1200", "[btn_roulette_propose_cancel]")]
    [InlineData("btn_maininfo_gift", "screen: UIGift", "screen: UILobby")]
    public void BackOnAScreenGoesWhereItsBackButtonSays(string strButton, string strScreen, string strAfterBack)
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            // The gift row logs in through Facebook, because only Facebook players have the gift
            // button.
            GameHost xHost = Lobby(xServer, strButton: strButton == "btn_maininfo_gift" ? "btn_facebook" : "btn_guest");
            // The roulette row waits for the charged price because no free spin is ready; its back
            // key brings up the propose popup instead of the lobby.
            Click(xHost, strButton, strScreen);

            xHost.Execute("key backspace");
            TestHosts.WaitFor(xHost, strAfterBack);
        }
        finally
        {
            Facebook.Unity.FB.LogOut();
            xServer.Stop();
        }
    }

    [Fact]
    public void BackOnTheLoginScreenAsksToQuit()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            // The host starts with no device or data directory and stops at the login screen.
            GameHost xHost = TestHosts.Start(TestHosts.StartURL(xServer));
            TestHosts.WaitFor(xHost, "[btn_guest]");

            xHost.Execute("key backspace");
            // The back key on the login screen asks the same quit question as in the lobby.
            Assert.Contains("txt_basic_desc: Do you want to quit the game?", TestHosts.WaitFor(xHost, "popup: UIPopupBasic"));
            xHost.Execute("click btn_basic_confirm");
            Assert.True(xHost.IsQuit);
        }
        finally { xServer.Stop(); }
    }
}
