// Stand-in for the Unity engine's API: Application, Time, Screen, SystemInfo, Input, Debug, AsyncOperation and attributes.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
    }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        internal static string loadedLevel = "";
        internal static bool quitRequested;
        static string data = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        static string persistent, streaming, cache;

        // Folders: set by the Launcher/tests (defaults: ./Assets, <dataPath>/StreamingAssets, ~/.local/share/Game, /tmp/Game).
        public static string dataPath { get { return data; } set { data = value; } }
        public static string streamingAssetsPath { get { return streaming ?? Path.Combine(data, "StreamingAssets"); } set { streaming = value; } }
        public static string persistentDataPath
        {
            get { string p = persistent ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game"); Directory.CreateDirectory(p); return p; }
            set { persistent = value; }
        }
        public static string temporaryCachePath
        {
            get { string p = cache ?? Path.Combine(Path.GetTempPath(), "Game"); Directory.CreateDirectory(p); return p; }
            set { cache = value; }
        }
        /// <summary>
        /// Stays WindowsPlayer whatever the host system is, until code sets it. Unity's value is
        /// read-only and names the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
        /// <summary>
        /// Never changes by itself here. Unity reports the device's current network state.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool isPlaying { get { return true; } }
        public static string loadedLevelName { get { return loadedLevel; } }
        /// <summary>Stand-in's own: true once Quit() was called; the Launcher ends its loop.</summary>
        public static bool quitting { get { return quitRequested; } }

        public static void LoadLevel(string name) { Engine.pendingLevel = name; Engine.pendingLoad = null; }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            // Progress is 0.9 from the start and becomes 1 only when Engine.Tick loads the scene
            // at the end of a frame. Unity raises it step by step as loading goes on.
            AsyncOperation op = new AsyncOperation { progress = 0.9f };
            Engine.pendingLevel = name;
            Engine.pendingLoad = op;
            return op;
        }
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        internal static LogCallback logCallback;
        public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
        public static void Quit() { quitRequested = true; Debug.Log("Application.Quit"); }
        /// <summary>
        /// Only logs the address. Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
    }

    public class AsyncOperation : YieldInstruction, IAwaitable
    {
        internal bool done;
        public bool isDone { get { return done; } }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        bool IAwaitable.Ready { get { return isDone; } }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        /// <summary>Simulated real time: the sum of the frame lengths given to Engine.Tick.</summary>
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; }
    }
    public sealed class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class SystemInfo
    {
        static string id;
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (id != null) return id;
                // The identifier is a random GUID kept in a file under persistentDataPath, so
                // clearing that folder gives a new one. Unity's value belongs to the device.
                string f = Path.Combine(Application.persistentDataPath, "device-id.txt");
                if (File.Exists(f)) id = File.ReadAllText(f).Trim();
                else { id = Guid.NewGuid().ToString("N"); File.WriteAllText(f, id); }
                return id;
            }
        }
        public static string deviceModel { get { return "PC"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }

    public enum KeyCode { None = 0, Return = 13, Escape = 27 }
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2 }
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    // Input state: the Launcher sets it from typed commands; no real device here.
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        static readonly bool[] buttons = new bool[3];
        static readonly int[] changedFrame = new int[3];
        /// <summary>Stand-in's own: presses/releases a mouse button as from the next Engine.Tick.</summary>
        public static void SetMouseButton(int button, bool down) { buttons[button] = down; changedFrame[button] = Time.frameCount + 1; }
        public static bool GetMouseButton(int button) { return buttons[button]; }
        public static bool GetMouseButtonDown(int button) { return buttons[button] && changedFrame[button] == Time.frameCount; }
        /// <summary>
        /// Always false here, so code that waits for a key release never sees one. Unity reports
        /// the frame the key is released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) { return false; }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        static void Write(LogType type, string text, string stack)
        {
            if (type == LogType.Log) Console.WriteLine(text);
            else if (type == LogType.Warning) Console.WriteLine("Warning: " + text);
            else Console.Error.WriteLine(type + ": " + text);
            Application.LogCallback cb = Application.logCallback;
            if (cb != null) cb(text, stack, type);
        }
        public static void Log(object message) { Write(LogType.Log, Convert.ToString(message), ""); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write(LogType.Warning, Convert.ToString(message), ""); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write(LogType.Error, Convert.ToString(message), Environment.StackTrace); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? ""); Console.Error.WriteLine(exception.StackTrace); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        /// <summary>
        /// Every DrawLine and DrawRay body is empty. Unity draws these lines in the editor's Scene
        /// view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
    }

    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
}

namespace UnityEngine.Internal
{
    public sealed class ExcludeFromDocsAttribute : Attribute { }
}
