// Part of the Unity engine stand-in: Object.Instantiate (deep copy of a GameObject hierarchy and its components).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Instantiate of a GameObject (or of a Component: its whole GameObject, returning the copy of the component)
    /// makes new GameObjects with the same names, layers, tags, active state and local transforms, and for each
    /// component a new one of the same type whose fields are copied the way Unity's serializer does:
    /// <list type="bullet">
    /// <item>script classes: public or [SerializeField] fields of serializable types (primitives, enums, strings,
    /// structs, Unity objects, arrays and List&lt;T&gt; of those, [Serializable] classes); other fields keep the
    /// values the constructor gave them;</item>
    /// <item>the engine stand-in's own components (Renderer, ...): all their fields.</item>
    /// </list>
    /// References to objects inside the copied hierarchy point to the copies; other objects are shared; arrays and
    /// lists are new. The copies then get Awake/OnEnable as AddComponent would send them.
    /// Other objects (Material, ...) are copied member-wise with a new instance id.
    /// </summary>
    internal static class Cloner
    {
        const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int MaxDepth = 7;
        static readonly ConcurrentDictionary<Type, FieldInfo[]> s_Fields = new ConcurrentDictionary<Type, FieldInfo[]>();
        static readonly Assembly s_EngineAssembly = typeof(Object).Assembly;

        internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return CloneHierarchy(go, place, position, rotation, out _);
            if (original is Component comp)
            {
                if (Object.IsNull(comp.m_GameObject)) throw new ArgumentException("The Object you want to instantiate is null.");
                CloneHierarchy(comp.m_GameObject, place, position, rotation, out Dictionary<object, object> map);
                return (Object)map[comp];
            }
            Object copy = original.InternalClone();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CloneHierarchy(GameObject original, bool place, Vector3 position, Quaternion rotation, out Dictionary<object, object> map)
        {
            map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CreateCopy(original, null, map, pairs);
            root.name = original.name + "(Clone)";
            Transform rt = root.m_Transform;
            if (place)
            {
                rt.m_LocalPosition = position;
                rt.m_LocalRotation = rotation;
            }
            else if (original.m_Transform.m_Parent != null)
            {
                rt.m_LocalPosition = original.m_Transform.position;
                rt.m_LocalRotation = original.m_Transform.rotation;
            }
            foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
            foreach (var pair in pairs)
            {
                try { pair.Value.OnInstantiated(pair.Key); }
                catch (Exception e) { Debug.LogException(e); }
            }
            SendAwake(root);
            return root;
        }

        static GameObject CreateCopy(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.name);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.m_Layer = src.m_Layer;
            go.m_Tag = src.m_Tag;
            map[src] = go;
            Transform t = go.m_Transform, st = src.m_Transform;
            map[st] = t;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy = Component.Create(c.GetType(), go);
                if (copy == null) continue;
                go.m_Components.Add(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in st.m_Children)
                if (!child.m_GameObject.m_Destroyed) CreateCopy(child.m_GameObject, t, map, pairs);
            return go;
        }

        static void SendAwake(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (!c.m_Destroyed) PlayerLoop.OnComponentAdded(c);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                if (!child.m_GameObject.m_Destroyed) SendAwake(child.m_GameObject);
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(Behaviour))
                {
                    ((Behaviour)dst).m_Enabled = ((Behaviour)src).m_Enabled;
                    continue;
                }
                if (t == typeof(MonoBehaviour) || t == typeof(Transform)) continue;
                bool engine = t.Assembly == s_EngineAssembly;
                foreach (FieldInfo f in FieldsToCopy(t, engine))
                {
                    try { f.SetValue(dst, CopyValue(f.GetValue(src), engine, map, 0)); }
                    catch (Exception e) { Debug.LogWarning("Instantiate: field " + t.Name + "." + f.Name + " not copied: " + e.Message); }
                }
            }
        }

        static FieldInfo[] FieldsToCopy(Type t, bool engine) => s_Fields.GetOrAdd(t, type =>
        {
            var list = new List<FieldInfo>();
            foreach (FieldInfo f in type.GetFields(FieldFlags))
            {
                if (f.IsLiteral) continue;
                if (engine || IsSerialized(f)) list.Add(f);
            }
            return list.ToArray();
        });

        static bool IsSerialized(FieldInfo f)
        {
#pragma warning disable SYSLIB0050 // [NonSerialized] is what Unity's serializer honours too.
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
#pragma warning restore SYSLIB0050
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return IsSerializableType(f.FieldType, true);
        }

        static bool IsSerializableType(Type t, bool allowCollections)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType) return !t.IsPointer && !t.IsByRefLike;
            if (t.IsArray) return allowCollections && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return allowCollections && IsSerializableType(t.GetGenericArguments()[0], false);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType) return false;
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
        }

        static object CopyValue(object value, bool engine, Dictionary<object, object> map, int depth)
        {
            // A null field stays null in this copy. Unity's serializer would instead give a
            // script's serialized string, array or list field an empty value, and its
            // [Serializable] class field a new instance.
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsValueType || value is string) return value;
            if (value is Array arr && arr.Rank == 1)
            {
                Type et = t.GetElementType();
                if (et.IsValueType || et == typeof(string)) return arr.Clone();
                Array copy = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), engine, map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var src = (IList)value;
                var copy = (IList)Activator.CreateInstance(t, src.Count);
                foreach (object item in src) copy.Add(CopyValue(item, engine, map, depth + 1));
                return copy;
            }
            if (engine || depth >= MaxDepth || !IsSerializableType(t, true)) return value;
            // A [Serializable] class in a script field: a new instance with its serialized fields copied.
            object inst;
            try { inst = Activator.CreateInstance(t, true); }
            catch (Exception) { inst = RuntimeHelpers.GetUninitializedObject(t); }
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (FieldInfo f in FieldsToCopy(bt, false))
                    f.SetValue(inst, CopyValue(f.GetValue(value), false, map, depth + 1));
            return inst;
        }
    }
}
