/*
 * Lets Lua pick an image on Android and load it as a texture. OpenPhotoLibrary and OpenCamera
 * store one Lua callback and ask the current activity to open the picker, and OnPickFinish later
 * hands the chosen file name to that callback. ResizeJpegImage has the activity resize a JPEG
 * inside the temporary cache folder. ReadFileByPath and ReadFileByWWW turn an image file into a
 * texture, the first at once and the second through a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LuaInterface;

public class ImagePicker : Singleton<ImagePicker>
{
    private string url = string.Empty;
    /// <summary>
    /// Both pickers share this one callback, so opening the camera after the library replaces the
    /// library's callback.
    /// </summary>
    private LuaFunction mCallback;
    private LuaFunction mUploadCallback;
    private byte[] picSteam;
    private Dictionary<string, string> m_params_list = new Dictionary<string, string>();

    public static ImagePicker GetInstance()
    {
        return Singleton<ImagePicker>.GetInstance();
    }

    public static void Free()
    {
         
    }

    public bool OpenPhotoLibrary(LuaFunction callback)
    {
        QLog.Log(">>>>>>>>>>>>> OpenPhotoLibrary");
        mCallback = callback;

        AndroidJavaClass androidJava = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = androidJava.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("openPhotoLibrary");
        return true;
    }

    public bool OpenCamera(LuaFunction callback)
    {
        QLog.Log(">>>>>>>>>>>>> OpenCamera");
        mCallback = callback;

        AndroidJavaClass androidJava = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = androidJava.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("openCamera");
        return true;
    }

    public void OnPickFinish(string file_name)
    {
        QLog.Log(">>>>>>>>>>>>> OnPickFinish -> {0}", file_name);
        if (mCallback != null)
        {
            // A null or empty name reports failure, and in both cases the name is passed back
            // unchanged.
            if (string.IsNullOrEmpty(file_name))
            {
                QLog.Log(">>>> file_name is nil");
                mCallback.Call(false, file_name);
            }
            else
            {
                QLog.Log(">>>> file_name is not nil");
                mCallback.Call(true, file_name);
            }            
        }
        else
        {
            QLog.Log(">>>>on pickfinish failed...");
        }
    }

    public bool ResizeJpegImage(string src_file, string dest_file, int width, int height, int quality)
    {
        // The paths are joined by plain concatenation with no separator, so src_file and dest_file
        // should begin with one: "/a.jpg" becomes temporaryCachePath + "/a.jpg".
        string src_file_path = Application.temporaryCachePath + src_file;
        QLog.Log("ResizeJpegImage-- src_file_path = {0}", src_file_path);
        string dest_file_path = Application.temporaryCachePath + dest_file;
        QLog.Log("ResizeJpegImage-- dest_file_path = {0}", dest_file_path);

        AndroidJavaClass androidJava = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = androidJava.GetStatic<AndroidJavaObject>("currentActivity");

        return currentActivity.Call<bool>("resizeJpegImage", src_file_path, dest_file_path, width, height, quality);
    }

    public Texture ReadFileByPath(string fileName)
    {
        // Stays null, and is returned as null, when the file does not exist.
        Texture2D texture = null;
        if (File.Exists(fileName))
        {
            byte[] fileData = File.ReadAllBytes(fileName);
            // The 2x2 size is only a starting value, since LoadImage resizes the texture to the
            // decoded image.
            texture = new Texture2D(2, 2);
            texture.LoadImage(fileData);
        }
        return texture;
    }

    public void ReadFileByWWW(string fileName, UITexture tx)
    {
        WWW www = new WWW(fileName);
        xClientProxy.StartCoroutineFunc(LoadTexture(www, tx));
    }

    private IEnumerator LoadTexture(WWW www, UITexture tx)
    {
        yield return www;
        // yield return www waits until the download finishes. On error only a log is written, and
        // the UITexture keeps its current texture.
        if (www.error != null)
        {
            QLog.Log("DownLoadFile error : {0} url : {1}", www.error, www.url);
        }
        else
        {
            tx.mainTexture = www.texture;
        }
    }

    public string getTempPath()
    {
        // This is the same base folder that ResizeJpegImage prefixes, so Lua can build the full
        // path of a resized file from it.
        return Application.temporaryCachePath;
    }
}
