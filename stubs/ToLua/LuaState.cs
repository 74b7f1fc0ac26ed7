// Part of the Lua runtime stand-in (tolua# replacement over KeraLua).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using KeraLua;

namespace LuaInterface
{
    /// <summary>
    /// One Lua 5.4 VM (KeraLua) with the class registry the wraps fill.
    ///
    /// Every registered C# function is a C closure of one trampoline (upvalues: the function's id and an error marker)
    /// wrapped in a Lua closure. The trampoline catches C# exceptions and the errors recorded by luaL_error/luaL_throw/
    /// toluaL_exception and returns (marker, message); the Lua closure sees the marker and calls error(message, 2). So
    /// no Lua error ever unwinds through a managed frame. C# calls into Lua (DoString, LuaFunction.Call, LuaTable
    /// lookups) run under lua_pcall and turn a Lua error into a LuaScriptException.
    ///
    /// A class is a Lua table that is both the metatable of its instances (userdata holding a translator index) and,
    /// through its own metatable, the static access point: __index finds registered functions, then RegVar getters,
    /// then walks to the nearest registered base class; __newindex calls RegVar setters as setter(obj, value).
    /// </summary>
    public class LuaState
    {
        public IntPtr L;

        internal readonly LuaPtr lua;
        // The KeraLua object that created and owns the VM (its finalizer would close it: kept referenced).
        readonly KeraLua.Lua owner;
        internal readonly ObjectTranslator translator = new ObjectTranslator();
        // Registry references freed by finalizers, released on the main thread at the next call into Lua.
        internal readonly ConcurrentQueue<int> releasedRefs = new ConcurrentQueue<int>();

        // Registry references of the runtime's Lua helpers (see Bootstrap).
        readonly int errRef, wrapRef, newclassRef, setbaseRef, msghRef, uboxRef, objMetaRef;
        internal readonly int getpathRef, clearRef;

        sealed class ClassInfo
        {
            public Type type, baseType;
            public int tableRef, gettersRef, settersRef;
            public ClassInfo resolvedBase;
        }

        readonly Dictionary<Type, ClassInfo> classes = new Dictionary<Type, ClassInfo>();
        readonly Dictionary<Type, int> metaOfType = new Dictionary<Type, int>();
        readonly List<int> moduleStack = new List<int>();
        ClassInfo current;

        static readonly Dictionary<IntPtr, LuaState> states = new Dictionary<IntPtr, LuaState>();
        static LuaState last;
        // Every C# function handed to Lua, kept referenced so the GC never collects a delegate Lua can still call.
        static readonly List<LuaCSFunction> functions = new List<LuaCSFunction>();
        static readonly Dictionary<LuaCSFunction, int> functionIds = new Dictionary<LuaCSFunction, int>();
        static readonly LuaNativeFunction dispatch = Dispatch;
        static readonly LuaNativeFunction collect = Collect;
        static readonly IntPtr dispatchPtr = Marshal.GetFunctionPointerForDelegate(dispatch);
        static readonly IntPtr collectPtr = Marshal.GetFunctionPointerForDelegate(collect);

