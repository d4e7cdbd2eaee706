using System.Globalization;
using System.IO;
using StandInServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BootTests
{
    /// <summary>Boots through MainApp as the host does, with nothing listening at the start URL.</summary>
    [Fact]
    public void BootWithNoServerShowsIntroAndNetworkError()
    {
        GameHost xHost = TestHosts.Start("http://127.0.0.1:9");
        string strShow = TestHosts.WaitFor(xHost, "txt_background_error_desc: ");

        Assert.Contains("screen: UIIntro", strShow);
        Assert.Contains("label_version: SHOOTINGCHAMPION_LIVE_DORRENIX", strShow);
        Assert.Contains("txt_background_error_desc: Network error.", strShow);

        xHost.Execute("key backspace");
        Assert.True(xHost.IsQuit);
    }

    /// <summary>The spec tables write decimals with a period; a device whose culture uses a comma reads them the same.</summary>
    [Fact]
    public void SpecTablesReadTheSameUnderACommaDecimalCulture()
    {
        CultureInfo xCulture = CultureInfo.CurrentCulture;
        GameServer xServer = TestHosts.StartServer();
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            GameHost xHost = TestHosts.Start(TestHosts.StartURL(xServer));
            TestHosts.WaitFor(xHost, "[btn_guest]");
            Assert.Equal(0.8f, (SCSingleton<SpecManager>.instance.GetSpecData("SPEC_SCSINGLETARGET", 510000002) as SPEC_SCSINGLETARGET).fScale);
        }
        finally
        {
            CultureInfo.CurrentCulture = xCulture;
            xServer.Stop();
        }
    }
}
