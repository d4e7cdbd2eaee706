using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BootTests
{
    /// <summary>Boots through MainApp as the host does, with nothing listening at the start URL.</summary>
    [Fact]
    public void BootWithNoServerShowsIntroAndNetworkError()
    {
        GameHost xHost = TestHosts.Start("http://127.0.0.1:9");
        string strShow = TestHosts.WaitFor(xHost, "txt_background_error_desc: Network error.", 5f);

        Assert.Contains("screen: UIIntro", strShow);
        Assert.Contains("label_version: SHOOTINGCHAMPION_LIVE_DORRENIX", strShow);
        Assert.Contains("txt_background_error_desc: Network error.", strShow);

        xHost.Execute("key backspace");
        Assert.True(xHost.IsQuit);
    }
}
