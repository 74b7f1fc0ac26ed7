/*
 * Wraps a network library handle behind a singleton and forwards each call to NetManaInterface
 * with that handle. OnInit creates the handle and initializes ProtocalAnalyze. Start then
 * registers the four ProtocalAnalyze callbacks and starts the library, and Update pumps it and
 * needs to be called regularly. OnDestroy disconnects net_id and stops the library. Connect and
 * listen methods return an integer handle, with -1 meaning failure, and ConnectAsyn resolves host
 * names before picking the dotted or DNS-based entry point.
 */
using UnityEngine;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Net.NetworkInformation;



public class NetManager : Singleton<NetManager>
{
	public NetManager()
	{
	}

	/// <summary>
	/// Handle written by OnInit and passed to every NetManaInterface call below, so OnInit has to
	/// run before Start, Listen or any connect.
	/// </summary>
	int m_net_manager;

	ProtocalAnalyze m_call_back;

	/// <summary>
	/// OnDestroy disconnects whatever id is stored here before stopping the library.
	/// </summary>
	public uint net_id;

	/// <summary>
	/// Static fields keep these delegate objects reachable for as long as the type is loaded, and
	/// Start passes the same instances on each call.
	/// </summary>
	static NetInterface.DelegateAccept accept_callback = new NetInterface.DelegateAccept(ProtocalAnalyze.OnAccept);
	static NetInterface.DelegateRecv recv_callback = new NetInterface.DelegateRecv(ProtocalAnalyze.OnRecv);
	static NetInterface.DelegateConnect connect_callback = new NetInterface.DelegateConnect(ProtocalAnalyze.OnConnect);
	static NetInterface.DelegateDisconnect disconnect_callback = new NetInterface.DelegateDisconnect(ProtocalAnalyze.OnDisconnect);
    /// <summary>
    /// Starts at -1, the same value the connect methods return on failure.
    /// </summary>
    public int login_async_handle = -1;
    
    private bool is_login_in_async_connect = true;
	
	/// <summary>
	/// 视图销毁时删除,如果要一直使用.可注释掉
	/// </summary>
	public void OnDestroy()
	{
        QLog.Log("NetManager ondestroy");
		Disconnect(net_id);
		Stop();
	}
	
	/// <summary>
	/// 单例模式
	/// </summary>
	public static NetManager GetInstance()
	{
		return Singleton<NetManager>.GetInstance();
	}
	
	public static void DestroyInstance()
	{
		Singleton<NetManager>.DestroyInstance();
	}
	
	/// <summary>
	/// 初始化
	/// </summary>
	public void OnInit()
	{
        QLog.Log("NetManager Init");
		// The handle is passed by ref and the return value then overwrites the field, so the field
		// ends up holding whatever Init returns.
		m_net_manager = NetManaInterface.NetworkManager_Init(ref m_net_manager);
		ProtocalAnalyze.Init();
	}
	
	/// <summary>
	/// 启动网络库
	/// </summary>
	public void Start()
	{
        QLog.Log("NetManager Start");
		// Callbacks are registered before NetworkManager_Start, so events raised once the library
		// starts can reach ProtocalAnalyze.
		NetManaInterface.NetworkManager_RegisterCallback(ref m_net_manager, accept_callback, recv_callback, disconnect_callback, connect_callback);
		NetManaInterface.NetworkManager_Start(ref m_net_manager);
	}

			
	public void Update()
	{
		NetManaInterface.NetworkManager_Update(ref m_net_manager);
	}

	public void Stop()
	{
		NetManaInterface.NetworkManager_Stop(ref m_net_manager);
	}
	
	public int Listen(ushort port, int backlog, string ip_bind)
	{
		int obj = -1;
		// On a false result obj is reset to -1, whatever the call wrote into it, so callers only
		// need to test for -1.
		if(!NetManaInterface.NetworkManager_Listen(m_net_manager, port, backlog, ref obj, ip_bind))
		{
			obj = -1;
		}
		return obj;
	}
	