        const string Bootstrap = @"
local gcfn = ...
local rawget, rawset, rawequal, select, error, type, setmetatable, tostring, next =
      rawget, rawset, rawequal, select, error, type, setmetatable, tostring, next
local gmatch, format, traceback = string.gmatch, string.format, debug.traceback
local ERR = {}
local GET, SET, BASE = {}, {}, {}

local function ret(...)
  if rawequal((...), ERR) then error((select(2, ...)), 2) end
  return ...
end
local function wrap(cf)
  return function(...) return ret(cf(...)) end
end

local function inst_index(cls, self, k)
  local c = cls
  repeat
    local v = rawget(c, k)
    if v ~= nil then return v end
    local g = GET[c]; g = g and g[k]
    if g ~= nil then return g(self) end
    c = BASE[c]
  until c == nil
  return nil
end
local function inst_newindex(cls, self, k, v)
  local c = cls
  repeat
    local s = SET[c]; s = s and s[k]
    if s ~= nil then return s(self, v) end
    local g = GET[c]
    if g and g[k] ~= nil then error(format(""property '%s' is read-only"", tostring(k)), 2) end
    c = BASE[c]
  until c == nil
  error(format(""field or property '%s' does not exist"", tostring(k)), 2)
end
local function static_index(cls, k)
  local c = cls
  repeat
    local g = GET[c]; g = g and g[k]
    if g ~= nil then return g(cls) end
    c = BASE[c]
    if c ~= nil then
      local v = rawget(c, k)
      if v ~= nil then return v end
    end
  until c == nil
  return nil
end
local function static_newindex(cls, k, v)
  local c = cls
  repeat
    local s = SET[c]; s = s and s[k]
    if s ~= nil then return s(cls, v) end
    c = BASE[c]
  until c == nil
  rawset(cls, k, v)
end
local function newclass(cls)
  local get, set = GET[cls], SET[cls]
  if get == nil then
    get, set = {}, {}
    GET[cls], SET[cls] = get, set
    rawset(cls, '__index', function(self, k) return inst_index(cls, self, k) end)
    rawset(cls, '__newindex', function(self, k, v) return inst_newindex(cls, self, k, v) end)
    rawset(cls, '__gc', gcfn)
    setmetatable(cls, {
      __index = function(t, k) return static_index(cls, k) end,
      __newindex = function(t, k, v) return static_newindex(cls, k, v) end,
      __call = function(t, ...)
        local new = t.New
        if new == nil then error('this class has no constructor', 2) end
        return new(...)
      end,
    })
  end
  return get, set
end
local function getpath(t, path)
  local v = t
  for part in gmatch(path, '[^%.]+') do
    local tv = type(v)
    if tv ~= 'table' and tv ~= 'userdata' then return nil end
    v = v[part]
  end
  return v
end
local function cleartable(name)
  local t = rawget(_G, name)
  if type(t) == 'table' then
    for k in next, t do rawset(t, k, nil) end
  else
    rawset(_G, name, {})
  end
end
local function msgh(e)
  if type(e) ~= 'string' then e = tostring(e) end
  return { e, traceback('', 2) }
end
local function makeobjmeta(index, newindex, tostr, len, call)
  return { __gc = gcfn, __index = index, __newindex = newindex, __tostring = tostr, __len = len, __call = call }
end
return {
  ERR = ERR, wrap = wrap, newclass = newclass, setbase = function(c, b) BASE[c] = b end,
  getpath = getpath, cleartable = cleartable, msgh = msgh, makeobjmeta = makeobjmeta,
  ubox = setmetatable({}, { __mode = 'v' }),
}
";

        internal LuaState()
        {
            owner = new KeraLua.Lua(true);
            L = owner.Handle;
            lua = new LuaPtr(L);
            lock (states) states[L] = this;
            last = this;

            if (lua.LoadBuffer(LuaStatics.Utf8.GetBytes(Bootstrap), "=tolua") != LuaStatus.OK)
                throw new LuaScriptException(LuaStatics.ToStr(lua, -1), null);
            lua.PushCClosure(collectPtr, 0);
            if (lua.PCall(1, 1, 0) != LuaStatus.OK)
                throw new LuaScriptException(LuaStatics.ToStr(lua, -1), null);
            errRef = RefField("ERR");
            wrapRef = RefField("wrap");
            newclassRef = RefField("newclass");
            setbaseRef = RefField("setbase");
            getpathRef = RefField("getpath");
            clearRef = RefField("cleartable");
            msghRef = RefField("msgh");
            uboxRef = RefField("ubox");
            lua.GetField(-1, "makeobjmeta");
            lua.Remove(-2);
            PushFunction(lua, ObjIndex);
            PushFunction(lua, ObjNewIndex);
            PushFunction(lua, ObjToString);
            PushFunction(lua, ObjLen);
            PushFunction(lua, ObjCall);
            lua.Call(5, 1);
            objMetaRef = lua.Ref();
        }

        int RefField(string name)
        {
            lua.GetField(-1, name);
            return lua.Ref();
        }

