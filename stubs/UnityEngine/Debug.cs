// Stand-in for UnityEngine.Debug / ILogger / LogType: log lines go to standard output.
using System;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public interface ILogger
    {
        bool logEnabled { get; set; }
        LogType filterLogType { get; set; }
    }

    internal class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
        public LogType filterLogType { get; set; } = LogType.Log;
        internal void Write(LogType type, object message)
        {
            if (!logEnabled || (type != LogType.Exception && type > filterLogType)) return;
            Console.Out.WriteLine(type == LogType.Log ? $"{message}" : $"[{type}] {message}");
        }
    }

    public static class Debug
    {
        static readonly Logger logger = new Logger();
        public static ILogger unityLogger => logger;
        internal static void Reset() { logger.logEnabled = true; logger.filterLogType = LogType.Log; }
        public static void Log(object message) => logger.Write(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => logger.Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => logger.Write(LogType.Warning, message);
        public static void LogError(object message) => logger.Write(LogType.Error, message);
        public static void LogException(Exception e) => logger.Write(LogType.Exception, e);
    }
}
