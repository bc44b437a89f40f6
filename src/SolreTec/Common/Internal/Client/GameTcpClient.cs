/*
 * Adapts the base ClientRequester to the main PClientRequest and PClientResponse messages behind
 * the IGameTcpClient interface that GameClient uses. Requests go out through Send. Pushed
 * responses arrive through OnReceive, which is wired to UnpackResponse and forwarded to
 * OnReceiveResponse.
 */
using System;
using Google.Protobuf;
using UniRx;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Utils;
using org.ElvoMex.Internal;
using org.ElvoMex.Tools;
using org.ElvoMex.Tools.Internal;
using SolreTec.Common.Internal;
using ZalmeNo.Internal.Proto.Stellar;
using UnityEngine;
using SolreTec.Common.Internal.Client;

namespace SolreTec.Common.Internal.Client
{
    public class GameTcpClient : ClientRequester<PClientRequest, PClientResponse>, IGameTcpClient<PClientRequest, PClientResponse>
    {
        private Func<PClientRequest> _pingRequestFunc;

        public GameTcpClient(Func<PClientRequest> pingRequestFunc)
        {
            _pingRequestFunc = pingRequestFunc;
            OnReceive = UnpackResponse;
        }

        protected override ByteString GetTrx(PClientResponse response)
        {
            return response.Trx;
        }

        /// <summary>
        /// Sets IsExpired on each response the base class passes here.
        /// </summary>
        protected override void SetExpiredStatus(PClientResponse response)
        {
            response.IsExpired = true;
        }

        /// <summary>
        /// Invokes the supplied factory on every read, so the base class receives a new ping
        /// request each time.
        /// </summary>
        protected override PClientRequest PingRequest => _pingRequestFunc.Invoke();

        protected override ByteString GetTrx(PClientRequest request)
        {
            return request.Trx;
        }

        public Action<PClientResponse> OnReceiveResponse { get; set; }

        public virtual IObservable<PClientResponse> Send(PClientRequest request)
        {
            return ObservableSend(request);
        }

        public void UnpackResponse(PClientResponse response)
        {
            OnReceiveResponse?.Invoke(response);
        }
    }
}
