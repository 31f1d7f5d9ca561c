// Stand-in for Unity's platform services (UnityEngine): Application, Debug, PlayerPrefs, Input, Screen and the
// quality and render settings. PlayerPrefs is a JSON file in Application.persistentDataPath, which the setting
// UNITY_PERSISTENT_DATA_PATH points at; input is set by the start (host/) or a test.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public enum SystemLanguage { English, French, German, Italian, Polish, Portuguese, Russian, Spanish, Turkish, Unknown }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// This is settable here and English unless set, unlike Unity, where this and
        /// isMobilePlatform are read-only and reflect the device.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        /// <summary>False: the start runs on a desktop, with keyboard and mouse.</summary>
        public static bool isMobilePlatform { get; set; }

        /// <summary>Set by Quit; the start ends its frame loop on it.</summary>
        public static bool quitRequested { get; private set; }

        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
                           ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "raft-game");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// This only raises quitRequested: unlike Unity, the program keeps running until the
        /// start's loop sees the flag.
        /// </summary>
        public static void Quit() { quitRequested = true; }

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            Console.Error.WriteLine(type == LogType.Log ? condition : type == LogType.Exception ? condition + "\n" + stackTrace : type + ": " + condition);
            var handler = logMessageReceived;
            if (handler != null) handler(condition, stackTrace, type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Application.Log(message + "", Environment.StackTrace, LogType.Log); }

        public static void LogWarning(object message) { Application.Log(message + "", Environment.StackTrace, LogType.Warning); }

        public static void LogError(object message) { Application.Log(message + "", Environment.StackTrace, LogType.Error); }

        public static void LogException(Exception exception)
        {
            Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception);
        }

        /// <summary>
        /// This does nothing, whereas Unity draws the line in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> _values;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (_values == null)
                    _values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                return _values;
            }
        }

        /// <summary>Forgets what was read, so that the next read takes the file anew (a new start, or a new folder).</summary>
        public static void Reload() { _values = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            JsonElement v;
            return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            JsonElement v;
            return Values.TryGetValue(key, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        public static void SetInt(string key, int value) { Set(key, value); }

        public static void SetString(string key, string value) { Set(key, value); }

        /// <summary>
        /// Every set and every removed key rewrites the whole file at once, unlike Unity, which
        /// keeps changes in memory until Save or a normal quit.
        /// </summary>
        private static void Set<T>(string key, T value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
    }

    public enum KeyCode { None, A, D, E, I, Q, S, W, LeftShift }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _up = new HashSet<KeyCode>();
        private static bool _mouseHeld, _mouseDown;

        public static Vector3 mousePosition { get; set; }

        public static Touch[] touches { get; set; } = new Touch[0];

        public static bool GetKey(KeyCode key) { return _held.Contains(key); }

        public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }

        public static bool GetKeyUp(KeyCode key) { return _up.Contains(key); }

        /// <summary>
        /// Only the left button (0) is tracked; Unity also answers for the right (1) and middle (2)
        /// buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && _mouseHeld; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && _mouseDown; }

        /// <summary>For the start and the tests: a key goes down (held from this frame) or up.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && _held.Add(key)) _down.Add(key);
            if (!down && _held.Remove(key)) _up.Add(key);
        }

        /// <summary>For the start and the tests: the left mouse button goes down or up at a screen point.</summary>
        public static void SetMouse(bool down, Vector3 position)
        {
            mousePosition = position;
            _mouseDown = down && !_mouseHeld;
            _mouseHeld = down;
        }

        internal static void EndFrame()
        {
            _down.Clear();
            _up.Clear();
            _mouseDown = false;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 160f;
    }

    public static class QualitySettings
    {
        public static string[] names { get; } = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };

        private static int _level = 3;

        public static int GetQualityLevel() { return _level; }

        /// <summary>
        /// applyExpensiveChanges is ignored here, whereas Unity uses it to decide whether costly
        /// changes such as anti-aliasing are applied.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { _level = Mathf.Clamp(index, 0, names.Length - 1); }
    }

    public enum FogMode { Linear = 1, Exponential, ExponentialSquared }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
    }
}
