namespace SolreTec.TestBots
{
    // SHELL: filled by the issue "TestBots".
    public static class TestCfg
    {
        public static string Path = "TestBots";
        public static string PathResult;
        public static TestSettings Settings = new TestSettings();

        public static void LoadSettings()
        {
        }

        public static void SaveSettings()
        {
        }
    }

    public class TestSettings
    {
        public int SkipDevices;
        public int MaxDevices = 100;
    }
}
