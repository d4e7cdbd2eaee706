/*
 * Runs the game's login chain end to end against the server in the StandInServer namespace. Each
 * test starts a GameServer, then starts a GameHost at the server's start URL, sometimes with a
 * device id and a data directory. It steps the game with text commands such as "click", "touch"
 * and "wait", and reads the screen dump that WaitFor returns. Assertions check both the dumped UI
 * labels and the server's user records, keyed by login type and user id joined with a colon (a
 * guest on "guest-phone" is "3:guest-phone"). Tests that start the host twice on one data
 * directory rely on the first run having saved local data there, and every test stops the server
 * in its finally block.
 */
using System.IO;
using System.Linq;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>The login chain against the server stand-in (shared/notes/protocol.md "Login chain").</summary>
public class LoginTests
{
    /// <summary>Puts the finger down when the tutorial asks for a shot, holds it while the scope rises, and fires.</summary>
    private static void TutorialShot(GameHost xHost)
    {
        // Waiting for the guide label first keeps the touch from landing before the tutorial asks
        // for a shot; the release point is two pixels from the press point, so the finger barely
        // moves between down and up.
        TestHosts.WaitFor(xHost, "label_tutorial_guide: ");
        xHost.Execute("touch began 360 640");
        xHost.Execute("wait 1");
        xHost.Execute("touch ended 362 642");
    }

    [Fact]
    public void StartLoadsEveryTableAndOpensLogin()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = TestHosts.Start(TestHosts.StartURL(xServer));
            string strShow = TestHosts.WaitFor(xHost, "screen: UILogin");

