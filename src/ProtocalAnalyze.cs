/*
 * Bridges native network callbacks to Lua. OnRecv copies each incoming packet into the shared
 * Protocal read buffer, reads its leading int as the message type and calls the cached Lua
 * OnNetRecv with that type and the connection id. Connect and disconnect events are logged and
 * forwarded to Lua by function name.
 */
using UnityEngine;
using System;
using LuaInterface;
using System.Runtime.InteropServices;
using System.Net;

// 协议解析类
public class ProtocalAnalyze
{
    public const int MAX_MSG_LENGHT = 1024 * 128;
    protected int m_screen_handle_type = 0;
    static LuaInterface.LuaFunction onNetRecv;
    public ProtocalAnalyze()
    {
    }

    public static void Init()
    {

    }

    public static void RegisterRecvCallback()
    {
        // Must run before any packet arrives, because OnRecv calls onNetRecv without a null check.
        onNetRecv = LuaScriptMgr.Instance.GetLuaFunction("OnNetRecv");
    }
    //网络消息
    [MonoPInvokeCallback(typeof(NetInterface.DelegateRecv))]
    public static void OnRecv(uint netid, IntPtr msg, int length)
    {
        // Packets over 131072 bytes are dropped without notice.
        if (length > MAX_MSG_LENGHT)
        {
            return;
        }

        // Clears only the span used by the previous message.
        Array.Clear(Protocal.g_read_msg, 0, Protocal.g_read_msg_length);
        Marshal.Copy(msg, Protocal.g_read_msg, 0, length);
        Protocal.g_read_msg_type = BitConverter.ToInt32(Protocal.g_read_msg, 0);
        // Moves the read position past the 4-byte type field, so Lua reads start at the payload.
        Protocal.g_read_msg_length = sizeof(int);

        Protocal.m_align_string_fmt = string.Empty;
        onNetRecv.Call(Protocal.g_read_msg_type, (int)netid);
        Protocal.CheckProtocolAlign();
    }


    //有新玩家连接
    [MonoPInvokeCallback(typeof(NetInterface.DelegateAccept))]
    public static void OnAccept()
    {
		QLog.Log("ProtocalAnalyze OnAccept");
     
    }

    //玩家断开
    [MonoPInvokeCallback(typeof(NetInterface.DelegateDisconnect))]
    public static void OnDisconnect(uint netid)
    {
        QLog.Log("ProtocalAnalyze OnDisconnect");
        string errorCode = Singleton<NetManager>.GetInstance().GetErrorCode();
        QLog.LogWarning(string.Format("OnDisconnect ErrorCode {0}",errorCode));
        Singleton<LuaScriptMgr>.GetInstance().CallLuaFunction("OnNetDisconnect", netid);
    }


    [MonoPInvokeCallback(typeof(NetInterface.DelegateConnect))]
    public static void OnConnect(bool is_suc, int handle, uint net_id, uint ip, ushort port)
    {
        QLog.Log("ProtocalAnalyze OnConnect handle :{0} is_suc : {1} net_id:{2} ip:{3} port:{4}", handle,is_suc, net_id, IPAddress.Parse(ip.ToString()).ToString(),port);
        Singleton<LuaScriptMgr>.GetInstance().CallLuaFunction("OnNetAsyncConnected", is_suc,handle,net_id);
    }
}
