/*
 * Exposes HeartbeatThread to Lua through ToLua, with Singleton<HeartbeatThread> as its base class,
 * so scripts can call Run, Stop and GetHBThreadState on it. Every callback returns how many values
 * it pushed and turns exceptions into Lua errors.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of HeartbeatThread: its public members.</summary>
public class HeartbeatThreadWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(HeartbeatThread), typeof(Singleton<HeartbeatThread>));
		L.RegFunction("Run", Run);
		L.RegFunction("Stop", Stop);
		L.RegFunction("GetHBThreadState", GetHBThreadState);
		L.RegFunction("New", _CreateHeartbeatThread);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateHeartbeatThread(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			// New calls the public constructor directly, so each call yields a fresh object.
			HeartbeatThread o = new HeartbeatThread();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Run(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			HeartbeatThread obj = (HeartbeatThread)ToLua.CheckObject(L, 1, typeof(HeartbeatThread));
			// Both arguments are Lua numbers cast to uint, so fractions are dropped: 1.9 becomes
			// 1.
			uint arg0 = (uint)LuaDLL.luaL_checknumber(L, 2);
			uint arg1 = (uint)LuaDLL.luaL_checknumber(L, 3);
			obj.Run(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Stop(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			HeartbeatThread obj = (HeartbeatThread)ToLua.CheckObject(L, 1, typeof(HeartbeatThread));
			obj.Stop();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetHBThreadState(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			HeartbeatThread obj = (HeartbeatThread)ToLua.CheckObject(L, 1, typeof(HeartbeatThread));
			// Pushes the thread state to Lua as a boolean.
			bool o = obj.GetHBThreadState();
			LuaDLL.lua_pushboolean(L, o);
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
		ToLua.Push(L, typeof(HeartbeatThread));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		// No try block: a nil or non-object value at index 1 gives nil instead of an error.
		object obj = ToLua.ToObject(L, 1);
		if (obj != null) LuaDLL.lua_pushstring(L, obj.ToString());
		else LuaDLL.lua_pushnil(L);
		return 1;
	}
}