        /// <summary>The state owning L (the main thread or one of its coroutines).</summary>
        internal static LuaState Get(IntPtr L)
        {
            LuaState s = last;
            if (s != null && s.L == L) return s;
            lock (states)
            {
                if (states.TryGetValue(L, out s)) return last = s;
            }
            IntPtr main = new LuaPtr(L).MainThread;
            lock (states)
            {
                if (states.TryGetValue(main, out s)) return s;
            }
            throw new InvalidOperationException("this lua_State belongs to no LuaState");
        }

        // ---------------------------------------------------------------------------------------------------------
        // Registration (the wraps' Register functions)

        /// <summary>Opens module name (null = the global table) in the current module; a table already there is reused.</summary>
        public void BeginModule(string name)
        {
            if (name == null)
            {
                lua.PushGlobalTable();
            }
            else
            {
                PushCurrentModule();
                PushOrCreateField(name);
                lua.Remove(-2);
            }
            moduleStack.Add(lua.Ref());
        }

        public void EndModule()
        {
            if (moduleStack.Count == 0) return;
            int r = moduleStack[moduleStack.Count - 1];
            moduleStack.RemoveAt(moduleStack.Count - 1);
            lua.Unref(r);
        }

        /// <summary>Opens the class of type t (Lua name: name, else the type's name) in the current module.</summary>
        public void BeginClass(Type t, Type baseType, string name = null)
        {
            if (name == null) name = ClassName(t);
            classes.TryGetValue(t, out ClassInfo info);

            PushCurrentModule();
            LuaStatics.PushString(lua, name);
            if (lua.RawGet(-2) != LuaType.Table)
            {
                lua.Pop(1);
                if (info != null) lua.RawGetRegistry(info.tableRef);
                else lua.NewTable();
                LuaStatics.PushString(lua, name);
                lua.PushCopy(-2);
                lua.RawSet(-4);
            }
            lua.Remove(-2);

            if (info == null)
            {
                info = new ClassInfo { type = t };
                classes[t] = info;
            }
            else
            {
                // Registered again: its table may change, so every class relinks its base at EndClass.
                foreach (ClassInfo ci in classes.Values) ci.resolvedBase = null;
            }
            info.baseType = baseType;
            MakeClass(info);
            current = info;
        }

        public void EndClass()
        {
            current = null;
            metaOfType.Clear();
            // Link every class to its nearest registered base; a base registered later relinks its subclasses.
            foreach (ClassInfo ci in classes.Values)
            {
                ClassInfo b = FindClass(ci.baseType, ci.type);
                if (b == ci.resolvedBase) continue;
                ci.resolvedBase = b;
                lua.RawGetRegistry(setbaseRef);
                lua.RawGetRegistry(ci.tableRef);
                if (b != null) lua.RawGetRegistry(b.tableRef);
                else lua.PushNil();
                lua.Call(2, 0);
            }
        }

        /// <summary>Opens a table of static functions (no instances) in the current module.</summary>
        public void BeginStaticLibs(string name)
        {
            PushCurrentModule();
            PushOrCreateField(name);
            lua.Remove(-2);
            current = new ClassInfo();
            MakeClass(current);
        }

        public void EndStaticLibs()
        {
            if (current != null && current.type == null)
            {
                lua.Unref(current.tableRef);
                lua.Unref(current.gettersRef);
                lua.Unref(current.settersRef);
            }
            current = null;
        }

        /// <summary>Puts a C# function into the open class (or static lib, or else the current module).</summary>
        public void RegFunction(string name, LuaCSFunction func)
        {
            if (current != null) lua.RawGetRegistry(current.tableRef);
            else PushCurrentModule();
            LuaStatics.PushString(lua, name);
            PushFunction(lua, func);
            lua.RawSet(-3);
            lua.Pop(1);
        }

        /// <summary>Declares a property of the open class: get(obj) when read, set(obj, value) when written (set may be null).</summary>
        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            if (current == null) throw new InvalidOperationException("RegVar outside BeginClass/EndClass: " + name);
            if (get != null) SetInTable(current.gettersRef, name, get);
            if (set != null) SetInTable(current.settersRef, name, set);
        }

