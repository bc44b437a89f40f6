using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace org.ElvoMex.Core
{
    /// <summary>Texts by key from translations.json, which ships beside the program.</summary>
    public class Translation
    {
        private static Translation _text;
        private readonly Dictionary<string, string> _texts;

        private Translation(Dictionary<string, string> texts)
        {
            _texts = texts;
        }

        public static Translation Text => _text ??= new Translation(
            JsonConvert.DeserializeObject<Dictionary<string, string>>(
                File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "translations.json"))));

        /// <summary>The text of key formatted with args; an unknown key gives the key itself.</summary>
        public string Get(string key, params object[] args)
        {
            return _texts.TryGetValue(key, out var text) ? string.Format(text, args) : key;
        }
    }
}
