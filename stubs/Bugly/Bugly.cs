// Stand-in for the Tencent Bugly Unity plugin: prints its setup and log lines.
using UnityEngine;

public enum LogSeverity { LogDebug, LogInfo, LogWarning, LogAssert, LogError, LogException }

public static class BuglyAgent
{
    static void Print(string text) => Debug.Log("[Bugly] " + text);
    public static void ConfigDebugMode(bool enable) => Print("debug mode " + enable);
    public static void ConfigDefault(string channel, string version, string user, long delay) => Print($"channel {channel}, version {version}, user {user}, delay {delay}");
    /// <summary>
    /// Only prints the id; the real plugin starts crash reporting with it.
    /// </summary>
    public static void InitWithAppId(string appId) => Print("init " + appId);
    public static void EnableExceptionHandler() => Print("exception handler on");
    public static void PrintLog(LogSeverity level, string format, params object[] args) => Print(level + ": " + (args.Length == 0 ? format : string.Format(format, args)));
}
