/*
 * Exposes IflytekVoiceHelper to Lua. Register fills a class table and maps each Lua name to a
 * static callback. Each callback reads its arguments from the Lua stack, calls the matching C#
 * member, pushes any result and returns how many values it pushed. Instance calls expect the
 * helper in slot 1, where Lua's colon syntax puts it, so obj:VoiceStart(f, g) arrives as three
 * slots. A C# exception is passed to toluaL_exception and comes back to Lua as an error instead of
 * escaping the callback.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of IflytekVoiceHelper: its public members.</summary>
public class IflytekVoiceHelperWrap
{
	public static void Register(LuaState L)
	{
		// The class table is registered with Singleton<IflytekVoiceHelper> as its base. Every
		// RegFunction call between here and EndClass adds a name to this table.
		L.BeginClass(typeof(IflytekVoiceHelper), typeof(Singleton<IflytekVoiceHelper>));
		L.RegFunction("GetInstance", GetInstance);
		L.RegFunction("VoiceSetPath", VoiceSetPath);
		L.RegFunction("VoiceStart", VoiceStart);
		L.RegFunction("VoiceStop", VoiceStop);
		L.RegFunction("VoiceCancel", VoiceCancel);
		// New runs the parameterless constructor on every call. GetInstance instead returns
		// whatever the singleton accessor gives.
		L.RegFunction("New", _CreateIflytekVoiceHelper);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateIflytekVoiceHelper(IntPtr L)
	{
		try
		{
			// The constructor takes no arguments, so any slot passed to New raises an
			// argument-count error.
			ToLua.CheckArgsCount(L, 0);
			IflytekVoiceHelper o = new IflytekVoiceHelper();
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
			IflytekVoiceHelper o = IflytekVoiceHelper.GetInstance();
			ToLua.PushObject(L, o);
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
			// CheckObject raises a Lua error when slot 1 is not an IflytekVoiceHelper, so
			// VoiceSetPath is never reached with a wrong receiver.
			IflytekVoiceHelper obj = (IflytekVoiceHelper)ToLua.CheckObject(L, 1, typeof(IflytekVoiceHelper));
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
			// Three slots are required: the helper plus two Lua functions. A count of two or four
			// raises a Lua error before VoiceStart runs.
			ToLua.CheckArgsCount(L, 3);
			IflytekVoiceHelper obj = (IflytekVoiceHelper)ToLua.CheckObject(L, 1, typeof(IflytekVoiceHelper));
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			LuaInterface.LuaFunction arg1 = ToLua.CheckLuaFunction(L, 3);
			bool o = obj.VoiceStart(arg0, arg1);
			// The boolean from VoiceStart becomes the single Lua return value.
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
			IflytekVoiceHelper obj = (IflytekVoiceHelper)ToLua.CheckObject(L, 1, typeof(IflytekVoiceHelper));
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
			IflytekVoiceHelper obj = (IflytekVoiceHelper)ToLua.CheckObject(L, 1, typeof(IflytekVoiceHelper));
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
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(IflytekVoiceHelper));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		object obj = ToLua.ToObject(L, 1);
		// When slot 1 holds no object, __tostring yields nil instead of a string.
		if (obj != null) LuaDLL.lua_pushstring(L, obj.ToString());
		else LuaDLL.lua_pushnil(L);
		return 1;
	}
}
