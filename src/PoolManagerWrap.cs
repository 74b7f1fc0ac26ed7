/*
 * Exposes PoolManager to Lua. Register declares the class with MonoBehaviour as its base and binds
 * each Lua name to a static callback. Each callback reads its arguments from the Lua stack, calls
 * PoolManager, pushes any result and returns how many values it pushed. C# exceptions are caught
 * and passed back to Lua as Lua errors, so they do not cross the native call boundary.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of PoolManager: its public members.</summary>
public class PoolManagerWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(PoolManager), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("ClearAllCache", ClearAllCache);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", Lua_ToString);
		// No setter is given, so Lua can read instance but cannot assign it.
		L.RegVar("instance", get_instance, null);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ClearAllCache(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			// The overload is chosen by argument count, with the object itself counted as one:
			// obj:ClearAllCache() gives 1, obj:ClearAllCache(true) gives 2, and any other count
			// raises a Lua error.
			if (count == 1)
			{
				PoolManager obj = (PoolManager)ToLua.CheckObject(L, 1, typeof(PoolManager));
				obj.ClearAllCache();
				return 0;
			}
			else if (count == 2)
			{
				PoolManager obj = (PoolManager)ToLua.CheckObject(L, 1, typeof(PoolManager));
				bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
				obj.ClearAllCache(arg0);
				return 0;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: PoolManager.ClearAllCache");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(PoolManager));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		object obj = ToLua.ToObject(L, 1);
		// A nil or non-object first argument gives nil instead of a string.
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
			// The comparison uses UnityEngine.Object's == operator, which also treats a destroyed
			// object as equal to null.
			LuaDLL.lua_pushboolean(L, a == b);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_instance(IntPtr L)
	{
		try
		{
			ToLua.Push(L, PoolManager.instance);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
