using System.IO;

/// <summary>Starts a host the way the README's start command does, with a fresh data folder.</summary>
public static class TestHosts
{
    public static GameHost Start(string strURL, string strDeviceID = "test-device", string strDataFolder = null)
    {
        HostSettings xSettings = new HostSettings();
        xSettings.strStartURL = strURL;
        xSettings.strDeviceID = strDeviceID;
        xSettings.strDataFolder = strDataFolder ?? Directory.CreateTempSubdirectory("game-test-").FullName;
        UnityEngine.Engine.LogWriter = TextWriter.Null;
        GameHost xHost = new GameHost(xSettings);
        xHost.Boot();
        return xHost;
    }
}
