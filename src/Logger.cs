/*
 * Sets up log4net and writes through it. Constructing a Logger configures the root repository with
 * either a UTF-8 rolling file appender or a forwarding appender that has no targets. Each
 * construction adds its appender to the root, alongside any added earlier. Every Logger instance
 * then writes through one shared static log4net logger, and the appender's threshold is the only
 * level filter.
 */
using System;
using System.Text;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace Lordalix.Logging
{
    internal class LoggerClass
    {
        public static void ConfigureFileAppender(string logFile, Level level)
        {
            // Adds the appender to the root logger, then opens the root to every level so that
            // only the appender's Threshold decides what gets written.
            BasicConfigurator.Configure(GetFileAppender(logFile, level));
            ((Hierarchy)LogManager.GetRepository()).Root.Level = Level.All;
        }

        public static void ConfigureNullAppender()
        {
            BasicConfigurator.Configure(GetNullAppender());
            ((Hierarchy)LogManager.GetRepository()).Root.Level = Level.All;
        }

        private static IAppender GetFileAppender(string logFile, Level level)
        {
            PatternLayout patternLayout = new PatternLayout("%date [%level] - %message%newline");
            // log4net applies a layout's or appender's settings only after ActivateOptions runs,
            // so it is called once all properties are set.
            patternLayout.ActivateOptions();
            // Rolls by size at 10485760 bytes (10 MiB). StaticLogFileName keeps writing to logFile
            // itself while older content moves to numbered backups. MinimalLock holds the file
            // only during each write.
            RollingFileAppender rollingFileAppender = new RollingFileAppender
            {
                File = logFile,
                Encoding = Encoding.UTF8,
                RollingStyle = RollingFileAppender.RollingMode.Size,
                MaxFileSize = 10485760L,
                StaticLogFileName = true,
                AppendToFile = true,
                Threshold = level,
                Layout = patternLayout,
                LockingModel = new FileAppender.MinimalLock()
            };
            rollingFileAppender.ActivateOptions();
            return rollingFileAppender;
        }

        private static IAppender GetNullAppender()
        {
            PatternLayout patternLayout = new PatternLayout("%date [%level] - %message%newline");
            patternLayout.ActivateOptions();
            // No appenders are attached to this forwarder, so events reach no output.
            ForwardingAppender forwardingAppender = new ForwardingAppender
            {
                Layout = patternLayout
            };
            forwardingAppender.ActivateOptions();
            return forwardingAppender;
        }
    }

    public class Logger
    {
        /// <summary>
        /// Shared by every instance, so all Logger objects log through the same named logger.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(typeof(LoggerClass));

        public Logger(string path, bool loglevel)
        {
            if (path == null)
            {
                LoggerClass.ConfigureNullAppender();
            }
            else
            {
                // A true loglevel passes Debug and above. A false one keeps only Error and Fatal,
                // so Info("x") is dropped by the threshold.
                LoggerClass.ConfigureFileAppender(path, loglevel ? Level.Debug : Level.Error);
            }
        }

        /// <summary>
        /// Has no body, so appenders configured by the constructor stay active after it is called.
        /// </summary>
        public void Release()
        {
        }

        public void Info(string text)
        {
            if (_log != null)
            {
                _log.Info(text);
            }
        }

        public void Debug(string text)
        {
            if (_log != null)
            {
                _log.Debug(text);
            }
        }

        public void Warn(string text)
        {
            if (_log != null)
            {
                _log.Warn(text);
            }
        }

        public void Error(string text)
        {
            if (_log != null)
            {
                _log.Error(text);
            }
        }

        public void Error(string text, Exception e)
        {
            if (_log != null)
            {
                _log.Error(text, e);
            }
        }

        public void Fatal(string text)
        {
            if (_log != null)
            {
                _log.Fatal(text);
            }
        }

        public void Fatal(string text, Exception e)
        {
            if (_log != null)
            {
                _log.Fatal(text, e);
            }
        }
    }

    public enum LogLevel
    {
        INFO,
        DEBUG,
        WARN,
        ERROR,
        FATAL
    }
}
