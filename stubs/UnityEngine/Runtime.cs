// Stand-in for UnityEngine's runtime statics (Time, Input, Application, Screen, SystemInfo,
// Handheld, Debug). Not Unity: the console host sets the input, the device id and the data folder;
// Debug writes to Engine.LogWriter (standard error unless the host or a test sets it).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float fSeconds)
        {
            unscaledDeltaTime = fSeconds;
            deltaTime = fSeconds * timeScale;
            time += deltaTime;
            frameCount++;
        }
        internal static void Reset() { timeScale = 1f; deltaTime = 0; time = 0; frameCount = 0; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public enum KeyCode { None = 0, Backspace = 8, Escape = 27, Return = 13, Mouse0 = 323 }

    /// <summary>
    /// Input for the current frame, set by the host. A finger put down with Began stays down: each
    /// later frame reports it Stationary at its last point until a Moved or Ended touch is given.
    /// </summary>
    public static class Input
    {
        private static readonly List<Touch> s_listTouches = new List<Touch>();
        private static readonly HashSet<KeyCode> s_setKeysDown = new HashSet<KeyCode>();
        private static Vector2 s_vLastTouch;
        private static bool s_bFingerDown;
        private static bool s_bMouseUp;

        public static int touchCount { get { return s_listTouches.Count; } }
        public static Touch GetTouch(int index) { return s_listTouches[index]; }
        public static bool GetKeyDown(KeyCode key) { return s_setKeysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_setKeysDown.Contains(key); }
        public static bool GetMouseButton(int button) { return button == 0 && s_bFingerDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_bMouseUp; }
        public static Vector3 mousePosition { get { return s_vLastTouch; } }

        /// <summary>Sets finger 0's touch for the next frame; the mouse button follows it.</summary>
        public static void SetTouch(TouchPhase phase, Vector2 position)
        {
            s_listTouches.Clear();
            s_listTouches.Add(new Touch { fingerId = 0, phase = phase, position = position, deltaPosition = position - s_vLastTouch });
            s_vLastTouch = position;
            s_bFingerDown = phase != TouchPhase.Ended && phase != TouchPhase.Canceled;
            s_bMouseUp = !s_bFingerDown;
        }

        /// <summary>A key pressed and released within the next frame.</summary>
        public static void PressKey(KeyCode key) { s_setKeysDown.Add(key); }

        internal static void EndFrame()
        {
            s_listTouches.Clear();
            if (s_bFingerDown)
                s_listTouches.Add(new Touch { fingerId = 0, phase = TouchPhase.Stationary, position = s_vLastTouch });
            s_setKeysDown.Clear();
            s_bMouseUp = false;
        }
        internal static void Reset() { s_bFingerDown = false; EndFrame(); s_vLastTouch = Vector2.zero; }
    }

    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isLoadingLevel { get { return false; } }
        /// <summary>The application's package / bundle id (store receipts carry it).</summary>
        public static string identifier { get; set; } = "com.example.game";
        public static string persistentDataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-data");

        /// <summary>No browser here: the URL is logged.</summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }

        /// <summary>Logged; the host ends its loop after the frame.</summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; set; } = "device-0001";
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    /// <summary>No device here: vibration and movies are logged.</summary>
    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Debug.Log("Handheld.PlayFullScreenMovie " + path);
            return true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.LogWriter.WriteLine(message); }
        public static void LogWarning(object message) { Engine.LogWriter.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Engine.LogWriter.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Engine.LogWriter.WriteLine("Exception: " + exception); }
    }
}
