namespace SolreTec.Common.Internal.Client
{
    /// <summary>A server address and its measured ping in milliseconds.</summary>
    public class ServerAddressData
    {
        public string Ip;
        public int Port;
        public long Ping;
    }
}
