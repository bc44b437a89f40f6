using System.Collections.Generic;

namespace org.ElvoMex.Internal
{
    // SHELL: filled by the issue "Network client".
    public class TcpStats<TReq, TRes>
    {
        public TcpStats(int pingSamples, int trafficWindowSeconds)
        {
        }

        public int TransportConnected { get; private set; }
        public int TransportDisconnected { get; private set; }
        public PingStats PingResponse { get; } = new PingStats();
        public PingStats PingComplete { get; } = new PingStats();
        public SizeStats RequestSizeHandler { get; } = new SizeStats();
        public SizeStats ResponseSizeHandler { get; } = new SizeStats();
        public SizeStats ResponseSizeNoTrxHandler { get; } = new SizeStats();
        public TrafficStats SentTraffic { get; } = new TrafficStats();
        public TrafficStats ReceivedTraffic { get; } = new TrafficStats();

        public Dictionary<string, object> GetAllStats() => new Dictionary<string, object>();
    }

    public class PingStats
    {
        public double AveragePing { get; }
        public int MaxPing { get; }
        public int LastPing { get; }
    }

    public class SizeStats
    {
        public double AverageSize { get; }
        public int MaxSize { get; }
    }

    public class TrafficStats
    {
        public long Bytes { get; }
        public double BytesPerSecond { get; }
        public long TotalBytes { get; }
    }
}
