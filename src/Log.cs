/*
 * Routes all application logging through one static logger that is built when the class is first
 * used. Its configuration copies the app settings and replaces the log location with the log
 * folder from the shared configuration store. Each public Info, Warning and Error overload
 * forwards to one of two private dispatchers, one for messages with arguments and one for
 * exceptions. Both dispatchers catch logger failures and report them to Serilog's internal SelfLog
 * instead of throwing.
 */
using System;
using System.Configuration;
using Telravio.Common.Configs;
using Telravio.Common.Configs.SharedConfigurations;
using Telravio.Common.Logger;
using Telravio.Common.Logger.Enums;
using Telravio.Common.Logger.Models;
using Serilog.Debugging;

namespace Telravio.Simulator.Update.Common
{
	public static class Log
	{
		/// <summary>
		/// Reads the full file path from the live logger configuration, so it reflects the log
		/// folder chosen in GetLoggerConfiguration.
		/// </summary>
		public static string FilePath
		{
			get
			{
				return Log._logger.Config.CompleteLoggingFilePath;
			}
		}

		public static void Info(string format)
		{
			// An empty argument array lets the single-argument overloads share the formatted
			// dispatch path.
			Log.SendToLogger(format, new object[0], LoggingLevel.Information);
		}

		public static void Info(string format, params object[] args)
		{
			Log.SendToLogger(format, args, LoggingLevel.Information);
		}

		public static void Info(Exception ex, string message)
		{
			Log.SendExceptionToLogger(message, ex, LoggingLevel.Information);
		}

		public static void Warning(string format)
		{
			Log.SendToLogger(format, new object[0], LoggingLevel.Warning);
		}

		public static void Warning(string format, params object[] args)
		{
			Log.SendToLogger(format, args, LoggingLevel.Warning);
		}

		public static void Warning(Exception ex, string message)
		{
			Log.SendExceptionToLogger(message, ex, LoggingLevel.Warning);
		}

		public static void Error(string format)
		{
			Log.SendToLogger(format, new object[0], LoggingLevel.Error);
		}

		public static void Error(string format, params object[] args)
		{
			Log.SendToLogger(format, args, LoggingLevel.Error);
		}

		public static void Error(Exception ex, string message)
		{
			Log.SendExceptionToLogger(message, ex, LoggingLevel.Error);
		}

		private static void SendToLogger(string format, object[] args, LoggingLevel level)
		{
			try
			{
				switch (level)
				{
				case LoggingLevel.Debug:
					Log._logger.Debug(format, args, null);
					break;
				case LoggingLevel.Warning:
					Log._logger.Warn(format, args, null);
					break;
				case LoggingLevel.Information:
					Log._logger.Info(format, args, null);
					break;
				case LoggingLevel.Error:
					Log._logger.Error(format, args, null);
					break;
				// Unknown levels are written as Information here, whereas the exception dispatcher
				// defaults to Error.
				default:
					Log._logger.Info(format, args, null);
					break;
				}
			}
			catch (Exception ex)
			{
				// A failing logger must not break the caller, so the error goes only to Serilog's
				// self-diagnostics.
				SelfLog.WriteLine(string.Format("Failed to write to log. Original Message: {0}, Args: {1}. Logger Error: {2}", format, args, ex.Message));
			}
		}

		private static void SendExceptionToLogger(string message, Exception exception, LoggingLevel level)
		{
			try
			{
				switch (level)
				{
				case LoggingLevel.Debug:
					Log._logger.Debug(message, exception, null, null);
					break;
				case LoggingLevel.Warning:
					Log._logger.Warn(message, exception, null, null);
					break;
				case LoggingLevel.Information:
					Log._logger.Info(message, exception, null, null);
					break;
				case LoggingLevel.Error:
					Log._logger.Error(message, exception, null, null);
					break;
				default:
					Log._logger.Error(message, exception, null, null);
					break;
				}
			}
			catch (Exception ex)
			{
				SelfLog.WriteLine("Failed to write to log. Original Message: " + message + ". Logger Error: " + ex.Message);
			}
		}

		private static Telravio.Common.Logger.Models.Configuration GetLoggerConfiguration()
		{
			// Copying into a new collection lets the log location be overridden without touching
			// the process-wide app settings.
			System.Collections.Specialized.NameValueCollection appSettings = new System.Collections.Specialized.NameValueCollection(ConfigurationManager.AppSettings);
			appSettings["Logger:LogLocation"] = new ConfigStore(null, null).Build<IBaseFolders>().LogFolder;
			return new Telravio.Common.Logger.Models.Configuration(appSettings);
		}

		/// <summary>
		/// Initialised once in the static field initializer; every logging call above depends on
		/// this having succeeded.
		/// </summary>
		private static ILogger _logger = LoggerFactory.Logger(Log.GetLoggerConfiguration());
	}
}
