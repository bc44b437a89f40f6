using System;
using Google.Protobuf;
using log4net;

namespace org.ElvoMex.Internal
{
    // SHELL: filled by the issue "Network client".
    public abstract class ClientRequester<TReq, TRes>
        where TReq : IMessage<TReq>, new()
        where TRes : IMessage<TRes>, new()
    {
        protected Action<TRes> OnReceive { get; set; }

        public TcpStats<TReq, TRes> TcpStats { get; } = new TcpStats<TReq, TRes>(100, 30);

        protected abstract ByteString GetTrx(TRes response);

        protected abstract ByteString GetTrx(TReq request);

        protected abstract void SetExpiredStatus(TRes response);

        protected abstract TReq PingRequest { get; }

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

        protected IObservable<TRes> ObservableSend(TReq request)
        {
            throw new NotImplementedException();
        }
    }
}
