// Stand-in for the Unity engine (UnityEngine.SceneManagement): the active scene's name and scene loads.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = "Main" };

        public static void LoadScene(string sceneName)
        {
        }
    }
}
