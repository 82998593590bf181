// Stands in for the Bugly crash-report agent: there is no report service here, so nothing is
// configured or reported; in debug mode PrintLog lines go to the engine's log.
using UnityEngine;

public enum LogSeverity
{
    LogInfo
}

public static class BuglyAgent
{
    private static bool _debugMode;

    public static void ConfigDebugMode(bool enable)
    {
        _debugMode = enable;
    }

    public static void ConfigDefault(string channel, string version, string user, long delay)
    {
    }

    public static void InitWithAppId(string appId)
    {
    }

    public static void EnableExceptionHandler()
    {
    }

    public static void SetUserId(string userId)
    {
    }

    public static void PrintLog(LogSeverity level, string format, params object[] args)
    {
        if (_debugMode)
        {
            Debug.Log("[Bugly] " + level + " " + (args.Length == 0 ? format : string.Format(format, args)));
        }
    }
}