        // ---------------------------------------------------------------------------------------------------------
        // Running code

        /// <summary>Runs a Lua chunk; returns its results. A Lua error becomes a LuaScriptException.</summary>
        public object[] DoString(string chunk, string chunkName = null)
        {
            return DoBuffer(LuaStatics.Utf8.GetBytes(chunk ?? ""), chunkName ?? chunk ?? "chunk");
        }

        /// <summary>Runs the Lua file at path fileName; returns its results.</summary>
        public object[] DoFile(string fileName)
        {
            if (!File.Exists(fileName)) throw new LuaScriptException("cannot open " + fileName, null);
            return DoBuffer(File.ReadAllBytes(fileName), "@" + fileName);
        }

        internal object[] DoBuffer(byte[] bytes, string chunkName)
        {
            int top = BeginCall();
            if (lua.LoadBuffer(LuaStatics.StripBom(bytes) ?? new byte[0], chunkName) != LuaStatus.OK)
            {
                string msg = LuaStatics.ToStr(lua, -1) ?? "cannot load chunk";
                lua.SetTop(top);
                throw new LuaScriptException(msg, null);
            }
            return PCall(top, 0);
        }

        /// <summary>Calls the function at top+2 (message handler at top+1, arguments after it) and pops everything.</summary>
        internal object[] PCall(int top, int nargs)
        {
            if (lua.PCall(nargs, -1, top + 1) != LuaStatus.OK)
            {
                string msg, tb = null;
                if (lua.Type(-1) == LuaType.Table)
                {
                    lua.RawGetInteger(-1, 1);
                    msg = LuaStatics.ToStr(lua, -1);
                    lua.RawGetInteger(-2, 2);
                    tb = LuaStatics.ToStr(lua, -1);
                    if (tb != null) tb = tb.Trim('\n');
                }
                else
                {
                    msg = LuaStatics.ToStr(lua, -1);
                }
                lua.SetTop(top);
                throw new LuaScriptException(msg ?? "unknown Lua error", tb);
            }
            int n = lua.GetTop() - (top + 1);
            object[] results = new object[n];
            for (int i = 0; i < n; i++) results[i] = ToVar(lua, top + 2 + i);
            lua.SetTop(top);
            return results;
        }

        /// <summary>Pushes the message handler, then the helper at registry ref r; returns the old top.</summary>
        internal int BeginHelperCall(int r)
        {
            DrainReleased();
            int top = lua.GetTop();
            lua.CheckStack(8);
            lua.RawGetRegistry(msghRef);
            lua.RawGetRegistry(r);
            return top;
        }

        /// <summary>Pushes the message handler; returns the old top.</summary>
        internal int BeginCall()
        {
            DrainReleased();
            int top = lua.GetTop();
            lua.CheckStack(8);
            lua.RawGetRegistry(msghRef);
            return top;
        }

        internal void DrainReleased()
        {
            while (releasedRefs.TryDequeue(out int r)) lua.Unref(r);
        }

        // ---------------------------------------------------------------------------------------------------------
        // Values

        /// <summary>Any C# value as Lua sees it (numbers, strings, vectors as tables, objects as userdata).</summary>
        internal void PushVar(LuaPtr l, object o)
        {
            switch (o)
            {
                case null: l.PushNil(); return;
                case string s: LuaStatics.PushString(l, s); return;
                case bool b: l.PushBoolean(b); return;
                case LuaBaseRef r: PushRef(l, r); return;
                case Enum e: l.PushInteger(Convert.ToInt64(e)); return;
                case int i: l.PushInteger(i); return;
                case long i: l.PushInteger(i); return;
                case uint i: l.PushInteger(i); return;
                case short i: l.PushInteger(i); return;
                case ushort i: l.PushInteger(i); return;
                case byte i: l.PushInteger(i); return;
                case sbyte i: l.PushInteger(i); return;
                case char c: l.PushInteger(c); return;
                case ulong u: if (u <= long.MaxValue) l.PushInteger((long)u); else l.PushNumber(u); return;
                case float f: l.PushNumber(f); return;
                case double d: l.PushNumber(d); return;
                case decimal m: l.PushNumber((double)m); return;
                case IntPtr p: l.PushLightUserData(p); return;
                case UnityEngine.Vector2 v: PushFields(l, "x", v.x, "y", v.y); return;
                case UnityEngine.Vector3 v: PushFields(l, "x", v.x, "y", v.y, "z", v.z); return;
                case UnityEngine.Vector4 v: PushFields(l, "x", v.x, "y", v.y, "z", v.z, "w", v.w); return;
                case UnityEngine.Color c: PushFields(l, "r", c.r, "g", c.g, "b", c.b, "a", c.a); return;
            }
            if (LuaStatics.IsDestroyed(o)) { l.PushNil(); return; }
            PushObject(l, o);
        }

