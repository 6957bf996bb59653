// Stand-in for the Unity engine: Time, Input, Application, Resources, PlayerPrefs (kept in a file),
// Debug and the small device/settings classes, written from the game's calls. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get { return time; } }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;
        public static float fixedDeltaTime = Engine.FrameTime;
        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
        }
        internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0f; frameCount = 0; timeScale = 1f; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
        public int tapCount;
    }

    /// <summary>Input that Player or a test sets before a frame: held keys, presses and touches.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
        public static readonly List<Touch> Touches = new List<Touch>();
        public static Vector3 mousePosition;
        public static bool multiTouchEnabled = true;

        public static void Press(KeyCode key) { if (s_held.Add(key)) s_down.Add(key); }
        public static void Release(KeyCode key) { if (s_held.Remove(key)) s_up.Add(key); }
        /// <summary>Text typed on the keyboard this frame.</summary>
        public static string inputString { get; private set; } = "";
        public static void Type(string text) { inputString += text; }
        internal static void EndFrame()
        {
            s_down.Clear(); s_up.Clear(); inputString = "";
            for (int i = 0; i < Touches.Count; i++)
            {
                Touch t = Touches[i];
                if (t.phase == TouchPhase.Began || t.phase == TouchPhase.Moved) { t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; Touches[i] = t; }
            }
            Touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
        }
        internal static void Reset() { s_held.Clear(); s_down.Clear(); s_up.Clear(); Touches.Clear(); inputString = ""; }

        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static bool anyKeyDown { get { return s_down.Count > 0; } }
        public static int touchCount { get { return Touches.Count; } }
        public static Touch GetTouch(int index) { return Touches[index]; }
        public static Touch[] touches { get { return Touches.ToArray(); } }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        /// <summary>
        /// The platform is always LinuxPlayer in this stub, whereas Unity reports the platform the
        /// player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// Unity's Application.isPlaying follows play mode, but this stub always answers true.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return false; } }
        /// <summary>
        /// The value is only stored here; nothing in this stub paces frames by it, unlike Unity.
        /// </summary>
        public static int targetFrameRate { get; set; }
        public static string loadedLevelName { get; internal set; } = "";
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string persistentDataPath { get { return Path.GetDirectoryName(PlayerPrefs.FilePath); } }
        public static string absoluteURL { get { return new Uri(Path.Combine(AppContext.BaseDirectory, "Player.unity3d")).AbsoluteUri; } }
        public static bool QuitRequested { get; private set; }
        /// <summary>
        /// Unity closes the player on Quit; this stub only sets QuitRequested and logs the call.
        /// </summary>
        public static void Quit() { QuitRequested = true; Debug.Log("Application.Quit"); }
        /// <summary>The addresses the game asked the system to open, most recent last.</summary>
        public static readonly List<string> OpenedURLs = new List<string>();
        /// <summary>
        /// Unity hands the address to the system to open; this stub only records it in OpenedURLs
        /// and logs it.
        /// </summary>
        public static void OpenURL(string url) { OpenedURLs.Add(url); Debug.Log("Application.OpenURL " + url); }
        public static void ExternalEval(string script) { Debug.Log("Application.ExternalEval " + script); }
        public static void LoadLevel(string name) { Engine.RequestLevel(name, false).allowSceneActivation = true; }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLevel(name, false); }
        public static void LoadLevelAdditive(string name) { Engine.RequestLevel(name, true).allowSceneActivation = true; }
        /// <summary>
        /// Any name gives true in this stub, unlike Unity, which answers false for a level that is
        /// not in the build.
        /// </summary>
        public static bool CanStreamedLevelBeLoaded(string name) { return true; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_done;
        public bool allowSceneActivation = true;
        public bool isDone { get { return m_done; } }
        /// <summary>
        /// Progress stays at 0.9 until the operation is done and then jumps to 1, rather than
        /// rising step by step as in Unity.
        /// </summary>
        public float progress { get { return m_done ? 1f : 0.9f; } }
        public int priority { get; set; }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        /// <summary>
        /// Unity returns the raw file bytes; this stub re-encodes the text as UTF-8, so a binary
        /// .bytes file would not come back unchanged.
        /// </summary>
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
    }

    /// <summary>Loads TextAssets and ScriptableObject assets (JSON naming their class in "m_Script") from the
    /// Resources folder beside the program, and prefabs that Player or a test registered.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_registered = new Dictionary<string, Object>();
        /// <summary>
        /// Unity loads from assets built into the player; this stub reads loose files from this
        /// folder and caches the first match by extension order.
        /// </summary>
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static void Register(string path, Object asset) { asset.name = asset.name ?? path; s_registered[path] = asset; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            Object registered;
            if (s_registered.TryGetValue(path, out registered)) return type.IsInstanceOfType(registered) ? registered : null;
            foreach (string ext in new[] { ".txt", ".xml", ".json", ".bytes", ".asset" })
            {
                string file = Path.Combine(Folder, path + ext);
                if (!File.Exists(file)) continue;
                string text = File.ReadAllText(file);
                Object result = ext == ".asset" ? ReadAsset(text) : new TextAsset(text);
                result.name = Path.GetFileName(path);
                s_registered[path] = result;
                return type.IsInstanceOfType(result) ? result : null;
            }
            return null;
        }

        static Object ReadAsset(string json)
        {
            JsonElement root = JsonDocument.Parse(json).RootElement;
            string typeName = root.GetProperty("m_Script").GetString();
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).First(t => t != null);
            Object asset = (Object)Activator.CreateInstance(type, true);
            foreach (JsonProperty p in root.EnumerateObject())
            {
                FieldInfo f = type.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null) f.SetValue(asset, p.Value.Deserialize(f.FieldType, new JsonSerializerOptions { IncludeFields = true }));
            }
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_done = true }; }
        /// <summary>
        /// The asset is kept registered here; Unity would unload it.
        /// </summary>
        public static void UnloadAsset(Object asset) { }
    }

    /// <summary>Kept in a JSON file: $UNITY_PLAYERPREFS, else PlayerPrefs.json beside the program.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_values;
        public static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json"); }
        }
        static Dictionary<string, string> Values
        {
            get
            {
                if (s_values == null)
                    s_values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                return s_values;
            }
        }
        /// <summary>Forgets the values held in memory, so the next read comes from the file (a new launch).</summary>
        public static void Reload() { s_values = null; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static string GetString(string key, string defaultValue = "") { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; }
        /// <summary>
        /// A key holding a non-numeric string makes int.Parse throw here, while Unity returns the
        /// default value.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) { string v; return Values.TryGetValue(key, out v) ? int.Parse(v) : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static float GetFloat(string key, float defaultValue = 0f) { string v; return Values.TryGetValue(key, out v) ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue; }
        public static void SetFloat(string key, float value) { Values[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }
        /// <summary>
        /// Only Save writes the file in this stub; Unity also writes the prefs when the application
        /// quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        /// <summary>
        /// Unity does not keep errors, but this stub adds each one to Engine.Errors as well as
        /// printing it.
        /// </summary>
        public static void LogError(object message) { Engine.Errors.Add(Convert.ToString(message)); Console.Error.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { Engine.Errors.Add(e.ToString()); Console.Error.WriteLine("Exception: " + e); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f) { }
        public static void Break() { }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, writable numbers in this stub; in Unity they are read-only and report
        /// the real screen size.
        /// </summary>
        public static int width = 1024, height = 768;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class SystemInfo
    {
        public static int systemMemorySize { get { return 2048; } }
        public static int graphicsMemorySize { get { return 512; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string processorType { get { return "stand-in"; } }
        public static int graphicsPixelFillrate { get { return -1; } }
        public static string deviceUniqueIdentifier { get { return "stand-in-device"; } }
        public static string deviceModel { get { return "stand-in"; } }
    }

    public static class QualitySettings
    {
        public static int level { get; private set; } = 2;
        public static void SetQualityLevel(int index) { level = index; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
        public static bool CleanCache() { return true; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    /// <summary>Immediate-mode GUI: nothing is drawn, but the texts of the buttons drawn in the last
    /// frame are kept. A control answers a click that Player or a test asked for with GUI.Click(text)
    /// before the frame whose OnGUI draws it.</summary>
    public static class GUI
    {
        static readonly HashSet<string> s_clicks = new HashSet<string>();
        static readonly List<string> s_drawing = new List<string>();
        public static string[] Drawn { get; private set; } = new string[0];
        public static void Click(string text) { s_clicks.Add(text); }
        internal static bool Take(string text) { s_drawing.Add(text); return s_clicks.Remove(text); }
        internal static void EndFrame() { Drawn = s_drawing.ToArray(); s_drawing.Clear(); s_clicks.Clear(); }
        /// <summary>
        /// A button returns true only when GUI.Click was called with its text before the frame; no
        /// pointer is tested, unlike Unity.
        /// </summary>
        public static bool Button(Rect position, string text) { return Take(text); }
        public static void Label(Rect position, string text) { }
        /// <summary>
        /// The field returns its text unchanged, so no typing reaches it, unlike Unity.
        /// </summary>
        public static string TextField(Rect position, string text) { return text; }
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return value; }
    }

    public class GUILayoutOption { }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Take(text); }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.Take(text) ? !value : value; }
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
    }

    public class LightmapData { public Texture2D lightmapFar, lightmapNear; }
    public static class LightmapSettings { public static LightmapData[] lightmaps = new LightmapData[0]; }
    public static class RenderSettings { public static Color ambientLight; public static bool fog; }
}
