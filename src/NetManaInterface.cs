/*
 * Runs length-prefixed TCP messaging for numbered managers, each owning its connections,
 * listeners, callbacks and an event queue. Listener and connection threads accept sockets and read
 * frames, but they never invoke callbacks; they post closures to the queue. NetworkManager_Update
 * drains that queue on its caller's thread. Callbacks are read when an event runs, so they must be
 * registered before the Update that delivers it. Connection ids come from one counter shared by
 * all managers and start at 1. A manager is meant to go through Init, RegisterCallback, then
 * listen or connect calls, with repeated Update calls and a final Stop.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

/// <summary>
/// The game's socket layer (its native library can't be had), written over TcpClient/TcpListener.
/// Each message goes on the wire as a uint32 length (little-endian) and then that many bytes.
/// Socket threads only queue events; the callbacks fire inside NetworkManager_Update, on the
/// thread that calls it. Send may be called from any thread.
/// </summary>
public static class NetManaInterface
{
    class Conn
    {
        /// <summary>
        /// Drawn from s_next_net_id under s_lock, and also used as the key in Manager.conns.
        /// </summary>
        public uint id;
        public TcpClient client;
        public NetworkStream stream;
        /// <summary>
        /// Guards both stream writes and the closed flag, so a Send and a Close never interleave.
        /// </summary>
        public readonly object send_lock = new object();
        /// <summary>
        /// Set once by Close. After that, Send returns false and further Close calls return at
        /// once.
        /// </summary>
        public bool closed;
    }

    class Manager
    {
        public NetInterface.DelegateAccept on_accept;
        public NetInterface.DelegateRecv on_recv;
        public NetInterface.DelegateDisconnect on_disconnect;
        public NetInterface.DelegateConnect on_connect;
        /// <summary>
        /// Each closure receives the manager and reads its callback fields only when it runs, so
        /// the callback in place at Update time is the one used.
        /// </summary>
        public readonly Queue<Action<Manager>> events = new Queue<Action<Manager>>();
        public readonly Dictionary<uint, Conn> conns = new Dictionary<uint, Conn>();
        public readonly List<TcpListener> listeners = new List<TcpListener>();
        /// <summary>
        /// Overwritten by each failure and never cleared, so it still shows the latest error after
        /// later successes.
        /// </summary>
        public string error = string.Empty;
    }

    /// <summary>
    /// 16 MiB. A header above this ends the connection before any body is allocated.
    /// </summary>
    const int MAX_MSG_LENGTH = 16 * 1024 * 1024;

    /// <summary>
    /// Guards s_managers, s_next_manager and s_next_net_id; handles use Interlocked instead.
    /// </summary>
    static readonly object s_lock = new object();
    static readonly Dictionary<int, Manager> s_managers = new Dictionary<int, Manager>();
    static int s_next_manager = 0;
    static int s_next_handle = 0;
    static uint s_next_net_id = 0;
    /// <summary>
    /// Shared by all managers and written without a lock; a value of 0 or less means no limit.
    /// </summary>
    static int s_frame_deal_count = 0;

    static Manager Get(int mgr)
    {
        lock (s_lock)
        {
            Manager m;
            // An unknown id leaves m null, and every public entry point then returns early, false
            // or an empty string.
            s_managers.TryGetValue(mgr, out m);
            return m;
        }
    }

    static void Post(Manager m, Action<Manager> e)
    {
        lock (m.events)
            m.events.Enqueue(e);
    }

    public static int NetworkManager_Init(ref int mgr)
    {
        lock (s_lock)
        {
            // Ids start at 1; the new id is both written to mgr and returned.
            mgr = ++s_next_manager;
            s_managers[mgr] = new Manager();
            return mgr;
        }
    }

    public static void NetworkManager_RegisterCallback(ref int mgr, NetInterface.DelegateAccept accept, NetInterface.DelegateRecv recv,
        NetInterface.DelegateDisconnect disconnect, NetInterface.DelegateConnect connect)
    {
        Manager m = Get(mgr);
        if (m == null)
            return;
        m.on_accept = accept;
        m.on_recv = recv;
        m.on_disconnect = disconnect;
        m.on_connect = connect;
    }

    /// <summary>
    /// Nothing to start: each listener and connection runs its own socket thread.
    /// </summary>
    public static void NetworkManager_Start(ref int mgr)
    {
    }

    /// <summary>
    /// Closes every connection and listener. Disconnect events already queued, and those the
    /// closing raises, fire on the next Update.
    /// </summary>
    public static void NetworkManager_Stop(ref int mgr)
    {
        Manager m = Get(mgr);
        if (m == null)
            return;
        List<Conn> conns;
        lock (m.conns)
            conns = new List<Conn>(m.conns.Values);
        foreach (Conn c in conns)
            Close(m, c, null);
        lock (m.listeners)
        {
            foreach (TcpListener l in m.listeners)
                l.Stop();
            m.listeners.Clear();
        }
    }

    /// <summary>
    /// Raises the queued events on the calling thread: all of them, or at most the count given to
    /// NetworkManager_SetFrameDealCount when it is above 0.
    /// </summary>
    public static void NetworkManager_Update(ref int mgr)
    {
        Manager m = Get(mgr);
        if (m == null)
            return;
        // Example: with a count of 10 and 25 queued events, this call runs 10, and the next two
        // calls run 10 and then 5.
        int limit = s_frame_deal_count > 0 ? s_frame_deal_count : int.MaxValue;
        for (int n = 0; n < limit; n++)
        {
            Action<Manager> e;
            lock (m.events)
            {
                if (m.events.Count == 0)
                    return;
                // Each event is dequeued under the lock but run outside it, so socket threads can
                // keep posting while a callback runs.
                e = m.events.Dequeue();
            }
            e(m);
        }
    }

    public static void NetworkManager_SetFrameDealCount(int count)
    {
        s_frame_deal_count = count;
    }

    public static bool NetworkManager_Listen(int mgr, ushort port, int backlog, ref int obj, string ip_bind)
    {
        Manager m = Get(mgr);
        if (m == null)
            return false;
        try
        {
            // A null or empty ip_bind listens on every local address. A malformed address or a
            // port already in use ends up in the catch and sets error.
            IPAddress addr = string.IsNullOrEmpty(ip_bind) ? IPAddress.Any : IPAddress.Parse(ip_bind);
            TcpListener listener = new TcpListener(addr, port);
            listener.Start(backlog);
            lock (m.listeners)
                m.listeners.Add(listener);
            // Uses the same counter as async connect handles, so a listen handle and a connect
            // handle never share a value.
            obj = Interlocked.Increment(ref s_next_handle);
            Thread t = new Thread(() => AcceptLoop(m, listener));
            t.IsBackground = true;
            t.Start();
            return true;
        }
        catch (Exception e)
        {
            m.error = e.Message;
            return false;
        }
    }

    static void AcceptLoop(Manager m, TcpListener listener)
    {
        try
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                // The connection is registered and its reader started before the accept event is
                // queued. The accept callback itself receives no id.
                Add(m, client);
                Post(m, x => { if (x.on_accept != null) x.on_accept(); });
            }
        }
        catch (Exception)
        {
            // The listener was stopped.
        }
    }

    /// <summary>
    /// Blocking connect; ip is an IPv4 address in network byte order. obj receives the net id.
    /// </summary>
    public static bool NetworkManager_Connect(ref int mgr, uint ip, ushort port, ref int obj, ulong time_out)
    {
        Manager m = Get(mgr);
        if (m == null)
            return false;
        // Blocks the caller for up to time_out milliseconds. IPAddress(long) expects the value in
        // network byte order, which is the order ip carries.
        TcpClient client = Dial(m, new IPAddress(ip), port, time_out);
        if (client == null)
            return false;
        // The uint id is cast to int, so an id above int.MaxValue would come out negative.
        obj = (int)Add(m, client).id;
        return true;
    }

    public static bool NetworkManager_ConnectAsynByDotted(ref int mgr, string ip, ushort port, ref int handle, ulong time_out)
    {
        IPAddress addr;
        Manager m = Get(mgr);
        // TryParse also accepts IPv6 literals; those connect, but the connect event then reports
        // ip as 0.
        if (m == null || ip == null || !IPAddress.TryParse(ip, out addr))
            return false;
        handle = ConnectAsyn(m, addr, port, time_out);
        return true;
    }

    /// <summary>
    /// The address comes as UTF-8 bytes without a terminator: a literal or a host name.
    /// </summary>
    public static bool NetworkManager_ConnectAsynByWithDns(ref int mgr, byte[] ip, ushort port, ref int handle, ulong time_out)
    {
        Manager m = Get(mgr);
        if (m == null || ip == null)
            return false;
        IPAddress addr;
        try
        {
            // Trailing NUL bytes are dropped so a C-style buffer still parses. The DNS lookup
            // blocks the calling thread, and only the first address returned is tried.
            string host = Encoding.UTF8.GetString(ip).TrimEnd('\0');
            if (!IPAddress.TryParse(host, out addr))
                addr = Dns.GetHostAddresses(host)[0];
        }
        catch (Exception e)
        {
            m.error = e.Message;
            return false;
        }
        handle = ConnectAsyn(m, addr, port, time_out);
        return true;
    }

    /// <summary>
    /// The result comes later as the connect callback (is_suc, handle, net_id, ip, port).
    /// </summary>
    static int ConnectAsyn(Manager m, IPAddress addr, ushort port, ulong time_out)
    {
        // Returned at once, so the caller can match it against the handle in the later connect
        // event.
        int handle = Interlocked.Increment(ref s_next_handle);
        Thread t = new Thread(() =>
        {
            TcpClient client = Dial(m, addr, port, time_out);
            // A failed dial reports net_id 0, which no connection receives because ids start at 1.
            uint net_id = client != null ? Add(m, client).id : 0;
            byte[] b = addr.GetAddressBytes();
            // IPv4 bytes are read back in machine order, which gives the same layout as the uint
            // that NetworkManager_Connect accepts. IPv6 gives 0.
            uint ip = b.Length == 4 ? BitConverter.ToUInt32(b, 0) : 0;
            Post(m, x => { if (x.on_connect != null) x.on_connect(client != null, handle, net_id, ip, port); });
        });
        t.IsBackground = true;
        t.Start();
        return handle;
    }

    /// <summary>
    /// time_out is in milliseconds; 0 waits as long as the system does.
    /// </summary>
    static TcpClient Dial(Manager m, IPAddress addr, ushort port, ulong time_out)
    {
        TcpClient client = new TcpClient(addr.AddressFamily);
        try
        {
            client.NoDelay = true;
            // A time_out of 0 blocks with no limit. Otherwise the wait is capped at int.MaxValue
            // milliseconds, about 24.8 days.
            if (time_out == 0)
                client.Connect(addr, port);
            else if (!client.ConnectAsync(addr, port).Wait(TimeSpan.FromMilliseconds(Math.Min(time_out, int.MaxValue))))
                throw new TimeoutException("connect timed out");
            return client;
        }
        catch (Exception e)
        {
            // Wait wraps socket failures in an AggregateException, so the inner exception's
            // message is the one stored.
            Exception inner = e is AggregateException ? e.InnerException : e;
            m.error = inner.Message;
            // Closing here also discards a connect attempt that is still pending after a timeout.
            client.Close();
            return null;
        }
    }

    static Conn Add(Manager m, TcpClient client)
    {
        Conn c = new Conn();
        c.client = client;
        c.stream = client.GetStream();
        // Ids are global across managers, not numbered per manager.
        lock (s_lock)
            c.id = ++s_next_net_id;
        lock (m.conns)
            m.conns[c.id] = c;
        // One background thread per connection, which exits once reading fails or the socket
        // closes.
        Thread t = new Thread(() => ReadLoop(m, c));
        t.IsBackground = true;
        t.Start();
        return c;
    }

    static void ReadLoop(Manager m, Conn c)
    {
        byte[] head = new byte[4];
        try
        {
            while (true)
            {
                if (!ReadFull(c.stream, head, 4))
                    break;
                // Headers of 2^31 or more turn negative in the int cast and fail the check just
                // like oversized ones: 0xFFFFFFFF becomes -1.
                int len = (int)BitConverter.ToUInt32(head, 0);
                if (len < 0 || len > MAX_MSG_LENGTH)
                    throw new InvalidDataException("bad message length " + (uint)len);
                // A zero length is allowed: the body is empty, and ReadFull returns true without
                // reading.
                byte[] body = new byte[len];
                if (!ReadFull(c.stream, body, len))
                    break;
                // body is a new array for each frame, so the queued closure owns it.
                Post(m, x => Deliver(x, c.id, body));
            }
            // Reached when the peer closes the connection, either between frames or partway
            // through one.
            Close(m, c, "connection closed by peer");
        }
        catch (Exception e)
        {
            // Also reached when Close or Stop shuts the socket under a blocked Read; Close then
            // sees the closed flag and returns.
            Close(m, c, e.Message);
        }
    }

    class InvalidDataException : Exception
    {
        public InvalidDataException(string msg) : base(msg) { }
    }

    static bool ReadFull(NetworkStream s, byte[] buf, int len)
    {
        int got = 0;
        while (got < len)
        {
            int n = s.Read(buf, got, len - got);
            // Read returns 0 at end of stream. Returning false here keeps a partial frame from
            // being delivered.
            if (n <= 0)
                return false;
            got += n;
        }
        return true;
    }

    static void Deliver(Manager m, uint net_id, byte[] body)
    {
        if (m.on_recv == null)
            return;
        // The array is pinned so the pointer given to on_recv stays fixed. The pointer is valid
        // only during the callback, because finally frees the pin even if the callback throws.
        GCHandle h = GCHandle.Alloc(body, GCHandleType.Pinned);
        try
        {
            m.on_recv(net_id, h.AddrOfPinnedObject(), body.Length);
        }
        finally
        {
            h.Free();
        }
    }

    /// <summary>
    /// Closes once and queues one disconnect event, whichever side closed first.
    /// </summary>
    static void Close(Manager m, Conn c, string error)
    {
        lock (c.send_lock)
        {
            // The flag is tested and set under send_lock, so concurrent closers (the reader
            // thread, a failed Send, Disconnect or Stop) produce exactly one disconnect event.
            if (c.closed)
                return;
            c.closed = true;
        }
        // A null error, as passed by Stop and Disconnect, leaves the last error in place.
        if (error != null)
            m.error = error;
        c.client.Close();
        lock (m.conns)
            m.conns.Remove(c.id);
        Post(m, x => { if (x.on_disconnect != null) x.on_disconnect(c.id); });
    }

    public static bool NetworkManager_Send(ref int mgr, uint netid, byte[] data, int len)
    {
        Manager m = Get(mgr);
        if (m == null || data == null || len < 0 || len > data.Length)
            return false;
        Conn c;
        lock (m.conns)
            m.conns.TryGetValue(netid, out c);
        if (c == null)
            return false;
        byte[] frame = new byte[4 + len];
        // The frame is built outside the lock: a 4-byte length from BitConverter, as ReadLoop
        // decodes it, followed by len bytes of data. For example, len 3 gives a 7-byte frame.
        Array.Copy(BitConverter.GetBytes((uint)len), 0, frame, 0, 4);
        Array.Copy(data, 0, frame, 4, len);
        try
        {
            lock (c.send_lock)
            {
                // Checked under the same lock Close uses, so no write starts after Close has
                // marked the connection closed.
                if (c.closed)
                    return false;
                c.stream.Write(frame, 0, frame.Length);
            }
            return true;
        }
        catch (Exception e)
        {
            // A write failure closes the connection and queues its disconnect event.
            Close(m, c, e.Message);
            return false;
        }
    }

    public static void NetworkManager_Disconnect(ref int mgr, uint netid)
    {
        Manager m = Get(mgr);
        if (m == null)
            return;
        Conn c;
        lock (m.conns)
            m.conns.TryGetValue(netid, out c);
        // An unknown or already closed id is ignored.
        if (c != null)
            Close(m, c, null);
    }

    /// <summary>
    /// "ip:port" of the peer, or an empty string for an unknown net id.
    /// </summary>
    public static string GetPeerName(int mgr, uint netid)
    {
        Manager m = Get(mgr);
        if (m == null)
            return string.Empty;
        Conn c;
        lock (m.conns)
            m.conns.TryGetValue(netid, out c);
        try
        {
            // RemoteEndPoint can throw once the socket is disposed, and that case also returns an
            // empty string.
            return c != null ? c.client.Client.RemoteEndPoint.ToString() : string.Empty;
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// The last socket error of the manager, or an empty string.
    /// </summary>
    public static string GetErrorString(ref int mgr)
    {
        Manager m = Get(mgr);
        return m != null ? m.error : string.Empty;
    }
}
