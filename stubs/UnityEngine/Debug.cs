// Stands in for the Unity engine: Debug and its logger, writing to the console (logs and
// warnings to standard output, errors and exceptions to standard error).
using System;

namespace UnityEngine
{
	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public interface ILogger
	{
		bool logEnabled { get; set; }

		LogType filterLogType { get; set; }

		bool IsLogTypeAllowed(LogType logType);

		void Log(LogType logType, object message);
	}

	/// <summary>
	/// Writes a message if logging is on and its type passes filterLogType (Error lets only
	/// errors, asserts and exceptions through; Log lets all through).
	/// </summary>
	public class Logger : ILogger
	{
		public bool logEnabled { get; set; } = true;

		public LogType filterLogType { get; set; } = LogType.Log;

		public bool IsLogTypeAllowed(LogType logType)
		{
			if (!logEnabled)
			{
				return false;
			}
			return logType == LogType.Exception || (filterLogType != LogType.Exception && logType <= filterLogType);
		}

		public void Log(LogType logType, object message)
		{
			if (!IsLogTypeAllowed(logType))
			{
				return;
			}
			string text = message == null ? "Null" : message.ToString();
			switch (logType)
			{
				case LogType.Log:
					Console.Out.WriteLine(text);
					break;
				case LogType.Warning:
					Console.Out.WriteLine("Warning: " + text);
					break;
				default:
					Console.Error.WriteLine(logType + ": " + text);
					break;
			}
		}
	}

	public class Debug
	{
		private static readonly ILogger s_Logger = new Logger();

		public static ILogger logger
		{
			get { return s_Logger; }
		}

		public static void Log(object message)
		{
			s_Logger.Log(LogType.Log, message);
		}

		public static void LogFormat(string format, params object[] args)
		{
			s_Logger.Log(LogType.Log, string.Format(format, args));
		}

		public static void LogWarning(object message)
		{
			s_Logger.Log(LogType.Warning, message);
		}

		public static void LogWarningFormat(string format, params object[] args)
		{
			s_Logger.Log(LogType.Warning, string.Format(format, args));
		}

		public static void LogError(object message)
		{
			s_Logger.Log(LogType.Error, message);
		}

		public static void LogException(Exception exception)
		{
			s_Logger.Log(LogType.Exception, exception);
		}
	}
}
