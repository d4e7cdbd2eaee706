using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using StandInServer;

/// <summary>Starts hosts and servers the way the README's start commands do, with fresh data folders.</summary>
public static class TestHosts
{
    /// <summary>What the game logged since the last Start.</summary>
    public static StringWriter Log = new StringWriter();

    public static GameHost Start(string strURL, string strDeviceID = "test-device", string strDataFolder = null, string strScene = "MainApp", float fSpeed = 4f)
    {
        HostSettings xSettings = new HostSettings();
        xSettings.strScene = strScene;
        xSettings.strStartURL = strURL;
        xSettings.strDeviceID = strDeviceID;
        xSettings.strDataFolder = strDataFolder ?? Directory.CreateTempSubdirectory("game-test-").FullName;
        xSettings.fSpeed = fSpeed;
        Log = new StringWriter();
        UnityEngine.Engine.LogWriter = TextWriter.Synchronized(Log);
        GameHost xHost = new GameHost(xSettings);
        xHost.Boot();
        return xHost;
    }

    /// <summary>A server stand-in on a free port of this machine.</summary>
    public static GameServer StartServer()
    {
        TcpListener xProbe = new TcpListener(IPAddress.Loopback, 0);
        xProbe.Start();
        int nPort = ((IPEndPoint)xProbe.LocalEndpoint).Port;
        xProbe.Stop();
        GameServer xServer = new GameServer();
        xServer.Start(nPort);
        return xServer;
    }

    /// <summary>The server's account by "login_type:user_id".</summary>
    public static UserState User(GameServer xServer, string strKey)
    {
        lock (xServer.SyncRoot) return xServer.Users[strKey];
    }

    /// <summary>
    /// The account strKey ("login_type:user_id") made or found on the server as a login does it, with
    /// strNickname, past the tutorial at nTutorialStep and its free roulette spin an hour off, then set up by fnSetup.
    /// </summary>
    public static UserState Account(GameServer xServer, string strKey, string strDevice, string strNickname, int nTutorialStep, Action<UserState> fnSetup)
    {
        lock (xServer.SyncRoot)
        {
            int nStatus;
            xServer.Handle("/core/SCLogin/SCLoginToServer", new Dictionary<string, string> { { "login_type", strKey.Substring(0, 1) }, { "user_id", strKey.Substring(2) }, { "device", strDevice } }, out nStatus);
            UserState xUser = xServer.Users[strKey];
            xUser.Data.nickname = strNickname;
            xUser.Data.tutorial_step = nTutorialStep;
            xUser.Data.roulette_tick = xServer.Now + 3600;
            if (fnSetup != null) fnSetup(xUser);
            return xUser;
        }
    }

    public static string StartURL(GameServer xServer) { return xServer.BaseUrl.TrimEnd('/'); }

    /// <summary>Runs the game until `show` contains strText; fails after fSeconds of game time.</summary>
    public static string WaitFor(GameHost xHost, string strText, float fSeconds = 20f)
    {
        string strShow = string.Empty;
        for (float fWaited = 0; fWaited < fSeconds; fWaited += 0.25f)
        {
            strShow = xHost.Show();
            if (strShow.Contains(strText)) return strShow;
            xHost.Wait(0.25f);
        }
        throw new Exception("no \"" + strText + "\" on screen after " + fSeconds + " s:\n" + strShow);
    }

    /// <summary>Runs the game until fnDone holds; fails after fSeconds of game time.</summary>
    public static void WaitUntil(GameHost xHost, Func<bool> fnDone, string strWhat, float fSeconds = 20f)
    {
        for (float fWaited = 0; fWaited < fSeconds; fWaited += 0.25f)
        {
            if (fnDone()) return;
            xHost.Wait(0.25f);
        }
        throw new Exception("not " + strWhat + " after " + fSeconds + " s:\n" + xHost.Show());
    }

    /// <summary>Runs the game until the log contains strText; fails after fSeconds of game time.</summary>
    public static void WaitLog(GameHost xHost, string strText, float fSeconds = 20f)
    {
        WaitUntil(xHost, () => Log.ToString().Contains(strText), "\"" + strText + "\" in the log", fSeconds);
    }
}
