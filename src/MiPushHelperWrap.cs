/*
 * Binds MiPushHelper to Lua with no members of its own. Register exposes only the constructor
 * (New), tostring support and GetClassType, with Singleton<MiPushHelper> as the base type.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of MiPushHelper: its public members.</summary>
public class MiPushHelperWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(MiPushHelper), typeof(Singleton<MiPushHelper>));
		L.RegFunction("New", _CreateMiPushHelper);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateMiPushHelper(IntPtr L)
	{
		try
		{
			// Takes no arguments, so Lua calls it as MiPushHelper.New(); each call yields a new
			// object.
			ToLua.CheckArgsCount(L, 0);
			MiPushHelper o = new MiPushHelper();
			ToLua.PushObject(L, o);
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
		ToLua.Push(L, typeof(MiPushHelper));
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
