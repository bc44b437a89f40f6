/*
 * The contract for a main game client: a connection flag, and Request, which gives the answer to a
 * PClientRequest as an observable.
 */
using System;
using Google.Protobuf;
using ZalmeNo.Internal.Proto.Stellar;

namespace SolreTec.Common.Internal.Client
{
    public interface IGameClientMainRequester
    {
        bool Connected { get; }

        IObservable<PClientResponse> Request(PClientRequest req, ByteString trx = null, bool addConnection = true);
    }
}
