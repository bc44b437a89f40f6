/*
 * An exception for a refused connection: its message embeds the server's PResult, and Result keeps
 * that value for callers to inspect.
 */
using System;
using ZalmeNo.Internal.Proto.Stellar;

namespace SolreTec.Common.Internal.Client
{
    /// <summary>The server refused the connection with Result.</summary>
    public class ConnectionException : Exception
    {
        public ConnectionException(PResult result) : base("Connection result " + result)
        {
            Result = result;
        }

        public PResult Result { get; }
    }
}
