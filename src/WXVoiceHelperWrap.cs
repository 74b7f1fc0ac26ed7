/*
 * Exposes WXVoiceHelper to Lua as a class derived from Singleton<WXVoiceHelper>. It binds
 * GetInstance, the voice start, stop and cancel calls, the OnVoiceFinish and OnVolumeChange entry
 * points, the handler getters, a zero-argument constructor, __tostring, and two read-write
 * variables. Instance methods take the helper as argument 1, check an exact argument count, and
 * push a boolean or LuaFunction result where there is one. The two variables read and write static
 * fields of WXVoiceHelper, so they are shared across all instances. Exceptions become Lua errors
 * through toluaL_exception.
 */
using System;
using LuaInterface;

public class WXVoiceHelperWrap
{
	private static Type classType = typeof(WXVoiceHelper);

	public static void Register(LuaState L)
	{
		// The Lua class is declared with Singleton<WXVoiceHelper> as its base type.
		L.BeginClass(typeof(WXVoiceHelper), typeof(Singleton<WXVoiceHelper>), null);
		L.RegFunction("GetInstance", new LuaCSFunction(WXVoiceHelperWrap.GetInstance));
		L.RegFunction("setWXKey", new LuaCSFunction(WXVoiceHelperWrap.setWXKey));
		L.RegFunction("VoiceStart", new LuaCSFunction(WXVoiceHelperWrap.VoiceStart));
		L.RegFunction("VoiceStop", new LuaCSFunction(WXVoiceHelperWrap.VoiceStop));
		L.RegFunction("GetVoiceFinishHandler", new LuaCSFunction(WXVoiceHelperWrap.GetVoiceFinishHandler));
		L.RegFunction("GetVolumeChangeHandler", new LuaCSFunction(WXVoiceHelperWrap.GetVolumeChangeHandler));
		L.RegFunction("VoiceCancel", new LuaCSFunction(WXVoiceHelperWrap.VoiceCancel));
		L.RegFunction("OnVoiceFinish", new LuaCSFunction(WXVoiceHelperWrap.OnVoiceFinish));
		L.RegFunction("OnVolumeChange", new LuaCSFunction(WXVoiceHelperWrap.OnVolumeChange));
		L.RegFunction("New", new LuaCSFunction(WXVoiceHelperWrap._CreateWXVoiceHelper));
		L.RegFunction("__tostring", new LuaCSFunction(WXVoiceHelperWrap.Lua_ToString));
		// Unlike the read-only properties of other wrapped classes, these variables register both
		// a getter and a setter, so Lua can assign them.
		L.RegVar("m_voice_finish_handler", new LuaCSFunction(WXVoiceHelperWrap.get_m_voice_finish_handler), new LuaCSFunction(WXVoiceHelperWrap.set_m_voice_finish_handler));
		L.RegVar("m_volume_change_handler", new LuaCSFunction(WXVoiceHelperWrap.get_m_volume_change_handler), new LuaCSFunction(WXVoiceHelperWrap.set_m_volume_change_handler));
		L.RegFunction("GetClassType", new LuaCSFunction(WXVoiceHelperWrap.GetClassType));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateWXVoiceHelper(IntPtr L)
	{
		int result;
		try
		{
			// New builds an object only when it is called with no arguments. Any argument goes to
			// the error branch.
			int num = LuaDLL.lua_gettop(L);
			if (num == 0)
			{
				WXVoiceHelper o = new WXVoiceHelper();
				ToLua.PushObject(L, o);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to ctor method: WXVoiceHelper.New");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, WXVoiceHelperWrap.classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetInstance(IntPtr L)
	{
		int result;
		try
		{
			// GetInstance is static and takes nothing, so it must be called with a dot. A colon
			// call passes one argument and fails the check.
			ToLua.CheckArgsCount(L, 0);
			WXVoiceHelper instance = WXVoiceHelper.GetInstance();
			ToLua.PushObject(L, instance);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int setWXKey(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			WXVoiceHelper wxvoiceHelper = (WXVoiceHelper)ToLua.CheckObject(L, 1, typeof(WXVoiceHelper));
			// The key must be a Lua string at index 2.
			string wxkey = ToLua.CheckString(L, 2);
			wxvoiceHelper.setWXKey(wxkey);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int VoiceStart(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			WXVoiceHelper wxvoiceHelper = (WXVoiceHelper)ToLua.CheckObject(L, 1, typeof(WXVoiceHelper));
			// Both callbacks must be Lua functions, in this order: finish handler, then volume
			// handler. VoiceStart's boolean result is returned to Lua.
			LuaFunction voiceFinishFunc = ToLua.CheckLuaFunction(L, 2);
			LuaFunction volumeChangeFunc = ToLua.CheckLuaFunction(L, 3);
			bool value = wxvoiceHelper.VoiceStart(voiceFinishFunc, volumeChangeFunc);
			LuaDLL.lua_pushboolean(L, value);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int VoiceStop(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			WXVoiceHelper wxvoiceHelper = (WXVoiceHelper)ToLua.CheckObject(L, 1, typeof(WXVoiceHelper));
			bool value = wxvoiceHelper.VoiceStop();
			LuaDLL.lua_pushboolean(L, value);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetVoiceFinishHandler(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			WXVoiceHelper wxvoiceHelper = (WXVoiceHelper)ToLua.CheckObject(L, 1, typeof(WXVoiceHelper));
			// The handler is pushed back as a Lua function value.
			LuaFunction voiceFinishHandler = wxvoiceHelper.GetVoiceFinishHandler();
			ToLua.Push(L, voiceFinishHandler);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetVolumeChangeHandler(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			WXVoiceHelper wxvoiceHelper = (WXVoiceHelper)ToLua.CheckObject(L, 1, typeof(WXVoiceHelper));
			LuaFunction volumeChangeHandler = wxvoiceHelper.GetVolumeChangeHandler();
			ToLua.Push(L, volumeChangeHandler);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int VoiceCancel(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			WXVoiceHelper wxvoiceHelper = (WXVoiceHelper)ToLua.CheckObject(L, 1, typeof(WXVoiceHelper));
			bool value = wxvoiceHelper.VoiceCancel();
			LuaDLL.lua_pushboolean(L, value);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnVoiceFinish(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			WXVoiceHelper wxvoiceHelper = (WXVoiceHelper)ToLua.CheckObject(L, 1, typeof(WXVoiceHelper));
			// Argument 2 is the result file path and argument 3 a boolean success flag. Nothing is
			// returned to Lua.
			string resultFile = ToLua.CheckString(L, 2);
			bool isSuccess = LuaDLL.luaL_checkboolean(L, 3);
			wxvoiceHelper.OnVoiceFinish(resultFile, isSuccess);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnVolumeChange(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			WXVoiceHelper wxvoiceHelper = (WXVoiceHelper)ToLua.CheckObject(L, 1, typeof(WXVoiceHelper));
			// luaL_checknumber yields a double, and the cast truncates toward zero: 42.9 becomes
			// 42 and -3.7 becomes -3.
			int volume = (int)LuaDLL.luaL_checknumber(L, 2);
			wxvoiceHelper.OnVolumeChange(volume);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Lua_ToString(IntPtr L)
	{
		// When index 1 holds no object, nil is pushed instead of raising an error.
		object obj = ToLua.ToObject(L, 1);
		if (obj != null)
		{
			LuaDLL.lua_pushstring(L, obj.ToString());
		}
		else
		{
			LuaDLL.lua_pushnil(L);
		}
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_m_voice_finish_handler(IntPtr L)
	{
		// The static field is pushed without reading any argument, so this getter returns the same
		// handler whichever instance it is read through.
		ToLua.Push(L, WXVoiceHelper.m_voice_finish_handler);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_m_volume_change_handler(IntPtr L)
	{
		ToLua.Push(L, WXVoiceHelper.m_volume_change_handler);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_m_voice_finish_handler(IntPtr L)
	{
		int result;
		try
		{
			// Index 2 holds the assigned value, and index 1 is what the assignment was made on.
			// The value must be a Lua function. Because it is stored in a static field, it
			// replaces the handler for every instance.
			LuaFunction m_voice_finish_handler = ToLua.CheckLuaFunction(L, 2);
			WXVoiceHelper.m_voice_finish_handler = m_voice_finish_handler;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_m_volume_change_handler(IntPtr L)
	{
		int result;
		try
		{
			// Same rules as the finish-handler setter: the value at index 2 must be a Lua
			// function, and it replaces the shared static handler.
			LuaFunction m_volume_change_handler = ToLua.CheckLuaFunction(L, 2);
			WXVoiceHelper.m_volume_change_handler = m_volume_change_handler;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}
}
