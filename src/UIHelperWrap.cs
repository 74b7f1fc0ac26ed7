/*
 * Exposes the static UIHelper to Lua as the library UIHelper: the functions Log and
 * GetStackTraceModelName, plus one getter and one setter for each static field. Getters push the
 * field's current value as their one result. Setters read the new value from stack slot 2 and
 * return nothing. Every callback turns exceptions into Lua errors with toluaL_exception, so a
 * value of the wrong type aborts the Lua call before the field is assigned.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of UIHelper (static functions): its public members.</summary>
public class UIHelperWrap
{
	public static void Register(LuaState L)
	{
		// Registered as a static library rather than a class, since UIHelper has no instances;
		// there is no GetClassType, __eq or __tostring here.
		L.BeginStaticLibs("UIHelper");
		L.RegFunction("Log", Log);
		L.RegFunction("GetStackTraceModelName", GetStackTraceModelName);
		L.RegVar("uiCamera", get_uiCamera, set_uiCamera);
		L.RegVar("closeBitmap", get_closeBitmap, set_closeBitmap);
		L.RegVar("openInterceptChar", get_openInterceptChar, set_openInterceptChar);
		L.RegVar("openUIProfiler", get_openUIProfiler, set_openUIProfiler);
		L.RegVar("openUITraceEvent", get_openUITraceEvent, set_openUITraceEvent);
		L.RegVar("doLuaString", get_doLuaString, set_doLuaString);
		L.RegVar("callLuaFunction", get_callLuaFunction, set_callLuaFunction);
		L.RegVar("log", get_log, set_log);
		L.RegVar("logWarning", get_logWarning, set_logWarning);
		L.RegVar("logError", get_logError, set_logError);
		L.RegVar("logDebug", get_logDebug, set_logDebug);
		L.RegVar("ifLog", get_ifLog, set_ifLog);
		L.EndStaticLibs();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Log(IntPtr L)
	{
		try
		{
			// Exactly one string; the call logs nothing while UIHelper.log is unset.
			ToLua.CheckArgsCount(L, 1);
			string arg0 = ToLua.CheckString(L, 1);
			UIHelper.Log(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetStackTraceModelName(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			// The name comes from the managed stack two frames above
			// UIHelper.GetStackTraceModelName, so a Lua function is never named. An empty string
			// comes back when there is no such frame or method.
			string o = UIHelper.GetStackTraceModelName();
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_uiCamera(IntPtr L)
	{
		try
		{
			// Pushes the camera object itself, so Lua sees what the field held at this moment, not
			// later assignments.
			ToLua.Push(L, UIHelper.uiCamera);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_uiCamera(IntPtr L)
	{
		try
		{
			// The value must be a Camera, as CheckUnityObject checks for that type; anything else
			// raises a Lua error and leaves the field as it was.
			UIHelper.uiCamera = (UnityEngine.Camera)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.Camera));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_closeBitmap(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushboolean(L, UIHelper.closeBitmap);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_closeBitmap(IntPtr L)
	{
		try
		{
			// Like every setter here, this takes its value from slot 2; the wrapper only stores
			// the flag and leaves its effect to the code that reads it.
			UIHelper.closeBitmap = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_openInterceptChar(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushboolean(L, UIHelper.openInterceptChar);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_openInterceptChar(IntPtr L)
	{
		try
		{
			UIHelper.openInterceptChar = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_openUIProfiler(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushboolean(L, UIHelper.openUIProfiler);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_openUIProfiler(IntPtr L)
	{
		try
		{
			UIHelper.openUIProfiler = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_openUITraceEvent(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushboolean(L, UIHelper.openUITraceEvent);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_openUITraceEvent(IntPtr L)
	{
		try
		{
			UIHelper.openUITraceEvent = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_doLuaString(IntPtr L)
	{
		try
		{
			ToLua.Push(L, UIHelper.doLuaString);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_doLuaString(IntPtr L)
	{
		try
		{
			// The value must be an object of this exact delegate type, as CheckObject checks.
			UIHelper.doLuaString = (System.Func<string, object[]>)ToLua.CheckObject(L, 2, typeof(System.Func<string, object[]>));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_callLuaFunction(IntPtr L)
	{
		try
		{
			ToLua.Push(L, UIHelper.callLuaFunction);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_callLuaFunction(IntPtr L)
	{
		try
		{
			// The hook takes a target object and an argument array and returns one object. The
			// field is static, so setting it from Lua replaces it for every C# user of UIHelper.
			UIHelper.callLuaFunction = (System.Func<object, object[], object>)ToLua.CheckObject(L, 2, typeof(System.Func<object, object[], object>));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_log(IntPtr L)
	{
		try
		{
			ToLua.Push(L, UIHelper.log);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_log(IntPtr L)
	{
		try
		{
			// log is the hook behind UIHelper.Log, and so behind the Log function above; replacing
			// it changes where both C# and Lua log lines go.
			UIHelper.log = (System.Action<string, object[]>)ToLua.CheckObject(L, 2, typeof(System.Action<string, object[]>));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_logWarning(IntPtr L)
	{
		try
		{
			ToLua.Push(L, UIHelper.logWarning);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_logWarning(IntPtr L)
	{
		try
		{
			// The wrapper neither checks nor calls the hooks; it only stores the delegate it is
			// given.
			UIHelper.logWarning = (System.Action<string, object[]>)ToLua.CheckObject(L, 2, typeof(System.Action<string, object[]>));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_logError(IntPtr L)
	{
		try
		{
			ToLua.Push(L, UIHelper.logError);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_logError(IntPtr L)
	{
		try
		{
			UIHelper.logError = (System.Action<string, object[]>)ToLua.CheckObject(L, 2, typeof(System.Action<string, object[]>));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_logDebug(IntPtr L)
	{
		try
		{
			ToLua.Push(L, UIHelper.logDebug);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_logDebug(IntPtr L)
	{
		try
		{
			UIHelper.logDebug = (System.Action<string, object[]>)ToLua.CheckObject(L, 2, typeof(System.Action<string, object[]>));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_ifLog(IntPtr L)
	{
		try
		{
			ToLua.Push(L, UIHelper.ifLog);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_ifLog(IntPtr L)
	{
		try
		{
			// Same pattern as the other hooks: a delegate of the field's type or a Lua error.
			UIHelper.ifLog = (System.Action<string, object[]>)ToLua.CheckObject(L, 2, typeof(System.Action<string, object[]>));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
