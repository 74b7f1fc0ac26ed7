// Part of the Unity engine stand-in: Screen, SleepTimeout and SystemInfo (answered from this machine).
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public sealed class SleepTimeout
    {
        public const int SystemSetting = -2;
    }

    /// <summary>A 1280x720 screen at 240 dpi unless the host calls SetResolution.</summary>
    public sealed class Screen
    {
        /// <summary>
        /// The size starts at 1280x720 and dpi is always 240 here, while Unity reports the real
        /// display.
        /// </summary>
        static int s_Width = 1280, s_Height = 720;

        public static int width => s_Width;
        public static int height => s_Height;
        public static float dpi => 240f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public sealed class SystemInfo
    {
        static readonly Lazy<string> s_Model = new Lazy<string>(ReadModel);
        static readonly Lazy<string> s_Processor = new Lazy<string>(ReadProcessor);
        static readonly Lazy<int> s_Memory = new Lazy<int>(ReadMemoryMB);

        public static string deviceModel => s_Model.Value;
        public static string processorType => s_Processor.Value;
        public static int processorCount => Environment.ProcessorCount;
        public static int systemMemorySize => s_Memory.Value;
        /// <summary>
        /// These graphics values are fixed here; Unity reports the graphics device actually in use.
        /// </summary>
        public static string graphicsDeviceName => "Stand-in renderer (draws nothing)";
        public static string graphicsDeviceVersion => "OpenGL ES 2.0 (stand-in)";
        public static int graphicsMemorySize => 256;
        public static int graphicsPixelFillrate => -1;
        public static bool supportsRenderTextures => true;
        public static bool supportsImageEffects => true;

        /// <summary>The usual formats of an OpenGL ES 2 phone.</summary>
        public static bool SupportsRenderTextureFormat(RenderTextureFormat format) =>
            format == RenderTextureFormat.ARGB32 || format == RenderTextureFormat.Default || format == RenderTextureFormat.RGB565
            || format == RenderTextureFormat.ARGB4444 || format == RenderTextureFormat.ARGB1555 || format == RenderTextureFormat.Depth;

        static string ReadText(string path)
        {
            try { return File.Exists(path) ? File.ReadAllText(path).Trim('\0', ' ', '\n', '\r', '\t') : null; }
            catch (Exception) { return null; }
        }

        static string ReadModel()
        {
            string s = ReadText("/proc/device-tree/model");
            if (string.IsNullOrEmpty(s)) s = ReadText("/sys/devices/virtual/dmi/id/product_name");
            return string.IsNullOrEmpty(s) ? Environment.MachineName : s;
        }

        static string ReadProcessor()
        {
            string part = null;
            try
            {
                if (File.Exists("/proc/cpuinfo"))
                {
                    foreach (string line in File.ReadLines("/proc/cpuinfo"))
                    {
                        int colon = line.IndexOf(':');
                        if (colon < 0) continue;
                        string key = line.Substring(0, colon).Trim(), value = line.Substring(colon + 1).Trim();
                        if ((key == "model name" || key == "Hardware" || key == "Processor") && value.Length > 0) return value;
                        if (key == "CPU part" && part == null) part = value;
                    }
                }
            }
            catch (Exception) { }
            string arch = RuntimeInformation.ProcessArchitecture.ToString();
            return part != null ? arch + " processor (CPU part " + part + ")" : arch + " processor";
        }

        static int ReadMemoryMB()
        {
            try
            {
                if (File.Exists("/proc/meminfo"))
                {
                    foreach (string line in File.ReadLines("/proc/meminfo"))
                    {
                        if (!line.StartsWith("MemTotal:", StringComparison.Ordinal)) continue;
                        string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length >= 2 && long.TryParse(parts[1], out long kb)) return (int)(kb / 1024);
                    }
                }
            }
            catch (Exception) { }
            return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        }
    }
}