            // With no saved login on a fresh device, only the guest button shows and btn_start
            // does not.
            Assert.Contains("[btn_guest]", strShow);
            Assert.DoesNotContain("[btn_start]", strShow);
            // Each table is read as "SPEC_" plus its name, and strTable is the assertion message,
            // so a failure names the empty table.
            foreach (string strTable in new[] { "SCDEFAULTUSER", "SCUSERLEVEL", "SCWORLD", "SCWEAPONITEM", "SCMONEYITEM", "SCTITLEIMAGE",
                "SCLOTTERY", "SCPACKAGE", "SCFREECOIN", "SCRANKSEASON", "SCRANKREWARD", "SCSTRING", "SCBATTLENPC", "SCERRORSTRING",
                "SCTARGETPOSITION", "SCSINGLESTAGE", "SCSINGLEFLOW", "SCSINGLETARGET" })
                Assert.True(SCSingleton<SpecManager>.instance.GetSpecListData("SPEC_" + strTable).Count > 0, strTable);
        }
        finally { xServer.Stop(); }
    }

    [Theory]
    [InlineData(1, "txt_basic_title: Notice")]
    [InlineData(2, "txt_basic_title: Update")]
    public void ServerStateShowsNoticeOrUpdatePopupInsteadOfLogin(int nState, string strTitle)
    {
        GameServer xServer = TestHosts.StartServer();
        // The state is set before the host starts, so it is in place before the game first
        // contacts the server; the InlineData rows map 1 to the notice title and 2 to the update
        // title.
        xServer.ServerState = nState;
        try
        {
            GameHost xHost = TestHosts.Start(TestHosts.StartURL(xServer));
            string strShow = TestHosts.WaitFor(xHost, "popup: UIPopupBasic");

            Assert.Contains(strTitle, strShow);
            // The intro screen stays under the popup, so the login screen is never reached, and
            // confirming the popup quits the game rather than going on.
            Assert.Contains("screen: UIIntro", strShow);
            xHost.Execute("click btn_basic_confirm");
            Assert.True(xHost.IsQuit);
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void NewGuestPlaysTheTutorialPicksANicknameAndReachesTheLobby()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            // "guest-phone" is the device id; the guest account made from it is looked up below as
            // "3:guest-phone".
            GameHost xHost = TestHosts.Start(TestHosts.StartURL(xServer), "guest-phone");
            TestHosts.WaitFor(xHost, "[btn_guest]");
            xHost.Execute("click btn_guest");
            TestHosts.WaitFor(xHost, "screen: UITestGame");

            // Each call waits for its own guide prompt, so the three shots follow the tutorial's
            // three requests in order; the next button is waited for with a 30 limit as it comes
            // only after the last shot plays out.
            TutorialShot(xHost);
            TutorialShot(xHost);
            TutorialShot(xHost);
            TestHosts.WaitFor(xHost, "[btn_tutorial_next]", 30f);
            xHost.Execute("click btn_tutorial_next");
            TestHosts.WaitFor(xHost, "popup: UIPopupNickName");
            xHost.Execute("type nickname_input_field Sharpshooter");
            xHost.Execute("click btn_nickname_ok");
            string strShow = TestHosts.WaitFor(xHost, "screen: UILobby");

            Assert.Contains("popup: -", strShow);
            Assert.Contains("[btn_tutorial_championshop]", strShow);
            Assert.Contains("txt_maininfo_nickname: Sharpshooter", strShow);
            UserState xUser = TestHosts.User(xServer, "3:guest-phone");
            // The step report has no reply that shows on screen, so the game is stepped until the
            // server's record reaches 1.
            TestHosts.WaitUntil(xHost, () => xUser.Data.tutorial_step == 1, "tutorial step 1 on the server");
            Assert.Equal("Sharpshooter", xUser.Data.nickname);
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void ReturningPlayerStartsStraightIntoTheLobby()
    {
        GameServer xServer = TestHosts.StartServer();
        // Both starts below use this directory, so the second start sees what the first saved.
        string strData = Directory.CreateTempSubdirectory("game-test-").FullName;
        try
        {
            GameHost xHost = TestHosts.Start(TestHosts.StartURL(xServer), "my-phone", strData);
            TestHosts.WaitFor(xHost, "[btn_guest]");
            xHost.Execute("click btn_guest");
            TestHosts.WaitFor(xHost, "screen: UITestGame");
            // The user record is changed under SyncRoot; 12345 gold is checked later as "12,345",
            // and roulette_tick is set 3600 seconds past the current time.
            lock (xServer.SyncRoot)
            {
                UserState xUser = xServer.Users["3:my-phone"];
                xUser.Data.nickname = "Returner";
                xUser.Data.tutorial_step = 4;
                xUser.Data.user_gold = 12345;
                xUser.Data.roulette_tick = (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 3600;
            }

            // The second start on the same device and directory offers btn_start in place of the
            // guest button and, with the record edited above, goes straight to the lobby.
            xHost = TestHosts.Start(TestHosts.StartURL(xServer), "my-phone", strData);
            TestHosts.WaitFor(xHost, "[btn_start]");
            xHost.Execute("click btn_start");
            string strShow = TestHosts.WaitFor(xHost, "screen: UILobby");

            Assert.Contains("txt_maininfo_nickname: Returner", strShow);
            // The lobby formats gold with a thousands separator.
            Assert.Contains("txt_maininfo_gold: 12,345", strShow);
            Assert.Contains("txt_maininfo_level: ", strShow);
            Assert.Contains("txt_maininfo_dia: ", strShow);
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void GoogleSignInLogsInWithLoginType2AndGameCenterThroughTheSavedStart()
    {
        GameServer xServer = TestHosts.StartServer();
        string strData = Directory.CreateTempSubdirectory("game-test-").FullName;
        try
        {
            GameHost xHost = TestHosts.Start(TestHosts.StartURL(xServer), "g-phone", strData);
            TestHosts.WaitFor(xHost, "[btn_google]");
            xHost.Execute("click btn_google");
            TestHosts.WaitFor(xHost, "screen: UITestGame");
            // The Google button makes an account keyed by login type 2 and the platform's test
            // player id.
            Assert.Equal(2, TestHosts.User(xServer, "2:" + Social.TestPlayerId).Data.login_type);

            // Game Center has no button on this platform: a device whose saved login is Game Center starts through it.
            T_SHOOTINGCHAMPION_LOCALDATA xLocal = new T_SHOOTINGCHAMPION_LOCALDATA();
            // Only nLoginType is set on a fresh local-data object, and the next start on the same
            // data directory reads it and offers btn_start.
            xLocal.nLoginType = 4;
            ES2.Save(xLocal, SCDEFINE.SAVE_DATA_FILE_NAME);
            xHost = TestHosts.Start(TestHosts.StartURL(xServer), "g-phone", strData);
            TestHosts.WaitFor(xHost, "[btn_start]");
            xHost.Execute("click btn_start");
            TestHosts.WaitFor(xHost, "screen: UITestGame");
            Assert.Equal(4, TestHosts.User(xServer, "4:" + Social.TestPlayerId).Data.login_type);
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void FacebookLoginSendsLoginType1AndTheFriends()
    {
        GameServer xServer = TestHosts.StartServer();
        // The friend is added to the SDK's test list before the host starts; the finally block
        // clears the list and logs out, so later tests start with no Facebook session or friends.
        Facebook.Unity.FB.TestFriends.Add(new System.Collections.Generic.KeyValuePair<string, string>("fb-friend-1", "Ann"));
        try
        {
            GameHost xHost = TestHosts.Start(TestHosts.StartURL(xServer), "fb-phone");
            TestHosts.WaitFor(xHost, "[btn_facebook]");
            xHost.Execute("click btn_facebook");
            TestHosts.WaitFor(xHost, "screen: UITestGame");
            // The friend list is checked only once the friend-add request shows in the log.
            TestHosts.WaitLog(xHost, "SCGift/SCFacebookFriendAdd");

            // The Facebook account is keyed by login type 1 and the SDK's test user id.
            Assert.Equal(1, TestHosts.User(xServer, "1:" + Facebook.Unity.FB.TestUserId).Data.login_type);
            Assert.Contains(SCSingleton<MainApp>.instance.GAMEDATA.SC_FACEBOOKFRIEND, f => f.strID == "fb-friend-1");
        }
        finally
        {
            Facebook.Unity.FB.TestFriends.Clear();
            Facebook.Unity.FB.LogOut();
            xServer.Stop();
        }
    }

    [Fact]
    public void LocalSettingsLoadAtLoginAndTheLoginTypeIsSaved()
    {
        GameServer xServer = TestHosts.StartServer();
        string strData = Directory.CreateTempSubdirectory("game-test-").FullName;
        try
        {
            // persistentDataPath is pointed at the temp directory before ES2.Save, so the settings
            // are written where the host started with strData reads them.
            UnityEngine.Application.persistentDataPath = strData;
            T_SHOOTINGCHAMPION_LOCALDATA xLocal = new T_SHOOTINGCHAMPION_LOCALDATA();
            xLocal.fBgmVolume = 0.25f;
            xLocal.nLanguage = 1;
            ES2.Save(xLocal, SCDEFINE.SAVE_DATA_FILE_NAME);

            GameHost xHost = TestHosts.Start(TestHosts.StartURL(xServer), "s-phone", strData);
            TestHosts.WaitFor(xHost, "[btn_guest]");
            Assert.Contains("LiveOps notice", TestHosts.Log.ToString());
            // The saved fBgmVolume of 0.25 shows up as the volume of the audio manager's first
            // AudioSource, and the saved language as nLanguage in the game data.
            Assert.Equal(0.25f, SCSingleton<AudioManager>.instance.GetComponents<AudioSource>()[0].volume);
            Assert.Equal(1, SCSingleton<MainApp>.instance.GAMEDATA.SC_LOCALDATA.nLanguage);

            xHost.Execute("click btn_guest");
            TestHosts.WaitFor(xHost, "screen: UITestGame");
            // After the guest login the saved file holds login type 3 and still has 0.25 volume,
            // so writing the login type did not reset the other settings.
            T_SHOOTINGCHAMPION_LOCALDATA xSaved = ES2.Load<T_SHOOTINGCHAMPION_LOCALDATA>(SCDEFINE.SAVE_DATA_FILE_NAME);
            Assert.Equal(3, xSaved.nLoginType);
            Assert.Equal(0.25f, xSaved.fBgmVolume);
        }
        finally { xServer.Stop(); }
    }
}
