/*
 * Checks the SQLite-backed version database and the logging paths. These are file writes through
 * the log agent and QLog, plus QLog lines sent to a loopback TCP listener. Every test uses a
 * unique file or folder name, or a unique mark, and clears up files or static QLog flags in
 * finally blocks, so repeated runs don't see each other's data.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The log agent (on the qx3dlib stand-in) with QLog routing, and the version database (SQLTools over
// Sqlite3Interface and the system libsqlite3).
public class DataTests
{
    [Fact]
    public void SQLToolsRoundTrip()
    {
        // A fresh name on each run means an old database file is never reopened; the full path is
        // kept so it can be deleted at the end.
        string rel = "pack/rawpack/test_" + Guid.NewGuid().ToString("N") + ".qxdb";
        string file = Path.Combine(Application.persistentDataPath, rel);
        try
        {
            // The tables ResService uses are created by opening; replace into needs their keys.
            SQLTools.Instance.OpenOrCreateDB(rel);
            Assert.NotNull(SQLTools.Instance.ExecuteQuery("replace into update_file_info(path, version, md5) values('/ui/a.unity3d', 3, 'old')"));
            // Uses the same path as the row above, so that row is replaced: one row remains, with
            // version 7.
            SQLTools.Instance.ExecuteQuery("replace into update_file_info(path, version, md5) values('/ui/a.unity3d', 7, 'c4ca4238a0b923820dcc509a6f75849b')");
            SQLTools.Instance.ExecuteQuery("replace into client_info(info_type, info_value) values('local_version', 47558)");

            DataTable dt = SQLTools.Instance.ExecuteQuery("select version, md5 from update_file_info where path = '/ui/a.unity3d'");
            Assert.Single(dt.Rows);
            // The columns come back in the order of the select list.
            Assert.Equal(new[] { "version", "md5" }, dt.Columns);
            // Integer columns come back boxed as int, not long.
            Assert.IsType<int>(dt[0]["version"]);
            Assert.Equal(7, (int)dt[0]["version"]);
            Assert.Equal("c4ca4238a0b923820dcc509a6f75849b", (string)dt[0]["md5"]);
            Assert.Equal(47558, (int)SQLTools.Instance.ExecuteQuery("select info_value from client_info where info_type = 'local_version'")[0]["info_value"]);
            // A query that matches nothing gives an empty table, not null; only a failing
            // statement gives null.
            Assert.Empty(SQLTools.Instance.ExecuteQuery("select info_value from client_info where info_type = 'first_game'").Rows);

            // A bad statement answers null, as ResService's callers expect.
            Assert.Null(SQLTools.Instance.ExecuteQuery("select nothing from no_table"));

            // The data is on disk: it is read back after closing and opening again.
            SQLTools.Instance.CloseDB();
            SQLTools.Instance.OpenOrCreateDB(rel);
            Assert.Equal("c4ca4238a0b923820dcc509a6f75849b", (string)SQLTools.Instance.ExecuteQuery("select md5 from update_file_info")[0]["md5"]);
        }
        finally
        {
            // The database is closed before the delete; on Windows a file that is still open
            // cannot be deleted.
            SQLTools.Instance.CloseDB();
            File.Delete(file);
        }
    }

    [Fact]
    public void LogAgentWritesToItsCategoryFile()
    {
        string dir = Path.Combine(Path.GetTempPath(), "logagent_" + Guid.NewGuid().ToString("N"));
        try
        {
            // The second argument is the category, and it names the file: dir/net.log.
            LogAgent agent = new LogAgent(dir, "net");
            agent.print((int)LogManagerInterface.LogLevel.LL_WARNING, "socket closed");
            agent.print((int)LogManagerInterface.LogLevel.LL_ERROR, 2, "连接失败 code 7");

            string[] lines = File.ReadAllLines(Path.Combine(dir, "net.log"));
            // Each print writes exactly one line.
            Assert.Equal(2, lines.Length);
            Assert.EndsWith("[WARNING] socket closed", lines[0]);
            Assert.EndsWith("[ERROR] 连接失败 code 7", lines[1]);
            // Keeps the agent reachable until the file has been read back.
            GC.KeepAlive(agent);
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void QLogRoutesThroughTheAgent()
    {
        string file = Path.Combine(Application.persistentDataPath, "log/qlog.log");
        string mark = Guid.NewGuid().ToString("N");
        // The routing flag is static, so its old value is saved and restored for the other tests.
        bool old = QLog.m_log_by_agent;
        QLog.m_log_by_agent = true;
        try
        {
            QLog.LogError("agent line {0}", mark);
        }
        finally
        {
            QLog.m_log_by_agent = old;
        }
        // The agent's level tag comes before QLog's own tag. The unique mark keeps lines from
        // earlier runs in the same file from matching.
        Assert.Contains("[ERROR] [Error] agent line " + mark, File.ReadAllText(file));
    }

    [Fact]
    public void QLogSendsToTheLogServer()
    {
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        QLog.m_out_to_log_server = true;
        try
        {
            RemoteLog.Instance.Start("127.0.0.1", ((System.Net.IPEndPoint)listener.LocalEndpoint).Port);
            using (var client = listener.AcceptTcpClient())
            using (var reader = new StreamReader(client.GetStream()))
            {
                // A line that never arrives makes ReadLine fail after 5 s instead of hanging the
                // test.
                client.ReceiveTimeout = 5000;
                QLog.LogWarning("to the server {0}", 7);
                string line;
                // If the connection closes, ReadLine returns null, and the StartsWith check then
                // fails the test.
                while ((line = reader.ReadLine()) != "[Warning] to the server 7")
                    Assert.StartsWith("[Log] RemoteLog", line);      // its own start line comes first
            }
        }
        finally
        {
            // The flag is reset to false instead of a saved value.
            QLog.m_out_to_log_server = false;
            listener.Stop();
        }
    }
}
