// Part of the Lua runtime stand-in (tolua# replacement over KeraLua).
using System;
using KeraLua;

namespace LuaInterface
{
    /// <summary>
    /// Reading and pushing C# values for the wraps. Check* throw a LuaException for a wrong argument (the wrap's
    /// catch hands it to toluaL_exception, so it ends as a Lua error); To* never throw. A Unity object that has been
    /// destroyed reads as null and pushes as nil. Vector2/3/4 and Color go to Lua as tables {x=,y=,z=,w=} / {r=,g=,b=,a=}
    /// and are read back from that form (or from an array {x, y, z}). Enums go to Lua as integers. Other objects go as
    /// userdata; an array's userdata indexes from 0 and has Length.
    /// </summary>
    public static class ToLua
    {
        static LuaPtr K(IntPtr L) => new LuaPtr(L);

        // -- argument counts -------------------------------------------------------------------------------------

        public static void CheckArgsCount(IntPtr L, int count)
        {
            int n = K(L).GetTop();
            if (n != count) throw new LuaException(string.Format("no overload for method takes '{0}' arguments", n));
        }

        // -- reading ---------------------------------------------------------------------------------------------

        /// <summary>The C# object of a userdata (null for nil, a destroyed Unity object or any non-userdata value).</summary>
        public static object ToObject(IntPtr L, int stackPos)
        {
            object o = LuaState.Get(L).ToObjectAt(K(L), stackPos);
            return LuaStatics.IsDestroyed(o) ? null : o;
        }

        /// <summary>Any Lua value as C#: nil null, boolean bool, number double, string, table LuaTable, function LuaFunction, userdata its object.</summary>
        public static object ToVarObject(IntPtr L, int stackPos) => LuaState.Get(L).ToVar(K(L), stackPos);

        /// <summary>The value at stackPos as type (nil gives null); throws a LuaException for any other kind of value.</summary>
        public static object CheckObject(IntPtr L, int stackPos, Type type)
        {
            LuaPtr l = K(L);
            if (!LuaState.Get(L).TryGetAs(l, stackPos, type, out object value)) throw LuaStatics.ArgError(l, stackPos, type.Name);
            return value;
        }

        /// <summary>As CheckObject, for Unity object types (a destroyed object gives null).</summary>
        public static object CheckUnityObject(IntPtr L, int stackPos, Type type) => CheckObject(L, stackPos, type);

        /// <summary>A string (a number converts); nil gives null; anything else throws.</summary>
        public static string CheckString(IntPtr L, int stackPos)
        {
            LuaPtr l = K(L);
            switch (l.Type(stackPos))
            {
                case LuaType.Nil:
                case LuaType.None:
                    return null;
                case LuaType.String:
                case LuaType.Number:
                    return LuaStatics.ToStr(l, stackPos);
                default:
                    throw LuaStatics.ArgError(l, stackPos, "string");
            }
        }

        /// <summary>A string (a number converts); null for anything else.</summary>
        public static string ToString(IntPtr L, int stackPos) => LuaStatics.ToStr(K(L), stackPos);

        public static LuaFunction CheckLuaFunction(IntPtr L, int stackPos)
        {
            LuaPtr l = K(L);
            switch (l.Type(stackPos))
            {
                case LuaType.Nil:
                case LuaType.None:
                    return null;
                case LuaType.Function:
                    return new LuaFunction(LuaState.Get(L), l, stackPos);
                default:
                    throw LuaStatics.ArgError(l, stackPos, "function");
            }
        }

        public static LuaFunction ToLuaFunction(IntPtr L, int stackPos)
        {
            LuaPtr l = K(L);
            return l.Type(stackPos) == LuaType.Function ? new LuaFunction(LuaState.Get(L), l, stackPos) : null;
        }

        public static LuaTable CheckLuaTable(IntPtr L, int stackPos)
        {
            LuaPtr l = K(L);
            switch (l.Type(stackPos))
            {
                case LuaType.Nil:
                case LuaType.None:
                    return null;
                case LuaType.Table:
                    return new LuaTable(LuaState.Get(L), l, stackPos);
                default:
                    throw LuaStatics.ArgError(l, stackPos, "table");
            }
        }

        /// <summary>A Lua array of strings (or a string[] userdata); nil gives null.</summary>
        public static string[] CheckStringArray(IntPtr L, int stackPos) => (string[])CheckObject(L, stackPos, typeof(string[]));

