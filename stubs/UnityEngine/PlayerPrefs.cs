// Part of the Unity engine stand-in: PlayerPrefs (in memory, saved as JSON in <persistentDataPath>/PlayerPrefs.json).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Values live in memory; Save (and every set, as Unity saves on quit) writes them to PlayerPrefs.json, read on first use.</summary>
    public sealed class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static string s_LoadedFrom;
        static readonly object s_Lock = new object();

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (s_Values != null && s_LoadedFrom == path) return s_Values;
                s_Values = new Dictionary<string, object>();
                s_LoadedFrom = path;
                try
                {
                    if (File.Exists(path))
                    {
                        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                            foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                            {
                                JsonElement e = p.Value;
                                if (e.ValueKind == JsonValueKind.String) s_Values[p.Name] = e.GetString();
                                else if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty("f", out JsonElement f)) s_Values[p.Name] = (float)f.GetDouble();
                                else if (e.ValueKind == JsonValueKind.Number) s_Values[p.Name] = e.TryGetInt32(out int i) ? i : (object)(float)e.GetDouble();
                            }
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogWarning("PlayerPrefs: " + path + " could not be read: " + ex.Message);
                }
                return s_Values;
            }
        }

        static void Put(string key, object value)
        {
            lock (s_Lock)
            {
                Values[key] = value;
                // Every set writes the whole store to disk at once here, unlike Unity, which keeps
                // changes in memory until Save is called or the application quits.
                Save();
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            lock (s_Lock) return key != null && Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
        }

        public static void SetString(string key, string value) => Put(key, value ?? "");
        public static string GetString(string key) => Get(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);

        public static bool HasKey(string key)
        {
            lock (s_Lock) return key != null && Values.ContainsKey(key);
        }

        public static void Save()
        {
            lock (s_Lock)
            {
                try
                {
                    using (var ms = new MemoryStream())
                    {
                        using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true }))
                        {
                            w.WriteStartObject();
                            foreach (var kv in Values)
                            {
                                switch (kv.Value)
                                {
                                    case int i: w.WriteNumber(kv.Key, i); break;
                                    // Floats are marked so that 1.0 reads back as a float, not an int.
                                    case float f: w.WriteStartObject(kv.Key); w.WriteNumber("f", f); w.WriteEndObject(); break;
                                    default: w.WriteString(kv.Key, kv.Value?.ToString() ?? ""); break;
                                }
                            }
                            w.WriteEndObject();
                        }
                        // The store is one indented JSON file in persistentDataPath, unlike Unity
                        // on desktop, which keeps PlayerPrefs in the Windows registry or a macOS
                        // plist.
                        File.WriteAllBytes(FilePath, ms.ToArray());
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogWarning("PlayerPrefs could not be saved: " + ex.Message);
                }
            }
        }
    }
}
