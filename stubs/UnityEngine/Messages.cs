// Part of the Unity engine stand-in: finding and calling script messages by reflection, and type lookup by name.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The message methods of one MonoBehaviour type (any access level, inherited ones included).</summary>
    internal sealed class MessageTable
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly ConcurrentDictionary<Type, MessageTable> s_Tables = new ConcurrentDictionary<Type, MessageTable>();

        readonly Type m_Type;
        readonly ConcurrentDictionary<string, MethodInfo[]> m_ByName = new ConcurrentDictionary<string, MethodInfo[]>();

        public readonly MethodInfo Awake, Start, Update, FixedUpdate, LateUpdate, OnEnable, OnDisable, OnDestroy;
        public readonly MethodInfo OnApplicationQuit, OnApplicationFocus;

        MessageTable(Type type)
        {
            m_Type = type;
            // The table holds only these messages; others that Unity sends, such as OnGUI or
            // OnApplicationPause, have no entry here.
            Awake = Find("Awake", 0);
            Start = Find("Start", 0);
            Update = Find("Update", 0);
            FixedUpdate = Find("FixedUpdate", 0);
            LateUpdate = Find("LateUpdate", 0);
            OnEnable = Find("OnEnable", 0);
            OnDisable = Find("OnDisable", 0);
            OnDestroy = Find("OnDestroy", 0);
            OnApplicationQuit = Find("OnApplicationQuit", 0);
            OnApplicationFocus = Find("OnApplicationFocus", 1) ?? Find("OnApplicationFocus", 0);
        }

        public static MessageTable Get(Type type) => s_Tables.GetOrAdd(type, t => new MessageTable(t));

        /// <summary>All methods with this name, most derived first; overridden base definitions left out.</summary>
        public MethodInfo[] Methods(string name) => m_ByName.GetOrAdd(name, n =>
        {
            var list = new List<MethodInfo>();
            var seen = new HashSet<MethodInfo>();
            for (Type t = m_Type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != n || m.IsGenericMethodDefinition) continue;
                    if (!seen.Add(m.GetBaseDefinition())) continue;
                    list.Add(m);
                }
            }
            return list.ToArray();
        });

        MethodInfo Find(string name, int parameterCount)
        {
            foreach (MethodInfo m in Methods(name))
                if (m.GetParameters().Length == parameterCount) return m;
            return null;
        }
    }

    internal static class Messages
    {
        static readonly object[] s_NoArgs = new object[0];

        /// <summary>Calls a message; an exception is logged (as Unity does) and swallowed. A returned IEnumerator runs as a coroutine.</summary>
        public static void Call(MonoBehaviour target, MethodInfo method, params object[] args)
        {
            if (method == null) return;
            try
            {
                object result = method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args ?? s_NoArgs, null);
                // Any message that returns an IEnumerator runs as a coroutine in this stub. Unity
                // allows this only for some messages such as Start, and reports an error for
                // Update.
                if (result is IEnumerator routine && !Object.IsNull(target)) target.StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target);
            }
        }

        /// <summary>Calls methodName on every MonoBehaviour of an active object. True if some component had the method.</summary>
        public static bool SendToObject(GameObject go, string methodName, object value)
        {
            if (Object.IsNull(go) || go.m_IsAsset || !go.activeInHierarchy || string.IsNullOrEmpty(methodName)) return false;
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                MethodInfo m = Select(MessageTable.Get(mb.GetType()).Methods(methodName), value, out object[] args);
                if (m == null) continue;
                received = true;
                Call(mb, m, args);
            }
            return received;
        }

        /// <summary>Picks the overload SendMessage would call for value (one matching parameter, else none).</summary>
        static MethodInfo Select(MethodInfo[] methods, object value, out object[] args)
        {
            args = s_NoArgs;
            if (methods.Length == 0) return null;
            if (value != null)
            {
                foreach (MethodInfo m in methods)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value)) { args = new[] { value }; return m; }
                }
                foreach (MethodInfo m in methods)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && TryConvert(value, ps[0].ParameterType, out object converted)) { args = new[] { converted }; return m; }
                }
            }
            foreach (MethodInfo m in methods)
                if (m.GetParameters().Length == 0) return m;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length != 1) continue;
                if (value != null)
                {
                    Debug.LogError("Failed to call function " + m.Name + " of class " + m.DeclaringType.Name + ": the argument " + value.GetType().Name
                        + " does not fit the parameter " + ps[0].ParameterType.Name);
                    return null;
                }
                Type pt = ps[0].ParameterType;
                args = new[] { pt.IsValueType ? Activator.CreateInstance(pt) : null };
                return m;
            }
            return null;
        }

        static bool TryConvert(object value, Type target, out object converted)
        {
            converted = null;
            try
            {
                if (target.IsEnum && (value is int || value is long || value is short || value is byte)) { converted = Enum.ToObject(target, value); return true; }
                if (value is IConvertible && (target.IsPrimitive || target == typeof(string) || target == typeof(decimal)))
                {
                    converted = Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
                    return true;
                }
            }
            catch (Exception) { }
            return false;
        }

        /// <summary>Calls a parameterless method by name (Invoke/InvokeRepeating). False if there is none.</summary>
        public static bool CallByName(MonoBehaviour target, string methodName)
        {
            foreach (MethodInfo m in MessageTable.Get(target.GetType()).Methods(methodName))
            {
                if (m.GetParameters().Length != 0) continue;
                Call(target, m);
                return true;
            }
            return false;
        }

        /// <summary>Invokes a method returning IEnumerator by name with zero or one argument (StartCoroutine(string)).</summary>
        public static IEnumerator GetRoutine(MonoBehaviour target, string methodName, object value)
        {
            MethodInfo[] methods = MessageTable.Get(target.GetType()).Methods(methodName);
            foreach (MethodInfo m in methods)
            {
                if (!typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) continue;
                ParameterInfo[] ps = m.GetParameters();
                object[] args;
                if (ps.Length == 0) args = s_NoArgs;
                else if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) args = new[] { value };
                else if (ps.Length == 1 && value != null && TryConvert(value, ps[0].ParameterType, out object conv)) args = new[] { conv };
                else continue;
                return (IEnumerator)m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            return null;
        }
    }

    /// <summary>Finds types by name over all loaded assemblies (AddComponent(string), GetComponent(string)).</summary>
    internal static class TypeResolver
    {
        static readonly ConcurrentDictionary<string, Type> s_Cache = new ConcurrentDictionary<string, Type>();

        public static bool NameMatches(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
                if (t.Name == name || t.FullName == name) return true;
            return false;
        }

        public static Type FindComponentType(string name)
        {
            Type t = FindType(name);
            return t != null && typeof(Component).IsAssignableFrom(t) ? t : null;
        }

        public static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (s_Cache.TryGetValue(name, out Type cached)) return cached;
            Type found = null;
            try { found = Type.GetType(name, false); } catch (Exception) { }
            if (found == null)
            {
                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                foreach (Assembly a in assemblies)
                {
                    try { found = a.GetType(name, false); } catch (Exception) { }
                    if (found != null) break;
                }
                if (found == null)
                {
                    // By simple name; component classes first.
                    Type fallback = null;
                    foreach (Assembly a in assemblies)
                    {
                        foreach (Type t in LoadableTypes(a))
                        {
                            if (t.Name != name) continue;
                            if (typeof(Component).IsAssignableFrom(t)) { found = t; break; }
                            if (fallback == null) fallback = t;
                        }
                        if (found != null) break;
                    }
                    found = found ?? fallback;
                }
            }
            if (found != null) s_Cache[name] = found;
            return found;
        }

        static Type[] LoadableTypes(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return Array.FindAll(e.Types, t => t != null); }
            catch (Exception) { return Type.EmptyTypes; }
        }
    }
}
