/*
 * Runs texture decoding on a background worker and hands the results back to the caller's update
 * loop. Callers register TextureDecoderRequestInfo entries under a key with AddDecodeRequestInfo,
 * then queue that key with StartDecodeRequest. The worker takes the lowest priority key, decodes
 * that key's entries through RGBConvert and posts a TexDecoderResult to ResponseQueue. OnUpdate
 * passes one result per call to RGBConvert.DecodeTexCallBack. Separate locks guard the priority
 * queue, the response queue and DecoderMap; Start must run before anything is decoded, and
 * OnDestroy stops the worker.
 */
using System;
using System.Collections;
using System.Threading;
using UnityEngine;
using System.Collections.Generic;

public class TexDecoderData
{
    public string KeyName;
    public TexDecodeType DecodeType;
}

public class TexDecoderResult
{
    public string KeyName;
    public TexDecodeType DecodeType;
    public List<TextureDecoderResponseInfo> Response_list;
    public bool AllDecodeComplete;
}

public class TextureDecoderRequestInfo
{
    public string Tex_name;
    public int Width;
    public int Height;
    public bool Is_mask;
    public bool Is_share_tex;
    public byte[] Jpg_buf;
    public byte[] Alpha_buf;
    public Material Mat;
}
public class TextureDecoderResponseInfo
{
    public string Tex_name;
    public int Width;
    public int Height;
    public bool Is_mask;
    public bool Is_share_tex;
    public IntPtr Out_rgb;
    public IntPtr Out_alpha;
    public Material Mat;
}

public class TexDecoder : Singleton<TexDecoder>
{
    private List<Thread> _threads;
    private bool _threadStartFlag;
    public Queue<TexDecoderData> RequestQueue = new Queue<TexDecoderData>();
    /// <summary>
    /// Keys come from GetCombinePriorityValue, and SortedList keeps them in ascending order, so
    /// index 0 holds the next request to decode.
    /// </summary>
    public SortedList<uint, TexDecoderData> RequestPriorityQueue = new SortedList<uint, TexDecoderData>();
    private readonly object _texDecodeRequestLocker = new object();

    public Queue<TexDecoderResult> ResponseQueue = new Queue<TexDecoderResult>();
    private readonly object _texDecodeResponseLocker = new object();
    private readonly object _decoderMapLocker = new object();

    /// <summary>
    /// Request entries are grouped by key, and they stay until that key's decode reports completion
    /// or RemoveDecodeRequest is called.
    /// </summary>
    public Dictionary<string, List<TextureDecoderRequestInfo>> DecoderMap = new Dictionary<string, List<TextureDecoderRequestInfo>>();
    public int _requestId = 1;

    public TexDecoder()
    {

    }

    /// <summary>
    /// Set to wake the worker when a request arrives or on shutdown; otherwise the idle worker
    /// rechecks every 100 ms.
    /// </summary>
    static readonly AutoResetEvent DecodeEvent = new AutoResetEvent(false);

    //启动线程
    public void Start()
    {
        // Only one worker is started, so requests are decoded one at a time in key order.
        int maxThreadNum = 1;
        _threadStartFlag = true;
        _threads = new List<Thread>();
        for (int index = 0; index < maxThreadNum; ++index)
        {
            Thread mThread = new Thread(HandleDeCodeRequest, HttpAccessor.threadStackSize);
            mThread.IsBackground = true;
            mThread.Start();
            _threads.Add(mThread);
        }
    }

    private void HandleDeCodeRequest()
    {
        while (_threadStartFlag)
        {
            bool needWait;
            lock (_texDecodeRequestLocker)
            {
                if (RequestPriorityQueue.Count == 0)
                {
                    needWait = true;
                }
                else
                {
                    // This peeks at the head, which is removed only when HandelRequestInThread
                    // returns true, so an unfinished request is retried on the next pass without
                    // waiting.
                    var data = RequestPriorityQueue[RequestPriorityQueue.Keys[0]];
                    needWait = false;
                    if (data != null)
                    {
                        if (HandelRequestInThread(data))
                        {
                            RequestPriorityQueue.RemoveAt(0);
                        }
                    }
                }
            }

            if (needWait)
            {
                DecodeEvent.WaitOne(100);
            }
        }
    }

    public void AddDecodeRequestInfo(string keyName ,TextureDecoderRequestInfo requestInfo)
    {
        lock (_decoderMapLocker)
        {
            if (!DecoderMap.ContainsKey(keyName))
            {
                List<TextureDecoderRequestInfo> tempList = new List<TextureDecoderRequestInfo>();
                tempList.Add(requestInfo);
                DecoderMap.Add(keyName, tempList);
            }
            else
                DecoderMap[keyName].Add(requestInfo);
        }
    }

