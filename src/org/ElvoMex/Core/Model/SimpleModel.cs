/*
 * Keeps DynamicModel's values in a dictionary, each read and write under a lock on it; a store
 * replaces any earlier value of the key.
 */
using System.Collections.Generic;

namespace org.ElvoMex.Core.Model
{
    /// <summary>The in-memory DynamicModel.</summary>
    public class SimpleModel : DynamicModel
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        protected override bool TryGetValue(string key, out object value)
        {
            lock (_values)
                return _values.TryGetValue(key, out value);
        }

        protected override void StoreValue(string key, object value)
        {
            lock (_values)
                _values[key] = value;
        }
    }
}
