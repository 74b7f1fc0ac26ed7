/*
 * Lets Lua attach functions to a MonoHelper component. Eight Rigister wrappers each take self and
 * a Lua function and pass the function to the MonoHelper method of the same name. Two delegate
 * fields can also be read or replaced. Every wrapper checks its arguments before touching the
 * component, so a malformed call raises a Lua error and makes no change. What the component does
 * with the functions, and when it calls them, is decided inside MonoHelper.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of MonoHelper: its public members.</summary>
public class MonoHelperWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(MonoHelper), typeof(UnityEngine.MonoBehaviour));
		// The Lua names keep the Rigister spelling of the C# methods, so Lua code must use the
		// same spelling.
		L.RegFunction("RigisterStartCall", RigisterStartCall);
		L.RegFunction("RigisterUpdateCall", RigisterUpdateCall);
		L.RegFunction("RigisterOnDestroy", RigisterOnDestroy);
		L.RegFunction("RigisterTriggerEnter", RigisterTriggerEnter);
		L.RegFunction("RigisterTriggerStay", RigisterTriggerStay);
		L.RegFunction("RigisterTriggerExit", RigisterTriggerExit);
		L.RegFunction("RigisterBecameVisibleCall", RigisterBecameVisibleCall);
		L.RegFunction("RigisterBecameInVisibleCall", RigisterBecameInVisibleCall);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegVar("OnBecameVisibleDelete", get_OnBecameVisibleDelete, set_OnBecameVisibleDelete);
		L.RegVar("OnBecameInvisibleDelete", get_OnBecameInvisibleDelete, set_OnBecameInvisibleDelete);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int RigisterStartCall(IntPtr L)
	{
		try
		{
			// Exactly two arguments are required: obj:RigisterStartCall(fn) supplies obj as slot 1
			// and fn as slot 2.
			ToLua.CheckArgsCount(L, 2);
			// CheckObject rejects a slot 1 value that is not a MonoHelper, so calling with a dot
			// instead of a colon fails here.
			MonoHelper obj = (MonoHelper)ToLua.CheckObject(L, 1, typeof(MonoHelper));
			// CheckLuaFunction converts slot 2 to a LuaFunction and raises a Lua error for values
			// it cannot convert.
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			obj.RigisterStartCall(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int RigisterUpdateCall(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			MonoHelper obj = (MonoHelper)ToLua.CheckObject(L, 1, typeof(MonoHelper));
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			// Same argument handling as RigisterStartCall; only the target method differs.
			obj.RigisterUpdateCall(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int RigisterOnDestroy(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			MonoHelper obj = (MonoHelper)ToLua.CheckObject(L, 1, typeof(MonoHelper));
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			// The destroy hook is registered through the same two-argument pattern.
			obj.RigisterOnDestroy(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int RigisterTriggerEnter(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			MonoHelper obj = (MonoHelper)ToLua.CheckObject(L, 1, typeof(MonoHelper));
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			// The enter, stay and exit trigger hooks are three separate registrations, each with
			// its own wrapper.
			obj.RigisterTriggerEnter(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int RigisterTriggerStay(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			MonoHelper obj = (MonoHelper)ToLua.CheckObject(L, 1, typeof(MonoHelper));
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			obj.RigisterTriggerStay(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int RigisterTriggerExit(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			MonoHelper obj = (MonoHelper)ToLua.CheckObject(L, 1, typeof(MonoHelper));
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			obj.RigisterTriggerExit(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int RigisterBecameVisibleCall(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			MonoHelper obj = (MonoHelper)ToLua.CheckObject(L, 1, typeof(MonoHelper));
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			// The visible and invisible hooks pass their function to the method of the same name;
			// the delegate fields below are set separately.
			obj.RigisterBecameVisibleCall(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int RigisterBecameInVisibleCall(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			MonoHelper obj = (MonoHelper)ToLua.CheckObject(L, 1, typeof(MonoHelper));
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			obj.RigisterBecameInVisibleCall(arg0);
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
		ToLua.Push(L, typeof(MonoHelper));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		// Does not check the type of slot 1, and returns nil for nil.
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
			// Uses UnityEngine.Object equality, so a destroyed MonoHelper compares equal to a null
			// reference.
			UnityEngine.Object a = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object b = (UnityEngine.Object)ToLua.ToObject(L, 2);
			LuaDLL.lua_pushboolean(L, a == b);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OnBecameVisibleDelete(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			MonoHelper obj = (MonoHelper)o;
			// Pushes the stored gameObjectDelegate object itself, not a Lua function.
			ToLua.Push(L, obj.OnBecameVisibleDelete);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index OnBecameVisibleDelete on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_OnBecameVisibleDelete(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			MonoHelper obj = (MonoHelper)o;
			// Assignment replaces the whole delegate, so any handlers combined into it before are
			// dropped. CheckObject requires slot 2 to hold a MonoHelper.gameObjectDelegate.
			obj.OnBecameVisibleDelete = (MonoHelper.gameObjectDelegate)ToLua.CheckObject(L, 2, typeof(MonoHelper.gameObjectDelegate));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index OnBecameVisibleDelete on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OnBecameInvisibleDelete(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			MonoHelper obj = (MonoHelper)o;
			ToLua.Push(L, obj.OnBecameInvisibleDelete);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index OnBecameInvisibleDelete on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_OnBecameInvisibleDelete(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			MonoHelper obj = (MonoHelper)o;
			// Follows the same replace-on-assign rule as OnBecameVisibleDelete.
			obj.OnBecameInvisibleDelete = (MonoHelper.gameObjectDelegate)ToLua.CheckObject(L, 2, typeof(MonoHelper.gameObjectDelegate));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index OnBecameInvisibleDelete on a nil value" : e.Message);
		}
	}
}
