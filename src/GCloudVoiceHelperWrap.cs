/*
 * Exposes the GCloudVoiceHelper singleton to Lua through ToLua, registered as a MonoBehaviour
 * subclass. Each callback checks its argument count, self at index 1 included for methods, calls
 * the helper and pushes a boolean wherever the method returns one. Exceptions become Lua errors
 * through toluaL_exception. Lua obtains the instance from GetInstance and then calls VoiceSetPath,
 * VoiceStart, VoiceStop and the other methods on it.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of GCloudVoiceHelper: its public members.</summary>
public class GCloudVoiceHelperWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(GCloudVoiceHelper), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("GetInstance", GetInstance);
		L.RegFunction("VoiceSetPath", VoiceSetPath);
		L.RegFunction("VoiceStart", VoiceStart);
		L.RegFunction("VoiceStop", VoiceStop);
		L.RegFunction("VoiceCancel", VoiceCancel);
		L.RegFunction("GetVoice", GetVoice);
		L.RegFunction("ShouldSend", ShouldSend);
		// __eq is registered so that two helper references compare through Unity's object equality
		// instead of Lua's plain reference test.
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetInstance(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			// Static call with no self: the helper is created on first use and the cached one is
			// returned afterwards.
			GCloudVoiceHelper o = GCloudVoiceHelper.GetInstance();
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int VoiceSetPath(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GCloudVoiceHelper obj = (GCloudVoiceHelper)ToLua.CheckObject(L, 1, typeof(GCloudVoiceHelper));
			obj.VoiceSetPath();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int VoiceStart(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			GCloudVoiceHelper obj = (GCloudVoiceHelper)ToLua.CheckObject(L, 1, typeof(GCloudVoiceHelper));
			// Both handlers must be Lua functions: the first receives each finished clip, and the
			// second is stored as the volume handler.
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			LuaInterface.LuaFunction arg1 = ToLua.CheckLuaFunction(L, 3);
			bool o = obj.VoiceStart(arg0, arg1);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int VoiceStop(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GCloudVoiceHelper obj = (GCloudVoiceHelper)ToLua.CheckObject(L, 1, typeof(GCloudVoiceHelper));
			bool o = obj.VoiceStop();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int VoiceCancel(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GCloudVoiceHelper obj = (GCloudVoiceHelper)ToLua.CheckObject(L, 1, typeof(GCloudVoiceHelper));
			bool o = obj.VoiceCancel();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetVoice(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			GCloudVoiceHelper obj = (GCloudVoiceHelper)ToLua.CheckObject(L, 1, typeof(GCloudVoiceHelper));
			// The key is type-checked as a string here; GetVoice then ignores an empty one.
			string arg0 = ToLua.CheckString(L, 2);
			obj.GetVoice(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ShouldSend(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			GCloudVoiceHelper obj = (GCloudVoiceHelper)ToLua.CheckObject(L, 1, typeof(GCloudVoiceHelper));
			bool o = obj.ShouldSend();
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
		ToLua.Push(L, typeof(GCloudVoiceHelper));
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
	static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// Comparing as UnityEngine.Object uses Unity's overloaded ==, so a destroyed helper
			// compares equal to nil.
			UnityEngine.Object a = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object b = (UnityEngine.Object)ToLua.ToObject(L, 2);
			LuaDLL.lua_pushboolean(L, a == b);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
