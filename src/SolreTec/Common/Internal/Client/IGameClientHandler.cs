using ZalmeNo.Internal.Proto.Stellar;

namespace SolreTec.Common.Internal.Client
{
    /// <summary>The game's handler of server pushes.</summary>
    public interface IGameClientHandler
    {
        void ResponseHandle(PClientResponse response);

        /// <summary>A one-line summary of a response, for the log.</summary>
        string LogResponse(PClientResponse response);
    }
}
