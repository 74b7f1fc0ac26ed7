/// <summary>
/// Exposes UIPolygon to Lua scripts through the ToLua binding layer. Register declares UIPolygon as
/// a Lua class deriving from UIWidget and binds each static callback below to a Lua name, with
/// ResLoadCallback bound as a getter/setter pair. Each callback reads its arguments from the Lua
/// stack by position, with the receiver at index 1 for instance calls. It then calls into
/// UIPolygon, pushes any result and returns how many values it pushed. Exceptions are turned into
/// Lua errors by toluaL_exception.
/// </summary>
public class UIPolygonWrap {
	public UIPolygonWrap() {
	}
	private static System.Type classType = typeof(UIPolygon);
	public static void Register(LuaInterface.LuaState L) {
		// Must be paired with the EndClass call below, and every registration in between attaches
		// to this class.
		L.BeginClass(typeof(UIPolygon), typeof(UIWidget), (string)null);
		L.RegFunction("SetRes", new LuaInterface.LuaCSFunction(SetRes));
		L.RegFunction("Create", new LuaInterface.LuaCSFunction(Create));
		L.RegFunction("__eq", new LuaInterface.LuaCSFunction(op_Equality));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(Lua_ToString));
		L.RegVar("ResLoadCallback", new LuaInterface.LuaCSFunction(get_ResLoadCallback), new LuaInterface.LuaCSFunction(set_ResLoadCallback));
		L.RegFunction("GetClassType", new LuaInterface.LuaCSFunction(GetClassType));
		L.EndClass();
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetClassType(System.IntPtr L) {
		LuaInterface.ToLua.Push(L, classType);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SetRes(System.IntPtr L) {
		try {
			// Requires exactly three stack values: the UIPolygon receiver, then two strings.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			UIPolygon obj = (UIPolygon)LuaInterface.ToLua.CheckObject(L, 1, typeof(UIPolygon));
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 2);
			System.String arg1 = LuaInterface.ToLua.CheckString(L, 3);
			obj.SetRes(arg0, arg1);
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int Create(System.IntPtr L) {
		try {
			int count = LuaInterface.LuaDLL.lua_gettop(L);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			UnityEngine.GameObject arg1 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			// Collects the trailing values as the varargs array; for example, Create(name, go, p1,
			// p2, p3) gives a count of 5 and three Vector2 values starting at index 3.
			UnityEngine.Vector2[] arg2 = LuaInterface.ToLua.CheckParamsObject<UnityEngine.Vector2>(L, 3, count - 2);
			UIPolygon o = UIPolygon.Create(arg0, arg1, arg2);
			LuaInterface.ToLua.Push(L, (UnityEngine.Object)o);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int op_Equality(System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// Uses UnityEngine.Object's overloaded ==, so a destroyed object compares equal to
			// null, and a non-Object argument fails the cast and becomes a Lua error.
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int Lua_ToString(System.IntPtr L) {
		// Has no try block, so a nil receiver pushes nil instead of raising an error.
		object obj = LuaInterface.ToLua.ToObject(L, 1);
		if (obj != null) {
			LuaInterface.LuaDLL.lua_pushstring(L, obj.ToString());
		} else {
			LuaInterface.LuaDLL.lua_pushnil(L);
		}
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_ResLoadCallback(System.IntPtr L) {
		// Declared outside the try block so the catch can tell a nil receiver from other failures.
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			UIPolygon obj = (UIPolygon)o;
			LuaInterface.LuaFunction ret = obj.ResLoadCallback;
			LuaInterface.ToLua.Push(L, (LuaInterface.LuaBaseRef)ret);
			return 1;
		}
		catch(System.Exception e) {
			// A nil receiver reports a Lua-style index error; otherwise the exception's own
			// message is kept.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index ResLoadCallback on a nil value" : e.Message);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_ResLoadCallback(System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			UIPolygon obj = (UIPolygon)o;
			// The new value must be a Lua function, and any other type raises an error before the
			// field is changed.
			LuaInterface.LuaFunction arg0 = LuaInterface.ToLua.CheckLuaFunction(L, 2);
			obj.ResLoadCallback = arg0;
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index ResLoadCallback on a nil value" : e.Message);
		}
	}
}
