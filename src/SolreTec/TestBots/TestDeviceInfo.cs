namespace SolreTec.TestBots
{
    /// <summary>A bot device from the devices files: its account and its token as hex.</summary>
    public class TestDeviceInfo
    {
        public int AccountId;
        public string Token;
    }
}
