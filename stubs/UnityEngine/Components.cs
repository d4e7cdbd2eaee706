// Stand-in for the UnityEngine components and assets the game touches: Camera, BoxCollider,
// AudioSource/AudioClip, ParticleSystem, Texture2D, TextAsset, and immediate-mode GUI.Button.
// Nothing is drawn or played; GUI.Button answers true for the label the host clicked.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public CameraClearFlags clearFlags { get; set; }
    }

    public class BoxCollider : Component
    {
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 center { get; set; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip xClip) { }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>A picture with a pixel grid; none ships here, so Resources finds none.</summary>
    public class Texture2D : Object
    {
        private readonly Color[] m_arrPixels;
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_arrPixels = new Color[width * height];
        }
        public Color GetPixel(int x, int y)
        {
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return m_arrPixels[y * width + x];
        }
        public void SetPixel(int x, int y, Color color) { m_arrPixels[y * width + x] = color; }
    }

    /// <summary>A text file under Resources.</summary>
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
    }

    public static class GUI
    {
        private static string s_strClick;
        private static readonly List<string> s_listButtons = new List<string>();
        private static List<string> s_listShown = new List<string>();

        /// <summary>True in the frame after the host clicked the button with this text.</summary>
        public static bool Button(Rect position, string text)
        {
            s_listButtons.Add(text);
            if (s_strClick != text) return false;
            s_strClick = null;
            return true;
        }

        /// <summary>The button texts drawn in the last frame.</summary>
        public static IReadOnlyList<string> Buttons { get { return s_listShown; } }

        /// <summary>Clicks the button with this text in the next OnGUI; false if none was drawn.</summary>
        public static bool Click(string text)
        {
            if (!s_listShown.Contains(text)) return false;
            s_strClick = text;
            return true;
        }

        internal static void BeginFrame() { s_listButtons.Clear(); }
        internal static void EndFrame() { s_listShown = new List<string>(s_listButtons); }
        internal static void Reset() { s_strClick = null; s_listButtons.Clear(); s_listShown.Clear(); }
    }
}
