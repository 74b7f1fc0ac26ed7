/*
 * Lets Lua create UploadFile objects and call their setup, upload and download methods. Register
 * binds each Lua name to a callback. Each method callback checks the exact argument count, takes
 * the instance as argument 1 and converts the rest from the stack. It then forwards them in the
 * same order and returns the count of values it pushed, which is 0 for the void calls.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of UploadFile: its public members.</summary>
public class UploadFileWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UploadFile), typeof(object));
		L.RegFunction("SetParams", SetParams);
		L.RegFunction("StartUploadFile", StartUploadFile);
		L.RegFunction("StartDownLoadFile", StartDownLoadFile);
		// Lua constructs an instance with UploadFile.New(), which takes no arguments.
		L.RegFunction("New", _CreateUploadFile);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateUploadFile(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			UploadFile o = new UploadFile();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetParams(IntPtr L)
	{
		try
		{
			// Three stack slots are needed: the instance plus the two strings.
			ToLua.CheckArgsCount(L, 3);
			UploadFile obj = (UploadFile)ToLua.CheckObject(L, 1, typeof(UploadFile));
			string arg0 = ToLua.CheckString(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			obj.SetParams(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int StartUploadFile(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			UploadFile obj = (UploadFile)ToLua.CheckObject(L, 1, typeof(UploadFile));
			string arg0 = ToLua.CheckString(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			// The fourth argument must be a Lua function, and it is passed on as a LuaFunction
			// handle.
			LuaInterface.LuaFunction arg2 = ToLua.CheckLuaFunction(L, 4);
			obj.StartUploadFile(arg0, arg1, arg2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int StartDownLoadFile(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			UploadFile obj = (UploadFile)ToLua.CheckObject(L, 1, typeof(UploadFile));
			string arg0 = ToLua.CheckString(L, 2);
			// Here the Lua function comes third, before the last string, which is a different
			// order from StartUploadFile.
			LuaInterface.LuaFunction arg1 = ToLua.CheckLuaFunction(L, 3);
			string arg2 = ToLua.CheckString(L, 4);
			obj.StartDownLoadFile(arg0, arg1, arg2);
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
		ToLua.Push(L, typeof(UploadFile));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		// When the object read from slot 1 is null, nil is pushed in place of a string.
		object obj = ToLua.ToObject(L, 1);
		if (obj != null) LuaDLL.lua_pushstring(L, obj.ToString());
		else LuaDLL.lua_pushnil(L);
		return 1;
	}
}
