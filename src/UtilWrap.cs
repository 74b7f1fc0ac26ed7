/*
 * Publishes Util's static functions under the name Util, so that Lua scripts build the same
 * resource paths, download URLs and checksums as C#. Each callback validates its argument count
 * and types from the Lua stack, calls the Util method of the same name and pushes its result. It
 * returns the count of values it pushed, and any exception goes through toluaL_exception.
 * GetHTTPDownloadPath alone picks between its two calls by counting arguments.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of Util (static functions): its public members.</summary>
public class UtilWrap
{
	public static void Register(LuaState L)
	{
		// This is a static library with no class and no New, so its functions are called as
		// Util.Name(...) without an instance.
		L.BeginStaticLibs("Util");
		L.RegFunction("SetUICameraDebug", SetUICameraDebug);
		// Lua may call this again to re-read the two roots, and the path functions call it
		// themselves while the roots are still unset.
		L.RegFunction("Initpath", Initpath);
		L.RegFunction("SetNoBackupFlag", SetNoBackupFlag);
		L.RegFunction("SetParams", SetParams);
		L.RegFunction("ClearUrlCache", ClearUrlCache);
		L.RegFunction("GetPlatformBundleTexture", GetPlatformBundleTexture);
		L.RegFunction("NormalizePath", NormalizePath);
		L.RegFunction("GetWritablePath", GetWritablePath);
		L.RegFunction("GetReadOnlyPath", GetReadOnlyPath);
		L.RegFunction("GetReadablePath", GetReadablePath);
		L.RegFunction("GetDownStreamPath", GetDownStreamPath);
		L.RegFunction("GetDownWritablePath", GetDownWritablePath);
		L.RegFunction("GetDownReadOnlyPath", GetDownReadOnlyPath);
		L.RegFunction("GetAssetPath", GetAssetPath);
		L.RegFunction("GetHTTPDownloadPath", GetHTTPDownloadPath);
		L.RegFunction("MD5Buffer", MD5Buffer);
		L.RegFunction("MD5Stream", MD5Stream);
		L.EndStaticLibs();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetUICameraDebug(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// The argument must be a boolean.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 1);
			Util.SetUICameraDebug(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Initpath(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			Util.Initpath();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetNoBackupFlag(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			Util.SetNoBackupFlag();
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
			ToLua.CheckArgsCount(L, 0);
			Util.SetParams();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ClearUrlCache(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			// Call this after an update has written files, so that cached StreamingAssets URLs are
			// not reused.
			Util.ClearUrlCache();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetPlatformBundleTexture(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			string arg0 = ToLua.CheckString(L, 1);
			string arg1 = ToLua.CheckString(L, 2);
			// Util returns null when the bundle or the texture is missing, and that null result is
			// what Lua receives.
			UnityEngine.Texture o = Util.GetPlatformBundleTexture(arg0, arg1);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int NormalizePath(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string arg0 = ToLua.CheckString(L, 1);
			string o = Util.NormalizePath(arg0);
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetWritablePath(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string arg0 = ToLua.CheckString(L, 1);
			// The root is the persistent data folder, so the result can name a file that does not
			// exist yet.
			string o = Util.GetWritablePath(arg0);
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetReadOnlyPath(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string arg0 = ToLua.CheckString(L, 1);
			string o = Util.GetReadOnlyPath(arg0);
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetReadablePath(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string arg0 = ToLua.CheckString(L, 1);
			// The disk is checked on each call: the writable copy wins when it exists, otherwise
			// the StreamingAssets path is returned even if that file is absent too.
			string o = Util.GetReadablePath(arg0);
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetDownStreamPath(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string arg0 = ToLua.CheckString(L, 1);
			string o = Util.GetDownStreamPath(arg0);
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetDownWritablePath(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string arg0 = ToLua.CheckString(L, 1);
			string o = Util.GetDownWritablePath(arg0);
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetDownReadOnlyPath(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string arg0 = ToLua.CheckString(L, 1);
			string o = Util.GetDownReadOnlyPath(arg0);
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetAssetPath(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string arg0 = ToLua.CheckString(L, 1);
			string o = Util.GetAssetPath(arg0);
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetHTTPDownloadPath(IntPtr L)
	{
		try
		{
			// The argument count picks the call: two arguments use the main root, and a third,
			// boolean argument can ask for the backup root.
			int count = LuaDLL.lua_gettop(L);
			if (count == 2)
			{
				string arg0 = ToLua.CheckString(L, 1);
				// Lua numbers are doubles and the cast truncates, so a version of 7.9 would become
				// 7 in the URL.
				int arg1 = (int)LuaDLL.luaL_checknumber(L, 2);
				string o = Util.GetHTTPDownloadPath(arg0, arg1);
				LuaDLL.lua_pushstring(L, o);
				return 1;
			}
			else if (count == 3)
			{
				string arg0 = ToLua.CheckString(L, 1);
				int arg1 = (int)LuaDLL.luaL_checknumber(L, 2);
				// True selects res_root_bak when it is set; false, or an empty backup, keeps
				// res_root.
				bool arg2 = LuaDLL.luaL_checkboolean(L, 3);
				string o = Util.GetHTTPDownloadPath(arg0, arg1, arg2);
				LuaDLL.lua_pushstring(L, o);
				return 1;
			}
			// Any other count, such as one or four arguments, raises a Lua error naming the
			// method.
			return LuaDLL.luaL_throw(L, "invalid arguments to method: Util.GetHTTPDownloadPath");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int MD5Buffer(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// The Lua argument is converted to a byte array before hashing.
			byte[] arg0 = ToLua.CheckNumberArray<byte>(L, 1);
			string o = Util.MD5Buffer(arg0);
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int MD5Stream(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// This needs a C# Stream object already held by Lua, and the hash reads it through
			// CommonProxy.MD5Stream.
			System.IO.Stream arg0 = (System.IO.Stream)ToLua.CheckObject(L, 1, typeof(System.IO.Stream));
			string o = Util.MD5Stream(arg0);
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
