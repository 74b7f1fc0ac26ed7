/*
 * Exposes QLog to Lua as a static library named QLog: one function per logging entry point and a
 * getter/setter pair for each of the five output flags. Each callback checks its argument count
 * and types on the Lua stack, converts the values and calls the matching QLog member. It returns
 * the number of values pushed, or turns a C# exception into a Lua error.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of QLog (static functions): its public members.</summary>
public class QLogWrap
{
	public static void Register(LuaState L)
	{
		// QLog is static, so it is registered as a library of functions and variables with no
		// constructor or instance.
		L.BeginStaticLibs("QLog");
		L.RegFunction("OpenLog", OpenLog);
		L.RegFunction("Log", Log);
		L.RegFunction("LogWarning", LogWarning);
		L.RegFunction("LogError", LogError);
		L.RegFunction("LogDebug", LogDebug);
		L.RegFunction("PerformanceLog", PerformanceLog);
		L.RegFunction("LuaLog", LuaLog);
		// These pairs write QLog's static fields directly, so an assignment from Lua takes effect
		// on the next Write.
		L.RegVar("m_out_to_console", get_m_out_to_console, set_m_out_to_console);
		L.RegVar("m_out_to_file", get_m_out_to_file, set_m_out_to_file);
		L.RegVar("m_out_to_log_server", get_m_out_to_log_server, set_m_out_to_log_server);
		L.RegVar("m_log_by_stream_write", get_m_log_by_stream_write, set_m_log_by_stream_write);
		L.RegVar("m_log_by_agent", get_m_log_by_agent, set_m_log_by_agent);
		L.EndStaticLibs();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OpenLog(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// luaL_checknumber returns a double, and the cast truncates toward zero: 2.9 becomes
			// level 2.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
			QLog.OpenLog(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Log(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			// The format string is required; calling with no arguments raises the Lua error below.
			if (count >= 1)
			{
				string arg0 = ToLua.CheckString(L, 1);
				// Collects the count - 1 values after the format as the params array. For example,
				// QLog.Log("{0}/{1}", 3, 4) has count 3 and passes two values. With only the
				// format given, nothing is collected and QLog writes the format unformatted.
				object[] arg1 = ToLua.ToParamsObject(L, 2, count - 1);
				QLog.Log(arg0, arg1);
				return 0;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: QLog.Log");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int LogWarning(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			if (count >= 1)
			{
				// The argument handling matches Log; only the level and tag that QLog applies
				// differ.
				string arg0 = ToLua.CheckString(L, 1);
				object[] arg1 = ToLua.ToParamsObject(L, 2, count - 1);
				QLog.LogWarning(arg0, arg1);
				return 0;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: QLog.LogWarning");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int LogError(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			if (count >= 1)
			{
				// A non-string first argument fails CheckString and becomes a Lua error through
				// the catch.
				string arg0 = ToLua.CheckString(L, 1);
				object[] arg1 = ToLua.ToParamsObject(L, 2, count - 1);
				QLog.LogError(arg0, arg1);
				return 0;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: QLog.LogError");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int LogDebug(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			if (count >= 1)
			{
				string arg0 = ToLua.CheckString(L, 1);
				object[] arg1 = ToLua.ToParamsObject(L, 2, count - 1);
				QLog.LogDebug(arg0, arg1);
				return 0;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: QLog.LogDebug");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int PerformanceLog(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			if (count >= 1)
			{
				// QLog writes this at LL_INFO with the tag "Performance", so it is filtered like
				// an ordinary Log call.
				string arg0 = ToLua.CheckString(L, 1);
				object[] arg1 = ToLua.ToParamsObject(L, 2, count - 1);
				QLog.PerformanceLog(arg0, arg1);
				return 0;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: QLog.PerformanceLog");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int LuaLog(IntPtr L)
	{
		try
		{
			// Exactly two arguments are required: the numeric level and then the message.
			ToLua.CheckArgsCount(L, 2);
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
			string arg1 = ToLua.CheckString(L, 2);
			QLog.LuaLog(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_m_out_to_console(IntPtr L)
	{
		try
		{
			// Pushes the flag's current value as one boolean result.
			LuaDLL.lua_pushboolean(L, QLog.m_out_to_console);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_m_out_to_console(IntPtr L)
	{
		try
		{
			// The assigned value is read from stack slot 2; a value that is not a boolean fails
			// the check and becomes a Lua error.
			QLog.m_out_to_console = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_m_out_to_file(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushboolean(L, QLog.m_out_to_file);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_m_out_to_file(IntPtr L)
	{
		try
		{
			QLog.m_out_to_file = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_m_out_to_log_server(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushboolean(L, QLog.m_out_to_log_server);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_m_out_to_log_server(IntPtr L)
	{
		try
		{
			QLog.m_out_to_log_server = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_m_log_by_stream_write(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushboolean(L, QLog.m_log_by_stream_write);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_m_log_by_stream_write(IntPtr L)
	{
		try
		{
			QLog.m_log_by_stream_write = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_m_log_by_agent(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushboolean(L, QLog.m_log_by_agent);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_m_log_by_agent(IntPtr L)
	{
		try
		{
			QLog.m_log_by_agent = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
