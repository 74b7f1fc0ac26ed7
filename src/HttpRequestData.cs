/*
 * Holds one queued HTTP request's settings, its ids and its remaining retry count.
 */
using System;
using UnityEngine;

using ProtoBuf;

public class HttpRequestData
{
    public string Url;
    public Action<HttpRequestResult> Callback;
    public WWWForm PostForm;
    public int Id;
    public int ThreadId;
    public int Timeout;
    public int RetryTime;
}
