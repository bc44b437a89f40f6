using org.ElvoMex.Core;
using org.ElvoMex.Tools;

namespace SolreTec.Common.Internal.Client
{
    public partial class GameClient
    {
        /// <summary>Pings the addresses of the current UrlType; the best one goes to OnBestAddressSelected.</summary>
        private void UpdatePings(bool connecting)
        {
            Settings.GlobalModel.Set("PingConnectingMessage", connecting);
            _serverPinger?.Dispose();
            _serverPinger = new ServerPinger(Cfg.CurrentUrlType, OnBestAddressSelected);
        }
    }
}
