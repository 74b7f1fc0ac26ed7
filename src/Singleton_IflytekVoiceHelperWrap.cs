/*
 * Exposes Singleton<IflytekVoiceHelper> to Lua under the name Singleton_IflytekVoiceHelper.
 * Scripts can get, create and destroy the IflytekVoiceHelper it holds. Every callback is static,
 * reads plain arguments from the Lua stack without a self, and returns how many values it pushed.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of Singleton<IflytekVoiceHelper>: its public members.</summary>
public class Singleton_IflytekVoiceHelperWrap
{
	public static void Register(LuaState L)
	{
		// With typeof(object) as the base, no parent binding is linked. The third argument sets
		// the Lua name in place of the generic one.
		L.BeginClass(typeof(Singleton<IflytekVoiceHelper>), typeof(object), "Singleton_IflytekVoiceHelper");
		L.RegFunction("GetInstance", GetInstance);
		L.RegFunction("CreateInstance", CreateInstance);
		L.RegFunction("DestroyInstance", DestroyInstance);
		L.RegFunction("__tostring", Lua_ToString);
		// Instance has a getter but no setter, so Lua can read it but has no setter bound for it.
		L.RegVar("Instance", get_Instance, null);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetInstance(IntPtr L)
	{
		try
		{
			// An empty stack calls GetInstance(), and one number calls GetInstance(int), for
			// example GetInstance(1) passes 1. Two or more arguments reach luaL_throw.
			int count = LuaDLL.lua_gettop(L);
			if (count == 0)
			{
				IflytekVoiceHelper o = Singleton<IflytekVoiceHelper>.GetInstance();
				ToLua.PushObject(L, o);
				return 1;
			}
			else if (count == 1)
			{
				int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
				IflytekVoiceHelper o = Singleton<IflytekVoiceHelper>.GetInstance(arg0);
				ToLua.PushObject(L, o);
				return 1;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: Singleton<IflytekVoiceHelper>.GetInstance");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int CreateInstance(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			Singleton<IflytekVoiceHelper>.CreateInstance();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int DestroyInstance(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			// DestroyInstance takes no arguments. Any extra value raises a Lua error before the
			// singleton is touched.
			Singleton<IflytekVoiceHelper>.DestroyInstance();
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
		ToLua.Push(L, typeof(Singleton<IflytekVoiceHelper>));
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
	static int get_Instance(IntPtr L)
	{
		try
		{
			ToLua.PushObject(L, Singleton<IflytekVoiceHelper>.Instance);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
