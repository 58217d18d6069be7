using System;
using System.IO;
using System.Linq;
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace ValvaTo
{
    /// <summary>
    /// Writes the app's log through log4net into a file a day under the app folder's logs folder.
    /// </summary>
    public static class LogHelper
    {
        private const string RepositoryName = "ValvaTo";

        private static readonly ILog log = CreateLog();

        private static ILog CreateLog()
        {
            var layout = new PatternLayout("%date [%thread] %-5level %message%newline");
            layout.ActivateOptions();
            var appender = new RollingFileAppender
            {
                File = Path.Combine(ServiceSystem.AppFolder, "logs") + Path.DirectorySeparatorChar,
                AppendToFile = true,
                StaticLogFileName = false,
                RollingStyle = RollingFileAppender.RollingMode.Date,
                DatePattern = "yyyy-MM-dd'.log'",
                LockingModel = new FileAppender.MinimalLock(),
                Layout = layout,
            };
            appender.ActivateOptions();
            var hierarchy = (Hierarchy)LogManager.CreateRepository(RepositoryName);
            hierarchy.Root.AddAppender(appender);
            hierarchy.Root.Level = log4net.Core.Level.All;
            hierarchy.Configured = true;
            return LogManager.GetLogger(RepositoryName, typeof(LogHelper));
        }

        public static void Info(string msg)
        {
            log.Info(msg);
        }

        public static void Info(string msg, Exception ex)
        {
            log.Info(msg, ex);
        }

        public static void Error(string msg)
        {
            log.Error(msg);
        }

        public static void Debug(string msg)
        {
            log.Debug(msg);
        }

        /// <summary>
        /// The file the log is written to now, or null when no file appender is set up.
        /// </summary>
        public static string GetLogFilePath()
        {
            return LogManager.GetRepository(RepositoryName).GetAppenders().OfType<FileAppender>().FirstOrDefault()?.File;
        }
    }
}
