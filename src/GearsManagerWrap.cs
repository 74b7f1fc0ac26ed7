/*
 * Exposes GearsManager, registered under Singleton<GearsManager>, to Lua through a constructor,
 * the singleton accessor, one instance method and a string conversion. Each callback reads its
 * arguments from the Lua stack, calls GearsManager, and returns the number of values it pushed.
 * Errors in the guarded callbacks are converted by toluaL_exception.
 */
using System;
using LuaInterface;

public class GearsManagerWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(GearsManager), typeof(Singleton<GearsManager>));
		L.RegFunction("GetInstance", new LuaCSFunction(GearsManagerWrap.GetInstance));
		L.RegFunction("CreateTreadAboveGear", new LuaCSFunction(GearsManagerWrap.CreateTreadAboveGear));
		L.RegFunction("New", new LuaCSFunction(GearsManagerWrap._CreateGearsManager));
		L.RegFunction("__tostring", new LuaCSFunction(GearsManagerWrap.Lua_ToString));
		L.RegFunction("GetClassType", new LuaCSFunction(GearsManagerWrap.GetClassType));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateGearsManager(IntPtr L)
	{
		int result;
		try
		{
			// lua_gettop gives the argument count. Only GearsManager.New() with no arguments
			// builds an object, and a call such as New(1) reaches luaL_throw with an
			// invalid-arguments error.
			int num = LuaDLL.lua_gettop(L);
			if (num == 0)
			{
				GearsManager obj = new GearsManager();
				ToLua.PushObject(L, obj);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to ctor method: GearsManager.New");
			}
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, null);
		}
		return result;
	}

	private static Type classType = typeof(GearsManager);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, GearsManagerWrap.classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetInstance(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 0);
			// This accessor is static and takes no arguments. The instance returned by GetInstance
			// is pushed with PushObject.
			GearsManager gearsManager = GearsManager.GetInstance();
			ToLua.PushObject(L, gearsManager);
			result = 1;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CreateTreadAboveGear(IntPtr L)
	{
		int result;
		try
		{
			// Five slots counting the receiver, so gm:CreateTreadAboveGear(gear, true, onAdd,
			// onRemove) passes. Slots 4 and 5 must be Lua functions and reach C# as LuaFunction
			// references.
			ToLua.CheckArgsCount(L, 5);
			GearsManager gearsManager = (GearsManager)ToLua.CheckObject(L, 1, typeof(GearsManager));
			UnityEngine.GameObject parentGear = (UnityEngine.GameObject)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			bool isPlaySort = LuaDLL.luaL_checkboolean(L, 3);
			LuaFunction addCallBack = ToLua.CheckLuaFunction(L, 4);
			LuaFunction removeCallBack = ToLua.CheckLuaFunction(L, 5);
			gearsManager.CreateTreadAboveGear(parentGear, isPlaySort, addCallBack, removeCallBack);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Lua_ToString(IntPtr L)
	{
		object obj = ToLua.ToObject(L, 1);
		int result;
		if (obj != null)
		{
			LuaDLL.lua_pushstring(L, obj.ToString());
			result = 1;
		}
		else
		{
			LuaDLL.lua_pushnil(L);
			result = 1;
		}
		return result;
	}
}
