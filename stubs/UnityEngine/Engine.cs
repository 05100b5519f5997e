// Stands in for Unity's Time, Debug, Application, Input, KeyCode, QualitySettings and Screen. Time is
// advanced by the player loop; Input is fed by its typed commands (key, tap); Debug prints to the
// player's output.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        static readonly DateTime started = DateTime.UtcNow;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeSinceLevelLoad => time - levelLoadTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup => (float)(DateTime.UtcNow - started).TotalSeconds;
        static float levelLoadTime;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            frameCount++;
        }

        internal static void LevelLoaded() { levelLoadTime = time; }

        internal static void Reset() { timeScale = 1f; }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message); }
        public static void Log(object message, Object context) { Write(message); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogWarning(object message, Object context) { Write("Warning: " + message); }
        public static void LogError(object message) { Write("Error: " + message); }
        public static void LogError(object message, Object context) { Write("Error: " + message); }
        public static void LogException(Exception exception) { Write("Exception: " + exception); }

        static void Write(object message)
        {
            lock (Player.Out) Player.Out.WriteLine(message);
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        static string persistent = Path.Combine(Path.GetTempPath(), "game-client-data");

        /// <summary>A folder of this machine; the host's settings point it (stand-in only setter).</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(persistent); return persistent; }
            set { persistent = value; }
        }

        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Data");
        /// <summary>This machine runs as a Linux player (stand-in only setter: a test plays the phone).</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool isPlaying => true;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        /// <summary>This machine's network counts as Wi-Fi/LAN (stand-in only setter).</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string productName => "game-client";

        public static void Quit() { Player.QuitRequested = true; }

        /// <summary>Called while quitting, it keeps the program running.</summary>
        public static void CancelQuit() { Player.QuitRequested = false; }

        /// <summary>The user grants every asked authorization here.</summary>
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) { return new AsyncOperation { isDone = true, progress = 1f }; }
        public static bool HasUserAuthorization(UserAuthorization mode) { return true; }

        /// <summary>Records the URL: there is no browser.</summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); OpenedUrls.Add(url); }

        /// <summary>Stand-in only: the URLs the code asked to open.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }

        public static AsyncOperation LoadLevelAsync(string name) { return SceneManagement.SceneManager.LoadSceneAsync(name); }
    }

    public enum UserAuthorization { WebCam = 1, Microphone = 2 }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum KeyCode { None = 0, Escape = 27, Space = 32, F1 = 282 }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static int mouseDownFrames;
        static bool mouseUp;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>There is no touch screen: taps come as the mouse.</summary>
        public static int touchCount => 0;
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButton(int button) { return button == 0 && mouseDownFrames > 0; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDownFrames == 2; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

        /// <summary>A key pressed this frame and released the next.</summary>
        internal static void PressKey(KeyCode key) { down.Add(key); }

        static Vector3 release;

        /// <summary>The mouse goes down at the point this frame and up the next, at the release point (a drag) if given.</summary>
        internal static void Tap(Vector3 position, Vector3? releasePoint = null) { mousePosition = position; release = releasePoint ?? position; mouseDownFrames = 2; }

        internal static void EndFrame()
        {
            up.Clear();
            foreach (KeyCode k in down) up.Add(k);
            down.Clear();
            mouseUp = mouseDownFrames == 1;
            if (mouseDownFrames == 2) mousePosition = release;
            if (mouseDownFrames > 0) mouseDownFrames--;
        }

        internal static void Reset() { down.Clear(); up.Clear(); mouseDownFrames = 0; mouseUp = false; }
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class QualitySettings
    {
        static int level;
        public static string[] names { get; set; } = { "Fastest", "Simple", "Good", "Fantastic" };
        public static int antiAliasing { get; set; }
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
    }
}
