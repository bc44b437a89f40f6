using System;
using org.ElvoMex.Tools;

namespace SolreTec.Common.Internal.Client
{
    // SHELL: filled by the issue "Network client".
    public class ServerPinger : IDisposable
    {
        public ServerPinger(UrlType urlType, Action<ServerAddressData> onBestAddressSelected)
        {
        }

        public void Dispose()
        {
        }
    }
}
