/*
 * Wraps Unity's Debug logging behind three static switches, one per level, that any caller can
 * flip at runtime. The colour-named helpers all go through Log. The file also declares the LogCat
 * singleton and the AppConst.DebugMode flag.
 */
using UnityEngine;

/// <summary>
/// 日志：按开关输出到控制台
/// </summary>
public static class GameLogger
{
    /// <summary>
    /// Each switch is read on every call, so turning one off silences that level from the next call
    /// on. All three start as true.
    /// </summary>
    public static bool s_debugLogEnable = true;
    public static bool s_warningLogEnable = true;
    public static bool s_errorLogEnable = true;

    public static void Log(object message)
    {
        if (s_debugLogEnable)
        {
            Debug.Log(message);
        }
    }

    public static void LogWarning(object message)
    {
        if (s_warningLogEnable)
        {
            Debug.LogWarning(message);
        }
    }

    public static void LogError(object message)
    {
        if (s_errorLogEnable)
        {
            Debug.LogError(message);
        }
    }

    /// <summary>
    /// Like the other colour helpers, this only calls Log, so its output depends on
    /// s_debugLogEnable rather than on a level of its own.
    /// </summary>
    public static void LogRed(object message, Object context = null)
    {
        Log(message);
    }

    public static void LogGreen(object message)
    {
        Log(message);
    }

    public static void LogYellow(object message)
    {
        Log(message);
    }

    public static void LogCyan(object message)
    {
        Log(message);
    }
}

/// <summary>
/// 屏幕日志面板的开关
/// </summary>
public class LogCat : UnitySingleton<LogCat>
{
    public void SetOpenLogCat(bool open)
    {
    }
}

public static class AppConst
{
    /// <summary>
    /// 调试模式：打开日志、金手指、时间缩放滑条
    /// </summary>
    public static bool DebugMode = false;
}
