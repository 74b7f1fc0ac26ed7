/*
 * Exposes GlobalWindManager, a MonoBehaviour, to Lua through a static factory, an on/off switch,
 * three wind-parameter setters, and the equality and string metamethods. Instance callbacks check
 * their argument count with the receiver in slot 1 included. They then narrow Lua numbers to
 * float, read vectors with ToLua.ToVector4, and forward the values to the manager. They return 0
 * because they push nothing back, and their exceptions go to toluaL_exception.
 */
using System;
using LuaInterface;
using UnityEngine;

public class GlobalWindManagerWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(GlobalWindManager), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("CreateGlobalWindManager", new LuaCSFunction(GlobalWindManagerWrap.CreateGlobalWindManager));
		L.RegFunction("OpenGlobalWind", new LuaCSFunction(GlobalWindManagerWrap.OpenGlobalWind));
		L.RegFunction("SetArg", new LuaCSFunction(GlobalWindManagerWrap.SetArg));
		L.RegFunction("SetVectorColorWindArg", new LuaCSFunction(GlobalWindManagerWrap.SetVectorColorWindArg));
		L.RegFunction("SetShaderWindDirectly", new LuaCSFunction(GlobalWindManagerWrap.SetShaderWindDirectly));
		L.RegFunction("__eq", new LuaCSFunction(GlobalWindManagerWrap.op_Equality));
		L.RegFunction("__tostring", new LuaCSFunction(GlobalWindManagerWrap.Lua_ToString));
		L.RegFunction("GetClassType", new LuaCSFunction(GlobalWindManagerWrap.GetClassType));
		L.EndClass();
	}

	private static Type classType = typeof(GlobalWindManager);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, GlobalWindManagerWrap.classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CreateGlobalWindManager(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 0);
			// The factory takes no arguments and pushes whatever CreateGlobalWindManager returns.
			GlobalWindManager o = GlobalWindManager.CreateGlobalWindManager();
			ToLua.Push(L, o);
			result = 1;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OpenGlobalWind(IntPtr L)
	{
		int result;
		try
		{
			// Two slots, the receiver plus the open flag, so a Lua call must use colon syntax, as
			// in wind:OpenGlobalWind(true).
			ToLua.CheckArgsCount(L, 2);
			GlobalWindManager globalWindManager = (GlobalWindManager)ToLua.CheckObject(L, 1, typeof(GlobalWindManager));
			bool isOpen = LuaDLL.luaL_checkboolean(L, 2);
			globalWindManager.OpenGlobalWind(isOpen);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetArg(IntPtr L)
	{
		int result;
		try
		{
			// Five slots: the receiver, three numbers narrowed from double to float, and a
			// direction vector in slot 5.
			ToLua.CheckArgsCount(L, 5);
			GlobalWindManager globalWindManager = (GlobalWindManager)ToLua.CheckObject(L, 1, typeof(GlobalWindManager));
			float power = (float)LuaDLL.luaL_checknumber(L, 2);
			float windSpeed = (float)LuaDLL.luaL_checknumber(L, 3);
			float windSpeed2 = (float)LuaDLL.luaL_checknumber(L, 4);
			Vector4 windDirection = ToLua.ToVector4(L, 5);
			globalWindManager.SetArg(power, windSpeed, windSpeed2, windDirection);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetVectorColorWindArg(IntPtr L)
	{
		int result;
		try
		{
			// Three slots: the receiver, power and speed. Unlike SetArg, this call takes no second
			// speed and no direction vector.
			ToLua.CheckArgsCount(L, 3);
			GlobalWindManager globalWindManager = (GlobalWindManager)ToLua.CheckObject(L, 1, typeof(GlobalWindManager));
			float power = (float)LuaDLL.luaL_checknumber(L, 2);
			float windSpeed = (float)LuaDLL.luaL_checknumber(L, 3);
			globalWindManager.SetVectorColorWindArg(power, windSpeed);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetShaderWindDirectly(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			GlobalWindManager globalWindManager = (GlobalWindManager)ToLua.CheckObject(L, 1, typeof(GlobalWindManager));
			// Both vectors are read by position: slot 2 becomes the wind direction and slot 3 is
			// passed as the column argument.
			Vector4 windDirection = ToLua.ToVector4(L, 2);
			Vector4 column = ToLua.ToVector4(L, 3);
			globalWindManager.SetShaderWindDirectly(windDirection, column);
			result = 0;
		}
		catch (Exception exception)
		{
			result = LuaDLL.toluaL_exception(L, exception, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// Both operands are cast to UnityEngine.Object and compared with Unity's overloaded
			// ==, and a non-Unity operand makes the cast throw into the catch.
			UnityEngine.Object obj = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object obj2 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			bool b = obj == obj2;
			LuaDLL.lua_pushboolean(L, b);
			result = 1;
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
		// Exactly one value is pushed in either branch: the object's ToString text, or nil when
		// ToObject yields null.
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
