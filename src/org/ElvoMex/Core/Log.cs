/*
 * Configures log4net once, before the first scene loads: a console appender with a time, level and
 * logger pattern replaces any earlier configuration of this assembly's repository. Debug, Info,
 * Warn and Error forward to the "App" logger.
 */
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using org.ElvoMex.Tools;
using UnityEngine;

namespace org.ElvoMex.Core
{
    /// <summary>The application log, over log4net, configured with a console appender before the first scene.</summary>
    public static class Log
    {
        private static readonly ILog Logger = LogManager.GetLogger("App");

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void Configure()
        {
            var layout = new PatternLayout("%date{HH:mm:ss.fff} %-5level [%logger] %message%newline");
            // Layouts and appenders built in code need ActivateOptions before use.
            layout.ActivateOptions();
            var appender = new ConsoleAppender { Layout = layout };
            appender.ActivateOptions();
            var repository = LogManager.GetRepository(typeof(Log).Assembly);
            // Resetting first keeps a repeated configuration from adding a second appender and
            // printing every line twice.
            repository.ResetConfiguration();
            BasicConfigurator.Configure(repository, appender);
        }

        public static void Debug(object message)
        {
            // Only Debug checks this flag; the other levels always forward.
            if (!Cfg.ForceDebugDisable)
                Logger.Debug(message);
        }

        public static void Info(object message) => Logger.Info(message);

        public static void Warn(object message) => Logger.Warn(message);

        public static void Error(object message) => Logger.Error(message);
    }
}
