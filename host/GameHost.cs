// The console host: it does Unity's part for the game. It creates the boot scene's objects (a
// GameController with its settings, then MainApp, or the ad sample scene), runs the frame loop and
// turns typed commands into input:
//   click NAME | type NAME TEXT | slide NAME VALUE | touch began|moved|stationary|ended X Y
//   key escape|backspace | pause | resume | wait SECONDS | show | quit
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// Runs the game as a console program. HostSettings turns option-value argument pairs into the
/// start address, device id, data folder, scene and speed. GameHost's Boot resets the engine and
/// ads, sets the device and data path, and builds the chosen scene. Frame then advances the engine
/// by real elapsed time, and Execute turns one command into input on the widgets under UIManager
/// before running a frame. Show prints the visible UI as text. Boot, Frame, Wait and Execute share
/// one stopwatch and the last-frame time, so Boot must run first.
/// </summary>
public class HostSettings
{
    public string strStartURL = "http://127.0.0.1:5050";
    public string strDeviceID = "device-0001";
    public string strDataFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-data");
    public string strScene = "MainApp";
    public float fSpeed = 1f;

    /// <summary>Reads --url, --device, --data, --scene and --speed.</summary>
    public static HostSettings Parse(string[] args)
    {
        HostSettings xSettings = new HostSettings();
        // Options are read in pairs, so a final option with no value is skipped silently: "--speed
        // 2 --data" sets the speed to 2 and ignores "--data".
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--url": xSettings.strStartURL = args[i + 1]; break;
                case "--device": xSettings.strDeviceID = args[i + 1]; break;
                case "--data": xSettings.strDataFolder = args[i + 1]; break;
                case "--scene": xSettings.strScene = args[i + 1]; break;
                // The invariant culture makes "1.5" parse the same on every locale; a non-number
                // throws FormatException.
                case "--speed": xSettings.fSpeed = float.Parse(args[i + 1], CultureInfo.InvariantCulture); break;
                // Parse runs before Main's try block, so an unknown option ends the program.
                default: throw new ArgumentException("unknown option " + args[i]);
            }
        }
        return xSettings;
    }
}

public class GameHost
{
    /// <summary>
    /// This is both the sleep in Wait and the input poll timeout in Program: 1000 / 60 is 16.67,
    /// which the int cast makes 16 ms.
    /// </summary>
    public const float FRAME_SECONDS = 1f / 60f;

    private readonly HostSettings m_xSettings;
    private readonly Stopwatch m_xClock = new Stopwatch();
    /// <summary>
    /// Stopwatch time, in seconds, of the previous Frame; Frame subtracts it to get each step's
    /// delta.
    /// </summary>
    private double m_dLastFrame;

    public GameHost(HostSettings xSettings)
    {
        m_xSettings = xSettings;
    }

    public bool IsQuit { get { return Engine.QuitRequested; } }

    /// <summary>Creates the boot scene's objects, as the scene file would, and runs the first frame.</summary>
    public void Boot()
    {
        // Static engine and ad state is cleared first, so the scene built below starts from
        // nothing.
        Engine.Reset();
        AdColony.Ads.Reset();
        // The device id and data path are set before any component is created, so the game's first
        // callbacks already see them.
        SystemInfo.deviceUniqueIdentifier = m_xSettings.strDeviceID;
        Application.persistentDataPath = m_xSettings.strDataFolder;
        System.IO.Directory.CreateDirectory(m_xSettings.strDataFolder);

        if (m_xSettings.strScene == "SolmemexDASampleScene")
        {
            new GameObject("SolmemexDASampleScene").AddComponent<SolmemexDASampleScene>();
        }
        else
        {
            // Inspector values are in place before Awake, as in a scene.
            GameObject xController = new GameObject("GameController");
            xController.SetActive(false);
            GameController xGameController = xController.AddComponent<GameController>();
            xGameController.strStartURL = m_xSettings.strStartURL;
            xController.SetActive(true);
            new GameObject("MainApp").AddComponent<MainApp>();
        }
        // The clock and the last-frame time restart together, so the first Frame steps by almost
        // zero.
        m_xClock.Restart();
        m_dLastFrame = 0;
        Frame();
    }

    /// <summary>Runs one frame with the real time passed since the last one (times the speed setting).</summary>
    public void Frame()
    {
        double dNow = m_xClock.Elapsed.TotalSeconds;
        // The step is capped at 0.1 s, so a long stall becomes one short step: 0.5 s since the
        // last frame steps by 0.1, and at speed 2 by 0.2.
        float fDelta = (float)Math.Min(dNow - m_dLastFrame, 0.1);
        m_dLastFrame = dNow;
        Engine.Step(fDelta * m_xSettings.fSpeed);
    }

