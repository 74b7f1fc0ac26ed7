/*
 * Extracts lists of zip archives on one background worker thread and hands the results back
 * through a polled queue. UnzipFile enqueues a request under _unzipLocker and signals UnzipEvent.
 * HandleZipRequest then dequeues the request and runs Unzip, which writes each safe, out-of-date
 * entry, optionally checks its MD5 first, and records the new version with ResService. Finished
 * requests wait in _unzipFinishList until Update is called, which must happen repeatedly from the
 * caller's thread so that callbacks run there. StopZipFile sets a flag that is checked between
 * entries, and GetUnzipBytes reports progress through shared counters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;

public class ZipLoader : Singleton<ZipLoader> 
{
    /// <summary>
    /// Waiting is only the initial value; Unzip starts at Success and overwrites it with the last
    /// failure it records.
    /// </summary>
    public enum UnzipResult 
    {
        Waiting,
        Success,
        UnzipError,
        ResMd5Error,
        ResWriteError,
        UserCancel
    }
    class UnzipRequest
    {
        public int Id;
        public string[] FileList;
        public Action<UnzipResult> UnzipCallbackList;
        public UnzipResult Result;
    }
    /// <summary>
    /// Created lazily by the first UnzipFile and reused for every later request.
    /// </summary>
    private  Thread _zipThread;
    private bool _threadStartFlag;
    private Queue<UnzipRequest> _unzipList = new Queue<UnzipRequest>();
    private readonly object _unzipLocker = new object();
	
	private Queue<UnzipRequest> _unzipFinishList = new Queue<UnzipRequest>();
    private readonly object _unzipfinishLocker = new object();

    /// <summary>
    /// Because the event is auto-reset, a Set that arrives while the worker is busy stays
    /// signalled, so the next WaitOne returns at once and no queued request is missed.
    /// </summary>
    private static readonly AutoResetEvent UnzipEvent = new AutoResetEvent(false);
    /// <summary>
    /// Post-incremented, so the first request gets id 0, the next 1, and so on.
    /// </summary>
    private int _taskId;
    /// <summary>
    /// Reset to 0 at the start of each request and increased by the compressed size of each entry
    /// written; it is shared and not tracked per id.
    /// </summary>
    private int _currentUnzippedByte;
    /// <summary>
    /// Checked before each entry is read; every UnzipFile call clears it.
    /// </summary>
    private bool _stopUnzipFlag;

    private int GetTaskId()
    {
        return _taskId++;
    }

    public int UnzipFile(string[] fileList,Action<UnzipResult> callback)
    {
        _threadStartFlag = true;
        if (_zipThread == null)
        {
            _zipThread = new Thread(HandleZipRequest, HttpAccessor.threadStackSize) { IsBackground = true };
            _zipThread.Start();
        }

        // Clearing the flag here means a StopZipFile(true) issued before this call does not cancel
        // the new request.
        _stopUnzipFlag = false;  
        int id = GetTaskId();
        UnzipRequest request=new UnzipRequest();
        request.Id = id;
        request.FileList = fileList;
        request.UnzipCallbackList = callback;
        request.Result=UnzipResult.Waiting;
        lock (_unzipLocker)
        {
            _unzipList.Enqueue(request);
        }
       
        // Signalled after the enqueue, so a woken worker always finds the request.
        UnzipEvent.Set();
        return id;
    }

    private void HandleZipRequest()
    {
        while (_threadStartFlag)
        {
            UnzipRequest request;
            lock (_unzipLocker)
            {
                // Dequeuing happens under the lock, but the wait happens outside it so that
                // UnzipFile never blocks behind an idle worker.
                request = _unzipList.Count == 0 ? null :_unzipList.Dequeue();
            }
                   
            if(request == null)
            {
                UnzipEvent.WaitOne();
            }
            else
            {
                Unzip(request);
            }
        }
    }

    private void Unzip(UnzipRequest request)
    {
        QLog.Log("[keypath] ZipLoader unzip_begin");
        request.Result = UnzipResult.Success;
        _currentUnzippedByte = 0;
        // One 1 MiB buffer is reused for every write in this request.
        byte[] buffer = new byte[1024 * 1024];
        for(int i=0;i<request.FileList.Length;i++)
        { 
            string zipFile = Util.GetWritablePath(request.FileList[i]);
            try
            {
                using (ICSharpCode.SharpZipLib.Zip.ZipFile zip = new ICSharpCode.SharpZipLib.Zip.ZipFile(zipFile))
                {
                    System.Collections.IEnumerator enu = zip.GetEnumerator();
                    // Cancellation is seen only between entries, so an entry that is already being
                    // written finishes first.
                    while (!_stopUnzipFlag && enu.MoveNext() )
                    {
                        var entry = (ICSharpCode.SharpZipLib.Zip.ZipEntry)enu.Current;
                        if (entry.IsFile)
                        {
                            string fileName = Util.NormalizePath(entry.Name);

                            // A rejected entry marks UnzipError but extraction continues with the
                            // remaining entries.
                            if (!IsRelativeEntryPath(entry.Name))
                            {
                                QLog.Log("[keypath] ZipLoader res_path_error\tres[{0}]", fileName);
                                request.Result = UnzipResult.UnzipError;
                                continue;
                            }
                           
                            if (Singleton<ResService>.GetInstance().CheckIsNeedUpdate(fileName) == false)
                            {
                                QLog.Log("[keypath] ZipLoader res_not_need_update\t[{0}]", fileName);
                                continue;
                            }

                            Stream stream = zip.GetInputStream(entry);
                            // Hashing reads the whole stream, so it must be rewound or reopened
                            // before the write below.
                            string md5 = Util.MD5Stream(stream);
                            if (Singleton<ResService>.GetInstance().BCheckMd5 == true)
                            {
                                string zipMd5 = Singleton<ResService>.GetInstance().GetRemoteResMd5(fileName);
                                // The comparison is case-insensitive; a mismatched entry is not
                                // written and the loop moves on.
                                if (md5.ToLower() != zipMd5.ToLower())
                                {
                                    QLog.Log("[keypath] ZipLoader res_md5_error\tres[{0}]\tres_md5[{1}]\tremote_md5[{2}]", fileName, md5.ToLower(), zipMd5.ToLower());
                                    request.Result = UnzipResult.ResMd5Error;
                                    continue;
                                }
                            }
                          
                            if (stream.CanSeek)
                            {
                                stream.Seek(0, SeekOrigin.Begin);
                            }
                            else
                            {
                                //重新获取一遍Stream 处理ios 不支持seek导致写入失败
                                stream = zip.GetInputStream(entry);
                            }

                            // A write failure ends only this archive's entry loop; the outer loop
                            // still goes on to the next archive.
                            if (FileHelperEx.WriteFile(stream, Util.GetWritablePath(fileName), buffer) == false)
                            {
                                QLog.Log("[keypath]\tZipLoader res_write_error\tres[{0}]", fileName);
                                request.Result = UnzipResult.ResWriteError;
                                break;
                            }
                          
                            // The version and MD5 are recorded only after a successful write.
                            Singleton<ResService>.GetInstance().UpdateRes(fileName, Singleton<ResService>.GetInstance().GetRemoteResVersion(fileName), md5);
                            _currentUnzippedByte += (int)entry.CompressedSize;
                        }
                    }

                    // Cancellation leaves the outer loop, so any remaining archives are skipped.
                    if (_stopUnzipFlag)
                    {
                        QLog.Log("[keypath]\tZipLoader user_cancel");
                        request.Result = UnzipResult.UserCancel;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                QLog.Log("[keypath]\tZipLoader unzip_error\tzip_file[{0}]\terror[{1}]", zipFile, ex.Message);
                request.Result = UnzipResult.UnzipError;
                // An exception, such as a missing or corrupt archive, stops processing of all
                // remaining archives.
                break;
            }
        }

       

        QLog.Log("[keypath] ZipLoader unzip_finish\tresult[{0}]", request.Result);
        // Each processed request is queued exactly once, whatever its result.
        lock (_unzipfinishLocker)
        {
            _unzipFinishList.Enqueue(request);
        }
    }

	public void Update()
	{
        // Count is read without the lock as a cheap early exit. Only one request is delivered per
        // call, so three finished requests need three Update calls.
        if (_unzipFinishList.Count == 0)
        {
            return;
        }

        UnzipRequest request;

        lock (_unzipfinishLocker)
        {
            request = _unzipFinishList.Dequeue();
        }
        
        
        // The callback runs on whichever thread calls Update, not on the worker.
        request.UnzipCallbackList(request.Result);
	}

    /// <summary>
    /// Examples: "res/a.png" passes; "../x", "a\\..\\b", "/etc/x" and "C:x" fail, as does an empty
    /// name. Both separator kinds are split so that ".." cannot hide behind backslashes.
    /// </summary>
    private static bool IsRelativeEntryPath(string name)
    {
        if (string.IsNullOrEmpty(name) || Path.IsPathRooted(name) || name.IndexOf(':') >= 0)
        {
            return false;
        }
        foreach (string part in name.Split('/', '\\'))
        {
            if (part == "..")
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The id is ignored; the value returned belongs to whichever request ran most recently.
    /// </summary>
    public int GetUnzipBytes(int id)
    {
        return _currentUnzippedByte;
    }

    public void StopZipFile(bool stopFlag)
    {
        // Passing true stops the running request before its next entry, and the flag stays set
        // until the next UnzipFile.
        _stopUnzipFlag = stopFlag;   
    }
}
