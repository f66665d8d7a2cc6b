// Stand-in for Unity's platform services: PlayerPrefs (a key=value file), Input, Screen, Camera, Debug, Application and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();

        /// <summary>The file named by PLAYERPREFS_FILE, by default .playerprefs in the working folder.</summary>
        static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? ".playerprefs"; } }

        internal static void Load()
        {
            values = new Dictionary<string, int>();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int eq = line.LastIndexOf('=');
                if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) values[line.Substring(0, eq)] = v;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out int v) ? v : defaultValue; }

        /// <summary>
        /// Each SetInt rewrites the whole file at once, where Unity keeps changes in memory until
        /// Save or quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            values[key] = value;
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public enum KeyCode { None, C, V, Escape }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool down, held, up;
        public static Vector3 mousePosition;

        /// <summary>Host: the key is pressed during the next frame.</summary>
        public static void PressKey(KeyCode key) { keys.Add(key); }
        /// <summary>Host: mouse button 0 for the next frame: pressed now, held, or lifted now.</summary>
        public static void Mouse(Vector3 screenPosition, bool pressed, bool released)
        {
            mousePosition = screenPosition;
            down = pressed;
            up = released;
            held = !released;
        }
        internal static void Clear() { keys.Clear(); down = up = false; }

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held && !up; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1080 by 1920 portrait screen, unlike Unity, which reports the real window size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// The first live camera of any tag, unlike Unity, which looks for an enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main { get { return Engine.Live<Camera>().FirstOrDefault(); } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = orthographicSize / (Screen.height / 2f);
            return transform.position + new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            float unit = orthographicSize / (Screen.height / 2f);
            Vector3 d = w - transform.position;
            return new Vector3(d.x / unit + Screen.width / 2f, d.y / unit + Screen.height / 2f);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void LogError(object message) { Console.Out.WriteLine("ERROR: " + message); }
    }

    public static class Application
    {
        public static int targetFrameRate;
        internal static bool quitRequested;
        public static bool IsQuitting { get { return quitRequested; } }
        public static void Quit() { quitRequested = true; Debug.Log("APPLICATION QUIT"); }
        public static void OpenURL(string url) { Debug.Log("OPEN URL " + url); }
    }

    /// <summary>A real HTTP GET, done when it is made, with a short timeout.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };
        public readonly string error;
        public readonly string text;

        public WWW(string url)
        {
            try { text = client.GetStringAsync(url).GetAwaiter().GetResult(); }
            catch (Exception e) { error = e.Message; }
        }
    }
}
