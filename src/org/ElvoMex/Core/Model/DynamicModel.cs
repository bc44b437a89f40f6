using System;
using System.Collections.Generic;
using System.Linq;

namespace org.ElvoMex.Core.Model
{
    /// <summary>
    /// A key/value store: Set stores a value and, when it differs from the stored one, raises
    /// "On" + key + "Changed" on EventManager. The getters give their default for a missing key.
    /// </summary>
    public abstract class DynamicModel
    {
        public EventManager EventManager { get; } = new EventManager();

        protected abstract bool TryGetValue(string key, out object value);

        protected abstract void StoreValue(string key, object value);

        public void Set(string key, object value)
        {
            bool changed = !TryGetValue(key, out var old) || !Equals(old, value);
            StoreValue(key, value);
            if (changed)
                EventManager.Invoke("On" + key + "Changed");
        }

        public T Get<T>(string key, T defaultValue = default)
        {
            if (!TryGetValue(key, out var value) || value == null)
                return defaultValue;
            if (value is T typed)
                return typed;
            return (T)Convert.ChangeType(value, typeof(T));
        }

        public bool GetBool(string key, bool defaultValue = false) => Get(key, defaultValue);

        public int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);

        public long GetLong(string key, long defaultValue = 0) => Get(key, defaultValue);

        public string GetString(string key, string defaultValue = null) => Get(key, defaultValue);

        /// <summary>The stored sequence as a list; a stored List is returned itself.</summary>
        public List<T> GetList<T>(string key, List<T> defaultValue = null)
        {
            if (!TryGetValue(key, out var value) || value == null)
                return defaultValue;
            return value as List<T> ?? ((IEnumerable<T>)value).ToList();
        }
    }
}
