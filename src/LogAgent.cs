/*
 * Wraps a native logging library reached through P/Invoke. Each LogAgent asks the library for a
 * native agent handle, initializes it and binds it to a category and output path, then forwards
 * print calls to it. A lock-guarded static counter tracks live agents across all instances. When
 * the counter is zero at construction, the library is destroyed before the new agent is made. The
 * finalizer stops the agent and destroys the library once the last agent is collected. Text goes
 * to the library either as UTF-8 bytes with an explicit length or as a marshalled string.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

public class LogAgent
{
    /// <summary>
    /// Native agent handle from LogManager_NewLogAgent; every print call passes it, and the
    /// finalizer resets it to zero after stopping the agent.
    /// </summary>
    public IntPtr m_log_agent = IntPtr.Zero;
    
    public LogAgent(string log_path, string catagory) {
        // The counter check, the agent creation and the increment sit under one lock, so two
        // constructors cannot both see zero and both destroy the library.
        lock (m_cnt_lock)
        {
            if (m_cnt == 0)
                LogManagerInterface.LogManager_Destroy();

            m_log_agent = NewLogAgent();
            // Agents made here always use syn = true and old_file_save = false, unlike the
            // defaults of SetCatagory.
            SetCatagory(m_log_agent, catagory, log_path, true, false);
            m_cnt++;
        }
    }

    /// <summary>
    /// Number of agents created and not yet finalized, shared by all instances; both reads and
    /// writes happen inside m_cnt_lock.
    /// </summary>
    static int m_cnt = 0;
    static readonly object m_cnt_lock = new object();
    /// <summary>
    /// Runs on the finalizer thread, so the lock also orders it against constructors running on
    /// other threads.
    /// </summary>
    ~LogAgent() {
        lock (m_cnt_lock)
        {
            LogManagerInterface.LogManager_Stop(m_log_agent);
            m_log_agent = IntPtr.Zero;
            m_cnt--;
            // Uses <= rather than == so the library is still destroyed if the count has already
            // dropped below zero.
            if (m_cnt <= 0)
            {
                LogManagerInterface.LogManager_Destroy();
            }
        }
    }

    public IntPtr NewLogAgent()
    {
        return LogManagerInterface.LogManager_NewLogAgent();
    }

    public void SetCatagory(IntPtr logAgent, string catagory, string output, bool syn = false, bool old_file_save = false)
    {
        // Init is called on the handle before the category is set; SetCatagory depends on this
        // order.
        LogManagerInterface.LogManager_Init(logAgent); 
        LogManagerInterface.LogManager_SetCatagory(logAgent, catagory, output, syn, old_file_save); 
    }

    /// <summary>
    /// The string-only overload goes through LogManager_print2, which marshals the text as an ANSI
    /// (LPStr) string.
    /// </summary>
    public void print(int log_level,  string str) { LogManagerInterface.LogManager_print(m_log_agent, log_level, str); } 
    /// <summary>
    /// The category overload converts the text to UTF-8 bytes and passes the byte count, so
    /// non-ASCII text reaches the library unchanged.
    /// </summary>
    public void print(int log_level, int log_catagory, string str) { LogManagerInterface.LogManager_print(m_log_agent, log_level, log_catagory, str);}
}

public class LogManagerInterface {
    const string LOGDLL = "qx3dlib";

	[DllImport(LOGDLL,
        CallingConvention = CallingConvention.Cdecl,
        EntryPoint = "LogManager_NewLogAgent")]
    public static extern IntPtr LogManager_NewLogAgent();

    [DllImport(LOGDLL,
        CallingConvention = CallingConvention.Cdecl,
        EntryPoint = "LogManager_Stop")]
    public static extern int LogManager_Stop(IntPtr logAgent);

    [DllImport(LOGDLL,
        CallingConvention = CallingConvention.Cdecl,
        EntryPoint = "LogManager_Destroy")]
    public static extern int LogManager_Destroy();

    [DllImport(LOGDLL,
        CallingConvention = CallingConvention.Cdecl,
        EntryPoint = "LogManager_Init")]
    public static extern int LogManager_Init(IntPtr logAgent);

    [DllImport(LOGDLL,
        CallingConvention = CallingConvention.Cdecl,
        EntryPoint = "LogManager_SetCatagory")]
    public static extern int LogManager_SetCatagory(IntPtr logAgent, [MarshalAs(UnmanagedType.LPStr)]string catagory, [MarshalAs(UnmanagedType.LPStr)]string output, bool syn, bool old_file_save);

    [DllImport(LOGDLL,
        CallingConvention = CallingConvention.Cdecl,
        EntryPoint = "LogManager_print3")]
    private static extern int LogManager_print3(IntPtr logAgent, int log_level, int log_catagory, byte[] bstr, int len);

    [DllImport(LOGDLL,
        CallingConvention = CallingConvention.Cdecl,
        EntryPoint = "LogManager_print2")]
    private static extern int LogManager_print2(IntPtr logAgent, int log_level, [MarshalAs(UnmanagedType.LPStr)] string str, int len);

    [DllImport(LOGDLL,
        CallingConvention = CallingConvention.Cdecl,
        EntryPoint = "LogManager_printf2")]
    private static extern int LogManager_printf2(IntPtr logAgent, int log_level, byte[] fmt, int len);

    public static void LogManager_print(IntPtr logAgent, int log_level, int log_catagory, string str)
    {
        // The length is the UTF-8 byte count, not the character count; "日志" is 2 chars but 6
        // bytes.
        byte[] buf = System.Text.Encoding.UTF8.GetBytes(str);
        int len = buf.Length;
        LogManager_print3(logAgent, log_level, log_catagory, buf, len);
    }

    public static void LogManager_print(IntPtr logAgent, int log_level, string str)
    {
        LogManager_print2(logAgent, log_level, str, 0);
    }

    public enum LogLevel //Log等级
    {
        /// <summary>
        /// Lower numbers are more severe, from 0 for critical to 5 for debug; LL_COUNT (6) is the
        /// number of levels, not a level.
        /// </summary>
        LL_CRITICAL = 0,
        LL_ERROR = 1,
        LL_MAINTANCE = 2,
        LL_WARNING = 3,
        LL_INFO = 4,
        LL_DEBUG = 5,
        LL_COUNT = 6,
    };
}
