using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// The connection to the log server (config out_log_to_server, log_server_host_name,
/// log_server_port; ClientInfo starts it). Lines given to Send are written to the server as UTF-8
/// text, one line each, from a background thread; a failed connection is retried after 5 s, and
/// lines are dropped while there is none (at most 1000 are kept waiting).
/// </summary>
public class RemoteLog
{
    static readonly RemoteLog mInstance = new RemoteLog();
    public static RemoteLog Instance { get { return mInstance; } }

    const int MaxPending = 1000;
    readonly Queue<string> mPending = new Queue<string>();
    readonly AutoResetEvent mSignal = new AutoResetEvent(false);
    Thread mThread;
    string mHost;
    int mPort;

    /// <summary>
    /// Starts the connection to host:port; a second call only changes the address the next
    /// connection uses. An empty host or a port outside 1..65535 starts nothing.
    /// </summary>
    public void Start(string host, int port)
    {
        if (string.IsNullOrEmpty(host) || port <= 0 || port > 65535)
        {
            QLog.LogWarning("RemoteLog: no log server ({0}:{1}), not started", host, port);
            return;
        }
        lock (mPending)
        {
            mHost = host;
            mPort = port;
            if (mThread != null)
                return;
            mThread = new Thread(Run) { IsBackground = true, Name = "RemoteLog" };
        }
        mThread.Start();
        QLog.Log("RemoteLog: log server {0}:{1}", host, port);
    }

    /// <summary>Queues one line for the log server.</summary>
    public void Send(string line)
    {
        lock (mPending)
        {
            if (mThread == null)
                return;
            if (mPending.Count >= MaxPending)
                mPending.Dequeue();
            mPending.Enqueue(line);
        }
        mSignal.Set();
    }

    void Run()
    {
        while (true)
        {
            string host;
            int port;
            lock (mPending)
            {
                host = mHost;
                port = mPort;
            }
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(host, port);
                    NetworkStream stream = client.GetStream();
                    while (true)
                    {
                        string line = null;
                        lock (mPending)
                        {
                            if (mPending.Count > 0)
                                line = mPending.Dequeue();
                        }
                        if (line == null)
                        {
                            mSignal.WaitOne(1000);
                            continue;
                        }
                        byte[] bytes = Encoding.UTF8.GetBytes(line + "\n");
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }
            }
            catch (Exception)
            {
                lock (mPending)
                {
                    mPending.Clear();
                }
                Thread.Sleep(5000);
            }
        }
    }
}