    /// <summary>Runs frames at real time for fSeconds of game time.</summary>
    public void Wait(float fSeconds)
    {
        // Game seconds become real seconds by dividing by the speed: "wait 3" at speed 2 runs
        // frames for 1.5 real seconds.
        double dEnd = m_xClock.Elapsed.TotalSeconds + fSeconds / m_xSettings.fSpeed;
        while (!IsQuit && m_xClock.Elapsed.TotalSeconds < dEnd)
        {
            // Frame measures the real time since the previous frame, so a sleep that runs long or
            // short does not make game time drift.
            Thread.Sleep((int)(FRAME_SECONDS * 1000));
            Frame();
        }
    }

    /// <summary>Runs one command line; returns what it prints.</summary>
    public string Execute(string strLine)
    {
        // Runs of spaces collapse, so "type name a  b" sets the text to "a b".
        string[] arrWords = strLine.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // A blank line prints nothing and runs no frame.
        if (arrWords.Length == 0) return string.Empty;
        string strResult = string.Empty;
        switch (arrWords[0])
        {
            case "click":
                strResult = Click(Arg(arrWords, 1));
                break;
            case "type":
                {
                    UIInput xInput = Find(Arg(arrWords, 1))?.GetComponent<UIInput>();
                    // Arg has already thrown if the name is missing, so arrWords[1] exists here.
                    if (xInput == null) return "no input " + arrWords[1] + "\n";
                    xInput.value = string.Join(" ", arrWords.Skip(2));
                    break;
                }
            case "slide":
                {
                    UISlider xSlider = Find(Arg(arrWords, 1))?.GetComponent<UISlider>();
                    if (xSlider == null) return "no slider " + arrWords[1] + "\n";
                    xSlider.value = float.Parse(Arg(arrWords, 2), CultureInfo.InvariantCulture);
                    // Setting the value does not call the drag handler, so it is called here as if
                    // a drag had just ended.
                    if (xSlider.onDragFinished != null) RunHandler(() => xSlider.onDragFinished());
                    break;
                }
            case "touch":
                {
                    // Enum.Parse ignores case here, and an unknown phase throws ArgumentException,
                    // which Program prints as an error.
                    TouchPhase ePhase = (TouchPhase)Enum.Parse(typeof(TouchPhase), Arg(arrWords, 1), true);
                    Input.SetTouch(ePhase, new Vector2(float.Parse(Arg(arrWords, 2), CultureInfo.InvariantCulture), float.Parse(Arg(arrWords, 3), CultureInfo.InvariantCulture)));
                    break;
                }
            case "key":
                // Any word other than "escape" presses Backspace.
                Input.PressKey(Arg(arrWords, 1) == "escape" ? KeyCode.Escape : KeyCode.Backspace);
                break;
            case "pause":
                Engine.Pause(true);
                break;
            case "resume":
                Engine.Pause(false);
                break;
            case "wait":
                Wait(float.Parse(Arg(arrWords, 1), CultureInfo.InvariantCulture));
                // Wait has already run frames, so no extra frame follows.
                return string.Empty;
            case "show":
                // Show reads state only and returns before the frame below, so looking does not
                // advance the game.
                return Show();
            case "quit":
                Application.Quit();
                break;
            default:
                return "unknown command " + arrWords[0] + "\n";
        }
        // Every other command is followed by one frame, so its effect is applied before the next
        // command is read. If that frame asked to quit, the engine is shut down here.
        Frame();
        if (IsQuit) Engine.Quit();
        return strResult;
    }

    private static string Arg(string[] arrWords, int nIndex)
    {
        // A missing argument throws, for example "click: missing argument", which Program prints
        // without stopping.
        if (nIndex >= arrWords.Length) throw new ArgumentException(arrWords[0] + ": missing argument");
        return arrWords[nIndex];
    }

    private string Click(string strName)
    {
        // GUI buttons are tried first; UIButtons are searched only when no GUI button takes the
        // click.
        if (GUI.Click(strName)) return string.Empty;
        // Roots come topmost first, so when two active buttons share a name, the one on the higher
        // panel is clicked.
        UIButton xButton = UIRoots().SelectMany(r => r.GetComponentsInChildren<UIButton>())
            .FirstOrDefault(b => b.name == strName && b.gameObject.activeInHierarchy);
        if (xButton == null) return "no button " + strName + "\n";
        bool bEnabled = true;
        // If Click throws, the assignment never happens and bEnabled stays true, so the exception
        // is logged and nothing is printed.
        RunHandler(() => bEnabled = xButton.Click());
        return bEnabled ? string.Empty : "button " + strName + " is disabled\n";
    }

    /// <summary>Runs the game's handler for an input; as in Unity, an exception it throws is logged and the game goes on.</summary>
    private static void RunHandler(Action xHandler)
    {
        try
        {
            xHandler();
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogException(e);
        }
    }

    /// <summary>
    /// Returns the first object with this name, searching the roots in depth order; null when none
    /// matches.
    /// </summary>
    private GameObject Find(string strName)
    {
        return UIRoots().SelectMany(r => r.GetComponentsInChildren<Transform>())
            .Select(t => t.gameObject).FirstOrDefault(g => g.name == strName);
    }

