// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): values persisted to a file.
namespace UnityEngine
{
    public static class PlayerPrefs
    {
        public static bool HasKey(string key) => false;

        public static int GetInt(string key, int defaultValue = 0) => defaultValue;

        public static void SetInt(string key, int value)
        {
        }
    }
}
