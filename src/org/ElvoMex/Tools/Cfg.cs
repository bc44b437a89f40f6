using System;
using ZalmeNo.Internal.Proto.Stellar;

namespace org.ElvoMex.Tools
{
    /// <summary>Static settings of the running app.</summary>
    public static class Cfg
    {
        /// <summary>Turns Log.Debug off.</summary>
        public static bool ForceDebugDisable;

        public static UrlType CurrentUrlType;

        public static bool TestMode;

        /// <summary>The folder of the device's own files (device key, MAC list).</summary>
        public static string PathInfoFolder = System.IO.Path.Combine(Environment.CurrentDirectory, "Info");

        public static class GameCfg
        {
            public static PModule GameType = PModule.PGamesPilot;
        }
    }
}
