// Part of the Unity engine stand-in: turns the files of a stand-in bundle (or of a Resources folder) into assets, including the text formats of .mat, .anim, .prefab and .asset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// File → asset, by extension:
    /// <list type="bullet">
    /// <item>.png .jpg .jpeg → Texture2D (decoded);</item>
    /// <item>.mat → Material: first line the shader name (Shader.Find), then `property value` lines: one number → float,
    /// 3 or 4 numbers → color/vector, else the name of a texture in the same bundle;</item>
    /// <item>.shader → Shader, named by the content (or by `Shader "name"` in it, whose `Properties { _Name (...) ... }`
    /// block names the properties Material.HasProperty answers), registered for Shader.Find;</item>
    /// <item>.anim → AnimationClip: first line the length in seconds; optional lines `wrapMode Loop` and
    /// `event TIME FUNCTION [STRING]`;</item>
    /// <item>.wav .ogg .mp3 → AudioClip (length, channels and frequency read from the headers);</item>
    /// <item>.prefab → a GameObject asset (not in the scene) named after the entry. One line a node:
    /// `path/to/node: Component, Component(field=value, ...)`. Paths are relative to the root (a leading segment equal
    /// to the root's name is dropped; the root's own name, "." or an empty path is the root); missing parents are
    /// made. Component types are found by name over all loaded assemblies; `GameObject(active=false, layer=5, tag=T)`
    /// sets the node itself and `Transform(localPosition=0,1,0)` its transform. Fields and properties are set by
    /// reflection: numbers, bools, enums, strings (quote them to keep commas), Vector2/3/4, Quaternion, Color and Rect
    /// as "x,y,z", arrays and lists as `a;b;c`, objects by the path of a node of the same prefab or the name of an
    /// asset in the same bundle. Lines starting with # are comments;</item>
    /// <item>.asset → a ScriptableObject: one line `TypeName(field=value, ...)` (same value rules);</item>
    /// <item>.mesh → Mesh from text lines `v x y z`, `n x y z`, `uv u v`, `sub`, `f a b c` (see Mesh.FromText);</item>
    /// <item>.unity → a scene for Application.LoadLevel (same text as a prefab; not an asset);</item>
    /// <item>anything else (.txt .bytes .lua .json ...) → TextAsset.</item>
    /// </list>
    /// </summary>
    internal static class AssetFiles
    {
        internal static string AssetName(string entryPath)
        {
            string file = entryPath.Replace('\\', '/');
            int slash = file.LastIndexOf('/');
            if (slash >= 0) file = file.Substring(slash + 1);
            int dot = file.LastIndexOf('.');
            return dot > 0 ? file.Substring(0, dot) : file;
        }

        internal static string Extension(string entryPath)
        {
            string file = entryPath.Replace('\\', '/');
            int slash = file.LastIndexOf('/');
            if (slash >= 0) file = file.Substring(slash + 1);
            int dot = file.LastIndexOf('.');
            return dot > 0 ? file.Substring(dot).ToLowerInvariant() : "";
        }

        internal static string Text(byte[] data)
        {
            int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(data, skip, data.Length - skip);
        }

        /// <summary>Builds the assets of a file set in entry order; scenes go to scenes.</summary>
        internal static void Build(List<KeyValuePair<string, byte[]>> files, List<KeyValuePair<string, Object>> assets, Dictionary<string, string> scenes)
        {
            // Every entry is decoded into an asset here, while the bundle is being built. Unity's
            // AssetBundle instead deserializes an asset only when it is loaded from the bundle. As
            // a result, an entry that cannot be read is logged once at creation and is then simply
            // absent from later loads.
            var slots = new Object[files.Count];
            var deferred = new List<Action>();
            var lookup = new AssetLookup(assets);
            // Plain assets first, then those that name others (materials, prefabs, scriptable objects).
            for (int pass = 0; pass < 2; pass++)
            {
                for (int i = 0; i < files.Count; i++)
                {
                    string path = files[i].Key, ext = Extension(path), name = AssetName(path);
                    byte[] data = files[i].Value;
                    bool late = ext == ".mat" || ext == ".prefab" || ext == ".asset";
                    if ((pass == 1) != late) continue;
                    if (ext == ".unity")
                    {
                        if (pass == 0 && scenes != null) scenes[name] = Text(data);
                        continue;
                    }
                    try
                    {
                        slots[i] = Create(name, ext, data, lookup, deferred);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("Asset " + path + " could not be read: " + e.Message);
                    }
                }
                if (pass == 0)
                    for (int i = 0; i < files.Count; i++)
                        if (slots[i] != null) lookup.Add(AssetName(files[i].Key), slots[i]);
            }
            assets.Clear();
            for (int i = 0; i < files.Count; i++)
                if (slots[i] != null) assets.Add(new KeyValuePair<string, Object>(AssetName(files[i].Key), slots[i]));
            // Object references are set once every asset exists.
            foreach (Action a in deferred)
            {
                try { a(); }
                catch (Exception e) { Debug.LogError("Asset reference could not be set: " + e.Message); }
            }
        }

        static Object Create(string name, string ext, byte[] data, AssetLookup lookup, List<Action> deferred)
        {
            switch (ext)
            {
                case ".png":
                case ".jpg":
                case ".jpeg":
                    return Texture2D.FromImage(name, data);
                case ".mat":
                    return ReadMaterial(name, Text(data), lookup);
                case ".shader":
                {
                    Shader s = Shader.FromSource(Text(data));
                    Shader.Register(s);
                    return s;
                }
                case ".anim":
                    return ReadClip(name, Text(data));
                case ".wav":
                case ".ogg":
                case ".mp3":
                    return AudioClip.FromFile(name, ext, data);
                case ".prefab":
                {
                    GameObject root = GameObject.CreateAsset(name);
                    new PrefabReader(root, lookup, deferred).Read(Text(data), true);
                    return root;
                }
                case ".asset":
                    return ReadScriptable(name, Text(data), lookup, deferred);
                case ".mesh":
                    return Mesh.FromText(name, Text(data));
                default:
                    return new TextAsset(name, data);
            }
        }

        // ---- .mat ----

        static Material ReadMaterial(string name, string text, AssetLookup lookup)
        {
            string[] lines = text.Replace("\r", "").Split('\n');
            int i = 0;
            while (i < lines.Length && (lines[i].Trim().Length == 0 || lines[i].TrimStart().StartsWith("#", StringComparison.Ordinal))) i++;
            string shaderName = i < lines.Length ? lines[i].Trim() : "";
            var mat = new Material(Shader.Find(shaderName)) { name = name };
            for (i++; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal)) continue;
                int sp = line.IndexOfAny(new[] { ' ', '\t', '=' });
                string prop = sp < 0 ? line : line.Substring(0, sp);
                string value = sp < 0 ? "" : line.Substring(sp + 1).Trim().TrimStart('=').Trim();
                string[] parts = value.Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries);
                var nums = new List<float>();
                foreach (string p in parts)
                    if (float.TryParse(p, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) nums.Add(f);
                if (parts.Length > 0 && nums.Count == parts.Length)
                {
                    if (nums.Count == 1) mat.SetFloat(prop, nums[0]);
                    else mat.SetVector(prop, new Vector4(nums[0], nums[1], nums.Count > 2 ? nums[2] : 0f, nums.Count > 3 ? nums[3] : 1f));
                }
                else
                {
                    Texture tex = lookup.Find(value, typeof(Texture)) as Texture;
                    if (tex == null && value.Length > 0 && value != "null") Debug.LogWarning("Material " + name + ": texture " + value + " not found in the bundle.");
                    mat.SetTexture(prop, tex);
                }
            }
            return mat;
        }

        // ---- .anim ----

        static AnimationClip ReadClip(string name, string text)
        {
            string[] lines = text.Replace("\r", "").Split('\n');
            float length = 0f;
            int i = 0;
            for (; i < lines.Length; i++)
            {
                string l = lines[i].Trim();
                if (l.Length == 0 || l.StartsWith("#", StringComparison.Ordinal)) continue;
                float.TryParse(l.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)[0], NumberStyles.Float, CultureInfo.InvariantCulture, out length);
                i++;
                break;
            }
            var clip = new AnimationClip(name, length);
            for (; i < lines.Length; i++)
            {
                string[] p = lines[i].Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (p.Length >= 2 && p[0] == "wrapMode" && Enum.TryParse(p[1], true, out WrapMode w)) clip.wrapMode = w;
                else if (p.Length >= 3 && p[0] == "event" && float.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float t))
                    clip.AddEvent(new AnimationEvent { time = t, functionName = p[2], stringParameter = p.Length > 3 ? p[3] : "" });
            }
            return clip;
        }

        // ---- .asset ----

        static Object ReadScriptable(string name, string text, AssetLookup lookup, List<Action> deferred)
        {
            foreach (string raw in text.Replace("\r", "").Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal)) continue;
                var spec = ComponentSpec.Parse(line);
                Type t = TypeResolver.FindType(spec.TypeName);
                if (t == null || !typeof(ScriptableObject).IsAssignableFrom(t))
                {
                    Debug.LogError("Asset " + name + ": no ScriptableObject type " + spec.TypeName + ".");
                    return null;
                }
                ScriptableObject so = ScriptableObject.CreateInstance(t);
                so.name = name;
                foreach (var kv in spec.Fields)
                {
                    string member = kv.Key, value = kv.Value;
                    deferred.Add(() => Members.Set(so, member, value, (type, s) => lookup.Find(s, type)));
                }
                return so;
            }
            return null;
        }

        /// <summary>The assets of one bundle by name, for references between them.</summary>
        internal sealed class AssetLookup
        {
            readonly List<KeyValuePair<string, Object>> m_Done;
            readonly List<KeyValuePair<string, Object>> m_Extra = new List<KeyValuePair<string, Object>>();

            internal AssetLookup(List<KeyValuePair<string, Object>> done) { m_Done = done; }

            internal void Add(string name, Object asset) => m_Extra.Add(new KeyValuePair<string, Object>(name, asset));

            internal Object Find(string name, Type type)
            {
                if (string.IsNullOrEmpty(name)) return null;
                foreach (var list in new[] { m_Done, m_Extra })
                    foreach (var kv in list)
                    {
                        if (!string.Equals(kv.Key, name, StringComparison.OrdinalIgnoreCase) || Object.IsNull(kv.Value)) continue;
                        if (type.IsInstanceOfType(kv.Value)) return kv.Value;
                        if (kv.Value is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
                    }
                if (type == typeof(Shader)) return Shader.Find(name);
                return null;
            }
        }

        /// <summary>`TypeName` or `TypeName(field=value, ...)`.</summary>
        internal sealed class ComponentSpec
        {
            internal string TypeName;
            internal readonly List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();

            internal static ComponentSpec Parse(string text)
            {
                var spec = new ComponentSpec();
                text = text.Trim();
                int open = text.IndexOf('(');
                if (open < 0) { spec.TypeName = text; return spec; }
                spec.TypeName = text.Substring(0, open).Trim();
                int close = text.LastIndexOf(')');
                string args = close > open ? text.Substring(open + 1, close - open - 1) : text.Substring(open + 1);
                foreach (string token in SplitTopLevel(args, ','))
                {
                    int eq = IndexOutsideQuotes(token, '=');
                    if (eq < 0)
                    {
                        // A comma inside a value such as "1,2,3": part of the previous value.
                        if (spec.Fields.Count == 0) continue;
                        var last = spec.Fields[spec.Fields.Count - 1];
                        spec.Fields[spec.Fields.Count - 1] = new KeyValuePair<string, string>(last.Key, last.Value + "," + token.Trim());
                        continue;
                    }
                    spec.Fields.Add(new KeyValuePair<string, string>(token.Substring(0, eq).Trim(), token.Substring(eq + 1).Trim()));
                }
                return spec;
            }
        }

        static int IndexOutsideQuotes(string s, char c)
        {
            bool quoted = false;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '"') quoted = !quoted;
                else if (s[i] == c && !quoted) return i;
            }
            return -1;
        }

        /// <summary>Splits at separators outside quotes and parentheses.</summary>
        internal static List<string> SplitTopLevel(string s, char sep)
        {
            var parts = new List<string>();
            int depth = 0, start = 0;
            bool quoted = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '"') quoted = !quoted;
                else if (quoted) continue;
                else if (c == '(') depth++;
                else if (c == ')') depth--;
                else if (c == sep && depth == 0)
                {
                    parts.Add(s.Substring(start, i - start));
                    start = i + 1;
                }
            }
            parts.Add(s.Substring(start));
            return parts;
        }

        // ---- .prefab ----

        internal sealed class PrefabReader
        {
            readonly GameObject m_Root;
            readonly AssetLookup m_Lookup;
            readonly List<Action> m_Deferred;
            readonly bool m_Asset;

            internal PrefabReader(GameObject root, AssetLookup lookup, List<Action> deferred)
            {
                m_Root = root;
                m_Lookup = lookup;
                m_Deferred = deferred;
                m_Asset = root.m_IsAsset;
            }

            internal void Read(string text, bool rootIsNode)
            {
                foreach (string raw in text.Replace("\r", "").Split('\n'))
                {
                    string line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal)) continue;
                    int colon = IndexOutsideQuotes(line, ':');
                    string path = (colon < 0 ? line : line.Substring(0, colon)).Trim();
                    GameObject node = Node(path, true);
                    if (colon < 0) continue;
                    foreach (string part in SplitTopLevel(line.Substring(colon + 1), ','))
                    {
                        if (part.Trim().Length == 0) continue;
                        ApplyComponent(node, ComponentSpec.Parse(part));
                    }
                }
            }

            void ApplyComponent(GameObject node, ComponentSpec spec)
            {
                object target;
                if (spec.TypeName == "GameObject") target = node;
                else
                {
                    Type t = TypeResolver.FindComponentType(spec.TypeName);
                    if (t == null)
                    {
                        Debug.LogError("Prefab " + m_Root.name + ": no component type " + spec.TypeName + ".");
                        return;
                    }
                    Component c = typeof(Transform).IsAssignableFrom(t) ? node.transform : node.AddComponent(t);
                    if (c == null) return;
                    target = c;
                }
                foreach (var kv in spec.Fields)
                {
                    string member = kv.Key, value = kv.Value;
                    if (target is GameObject go && member == "active")
                    {
                        bool active = !(value == "false" || value == "0");
                        m_Deferred.Add(() => go.SetActive(active));
                        continue;
                    }
                    m_Deferred.Add(() => Members.Set(target, member, value, Resolve));
                }
            }

            Object Resolve(Type type, string value)
            {
                if (typeof(GameObject) == type || typeof(Component).IsAssignableFrom(type))
                {
                    GameObject node = Node(value, false);
                    if (node != null)
                    {
                        if (type == typeof(GameObject)) return node;
                        Component c = node.GetComponent(type);
                        if (c != null) return c;
                    }
                }
                return m_Lookup?.Find(value, type);
            }

            /// <summary>The node at path (relative to the root; a leading root name is dropped), made when create is set.</summary>
            internal GameObject Node(string path, bool create)
            {
                path = (path ?? "").Trim().Trim('/');
                if (path.Length == 0 || path == "." || path == m_Root.name) return m_Root;
                string[] segs = path.Split('/');
                int start = segs.Length > 1 && segs[0] == m_Root.name ? 1 : 0;
                Transform cur = m_Root.transform;
                for (int i = start; i < segs.Length; i++)
                {
                    Transform next = null;
                    foreach (Transform ch in cur.m_Children)
                        if (ch.m_GameObject.name == segs[i]) { next = ch; break; }
                    if (next == null)
                    {
                        if (!create) return null;
                        GameObject go = m_Asset ? GameObject.CreateAsset(segs[i]) : new GameObject(segs[i]);
                        go.transform.SetParent(cur, false);
                        next = go.transform;
                    }
                    cur = next;
                }
                return cur.m_GameObject;
            }
        }

        // ---- setting members ----

        internal static class Members
        {
            const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

            internal static void Set(object target, string member, string value, Func<Type, string, Object> resolve)
            {
                // This differs from Unity's serializer, which writes only serialized fields
                // (public ones or those marked SerializeField) and never calls property setters.
                // Here, any instance field of that name is set, private ones included, or else the
                // first writable non-indexed property of that name. The search walks from the most
                // derived type through its bases.
                for (Type t = target.GetType(); t != null; t = t.BaseType)
                {
                    FieldInfo f = t.GetField(member, Flags | BindingFlags.DeclaredOnly);
                    if (f != null && !f.IsLiteral)
                    {
                        f.SetValue(target, Convert(value, f.FieldType, resolve));
                        return;
                    }
                    PropertyInfo p = t.GetProperty(member, Flags | BindingFlags.DeclaredOnly);
                    if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0)
                    {
                        p.SetValue(target, Convert(value, p.PropertyType, resolve));
                        return;
                    }
                }
                Debug.LogWarning(target.GetType().Name + " has no field or property " + member + " (value " + value + " not set).");
            }

            static string Unquote(string s)
            {
                s = s.Trim();
                return s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;
            }

            static float[] Floats(string s)
            {
                string[] parts = Unquote(s).Trim('(', ')').Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                var r = new float[parts.Length];
                for (int i = 0; i < parts.Length; i++) r[i] = float.Parse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture);
                return r;
            }

            static float At(float[] a, int i, float dflt) => i < a.Length ? a[i] : dflt;

            internal static object Convert(string value, Type type, Func<Type, string, Object> resolve)
            {
                string v = Unquote(value);
                if (type == typeof(string)) return v;
                if (typeof(Object).IsAssignableFrom(type))
                    return v.Length == 0 || v == "null" ? null : resolve?.Invoke(type, v);
                if (type == typeof(bool)) return v == "1" || string.Equals(v, "true", StringComparison.OrdinalIgnoreCase);
                if (type.IsEnum)
                {
                    if (long.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out long n)) return Enum.ToObject(type, n);
                    return Enum.Parse(type, v.Replace('|', ','), true);
                }
                if (type.IsPrimitive || type == typeof(decimal)) return System.Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
                if (type == typeof(Vector2)) { float[] a = Floats(v); return new Vector2(At(a, 0, 0), At(a, 1, 0)); }
                if (type == typeof(Vector3)) { float[] a = Floats(v); return new Vector3(At(a, 0, 0), At(a, 1, 0), At(a, 2, 0)); }
                if (type == typeof(Vector4)) { float[] a = Floats(v); return new Vector4(At(a, 0, 0), At(a, 1, 0), At(a, 2, 0), At(a, 3, 0)); }
                if (type == typeof(Quaternion))
                {
                    float[] a = Floats(v);
                    return a.Length >= 4 ? new Quaternion(a[0], a[1], a[2], a[3]) : Quaternion.Euler(At(a, 0, 0), At(a, 1, 0), At(a, 2, 0));
                }
                if (type == typeof(Color)) { float[] a = Floats(v); return new Color(At(a, 0, 0), At(a, 1, 0), At(a, 2, 0), At(a, 3, 1)); }
                if (type == typeof(Color32)) { float[] a = Floats(v); return new Color32((byte)At(a, 0, 0), (byte)At(a, 1, 0), (byte)At(a, 2, 0), (byte)At(a, 3, 255)); }
                if (type == typeof(Rect)) { float[] a = Floats(v); return new Rect(At(a, 0, 0), At(a, 1, 0), At(a, 2, 0), At(a, 3, 0)); }
                if (type == typeof(Bounds))
                {
                    float[] a = Floats(v);
                    return new Bounds(new Vector3(At(a, 0, 0), At(a, 1, 0), At(a, 2, 0)), new Vector3(At(a, 3, 0), At(a, 4, 0), At(a, 5, 0)));
                }
                if (type.IsArray)
                {
                    Type et = type.GetElementType();
                    List<string> items = Items(v);
                    Array arr = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(Convert(items[i], et, resolve), i);
                    return arr;
                }
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    Type et = type.GetGenericArguments()[0];
                    var list = (IList)Activator.CreateInstance(type);
                    foreach (string item in Items(v)) list.Add(Convert(item, et, resolve));
                    return list;
                }
                throw new NotSupportedException("values of type " + type.Name + " cannot be written in the stand-in text formats");
            }

            static List<string> Items(string v)
            {
                var items = new List<string>();
                if (v.Length == 0) return items;
                foreach (string s in SplitTopLevel(v, ';')) items.Add(s.Trim());
                return items;
            }
        }
    }
}