        internal static void PushFields(LuaPtr l, params object[] kv)
        {
            l.CheckStack(3);
            l.CreateTable(0, kv.Length / 2);
            for (int i = 0; i < kv.Length; i += 2)
            {
                LuaStatics.PushString(l, (string)kv[i]);
                l.PushNumber((float)kv[i + 1]);
                l.RawSet(-3);
            }
        }

        internal void PushRef(LuaPtr l, LuaBaseRef r)
        {
            if (r == null || r.reference <= 0) l.PushNil();
            else l.RawGetRegistry(r.reference);
        }

        /// <summary>The object as userdata (the same userdata while Lua still holds it); null pushes nil.</summary>
        internal void PushObject(LuaPtr l, object o)
        {
            if (o == null) { l.PushNil(); return; }
            l.CheckStack(4);
            bool byRef = !o.GetType().IsValueType;
            int index;
            if (byRef && translator.TryGetIndex(o, out index))
            {
                l.RawGetRegistry(uboxRef);
                if (l.RawGetInteger(-1, index) == LuaType.UserData)
                {
                    l.Remove(-2);
                    return;
                }
                l.Pop(2);
                // The old userdata is being collected; its slot goes when its __gc runs.
                translator.Forget(o, index);
            }
            index = translator.Add(o);
            IntPtr block = l.NewUserData(4);
            Marshal.WriteInt32(block, index);
            l.RawGetRegistry(MetaRefFor(o.GetType()));
            l.SetMetaTable(-2);
            if (byRef)
            {
                l.RawGetRegistry(uboxRef);
                l.PushCopy(-2);
                l.RawSetInteger(-2, index);
                l.Pop(1);
            }
        }

        /// <summary>The C# object a userdata holds (null for anything else).</summary>
        internal object ToObjectAt(LuaPtr l, int index)
        {
            if (l.Type(index) != LuaType.UserData || l.RawLen(index) != 4) return null;
            return translator[Marshal.ReadInt32(l.ToUserData(index))];
        }

        /// <summary>Any Lua value as a C# value: numbers as double, tables/functions as LuaTable/LuaFunction.</summary>
        internal object ToVar(LuaPtr l, int index)
        {
            switch (l.Type(index))
            {
                case LuaType.Boolean: return l.ToBoolean(index);
                case LuaType.Number: return l.ToNumber(index);
                case LuaType.String: return LuaStatics.ToStr(l, index);
                case LuaType.Table: return new LuaTable(this, l, index);
                case LuaType.Function: return new LuaFunction(this, l, index);
                case LuaType.UserData:
                    object o = ToObjectAt(l, index);
                    return LuaStatics.IsDestroyed(o) ? null : o;
                case LuaType.LightUserData: return l.ToUserData(index);
                default: return null;
            }
        }

        /// <summary>Whether the value at index can be passed as type t (the rules of TryGetAs, without converting).</summary>
        internal bool CanBe(LuaPtr l, int index, Type t)
        {
            if (t == typeof(object)) return true;
            switch (l.Type(index))
            {
                case LuaType.None:
                case LuaType.Nil:
                    return !t.IsValueType || Nullable.GetUnderlyingType(t) != null;
                case LuaType.Number:
                    return t.IsEnum || LuaStatics.IsNumericType(t) || t == typeof(char);
                case LuaType.Boolean:
                    return t == typeof(bool);
                case LuaType.String:
                    return t == typeof(string);
                case LuaType.Table:
                    return t == typeof(LuaTable) || IsVectorType(t) || t.IsArray;
                case LuaType.Function:
                    return t == typeof(LuaFunction) || typeof(Delegate).IsAssignableFrom(t);
                case LuaType.UserData:
                    object o = ToObjectAt(l, index);
                    return o == null ? !t.IsValueType : t.IsInstanceOfType(o);
                case LuaType.LightUserData:
                    return t == typeof(IntPtr);
                default:
                    return false;
            }
        }

