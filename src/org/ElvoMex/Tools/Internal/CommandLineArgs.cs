using System;
using System.Linq;

namespace org.ElvoMex.Tools.Internal
{
    public static class CommandLineArgs
    {
        /// <summary>The program's command line; the host may replace it.</summary>
        public static string[] Args { get; set; } = Environment.GetCommandLineArgs();

        /// <summary>True when the command line has -name.</summary>
        public static bool GetFlagBool(string name) => Args.Contains("-" + name);
    }
}
