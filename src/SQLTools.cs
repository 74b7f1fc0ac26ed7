using System;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// The version database, through Sqlite3Interface's imports. One database is open at a time; every
/// call holds one lock, since the update workers and the main thread query it at the same time.
/// Values come back as Int32 (INTEGER), double (FLOAT), string (TEXT), byte[] (BLOB) or null.
/// </summary>
public class SQLTools
{
    const int SQLITE_OPEN_READWRITE = 0x2;
    const int SQLITE_OPEN_CREATE = 0x4;

    // The tables ResService reads and writes with "replace into", so their first column is the key.
    const string CREATE_TABLES =
        "create table if not exists update_file_info(path TEXT PRIMARY KEY, version INTEGER, md5 TEXT);" +
        "create table if not exists client_info(info_type TEXT PRIMARY KEY, info_value INTEGER);";

    static SQLTools s_instance;
    static readonly object s_lock = new object();

    IntPtr m_db = IntPtr.Zero;

    public static SQLTools Instance
    {
        get
        {
            lock (s_lock)
            {
                if (s_instance == null)
                    s_instance = new SQLTools();
                return s_instance;
            }
        }
    }

    /// <summary>
    /// relPath is under the writable root (Application.persistentDataPath); missing directories
    /// and tables are created. A database already open is closed first.
    /// </summary>
    public void OpenOrCreateDB(string relPath)
    {
        lock (s_lock)
        {
            Close();
            string path = Path.Combine(Application.persistentDataPath, relPath.TrimStart('/'));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            IntPtr db;
            SQLite3.Result r = Sqlite3Interface.sqlite3_open_v2(path, out db, SQLITE_OPEN_READWRITE | SQLITE_OPEN_CREATE, IntPtr.Zero);
            m_db = db;
            if (r != SQLite3.Result.OK)
            {
                QLog.LogError("SQLTools open {0} failed: {1} {2}", path, r, ErrorMessage());
                Close();
                return;
            }
            r = Sqlite3Interface.sqlite3_exec(m_db, CREATE_TABLES, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            if (r != SQLite3.Result.OK)
                QLog.LogError("SQLTools create tables failed: {0} {1}", r, ErrorMessage());
        }
    }

    /// <summary>
    /// Runs one statement. Returns its rows (none for a statement that returns none), or null on an
    /// error or with no database open.
    /// </summary>
    public DataTable ExecuteQuery(string sql)
    {
        lock (s_lock)
        {
            if (m_db == IntPtr.Zero)
            {
                QLog.LogError("SQLTools no database open for: {0}", sql);
                return null;
            }
            IntPtr stmt, tail;
            SQLite3.Result r = Sqlite3Interface.sqlite3_prepare_v2(m_db, sql, -1, out stmt, out tail);
            if (r != SQLite3.Result.OK)
            {
                QLog.LogError("SQLTools prepare failed: {0} {1} sql: {2}", r, ErrorMessage(), sql);
                return null;
            }
            try
            {
                DataTable dt = new DataTable();
                int count = Sqlite3Interface.sqlite3_column_count(stmt);
                for (int i = 0; i < count; i++)
                    dt.Columns.Add(Marshal.PtrToStringUTF8(Sqlite3Interface.sqlite3_column_name(stmt, i)));
                while ((r = Sqlite3Interface.sqlite3_step(stmt)) == SQLite3.Result.Row)
                {
                    object[] row = new object[count];
                    for (int i = 0; i < count; i++)
                        row[i] = ColumnValue(stmt, i);
                    dt.AddRow(row);
                }
                if (r != SQLite3.Result.Done)
                {
                    QLog.LogError("SQLTools step failed: {0} {1} sql: {2}", r, ErrorMessage(), sql);
                    return null;
                }
                return dt;
            }
            finally
            {
                Sqlite3Interface.sqlite3_finalize(stmt);
            }
        }
    }

    public void CloseDB()
    {
        lock (s_lock)
            Close();
    }

    static object ColumnValue(IntPtr stmt, int i)
    {
        switch (Sqlite3Interface.sqlite3_column_type(stmt, i))
        {
            case SQLite3.ColType.Integer:
                return Sqlite3Interface.sqlite3_column_int(stmt, i);
            case SQLite3.ColType.Float:
                return Sqlite3Interface.sqlite3_column_double(stmt, i);
            case SQLite3.ColType.Text:
                {
                    IntPtr text = Sqlite3Interface.sqlite3_column_text(stmt, i);
                    return Marshal.PtrToStringUTF8(text, Sqlite3Interface.sqlite3_column_bytes(stmt, i));
                }
            case SQLite3.ColType.Blob:
                {
                    IntPtr blob = Sqlite3Interface.sqlite3_column_blob(stmt, i);
                    byte[] bytes = new byte[Sqlite3Interface.sqlite3_column_bytes(stmt, i)];
                    if (bytes.Length > 0)
                        Marshal.Copy(blob, bytes, 0, bytes.Length);
                    return bytes;
                }
            default:
                return null;
        }
    }

    string ErrorMessage()
    {
        return m_db == IntPtr.Zero ? string.Empty : Marshal.PtrToStringUni(Sqlite3Interface.sqlite3_errmsg16(m_db));
    }

    void Close()
    {
        if (m_db != IntPtr.Zero)
        {
            Sqlite3Interface.sqlite3_close(m_db);
            m_db = IntPtr.Zero;
        }
    }
}