	public int Connect(uint IP, ushort port, ulong time_out)
	{
		int obj = -1;
		// Same pattern as Listen, but the address is a numeric uint and the handle goes by ref.
		if(!NetManaInterface.NetworkManager_Connect(ref m_net_manager, IP, port, ref obj, time_out))
		{
			obj = -1;
		}
		return obj;

	}

	/// <summary>
	/// Accepts a literal address or a host name. A host name is resolved and only its first address
	/// is used, and the connect entry point is picked by that address's family.
	/// </summary>
	public int ConnectAsyn(string IP, ushort port, ulong time_out)
	{
	    string tmp_ip = IP;
	    bool checkIPToV6 = false;

	    
        IPAddress tmp_addr;
        // A string that parses as a literal address, IPv6 included, skips the lookup and leaves
        // checkIPToV6 false, so it goes through the dotted path.
        if (!IPAddress.TryParse(tmp_ip, out tmp_addr))
        {
            // Only the first resolved address is used. A failed or empty lookup returns -1.
            IPAddress[] tmpadd_array;
            try
            {
                tmpadd_array = System.Net.Dns.GetHostAddresses(tmp_ip);
            }
            catch (System.Exception)
            {
                return -1;
            }
            if (tmpadd_array.Length == 0)
            {
                return -1;
            }
            tmp_ip = tmpadd_array[0].ToString();
            if (tmpadd_array[0].AddressFamily == AddressFamily.InterNetworkV6)
            {
                checkIPToV6 = true;
            }
        }
        QLog.Log("[KeyPath] Connect IP {0}", tmp_ip);
        int handle = -1;
	    if (checkIPToV6)
	    {
            // Returns directly, so the -1 default for handle is not used on this path.
            return ConnectAsynByWithDns(tmp_ip, port, time_out);
	    }
	    else
	    {
	        // On a false result the failure is logged and -1 is returned.
	        if (!NetManaInterface.NetworkManager_ConnectAsynByDotted(ref m_net_manager, tmp_ip, port, ref handle, time_out))
	        {
                QLog.Log("[KeyPath] NetManaInterface.NetworkManager_ConnectAsynByDotted False");
	            handle = -1;
	        }
	    }

	    return handle;
	}


	public int ConnectAsynByDotted(string IP, ushort port, ulong time_out)
	{
        int obj = -1;
        if (!NetManaInterface.NetworkManager_ConnectAsynByDotted(ref m_net_manager, IP, port, ref obj, time_out))
		{
            obj = -1;
		}
        return obj;
    }

	public int ConnectAsynByWithDns(string IP, ushort port, ulong time_out)
	{
        int obj = -1;
        // The address text is handed over as UTF-8 bytes rather than as a string.
        byte[] ip_array = Encoding.UTF8.GetBytes(IP);
        if (!NetManaInterface.NetworkManager_ConnectAsynByWithDns(ref m_net_manager, ip_array, port, ref obj, time_out))
		{
            obj = -1;
		}
        return obj;
    }
	/// <summary>
	/// Sends the first len bytes of data on connection netid and returns the library's own success
	/// flag.
	/// </summary>
	public bool Send(uint netid, byte[] data, int len)
	{
		return NetManaInterface.NetworkManager_Send(ref m_net_manager, netid, data, len);
	}
	
	public void Disconnect(uint netid)
	{
		NetManaInterface.NetworkManager_Disconnect(ref m_net_manager, netid);
	}

	public string GetPeerName(uint netid)
	{
		return NetManaInterface.GetPeerName(m_net_manager, netid);
	}

    public void SetFrameDealCount(int count)
    {
        QLog.Log("[keypath] NetManager.SetFrameDelaCount    {0}", count);
        // Unlike the other calls, this one takes no manager handle.
        NetManaInterface.NetworkManager_SetFrameDealCount(count);
    }

	/// <summary>
	/// Text of the library's last error for this handle.
	/// </summary>
	public string GetErrorCode()
	{
		return NetManaInterface.GetErrorString(ref m_net_manager);
	}




}
