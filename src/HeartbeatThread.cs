/*
 * Sends a 4-byte heartbeat on a background thread. Run stores the message type and connection id
 * and starts the loop, which every 8 s writes msg_type into a static buffer and sends it through
 * NetManager. Stop clears the flag and the ids.
 */
using System;
using System.Text;
using System.Threading;

public class HeartbeatThread : Singleton<HeartbeatThread>
{   
    Thread thread;

    bool thread_start_flag = false;
    uint msg_type;
    uint net_id;

    //心跳速率八秒
    int client_heartbeat_rate = 8000;

    static byte[] write_msg = new byte[64];
    static int cur_write_length = 0;

    static int threadStackSize = 0x100 * 0x200; //128kB  if the thread need hug memory, please change it!

    public HeartbeatThread() { }

    public void Run(uint msgType, uint netID)
    {
        if (!thread_start_flag)
        {
            QLog.Log("[keypath] HeartbeatThread run msg_type: " + msgType + " ,net_id : " + netID);
            this.msg_type = msgType;
            this.net_id = netID;

            Array.Clear(write_msg, 0, cur_write_length);

            thread = new Thread(new ThreadStart(Heartbeat), threadStackSize);
            thread.IsBackground = true;
            thread_start_flag = true;
            thread.Start();
        }
        else
        {
            QLog.Log("[keypath] Warning : Another heatbeat thread is runing, can't open new thread");
        }
    }

    void Heartbeat()
    {
        //定时发送心跳包
        while (thread_start_flag && Thread.CurrentThread == thread)
        {
            cur_write_length = 0;

            // BitConverter uses the machine's byte order, so the type is sent in that order.
            Array.Copy(BitConverter.GetBytes(msg_type), 0, write_msg, cur_write_length, 4);
            cur_write_length += 4;

            Singleton<NetManager>.GetInstance().Send(net_id, write_msg, cur_write_length);

            Array.Clear(write_msg, 0, cur_write_length);

            Thread.Sleep(client_heartbeat_rate);
        }
    }

    public void Stop()
    {
        // Calling Stop while nothing is running does nothing.
        if (thread_start_flag)
        {
            this.thread_start_flag = false;
            this.net_id = 0;
            this.msg_type = 0;
            if (thread != null)
            {
                thread = null;
            }
            QLog.Log("[keypath] HeartbeatThread stop sucess");
        }
    }

    public bool GetHBThreadState()
    {
        return thread_start_flag;
    }
}
