/*
 * Forwards initialisation, the adapter check, the MAC lookup and saving to a MacAddressCheckerPc
 * created with each instance; GameClient calls Init before the other methods.
 */
using System.Collections.Generic;
using Google.Protobuf;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Utils;
using org.ElvoMex.Tools;
using org.ElvoMex.Tools.Internal;
using UnityEngine;

namespace SolreTec.Common.Internal.Client
{
    public class MacAddressChecker
    {
        /// <summary>
        /// The module is fixed here and cannot be replaced after construction.
        /// </summary>
        private readonly IMacAddressCheckerModule _module = new MacAddressCheckerPc();

        public void Init()
        {
            _module.Init();
        }

        public bool CheckAdapters()
        {
            return _module.CheckAdapters();
        }

        public List<ByteString> GetMacAddresses()
        {
            return _module.GetMacAddresses();
        }
        
        public void Save()
        {
            _module.Save();
        }
    }
}
