using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The ad sample scene and the DraraVo wrappers, with the AndroidJava stand-in logging each Java call.</summary>
public class AdSampleTests
{
    /// <summary>
    /// AndroidJavaObject.Created is static and shared by every test, so it is cleared before the
    /// scene starts. Without this, the count of five would also include objects left from earlier
    /// tests.
    /// </summary>
    private static GameHost StartScene()
    {
        AndroidJavaObject.Created.Clear();
        return TestHosts.Start("http://127.0.0.1:9", strScene: "SolmemexDASampleScene");
    }

    [Fact]
    public void SceneStartsThePluginAndTheFiveAdsAndShowsSixButtons()
    {
        GameHost xHost = StartScene();
        string strLog = TestHosts.Log.ToString();

        Assert.Contains("DraraVoUnity.init()", strLog);
        // Counts the Java objects built with at least one AndroidJavaProxy among their constructor
        // arguments; the scene must create exactly five.
        Assert.Equal(5, AndroidJavaObject.Created.Count(o => o.Arguments.OfType<AndroidJavaProxy>().Any()));
        string strShow = xHost.Show();
        foreach (string strButton in new[] { "showBanner", "showInterstitial", "showPopupAd", "showOneSpotAd", "LoadNativeAd", "ClickNativeAd" })
            Assert.Contains("[" + strButton + "]", strShow);
    }

    [Theory]
    [InlineData("showBanner", "DraraVoUnityBanner.startBannerAd(YOUR_BANNER_SPOTKEY)")]
    [InlineData("showInterstitial", "DraraVoUnityInterstitial.showInterstitialAd(YOUR_INTERSTITIAL_SPOTKEY)")]
    [InlineData("showPopupAd", "DraraVoUnityPopupAd.showPopupAd(YOUR_POPUP_SPOTKEY)")]
    [InlineData("showOneSpotAd", "DraraVoUnityOneSpot.showOneSpotAd(YOUR_ONESPOT_SPOTKEY)")]
    [InlineData("LoadNativeAd", "SolmemexNativeAdUnity.loadAd()")]
    [InlineData("ClickNativeAd", "SolmemexNativeAdUnity.clickAction()")]
    public void EachButtonReachesItsJavaCall(string strButton, string strJavaCall)
    {
        GameHost xHost = StartScene();
        // A click uses the same name that Show prints in brackets, so the names checked in the
        // first test are the ones clickable here.
        xHost.Execute("click " + strButton);

        Assert.Contains(strJavaCall, TestHosts.Log.ToString());
    }

    [Fact]
    public void SdkCallbacksReachTheSceneHandlers()
    {
        StartScene();
        // The listeners are taken from the constructor arguments the scene handed to Java, and
        // picked by class name; First throws if one is missing, which fails the test.
        AndroidJavaProxy[] arrProxies = AndroidJavaObject.Created.SelectMany(o => o.Arguments).OfType<AndroidJavaProxy>().ToArray();
        AndroidJavaProxy xBanner = arrProxies.First(p => p.GetType().Name == "BannerEventCallbackListener");
        AndroidJavaProxy xInterstitial = arrProxies.First(p => p.GetType().Name == "InterstitialEventCallbackListener");
        AndroidJavaProxy xPopup = arrProxies.First(p => p.GetType().Name == "PopupAdEventCallbackListener");

        xBanner.Invoke("AdLoadSuccess", new object[0]);
        // Calling Invoke plays the Java SDK calling back into C#. The 3 and "no fill" given here
        // are the errorCode and message expected in the log line below.
        xInterstitial.Invoke("AdLoadFailed", new object[] { 3, "no fill" });
        xPopup.Invoke("AdClose", new object[0]);

        string strLog = TestHosts.Log.ToString();
        Assert.Contains("OnBannerAdReceiveSuccess event received.", strLog);
        Assert.Contains("OnInterstitialReceiveFailed event received. > errorCode : 3, erroMessage : no fill", strLog);
        Assert.Contains("OnPopupAdClosed event received.", strLog);
    }

    [Fact]
    public void PauseResumeBackAndQuitDriveTheAds()
    {
        GameHost xHost = StartScene();
        xHost.Execute("pause");
        xHost.Execute("resume");
        xHost.Execute("key escape");
        xHost.Execute("quit");

        string strLog = TestHosts.Log.ToString();
        // IndexOf returns -1 when the pause call is absent, so nPause > 0 requires it. The search
        // for startBannerAd begins at nPause, so the start logged at scene boot does not count;
        // the banner has to be started again after the pause.
        int nPause = strLog.IndexOf("DraraVoUnityBanner.pauseBannerAd(YOUR_BANNER_SPOTKEY)");
        Assert.True(nPause > 0);
        Assert.True(strLog.IndexOf("DraraVoUnityBanner.startBannerAd(YOUR_BANNER_SPOTKEY)", nPause) > nPause);
        Assert.Contains("DraraVoUnity.showEndingAd(YOUR_ENDING_SPOTKEY)", strLog);
        Assert.Contains("DraraVoUnity.destroy()", strLog);
        Assert.True(xHost.IsQuit);
    }
}
