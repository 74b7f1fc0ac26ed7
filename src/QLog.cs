/*
 * Sends each log message to any of four outputs chosen by the public flags: the console, a text
 * file under persistentDataPath, a native log agent and the remote log server. Every entry point
 * goes through Write. Write drops messages above the open level, formats the text only when
 * arguments are given, adds a tag prefix, and writes to each enabled output under one lock, so
 * lines from different threads are not interleaved. The file writer and the agent are created on
 * first use and kept in static fields for later calls.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's log router: console, file, log agent, log server (RemoteLog). A message is formatted only when arguments are given.
/// Levels follow LogManagerInterface.LogLevel; OpenLog sets the most verbose level written.
/// </summary>
public static class QLog
{
    public static bool m_out_to_console = true;
    public static bool m_out_to_file = false;
    public static bool m_out_to_log_server = false;
    public static bool m_log_by_stream_write = false;
    public static bool m_log_by_agent = false;

    /// <summary>
    /// Write keeps a message only when its level number is not greater than this value.
    /// </summary>
    private static int s_open_level = (int)LogManagerInterface.LogLevel.LL_INFO;
    private static readonly object s_lock = new object();
    private static StreamWriter s_stream;
    private static LogAgent s_agent;

    /// <summary>
    /// No range check is made: any int is accepted and applies from the next message on.
    /// </summary>
    public static void OpenLog(int level)
    {
        s_open_level = level;
    }

    public static void Log(string fmt, params object[] args)
    {
        Write((int)LogManagerInterface.LogLevel.LL_INFO, "Log", fmt, args);
    }

    public static void LogWarning(string fmt, params object[] args)
    {
        Write((int)LogManagerInterface.LogLevel.LL_WARNING, "Warning", fmt, args);
    }

    public static void LogError(string fmt, params object[] args)
    {
        Write((int)LogManagerInterface.LogLevel.LL_ERROR, "Error", fmt, args);
    }

    public static void LogDebug(string fmt, params object[] args)
    {
        Write((int)LogManagerInterface.LogLevel.LL_DEBUG, "Debug", fmt, args);
    }

    public static void PerformanceLog(string fmt, params object[] args)
    {
        Write((int)LogManagerInterface.LogLevel.LL_INFO, "Performance", fmt, args);
    }

    /// <summary>
    /// The level arrives as a raw int, and msg is never passed to string.Format, so braces in Lua
    /// text are written unchanged.
    /// </summary>
    public static void LuaLog(int level, string msg)
    {
        Write(level, "Lua", msg, null);
    }

    private static void Write(int level, string tag, string fmt, object[] args)
    {
        if (level > s_open_level)
            return;
        // For example, Log("hp {0}", 5) gives "[Log] hp 5", while Log("a {b}") is written as
        // "[Log] a {b}" because there are no arguments.
        string text = (args == null || args.Length == 0) ? fmt : string.Format(fmt, args);
        string line = string.Format("[{0}] {1}", tag, text);
        lock (s_lock)
        {
            if (m_out_to_console)
                Console.WriteLine(line);
            if (m_out_to_file)
                WriteFile(line);
            if (m_log_by_agent)
            {
                // Through the native log agent: <persistentDataPath>/log/qlog.log.
                if (s_agent == null)
                    s_agent = new LogAgent(Path.Combine(Application.persistentDataPath, "log"), "qlog");
                // The agent is built once with the log directory and the base name "qlog", and it
                // receives the numeric level along with the tagged line.
                s_agent.print(level, line);
            }
            // RemoteLog.Send drops the line when RemoteLog.Start has not launched its thread, so
            // turning on this flag alone sends nothing.
            if (m_out_to_log_server)
                RemoteLog.Instance.Send(line);
        }
    }

    private static void WriteFile(string line)
    {
        string path = Path.Combine(Application.persistentDataPath, "log/qlog.txt");
        // This runs on every write; it does nothing when the directory already exists.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        if (!m_log_by_stream_write)
        {
            // The default mode opens, appends and closes the file for each line.
            File.AppendAllText(path, line + "\n");
            return;
        }
        if (s_stream == null)
            s_stream = new StreamWriter(path, true) { AutoFlush = true };
        s_stream.WriteLine(line);
    }
}
