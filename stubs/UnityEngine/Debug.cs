// Part of the Unity engine stand-in: Debug (console output and the Application log callback) and LogType.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public sealed class Debug
    {
        [ThreadStatic] static bool s_InCallback;
        static readonly object s_ConsoleLock = new object();

        /// <summary>
        /// Always false here, whereas Unity reports true in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => false;

        public static void Log(object message) => Write(LogType.Log, message);
        /// <summary>
        /// The context object is ignored by every overload here; Unity uses it to link the Console
        /// entry to that object.
        /// </summary>
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => LogException(exception, null);

        public static void LogException(Exception exception, Object context)
        {
            if (exception == null) { Write(LogType.Exception, "Null exception"); return; }
            string condition = exception.GetType().Name + ": " + exception.Message;
            Emit(LogType.Exception, condition, exception.StackTrace ?? "", exception.ToString());
        }

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            string stack = Application.HasLogCallback ? new System.Diagnostics.StackTrace(2, true).ToString() : "";
            Emit(type, text, stack, text);
        }

        static void Emit(LogType type, string condition, string stackTrace, string consoleText)
        {
            if (PlayerLoop.LogToConsole)
            {
                lock (s_ConsoleLock)
                {
                    if (type == LogType.Log) Console.Out.WriteLine(consoleText);
                    else Console.Error.WriteLine("[" + type + "] " + consoleText);
                }
            }
            if (s_InCallback) return;
            s_InCallback = true;
            try
            {
                Application.RaiseLog(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                lock (s_ConsoleLock) Console.Error.WriteLine("[Exception] in the log callback: " + e);
            }
            finally
            {
                s_InCallback = false;
            }
        }
    }
}
