using System;
using Google.Protobuf;

namespace org.ElvoMex.Tools.Internal
{
    public static class InternalUtils
    {
        /// <summary>A new transaction id: 16 random bytes.</summary>
        public static ByteString CreateTrx() => ByteString.CopyFrom(Guid.NewGuid().ToByteArray());

        /// <summary>trx when it is set, else a new one.</summary>
        public static ByteString CheckAndGetTrx(ByteString trx) => trx == null || trx.IsEmpty ? CreateTrx() : trx;
    }
}
