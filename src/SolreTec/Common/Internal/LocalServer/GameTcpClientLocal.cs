using System;
using log4net;
using org.ElvoMex.Internal;
using SolreTec.Common.Internal.Client;
using ZalmeNo.Internal.Proto.Stellar;

namespace SolreTec.Common.Internal.LocalServer
{
    // SHELL: filled by the issue "Network client".
    public class GameTcpClientLocal : IGameTcpClient<PClientRequest, PClientResponse>
    {
        public Action<PClientResponse> OnReceiveResponse { get; set; }

        public TcpStats<PClientRequest, PClientResponse> TcpStats { get; } = new TcpStats<PClientRequest, PClientResponse>(100, 30);

        public void Init(TcpConfig config, ILog log)
        {
        }

        public void Update(float deltaTime)
        {
        }

        public bool IsConnected() => false;

        public void Reconnect()
        {
        }

        public void Dispose()
        {
        }

        public IObservable<PClientResponse> Send(PClientRequest request) => throw new NotImplementedException();
    }
}
