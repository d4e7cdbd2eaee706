// Stand-in for the game's own web server (not part of this repo): a plain stand-in. The console
// program: GameServer [--port N | N] [--state 0|1|2] [--data FOLDER] [--event-flag N] [--new-season]
// [--pending-reward RANK] [--daily-shop] [--level N] (the server's flags of the same names) [--bad-reply BODY]
// [--no-reply] [--fault-command GROUP/COMMAND]. --bad-reply answers the command (else every command) with BODY,
// --no-reply answers it not at all: the client's error paths. It serves
// http://127.0.0.1:N/ (default 5050) until it is stopped (Ctrl+C or kill). Point the game at it with --url http://127.0.0.1:N (no trailing slash).
using System;
using System.Threading;

namespace StandInServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int nPort = 5050;
            int nState = 0;
            string strData = null;
            var listFlags = new System.Collections.Generic.List<Action<GameServer>>();
            for (int i = 0; i < args.Length; i++)
            {
                string strArg = args[i];
                string strNext = i + 1 < args.Length ? args[i + 1] : null;
                if (strArg == "--port" && strNext != null) { nPort = int.Parse(strNext); i++; }
                else if (strArg == "--state" && strNext != null) { nState = int.Parse(strNext); i++; }
                else if (strArg == "--data" && strNext != null) { strData = strNext; i++; }
                else if (strArg == "--event-flag" && strNext != null) { int n = int.Parse(strNext); listFlags.Add(x => x.EventFlag = n); i++; }
                else if (strArg == "--new-season") { listFlags.Add(x => x.NewSeason = true); }
                else if (strArg == "--pending-reward" && strNext != null) { int n = int.Parse(strNext); listFlags.Add(x => { x.PendingReward = true; x.PendingRewardRank = n; }); i++; }
                else if (strArg == "--daily-shop") { listFlags.Add(x => x.DailyShop = true); }
                else if (strArg == "--level" && strNext != null) { int n = int.Parse(strNext); listFlags.Add(x => x.NewUserLevel = n); i++; }
                else if (strArg == "--bad-reply" && strNext != null) { string str = strNext; listFlags.Add(x => x.BadReply = str); i++; }
                else if (strArg == "--no-reply") { listFlags.Add(x => x.NoReply = true); }
                else if (strArg == "--fault-command" && strNext != null) { string str = strNext; listFlags.Add(x => x.FaultCommand = str); i++; }
                else if (int.TryParse(strArg, out int nValue)) { nPort = nValue; }
                else
                {
                    Console.Error.WriteLine("usage: GameServer [--port N | N] [--state 0|1|2] [--data FOLDER] [--event-flag N] [--new-season] [--pending-reward RANK] [--daily-shop] [--level N] [--bad-reply BODY] [--no-reply] [--fault-command GROUP/COMMAND]");
                    return 2;
                }
            }
            var xServer = new GameServer(strData) { ServerState = nState };
            foreach (Action<GameServer> fnFlag in listFlags)
                fnFlag(xServer);
            xServer.Start(nPort);
            Console.WriteLine("GameServer on {0} (start URL {1}), tables from {2}", xServer.BaseUrl, xServer.BaseUrl.TrimEnd('/'), xServer.Specs.Folder);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
