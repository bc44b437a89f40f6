using Newtonsoft.Json;

namespace org.ElvoMex.Tools
{
    /// <summary>JSON of public fields and properties, as Unity's JsonUtility reads it.</summary>
    public static class JsonUtilityPro
    {
        public static T Deserialize<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }
}
