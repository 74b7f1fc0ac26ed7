// Part of the Unity engine stand-in: level loading (scenes are .unity entries of loaded bundles, in the prefab text format).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Loading a level: unless additive, every scene root not marked DontDestroyOnLoad (itself or an object under it)
    /// is destroyed; the objects of the level's scene text (a .unity entry named after the level in a loaded bundle,
    /// prefab format, first path segments are the roots) are made; loadedLevelName is set and OnLevelWasLoaded(index)
    /// is sent. A level no loaded bundle holds loads as an empty scene. Async loads do this at the next frame.
    /// </summary>
    internal static class LevelLoader
    {
        internal static string s_LoadedName = "";
        internal static int s_LoadedIndex;
        internal static int s_Loading;
        static readonly List<string> s_Known = new List<string>();

        internal static void ResetState()
        {
            s_LoadedName = "";
            s_LoadedIndex = 0;
            s_Loading = 0;
            s_Known.Clear();
            Time.s_LevelLoadTime = 0f;
        }

        static void Refresh()
        {
            foreach (AssetBundle b in AssetBundle.LoadedBundles())
                foreach (string name in b.m_Scenes.Keys)
                    if (!s_Known.Contains(name)) s_Known.Add(name);
        }

        internal static string NameOf(int index)
        {
            Refresh();
            return index >= 0 && index < s_Known.Count ? s_Known[index] : "level" + index;
        }

        internal static string FindScene(string name)
        {
            if (name == null) return null;
            foreach (AssetBundle b in AssetBundle.LoadedBundles())
                if (b.m_Scenes.TryGetValue(name, out string text)) return text;
            return null;
        }

        internal static AsyncOperation LoadAsync(string name, bool additive)
        {
            s_Loading++;
            string text = FindScene(name);
            return new AsyncOperation(() =>
            {
                s_Loading--;
                Apply(name, text ?? FindScene(name), additive);
            }, true);
        }

        internal static void Load(string name, bool additive)
        {
            // Unity finishes a synchronous load at the end of the frame; here it happens at once.
            Apply(name, FindScene(name), additive);
        }

        static void Apply(string name, string text, bool additive)
        {
            if (!additive)
            {
                var doomed = new List<GameObject>();
                foreach (GameObject go in PlayerLoop.LiveGameObjects())
                    if (go.m_Transform.m_Parent == null && !go.m_IsAsset && !Survives(go)) doomed.Add(go);
                foreach (GameObject go in doomed) PlayerLoop.DestroyNow(go);
            }
            if (text == null) Debug.Log("Level '" + name + "': no loaded bundle holds this scene; an empty scene was loaded.");
            else Build(name, text);
            Refresh();
            int index = s_Known.IndexOf(name);
            s_LoadedIndex = index < 0 ? 0 : index;
            s_LoadedName = name ?? "";
            Time.s_LevelLoadTime = Time.time;
            foreach (GameObject go in new List<GameObject>(PlayerLoop.LiveGameObjects()))
                if (!go.m_Destroyed) Messages.SendToObject(go, "OnLevelWasLoaded", s_LoadedIndex);
        }

        static bool Survives(GameObject go)
        {
            if (go.m_DontDestroyOnLoad) return true;
            foreach (Transform c in go.m_Transform.m_Children)
                if (Survives(c.m_GameObject)) return true;
            return false;
        }

        static void Build(string name, string text)
        {
            GameObject holder = GameObject.CreateAsset("__scene " + name);
            var deferred = new List<Action>();
            try
            {
                var all = new List<KeyValuePair<string, Object>>();
                foreach (AssetBundle b in AssetBundle.LoadedBundles()) all.AddRange(b.m_Assets);
                var lookup = new AssetFiles.AssetLookup(all);
                new AssetFiles.PrefabReader(holder, lookup, deferred).Read(text, false);
                foreach (Action a in deferred)
                {
                    try { a(); }
                    catch (Exception e) { Debug.LogError("Scene " + name + ": " + e.Message); }
                }
                foreach (Transform root in holder.transform.m_Children.ToArray())
                {
                    var copy = (GameObject)Object.Instantiate(root.m_GameObject);
                    copy.name = root.m_GameObject.name;
                }
            }
            finally
            {
                PlayerLoop.DestroyNow(holder);
            }
        }
    }
}
