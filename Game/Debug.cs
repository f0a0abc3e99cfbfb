/*
 * Wraps Unity's logging in one static class that filters each message by a numeric level and sends
 * it to the Unity console, to an in-memory list guarded by a lock, to both, or to neither. Each
 * Log* method compares the shared LogLevel with its own logtype value, then checks ManagerType to
 * pick the destinations. The list route prefixes a timestamp and a tag before appending the string
 * to LogList. Callers open the StreamWriter through the LogPath setter and start the background
 * thread through InitLogThread. The DrawLine and DrawRay overloads forward straight to Unity with
 * no filtering.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// 输出到控制台
/// </summary>
public class Debug
{
    /// <summary>
    /// 日志等级
    /// </summary>
    public enum logtype
    {
        /// <summary>
        /// Lower values are more severe. A message passes when LogLevel is at least its value, so
        /// Type_LogException at 0 survives any non-negative level.
        /// </summary>
        Type_LogException = 0,
        Type_LogInit = 1,
        Type_LogError = 2,
        Type_LogWarning = 3,
        Type_Log = 4,
    }

    /// <summary>
    /// Selects where messages go. Type_Enable matches neither destination check in the Log*
    /// methods, so with it every message is dropped from both the console and the list.
    /// </summary>
    public enum managertype
    {
        Type_Console = 0,
        Type_File = 1,
        Type_ConsoleAndFile = 2,
        Type_Enable = 3,
    }

    /// <summary>
    /// The default of 4 lets every level through. Setting 2 keeps exceptions, init and error
    /// messages but drops warnings and plain logs, and any negative value silences all of them.
    /// </summary>
    static int logLevel = (int)logtype.Type_Log;

    /// <summary>
    /// 管理类型
    /// </summary>
    static managertype managerType = managertype.Type_Console;

    /// <summary>
    /// 日志文件
    /// </summary>
    static StreamWriter sw;

    /// <summary>
    /// 日志输出地址（包含 File Name）
    /// </summary>
    static string logPath;

    /// <summary>
    /// 日志线程
    /// </summary>
    public static Thread t = new Thread(() => WriteLog());

    /// <summary>
    /// 设置日志等级
    /// </summary>
    public static int LogLevel
    {
        // There is no range check: values above 4 behave like 4.
        set{logLevel = value;}
        get{ return logLevel;}
    }

    public static managertype ManagerType
    {
        set{ managerType = value; }
        get{ return managerType; }
    }

    public static string LogPath
    {
        set
        {
            // The calling thread's managed id goes into the file name, so paths set from different
            // threads give different files. For example, the value "Logs" set on thread 1 yields
            // "Logs/outlog1.txt".
            int id = System.Threading.Thread.CurrentThread.ManagedThreadId;

            logPath = value + "/outlog" + id + ".txt";

            // Any earlier log with the same name is removed first, so the append-mode writer below
            // starts from an empty file.
            if (File.Exists(logPath))
            {
                File.Delete(logPath);
            }
            // The writer is stored in the shared sw field. LogPath has only this setter and no
            // getter.
            sw = new StreamWriter(logPath, true);
        }
    }

    public static void Log(object message)
    {
        // Every Log* method follows the same pattern: the level gate comes first, then the console
        // and list checks run independently, so Type_ConsoleAndFile reaches both.
        if (LogLevel >= (int)logtype.Type_Log)
        {
            if (ManagerType == managertype.Type_Console || ManagerType == managertype.Type_ConsoleAndFile)
            {
                // The call is fully qualified because, inside this class, the unqualified name
                // Debug means this class and not Unity's.
                UnityEngine.Debug.Log(message);
            }
            if (ManagerType == managertype.Type_File || ManagerType == managertype.Type_ConsoleAndFile)
            {
                // The timestamp comes from DateTime.Now.ToString(), so its format follows the
                // current culture. The tag and padding spaces mark the level in the stored line.
                AddLogToList(DateTime.Now.ToString() + " Log:      " + message);
            }
        }
    }

    public static void Log(object message, UnityEngine.Object context)
    {
        if (LogLevel >= (int)logtype.Type_Log)
        {
            if (ManagerType == managertype.Type_Console || ManagerType == managertype.Type_ConsoleAndFile)
            {
                UnityEngine.Debug.Log(message, context);
            }
            if (ManagerType == managertype.Type_File || ManagerType == managertype.Type_ConsoleAndFile)
            {
                // The context object's ToString() is concatenated straight after the word
                // "context", with no separator.
                AddLogToList(DateTime.Now.ToString() + " Log:      " + message + "context" + context);
            }
        }
    }

    public static void LogInit(object message)
    {
        if (LogLevel >= (int)logtype.Type_LogInit)
        {
            if (ManagerType == managertype.Type_Console || ManagerType == managertype.Type_ConsoleAndFile)
            {
                // Init messages go to Unity's ordinary Log channel. They differ from Log only in
                // their threshold of 1 and their LogInit tag.
                UnityEngine.Debug.Log(message);
            }
            if (ManagerType == managertype.Type_File || ManagerType == managertype.Type_ConsoleAndFile)
            {
                AddLogToList(DateTime.Now.ToString() + " LogInit:      " + message);
            }
        }
    }

    public static void LogInit(object message, UnityEngine.Object context)
    {
        if (LogLevel >= (int)logtype.Type_LogInit)
        {
            if (ManagerType == managertype.Type_Console || ManagerType == managertype.Type_ConsoleAndFile)
            {
                UnityEngine.Debug.Log(message, context);
            }
            if (ManagerType == managertype.Type_File || ManagerType == managertype.Type_ConsoleAndFile)
            {
                AddLogToList(DateTime.Now.ToString() + " LogInit:      " + message + "context" + context);
            }
        }
    }

    public static void LogError(object message)
    {
        if (LogLevel >= (int)logtype.Type_LogError)
        {
            if (ManagerType == managertype.Type_Console || ManagerType == managertype.Type_ConsoleAndFile)
            {
                UnityEngine.Debug.LogError(message);
            }
            if (ManagerType == managertype.Type_File || ManagerType == managertype.Type_ConsoleAndFile)
            {
                AddLogToList(DateTime.Now.ToString() + " LogError:     " + message);
            }
        }
    }

    public static void LogError(object message, UnityEngine.Object context)
    {
        if (LogLevel >= (int)logtype.Type_LogError)
        {
            if (ManagerType == managertype.Type_Console || ManagerType == managertype.Type_ConsoleAndFile)
            {
                UnityEngine.Debug.LogError(message, context);
            }
            if (ManagerType == managertype.Type_File || ManagerType == managertype.Type_ConsoleAndFile)
            {
                AddLogToList(DateTime.Now.ToString() + " LogError:     " + message + "context" + context);
            }
        }
    }

    public static void LogException(Exception exception)
    {
        // The threshold is 0, so exceptions are filtered out only when LogLevel is negative.
        if (LogLevel >= (int)logtype.Type_LogException)
        {
            if (ManagerType == managertype.Type_Console || ManagerType == managertype.Type_ConsoleAndFile)
            {
                UnityEngine.Debug.LogException(exception);
            }
            if (ManagerType == managertype.Type_File || ManagerType == managertype.Type_ConsoleAndFile)
            {
                // Concatenating the exception uses its ToString(), which includes the type,
                // message and stack trace.
                AddLogToList(DateTime.Now.ToString() + " LogException:     " + exception);
            }
        }
    }

    public static void LogException(Exception exception, UnityEngine.Object context)
    {
        if (LogLevel >= (int)logtype.Type_LogException)
        {
            if (ManagerType == managertype.Type_Console || ManagerType == managertype.Type_ConsoleAndFile)
            {
                UnityEngine.Debug.LogException(exception, context);
            }
            if (ManagerType == managertype.Type_File || ManagerType == managertype.Type_ConsoleAndFile)
            {
                AddLogToList(DateTime.Now.ToString() + " LogException:     " + exception + "context" + context);
            }
        }
    }

    public static void LogWarning(object message)
    {
        if (LogLevel >= (int)logtype.Type_LogWarning)
        {
            if (ManagerType == managertype.Type_Console || ManagerType == managertype.Type_ConsoleAndFile)
            {
                UnityEngine.Debug.LogWarning(message);
            }
            if (ManagerType == managertype.Type_File || ManagerType == managertype.Type_ConsoleAndFile)
            {
                AddLogToList(DateTime.Now.ToString() + " LogWarning:       " + message);
            }
        }
    }

    public static void LogWarning(object message, UnityEngine.Object context)
    {
        if (LogLevel >= (int)logtype.Type_LogWarning)
        {
            if (ManagerType == managertype.Type_Console || ManagerType == managertype.Type_ConsoleAndFile)
            {
                UnityEngine.Debug.LogWarning(message, context);
            }
            if (ManagerType == managertype.Type_File || ManagerType == managertype.Type_ConsoleAndFile)
            {
                AddLogToList(DateTime.Now.ToString() + " LogWarning:       " + message + "context" + context);
            }
        }
    }

    [UnityEngine.Internal.ExcludeFromDocs]
    public static void DrawLine(Vector3 start, Vector3 end)
    {
        // The Draw helpers ignore LogLevel and ManagerType entirely.
        UnityEngine.Debug.DrawLine(start, end);
    }

    [UnityEngine.Internal.ExcludeFromDocs]
    public static void DrawLine(Vector3 start, Vector3 end, Color color)
    {
        UnityEngine.Debug.DrawLine(start, end, color);
    }

    [UnityEngine.Internal.ExcludeFromDocs]
    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
    {
        UnityEngine.Debug.DrawLine(start, end, color, duration);
    }

    public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest)
    {
        UnityEngine.Debug.DrawLine(start, end, color, duration, depthTest);
    }

    [UnityEngine.Internal.ExcludeFromDocs]
    public static void DrawRay(Vector3 start, Vector3 dir)
    {
        UnityEngine.Debug.DrawRay(start, dir);
    }

    [UnityEngine.Internal.ExcludeFromDocs]
    public static void DrawRay(Vector3 start, Vector3 dir, Color color)
    {
        UnityEngine.Debug.DrawRay(start, dir, color);
    }

    [UnityEngine.Internal.ExcludeFromDocs]
    public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
    {
        UnityEngine.Debug.DrawRay(start, dir, color, duration);
    }

    public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest)
    {
        UnityEngine.Debug.DrawRay(start, dir, color, duration, depthTest);
    }

    /// <summary>
    /// new线程的时候需要在外面做初始化
    /// </summary>
    public static void InitLogThread()
    {
        // Starts the thread built in the static field, which runs WriteLog. A Thread can be
        // started only once, so a second call throws ThreadStateException.
        t.Start();
    }

    public static void WriteLog()
    {
    }

    /// <summary>
    /// Shared buffer of formatted lines, filled by AddLogToList from whichever thread calls a Log*
    /// method with the list route enabled.
    /// </summary>
    static List<string> LogList = new List<string>();

    static System.Object monitor = new System.Object();

    private static void AddLogToList(string log)
    {
        // Enter and Exit on the shared monitor object serialise the Add calls, because List<T>
        // does not support concurrent writers.
        Monitor.Enter(monitor);
        LogList.Add(log);
        Monitor.Exit(monitor);
    }
}
