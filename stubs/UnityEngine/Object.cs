// Part of the Unity engine stand-in: UnityEngine.Object (instance ids, fake null, Instantiate, Destroy).
using System;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceId;

        int m_InstanceID;
        string m_Name = "";
        // True once the object has been destroyed: it then compares equal to null.
        internal bool m_Destroyed;

        public Object()
        {
            m_InstanceID = NewInstanceId();
            ObjectRegistry.Add(this);
        }

        static int NewInstanceId() => Interlocked.Increment(ref s_NextInstanceId);

        public string name
        {
            get => GetNameInternal();
            set => SetNameInternal(value);
        }

        internal virtual string GetNameInternal() => m_Name;
        internal virtual void SetNameInternal(string value) { m_Name = value ?? ""; }

        public override int GetHashCode() => m_InstanceID;

        public override bool Equals(object other)
        {
            if (other is Object o) return CompareBaseObjects(this, o);
            if (other == null) return m_Destroyed;
            return false;
        }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        static bool CompareBaseObjects(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static implicit operator bool(Object exists) => !IsNull(exists);
        public static bool operator ==(Object x, Object y) => CompareBaseObjects(x, y);
        public static bool operator !=(Object x, Object y) => !CompareBaseObjects(x, y);

        /// <summary>
        /// The copy Instantiate makes of an object that is neither a GameObject nor a Component.
        /// Stand-ins holding mutable collections (Material, ...) override this to copy them.
        /// </summary>
        internal virtual Object InternalClone()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceID = NewInstanceId();
            copy.m_Destroyed = false;
            ObjectRegistry.Add(copy);
            return copy;
        }

        /// <summary>Called when the object is destroyed (after OnDestroy for components).</summary>
        internal virtual void OnInternalDestroy() { }

        // ---- Instantiate ----

        public static Object Instantiate(Object original) => Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
            => Cloner.Instantiate(original, true, position, rotation);

        // ---- Destroy ----

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t) => PlayerLoop.QueueDestroy(obj, t);

        public static void DestroyObject(Object obj) => Destroy(obj, 0f);

        public static void DestroyObject(Object obj, float t) => Destroy(obj, t);

        public static void DestroyImmediate(Object obj) => PlayerLoop.DestroyNow(obj);

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => PlayerLoop.DestroyNow(obj);

        /// <summary>Scene objects of the type: components on active scene objects, else any live object of the type that is no asset.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new System.Collections.Generic.List<Object>();
            if (type == null) return new Object[0];
            foreach (Object o in ObjectRegistry.Live(type))
            {
                if (o is Component c) { if (c.m_GameObject != null && !c.m_GameObject.m_IsAsset && c.m_GameObject.activeInHierarchy) list.Add(o); }
                else if (o is GameObject g) { if (!g.m_IsAsset && g.activeInHierarchy) list.Add(o); }
            }
            return ObjectRegistry.ToTypedArray(list, type);
        }

        public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));

        public static void DontDestroyOnLoad(Object target)
        {
            if (target is GameObject go) go.m_DontDestroyOnLoad = true;
            else if (target is Component c && !IsNull(c.gameObject)) c.gameObject.m_DontDestroyOnLoad = true;
        }
    }
}
