// Stand-in for Unity's engine services (Time, PlayerPrefs, Application, Screen, Input, Debug, Resources, TextAsset) so the game runs under .NET.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now, unscaledNow;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time => (float)now;
        public static float unscaledTime => (float)unscaledNow;
        /// <summary>
        /// Follows the advanced frame time, not the wall clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => (float)unscaledNow;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        internal static double timeAsDouble => now;
        internal static double unscaledTimeAsDouble => unscaledNow;

        /// <summary>
        /// dt is not capped here; Unity limits deltaTime to Time.maximumDeltaTime.
        /// </summary>
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            now += deltaTime;
            unscaledNow += dt;
        }

        internal static void Clear() { now = unscaledNow = 0; deltaTime = unscaledDeltaTime = 0; timeScale = 1f; fixedDeltaTime = 0.02f; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static bool dirty;
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        static Dictionary<string, object> Prefs { get { if (prefs == null) Load(); return prefs; } }

        public static void SetInt(string key, int value) { Prefs[key] = value; dirty = true; }
        public static void SetString(string key, string value) { Prefs[key] = value; dirty = true; }
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteAll() { Prefs.Clear(); dirty = true; }
        public static void Save() { dirty = true; Flush(); }

        internal static void Flush()
        {
            if (!dirty || prefs == null) return;
            var sb = new StringBuilder();
            foreach (var p in prefs) sb.Append(p.Value is int ? 'i' : 's').Append('\t').Append(Esc(p.Key)).Append('\t').Append(Esc(p.Value.ToString())).Append('\n');
            System.IO.File.WriteAllText(File, sb.ToString());
            dirty = false;
        }

        internal static void Load()
        {
            prefs = new Dictionary<string, object>();
            dirty = false;
            if (!System.IO.File.Exists(File)) return;
            foreach (var line in System.IO.File.ReadAllLines(File))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string value = Unesc(parts[2]);
                prefs[Unesc(parts[1])] = parts[0] == "i" ? int.Parse(value) : (object)value;
            }
        }

        static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unesc(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }

    public static class Application
    {
        static string dataPath;
        public static string persistentDataPath
        {
            get { if (dataPath == null) { dataPath = Path.Combine(Path.GetTempPath(), "AlbeTix"); Directory.CreateDirectory(dataPath); } return dataPath; }
            internal set => dataPath = value;
        }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static string identifier => "com.bridadex.AlbeTix";
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Records and logs the URL; Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Engine.OpenedUrls.Add(url); Engine.Log("OpenURL: " + url); }
        /// <summary>
        /// Only sets a flag; Unity closes the player.
        /// </summary>
        public static void Quit() => Engine.QuitCalled = true;
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here with a fixed portrait default; in Unity width and height are read-only and
        /// give the real screen size.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public struct Touch
    {
        public Touch(Vector2 position, TouchPhase phase, Vector2 deltaPosition = default, int fingerId = 0)
        { this.position = position; this.phase = phase; this.deltaPosition = deltaPosition; this.fingerId = fingerId; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
        public Vector2 deltaPosition { get; set; }
        public int fingerId { get; set; }
    }

    public static class Input
    {
        static Touch[] nextTouches = new Touch[0], current = new Touch[0];
        static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static bool mouseNext, mouseHeld, mouseWas;

        public static Touch[] touches => current;
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get; private set; }
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static float GetAxis(string axisName) => 0f; // no axes are fed
        /// <summary>
        /// Only button 0 is tracked, so any other button always reads false, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseHeld && !mouseWas;
        public static bool GetMouseButtonUp(int button) => button == 0 && !mouseHeld && mouseWas;

        public static void SetTouches(params Touch[] touches) => nextTouches = touches;
        public static void PressKey(KeyCode key) => nextKeys.Add(key);
        public static void SetMouse(Vector3 position, bool down) { mousePosition = position; mouseNext = down; }

        internal static void BeginFrame()
        {
            current = nextTouches; nextTouches = new Touch[0];
            (down, nextKeys) = (nextKeys, down);
            mouseWas = mouseHeld; mouseHeld = mouseNext;
        }

        internal static void EndFrame()
        {
            current = new Touch[0];
            (up, down) = (down, up);
            down.Clear();
        }

        internal static void Clear()
        {
            nextTouches = current = new Touch[0];
            nextKeys.Clear(); down.Clear(); up.Clear();
            mouseNext = mouseHeld = mouseWas = false; mousePosition = Vector3.zero;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log(message?.ToString() ?? "Null");
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Engine.Log("Warning: " + (message?.ToString() ?? "Null"));
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Engine.Log("Error: " + (message?.ToString() ?? "Null"));
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        /// <summary>
        /// Nothing is drawn; Unity draws these lines in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        /// <summary>
        /// Does nothing; Unity pauses the Editor.
        /// </summary>
        public static void Break() { }
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset) => assets[path] = asset;
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));
        /// <summary>
        /// An unknown path gives a placeholder object, kept for later loads when nothing was
        /// registered, where Unity returns null.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (assets.TryGetValue(path, out var found) && found != null && systemTypeInstance.IsInstanceOfType(found)) return found;
            if (found is GameObject prefab && typeof(Component).IsAssignableFrom(systemTypeInstance)) return prefab.GetComponent(systemTypeInstance);
            Object blank = Placeholder(path, systemTypeInstance);
            if (found == null) assets[path] = blank;
            return blank;
        }

        static Object Placeholder(string path, Type type)
        {
            string last = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = Engine.Prefab(last);
                Type script = ScriptNamed(last);
                if (script != null) go.AddComponent(script);
                if (typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type) ?? (type.IsAbstract ? null : go.AddComponent(type));
                return go;
            }
            return Engine.NewAsset(type, last);
        }

        static Type ScriptNamed(string name)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
                foreach (var t in types)
                    if (t != null && t.Name == name && !t.IsAbstract && typeof(MonoBehaviour).IsAssignableFrom(t)) return t;
            }
            return null;
        }

        /// <summary>
        /// Frees nothing and is done at once; Unity unloads unused assets asynchronously.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1f };

        internal static void Clear() => assets.Clear();
    }
}
