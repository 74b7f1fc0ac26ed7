// Part of the Lua runtime stand-in (tolua# replacement over KeraLua).
using System;
using System.Runtime.InteropServices;
using KeraLua;

namespace LuaInterface
{
    /// <summary>A C function as Lua calls it.</summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate int LuaNativeFunction(IntPtr L);

    /// <summary>
    /// The Lua 5.4 C API calls the runtime makes, on the lua54 library that the KeraLua package ships. They take the
    /// lua_State pointer itself, so a coroutine's stack is used without wrapping it in a KeraLua object (KeraLua's
    /// FromIntPtr keeps a handle for every coroutine it sees). None of these is used where it could raise a Lua error
    /// outside a protected call, except on memory exhaustion.
    /// </summary>
    internal readonly struct LuaPtr
    {
        const string Lib = "lua54";
        const int RegistryIndex = -1001000;

        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern int lua_absindex(IntPtr L, int idx);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern int lua_checkstack(IntPtr L, int n);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern void lua_createtable(IntPtr L, int narr, int nrec);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern int lua_gc(IntPtr L, int what, int data);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern int lua_getfield(IntPtr L, int idx, [MarshalAs(UnmanagedType.LPUTF8Str)] string k);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern int lua_gettop(IntPtr L);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern void lua_settop(IntPtr L, int idx);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern int lua_isinteger(IntPtr L, int idx);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern int luaL_loadbufferx(IntPtr L, byte[] buff, UIntPtr sz, [MarshalAs(UnmanagedType.LPUTF8Str)] string name, IntPtr mode);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern int lua_pcallk(IntPtr L, int nargs, int nresults, int errfunc, IntPtr ctx, IntPtr k);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern void lua_callk(IntPtr L, int nargs, int nresults, IntPtr ctx, IntPtr k);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern void lua_pushboolean(IntPtr L, int b);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern IntPtr lua_pushlstring(IntPtr L, byte[] s, UIntPtr len);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern void lua_pushcclosure(IntPtr L, IntPtr fn, int n);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern void lua_pushvalue(IntPtr L, int idx);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern void lua_pushinteger(IntPtr L, long n);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern void lua_pushlightuserdata(IntPtr L, IntPtr p);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern void lua_pushnil(IntPtr L);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern void lua_pushnumber(IntPtr L, double n);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern int lua_rawequal(IntPtr L, int a, int b);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern int lua_rawget(IntPtr L, int idx);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern int lua_rawgeti(IntPtr L, int idx, long n);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern UIntPtr lua_rawlen(IntPtr L, int idx);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern void lua_rawset(IntPtr L, int idx);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern void lua_rawseti(IntPtr L, int idx, long n);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern int luaL_ref(IntPtr L, int t);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern void luaL_unref(IntPtr L, int t, int r);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern void lua_rotate(IntPtr L, int idx, int n);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern int lua_setmetatable(IntPtr L, int idx);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern int lua_toboolean(IntPtr L, int idx);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern IntPtr lua_tolstring(IntPtr L, int idx, out UIntPtr len);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern long lua_tointegerx(IntPtr L, int idx, IntPtr isnum);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern double lua_tonumberx(IntPtr L, int idx, out int isnum);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern IntPtr lua_topointer(IntPtr L, int idx);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern IntPtr lua_tothread(IntPtr L, int idx);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern IntPtr lua_touserdata(IntPtr L, int idx);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern int lua_type(IntPtr L, int idx);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern IntPtr lua_typename(IntPtr L, int tp);
        [DllImport(Lib, CallingConvention = CallingConvention.Cdecl)] static extern IntPtr lua_newuserdatauv(IntPtr L, UIntPtr size, int nuvalue);

        public readonly IntPtr Handle;

        public LuaPtr(IntPtr L) { Handle = L; }

        public static int UpValueIndex(int i) => RegistryIndex - i;

        /// <summary>The main thread of this state (the state itself for the main thread).</summary>
        public IntPtr MainThread
        {
            get
            {
                lua_rawgeti(Handle, RegistryIndex, 1); // LUA_RIDX_MAINTHREAD
                IntPtr main = lua_tothread(Handle, -1);
                lua_settop(Handle, -2);
                return main;
            }
        }

        public int AbsIndex(int idx) => lua_absindex(Handle, idx);
        public bool CheckStack(int n) => lua_checkstack(Handle, n) != 0;
        public void CreateTable(int narr, int nrec) => lua_createtable(Handle, narr, nrec);
        public void NewTable() => lua_createtable(Handle, 0, 0);
        public int GarbageCollector(int what, int data) => lua_gc(Handle, what, data);
        public LuaType GetField(int idx, string key) => (LuaType)lua_getfield(Handle, idx, key);
        public int GetTop() => lua_gettop(Handle);
        public void SetTop(int idx) => lua_settop(Handle, idx);
        public void Pop(int n) => lua_settop(Handle, -n - 1);
        public bool IsInteger(int idx) => lua_isinteger(Handle, idx) != 0;
        public LuaStatus LoadBuffer(byte[] chunk, string name) => (LuaStatus)luaL_loadbufferx(Handle, chunk, (UIntPtr)chunk.Length, name, IntPtr.Zero);
        public LuaStatus PCall(int nargs, int nresults, int errfunc) => (LuaStatus)lua_pcallk(Handle, nargs, nresults, errfunc, IntPtr.Zero, IntPtr.Zero);
        public void Call(int nargs, int nresults) => lua_callk(Handle, nargs, nresults, IntPtr.Zero, IntPtr.Zero);
        public void PushBoolean(bool b) => lua_pushboolean(Handle, b ? 1 : 0);
        public void PushBuffer(byte[] bytes) => lua_pushlstring(Handle, bytes, (UIntPtr)bytes.Length);
        public void PushCClosure(IntPtr fn, int n) => lua_pushcclosure(Handle, fn, n);
        public void PushCopy(int idx) => lua_pushvalue(Handle, idx);
        public void PushGlobalTable() => lua_rawgeti(Handle, RegistryIndex, 2); // LUA_RIDX_GLOBALS
        public void PushInteger(long n) => lua_pushinteger(Handle, n);
        public void PushLightUserData(IntPtr p) => lua_pushlightuserdata(Handle, p);
        public void PushNil() => lua_pushnil(Handle);
        public void PushNumber(double n) => lua_pushnumber(Handle, n);
        public bool RawEqual(int a, int b) => lua_rawequal(Handle, a, b) != 0;
        public LuaType RawGet(int idx) => (LuaType)lua_rawget(Handle, idx);
        public LuaType RawGetInteger(int idx, long n) => (LuaType)lua_rawgeti(Handle, idx, n);
        public LuaType RawGetRegistry(long n) => (LuaType)lua_rawgeti(Handle, RegistryIndex, n);
        public long RawLen(int idx) => (long)(ulong)lua_rawlen(Handle, idx);
        public void RawSet(int idx) => lua_rawset(Handle, idx);
        public void RawSetInteger(int idx, long n) => lua_rawseti(Handle, idx, n);
        public int Ref() => luaL_ref(Handle, RegistryIndex);
        public void Unref(int reference) => luaL_unref(Handle, RegistryIndex, reference);
        public void Remove(int idx) { lua_rotate(Handle, idx, -1); lua_settop(Handle, -2); }
        public void SetMetaTable(int idx) => lua_setmetatable(Handle, idx);
        public bool ToBoolean(int idx) => lua_toboolean(Handle, idx) != 0;
        public long ToInteger(int idx) => lua_tointegerx(Handle, idx, IntPtr.Zero);
        public double ToNumber(int idx) => lua_tonumberx(Handle, idx, out _);
        public double? ToNumberX(int idx) { double d = lua_tonumberx(Handle, idx, out int ok); return ok != 0 ? d : (double?)null; }
        public IntPtr ToPointer(int idx) => lua_topointer(Handle, idx);
        public IntPtr ToUserData(int idx) => lua_touserdata(Handle, idx);
        public LuaType Type(int idx) => (LuaType)lua_type(Handle, idx);
        public string TypeName(LuaType t) => Marshal.PtrToStringUTF8(lua_typename(Handle, (int)t));
        public IntPtr NewUserData(int size) => lua_newuserdatauv(Handle, (UIntPtr)size, 1);

        /// <summary>The bytes of the string at idx (a number there is converted in place, as lua_tolstring does).</summary>
        public byte[] ToBuffer(int idx)
        {
            // Only a string or a number gives bytes here, and any other value gives null, whereas
            // KeraLua's ToBuffer by default converts any value through luaL_tolstring, honouring
            // __tostring.
            IntPtr p = lua_tolstring(Handle, idx, out UIntPtr len);
            if (p == IntPtr.Zero) return null;
            byte[] b = new byte[(int)(ulong)len];
            if (b.Length > 0) Marshal.Copy(p, b, 0, b.Length);
            return b;
        }
    }
}
