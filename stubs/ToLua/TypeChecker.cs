// Part of the Lua runtime stand-in (tolua# replacement over KeraLua).
using System;
using KeraLua;

namespace LuaInterface
{
    /// <summary>Overload selection in the wraps: do the arguments from begin on fit these parameter types?</summary>
    public static class TypeChecker
    {
        /// <summary>
        /// True when the Lua value at begin + i can be passed as types[i] for every i: nil for a reference type, a number
        /// for a numeric or enum type, a string, a boolean, a table for LuaTable/arrays/Vector2/3/4/Color, a function for
        /// LuaFunction or a delegate type, a userdata whose object is of the type; anything for object.
        /// </summary>
        public static bool CheckTypes(IntPtr L, int begin, params Type[] types)
        {
            LuaState s = LuaState.Get(L);
            LuaPtr l = new LuaPtr(L);
            for (int i = 0; i < types.Length; i++)
            {
                if (!s.CanBe(l, begin + i, types[i])) return false;
            }
            return true;
        }
    }
}
