// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): values persisted to PlayerPrefs.json in
// the working directory, loaded on first use.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";
        private static Dictionary<string, int> _values;

        private static Dictionary<string, int> Values => _values ??= File.Exists(FileName)
            ? JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(FileName))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            // Every SetInt rewrites the file, unlike Unity, which writes on Save or on quit.
            File.WriteAllText(FileName, JsonConvert.SerializeObject(Values));
        }
    }
}
