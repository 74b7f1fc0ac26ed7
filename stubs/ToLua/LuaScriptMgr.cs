// Part of the Lua runtime stand-in (tolua# replacement over KeraLua).
using System;
using System.IO;
using System.Reflection;
using LuaType = KeraLua.LuaType;
using LuaInterface;

/// <summary>
/// The game's Lua manager (uLua style): one VM, ready from the constructor on. Lua errors in DoString/DoFile/
/// CallLuaFunction/Update surface as LuaScriptException.
/// </summary>
public class LuaScriptMgr : Singleton<LuaScriptMgr>
{
    public LuaState lua;

    /// <summary>The objects the VM holds (of the last LuaScriptMgr made).</summary>
    public static ObjectTranslator _translator;

    /// <summary>Root folder of DoFile(name); when empty, Application.streamingAssetsPath.</summary>
    public static string m_data_path;

    /// <summary>Calls from Lua into C# functions since the game last reset it.</summary>
    public static int getLuaObjectCount;

    LuaFunction updateFunc;

    public LuaScriptMgr()
    {
        lua = new LuaState();
        _translator = lua.translator;
    }

    /// <summary>Nothing left to start: the VM is ready from the constructor.</summary>
    public void Start()
    {
    }

    /// <summary>Registers the game's bindings: LuaBinder.Bind(lua) then LuaBinder.RegisterAll(), when the game has them.</summary>
    public void Bind()
    {
        Type binder = typeof(LuaScriptMgr).Assembly.GetType("LuaBinder");
        if (binder == null) return;
        binder.GetMethod("Bind", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(LuaState) }, null)?.Invoke(null, new object[] { lua });
        binder.GetMethod("RegisterAll", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null)?.Invoke(null, null);
    }

    /// <summary>Runs the file name under the script root (".lua" is added to a name without extension).</summary>
    public object[] DoFile(string name)
    {
        string root = string.IsNullOrEmpty(m_data_path) ? UnityEngine.Application.streamingAssetsPath : m_data_path;
        string file = string.IsNullOrEmpty(Path.GetExtension(name)) ? name + ".lua" : name;
        string path = Path.Combine(root, file);
        if (!File.Exists(path)) throw new LuaScriptException("cannot open " + file + " (" + path + ")", null);
        return lua.DoBuffer(File.ReadAllBytes(path), "@" + file);
    }

    /// <summary>Runs a chunk given as bytes, named chunkName in error messages.</summary>
    public object[] DoFile(ref byte[] chunk, ref string chunkName)
    {
        return lua.DoBuffer(chunk, "@" + chunkName);
    }

    public object[] DoString(string str)
    {
        return lua.DoString(str);
    }

    /// <summary>Runs the file name again (package.loaded[name] cleared first).</summary>
    public void ReloadFile(string name)
    {
        LuaPtr l = lua.lua;
        int top = lua.BeginCall();
        l.LoadBuffer(LuaStatics.Utf8.GetBytes("package.loaded[...] = nil"), "=ReloadFile");
        LuaStatics.PushString(l, name);
        lua.PCall(top, 1);
        DoFile(name);
    }

    /// <summary>The table at a global (dotted) path, e.g. "PlatformTable.common"; null when it is not a table.</summary>
    public LuaTable GetLuaTable(string tableName)
    {
        return GetPath(tableName) as LuaTable;
    }

    /// <summary>The function at a global (dotted) path; null when it is not a function.</summary>
    public LuaFunction GetLuaFunction(string name)
    {
        return GetPath(name) as LuaFunction;
    }

    /// <summary>Empties the global table name (keeping the table), or makes it an empty table.</summary>
    public void ClearTable(string tableName)
    {
        int top = lua.BeginHelperCall(lua.clearRef);
        LuaStatics.PushString(lua.lua, tableName);
        lua.PCall(top, 1);
    }

    /// <summary>Calls the global (dotted) function name; null when there is no such function.</summary>
    public object[] CallLuaFunction(string name, params object[] args)
    {
        LuaFunction f = GetLuaFunction(name);
        if (f == null) return null;
        try
        {
            return f.Call(args);
        }
        finally
        {
            f.Dispose();
        }
    }

    /// <summary>Sets the global name to a boolean.</summary>
    public void PushGlobalIndexToLua(string name, bool value)
    {
        LuaPtr l = lua.lua;
        l.PushGlobalTable();
        LuaStatics.PushString(l, name);
        l.PushBoolean(value);
        l.RawSet(-3);
        l.Pop(1);
    }

    /// <summary>The global function Update() calls every frame (with Time.deltaTime).</summary>
    public void SetLuaUpdateFun(string name)
    {
        if (updateFunc != null) updateFunc.Dispose();
        updateFunc = GetLuaFunction(name);
    }

    public void Update()
    {
        lua.DrainReleased();
        if (updateFunc != null) updateFunc.Call(UnityEngine.Time.deltaTime);
    }

    /// <summary>Releases the Lua references the GC dropped; calls nothing in Lua.</summary>
    public void FixedUpdate()
    {
        lua.DrainReleased();
    }

    /// <summary>Whether o is an object that still exists (not null, not a destroyed Unity object).</summary>
    public bool ObjectIsExist(object o)
    {
        return o != null && !LuaStatics.IsDestroyed(o);
    }

    object GetPath(string path)
    {
        LuaPtr l = lua.lua;
        int top = lua.BeginHelperCall(lua.getpathRef);
        l.PushGlobalTable();
        LuaStatics.PushString(l, path);
        object[] r = lua.PCall(top, 2);
        return r.Length > 0 ? r[0] : null;
    }

    // -- uLua-style stack helpers -----------------------------------------------------------------------------

    public static void CheckArgsCount(IntPtr L, int count) => ToLua.CheckArgsCount(L, count);

    /// <summary>The number at stackPos (a numeric string converts); throws for anything else.</summary>
    public static double GetNumber(IntPtr L, int stackPos) => LuaDLL.luaL_checknumber(L, stackPos);

    /// <summary>The value at stackPos as text (numbers, booleans and objects convert); throws for nil.</summary>
    public static string GetString(IntPtr L, int stackPos)
    {
        string s = GetLuaString(L, stackPos);
        if (s == null) throw new LuaException(string.Format("bad argument #{0} (string expected, got nil)", stackPos));
        return s;
    }

    /// <summary>The value at stackPos as text (numbers, booleans and objects convert); null for nil.</summary>
    public static string GetLuaString(IntPtr L, int stackPos)
    {
        LuaPtr l = new LuaPtr(L);
        switch (l.Type(stackPos))
        {
            case LuaType.None:
            case LuaType.Nil:
                return null;
            case LuaType.String:
            case LuaType.Number:
                return LuaStatics.ToStr(l, stackPos);
            case LuaType.Boolean:
                return l.ToBoolean(stackPos) ? "true" : "false";
            case LuaType.UserData:
                object o = ToLua.ToObject(L, stackPos);
                return o == null ? null : o.ToString();
            default:
                return LuaStatics.TypeNameAt(l, stackPos);
        }
    }

    /// <summary>The raw bytes of the string at stackPos; null when it is not a string or number.</summary>
    public static LuaStringBuffer GetStringBuffer(IntPtr L, int stackPos)
    {
        byte[] b = LuaStatics.ToBytes(new LuaPtr(L), stackPos);
        return b == null ? null : new LuaStringBuffer(b);
    }

    /// <summary>The object of the userdata at stackPos as T (default for nil); throws for another kind of value.</summary>
    public static T GetNetObject<T>(IntPtr L, int stackPos)
    {
        object o = ToLua.CheckObject(L, stackPos, typeof(T));
        return o == null ? default(T) : (T)o;
    }

    public static void Push(IntPtr L, string str) => LuaDLL.lua_pushstring(L, str);

    /// <summary>The first len bytes of buf as a Lua string.</summary>
    public static void Push(IntPtr L, byte[] buf, int len)
    {
        if (buf == null) { LuaDLL.lua_pushnil(L); return; }
        if (len < 0) len = 0;
        if (len > buf.Length) len = buf.Length;
        byte[] b = new byte[len];
        Buffer.BlockCopy(buf, 0, b, 0, len);
        new LuaPtr(L).PushBuffer(b);
    }

    public static void Push(IntPtr L, sbyte n) => LuaDLL.lua_pushinteger(L, n);
    public static void Push(IntPtr L, byte n) => LuaDLL.lua_pushinteger(L, n);
    public static void Push(IntPtr L, short n) => LuaDLL.lua_pushinteger(L, n);
    public static void Push(IntPtr L, ushort n) => LuaDLL.lua_pushinteger(L, n);
    public static void Push(IntPtr L, int n) => LuaDLL.lua_pushinteger(L, n);
    public static void Push(IntPtr L, uint n) => LuaDLL.lua_pushinteger(L, n);
    public static void Push(IntPtr L, long n) => LuaDLL.lua_pushinteger(L, n);

    public static void Push(IntPtr L, ulong n)
    {
        if (n <= long.MaxValue) LuaDLL.lua_pushinteger(L, (long)n);
        else LuaDLL.lua_pushnumber(L, n);
    }

    public static void Push(IntPtr L, float n) => LuaDLL.lua_pushnumber(L, n);
    public static void Push(IntPtr L, double n) => LuaDLL.lua_pushnumber(L, n);
}
