// Part of the Unity engine stand-in: Application (paths set by the host, log callback, platform, Quit).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        OSXWebPlayer = 3,
        OSXDashboardPlayer = 4,
        WindowsWebPlayer = 5,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        PS3 = 9,
        XBOX360 = 10,
        Android = 11,
        LinuxPlayer = 13,
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,
    }

    /// <summary>
    /// The four data paths come from, in order: the host's Set*Path call, the environment variables
    /// UNITY_DATA_PATH, UNITY_STREAMING_ASSETS_PATH, UNITY_PERSISTENT_DATA_PATH, UNITY_TEMPORARY_CACHE_PATH,
    /// then defaults under the current directory: dataPath = ".", streamingAssetsPath = dataPath + "/StreamingAssets",
    /// persistentDataPath = "./PersistentData", temporaryCachePath = "./TemporaryCache" (these two are created on use).
    /// </summary>
    public sealed class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static LogCallback s_LogCallback;
        // The thread that runs the frames (set by PlayerLoop.RunFrame); -1 until the first frame.
        internal static int s_MainThreadId = -1;
        static string s_DataPath, s_StreamingAssetsPath, s_PersistentDataPath, s_TemporaryCachePath;

        // ---- paths ----

        public static string dataPath => Resolve(s_DataPath, "UNITY_DATA_PATH", Directory.GetCurrentDirectory(), false);

        public static string streamingAssetsPath => Resolve(s_StreamingAssetsPath, "UNITY_STREAMING_ASSETS_PATH", dataPath + "/StreamingAssets", false);

        public static string persistentDataPath => Resolve(s_PersistentDataPath, "UNITY_PERSISTENT_DATA_PATH", Path.Combine(Directory.GetCurrentDirectory(), "PersistentData"), true);

        public static string temporaryCachePath => Resolve(s_TemporaryCachePath, "UNITY_TEMPORARY_CACHE_PATH", Path.Combine(Directory.GetCurrentDirectory(), "TemporaryCache"), true);

        /// <summary>Host setter; null returns to the environment variable or the default.</summary>
        public static void SetDataPath(string path) => s_DataPath = path;
        public static void SetStreamingAssetsPath(string path) => s_StreamingAssetsPath = path;
        public static void SetPersistentDataPath(string path) => s_PersistentDataPath = path;
        public static void SetTemporaryCachePath(string path) => s_TemporaryCachePath = path;

        static string Resolve(string set, string envName, string fallback, bool create)
        {
            string path = !string.IsNullOrEmpty(set) ? set : Environment.GetEnvironmentVariable(envName);
            if (string.IsNullOrEmpty(path)) path = fallback;
            path = Path.GetFullPath(path).Replace('\\', '/');
            if (path.Length > 1) path = path.TrimEnd('/');
            if (create)
            {
                try { Directory.CreateDirectory(path); } catch (Exception) { }
            }
            return path;
        }

        // ---- log callback ----

        public static void RegisterLogCallback(LogCallback handler) => s_LogCallback = handler;

        internal static bool HasLogCallback => s_LogCallback != null;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            // As in Unity 4, the callback hears the main thread only.
            LogCallback main = s_LogCallback;
            if (main != null && (s_MainThreadId < 0 || Environment.CurrentManagedThreadId == s_MainThreadId)) main(condition, stackTrace, type);
        }

        // ---- platform ----

        public static bool isEditor => false;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void Quit()
        {
            Debug.Log("Application.Quit()");
            PlayerLoop.QuitRequested = true;
        }

        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;


        // ---- levels ----

        public static AsyncOperation LoadLevelAsync(string levelName) => LevelLoader.LoadAsync(levelName, false);
        public static AsyncOperation LoadLevelAsync(int index) => LevelLoader.LoadAsync(LevelLoader.NameOf(index), false);

        internal static void ResetState()
        {
            s_LogCallback = null;
        }
    }
}
