/*
 * Registers UIFadeInOutPanel with Lua as a class derived from MonoBehaviour, with BeginFade,
 * Destroy, Init, equality and string conversion. Each callback checks the argument count, reads
 * its arguments from the Lua stack, calls the C# member and returns how many results it pushed;
 * exceptions become Lua errors through toluaL_exception.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of UIFadeInOutPanel: its public members.</summary>
public class UIFadeInOutPanelWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIFadeInOutPanel), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("BeginFade", BeginFade);
		L.RegFunction("Destroy", Destroy);
		L.RegFunction("Init", Init);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int BeginFade(IntPtr L)
	{
		try
		{
			// BeginFade is static: it takes no self argument, and the new panel is pushed as the
			// one result.
			ToLua.CheckArgsCount(L, 0);
			UIFadeInOutPanel o = UIFadeInOutPanel.BeginFade();
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Destroy(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UIFadeInOutPanel obj = (UIFadeInOutPanel)ToLua.CheckObject(L, 1, typeof(UIFadeInOutPanel));
			obj.Destroy();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Init(IntPtr L)
	{
		try
		{
			// Four slots: the panel at 1, then the number, color and function, passed to Init in
			// that order.
			ToLua.CheckArgsCount(L, 4);
			UIFadeInOutPanel obj = (UIFadeInOutPanel)ToLua.CheckObject(L, 1, typeof(UIFadeInOutPanel));
			// Lua numbers arrive as double and are narrowed to float.
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			UnityEngine.Color arg1 = ToLua.ToColor(L, 3);
			LuaInterface.LuaFunction arg2 = ToLua.CheckLuaFunction(L, 4);
			obj.Init(arg0, arg1, arg2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UIFadeInOutPanel));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		object obj = ToLua.ToObject(L, 1);
		// When slot 1 yields no object, nil is pushed instead of a string.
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
			// Compared as UnityEngine.Object, so Unity's operator applies and a destroyed panel
			// compares equal to nil.
			LuaDLL.lua_pushboolean(L, a == b);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
