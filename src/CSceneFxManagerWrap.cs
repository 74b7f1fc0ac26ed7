/*
 * Exposes CSceneFxManager to Lua via tolua callbacks, with Singleton<CSceneFxManager> named as the
 * base. Each callback checks its argument count, reads the instance from stack slot 1 where
 * needed, calls the manager and reports how many values it pushed. A SceneFx made by CreateSceneFx
 * is handed to Lua as an object and comes back through DestroySceneFx, whose slot 2 must hold a
 * SceneFx.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of CSceneFxManager: its public members.</summary>
public class CSceneFxManagerWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(CSceneFxManager), typeof(Singleton<CSceneFxManager>));
		L.RegFunction("GetInstance", GetInstance);
		L.RegFunction("CreateSceneFx", CreateSceneFx);
		L.RegFunction("DestroySceneFx", DestroySceneFx);
		// New constructs a separate CSceneFxManager; GetInstance returns the shared one.
		L.RegFunction("New", _CreateCSceneFxManager);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateCSceneFxManager(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			CSceneFxManager o = new CSceneFxManager();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetInstance(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			CSceneFxManager o = CSceneFxManager.GetInstance();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int CreateSceneFx(IntPtr L)
	{
		try
		{
			// One slot: the manager itself, passed as self by a colon call from Lua.
			ToLua.CheckArgsCount(L, 1);
			CSceneFxManager obj = (CSceneFxManager)ToLua.CheckObject(L, 1, typeof(CSceneFxManager));
			SceneFx o = obj.CreateSceneFx();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int DestroySceneFx(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			CSceneFxManager obj = (CSceneFxManager)ToLua.CheckObject(L, 1, typeof(CSceneFxManager));
			SceneFx arg0 = (SceneFx)ToLua.CheckObject(L, 2, typeof(SceneFx));
			obj.DestroySceneFx(arg0);
			// Returns 0 because DestroySceneFx gives nothing back.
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
		ToLua.Push(L, typeof(CSceneFxManager));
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
}
