// Part of the Unity engine stand-in: AndroidJavaObject/AndroidJavaClass and the device behind UnityPlayer.currentActivity (answers from this machine, or logs and answers "no data").
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// A Java object. The only one with behaviour is the activity, got with
    /// new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic&lt;AndroidJavaObject&gt;("currentActivity"):
    /// its calls are answered by the device stand-in. Any other call is logged and answers default(T).
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string m_ClassName;
        readonly bool m_IsActivity;

        public AndroidJavaObject(string className, params object[] args)
        {
            // The class name is kept but the args are ignored and no Java object is created; Unity
            // constructs one through JNI with these arguments.
            m_ClassName = className ?? "";
        }

        internal AndroidJavaObject(string className, bool isActivity)
        {
            m_ClassName = className;
            m_IsActivity = isActivity;
        }

        public void Call(string methodName, params object[] args) => Invoke<object>(methodName, args, false);

        public ReturnType Call<ReturnType>(string methodName, params object[] args) => Invoke<ReturnType>(methodName, args, false);

        public void CallStatic(string methodName, params object[] args) => Invoke<object>(methodName, args, true);

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => Invoke<ReturnType>(methodName, args, true);

        public FieldType Get<FieldType>(string fieldName) => GetField<FieldType>(fieldName, false);

        /// <summary>
        /// Only logs the assignment, where Unity writes the value into the Java field.
        /// </summary>
        public void Set<FieldType>(string fieldName, FieldType val) => AndroidDevice.Log(m_ClassName, "set " + fieldName, new object[] { val });

        public FieldType GetStatic<FieldType>(string fieldName) => GetField<FieldType>(fieldName, true);

        /// <summary>
        /// Only logs the assignment, where Unity writes the value into the static Java field.
        /// </summary>
        public void SetStatic<FieldType>(string fieldName, FieldType val) => AndroidDevice.Log(m_ClassName, "set static " + fieldName, new object[] { val });

        /// <summary>
        /// Releases nothing here; in Unity, Dispose frees the underlying Java reference.
        /// </summary>
        public void Dispose() { }

        FieldType GetField<FieldType>(string fieldName, bool isStatic)
        {
            // Only the static UnityPlayer.currentActivity read as an AndroidJavaObject gives an
            // object. Every other field read is logged and gives default(FieldType), where Unity
            // reads the Java field.
            if (isStatic && fieldName == "currentActivity" && m_ClassName == "com.unity3d.player.UnityPlayer" && typeof(FieldType) == typeof(AndroidJavaObject))
                return (FieldType)(object)AndroidDevice.Activity;
            AndroidDevice.Log(m_ClassName, "get " + fieldName, null);
            return default(FieldType);
        }

        T Invoke<T>(string methodName, object[] args, bool isStatic)
        {
            // Only instance calls on the activity get an answer. Static calls and calls on any
            // other object are not sent to Java as in Unity: they are logged, and the null answer
            // goes through As, so a string result becomes "" and any other type gives default.
            object result = m_IsActivity && !isStatic ? AndroidDevice.Answer(methodName, args ?? new object[0]) : AndroidDevice.NoData(m_ClassName, methodName, args);
            return AndroidDevice.As<T>(result);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>
    /// The phone behind the game's activity, answered from this machine: files of Application.streamingAssetsPath
    /// stand for the APK's assets; cores, CPU frequency, memory, free disk, screen and the network (wifi) are this
    /// machine's; resizeJpegImage scales a JPEG here. Dialogs, progress, vibration, the photo picker, clipboard,
    /// location and the SDKs behind the activity (WeChat and iFlytek voice, JPush, ...) are devices or services: they
    /// log the call and answer "no data" (null, false, 0, "").
    /// </summary>
    internal static class AndroidDevice
    {
        internal static readonly AndroidJavaObject Activity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity", true);

        internal static object Answer(string method, object[] args)
        {
            switch (method)
            {
                case "readBytesFromAssets":
                {
                    string path = AssetPath(Arg(args, 0));
                    try { return path != null && File.Exists(path) ? File.ReadAllBytes(path) : null; }
                    catch (Exception) { return null; }
                }
                case "IsFileExist":
                {
                    string name = Arg(args, 0);
                    string asset = AssetPath(name);
                    return (asset != null && File.Exists(asset)) || (!string.IsNullOrEmpty(name) && File.Exists(name));
                }
                case "getNumberOfCPUCores": return Environment.ProcessorCount;
                case "getCPUMaxFreqKHz": return ReadLong("/sys/devices/system/cpu/cpu0/cpufreq/cpuinfo_max_freq");
                case "getVailMemory": return MemInfoBytes("MemAvailable:") ?? GC.GetGCMemoryInfo().TotalAvailableMemoryBytes - Environment.WorkingSet;
                case "getNativeHeapAllocateSize": return Environment.WorkingSet;
                case "getNativeHeapSize": return GC.GetGCMemoryInfo().HeapSizeBytes + Environment.WorkingSet;
                case "getNativeHeapFreeSize": return Math.Max(0L, GC.GetGCMemoryInfo().HeapSizeBytes - GC.GetTotalMemory(false));
                case "getSDCardAvailaleSize":
                    try { return new DriveInfo(Path.GetFullPath(Application.persistentDataPath)).AvailableFreeSpace; }
                    catch (Exception) { return 0L; }
                case "checkSDCardUsable": return true;
                case "isWifiConnected": return true;
                case "is2GConnected":
                case "is3GConnected":
                case "is4GConnected": return false;
                case "getScreenWidth":
                case "getScreenMetricsWidth": return (float)Screen.width;
                case "getScreenHeight":
                case "getScreenMetricsHeight": return (float)Screen.height;
                case "getDPI": return (int)Screen.dpi;
                case "getScreenInches":
                    return Screen.dpi > 0f ? (float)(Math.Sqrt((double)Screen.width * Screen.width + (double)Screen.height * Screen.height) / Screen.dpi) : 0f;
                case "getDeviceModel": return SystemInfo.deviceModel;
                case "GetBatteryLevel": return BatteryLevel();
                case "resizeJpegImage": return ResizeJpeg(args);
                default: return NoData("UnityPlayerActivity", method, args);
            }
        }

        internal static object NoData(string className, string method, object[] args)
        {
            Log(className, method, args);
            return null;
        }

        internal static void Log(string className, string what, object[] args)
        {
            var parts = new List<string>();
            if (args != null) foreach (object a in args) parts.Add(a == null ? "null" : a is string s ? "\"" + s + "\"" : a.ToString());
            Debug.Log("[device stand-in] " + className + "." + what + "(" + string.Join(", ", parts) + "): no such device here, no data.");
        }

        static string Arg(object[] args, int i) => args != null && i < args.Length ? args[i]?.ToString() : null;

        static string AssetPath(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            return Path.Combine(Application.streamingAssetsPath, path.Replace('\\', '/').TrimStart('/'));
        }

        static int ReadLong(string path)
        {
            try { return File.Exists(path) && int.TryParse(File.ReadAllText(path).Trim(), out int v) ? v : 0; }
            catch (Exception) { return 0; }
        }

        static long? MemInfoBytes(string key)
        {
            try
            {
                if (!File.Exists("/proc/meminfo")) return null;
                foreach (string line in File.ReadLines("/proc/meminfo"))
                {
                    if (!line.StartsWith(key, StringComparison.Ordinal)) continue;
                    string[] p = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    if (p.Length >= 2 && long.TryParse(p[1], out long kb)) return kb * 1024;
                }
            }
            catch (Exception) { }
            return null;
        }

        // resizeJpegImage(src, dst, width, height, quality): the image at src scaled to width x height, written to dst as JPEG.
        static bool ResizeJpeg(object[] args)
        {
            try
            {
                var src = new Texture2D(2, 2);
                if (!src.LoadImage(File.ReadAllBytes(Arg(args, 0)))) return false;
                int w = Convert.ToInt32(args[2]), h = Convert.ToInt32(args[3]);
                var dst = new Texture2D(w, h);
                for (int y = 0; y < h; y++)
                    for (int x = 0; x < w; x++) dst.SetPixel(x, y, src.GetPixelBilinear((x + 0.5f) / w, (y + 0.5f) / h));
                File.WriteAllBytes(Arg(args, 1), dst.EncodeToJPG(Convert.ToInt32(args[4])));
                return true;
            }
            catch (Exception) { return false; }
        }

        static int BatteryLevel()
        {
            try
            {
                if (Directory.Exists("/sys/class/power_supply"))
                    foreach (string dir in Directory.GetDirectories("/sys/class/power_supply", "BAT*"))
                    {
                        string cap = Path.Combine(dir, "capacity");
                        if (File.Exists(cap) && int.TryParse(File.ReadAllText(cap).Trim(), out int v)) return v;
                    }
            }
            catch (Exception) { }
            // No battery: the machine runs on mains power.
            return 100;
        }

        /// <summary>The answer as T: the value itself, a converted number, or "no data" (default; "" for strings).</summary>
        internal static T As<T>(object result)
        {
            if (result is T t) return t;
            if (result == null) return typeof(T) == typeof(string) ? (T)(object)"" : default(T);
            try
            {
                if (result is IConvertible && (typeof(T).IsPrimitive || typeof(T) == typeof(string)))
                    return (T)Convert.ChangeType(result, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception) { }
            return default(T);
        }
    }
}
