/*
 * Declares P/Invoke bindings to the native sqlite3 library, all cdecl, with handles passed as
 * IntPtr. A query runs as open, then prepare, then step per row while the column calls read that
 * row, then finalize the statement before closing the database.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class Sqlite3Interface : MonoBehaviour
{
    public SQLite3.Result Result
    {
        get;
        private set;
    }

    // 导入DLL方法 - SQLite
    private const string SQLITE3DLL = "sqlite3";

    /// <summary>
    /// Pass IntPtr.Zero as zvfs for the default VFS; flags select read-only or read-write/create
    /// mode.
    /// </summary>
    [DllImport(SQLITE3DLL, EntryPoint = "sqlite3_open_v2", CallingConvention = CallingConvention.Cdecl)]
    public static extern SQLite3.Result sqlite3_open_v2([MarshalAs(UnmanagedType.LPStr)] string filename, out System.IntPtr db, int flags, System.IntPtr zvfs);

    [DllImport(SQLITE3DLL, EntryPoint = "sqlite3_exec", CallingConvention = CallingConvention.Cdecl)]
    public static extern SQLite3.Result sqlite3_exec(System.IntPtr db, [MarshalAs(UnmanagedType.LPStr)] string sql, System.IntPtr callbackFunc, System.IntPtr callbackArg, System.IntPtr errMsg);


    /// <summary>
    /// A negative numBytes makes SQLite read sql up to its terminating zero.
    /// </summary>
    [DllImport(SQLITE3DLL, EntryPoint = "sqlite3_prepare_v2", CallingConvention = CallingConvention.Cdecl)]
    public static extern SQLite3.Result sqlite3_prepare_v2(
    System.IntPtr db,					//Database handle
    [MarshalAs(UnmanagedType.LPStr)]
    string sql,						//SQL statement, UTF-8 encoded
    int numBytes,					//Length of sql in bytes
    out System.IntPtr stmt,					//OUT: Resulting prepared statement
    out System.IntPtr pzTail					//OUT: The tail of the SQL statement
  );

    [DllImport(SQLITE3DLL, EntryPoint = "sqlite3_close", CallingConvention = CallingConvention.Cdecl)]
    public static extern SQLite3.Result sqlite3_close(System.IntPtr db);

    /// <summary>
    /// The returned UTF-16 text is owned by SQLite; read it with Marshal.PtrToStringUni before the
    /// next call on this handle.
    /// </summary>
    [DllImport(SQLITE3DLL, EntryPoint = "sqlite3_errmsg16", CallingConvention = CallingConvention.Cdecl)]
    public static extern System.IntPtr sqlite3_errmsg16(System.IntPtr db);

    [DllImport(SQLITE3DLL, EntryPoint = "sqlite3_column_count", CallingConvention = CallingConvention.Cdecl)]
    public static extern int sqlite3_column_count(System.IntPtr stmt);

    /// <summary>
    /// Column indexes start at 0 and stay below sqlite3_column_count.
    /// </summary>
    [DllImport(SQLITE3DLL, EntryPoint = "sqlite3_column_name", CallingConvention = CallingConvention.Cdecl)]
    public static extern System.IntPtr sqlite3_column_name(System.IntPtr stmt, int index);

    /// <summary>
    /// Returns Row while a row is available and Done once the statement is exhausted.
    /// </summary>
    [DllImport(SQLITE3DLL, EntryPoint = "sqlite3_step", CallingConvention = CallingConvention.Cdecl)]
    public static extern SQLite3.Result sqlite3_step(System.IntPtr stmt);

    [DllImport(SQLITE3DLL, EntryPoint = "sqlite3_column_type", CallingConvention = CallingConvention.Cdecl)]
    public static extern SQLite3.ColType sqlite3_column_type(System.IntPtr stmt, int index);

    [DllImport(SQLITE3DLL, EntryPoint = "sqlite3_column_int", CallingConvention = CallingConvention.Cdecl)]
    public static extern int sqlite3_column_int(System.IntPtr stmt, int index);

    /// <summary>
    /// The UTF-8 text pointer stays valid only until the next step or finalize.
    /// </summary>
    [DllImport(SQLITE3DLL, EntryPoint = "sqlite3_column_text", CallingConvention = CallingConvention.Cdecl)]
    public static extern System.IntPtr sqlite3_column_text(System.IntPtr stmt, int index);


    [DllImport(SQLITE3DLL, EntryPoint = "sqlite3_column_double", CallingConvention = CallingConvention.Cdecl)]
    public static extern double sqlite3_column_double(System.IntPtr stmt, int index);

    /// <summary>
    /// Call sqlite3_column_bytes after this for the length, and copy the bytes before stepping on.
    /// </summary>
    [DllImport(SQLITE3DLL, EntryPoint = "sqlite3_column_blob", CallingConvention = CallingConvention.Cdecl)]
    public static extern System.IntPtr sqlite3_column_blob(System.IntPtr stmt, int index);

    [DllImport(SQLITE3DLL, EntryPoint = "sqlite3_column_bytes", CallingConvention = CallingConvention.Cdecl)]
    public static extern int sqlite3_column_bytes(System.IntPtr stmt, int index);

    [DllImport(SQLITE3DLL, EntryPoint = "sqlite3_finalize", CallingConvention = CallingConvention.Cdecl)]
    public static extern SQLite3.Result sqlite3_finalize(System.IntPtr stmt);
}
