using System.IO;
using System.Linq;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>The login chain against the server stand-in (shared/notes/protocol.md "Login chain").</summary>
public class LoginTests
{
    private static UserState User(GameServer xServer, string strKey)
    {
        lock (xServer.SyncRoot) return xServer.Users[strKey];
    }

    /// <summary>Puts the finger down when the tutorial asks for a shot, holds it while the scope rises, and fires.</summary>
    private static void TutorialShot(GameHost xHost)
    {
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

            Assert.Contains("[btn_guest]", strShow);
            Assert.DoesNotContain("[btn_start]", strShow);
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
        xServer.ServerState = nState;
        try
        {
            GameHost xHost = TestHosts.Start(TestHosts.StartURL(xServer));
            string strShow = TestHosts.WaitFor(xHost, "popup: UIPopupBasic");

            Assert.Contains(strTitle, strShow);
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
            GameHost xHost = TestHosts.Start(TestHosts.StartURL(xServer), "guest-phone");
            TestHosts.WaitFor(xHost, "[btn_guest]");
            xHost.Execute("click btn_guest");
            TestHosts.WaitFor(xHost, "screen: UITestGame");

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
            UserState xUser = User(xServer, "3:guest-phone");
            Assert.Equal("Sharpshooter", xUser.Data.nickname);
            Assert.Equal(1, xUser.Data.tutorial_step);
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void ReturningPlayerStartsStraightIntoTheLobby()
    {
        GameServer xServer = TestHosts.StartServer();
        string strData = Directory.CreateTempSubdirectory("game-test-").FullName;
        try
        {
            GameHost xHost = TestHosts.Start(TestHosts.StartURL(xServer), "my-phone", strData);
            TestHosts.WaitFor(xHost, "[btn_guest]");
            xHost.Execute("click btn_guest");
            TestHosts.WaitFor(xHost, "screen: UITestGame");
            lock (xServer.SyncRoot)
            {
                UserState xUser = xServer.Users["3:my-phone"];
                xUser.Data.nickname = "Returner";
                xUser.Data.tutorial_step = 4;
                xUser.Data.user_gold = 12345;
                xUser.Data.roulette_tick = (int)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 3600;
            }

            xHost = TestHosts.Start(TestHosts.StartURL(xServer), "my-phone", strData);
            TestHosts.WaitFor(xHost, "[btn_start]");
            xHost.Execute("click btn_start");
            string strShow = TestHosts.WaitFor(xHost, "screen: UILobby");

            Assert.Contains("txt_maininfo_nickname: Returner", strShow);
            Assert.Contains("txt_maininfo_gold: 12,345", strShow);
            Assert.Contains("txt_maininfo_level: ", strShow);
            Assert.Contains("txt_maininfo_dia: ", strShow);
        }
        finally { xServer.Stop(); }
    }
}
