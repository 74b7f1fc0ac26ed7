using System;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// The UI library's switches and its hooks into the game: the UI camera, Lua and logging, set at
/// start by UIResourceManager, GameUIManager and ClientInfo. An unset hook does nothing.
/// </summary>
public static class UIHelper
{
    public static Camera uiCamera;
    public static bool closeBitmap;
    public static bool openInterceptChar;
    public static bool openUIProfiler;
    public static bool openUITraceEvent;

    public static Func<string, object[]> doLuaString;
    public static Func<object, object[], object> callLuaFunction;
    public static Action<string, object[]> log;
    public static Action<string, object[]> logWarning;
    public static Action<string, object[]> logError;
    public static Action<string, object[]> logDebug;
    public static Action<string, object[]> ifLog;

    public static void Log(string msg)
    {
        if (log != null) log(msg, new object[0]);
    }

    /// <summary>The calling method, as "Type.Method", of whoever called the method that asks.</summary>
    public static string GetStackTraceModelName()
    {
        var frame = new StackTrace(2, false).GetFrame(0);
        var m = frame == null ? null : frame.GetMethod();
        return m == null ? "" : (m.DeclaringType == null ? "" : m.DeclaringType.Name + ".") + m.Name;
    }
}
