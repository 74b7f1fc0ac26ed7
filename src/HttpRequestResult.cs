/*
 * Carries a finished request's status, text, bytes or error, plus the request, back to its
 * callback.
 */
using System;
using System.Net;

public class HttpRequestResult
{
    public string Url;
    public HttpStatusCode Status;
    public string Content;
    public byte[] Buffer;
    public string Error;
    public Action<HttpRequestResult> Callback;
    
    public HttpRequestData Request;
    public int Id;
}
