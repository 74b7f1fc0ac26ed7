/*
 * Uploads a local file as a multipart form and downloads an image to a local path, and reports
 * each outcome to a Lua callback. Parameters given to SetParams become form fields for uploads and
 * query-string pairs for downloads. Each request runs as a coroutine started through CommonProxy.
 * When it ends, the callback gets true on success, or false plus the error text, and is then
 * disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;
using System.IO;



public class UploadFile
{
    /// <summary>
    /// Entries are only cleared in the constructor, so parameters carry over to every later upload
    /// and download on the same instance.
    /// </summary>
    private Dictionary<string, string> m_params_list = new Dictionary<string, string>();
    /// <summary>
    /// A later StartUploadFile call replaces this even while an earlier upload is still pending.
    /// </summary>
    private LuaFunction UploadCallback = null;
    private LuaFunction DownloadCallback = null;
    private string DownloadPath;


    public UploadFile()
    {
        m_params_list.Clear();
        UploadCallback = null;
    }

    ~UploadFile()
    {
        m_params_list = null;
    }


    private IEnumerator PostData(WWW www)
    {
        // Yielding the WWW suspends the coroutine until the request has finished, so error and
        // text are final below.
        yield return www;
        if (www.error != null)
        {
            QLog.Log("UploadFile error : {0}", www.error);
            if (UploadCallback != null)
            {
                UploadCallback.Call(false, www.error);
                UploadCallback.Dispose();
            }
            www.Dispose();
        }
        else
        {
            QLog.Log("UploadFile : {0}", www.text);
            if (UploadCallback != null)
            {
                UploadCallback.Call(true);
                UploadCallback.Dispose();
            }
            www.Dispose();
        }
        yield break;
    }




    /// <summary>
    /// Adds the key or overwrites it. For example, SetParams("id","1") followed by
    /// SetParams("id","2") leaves one field, id=2. A null key throws inside the dictionary, and the
    /// exception is caught and logged.
    /// </summary>
    public void SetParams(string key, string value)
    {
        try
        {
            if (m_params_list.ContainsKey(key) == false)
            {
                m_params_list.Add(key, value);
            }
            else
            {
                m_params_list[key] = value;
            }
        }
        catch (Exception exception)
        {
            QLog.Log(exception.Message);
        }
    }

    public void StartUploadFile(string url, string fileName, LuaFunction callBack)
    {
        // If the file is missing, only a warning is logged and the callback is never stored or
        // called.
        if (File.Exists(fileName))
        {
            byte[] fileBytes = File.ReadAllBytes(fileName);
            WWWForm form = new WWWForm();

            Dictionary<string, string>.Enumerator itr = m_params_list.GetEnumerator();
            while (itr.MoveNext())
            {
                form.AddField(itr.Current.Key, itr.Current.Value);
            }
            // The bytes always go under field myFile, with file name head.jpg and type image/jpg,
            // whatever the source path was.
            form.AddBinaryData("myFile", fileBytes, "head.jpg", "image/jpg");

            UploadCallback = callBack;
            WWW www = new WWW(url, form);
            CommonProxy.StartCoroutineFunc(PostData(www));
        }
        else
        {
            QLog.Log("Warning file:{0} is null", fileName);
        }
    }



    public void StartDownLoadFile(string url, LuaFunction callback, string downLoadPath)
    {
        {
            // The first parameter is joined with '?' and the rest with '&', in the dictionary's
            // enumeration order. For example, base with a=1 and b=2 becomes base?a=1&b=2. Keys and
            // values are inserted unescaped.
            bool is_first = true;
            foreach (KeyValuePair<string, string> itr in m_params_list)
            {
                if (is_first)
                {
                    url = string.Format("{0}?{1}={2}", url, itr.Key, itr.Value);
                    is_first = false;
                }
                else
                {
                    url = string.Format("{0}&{1}={2}", url, itr.Key, itr.Value);
                }
            }

            DownloadCallback = callback;
            DownloadPath = downLoadPath;
            WWW www = new WWW(url);
            CommonProxy.StartCoroutineFunc(LoadData(www));
        }
    }


    private IEnumerator LoadData(WWW www)
    {
        yield return www;
        if (www.error != null)
        {
            QLog.Log("DownLoadFile error : {0}  url : {1}", www.error, www.url);
            if (DownloadCallback != null)
            {
                DownloadCallback.Call(false, www.error);
                DownloadCallback.Dispose();
            }
            www.Dispose();
        }
        else
        {
            // On success the response is decoded as a texture, re-encoded as JPG and written to
            // DownloadPath. If no texture is obtained, nothing is written, but the callback still
            // receives true.
            Texture2D texture = www.texture;
            if (texture != null)
            {
                System.IO.File.WriteAllBytes(DownloadPath, texture.EncodeToJPG());
            }


            if (DownloadCallback != null)
            {
                DownloadCallback.Call(true);
                DownloadCallback.Dispose();
            }
            www.Dispose();
        }
        yield break;
    }
}
