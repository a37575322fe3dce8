// Stand-in for the Unity engine's services: Debug and the log callbacks (printed to the console's error stream),
// Application and SceneManager over the scenes the start registers, PlayerPrefs saved to a file under
// Application.persistentDataPath (the environment variable UNITY_PERSISTENT_DATA_PATH points it anywhere),
// Screen, Input with taps and keys that the start simulates, raycasts that hit the tapped object, 2D trigger overlaps,
// immediate-mode GUI buttons that the start presses by label, and Analytics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        [ThreadStatic] static bool inCallback;
        public static void Log(object message) { Write(message, null, LogType.Log); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogError(object message) { Write(message, null, LogType.Error); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { Write(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception); }
        public static void Assert(bool condition) { if (!condition) Write("Assertion failed", null, LogType.Assert); }
        public static void Assert(bool condition, object message) { if (!condition) Write(message, null, LogType.Assert); }

        static void Write(object message, string stack, LogType type)
        {
            string text = message?.ToString() ?? "Null";
            if (Application.printLogs) Console.Error.WriteLine((type == LogType.Log ? "" : type + ": ") + text + (stack != null ? "\n" + stack : ""));
            if (inCallback) return;
            inCallback = true;
            try
            {
                Application.Raise(text, stack ?? (type == LogType.Log ? "" : Environment.StackTrace), type);
            }
            catch (Exception e) { Console.Error.WriteLine("Exception in a log callback: " + e); }
            finally { inCallback = false; }
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        internal static LogCallback logCallback;
        public static event LogCallback logMessageReceived;
        internal static bool printLogs { get { return Environment.GetEnvironmentVariable("UNITY_QUIET") == null; } }

        public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
        internal static void Raise(string text, string stack, LogType type)
        {
            logCallback?.Invoke(text, stack, type);
            logMessageReceived?.Invoke(text, stack, type);
        }

        public static int loadedLevel { get { return PlayerLoop.loadedLevel; } }
        public static string loadedLevelName { get { return PlayerLoop.loadedLevelName; } }
        public static AsyncOperation LoadLevelAsync(int index) { return PlayerLoop.RequestLoad(index); }
        public static AsyncOperation LoadLevelAsync(string name) { return PlayerLoop.RequestLoad(PlayerLoop.SceneIndex(name)); }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
                              ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "slots");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Opening a link is the device's part: the stand-in prints it.</summary>
        public static void OpenURL(string url) { Console.Error.WriteLine("OpenURL: " + url); }
        /// <summary>Quitting is the host's part: the start ends its run when this is set.</summary>
        public static bool quitRequested { get; internal set; }
        public static void Quit() { quitRequested = true; }
    }

    public static class SleepTimeout { public const int SystemSetting = -2; }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; }
    }

    public enum TouchPhase { Began, Stationary, Ended, Canceled }
    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public enum KeyCode
    {
        E, I
    }

    /// <summary>Input as the start drives it: a tap on an object (down one frame, up the next) and key presses.</summary>
    public static class Input
    {
        static GameObject target;
        static int downFrame = -10, upFrame = -10;
        static readonly Dictionary<KeyCode, int> keyFrames = new Dictionary<KeyCode, int>();

        /// <summary>Taps an object: the button goes down next frame and up the frame after; raycasts hit the object.</summary>
        public static void Tap(GameObject go) { Press(go); upFrame = downFrame + 1; }
        /// <summary>Holds the button down on an object until Release.</summary>
        public static void Press(GameObject go) { target = go; downFrame = Time.frameCount; upFrame = int.MaxValue; }
        public static void Release() { upFrame = Time.frameCount; }
        /// <summary>Presses a key: down and up during the next frame.</summary>
        public static void PressKey(KeyCode key) { keyFrames[key] = Time.frameCount; }
        internal static GameObject Target { get { return Time.frameCount >= downFrame && Time.frameCount <= upFrame ? target : null; } }
        internal static void EndFrame() { if (Time.frameCount > upFrame) target = null; }
        internal static void Reset() { target = null; downFrame = upFrame = -10; keyFrames.Clear(); }

        public static Vector3 mousePosition { get { return target != null && Camera.main != null ? Camera.main.WorldToScreenPoint(target.transform.position) : Vector3.zero; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Time.frameCount == downFrame; }
        public static bool GetMouseButton(int button) { return button == 0 && Time.frameCount >= downFrame && Time.frameCount <= upFrame; }
        public static int touchCount { get { return GetMouseButton(0) ? 1 : 0; } }
        public static Touch GetTouch(int index)
        {
            TouchPhase phase = Time.frameCount == downFrame ? TouchPhase.Began : Time.frameCount == upFrame ? TouchPhase.Ended : TouchPhase.Stationary;
            return new Touch { phase = phase, position = mousePosition };
        }
        public static bool GetKeyDown(KeyCode key) { return keyFrames.TryGetValue(key, out int f) && f == Time.frameCount; }
        public static bool GetKeyUp(KeyCode key) { return GetKeyDown(key); }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider?.transform; } }
        public Vector3 point { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return collider?.transform; } }
        public Vector2 point { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    /// <summary>Raycasts hit the tapped object's enabled collider, the only thing under the simulated finger.</summary>
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            Collider c = Input.Target?.GetComponent<Collider>();
            hit = c != null && c.enabled && c.gameObject.activeInHierarchy ? new RaycastHit { collider = c, point = c.transform.position } : default(RaycastHit);
            return hit.collider != null;
        }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) { return Raycast(ray, out hit, maxDistance); }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        /// <summary>
        /// After the bodies have moved: two enabled colliders that come to overlap, one of them a trigger and at least
        /// one on a body (not both on the same one), each send OnTriggerEnter2D with the other to their objects.
        /// </summary>
        internal static void CheckTriggers()
        {
            Collider2D[] colliders = GameObject.Live().SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled && c.gameObject.activeInHierarchy).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    if (!(a.isTrigger || b.isTrigger) || bodyA == bodyB || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    a.SendMessage("OnTriggerEnter2D", b, SendMessageOptions.DontRequireReceiver);
                    b.SendMessage("OnTriggerEnter2D", a, SendMessageOptions.DontRequireReceiver);
                }
            touching = now;
        }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            Collider2D c = Input.Target?.GetComponent<Collider2D>();
            return c != null && c.enabled && c.gameObject.activeInHierarchy ? new RaycastHit2D { collider = c, point = c.transform.position } : default(RaycastHit2D);
        }
    }

    /// <summary>PlayerPrefs: kept in memory, written to persistentDataPath/PlayerPrefs.json at the end of a frame that changed them and on Save.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static bool dirty;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        internal static void Reload() { values = null; dirty = false; }
        internal static void Flush() { if (dirty) Save(); }

        static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); dirty = true; }

        public static void SetString(string key, string value) { Set(key, value); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue; }
        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
            dirty = false;
        }
    }

    /// <summary>Immediate-mode GUI: nothing is drawn; a button remembers its label for the frame it is drawn in, and the
    /// start presses one by its label (as a tap on it would).</summary>
    public static class GUI
    {
        static readonly HashSet<string> drawn = new HashSet<string>();
        static int drawnFrame = -1, pressedFrame = -1;
        static string pressed;

        internal static void Reset() { drawn.Clear(); drawnFrame = pressedFrame = -1; pressed = null; }

        /// <summary>Presses the button with this label if OnGUI drew one last frame: Button returns true for it during the next frame.</summary>
        public static bool Press(string text)
        {
            if (drawnFrame != Time.frameCount - 1 || !drawn.Contains(text)) return false;
            pressed = text;
            pressedFrame = Time.frameCount;
            return true;
        }

        public static bool Button(Rect position, string text)
        {
            if (drawnFrame != Time.frameCount) { drawn.Clear(); drawnFrame = Time.frameCount; }
            drawn.Add(text);
            return pressedFrame == Time.frameCount && text == pressed;
        }
        public static void Label(Rect position, string text) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = PlayerLoop.loadedLevelName }; }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    /// <summary>Stand-in for Unity Analytics (a reporting service, not rebuilt): it accepts the events and sends nothing.</summary>
    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName) { return AnalyticsResult.Ok; }
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) { return AnalyticsResult.Ok; }
        public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature) { return AnalyticsResult.Ok; }
    }
}
