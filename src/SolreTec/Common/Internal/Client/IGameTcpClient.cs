using System;
using log4net;
using org.ElvoMex.Internal;

namespace SolreTec.Common.Internal.Client
{
    /// <summary>A game server connection: requests answered by observables, pushes to OnReceiveResponse.</summary>
    public interface IGameTcpClient<TReq, TRes>
    {
        Action<TRes> OnReceiveResponse { get; set; }

        TcpStats<TReq, TRes> TcpStats { get; }

        void Init(TcpConfig config, ILog log);

        void Update(float deltaTime);

        bool IsConnected();

        void Reconnect();

        void Dispose();

        IObservable<TRes> Send(TReq request);
    }
}
