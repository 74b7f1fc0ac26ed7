/*
 * Exposes JPushHelper to Lua through a class table based on Singleton<JPushHelper>. Lua gets the
 * object with GetInstance or New. Free is static, and every other bound member is an instance call
 * with the helper in slot 1. Each callback checks its slot count, reads any string arguments with
 * CheckString, calls the C# member and returns how many values it pushed. Of the instance calls,
 * only GetJpushRegistationID pushes a value, a string.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of JPushHelper: its public members.</summary>
public class JPushHelperWrap
{
	public static void Register(LuaState L)
	{
		// Singleton<JPushHelper> is named as the base of the class table that the registrations
		// below fill in.
		L.BeginClass(typeof(JPushHelper), typeof(Singleton<JPushHelper>));
		L.RegFunction("GetInstance", GetInstance);
		L.RegFunction("Free", Free);
		L.RegFunction("InitJpush", InitJpush);
		L.RegFunction("StopJpush", StopJpush);
		L.RegFunction("ResumeJpush", ResumeJpush);
		L.RegFunction("GetJpushRegistationID", GetJpushRegistationID);
		L.RegFunction("SetJpushTag", SetJpushTag);
		L.RegFunction("SetJpushAlias", SetJpushAlias);
		L.RegFunction("SetJpushPushTime", SetJpushPushTime);
		L.RegFunction("New", _CreateJPushHelper);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateJPushHelper(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			JPushHelper o = new JPushHelper();
			// New constructs a fresh JPushHelper on every call rather than going through
			// GetInstance.
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetInstance(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			JPushHelper o = JPushHelper.GetInstance();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Free(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			// Free is static, so it takes no slots. It is called as JPushHelper.Free() with no
			// receiver.
			JPushHelper.Free();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int InitJpush(IntPtr L)
	{
		try
		{
			// One slot is required: the helper alone, since InitJpush has no parameters.
			ToLua.CheckArgsCount(L, 1);
			JPushHelper obj = (JPushHelper)ToLua.CheckObject(L, 1, typeof(JPushHelper));
			obj.InitJpush();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int StopJpush(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			JPushHelper obj = (JPushHelper)ToLua.CheckObject(L, 1, typeof(JPushHelper));
			obj.StopJpush();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ResumeJpush(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			JPushHelper obj = (JPushHelper)ToLua.CheckObject(L, 1, typeof(JPushHelper));
			obj.ResumeJpush();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetJpushRegistationID(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			JPushHelper obj = (JPushHelper)ToLua.CheckObject(L, 1, typeof(JPushHelper));
			string o = obj.GetJpushRegistationID();
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetJpushTag(IntPtr L)
	{
		try
		{
			// Two slots are required: the helper and the tag string. A non-string in slot 2 raises
			// a Lua error.
			ToLua.CheckArgsCount(L, 2);
			JPushHelper obj = (JPushHelper)ToLua.CheckObject(L, 1, typeof(JPushHelper));
			string arg0 = ToLua.CheckString(L, 2);
			obj.SetJpushTag(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetJpushAlias(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			JPushHelper obj = (JPushHelper)ToLua.CheckObject(L, 1, typeof(JPushHelper));
			string arg0 = ToLua.CheckString(L, 2);
			// This has the same shape as SetJpushTag and passes slot 2 to SetJpushAlias.
			obj.SetJpushAlias(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetJpushPushTime(IntPtr L)
	{
		try
		{
			// Four slots are required: the helper, then three strings handed to SetJpushPushTime
			// in stack order, starting with slot 2.
			ToLua.CheckArgsCount(L, 4);
			JPushHelper obj = (JPushHelper)ToLua.CheckObject(L, 1, typeof(JPushHelper));
			string arg0 = ToLua.CheckString(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			string arg2 = ToLua.CheckString(L, 4);
			obj.SetJpushPushTime(arg0, arg1, arg2);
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
		// The System.Type is pushed without an argument check, so extra slots are ignored.
		ToLua.Push(L, typeof(JPushHelper));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		object obj = ToLua.ToObject(L, 1);
		// When slot 1 holds no object, nil is pushed instead of a string.
		if (obj != null) LuaDLL.lua_pushstring(L, obj.ToString());
		else LuaDLL.lua_pushnil(L);
		return 1;
	}
}