        /// <summary>The value at index as type t, or false when it can't be one.</summary>
        internal bool TryGetAs(LuaPtr l, int index, Type t, out object value)
        {
            value = null;
            if (t == typeof(object)) { value = ToVar(l, index); return true; }
            if (!CanBe(l, index, t)) return false;
            switch (l.Type(index))
            {
                case LuaType.Number:
                    value = l.IsInteger(index) && t != typeof(float) && t != typeof(double)
                        ? LuaStatics.ConvertInteger(l.ToInteger(index), t)
                        : LuaStatics.ConvertNumber(l.ToNumber(index), t);
                    return true;
                case LuaType.Boolean: value = l.ToBoolean(index); return true;
                case LuaType.String: value = LuaStatics.ToStr(l, index); return true;
                case LuaType.Table:
                    if (t == typeof(LuaTable)) value = new LuaTable(this, l, index);
                    else if (t.IsArray) return TryTableToArray(l, index, t.GetElementType(), out value);
                    else value = ToVector(l, index, t);
                    return true;
                case LuaType.Function:
                    LuaFunction f = new LuaFunction(this, l, index);
                    value = t == typeof(LuaFunction) ? f : (object)DelegateFactory.CreateDelegate(t, f);
                    return true;
                case LuaType.UserData:
                    object o = ToObjectAt(l, index);
                    value = LuaStatics.IsDestroyed(o) ? null : o;
                    return true;
                case LuaType.LightUserData: value = l.ToUserData(index); return true;
                default: return true; // nil
            }
        }

        internal bool TryTableToArray(LuaPtr l, int index, Type elem, out object value)
        {
            index = l.AbsIndex(index);
            int n = (int)l.RawLen(index);
            Array a = Array.CreateInstance(elem, n);
            l.CheckStack(2);
            for (int i = 0; i < n; i++)
            {
                l.RawGetInteger(index, i + 1);
                bool ok = TryGetAs(l, -1, elem, out object v);
                l.Pop(1);
                if (!ok) { value = null; return false; }
                a.SetValue(v, i);
            }
            value = a;
            return true;
        }

        static bool IsVectorType(Type t) => t == typeof(UnityEngine.Vector2) || t == typeof(UnityEngine.Vector3)
            || t == typeof(UnityEngine.Vector4) || t == typeof(UnityEngine.Color);

        internal static object ToVector(LuaPtr l, int index, Type t)
        {
            if (t == typeof(UnityEngine.Vector2)) return new UnityEngine.Vector2(Field(l, index, "x", 1, 0), Field(l, index, "y", 2, 0));
            if (t == typeof(UnityEngine.Vector3)) return new UnityEngine.Vector3(Field(l, index, "x", 1, 0), Field(l, index, "y", 2, 0), Field(l, index, "z", 3, 0));
            if (t == typeof(UnityEngine.Vector4)) return new UnityEngine.Vector4(Field(l, index, "x", 1, 0), Field(l, index, "y", 2, 0), Field(l, index, "z", 3, 0), Field(l, index, "w", 4, 0));
            return new UnityEngine.Color(Field(l, index, "r", 1, 0), Field(l, index, "g", 2, 0), Field(l, index, "b", 3, 0), Field(l, index, "a", 4, 1));
        }

        // Table field name (else array item i) as a float; def when neither is a number.
        static float Field(LuaPtr l, int index, string name, int i, float def)
        {
            index = l.AbsIndex(index);
            l.CheckStack(2);
            LuaStatics.PushString(l, name);
            l.RawGet(index);
            if (l.Type(-1) != LuaType.Number)
            {
                l.Pop(1);
                l.RawGetInteger(index, i);
            }
            float f = l.Type(-1) == LuaType.Number ? (float)l.ToNumber(-1) : def;
            l.Pop(1);
            return f;
        }

