// Part of the Lua runtime stand-in (tolua# replacement over KeraLua).
using System;
using System.Runtime.InteropServices;
using KeraLua;

namespace LuaInterface
{
    /// <summary>A C# function callable from Lua: reads its arguments from the stack, pushes its results and returns their count.</summary>
    public delegate int LuaCSFunction(IntPtr luaState);

    /// <summary>Lua value types, as lua_type answers them.</summary>
    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TBOOLEAN = 1,
        LUA_TLIGHTUSERDATA = 2,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8,
    }

    /// <summary>The lua_gc options the game uses.</summary>
    public enum LuaGCOptions
    {
        LUA_GCCOLLECT = 2,
        LUA_GCCOUNT = 3,
    }

    /// <summary>
    /// The Lua C API as the wraps call it. Nothing here raises a Lua error (a longjmp across managed frames kills the
    /// CLR): the check functions throw a C# <see cref="LuaException"/>, and luaL_error/luaL_throw/toluaL_exception record
    /// the error for the current call. The trampoline that runs every registered C# function then hands the message
    /// to a Lua-side wrapper, which raises it with error().
    /// </summary>
    public static class LuaDLL
    {
        // The error recorded by the C# function now running (one per thread; nested calls save and restore it).
        [ThreadStatic] internal static string pendingError;

        internal static LuaPtr K(IntPtr L) => new LuaPtr(L);

        public static int lua_gettop(IntPtr L) => K(L).GetTop();

        public static LuaTypes lua_type(IntPtr L, int index) => (LuaTypes)(int)K(L).Type(index);

        public static void lua_pushnil(IntPtr L) => K(L).PushNil();

        public static void lua_pushboolean(IntPtr L, bool value) => K(L).PushBoolean(value);

        public static void lua_pushinteger(IntPtr L, long value) => K(L).PushInteger(value);

        public static void lua_pushnumber(IntPtr L, double value) => K(L).PushNumber(value);

        /// <summary>Pushes a UTF-8 string; null pushes nil.</summary>
        public static void lua_pushstring(IntPtr L, string value) => LuaStatics.PushString(K(L), value);

        public static void lua_pushlightuserdata(IntPtr L, IntPtr value) => K(L).PushLightUserData(value);

        /// <summary>Lua truthiness: false only for nil and false.</summary>
        public static bool lua_toboolean(IntPtr L, int index) => K(L).ToBoolean(index);

        /// <summary>The number at index (a numeric string converts); 0 for anything else.</summary>
        public static double lua_tonumber(IntPtr L, int index) => K(L).ToNumber(index);

        /// <summary>The block address of a full userdata or the pointer of a light one; zero otherwise.</summary>
        public static IntPtr lua_touserdata(IntPtr L, int index) => K(L).ToUserData(index);

        public static int lua_gc(IntPtr L, LuaGCOptions what, int data) => K(L).GarbageCollector((int)what, data);

        /// <summary>The number at index; throws a LuaException (a Lua error once the wrap hands it on) for anything else.</summary>
        public static double luaL_checknumber(IntPtr L, int index)
        {
            LuaPtr lua = K(L);
            double? d = lua.ToNumberX(index);
            if (d == null) throw LuaStatics.ArgError(lua, index, "number");
            return d.Value;
        }

        /// <summary>The boolean at index; throws a LuaException for anything that is not a boolean.</summary>
        public static bool luaL_checkboolean(IntPtr L, int index)
        {
            LuaPtr lua = K(L);
            if (lua.Type(index) != LuaType.Boolean) throw LuaStatics.ArgError(lua, index, "boolean");
            return lua.ToBoolean(index);
        }

        /// <summary>Records a Lua error for the running C# function; raised in Lua once the function returns.</summary>
        public static int luaL_error(IntPtr L, string message)
        {
            pendingError = message ?? "error";
            return 0;
        }

        /// <summary>Records a Lua error for the running C# function and returns the count the wrap returns.</summary>
        public static int luaL_throw(IntPtr L, string message)
        {
            pendingError = message ?? "error";
            return 0;
        }

        /// <summary>
        /// Records the exception (or msg, when given) as a Lua error for the running C# function and returns the count
        /// the wrap returns. A Lua error that came through a nested call keeps its Lua message.
        /// </summary>
        public static int toluaL_exception(IntPtr L, Exception e, string msg = null)
        {
            pendingError = msg ?? LuaStatics.MessageOf(e);
            return 0;
        }
    }
}
