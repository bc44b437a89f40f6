/*
 * Declares a module that can initialise, check network adapters, list MAC addresses as ByteStrings
 * and save.
 */
using System.Collections.Generic;
using Google.Protobuf;

namespace SolreTec.Common.Internal.Client
{
    public interface IMacAddressCheckerModule
    {
        void Init();

        bool CheckAdapters();

        List<ByteString> GetMacAddresses();

        void Save();
    }
}
