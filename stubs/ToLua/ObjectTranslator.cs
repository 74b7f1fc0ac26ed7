// Part of the Lua runtime stand-in (tolua# replacement over KeraLua).
using System;
using System.Collections.Generic;

namespace LuaInterface
{
    /// <summary>The C# objects Lua holds, by index (index 0 is never used). Reading outside the list gives null.</summary>
    public class LuaObjectPool
    {
        internal readonly List<object> list = new List<object> { null };

        public int Count => list.Count;

        public object this[int i] => i > 0 && i < list.Count ? list[i] : null;
    }

    /// <summary>
    /// Keeps every C# object that Lua holds as userdata; the userdata stores the object's index here. The index is
    /// freed when Lua collects the userdata.
    /// </summary>
    public class ObjectTranslator
    {
        public readonly LuaObjectPool objects = new LuaObjectPool();

        readonly Stack<int> freeIndices = new Stack<int>();
        // A reference object's current index, so pushing it again gives the same userdata.
        readonly Dictionary<object, int> indexOf = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);

        /// <summary>The translator of the Lua state (or coroutine) L.</summary>
        public static ObjectTranslator Get(IntPtr L) => LuaState.Get(L).translator;

        /// <summary>How many held objects are Unity objects that have been destroyed.</summary>
        public int GetNullObjCnt()
        {
            int n = 0;
            foreach (object o in objects.list)
            {
                if (o is UnityEngine.Object uo && uo == null) n++;
            }
            return n;
        }

        internal bool TryGetIndex(object o, out int index) => indexOf.TryGetValue(o, out index);

        internal int Add(object o)
        {
            int index;
            if (freeIndices.Count > 0)
            {
                index = freeIndices.Pop();
                objects.list[index] = o;
            }
            else
            {
                index = objects.list.Count;
                objects.list.Add(o);
            }
            if (!o.GetType().IsValueType) indexOf[o] = index;
            return index;
        }

        // The object no longer maps to index (its userdata is being collected); the slot stays until Remove.
        internal void Forget(object o, int index)
        {
            if (indexOf.TryGetValue(o, out int i) && i == index) indexOf.Remove(o);
        }

        internal object this[int index] => objects[index];

        internal void Remove(int index)
        {
            if (index <= 0 || index >= objects.list.Count) return;
            object o = objects.list[index];
            if (o == null) return;
            Forget(o, index);
            objects.list[index] = null;
            freeIndices.Push(index);
        }
    }
}
