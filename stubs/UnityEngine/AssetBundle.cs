// Part of the Unity engine stand-in: AssetBundle over the stand-in bundle format (a zip archive, one entry an asset) and ScriptableObject.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public ScriptableObject() { }

        public static ScriptableObject CreateInstance(string className)
        {
            Type t = TypeResolver.FindType(className);
            return t != null && typeof(ScriptableObject).IsAssignableFrom(t) ? CreateInstance(t) : null;
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            return so;
        }

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
    }

    /// <summary>
    /// A bundle in the stand-in format: a zip archive whose entries are the assets, each named after its entry
    /// (file name without extension; folders in the entry path are ignored); the first entry is mainAsset.
    /// How each extension becomes an asset: see AssetFiles. Load by name is exact first, then case-insensitive.
    /// </summary>
    public sealed class AssetBundle : Object
    {
        static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();

        internal readonly List<KeyValuePair<string, Object>> m_Assets = new List<KeyValuePair<string, Object>>();
        // Scenes (.unity entries): level name → text, instantiated by Application.LoadLevel*.
        internal readonly Dictionary<string, string> m_Scenes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        bool m_Unloaded;

        AssetBundle() { }

        // ---- creation ----

        public static AssetBundle CreateFromMemoryImmediate(byte[] binary) => FromBytes(binary, "memory");

        /// <summary>Builds a bundle from zip bytes; null (and an error logged) when they are no zip archive.</summary>
        internal static AssetBundle FromBytes(byte[] data, string source)
        {
            if (data == null || data.Length == 0)
            {
                Debug.LogError("AssetBundle: no data (" + source + ").");
                return null;
            }
            var files = new List<KeyValuePair<string, byte[]>>();
            try
            {
                using (var zip = new ZipArchive(new MemoryStream(data, false), ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry e in zip.Entries)
                    {
                        if (e.FullName.EndsWith("/", StringComparison.Ordinal) || e.Name.Length == 0) continue;
                        using (Stream s = e.Open())
                        using (var ms = new MemoryStream())
                        {
                            s.CopyTo(ms);
                            files.Add(new KeyValuePair<string, byte[]>(e.FullName, ms.ToArray()));
                        }
                    }
                }
            }
            catch (Exception)
            {
                Debug.LogError("The asset bundle '" + source + "' can't be loaded because it is not a stand-in bundle (zip archive).");
                return null;
            }
            var bundle = new AssetBundle { name = source == "memory" ? "" : Path.GetFileNameWithoutExtension(source) };
            AssetFiles.Build(files, bundle.m_Assets, bundle.m_Scenes);
            lock (s_Loaded) s_Loaded.Add(bundle);
            return bundle;
        }

        /// <summary>PlayerLoop.Reset: every bundle counts as unloaded (its assets are kept).</summary>
        internal static void ForgetAll()
        {
            lock (s_Loaded)
            {
                foreach (AssetBundle b in s_Loaded) { b.m_Unloaded = true; b.m_Scenes.Clear(); }
                s_Loaded.Clear();
            }
        }

        internal static List<AssetBundle> LoadedBundles()
        {
            lock (s_Loaded)
            {
                s_Loaded.RemoveAll(b => b.m_Unloaded || b.m_Destroyed);
                return new List<AssetBundle>(s_Loaded);
            }
        }

        // ---- reading ----

        public Object mainAsset => !m_Unloaded && m_Assets.Count > 0 ? Live(m_Assets[0].Value) : null;

        public bool Contains(string name) => !m_Unloaded && Find(name, typeof(Object)) != null;

        public Object Load(string name) => Load(name, typeof(Object));

        public Object Load(string name, Type type)
        {
            if (m_Unloaded)
            {
                Debug.LogError("AssetBundle.Load: the bundle has been unloaded.");
                return null;
            }
            if (name == null) throw new NullReferenceException("The input asset name cannot be null.");
            return Find(name, type ?? typeof(Object));
        }

        public T Load<T>(string name) where T : Object => Load(name, typeof(T)) as T;

        public Object[] LoadAll() => LoadAll(typeof(Object));

        public Object[] LoadAll(Type type)
        {
            var list = new List<Object>();
            if (m_Unloaded) return ObjectRegistry.ToTypedArray(list, type);
            if (type == null) type = typeof(Object);
            foreach (var kv in m_Assets)
            {
                Object o = Match(kv.Value, type);
                if (o != null) list.Add(o);
            }
            return ObjectRegistry.ToTypedArray(list, type);
        }

        /// <summary>Unloads the bundle; with true, also destroys the assets loaded from it.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (m_Unloaded) return;
            m_Unloaded = true;
            lock (s_Loaded) s_Loaded.Remove(this);
            if (unloadAllLoadedObjects)
                foreach (var kv in m_Assets)
                    if (!IsNull(kv.Value)) PlayerLoop.DestroyNow(kv.Value);
            m_Scenes.Clear();
        }

        internal override void OnInternalDestroy() => Unload(false);

        Object Find(string name, Type type)
        {
            foreach (var kv in m_Assets)
                if (kv.Key == name) { Object o = Match(kv.Value, type); if (o != null) return o; }
            foreach (var kv in m_Assets)
                if (string.Equals(kv.Key, name, StringComparison.OrdinalIgnoreCase)) { Object o = Match(kv.Value, type); if (o != null) return o; }
            return null;
        }

        static Object Live(Object o) => IsNull(o) ? null : o;

        /// <summary>The asset itself when it is of the type; for a component type, that component on a prefab's root.</summary>
        static Object Match(Object asset, Type type)
        {
            if (IsNull(asset)) return null;
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }
    }
}
