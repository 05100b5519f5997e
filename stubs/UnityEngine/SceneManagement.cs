// Stands in for UnityEngine.SceneManagement: loading a scene destroys the roots that are not
// DontDestroyOnLoad and builds the named scene from the host's list (Player.Scenes), at frame end.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded => name is not null;
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        static string active = "";
        static string pending;
        static AsyncOperation pendingOperation;

        public static Scene GetActiveScene() { return new Scene { name = active }; }

        public static void LoadScene(string sceneName) { pending = sceneName; pendingOperation = null; }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            pending = sceneName;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        /// <summary>Only one scene is open at a time here: unloading the active one is left to the next load.</summary>
        [System.Obsolete] public static bool UnloadScene(string sceneName) { return sceneName == active; }

        internal static void SetActive(string name) { active = name; }

        /// <summary>Drops a load not yet done (a fresh start in tests).</summary>
        internal static void Reset() { active = ""; pending = null; pendingOperation = null; }

        internal static void EndFrame()
        {
            if (pending is null) return;
            if (pendingOperation is not null && !pendingOperation.allowSceneActivation) { pendingOperation.progress = 0.9f; return; }
            string name = pending;
            AsyncOperation op = pendingOperation;
            pending = null;
            pendingOperation = null;
            Player.BuildScene(name);
            Time.LevelLoaded();
            if (op is not null) { op.progress = 1f; op.isDone = true; }
        }
    }
}
