// Stands in for Unity's Application, Debug, PlayerPrefs, Screen, SystemInfo, Input and the script attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        internal static LogCallback logCallback;
        /// <summary>
        /// Platform, isEditor, isPlaying and version are fixed values here; Unity reports those of
        /// the running build.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        public static string version { get { return "1.0"; } }
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = "";
        public static string persistentDataPath
        {
            get
            {
                // The data folder comes from the GAME_DATA_DIR environment variable, or else a
                // GameData folder under the working directory, and it is created on each read;
                // Unity gives a fixed per-platform path.
                string d = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(d)) d = Path.Combine(Directory.GetCurrentDirectory(), "GameData");
                Directory.CreateDirectory(d);
                return d;
            }
        }
        public static void LoadLevel(int index) { EngineHost.QueueLoad(index); }
        public static void LoadLevel(string name) { EngineHost.QueueLoad(EngineHost.SceneIndex(name)); }
        public static AsyncOperation LoadLevelAsync(int index) { return EngineHost.QueueLoad(index); }
        public static AsyncOperation LoadLevelAsync(string name) { return EngineHost.QueueLoad(EngineHost.SceneIndex(name)); }
        public static void Quit() { EngineHost.QuitRequested = true; PlayerPrefs.Save(); }
        /// <summary>
        /// This only logs the address; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
    }

    public static class Debug
    {
        static void Write(LogType type, object message)
        {
            string s = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? s : type + ": " + s);
            // The callback always gets an empty stack trace here, and any context object is
            // dropped; Unity can supply the stack trace.
            if (Application.logCallback != null) Application.logCallback(s, "", type);
        }
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogException(Exception e) { Write(LogType.Exception, e); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        /// <summary>
        /// Prefs live in a tab-separated text file under persistentDataPath and reach disk only on
        /// Save or Quit; Unity keeps them in a platform store.
        /// </summary>
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
        static Dictionary<string, object> Prefs { get { if (prefs == null) Reload(); return prefs; } }
        // File lines: type letter (i, f, s), tab, escaped key, tab, escaped value.
        internal static void Reload()
        {
            prefs = new Dictionary<string, object>();
            string p = FilePath;
            if (!File.Exists(p)) return;
            foreach (string line in File.ReadAllLines(p))
            {
                string[] f = line.Split('\t');
                if (f.Length != 3) continue;
                string k = Unescape(f[1]), v = Unescape(f[2]);
                prefs[k] = f[0] == "i" ? (object)int.Parse(v) : f[0] == "f" ? (object)float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : v;
            }
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            System.Text.StringBuilder b = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i]; b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }
        public static void Save()
        {
            File.WriteAllLines(FilePath, Prefs.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Escape(kv.Key) + "\t"
                + Escape(kv.Value is float ? ((float)kv.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString())));
        }
        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static void SetFloat(string key, float value) { Prefs[key] = value; }
        public static void SetString(string key, string value) { Prefs[key] = value ?? ""; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return Prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here, with a 720 by 1280 default; Unity's width and height are read-only and
        /// give the actual screen size.
        /// </summary>
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
        public static int sleepTimeout { get; set; }
    }
    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }
    /// <summary>
    /// Does nothing here; Unity switches to the given quality level.
    /// </summary>
    public static class QualitySettings { public static void SetQualityLevel(int index) { } public static void SetQualityLevel(int index, bool applyExpensiveChanges) { } }

    public static class SystemInfo
    {
        /// <summary>
        /// These are fixed values here; Unity reports the device's own.
        /// </summary>
        public static string deviceModel { get { return "Headless"; } }
        public static string deviceUniqueIdentifier { get { return "0000000000000000"; } }
        public static int systemMemorySize { get { return 2048; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public Vector2 position { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
    }

    // Reports only what the host feeds it (SetKey, SetMouseButton, mousePosition, SetTouches, SetAxis, acceleration).
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), prevHeld = new HashSet<KeyCode>(), frameHeld = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] touchList = new Touch[0];
        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount { get { return touchList.Length; } }
        public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        /// <summary>
        /// An axis that was never set gives 0 here; Unity throws an ArgumentException for an axis
        /// name that isn't set up in the input settings.
        /// </summary>
        public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
        public static bool GetKey(KeyCode key) { return frameHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return frameHeld.Contains(key) && !prevHeld.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !frameHeld.Contains(key) && prevHeld.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        // Host API: what is held from the next frame on.
        public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
        public static void SetMouseButton(int button, bool down) { SetKey(KeyCode.Mouse0 + button, down); }
        public static void SetTouches(params Touch[] t) { touchList = t ?? new Touch[0]; }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        public static void Clear()
        {
            held.Clear(); prevHeld.Clear(); frameHeld.Clear(); axes.Clear(); touchList = new Touch[0];
            mousePosition = Vector3.zero; acceleration = Vector3.zero;
        }
        internal static void BeginFrame()
        {
            prevHeld.Clear(); prevHeld.UnionWith(frameHeld);
            frameHeld.Clear(); frameHeld.UnionWith(held);
        }
    }

    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } public ContextMenu(string itemName, bool isValidateFunction) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
    public abstract class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
}
