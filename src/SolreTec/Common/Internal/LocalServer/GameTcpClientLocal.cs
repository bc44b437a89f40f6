using System;
using GameServer;
using log4net;
using org.ElvoMex.Internal;
using SolreTec.Common.Internal.Client;
using UniRx;
using ZalmeNo.Internal.Proto.Stellar;

namespace SolreTec.Common.Internal.LocalServer
{
    /// <summary>
    /// The client of demo play: the game server's logic runs in-process, its clock moved by Update;
    /// each request is answered at once, pushes go to OnReceiveResponse from Update.
    /// </summary>
    public class GameTcpClientLocal : IGameTcpClient<PClientRequest, PClientResponse>
    {
        private PilotGameLogic _logic;
        private PilotSession _session;

        public Action<PClientResponse> OnReceiveResponse { get; set; }

        public TcpStats<PClientRequest, PClientResponse> TcpStats { get; } = new TcpStats<PClientRequest, PClientResponse>(100, 30);

        public void Init(TcpConfig config, ILog log)
        {
            _logic ??= new PilotGameLogic();
            Reconnect();
        }

        public void Update(float deltaTime)
        {
            if (_session == null)
                return;
            _logic.Advance(deltaTime);
            foreach (PClientResponse push in _logic.TakePushes(_session))
                OnReceiveResponse?.Invoke(push);
        }

        public bool IsConnected() => _session != null;

        /// <summary>A new connection to the same logic, so the device keeps its balances.</summary>
        public void Reconnect()
        {
            if (_logic == null)
                return;
            Dispose();
            _session = _logic.Connect();
        }

        public void Dispose()
        {
            if (_session != null)
                _logic.Disconnect(_session);
            _session = null;
        }

        /// <summary>Answers at once; the observable gives that answer to each subscriber.</summary>
        public IObservable<PClientResponse> Send(PClientRequest request)
        {
            PClientResponse answer = _session != null ? _logic.Handle(_session, request) : null;
            return Observable.Create<PClientResponse>(observer =>
            {
                if (answer == null)
                    observer.OnError(new InvalidOperationException("The local server is not connected"));
                else
                {
                    observer.OnNext(answer);
                    observer.OnCompleted();
                }

                return Disposable.Empty;
            });
        }
    }
}