        // ---------------------------------------------------------------------------------------------------------
        // Internals

        void MakeClass(ClassInfo info)
        {
            // Stack: the class table.
            lua.RawGetRegistry(newclassRef);
            lua.PushCopy(-2);
            lua.Call(1, 2);
            if (info.settersRef != 0) lua.Unref(info.settersRef);
            info.settersRef = lua.Ref();
            if (info.gettersRef != 0) lua.Unref(info.gettersRef);
            info.gettersRef = lua.Ref();
            if (info.tableRef != 0) lua.Unref(info.tableRef);
            info.tableRef = lua.Ref();
        }

        void SetInTable(int tableRef, string name, LuaCSFunction f)
        {
            lua.RawGetRegistry(tableRef);
            LuaStatics.PushString(lua, name);
            PushFunction(lua, f);
            lua.RawSet(-3);
            lua.Pop(1);
        }

        void PushCurrentModule()
        {
            if (moduleStack.Count == 0) lua.PushGlobalTable();
            else lua.RawGetRegistry(moduleStack[moduleStack.Count - 1]);
        }

        // Stack: parent table. Pushes parent[name], creating a table there when it holds none.
        void PushOrCreateField(string name)
        {
            LuaStatics.PushString(lua, name);
            if (lua.RawGet(-2) == LuaType.Table) return;
            lua.Pop(1);
            lua.NewTable();
            LuaStatics.PushString(lua, name);
            lua.PushCopy(-2);
            lua.RawSet(-4);
        }

        static string ClassName(Type t)
        {
            if (!t.IsGenericType) return t.Name;
            string n = t.Name;
            int tick = n.IndexOf('`');
            if (tick >= 0) n = n.Substring(0, tick);
            foreach (Type a in t.GetGenericArguments()) n += "_" + ClassName(a);
            return n;
        }

        // The nearest registered class at or above t (never `self`).
        ClassInfo FindClass(Type t, Type self)
        {
            for (; t != null; t = t.BaseType)
            {
                if (t != self && classes.TryGetValue(t, out ClassInfo ci)) return ci;
            }
            return null;
        }

        int MetaRefFor(Type t)
        {
            if (metaOfType.TryGetValue(t, out int r)) return r;
            ClassInfo ci = null;
            for (Type x = t; x != null; x = x.BaseType)
            {
                // Arrays and delegates keep the generic metatable (indexing, Length, call) unless their own kind is bound.
                if ((x == typeof(object) && (t.IsArray || typeof(Delegate).IsAssignableFrom(t)))) break;
                if (classes.TryGetValue(x, out ci)) break;
            }
            r = ci != null ? ci.tableRef : objMetaRef;
            metaOfType[t] = r;
            return r;
        }

        /// <summary>Pushes f as a Lua function that raises the errors f records or throws.</summary>
        internal void PushFunction(LuaPtr l, LuaCSFunction f)
        {
            int id;
            lock (functions)
            {
                if (!functionIds.TryGetValue(f, out id))
                {
                    id = functions.Count;
                    functions.Add(f);
                    functionIds[f] = id;
                }
            }
            l.CheckStack(4);
            l.RawGetRegistry(wrapRef);
            l.PushInteger(id);
            l.RawGetRegistry(errRef);
            l.PushCClosure(dispatchPtr, 2);
            l.Call(1, 1);
        }

        // The trampoline every registered C# function runs through (upvalue 1: its id, upvalue 2: the error marker).
        static int Dispatch(IntPtr L)
        {
            LuaPtr l = new LuaPtr(L);
            LuaCSFunction f;
            lock (functions) f = functions[(int)l.ToInteger(LuaPtr.UpValueIndex(1))];
            string outer = LuaDLL.pendingError;
            LuaDLL.pendingError = null;
            int n;
            try
            {
                LuaScriptMgr.getLuaObjectCount++;
                n = f(L);
            }
            catch (Exception e)
            {
                LuaDLL.pendingError = LuaStatics.MessageOf(e) ?? e.GetType().Name;
                n = 0;
            }
            string error = LuaDLL.pendingError;
            LuaDLL.pendingError = outer;
            if (error != null)
            {
                l.CheckStack(2);
                l.PushCopy(LuaPtr.UpValueIndex(2));
                LuaStatics.PushString(l, error);
                return 2;
            }
            int top = l.GetTop();
            return n < 0 ? 0 : n > top ? top : n;
        }

