using System.Collections.Generic;
using ZalmeNo.Internal.Proto.Stellar;

namespace SolreTec.RocketGame.InternalRocket
{
    /// <summary>
    /// Names of other devices by client and device id. A name asked for and not cached is wanted
    /// until an answer stores it.
    /// </summary>
    public class DeviceNamesCache
    {
        private readonly Dictionary<(PClient, ulong), string> _names = new Dictionary<(PClient, ulong), string>();
        private readonly HashSet<(PClient, ulong)> _wanted = new HashSet<(PClient, ulong)>();

        /// <summary>The cached name, or null after recording it as wanted.</summary>
        public string GetName(PClient clientId, ulong deviceId)
        {
            if (_names.TryGetValue((clientId, deviceId), out var name))
                return name;
            _wanted.Add((clientId, deviceId));
            return null;
        }

        /// <summary>The wanted names as a request, or null when none is wanted.</summary>
        public PDeviceNames GetNotCachedNames()
        {
            if (_wanted.Count == 0)
                return null;
            var names = new PDeviceNames();
            foreach (var (clientId, deviceId) in _wanted)
                names.DeviceIds.Add(new PDeviceId { ClientId = clientId, DeviceId = deviceId });
            return names;
        }

        public void UpdateNameId(PClient clientId, ulong deviceId, string name)
        {
            _names[(clientId, deviceId)] = name;
            _wanted.Remove((clientId, deviceId));
        }
    }
}
