using System;

namespace SolreTec.Common.Internal.Client
{
    /// <summary>The server answered with an error Status; its description is the message.</summary>
    public class GameTcpException<T> : Exception
    {
        public GameTcpException(T status, string description) : base(description)
        {
            Status = status;
        }

        public T Status { get; }
    }
}
