using System.Collections.Generic;
using org.ElvoMex.Internal;
using SolreTec.GameStats;
using ZalmeNo.Internal.Proto.Stellar;

namespace SolreTec.TestBots
{
    // SHELL: filled by the issue "TestBots".
    public abstract class TestBotDevice
    {
        public List<TestBotPlayer> Players { get; } = new List<TestBotPlayer>();
        public Statistics DeviceStats { get; } = new Statistics();
        public int ReconnectCount;
        public TcpStats<PClientRequest, PClientResponse> TcpStats => null;

        public abstract void Init();

        public void UpdateThis(float deltaTime)
        {
        }

        public void Dispose()
        {
        }
    }

    public class TestBotPlayer
    {
        public Statistics Stats { get; } = new Statistics();
    }
}