    public void StartDecodeRequest(string _keyName, TexDecodeType _type, TexDecodePriority _priority)
    {
        int requestId = GetRequestId();
        TexDecoderData data = new TexDecoderData()
        {
            KeyName = _keyName,
            DecodeType = _type
        };
        uint priorityValue = GetCombinePriorityValue(requestId, (int)_priority);
        lock (_texDecodeRequestLocker)
        {
            RequestPriorityQueue.Add(priorityValue, data);
        }
        DecodeEvent.Set();
    }

    private int GetRequestId()
    {
        return _requestId++;
    }

    /// <summary>
    /// The high byte is 255 minus the priority and the low 24 bits are the request id, so a higher
    /// priority sorts first and equal priorities keep request order. Example: priority 2 with id 5
    /// gives (253 &lt;&lt; 24) | 5 = 0xFD000005. Ids above 0xFFFFFF keep only their low 24 bits.
    /// </summary>
    private uint GetCombinePriorityValue(int handle, int priority_group)
    {
        uint idPart = (uint)(0xFFFFFF & handle);
        uint priorityPart = (uint)(255 - priority_group);
        priorityPart <<= 24;
        return idPart | priorityPart;
    }

    public void RemoveDecodeRequest(string keyName)
    {
        lock (_decoderMapLocker)
        {
            if(DecoderMap.ContainsKey(keyName))
                DecoderMap.Remove(keyName);
        }
    }

    private bool HandelRequestInThread(TexDecoderData requestData)
    {
        try
        {
            int responseCount = 0;
            lock (_texDecodeResponseLocker)
            {
                responseCount = ResponseQueue.Count;
            }
            // Decoding waits while any result is still unconsumed, so at most one result is
            // pending at a time; returning false keeps the request queued.
            if (responseCount <= 0)
            {
                bool decodeComplete = true;
                List<TextureDecoderResponseInfo> _list = null;
                lock (_decoderMapLocker)
                {
                if (DecoderMap.ContainsKey(requestData.KeyName))
                {
                    List<TextureDecoderRequestInfo> tempList = DecoderMap[requestData.KeyName];
                    // The converters report through decodeComplete whether every entry is
                    // finished; any other decode type leaves _list null and decodeComplete true.
                    if (requestData.DecodeType == TexDecodeType.JPG2PNG)
                        _list = RGBConvert.GeneratePngFrom2JpgByThread(tempList, out decodeComplete);
                    else if (requestData.DecodeType == TexDecodeType.RGB565)
                        _list = RGBConvert.ConvertToRGBByThread(tempList, out decodeComplete);

                    // RemoveDecodeRequest takes _decoderMapLocker again, which works because C#
                    // locks are re-entrant on the same thread.
                    if (decodeComplete)
                        RemoveDecodeRequest(requestData.KeyName);
                    TexDecoderResult result = new TexDecoderResult()
                    {
                        KeyName = requestData.KeyName,
                        DecodeType = requestData.DecodeType,
                        Response_list = _list,
                        AllDecodeComplete = decodeComplete
                    };
                    AddToFinishQueue(result);
                }
                else if (decodeComplete)
                {
                    TexDecoderResult result = new TexDecoderResult()
                    {
                        KeyName = requestData.KeyName,
                        DecodeType = requestData.DecodeType,
                        Response_list = _list,
                        AllDecodeComplete = decodeComplete
                    };
                    AddToFinishQueue(result);
                }
                }
                return decodeComplete;
            }
            else
                return false;
        }
        catch (Exception e)
        {
            // On an exception, a result with only AllDecodeComplete set is posted and true is
            // returned, which drops the request from the queue.
            QLog.LogWarning("TexDecoder request Exception {0}", e.Message);
            TexDecoderResult result = new TexDecoderResult()
            {
                AllDecodeComplete = true
            };
            AddToFinishQueue(result);
        }
        return true;
    }
    private void AddToFinishQueue(TexDecoderResult result)
    {
        lock (_texDecodeResponseLocker)
        {
            if (result != null)
            {
                ResponseQueue.Enqueue(result);
            }
        }
    }

    public void OnUpdate()
    {
        // Delivers at most one result per call, and the callback runs while the response lock is
        // held.
        if (ResponseQueue.Count == 0)
            return;

        lock (_texDecodeResponseLocker)
        {
            TexDecoderResult result = ResponseQueue.Dequeue();
            RGBConvert.DecodeTexCallBack(result);
        }
            
    }

    public void OnDestroy()
    {
        // Clearing the flag and setting the event lets the worker leave its loop on its next pass
        // instead of sleeping out its 100 ms wait.
        _threadStartFlag = false;
        DecodeEvent.Set();
        lock (_decoderMapLocker)
        {
            DecoderMap.Clear();
        }
    }
}
