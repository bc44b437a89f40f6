using System;
using org.ElvoMex.Tools.Internal;

namespace SolreTec.TestBots
{
    /// <summary>Where TestBots reads its devices and settings and writes its results, and the settings.</summary>
    public static class TestCfg
    {
        private const string SettingsFile = "settings.json";

        /// <summary>The TestBots folder: devices/, settings.json and result/.</summary>
        public static string Path = System.IO.Path.Combine(Environment.CurrentDirectory, "TestBots");

        /// <summary>This run's result folder, chosen by TestBotMain.</summary>
        public static string PathResult;

        public static TestSettings Settings = new TestSettings();

        /// <summary>Reads settings.json from Path; when there is none, writes the defaults there.</summary>
        public static void LoadSettings()
        {
            var file = DataSaver.CombineEndPoint(Path, SettingsFile);
            if (DataSaver.IsExists(file))
            {
                Settings = DataSaver.Load<TestSettings>(file, true);
                return;
            }

            Settings = new TestSettings();
            SaveSettings();
        }

        public static void SaveSettings()
        {
            DataSaver.Save(Settings, DataSaver.CombineEndPoint(Path, SettingsFile), true);
        }
    }

    /// <summary>Which loaded devices play, and the game server they play on.</summary>
    public class TestSettings
    {
        public int SkipDevices;
        public int MaxDevices = 100;
        public string Host = "127.0.0.1";
        public int Port = 7770;
    }
}
