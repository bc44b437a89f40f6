namespace org.ElvoMex.Internal
{
    /// <summary>Where a ClientRequester connects, and when it compresses what it sends.</summary>
    public class TcpConfig
    {
        public bool Compression;
        public int CompressionFromSize;
        public string Host;
        public int Port;
    }
}
