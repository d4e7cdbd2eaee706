/*
 * Each test starts a GameServer and boots the game against it, waiting for the login screen's
 * btn_guest. Only then does it make the server fail the guest login call, so every boot request is
 * still answered normally. It then checks three things: the error shown, the client error log that
 * reaches the server, and whether closing the error quits. The server is stopped in finally, so a
 * failed assertion does not leave it running for the next test.
 */
using StandInServer;
using Xunit;

/// <summary>What the game shows when the server refuses, answers badly or does not answer (the guest login's reply).</summary>
public class ErrorPathTests
{
    /// <summary>Whether the client error log the overlay posts (with the device as user) has reached the server.</summary>
    private static bool Logged(GameServer xServer, string strText)
    {
        // The server adds to ErrorLogs while the test reads it, so the read holds the server's
        // SyncRoot lock. The "test-device: " prefix is the device user the overlay posts under.
        lock (xServer.SyncRoot) return xServer.ErrorLogs.Exists(x => x.StartsWith("test-device: ") && x.Contains(strText));
    }

    [Theory]
    [InlineData("{\"PINDEX\":100002,\"Result\":1,\"CODE\":1002,\"Data\":{}}", "txt_background_error_desc: Not enough gold.", false)]
    [InlineData("{\"PINDEX\":100002,\"Result\":1,\"CODE\":1001,\"Data\":{}}", "txt_background_error_desc: Your session has expired. Please start the game again.", true)]
    [InlineData("{\"PINDEX\":100002,\"Result\":1,\"CODE\":4242,\"Data\":{}}", "txt_background_error_desc: Error Code4242", true)]
    [InlineData("\"busy\"", "txt_background_error_desc: Web Error", true)]
    [InlineData("<html>busy</html>", "txt_background_error_desc: Web Error", true)]
    public void ErrorReplyShowsTheOverlayPostsTheLogAndQuitsWhenItSays(string strReply, string strText, bool bQuits)
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = TestHosts.Start(TestHosts.StartURL(xServer));
            TestHosts.WaitFor(xHost, "[btn_guest]");
            // FaultCommand limits BadReply to the SCLogin/SCLoginToServer call, so other requests
            // still get normal answers.
            xServer.FaultCommand = "SCLogin/SCLoginToServer";
            xServer.BadReply = strReply;
            xHost.Execute("click btn_guest");
            string strShow = TestHosts.WaitFor(xHost, strText);

            Assert.Contains("txt_background_error_title: ERROR", strShow);
            Assert.Contains("screen: UILogin", strShow);
            string strURL = "Error URL : " + xServer.BaseUrl + "core/SCLogin/SCLoginToServer";
            // The log post can arrive after the overlay is already shown, so the test polls up to
            // 40 times with waits of 0.25, a quarter-second step each time, before the final
            // assert.
            for (int i = 0; i < 40 && !Logged(xServer, strURL); i++)
                xHost.Execute("wait 0.25");
            Assert.True(Logged(xServer, strURL));
            xHost.Execute("click btn_background_error_close");
            // Among these cases only CODE 1002 leaves the game running after close; the
            // session-expired code, the unknown code and both non-JSON replies quit.
            Assert.Equal(bQuits, xHost.IsQuit);
            if (!bQuits)
                Assert.DoesNotContain("txt_background_error_desc", xHost.Show());
        }
        finally { xServer.Stop(); }
    }

    [Fact]
    public void NoReplyWithinTwentySecondsShowsTheTimeOutPopup()
    {
        GameServer xServer = TestHosts.StartServer();
        try
        {
            GameHost xHost = TestHosts.Start(TestHosts.StartURL(xServer), fSpeed: 20f);
            TestHosts.WaitFor(xHost, "[btn_guest]");
            xServer.NoReply = true;
            xHost.Execute("click btn_guest");
            // After 19 seconds with no reply, no popup may be up yet ("popup: -"). The time-out
            // popup must then appear within the WaitFor limit of 5, which brackets the
            // twenty-second limit from both sides.
            xHost.Execute("wait 19");
            Assert.Contains("popup: -", xHost.Show());
            string strShow = TestHosts.WaitFor(xHost, "popup: UIPopupBasic", 5f);

            Assert.Contains("txt_basic_title: WEB ERROR", strShow);
            Assert.Contains("txt_basic_desc: Time Out", strShow);
            xHost.Execute("click btn_basic_confirm");
            // Confirming the time-out popup quits the game rather than retrying the login.
            Assert.True(xHost.IsQuit);
        }
        finally { xServer.Stop(); }
    }
}
