// Stand-in for Unity's Time, Input, Debug, Application, Screen, PlayerPrefs and the inspector attributes.
// Time moves a fixed step each frame; input is what the host sets for a frame; PlayerPrefs are kept in
// memory and written to a file in the save folder; Debug writes a line to the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static float _timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        public static float timeScale
        {
            get { return _timeScale; }
            set { if (value < 0f) throw new ArgumentException("Time.timeScale is out of range."); _timeScale = value; }
        }
        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            unscaledTime += step;
            realtimeSinceStartup += step;
            deltaTime = step * _timeScale;
            time += deltaTime;
        }
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), wasHeld = new HashSet<string>(), pressOnce = new HashSet<string>();
        static HashSet<string> down = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        internal static void SetKeyName(string key, bool value) { if (value) held.Add(key); else held.Remove(key); }
        internal static void SetKey(KeyCode key, bool value) { SetKeyName(key.ToString(), value); }
        internal static void SetMouse(int button, bool value) { SetKeyName("Mouse" + button, value); }
        internal static void Press(KeyCode key) { SetKey(key, true); pressOnce.Add(key.ToString()); }

        /// <summary>Works out this frame's downs from what the host set.</summary>
        internal static void BeginFrame()
        {
            down = new HashSet<string>(held.Where(k => !wasHeld.Contains(k)));
            wasHeld.Clear(); wasHeld.UnionWith(held);
            foreach (string k in pressOnce) held.Remove(k);
            pressOnce.Clear();
        }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
        /// <summary>
        /// Looks the name up among the held raw key names, not the input manager's buttons. Unity
        /// throws ArgumentException for a button that is not set up.
        /// </summary>
        public static bool GetButton(string name) { return wasHeld.Contains(name); }
        public static bool GetMouseButtonDown(int button) { return down.Contains("Mouse" + button); }
        /// <summary>
        /// An axis name that was never set gives 0 in this stub, unlike Unity, which throws
        /// ArgumentException for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
        /// <summary>
        /// The pointer position is fixed at zero in this stub, unlike Unity, which gives the
        /// pointer's position in screen pixels.
        /// </summary>
        public static Vector3 mousePosition { get { return Vector3.zero; } }
    }

    public enum LogType { Error, Warning = 2, Log, Exception }

    public static class Debug
    {
        static void Write(LogType type, object message)
        {
            string line = (type == LogType.Log ? "" : type + ": ") + (message == null ? "Null" : message.ToString());
            EngineHost.Log.Add(line);
            if (type == LogType.Error || type == LogType.Exception) EngineHost.Errors.Add(line);
            if (EngineHost.Echo) Console.WriteLine(line);
        }
        public static void Log(object message) { Write(LogType.Log, message); }
        /// <summary>
        /// The context object is ignored here, while in Unity it lets the editor highlight that
        /// object from the console.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
        /// <summary>
        /// Draws nothing, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static class Application
    {
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// Only writes a log line, while Unity closes the running player.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); }

        public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
        public static void LoadLevelAdditive(string name) { SceneManagement.SceneManager.LoadScene(name, SceneManagement.LoadSceneMode.Additive); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public static class Handheld
    {
        /// <summary>
        /// Only logs, while Unity makes a handheld device vibrate.
        /// </summary>
        public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
    }

    /// <summary>Kept in memory, and written to PlayerPrefs.json in the save folder at every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string FilePath { get { return Path.Combine(EngineHost.SaveFolder, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Values { get { if (values == null) Load(); return values; } }

        internal static void Load()
        {
            values = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                {
                    JsonElement v = p.Value;
                    if (v.ValueKind == JsonValueKind.String) values[p.Name] = v.GetString();
                    else if (v.TryGetProperty("i", out JsonElement i)) values[p.Name] = i.GetInt32();
                    else if (v.TryGetProperty("f", out JsonElement f)) values[p.Name] = f.GetSingle();
                }
        }
        public static void Save()
        {
            Directory.CreateDirectory(EngineHost.SaveFolder);
            Dictionary<string, object> o = new Dictionary<string, object>();
            foreach (KeyValuePair<string, object> p in Values)
                o[p.Key] = p.Value is int i ? new Dictionary<string, object> { { "i", i } }
                         : p.Value is float f ? new Dictionary<string, object> { { "f", f } } : p.Value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(o));
        }

        /// <summary>
        /// Every setter writes the whole file at once, while Unity writes on Save or when the
        /// application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        /// <summary>
        /// The file is deleted at once, while Unity keeps the change in memory until it next saves.
        /// </summary>
        public static void DeleteAll()
        {
            values = new Dictionary<string, object>();
            if (File.Exists(FilePath)) File.Delete(FilePath);
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class PropertyAttribute : Attribute { }
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
