/*
 * Registers UIDepthHelper with Lua under MonoBehaviour, exposing equality, tostring, a read/write
 * depth variable and GetClassType. Each callback reads arguments from the Lua stack, returns how
 * many values it pushed, and turns C# exceptions into Lua errors through toluaL_exception.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of UIDepthHelper: its public members.</summary>
public class UIDepthHelperWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIDepthHelper), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegVar("depth", get_depth, set_depth);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIDepthHelper));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		object obj = ToLua.ToObject(L, 1);
		if (obj != null) LuaDLL.lua_pushstring(L, obj.ToString());
		else LuaDLL.lua_pushnil(L);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object a = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object b = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// The casts make this use UnityEngine.Object's overloaded == rather than plain
			// reference equality.
			LuaDLL.lua_pushboolean(L, a == b);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_depth(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UIDepthHelper obj = (UIDepthHelper)o;
			LuaDLL.lua_pushinteger(L, obj.depth);
			return 1;
		}
		catch (Exception e)
		{
			// A nil first argument casts to null, so reading depth throws; the message then names
			// the nil index instead of the exception text.
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index depth on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_depth(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UIDepthHelper obj = (UIDepthHelper)o;
			// A non-number second argument raises a Lua error; the int cast truncates, so 2.7
			// stores 2.
			obj.depth = (int)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index depth on a nil value" : e.Message);
		}
	}
}
