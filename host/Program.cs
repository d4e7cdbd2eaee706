// Starts the host: reads commands from standard input between frames and prints what `show` shows.
using System;
using System.Collections.Concurrent;
using System.Threading;

/// <summary>
/// Runs the game on the main thread while a background thread reads standard input lines into a
/// blocking queue, marking the queue complete when input ends. Main boots the game before starting
/// the reader, then loops until quit. A queued line is echoed and executed, and an
/// ArgumentException is printed instead of ending the run. When no line arrives within 16 ms, a
/// plain frame runs. Once input has ended and the queue is empty, the loop stops and the engine is
/// shut down.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        HostSettings xSettings = HostSettings.Parse(args);
        GameHost xHost = new GameHost(xSettings);
        BlockingCollection<string> xLines = new BlockingCollection<string>();
        Thread xReader = new Thread(() =>
        {
            string strLine;
            while ((strLine = Console.In.ReadLine()) != null) xLines.Add(strLine);
            xLines.CompleteAdding();
        }) { IsBackground = true };

        xHost.Boot();
        xReader.Start();
        while (!xHost.IsQuit)
        {
            if (xLines.TryTake(out string strCommand, (int)(GameHost.FRAME_SECONDS * 1000)))
            {
                Console.WriteLine("> " + strCommand);
                try
                {
                    Console.Write(xHost.Execute(strCommand));
                }
                catch (ArgumentException e)
                {
                    Console.WriteLine(e.Message);
                }
            }
            else if (xLines.IsCompleted)
            {
                break;
            }
            else
            {
                xHost.Frame();
            }
        }
        UnityEngine.Engine.Quit();
        Console.WriteLine("host: ended");
        return 0;
    }
}
