/// <summary>
/// Exposes UIButtonActivate to Lua scripts through ToLua. Register must run on a LuaState first; it
/// declares the Lua class with MonoBehaviour as its base, then adds equality, tostring, the target
/// and state fields and GetClassType. Every callback takes its arguments from the Lua stack by
/// position, with the object itself at index 1, and returns how many values it pushed.
/// </summary>
public class UIButtonActivateWrap
{
	public UIButtonActivateWrap()
	{
	}
	private static System.Type classType = typeof(UIButtonActivate);
	public static void Register(LuaInterface.LuaState L)
	{
		// Every registration call must sit between BeginClass and EndClass.
		L.BeginClass(typeof(UIButtonActivate), typeof(UnityEngine.MonoBehaviour), default(string));
		L.RegFunction("__eq", new LuaInterface.LuaCSFunction(UIButtonActivateWrap.op_Equality));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(UIButtonActivateWrap.Lua_ToString));
		// RegVar pairs a getter with a setter, so reading or assigning the field in Lua calls
		// these methods.
		L.RegVar("target", new LuaInterface.LuaCSFunction(UIButtonActivateWrap.get_target), new LuaInterface.LuaCSFunction(UIButtonActivateWrap.set_target));
		L.RegVar("state", new LuaInterface.LuaCSFunction(UIButtonActivateWrap.get_state), new LuaInterface.LuaCSFunction(UIButtonActivateWrap.set_state));
		L.RegFunction("GetClassType", new LuaInterface.LuaCSFunction(UIButtonActivateWrap.GetClassType));
		L.EndClass();
	}
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetClassType(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, UIButtonActivateWrap.classType);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int op_Equality(System.IntPtr L)
	{
		try
		{
			// Comparison uses UnityEngine.Object equality, so a destroyed object compares equal to
			// nil.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object obj = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object obj2 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			bool b = obj == obj2;
			LuaInterface.LuaDLL.lua_pushboolean(L, b);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Lua_ToString(System.IntPtr L)
	{
		// No try block here: a nil self pushes nil instead of raising an error.
		object o = LuaInterface.ToLua.ToObject(L, 1);
		if (o != null)
		{
			LuaInterface.LuaDLL.lua_pushstring(L, o.ToString());
		}
		else
		{
			LuaInterface.LuaDLL.lua_pushnil(L);
		}
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_target(System.IntPtr L)
	{
		// obj is declared outside the try so the catch can tell a nil self from other failures. A
		// null obj passes the cast, then throws when the member is read, and the catch reports it
		// as a Lua-style index error.
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIButtonActivate uIButtonActivate = (UIButtonActivate)obj;
			UnityEngine.GameObject target = uIButtonActivate.target;
			// The cast selects the Push overload for Unity objects.
			LuaInterface.ToLua.Push(L, (UnityEngine.Object)target);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index target on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_state(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIButtonActivate uIButtonActivate = (UIButtonActivate)obj;
			bool state = uIButtonActivate.state;
			LuaInterface.LuaDLL.lua_pushboolean(L, state);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index state on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_target(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIButtonActivate uIButtonActivate = (UIButtonActivate)obj;
			// CheckUnityObject raises a Lua error unless argument 2 is a GameObject. The setter
			// returns 0 because it pushes nothing.
			UnityEngine.GameObject o = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			uIButtonActivate.target = o;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index target on a nil value");
		}
	}
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_state(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIButtonActivate uIButtonActivate = (UIButtonActivate)obj;
			// Raises a Lua error if argument 2 is not a boolean.
			bool state = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			uIButtonActivate.state = state;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index state on a nil value");
		}
	}
}
