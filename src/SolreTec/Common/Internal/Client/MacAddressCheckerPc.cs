/*
 * Collects this machine's physical network adapters, skipping virtual and wireless ones, and
 * compares their MAC addresses with the list saved on the previous run in a file under
 * Cfg.PathInfoFolder. Init decides whether the machine still looks the same and then saves the
 * current list, so each run is compared with the one before it. When no adapter passes the filter,
 * a random per-instance session id is used as the only MAC. NetworkAdapter is the saved and logged
 * form of one adapter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using Google.Protobuf;
using org.ElvoMex.Core;
using org.ElvoMex.Tools;
using org.ElvoMex.Tools.Internal;
using org.ElvoMex.Core.Utils;
using UnityEngine;

namespace SolreTec.Common.Internal.Client
{
    public class MacAddressCheckerPc : IMacAddressCheckerModule
    {
        /// <summary>
        /// string.Contains is case-sensitive, so each word is listed in two casings. An adapter
        /// whose name or description contains any of them is skipped, but other casings, such as
        /// all capitals, do not match.
        /// </summary>
        private readonly List<string> _excludeKeys = new List<string>()
                                                     {
                                                         "virtual",
                                                         "Virtual",
                                                         "Wireless",
                                                         "wireless",
                                                     };

        private const string MacFileName = "mac.device_id";

        private List<NetworkAdapter> _adaptersCurrent = new List<NetworkAdapter>();
        private string _macPath;
        /// <summary>
        /// A random 16-byte GUID created once per instance and sent in place of the MACs when no
        /// adapters are found.
        /// </summary>
        private ByteString _session;
        private bool _macsCorrect;

        /// <summary>
        /// Path and session are set only on the first call. Matching examples: stored A,B with
        /// current B,C gives true; stored A with current C gives false. A stored list that loads as
        /// null or empty gives true, and so do a missing file and having no current adapters.
        /// </summary>
        public void Init()
        {
            if (string.IsNullOrEmpty(_macPath))
            {
                _macPath = DataSaver.CombineEndPoint(Cfg.PathInfoFolder, MacFileName);
            }

            if (_session == null || _session.Length == 0)
            {
                _session = ByteString.CopyFrom(System.Guid.NewGuid().ToByteArray());
            }

            Log.Info("Load MAC collection from " + _macPath);
            _adaptersCurrent = GetAdapters();

            if (DataSaver.IsExists(_macPath))
            {
                List<NetworkAdapter> adaptersLoaded = DataSaver.Load<List<NetworkAdapter>>(_macPath, false) ?? new List<NetworkAdapter>();
                _macsCorrect = _adaptersCurrent.Any(current => adaptersLoaded.Any(old => old.Mac == current.Mac))
                               || adaptersLoaded.Count == 0;
                Log.Info("adapters load:\n" + string.Join("\n", adaptersLoaded));
            }
            else
            {
                _macsCorrect = true;
            }
            
            if (_adaptersCurrent.Count == 0)
            {
                Log.Info("Mac current Adapters = 0, use session = " + _session.ToKeyString());
                _macsCorrect = true;
            }

            // Overwrites the stored list with the current one, so a changed machine becomes the
            // reference for the next run.
            Save();

            Log.Info($"MACs correct = {_macsCorrect}\ncurrent =\n{string.Join("\n", _adaptersCurrent)}");
        }

        public bool CheckAdapters()
        {
            return _macsCorrect;
        }

        /// <summary>
        /// Returns new ByteString copies of the current MACs, or a one-element list holding the
        /// session id when there are none; it never returns null.
        /// </summary>
        public List<ByteString> GetMacAddresses()
        {
            if (_adaptersCurrent.Count == 0)
            {
                return new List<ByteString>() { _session };
            }

            return _adaptersCurrent.Select(a => ByteString.CopyFrom(a.MacBytes)).ToList();
        }

        public void Save()
        {
            DataSaver.Save(_adaptersCurrent, _macPath, false);
            Log.Info("Saving network adapters:\n" + string.Join("\n", _adaptersCurrent));
        }

        private List<NetworkAdapter> GetAdapters()
        {
            // The disable_mac_collect flag empties the list, which makes Init report correct and
            // makes GetMacAddresses fall back to the session id.
            if (CommandLineArgs.GetFlagBool("disable_mac_collect"))
            {
                return new List<NetworkAdapter>();
            }

            return FilterNetworkInterfaces(NetworkInterface.GetAllNetworkInterfaces())
                .Select(s => new NetworkAdapter(s))
                .ToList();
        }

        /// <summary>
        /// Also drops adapters whose physical address has zero bytes.
        /// </summary>
        private List<NetworkInterface> FilterNetworkInterfaces(NetworkInterface[] adapters)
        {
            return adapters
                .Where(a => !_excludeKeys.Any(ex => a.Description.Contains(ex) || a.Name.Contains(ex)))
                .Where(a => a.GetPhysicalAddress().GetAddressBytes().Length > 0)
                .ToList();
        }
        
        /// <summary>
        /// Logs every adapter and then the filtered ones, with counts, so the effect of the filter
        /// can be checked.
        /// </summary>
        private void PrintAllMacAddresses()
        {
            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
            Debug.Log($"*** ALL adapters count = {adapters.Length}");
            adapters.Select(s => new NetworkAdapter(s)).ForEach(Debug.Log);
            
            List<NetworkInterface> filteredTypeAdapters = FilterNetworkInterfaces(adapters);
            Debug.Log($"*** FILTERED adapters count = {filteredTypeAdapters.Count}");
            filteredTypeAdapters.Select(s => new NetworkAdapter(s)).ForEach(Debug.Log);
        }
        
        [System.Serializable]
        public class NetworkAdapter
        {
            public string Id { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            public NetworkInterfaceType Type { get; set; }
            public OperationalStatus OperationalStatus { get; set; }

            public string Mac { get; set; }
            public byte[] MacBytes { get; set; }

            public NetworkAdapter()
            {
                
            }
            
            public NetworkAdapter(NetworkInterface adapter)
            {
                Id = adapter.Id;
                Name = adapter.Name;
                Description = adapter.Description;
                Type = adapter.NetworkInterfaceType;
                OperationalStatus = adapter.OperationalStatus;

                PhysicalAddress macAddress = adapter.GetPhysicalAddress();
                MacBytes = macAddress.GetAddressBytes();
                // Mac is the key-string form of MacBytes, and it is the value that matches saved
                // adapters against current ones.
                Mac = ByteString.CopyFrom(MacBytes).ToKeyString();
            }

            public override string ToString()
            {
                return $"Id: {Id}, Name: {Name}, Description: {Description}, Type: {Type}, Mac: {Mac}, Status={OperationalStatus}";
            }
        }
    }
}
