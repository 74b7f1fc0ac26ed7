// Part of the Unity engine stand-in: Resources (a Resources folder under Application.dataPath, every live object) and UnityEngine.Profiler (memory figures of this process).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Load reads &lt;Application.dataPath&gt;/Resources/&lt;path&gt;.&lt;ext&gt; with the bundle file rules (AssetFiles), once per
    /// file; FindObjectsOfTypeAll answers every live object of the type as an array of that element type.
    /// </summary>
    public sealed class Resources
    {
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            foreach (string file in Candidates(path))
            {
                Object asset = LoadFile(file);
                if (Object.IsNull(asset)) continue;
                if (type.IsInstanceOfType(asset)) return asset;
                if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            }
            return null;
        }

        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));

        public static T[] LoadAll<T>(string path) where T : Object => (T[])LoadAll(path, typeof(T));

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            var list = new List<Object>();
            string dir = Path.Combine(Root, (path ?? "").Trim('/'));
            if (Directory.Exists(dir))
                foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                {
                    if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                    Object asset = LoadFile(file);
                    if (!Object.IsNull(asset) && type.IsInstanceOfType(asset)) list.Add(asset);
                }
            return ObjectRegistry.ToTypedArray(list, type);
        }

        static string Root => Path.Combine(Application.dataPath, "Resources");

        static IEnumerable<string> Candidates(string path)
        {
            string full = Path.Combine(Root, path.Replace('\\', '/').TrimStart('/'));
            string dir = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
            if (dir == null || !Directory.Exists(dir)) yield break;
            var files = new List<string>(Directory.GetFiles(dir));
            files.Sort(StringComparer.Ordinal);
            foreach (string f in files)
            {
                if (f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                if (string.Equals(AssetFiles.AssetName(f), stem, StringComparison.OrdinalIgnoreCase)) yield return f;
            }
        }

        static Object LoadFile(string file)
        {
            lock (s_Loaded)
            {
                if (s_Loaded.TryGetValue(file, out Object cached) && !Object.IsNull(cached)) return cached;
            }
            byte[] data;
            try { data = File.ReadAllBytes(file); }
            catch (Exception) { return null; }
            var assets = new List<KeyValuePair<string, Object>>();
            AssetFiles.Build(new List<KeyValuePair<string, byte[]>> { new KeyValuePair<string, byte[]>(Path.GetFileName(file), data) }, assets, null);
            Object asset = assets.Count > 0 ? assets[0].Value : null;
            lock (s_Loaded) s_Loaded[file] = asset;
            return asset;
        }

        /// <summary>Every live object of the type (scene objects, assets, loaded resources), as an array of that element type.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type) => ObjectRegistry.ToTypedArray(ObjectRegistry.Live(type), type);

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => (T[])FindObjectsOfTypeAll(typeof(T));

        /// <summary>Done at the next frame; forgets cached Resources files and runs a garbage collection.</summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation(() =>
        {
            // Only this file cache is emptied and a collection is run; no loaded object is
            // destroyed, whereas Unity unloads assets that nothing references any more.
            lock (s_Loaded) s_Loaded.Clear();
            GC.Collect();
        });
    }

    /// <summary>Unity 4's profiler class: samples are no-ops, memory figures come from this process.</summary>
    public sealed class Profiler
    {
        /// <summary>
        /// Fixed at true here; Unity reports true only where profiling is available, such as the
        /// editor or a development player.
        /// </summary>
        public static bool supported => true;

        public static void BeginSample(string name) { }
        public static void BeginSample(string name, Object targetObject) { }
        public static void EndSample() { }

        static uint Clamp(long v) => v <= 0 ? 0u : v >= uint.MaxValue ? uint.MaxValue : (uint)v;

        /// <summary>Managed memory in use.</summary>
        public static uint usedHeapSize => Clamp(GC.GetTotalMemory(false));
        public static uint GetMonoHeapSize() => Clamp(GC.GetGCMemoryInfo().HeapSizeBytes);
        /// <summary>
        /// Gives the process working set, whereas Unity reports the memory its own allocators have
        /// handed out.
        /// </summary>
        public static uint GetTotalAllocatedMemory() => Clamp(Environment.WorkingSet);

        public static uint GetTotalReservedMemory()
        {
            try
            {
                using (var p = System.Diagnostics.Process.GetCurrentProcess()) return Clamp(Math.Max(p.WorkingSet64, p.PrivateMemorySize64));
            }
            catch (Exception) { return Clamp(Environment.WorkingSet); }
        }

        public static uint GetTotalUnusedReservedMemory()
        {
            long reserved = GetTotalReservedMemory(), used = GetTotalAllocatedMemory();
            return Clamp(reserved - used);
        }

        /// <summary>An estimate of the object's native size: pixel, vertex, sample or byte data it holds.</summary>
        public static int GetRuntimeMemorySize(Object o)
        {
            // Sizes are estimated from the data each object holds, while Unity reports the
            // object's real native memory; a 256×256 RGBA32 texture with mipmaps gives
            // 256*256*4*4/3 = 349525, the same texture without mipmaps 262144.
            switch (o)
            {
                case null: return 0;
                case Texture2D t: return (int)Math.Min(int.MaxValue, (long)t.width * t.height * Math.Max(1, Texture2D.BytesPerPixel(t.format)) * (t.mipmapCount > 1 ? 4 : 3) / 3);
                case RenderTexture r: return r.width * r.height * 4;
                case Texture t: return t.width * t.height * 4;
                case Mesh m: return m.vertexCount * 48 + m.triangles.Length * 2;
                case AudioClip a: return a.m_Data.Length;
                case TextAsset ta: return ta.bytes.Length;
                case AnimationClip c: return 1024 + c.m_Events.Count * 64;
                default: return 256;
            }
        }
    }
}
