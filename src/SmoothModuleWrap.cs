/*
 * Binds SmoothModule for Lua and registers Singleton<SmoothModule> as its base class in the Lua
 * class chain. Instance methods expect the module in stack slot 1, so Lua calls them with colon
 * syntax. Each callback first checks the exact argument count and then converts its arguments. The
 * results come back as Lua values, and C# exceptions become Lua errors.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of SmoothModule: its public members.</summary>
public class SmoothModuleWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(SmoothModule), typeof(Singleton<SmoothModule>));
		L.RegFunction("GetInstance", GetInstance);
		L.RegFunction("SetSmoothFpsConfig", SetSmoothFpsConfig);
		L.RegFunction("GetSmoothLevel", GetSmoothLevel);
		// New is bound to the constructor, so it builds a fresh object with new and does not go
		// through GetInstance.
		L.RegFunction("New", _CreateSmoothModule);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateSmoothModule(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			SmoothModule o = new SmoothModule();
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
			// Any argument, including an accidental self from a colon call, fails this count
			// check.
			ToLua.CheckArgsCount(L, 0);
			SmoothModule o = SmoothModule.GetInstance();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetSmoothFpsConfig(IntPtr L)
	{
		try
		{
			// The count includes the module itself: m:SetSmoothFpsConfig(a, b) puts m, a and b in
			// slots 1 to 3.
			ToLua.CheckArgsCount(L, 3);
			SmoothModule obj = (SmoothModule)ToLua.CheckObject(L, 1, typeof(SmoothModule));
			// Both numbers are truncated to int before the call, so 59.9 reaches
			// SetSmoothFpsConfig as 59.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			obj.SetSmoothFpsConfig(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSmoothLevel(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			SmoothModule obj = (SmoothModule)ToLua.CheckObject(L, 1, typeof(SmoothModule));
			int o = obj.GetSmoothLevel();
			// The int level is pushed with lua_pushinteger, so Lua receives an integer rather than
			// a float.
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(SmoothModule));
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
