/*
 * Binds CookieManager to Lua: Register declares Singleton<CookieManager> as its base and lists the
 * two instance accessors, the three cookie writers, the path query, a constructor, string
 * conversion and the static m_state field. Instance methods expect the manager in slot 1, so Lua
 * calls them with colon syntax. Most callbacks turn exceptions into Lua errors through
 * toluaL_exception.
 */
using System;
using LuaInterface;
using CookieManagerSpace;

public class CookieManagerSpace_CookieManagerWrap
{
	/// <summary>
	/// Cached type that GetClassType pushes back to Lua.
	/// </summary>
	static Type classType = typeof(CookieManager);

	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(CookieManager), typeof(Singleton<CookieManager>), null);
		L.RegFunction("GetInstance", GetInstance);
		L.RegFunction("sharedCookieManager", sharedCookieManager);
		L.RegFunction("CreateCookie", CreateCookie);
		L.RegFunction("WriteAllCookie", WriteAllCookie);
		L.RegFunction("WriteSingleCookie", WriteSingleCookie);
		L.RegFunction("GetCookiePath", GetCookiePath);
		L.RegFunction("New", _CreateCookieManagerSpace_CookieManager);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegVar("m_state", get_m_state, set_m_state);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateCookieManagerSpace_CookieManager(IntPtr L)
	{
		try
		{
			// New accepts only an empty argument list and builds with the public constructor
			// rather than through GetInstance; any argument raises the ctor error.
			int count = LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				CookieManager obj = new CookieManager();
				ToLua.PushObject(L, obj);
				return 1;
			}

			return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: CookieManagerSpace.CookieManager.New");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetInstance(IntPtr L)
	{
		try
		{
			// The static accessors take no slots, and the result is pushed as a plain object.
			ToLua.CheckArgsCount(L, 0);
			CookieManager manager = CookieManager.GetInstance();
			ToLua.PushObject(L, manager);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int sharedCookieManager(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			CookieManager manager = CookieManager.sharedCookieManager();
			ToLua.PushObject(L, manager);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int CreateCookie(IntPtr L)
	{
		try
		{
			// Three slots: the manager, a name and a value; the boolean from CreateCookie is the
			// single result.
			ToLua.CheckArgsCount(L, 3);
			CookieManager obj = (CookieManager)ToLua.CheckObject(L, 1, typeof(CookieManager));
			string cookieName = ToLua.CheckString(L, 2);
			string md5Value = ToLua.CheckString(L, 3);
			bool result = obj.CreateCookie(cookieName, md5Value);
			LuaDLL.lua_pushboolean(L, result);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int WriteAllCookie(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			CookieManager obj = (CookieManager)ToLua.CheckObject(L, 1, typeof(CookieManager));
			// The whole '|'-separated record string arrives as one Lua string.
			string cookie = ToLua.CheckString(L, 2);
			obj.WriteAllCookie(cookie);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int WriteSingleCookie(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			CookieManager obj = (CookieManager)ToLua.CheckObject(L, 1, typeof(CookieManager));
			string cookieName = ToLua.CheckString(L, 2);
			string cloudValue = ToLua.CheckString(L, 3);
			string localValue = ToLua.CheckString(L, 4);
			obj.WriteSingleCookie(cookieName, cloudValue, localValue);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetCookiePath(IntPtr L)
	{
		try
		{
			// The count is 1 because the manager itself must be passed.
			ToLua.CheckArgsCount(L, 1);
			CookieManager obj = (CookieManager)ToLua.CheckObject(L, 1, typeof(CookieManager));
			string path = obj.GetCookiePath();
			LuaDLL.lua_pushstring(L, path);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		// A nil first slot gives a nil result rather than an error.
		object target = ToLua.ToObject(L, 1);

		if (target != null)
		{
			LuaDLL.lua_pushstring(L, target.ToString());
		}
		else
		{
			LuaDLL.lua_pushnil(L);
		}

		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_m_state(IntPtr L)
	{
		// The state handle is handed to Lua as light userdata, an opaque pointer that Lua cannot
		// inspect.
		LuaDLL.lua_pushlightuserdata(L, CookieManager.m_state);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_m_state(IntPtr L)
	{
		try
		{
			// The assigned value is read from slot 2. lua_touserdata gives a zero pointer for
			// anything that is not userdata, and that zero pointer then replaces the stored
			// handle.
			IntPtr state = LuaDLL.lua_touserdata(L, 2);
			CookieManager.m_state = state;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}
}
