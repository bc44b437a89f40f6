/*
 * No-op adapter module: it reports the adapters as correct and returns null for the MACs, which
 * GameClient.InsertMacAddresses treats as nothing to add.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;
using Google.Protobuf;
using org.ElvoMex.Core;
using org.ElvoMex.Tools;
using org.ElvoMex.Tools.Internal;

namespace SolreTec.Common.Internal.Client
{
    public class MacAddressCheckerEmpty : IMacAddressCheckerModule
    {
        public void Init()
        {
            
        }

        public bool CheckAdapters()
        {
            return true;
        }

        public List<ByteString> GetMacAddresses()
        {
            return null;
        }

        public void Save()
        {
            
        }
    }
}
