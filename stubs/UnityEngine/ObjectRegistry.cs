// Part of the Unity engine stand-in: a weak list of every Object made, for Resources.FindObjectsOfTypeAll and Object.FindObjectsOfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class ObjectRegistry
    {
        static readonly List<WeakReference<Object>> s_All = new List<WeakReference<Object>>();
        static int s_PruneAt = 1024;

        internal static void Add(Object o)
        {
            lock (s_All)
            {
                s_All.Add(new WeakReference<Object>(o));
                if (s_All.Count >= s_PruneAt)
                {
                    s_All.RemoveAll(w => !w.TryGetTarget(out Object t) || t.m_Destroyed);
                    s_PruneAt = Math.Max(1024, s_All.Count * 2);
                }
            }
        }

        /// <summary>The live (not destroyed, not collected) objects of a type, in creation order.</summary>
        internal static List<Object> Live(Type type)
        {
            var result = new List<Object>();
            lock (s_All)
            {
                foreach (WeakReference<Object> w in s_All)
                    if (w.TryGetTarget(out Object o) && !o.m_Destroyed && (type == null || type.IsInstanceOfType(o))) result.Add(o);
            }
            return result;
        }

        /// <summary>The list as an array of the given element type (callers cast it to T[]).</summary>
        internal static Object[] ToTypedArray(List<Object> list, Type elementType)
        {
            if (elementType == null || !typeof(Object).IsAssignableFrom(elementType)) elementType = typeof(Object);
            var arr = (Object[])Array.CreateInstance(elementType, list.Count);
            for (int i = 0; i < list.Count; i++) arr[i] = list[i];
            return arr;
        }
    }
}