        // __gc of every object userdata: frees its translator slot and, when no other userdata holds the object,
        // hands it to the game's ResCommon.destroyLuaObj hook (LuaCollector). Never raises.
        static int Collect(IntPtr L)
        {
            try
            {
                LuaPtr l = new LuaPtr(L);
                if (l.Type(1) == LuaType.UserData && l.RawLen(1) == 4)
                {
                    int index = Marshal.ReadInt32(l.ToUserData(1));
                    LuaState s;
                    lock (states) states.TryGetValue(l.MainThread, out s);
                    object o = s?.translator[index];
                    s?.translator.Remove(index);
                    if (o != null && !s.translator.TryGetIndex(o, out _)) global::ResCommon.instance.destroyLuaObj?.Invoke(o);
                }
            }
            catch
            {
            }
            return 0;
        }

        // The generic metatable (objects of types no wrap registered): arrays index from 0 and have Length;
        // delegates can be called.
        static int ObjIndex(IntPtr L)
        {
            LuaPtr l = new LuaPtr(L);
            object o = Get(L).ToObjectAt(l, 1);
            if (o is Array a)
            {
                if (l.Type(2) == LuaType.Number)
                {
                    long i = (long)l.ToNumber(2);
                    if (i >= 0 && i < a.Length) Get(L).PushVar(l, a.GetValue(i));
                    else l.PushNil();
                    return 1;
                }
                if (LuaStatics.ToStr(l, 2) == "Length")
                {
                    l.PushInteger(a.Length);
                    return 1;
                }
            }
            l.PushNil();
            return 1;
        }

        static int ObjNewIndex(IntPtr L)
        {
            LuaPtr l = new LuaPtr(L);
            LuaState s = Get(L);
            object o = s.ToObjectAt(l, 1);
            if (o is Array a && l.Type(2) == LuaType.Number)
            {
                long i = (long)l.ToNumber(2);
                if (i < 0 || i >= a.Length) throw new LuaException("array index out of range: " + i);
                Type elem = a.GetType().GetElementType();
                if (!s.TryGetAs(l, 3, elem, out object v)) throw LuaStatics.ArgError(l, 3, elem.Name);
                a.SetValue(v, i);
                return 0;
            }
            throw new LuaException(string.Format("field or property '{0}' does not exist", LuaStatics.ToStr(l, 2)));
        }

        static int ObjToString(IntPtr L)
        {
            LuaPtr l = new LuaPtr(L);
            object o = Get(L).ToObjectAt(l, 1);
            LuaStatics.PushString(l, o == null ? "null" : o.ToString());
            return 1;
        }

        static int ObjLen(IntPtr L)
        {
            LuaPtr l = new LuaPtr(L);
            object o = Get(L).ToObjectAt(l, 1);
            l.PushInteger(o is Array a ? a.Length : o is System.Collections.ICollection c ? c.Count : 0);
            return 1;
        }

        static int ObjCall(IntPtr L)
        {
            LuaPtr l = new LuaPtr(L);
            LuaState s = Get(L);
            if (!(s.ToObjectAt(l, 1) is Delegate d)) throw new LuaException("attempt to call a C# object");
            var ps = d.GetType().GetMethod("Invoke").GetParameters();
            object[] args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                if (!s.TryGetAs(l, i + 2, ps[i].ParameterType, out args[i])) throw LuaStatics.ArgError(l, i + 1, ps[i].ParameterType.Name);
            }
            object r = d.DynamicInvoke(args);
            if (d.Method.ReturnType == typeof(void)) return 0;
            s.PushVar(l, r);
            return 1;
        }
    }
}
