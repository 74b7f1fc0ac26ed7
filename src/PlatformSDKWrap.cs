/*
 * Exposes PlatformSDK to Lua under a class based on Singleton<PlatformSDK>. Register binds
 * CallPlatformFunc, a constructor, __tostring and GetClassType. Each callback converts its Lua
 * arguments, calls the C# member and pushes the result.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of PlatformSDK: its public members.</summary>
public class PlatformSDKWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(PlatformSDK), typeof(Singleton<PlatformSDK>));
		L.RegFunction("CallPlatformFunc", CallPlatformFunc);
		L.RegFunction("New", _CreatePlatformSDK);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreatePlatformSDK(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			PlatformSDK o = new PlatformSDK();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int CallPlatformFunc(IntPtr L)
	{
		try
		{
			// Three arguments: the PlatformSDK as self, the function id and a string. For example,
			// obj:CallPlatformFunc(3, "") reaches PlatformSDK's channel-id branch.
			ToLua.CheckArgsCount(L, 3);
			PlatformSDK obj = (PlatformSDK)ToLua.CheckObject(L, 1, typeof(PlatformSDK));
			// The id is truncated from a Lua number, so 3.0 and 3.9 both select id 3.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			string o = obj.CallPlatformFunc(arg0, arg1);
			LuaDLL.lua_pushstring(L, o);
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
		ToLua.Push(L, typeof(PlatformSDK));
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
