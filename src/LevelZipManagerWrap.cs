/*
 * Exposes LevelZipManager to Lua through tolua. Register builds the class table, and each static
 * callback reads its arguments off the Lua stack, calls the matching LevelZipManager method and
 * pushes any result. Instance methods expect the object at stack index 1, which is what a Lua
 * colon call passes, so every count checked includes it. GetInstance and New take no arguments.
 * Every callback except GetClassType and Lua_ToString hands C# exceptions back to Lua through
 * toluaL_exception. The int each callback returns is the number of values it leaves for Lua.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of LevelZipManager: its public members.</summary>
public class LevelZipManagerWrap
{
	public static void Register(LuaState L)
	{
		// Singleton<LevelZipManager> is given as the base type, so members not registered here are
		// looked up on the base class's binding.
		L.BeginClass(typeof(LevelZipManager), typeof(Singleton<LevelZipManager>));
		L.RegFunction("GetInstance", GetInstance);
		L.RegFunction("SaveAvailableJson", SaveAvailableJson);
		L.RegFunction("SetLocalLevel", SetLocalLevel);
		L.RegFunction("SaveLocalPackInfo", SaveLocalPackInfo);
		L.RegFunction("GetLocalPackInfo", GetLocalPackInfo);
		L.RegFunction("GetAvailableZip", GetAvailableZip);
		L.RegFunction("DownloadLevelZip", DownloadLevelZip);
		L.RegFunction("ExtractZip", ExtractZip);
		L.RegFunction("GetUnzipBytes", GetUnzipBytes);
		L.RegFunction("GetByteDownloaded", GetByteDownloaded);
		L.RegFunction("StopZipFile", StopZipFile);
		// New runs the constructor and yields a fresh object, separate from whatever GetInstance
		// returns; Lua code that needs the shared one must call GetInstance.
		L.RegFunction("New", _CreateLevelZipManager);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateLevelZipManager(IntPtr L)
	{
		try
		{
			// Zero arguments, so this is called with a dot, as LevelZipManager.New(); a colon call
			// would pass a self value and fail this check.
			ToLua.CheckArgsCount(L, 0);
			LevelZipManager o = new LevelZipManager();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			// Any exception thrown inside the try block becomes a Lua error with the exception's
			// message, raised in Lua rather than unwinding through the native call.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetInstance(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			LevelZipManager o = LevelZipManager.GetInstance();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SaveAvailableJson(IntPtr L)
	{
		try
		{
			// Two slots: the LevelZipManager at index 1, as in obj:SaveAvailableJson(json), and a
			// LitJson.JsonData at index 2, whose type CheckObject verifies.
			ToLua.CheckArgsCount(L, 2);
			LevelZipManager obj = (LevelZipManager)ToLua.CheckObject(L, 1, typeof(LevelZipManager));
			LitJson.JsonData arg0 = (LitJson.JsonData)ToLua.CheckObject(L, 2, typeof(LitJson.JsonData));
			obj.SaveAvailableJson(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetLocalLevel(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			LevelZipManager obj = (LevelZipManager)ToLua.CheckObject(L, 1, typeof(LevelZipManager));
			// luaL_checknumber yields a double and the cast truncates toward zero, so 3.9 arrives
			// as 3 and -1.5 as -1.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.SetLocalLevel(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SaveLocalPackInfo(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			LevelZipManager obj = (LevelZipManager)ToLua.CheckObject(L, 1, typeof(LevelZipManager));
			string arg0 = ToLua.CheckString(L, 2);
			obj.SaveLocalPackInfo(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetLocalPackInfo(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			LevelZipManager obj = (LevelZipManager)ToLua.CheckObject(L, 1, typeof(LevelZipManager));
			string o = obj.GetLocalPackInfo();
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetAvailableZip(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			LevelZipManager obj = (LevelZipManager)ToLua.CheckObject(L, 1, typeof(LevelZipManager));
			// The Lua callback is wrapped as a LuaFunction and passed on; this wrapper returns
			// nothing to Lua, so any outcome can only come back through that callback.
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			obj.GetAvailableZip(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int DownloadLevelZip(IntPtr L)
	{
		try
		{
			// Four slots: self, two strings and a Lua function. The int that DownloadLevelZip
			// returns is the only Lua result.
			ToLua.CheckArgsCount(L, 4);
			LevelZipManager obj = (LevelZipManager)ToLua.CheckObject(L, 1, typeof(LevelZipManager));
			string arg0 = ToLua.CheckString(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			LuaInterface.LuaFunction arg2 = ToLua.CheckLuaFunction(L, 4);
			int o = obj.DownloadLevelZip(arg0, arg1, arg2);
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ExtractZip(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			LevelZipManager obj = (LevelZipManager)ToLua.CheckObject(L, 1, typeof(LevelZipManager));
			// Index 2 must be convertible by CheckStringArray to a string[]; it goes to ExtractZip
			// together with the callback from index 3.
			string[] arg0 = ToLua.CheckStringArray(L, 2);
			LuaInterface.LuaFunction arg1 = ToLua.CheckLuaFunction(L, 3);
			int o = obj.ExtractZip(arg0, arg1);
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetUnzipBytes(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			LevelZipManager obj = (LevelZipManager)ToLua.CheckObject(L, 1, typeof(LevelZipManager));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			int o = obj.GetUnzipBytes(arg0);
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetByteDownloaded(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			LevelZipManager obj = (LevelZipManager)ToLua.CheckObject(L, 1, typeof(LevelZipManager));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			long o = obj.GetByteDownloaded(arg0);
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int StopZipFile(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			LevelZipManager obj = (LevelZipManager)ToLua.CheckObject(L, 1, typeof(LevelZipManager));
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.StopZipFile(arg0);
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
		// Reads no arguments and has no try block; Lua receives the System.Type object for
		// LevelZipManager.
		ToLua.Push(L, typeof(LevelZipManager));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		// Backs tostring(obj) in Lua. Index 1 is read without a type check, and a null object
		// yields nil instead of a string.
		object obj = ToLua.ToObject(L, 1);
		if (obj != null) LuaDLL.lua_pushstring(L, obj.ToString());
		else LuaDLL.lua_pushnil(L);
		return 1;
	}
}
