/*
 * Reads and writes game files by relative path. CommonProxy maps each path to a writable location,
 * and reads fall back to data bundled in StreamingAssets. Reads use the writable copy when one
 * exists and the bundled asset otherwise. Writes create missing parent directories and log a
 * failure instead of throwing. Static helpers write a buffer or stream to a file, join several
 * files, extract a zip archive and copy a file, and each returns false after logging an error.
 * Instance is created lazily on first access with no locking.
 */
using UnityEngine;
using System.Collections;
using System;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class FileHelperEx
{
    static FileHelperEx _instance;
    public static FileHelperEx Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new FileHelperEx();
            }
            return _instance;
        }
    }
    /// <summary>
    /// Copies the bundled asset at source_path to the absolute destination_path.
    /// </summary>
    public bool ExportFile(string source_path, string destination_path)
    {
        return WriteFile(ReadAllBytesInStreamingAsset(source_path),destination_path);
    }
    /// <summary>
    /// Copies a bundled asset to the writable location of the same relative path.
    /// </summary>
    public bool ExportFile(string path)
    {
        return WriteFile(ReadAllBytesInStreamingAsset(path), CommonProxy.GetWritablePath(path));
    }
    public string ReadAllText(string path)
    {
        return Encoding.UTF8.GetString(ReadFileByPath(path));
    }
    /// <summary>
    /// A failure is only logged, so callers get no signal that the write did not happen.
    /// </summary>
    public void WriteAllBytes(string path,byte[] content)
    {
        try
        {
            string tmpPath = CommonProxy.GetWritablePath(path);
            FileInfo ff = new FileInfo(tmpPath);
            DirectoryInfo d = ff.Directory;
            if(!d.Exists)
            {
                d.Create();
            }
            File.WriteAllBytes(tmpPath, content);
        }
        catch(Exception e)
        {
            QLog.Log("Write file {0} error: {1}", path, e.Message);
        }
    }
    /// <summary>
    /// Same as WriteAllBytes, but the path is used as given and not mapped to the writable
    /// location.
    /// </summary>
    public void WriteAllBytesAbs(string path,byte[] content)
    {
        try
        {
            FileInfo ff = new FileInfo(path);
            DirectoryInfo d = ff.Directory;
            if(!d.Exists)
            {
                d.Create();
            }
            File.WriteAllBytes(path, content);
        }
        catch(Exception e)
        {
            QLog.Log("Write file {0} error: {1}", path, e.Message);
        }
    }
    public void WriteAllText(string path,string content)
    {
        try
        {
            string tmpPath = CommonProxy.GetWritablePath(path);
            FileInfo ff = new FileInfo(tmpPath);
            DirectoryInfo d = ff.Directory;
            if(!d.Exists)
            {
                d.Create();
            }
            File.WriteAllText(tmpPath, content);
        }
        catch(Exception e)
        {
            QLog.Log("Write file {0} error: {1}", path, e.Message);
        }
    }
    public byte[] ReadAllBytes(string path)
    {
        return ReadFileByPath(path);
    }
    /// <summary>
    /// The writable-path copy is checked for first. If it exists, its bytes are read through
    /// GetReadablePath. If it does not, or if anything throws, the bundled asset is read instead.
    /// </summary>
    byte[] ReadFileByPath(string path)
    {
        byte[] rt;
        
        try
        {
            string tmpPath = CommonProxy.GetWritablePath(path);
            if (File.Exists(tmpPath))
            {
                rt = File.ReadAllBytes(CommonProxy.GetReadablePath(path));
            }
            else
            {
                rt = ReadAllBytesInStreamingAsset(path);
            }
        }
        catch (Exception e)
        {
            QLog.Log("Read File {0} error, trying to read origin file: {1}", path, e.Message);
            rt = ReadAllBytesInStreamingAsset(path);
        }

        return rt;
    }
    public string ReadAllTextInStreamingAsset(string path)
    {
        return Encoding.UTF8.GetString(ReadAllBytesInStreamingAsset(path));
    }
    public byte[] ReadAllBytesInStreamingAsset(string path)
    {
        // The path goes through CommonProxy.StripFirstSplash before it is looked up among the
        // bundled assets.
        return CommonProxy.readBytesFromAssets(CommonProxy.StripFirstSplash(path));
    }
    //导出文件
    void exportFileByPath(string db_path, bool force_export = false)
    {
        string target_path = CommonProxy.GetWritablePath(db_path);

        byte[] file_data = CommonProxy.readBytesFromAssets(db_path);

        if (!File.Exists(target_path) || force_export)
        {
            WriteFile(file_data, CommonProxy.GetWritablePath(target_path));
        }
    }

    /// <summary>
    /// FileMode.Create makes a new file or truncates an existing one, and the whole buffer is
    /// written from offset 0. The method returns false if the parent folder cannot be made or the
    /// write throws.
    /// </summary>
    public static bool WriteFile(byte[] buffer, string dst)
    {
        if(!CreateParentDirectory(dst))
        {
            return false;
        }
        try    {

            //新建文件
            FileStream fileStream = new FileStream(dst, FileMode.Create, FileAccess.Write);
            //写入文件           

            fileStream.Position = 0;
            fileStream.Write(buffer, 0, buffer.Length);
            fileStream.Flush();
            fileStream.Close();

            return true;
        }
        catch(Exception e)
        {
            QLog.Log("WriteFile error   file[{0}]   error[{1}]",dst, e.Message);
            return false;
        }
    }
    /// <summary>
    /// Copies the stream in chunks of the given buffer, or 4096 bytes when none is passed, until
    /// Read returns 0 or less. The source stream is left open for the caller.
    /// </summary>
    public static bool WriteFile(Stream stream, string dst, byte[] buffer = null)
    {
        if(!CreateParentDirectory(dst))
        {
            return false;
        }
        try
        {
            //新建文件
            FileStream fileStream = new FileStream(dst, FileMode.Create, FileAccess.Write);
            //写入文件           
            if(buffer == null)
            {
                buffer = new byte[4096];
            }

            while(true)
            {
                int sz = stream.Read(buffer, 0, buffer.Length);
                if(sz <= 0)
                {
                    fileStream.Flush();
                    fileStream.Close();
                    return true;
                }

                fileStream.Write(buffer, 0, sz);
            }

           
        }
        catch(Exception e)
        {
            QLog.Log("WriteFile error   file[{0}]   error[{1}]", dst, e.Message);
            return false;
        }
    }
    
    /// <summary>
    /// Creating a directory that already exists is harmless, so this returns true whenever the
    /// parent folder is present afterwards.
    /// </summary>
    public static bool CreateParentDirectory(string file)
    {
        try
        {
            FileInfo ff = new FileInfo(file);
            DirectoryInfo d = ff.Directory;
            if (!d.Exists)
            {
                d.Create();
            }
            return true;
        }
        catch(Exception e)
        {
            QLog.Log("CreateParentDirectory error   file[{0}]    error[{1}]",file, e.Message);
            return false;
        }
    }
    /// <summary>
    /// Appends the files in queue order and dequeues each one, so the caller's queue ends up empty.
    /// If a source file is missing, the partial destination is deleted and false is returned. With
    /// over_ride false, an existing destination is left alone and false is returned.
    /// </summary>
    public static bool FileConcat(string dest_file, Queue<string> src_file_list, bool over_ride = true)
    {
        if(!over_ride && File.Exists(dest_file))
        {
            return false;
        }

        if(!CreateParentDirectory(dest_file))
        {
            return false;
        }
        try
        {
            FileStream dest_fs = new FileStream(dest_file, FileMode.Create);
            while(src_file_list.Count > 0)
            {
                string file = src_file_list.Dequeue();
                if(!File.Exists(file))
                {
                    dest_fs.Close();
                    File.Delete(dest_file);
                    return false;
                }
                byte[] data = File.ReadAllBytes(file);
                dest_fs.Write(data, 0, data.Length);
            }
            dest_fs.Flush();
            dest_fs.Close();
            return true;
        }
        catch(Exception e)
        {
            QLog.Log("FileConcat error  to file[{0}]    error[{1}]", dest_file, e.Message);
            return false;
        }
    }
    /// <summary>
    /// The target directory is created first when missing, and the whole archive is then extracted
    /// into it.
    /// </summary>
    public static bool UnzipToDirectory(string target_path,string zip_file_path)
    {
        try
        {
            if(!Directory.Exists(target_path))
            {
                Directory.CreateDirectory(target_path);
            }
            FastZip fs = new FastZip();
            fs.ExtractZip(zip_file_path, target_path, string.Empty);

            return true;
        }
        catch(Exception e)
        {
            QLog.Log("UnzipToDirectory  zipfile[{0}]    targetpath[{1}]   error[{2}]", zip_file_path,target_path, e.Message);
            return false;
        }
    }
    /// <summary>
    /// 拷贝文件
    /// </summary>
    /// <param name="src_path">源文件</param>
    /// <param name="dest_path">目标文件</param>
    /// <param name="over_ride">是否覆盖</param>
    /// <returns>是否拷贝成功</returns>
    public static bool CopyFile(string src_path,string dest_path,bool over_ride = true)
    {
        // A missing source returns false before anything is created. With over_ride false and an
        // existing destination, File.Copy throws, which is logged and turned into false.
        if (!File.Exists(src_path))
        {
            return false;
        }
        if(!CreateParentDirectory(dest_path))
        {
            return false;
        }
        try
        {
            File.Copy(src_path, dest_path, over_ride);
            return true;
        }
        catch(Exception e)
        {
            QLog.Log("CopyFile error    from[{0}]   to[{1}] error[{2}]", src_path,dest_path,e.Message);
            return false;
        }
    }
}