    /// <summary>The active UI roots under UIManager, topmost panel first.</summary>
    private IEnumerable<GameObject> UIRoots()
    {
        UIManager xManager = UnityEngine.Object.FindObjectOfType<UIManager>();
        // Without a UIManager there are no roots, so Click, Find and Show find nothing.
        if (xManager == null) return new GameObject[0];
        // Roots are sorted by UIPanel depth, highest first, and a root without a panel counts as
        // 0: depths 5, none, 10 give the order 10, 5, 0. LINQ's ordering is stable, so equal
        // depths keep their child order. ToArray fixes the list before callers use it.
        return Enumerable.Range(0, xManager.transform.childCount).Select(i => xManager.transform.GetChild(i).gameObject)
            .Where(g => g.activeInHierarchy)
            .OrderByDescending(g => g.GetComponent<UIPanel>() != null ? g.GetComponent<UIPanel>().depth : 0).ToArray();
    }

    /// <summary>The current screen and popup, then each active UI root's labels, enabled buttons (with their sprite), sliders and sprites.</summary>
    public string Show()
    {
        StringBuilder sb = new StringBuilder();
        UIManager xManager = UnityEngine.Object.FindObjectOfType<UIManager>();
        if (xManager != null)
        {
            UIBase xScreen = xManager.CurrentUI();
            UIBase xPopup = PopupOf(xManager);
            // ReferenceEquals tests for a real null reference and skips any == overload.
            sb.AppendLine("screen: " + (ReferenceEquals(xScreen, null) ? "-" : xScreen.GetType().Name));
            sb.AppendLine("popup: " + (ReferenceEquals(xPopup, null) ? "-" : xPopup.GetType().Name));
        }
        foreach (GameObject xRoot in UIRoots())
        {
            sb.AppendLine("[" + xRoot.name + "]");
            ShowTree(xRoot, sb);
        }
        // The [GUI] section is printed only when there are GUI buttons.
        if (GUI.Buttons.Count > 0)
        {
            sb.AppendLine("[GUI]");
            foreach (string strText in GUI.Buttons) sb.AppendLine("  [" + strText + "]");
        }
        return sb.ToString();
    }

    private static UIBase PopupOf(UIManager xManager)
    {
        // GetCurrentPopup logs when there is none; read the same state without the log.
        TextWriterSwap xSwap = new TextWriterSwap();
        try { return xManager.GetCurrentPopup(); }
        finally { xSwap.Dispose(); }
    }

    private static void ShowTree(GameObject xObject, StringBuilder sb)
    {
        for (int i = 0; i < xObject.transform.childCount; i++)
        {
            GameObject xChild = xObject.transform.GetChild(i).gameObject;
            // An inactive child is skipped together with its whole subtree, because the recursion
            // below is never reached.
            if (!xChild.activeSelf) continue;
            UILabel xLabel = xChild.GetComponent<UILabel>();
            UIButton xButton = xChild.GetComponent<UIButton>();
            UISprite xSprite = xChild.GetComponent<UISprite>();
            UISlider xSlider = xChild.GetComponent<UISlider>();
            // A disabled button prints no bracket line, though a label on the same object still
            // prints.
            if (xButton != null && xButton.enabled) sb.AppendLine("  [" + xChild.name + "]" + (xButton.normalSprite.Length > 0 ? " " + xButton.normalSprite : string.Empty));
            // Only one value line prints per object: a label wins over a slider, and a slider over
            // a sprite. A button's own sprite is already on its bracket line, so it is not listed
            // again. Width is shown only when it is not 100; a sprite "icon" 64 wide prints as
            // "(name icon width 64)".
            if (xLabel != null) sb.AppendLine("  " + xChild.name + ": " + xLabel.text.Replace("\n", "\\n"));
            else if (xSlider != null) sb.AppendLine("  " + xChild.name + ": " + xSlider.value.ToString("0.##", CultureInfo.InvariantCulture));
            else if (xSprite != null && xButton == null) sb.AppendLine("  (" + xChild.name + (xSprite.spriteName.Length > 0 ? " " + xSprite.spriteName : string.Empty) + (xSprite.width != 100 ? " width " + xSprite.width : string.Empty) + ")");
            // The walk is depth-first, with the same indent at every level, so the output shows no
            // nesting.
            ShowTree(xChild, sb);
        }
    }

    private sealed class TextWriterSwap : IDisposable
    {
        /// <summary>
        /// Field initialisers run before the constructor body, so the current writer is saved
        /// before the constructor replaces it with TextWriter.Null.
        /// </summary>
        private readonly System.IO.TextWriter m_xOld = Engine.LogWriter;
        public TextWriterSwap() { Engine.LogWriter = System.IO.TextWriter.Null; }
        public void Dispose() { Engine.LogWriter = m_xOld; }
    }
}
