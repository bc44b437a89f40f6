// Stand-in for the Unity engine (UnityEngine.SceneManagement): the active scene's name, and scene
// loads that destroy what is not kept with DontDestroyOnLoad.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static string _active = "Main";
        private static string _pending;

        public static Scene GetActiveScene() => new Scene { name = _active };

        /// <summary>At the end of the current frame (at once outside a frame) destroys the scene's objects and makes sceneName active.</summary>
        public static void LoadScene(string sceneName)
        {
            _pending = sceneName;
            if (!PlayerLoop.InFrame)
                LoadPending();
        }

        internal static void Reset(string sceneName)
        {
            _active = sceneName;
            _pending = null;
        }

        internal static void LoadPending()
        {
            if (_pending == null)
                return;
            string sceneName = _pending;
            _pending = null;
            Object.DestroyAll(true);
            _active = sceneName;
        }
    }
}
