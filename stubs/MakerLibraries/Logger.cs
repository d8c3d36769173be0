// Stand-in for the maker's library Telravio.Common.Logger (ILogger, LoggerFactory, LoggingLevel and the logger's
// Configuration), with only the members src/Log.cs calls. Each entry is handed on to Serilog's file sink, which writes
// it to CompleteLoggingFilePath: the file Telravio.log in the folder that the setting "Logger:LogLocation" names.
using System;
using System.Collections.Specialized;
using System.IO;
using Serilog;
using Serilog.Events;
using Telravio.Common.Logger.Models;

namespace Telravio.Common.Logger.Enums
{
    public enum LoggingLevel
    {
        Debug,
        Information,
        Warning,
        Error
    }
}

namespace Telravio.Common.Logger.Models
{
    public class Configuration
    {
        public Configuration(NameValueCollection settings)
        {
            CompleteLoggingFilePath = Path.Combine(settings["Logger:LogLocation"], "Telravio.log");
        }

        public string CompleteLoggingFilePath { get; }
    }
}

namespace Telravio.Common.Logger
{
    // The last parameter of each method is the caller's context; src/ always passes null, and it is not written.
    public interface ILogger
    {
        Configuration Config { get; }

        void Debug(string messageTemplate, object[] args, string context);
        void Debug(string messageTemplate, Exception exception, object[] args, string context);
        void Info(string messageTemplate, object[] args, string context);
        void Info(string messageTemplate, Exception exception, object[] args, string context);
        void Warn(string messageTemplate, object[] args, string context);
        void Warn(string messageTemplate, Exception exception, object[] args, string context);
        void Error(string messageTemplate, object[] args, string context);
        void Error(string messageTemplate, Exception exception, object[] args, string context);
    }

    public static class LoggerFactory
    {
        public static ILogger Logger(Configuration config)
        {
            return new SerilogFileLogger(config);
        }

        private class SerilogFileLogger : ILogger
        {
            private readonly Serilog.ILogger logger;

            public SerilogFileLogger(Configuration config)
            {
                Config = config;
                logger = new LoggerConfiguration().MinimumLevel.Debug()
                    .WriteTo.File(config.CompleteLoggingFilePath, outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff} [{Level}] {Message:lj}{NewLine}{Exception}")
                    .CreateLogger();
            }

            public Configuration Config { get; }

            public void Debug(string messageTemplate, object[] args, string context) => Write(LogEventLevel.Debug, null, messageTemplate, args);
            public void Debug(string messageTemplate, Exception exception, object[] args, string context) => Write(LogEventLevel.Debug, exception, messageTemplate, args);
            public void Info(string messageTemplate, object[] args, string context) => Write(LogEventLevel.Information, null, messageTemplate, args);
            public void Info(string messageTemplate, Exception exception, object[] args, string context) => Write(LogEventLevel.Information, exception, messageTemplate, args);
            public void Warn(string messageTemplate, object[] args, string context) => Write(LogEventLevel.Warning, null, messageTemplate, args);
            public void Warn(string messageTemplate, Exception exception, object[] args, string context) => Write(LogEventLevel.Warning, exception, messageTemplate, args);
            public void Error(string messageTemplate, object[] args, string context) => Write(LogEventLevel.Error, null, messageTemplate, args);
            public void Error(string messageTemplate, Exception exception, object[] args, string context) => Write(LogEventLevel.Error, exception, messageTemplate, args);

            private void Write(LogEventLevel level, Exception exception, string messageTemplate, object[] args)
            {
                logger.Write(level, exception, messageTemplate, args ?? new object[0]);
            }
        }
    }
}