        /// <summary>A Lua array of numbers (or a T[] userdata) as T[]; nil gives null.</summary>
        public static T[] CheckNumberArray<T>(IntPtr L, int stackPos) => (T[])CheckObject(L, stackPos, typeof(T[]));

        /// <summary>count arguments from stackPos on, each as T; throws if one can't be a T.</summary>
        public static T[] CheckParamsObject<T>(IntPtr L, int stackPos, int count)
        {
            if (count <= 0) return new T[0];
            T[] r = new T[count];
            for (int i = 0; i < count; i++) r[i] = (T)CheckObject(L, stackPos + i, typeof(T));
            return r;
        }

        /// <summary>count arguments from stackPos on, each as ToVarObject reads it.</summary>
        public static object[] ToParamsObject(IntPtr L, int stackPos, int count)
        {
            if (count <= 0) return new object[0];
            LuaState s = LuaState.Get(L);
            LuaPtr l = K(L);
            object[] r = new object[count];
            for (int i = 0; i < count; i++) r[i] = s.ToVar(l, stackPos + i);
            return r;
        }

        public static UnityEngine.Vector2 ToVector2(IntPtr L, int stackPos) => (UnityEngine.Vector2)ToValue(L, stackPos, typeof(UnityEngine.Vector2));

        public static UnityEngine.Vector3 ToVector3(IntPtr L, int stackPos) => (UnityEngine.Vector3)ToValue(L, stackPos, typeof(UnityEngine.Vector3));

        public static UnityEngine.Vector4 ToVector4(IntPtr L, int stackPos) => (UnityEngine.Vector4)ToValue(L, stackPos, typeof(UnityEngine.Vector4));

        public static UnityEngine.Color ToColor(IntPtr L, int stackPos) => (UnityEngine.Color)ToValue(L, stackPos, typeof(UnityEngine.Color));

        // A vector/colour from its table form or a userdata holding one; zero for anything else.
        static object ToValue(IntPtr L, int stackPos, Type t)
        {
            LuaPtr l = K(L);
            switch (l.Type(stackPos))
            {
                case LuaType.Table:
                    return LuaState.ToVector(l, stackPos, t);
                case LuaType.UserData:
                    object o = LuaState.Get(L).ToObjectAt(l, stackPos);
                    if (o != null && o.GetType() == t) return o;
                    break;
            }
            return Activator.CreateInstance(t);
        }

        // -- pushing ---------------------------------------------------------------------------------------------

        /// <summary>Any value, by its runtime type (see the class summary).</summary>
        public static void Push(IntPtr L, object obj) => LuaState.Get(L).PushVar(K(L), obj);

        public static void Push(IntPtr L, Type type) => LuaState.Get(L).PushObject(K(L), type);

        public static void Push(IntPtr L, Array array) => LuaState.Get(L).PushObject(K(L), array);

        /// <summary>A delegate as userdata (callable from Lua); null pushes nil.</summary>
        public static void Push(IntPtr L, Delegate d) => LuaState.Get(L).PushObject(K(L), d);

        /// <summary>An enum value as its integer.</summary>
        public static void Push(IntPtr L, Enum e)
        {
            if (e == null) K(L).PushNil();
            else K(L).PushInteger(Convert.ToInt64(e));
        }

        /// <summary>A Unity object as userdata; null or destroyed pushes nil.</summary>
        public static void Push(IntPtr L, UnityEngine.Object obj)
        {
            if (obj == null) K(L).PushNil();
            else LuaState.Get(L).PushObject(K(L), obj);
        }

        /// <summary>The Lua value a LuaFunction/LuaTable holds; null or disposed pushes nil.</summary>
        public static void Push(IntPtr L, LuaBaseRef lbr) => LuaState.Get(L).PushRef(K(L), lbr);

        public static void Push(IntPtr L, UnityEngine.Vector2 v) => LuaState.PushFields(K(L), "x", v.x, "y", v.y);

        public static void Push(IntPtr L, UnityEngine.Vector3 v) => LuaState.PushFields(K(L), "x", v.x, "y", v.y, "z", v.z);

        public static void Push(IntPtr L, UnityEngine.Color c) => LuaState.PushFields(K(L), "r", c.r, "g", c.g, "b", c.b, "a", c.a);

        /// <summary>An object as userdata of its class (null pushes nil).</summary>
        public static void PushObject(IntPtr L, object obj) => LuaState.Get(L).PushObject(K(L), obj);
    }
}
