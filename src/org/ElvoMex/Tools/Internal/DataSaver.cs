/*
 * Writes objects as JSON text files with Newtonsoft.Json, creating the target folder first, and
 * reads them back into a given type.
 */
using System.IO;
using Newtonsoft.Json;

namespace org.ElvoMex.Tools.Internal
{
    /// <summary>Objects saved to and loaded from JSON files.</summary>
    public static class DataSaver
    {
        public static string CombineEndPoint(string folder, string fileName) => System.IO.Path.Combine(folder, fileName);

        public static bool IsExists(string path) => File.Exists(path);

        /// <summary>
        /// indented has no effect when loading; either layout parses the same.
        /// </summary>
        public static T Load<T>(string path, bool indented)
        {
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
        }

        public static void Save(object data, string path, bool indented)
        {
            // GetFullPath comes first because a bare file name would give an empty folder name,
            // which CreateDirectory rejects.
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path)));
            File.WriteAllText(path, JsonConvert.SerializeObject(data, indented ? Formatting.Indented : Formatting.None));
        }
    }
}
