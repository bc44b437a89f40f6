/*
 * Lets code written for PClientRequest and PClientResponse talk through PClientWebRequest and
 * PClientWebResponse. It converts every outgoing request, and every incoming answer or pushed
 * response, in both directions. Only the fields copied in the two converters cross over.
 */
using System;
using System.Linq;
using Google.Protobuf;
using org.ElvoMex.Core.Utils;
using org.ElvoMex.Internal;
using org.ElvoMex.Tools;
using org.ElvoMex.Tools.Internal;
using ZalmeNo.Internal.Proto.Stellar;
using UniRx;

namespace SolreTec.Common.Internal.Client
{
    public class GameTcpClientWebGL : ClientRequester<PClientWebRequest, PClientWebResponse>, IGameTcpClient<PClientRequest, PClientResponse>
    {
        private ByteString _token;

        public GameTcpClientWebGL()
        {
            OnReceive = UnpackResponse;
            // Statistics object exposed through IGameTcpClient.TcpStats; GameClient reads ping
            // times from it.
            TcpStats = new TcpStats<PClientRequest, PClientResponse>(100, 30);
        }

        protected override ByteString GetTrx(PClientWebResponse response)
        {
            return response.Trx;
        }

        protected override ByteString GetTrx(PClientWebRequest request)
        {
            return request.Trx;
        }

        protected override void SetExpiredStatus(PClientWebResponse response)
        {
            
        }

        protected override PClientWebRequest PingRequest { get; }

        #region IGameTcpClient
        public Action<PClientResponse> OnReceiveResponse { get; set; }

        public TcpStats<PClientRequest, PClientResponse> TcpStats { get; }

        public IObservable<PClientResponse> Send(PClientRequest request)
        {
            return ObservableSend(ConvertToWebRequest(request))
                .Select(ConvertToResponse);
        }
        #endregion

        private void UnpackResponse(PClientWebResponse response)
        {
            OnReceiveResponse?.Invoke(ConvertToResponse(response));
        }

        /// <summary>
        /// Copies only Trx, Module, Pilot, Ping and Token, so the Auth, Connection and Referrer
        /// filled in by GameClient.Request are not sent.
        /// </summary>
        private PClientWebRequest ConvertToWebRequest(PClientRequest request)
        {
            return new PClientWebRequest()
            {
                Trx = request.Trx,
                Module = request.Module,
                Pilot = request.Pilot,
                Ping = request.Ping,
                Token = request.Token
            };
        }

        /// <summary>
        /// Any unlisted web status maps to PStatus.None. Connection is never set, so the connection
        /// check in GameClient.Request never fails for these responses.
        /// </summary>
        private PClientResponse ConvertToResponse(PClientWebResponse response)
        {
            return new PClientResponse()
            {
                Trx = response.Trx,
                Pilot = response.Pilot,
                StatusDescription = response.StatusDescription,
                Ping = response.Ping,
                Event = response.Event,
                Status = response.Status switch
                {
                    PWebStatus.None => PStatus.None,
                    PWebStatus.Ok => PStatus.Ok,
                    PWebStatus.AnyErrors => PStatus.AnyErrors,
                    _ => PStatus.None
                }
            };
        }
    }
}
