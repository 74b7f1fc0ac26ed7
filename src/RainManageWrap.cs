/*
 * Lets Lua create RainManage objects. New builds one with no arguments and pushes it, __tostring
 * returns its ToString text, and GetClassType pushes the C# type.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of RainManage: its public members.</summary>
public class RainManageWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(RainManage), typeof(object));
		L.RegFunction("New", _CreateRainManage);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateRainManage(IntPtr L)
	{
		try
		{
			// New takes no arguments; passing any raises a Lua error.
			ToLua.CheckArgsCount(L, 0);
			RainManage o = new RainManage();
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
		ToLua.Push(L, typeof(RainManage));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		object obj = ToLua.ToObject(L, 1);
		// A nil first argument gives nil instead of a string.
		if (obj != null) LuaDLL.lua_pushstring(L, obj.ToString());
		else LuaDLL.lua_pushnil(L);
		return 1;
	}
}
