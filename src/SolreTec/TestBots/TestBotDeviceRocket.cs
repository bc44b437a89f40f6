using Google.Protobuf;

namespace SolreTec.TestBots
{
    // SHELL: filled by the issue "TestBots".
    public class TestBotDeviceRocket : TestBotDevice
    {
        public TestBotDeviceRocket(ByteString token, int index, int accountId, FastLogger logger)
        {
        }

        public override void Init()
        {
        }
    }
}
