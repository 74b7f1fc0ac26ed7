/*
 * Exposes HttpManager to Lua through ToLua, so a script can configure a request and start it. It
 * can set the URL, method, timeout, retry count, parameters, file paths and a Lua callback, then
 * call AsyncHttpGetRequest, AsyncHttpRequest or StartToUploadFile. Each callback checks the exact
 * argument count, self at index 1 included, type-checks the remaining arguments and forwards them
 * to the C# method of the same name. Only the getters push a result. Failures become Lua errors
 * through toluaL_exception.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of HttpManager: its public members.</summary>
public class HttpManagerWrap
{
	public static void Register(LuaState L)
	{
		// The base type is object, so the Lua class inherits no C# members; New, __tostring and
		// GetClassType are registered alongside the request methods.
		L.BeginClass(typeof(HttpManager), typeof(object));
		L.RegFunction("SetConnectTimeOut", SetConnectTimeOut);
		L.RegFunction("SetUrl", SetUrl);
		L.RegFunction("SetRetryCount", SetRetryCount);
		L.RegFunction("GetUrl", GetUrl);
		L.RegFunction("SetIsPost", SetIsPost);
		L.RegFunction("GetIsPost", GetIsPost);
		L.RegFunction("SetCallBackFunc", SetCallBackFunc);
		L.RegFunction("SetLoadPriority", SetLoadPriority);
		L.RegFunction("SetParams", SetParams);
		L.RegFunction("SetWriteFileMode", SetWriteFileMode);
		L.RegFunction("SetDownloadPath", SetDownloadPath);
		L.RegFunction("SetContentType", SetContentType);
		L.RegFunction("SetUpLoadPath", SetUpLoadPath);
		L.RegFunction("AsyncHttpGetRequest", AsyncHttpGetRequest);
		L.RegFunction("AsyncHttpRequest", AsyncHttpRequest);
		L.RegFunction("SetUploadFilePath", SetUploadFilePath);
		L.RegFunction("GetUploadFilePathByKey", GetUploadFilePathByKey);
		L.RegFunction("StartToUploadFile", StartToUploadFile);
		// New builds a fresh HttpManager on each call, and PushObject hands Lua a reference to it.
		L.RegFunction("New", _CreateHttpManager);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateHttpManager(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			HttpManager o = new HttpManager();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetConnectTimeOut(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			HttpManager obj = (HttpManager)ToLua.CheckObject(L, 1, typeof(HttpManager));
			// Lua numbers are truncated to int, so 2.9 becomes 2; the retry count and load
			// priority are converted the same way.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.SetConnectTimeOut(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetUrl(IntPtr L)
	{
		try
		{
			// A call such as http:SetUrl(u) passes self and the URL, which is why the count is 2.
			ToLua.CheckArgsCount(L, 2);
			HttpManager obj = (HttpManager)ToLua.CheckObject(L, 1, typeof(HttpManager));
			string arg0 = ToLua.CheckString(L, 2);
			obj.SetUrl(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetRetryCount(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			HttpManager obj = (HttpManager)ToLua.CheckObject(L, 1, typeof(HttpManager));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.SetRetryCount(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetUrl(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			HttpManager obj = (HttpManager)ToLua.CheckObject(L, 1, typeof(HttpManager));
			string o = obj.GetUrl();
			// Pushes the URL returned by GetUrl as a Lua string.
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetIsPost(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			HttpManager obj = (HttpManager)ToLua.CheckObject(L, 1, typeof(HttpManager));
			// Reads a Lua boolean at index 2; SetWriteFileMode reads its flag the same way.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.SetIsPost(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetIsPost(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			HttpManager obj = (HttpManager)ToLua.CheckObject(L, 1, typeof(HttpManager));
			bool o = obj.GetIsPost();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetCallBackFunc(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			HttpManager obj = (HttpManager)ToLua.CheckObject(L, 1, typeof(HttpManager));
			// The argument is checked as a Lua function and passed on as a LuaFunction reference.
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			obj.SetCallBackFunc(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetLoadPriority(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			HttpManager obj = (HttpManager)ToLua.CheckObject(L, 1, typeof(HttpManager));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.SetLoadPriority(arg0);
			return 0;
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
			// Three arguments, self and two strings, forwarded in the order given.
			ToLua.CheckArgsCount(L, 3);
			HttpManager obj = (HttpManager)ToLua.CheckObject(L, 1, typeof(HttpManager));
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
	static int SetWriteFileMode(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			HttpManager obj = (HttpManager)ToLua.CheckObject(L, 1, typeof(HttpManager));
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.SetWriteFileMode(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetDownloadPath(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			HttpManager obj = (HttpManager)ToLua.CheckObject(L, 1, typeof(HttpManager));
			string arg0 = ToLua.CheckString(L, 2);
			obj.SetDownloadPath(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetContentType(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			HttpManager obj = (HttpManager)ToLua.CheckObject(L, 1, typeof(HttpManager));
			string arg0 = ToLua.CheckString(L, 2);
			obj.SetContentType(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetUpLoadPath(IntPtr L)
	{
		try
		{
			// Same three-argument shape as SetParams: both strings are checked and passed on in
			// order.
			ToLua.CheckArgsCount(L, 3);
			HttpManager obj = (HttpManager)ToLua.CheckObject(L, 1, typeof(HttpManager));
			string arg0 = ToLua.CheckString(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			obj.SetUpLoadPath(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int AsyncHttpGetRequest(IntPtr L)
	{
		try
		{
			// Only self is accepted, and nothing is pushed back, so this call returns no result to
			// Lua.
			ToLua.CheckArgsCount(L, 1);
			HttpManager obj = (HttpManager)ToLua.CheckObject(L, 1, typeof(HttpManager));
			obj.AsyncHttpGetRequest();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int AsyncHttpRequest(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// Same shape as AsyncHttpGetRequest, but it calls AsyncHttpRequest.
			HttpManager obj = (HttpManager)ToLua.CheckObject(L, 1, typeof(HttpManager));
			obj.AsyncHttpRequest();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetUploadFilePath(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			HttpManager obj = (HttpManager)ToLua.CheckObject(L, 1, typeof(HttpManager));
			string arg0 = ToLua.CheckString(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			obj.SetUploadFilePath(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetUploadFilePathByKey(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			HttpManager obj = (HttpManager)ToLua.CheckObject(L, 1, typeof(HttpManager));
			string arg0 = ToLua.CheckString(L, 2);
			// Looks up a path by the given string key and pushes it as a Lua string.
			string o = obj.GetUploadFilePathByKey(arg0);
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int StartToUploadFile(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			HttpManager obj = (HttpManager)ToLua.CheckObject(L, 1, typeof(HttpManager));
			// Takes only self and returns nothing to Lua.
			obj.StartToUploadFile();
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
		// Pushes the System.Type, so Lua code can identify the bound class.
		ToLua.Push(L, typeof(HttpManager));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		// Without a try block, a nil value at index 1 pushes nil and does not raise an error.
		object obj = ToLua.ToObject(L, 1);
		if (obj != null) LuaDLL.lua_pushstring(L, obj.ToString());
		else LuaDLL.lua_pushnil(L);
		return 1;
	}
}
