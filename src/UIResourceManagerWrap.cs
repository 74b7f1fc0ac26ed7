/*
 * Exposes UIResourceManager to Lua through tolua. Register fills one class table with two instance
 * methods, the __eq and __tostring metamethods, and properties that each have a getter and, except
 * instance, a setter. Each callback reads its arguments from the Lua stack, calls the C# member
 * and pushes any result. Six properties are static, so their callbacks never take a target object;
 * the four instance properties take the target from stack slot 1. Every callback except
 * GetClassType and __tostring catches C# exceptions and hands them to toluaL_exception, which
 * turns them into Lua errors.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of UIResourceManager: its public members.</summary>
public class UIResourceManagerWrap
{
	public static void Register(LuaState L)
	{
		// BeginClass opens the table for UIResourceManager with MonoBehaviour named as its base.
		// Every RegFunction and RegVar up to EndClass is added to that table, so new entries must
		// stay between the two calls.
		L.BeginClass(typeof(UIResourceManager), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("PreLoadAtlas", PreLoadAtlas);
		L.RegFunction("ReleaseCachAtlas", ReleaseCachAtlas);
		// __eq and __tostring are Lua metamethod names, so == and tostring() on a
		// UIResourceManager in Lua reach op_Equality and Lua_ToString.
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegVar("ResCacheTime", get_ResCacheTime, set_ResCacheTime);
		L.RegVar("IconCacheTime", get_IconCacheTime, set_IconCacheTime);
		L.RegVar("PreloadCachTime", get_PreloadCachTime, set_PreloadCachTime);
		L.RegVar("AtlasRemoveRepeatrate", get_AtlasRemoveRepeatrate, set_AtlasRemoveRepeatrate);
		L.RegVar("ForceUnloadCnt", get_ForceUnloadCnt, set_ForceUnloadCnt);
		L.RegVar("AtlasMaxCache", get_AtlasMaxCache, set_AtlasMaxCache);
		L.RegVar("betterListTimeout", get_betterListTimeout, set_betterListTimeout);
		// instance is registered with a null setter, so Lua gets a getter for it and no setter
		// callback.
		L.RegVar("instance", get_instance, null);
		L.RegVar("loadPanelRefAtlas", get_loadPanelRefAtlas, set_loadPanelRefAtlas);
		L.RegVar("loadPanelRefIcon", get_loadPanelRefIcon, set_loadPanelRefIcon);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int PreLoadAtlas(IntPtr L)
	{
		try
		{
			// Exactly two stack values are required: the manager (self in a colon call) and the
			// atlas name. Any other count raises a Lua error before the method runs.
			ToLua.CheckArgsCount(L, 2);
			// CheckObject checks slot 1 against UIResourceManager before the cast is applied.
			UIResourceManager obj = (UIResourceManager)ToLua.CheckObject(L, 1, typeof(UIResourceManager));
			string arg0 = ToLua.CheckString(L, 2);
			obj.PreLoadAtlas(arg0);
			// Returns 0 because PreLoadAtlas pushes nothing back to Lua.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ReleaseCachAtlas(IntPtr L)
	{
		try
		{
			// Only self is taken, so passing any argument to ReleaseCachAtlas makes the count
			// check fail.
			ToLua.CheckArgsCount(L, 1);
			UIResourceManager obj = (UIResourceManager)ToLua.CheckObject(L, 1, typeof(UIResourceManager));
			obj.ReleaseCachAtlas();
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
		ToLua.Push(L, typeof(UIResourceManager));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		// There is no try block here. When slot 1 yields no object, nil is pushed instead of an
		// error being raised.
		object obj = ToLua.ToObject(L, 1);
		if (obj != null) LuaDLL.lua_pushstring(L, obj.ToString());
		else LuaDLL.lua_pushnil(L);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// Both sides are cast to UnityEngine.Object so that Unity's == overload is used, under
			// which a destroyed object compares equal to null. A value that is not a
			// UnityEngine.Object makes the cast throw, and the catch turns that into a Lua error.
			UnityEngine.Object a = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object b = (UnityEngine.Object)ToLua.ToObject(L, 2);
			LuaDLL.lua_pushboolean(L, a == b);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_ResCacheTime(IntPtr L)
	{
		try
		{
			// This is a static property, so the getter ignores the stack and pushes the class-wide
			// value as a Lua number.
			LuaDLL.lua_pushnumber(L, UIResourceManager.ResCacheTime);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_ResCacheTime(IntPtr L)
	{
		try
		{
			// Slot 2 holds the assigned value. It is stored as the double from luaL_checknumber
			// with no cast, so a value such as 1.5 is kept unchanged.
			UIResourceManager.ResCacheTime = LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_IconCacheTime(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushnumber(L, UIResourceManager.IconCacheTime);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_IconCacheTime(IntPtr L)
	{
		try
		{
			UIResourceManager.IconCacheTime = LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_PreloadCachTime(IntPtr L)
	{
		try
		{
			// lua_pushinteger matches the int that set_PreloadCachTime stores.
			LuaDLL.lua_pushinteger(L, UIResourceManager.PreloadCachTime);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_PreloadCachTime(IntPtr L)
	{
		try
		{
			// The (int) cast truncates toward zero, so 2.9 from Lua is stored as 2 and -2.9 is
			// stored as -2.
			UIResourceManager.PreloadCachTime = (int)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_AtlasRemoveRepeatrate(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushnumber(L, UIResourceManager.AtlasRemoveRepeatrate);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_AtlasRemoveRepeatrate(IntPtr L)
	{
		try
		{
			// The value is narrowed from double to float, so digits beyond float precision are
			// lost.
			UIResourceManager.AtlasRemoveRepeatrate = (float)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_ForceUnloadCnt(IntPtr L)
	{
		try
		{
			LuaDLL.lua_pushinteger(L, UIResourceManager.ForceUnloadCnt);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_ForceUnloadCnt(IntPtr L)
	{
		try
		{
			// The value is truncated toward zero like PreloadCachTime, so 3.99 becomes 3.
			UIResourceManager.ForceUnloadCnt = (int)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_AtlasMaxCache(IntPtr L)
	{
		// o is declared outside the try so the catch can tell whether slot 1 gave no object.
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UIResourceManager obj = (UIResourceManager)o;
			LuaDLL.lua_pushinteger(L, obj.AtlasMaxCache);
			return 1;
		}
		catch (Exception e)
		{
			// When slot 1 gave no object, the NullReferenceException text is replaced with the
			// Lua-style nil-index message. Otherwise, for example when a wrong-type object fails
			// the cast, the exception's own message is kept.
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index AtlasMaxCache on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_AtlasMaxCache(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UIResourceManager obj = (UIResourceManager)o;
			// This is an instance setter: slot 1 is the target manager and slot 2 is the value,
			// truncated to int.
			obj.AtlasMaxCache = (int)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index AtlasMaxCache on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_betterListTimeout(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UIResourceManager obj = (UIResourceManager)o;
			LuaDLL.lua_pushnumber(L, obj.betterListTimeout);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index betterListTimeout on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_betterListTimeout(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UIResourceManager obj = (UIResourceManager)o;
			// The value is narrowed to float before it is stored on this manager instance.
			obj.betterListTimeout = (float)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index betterListTimeout on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_instance(IntPtr L)
	{
		try
		{
			// The value is static and read-only here; it comes from the class, not from a stack
			// slot.
			ToLua.Push(L, UIResourceManager.instance);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_loadPanelRefAtlas(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UIResourceManager obj = (UIResourceManager)o;
			LuaDLL.lua_pushstring(L, obj.loadPanelRefAtlas);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index loadPanelRefAtlas on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_loadPanelRefAtlas(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UIResourceManager obj = (UIResourceManager)o;
			// obj is evaluated first, but the field is assigned only after CheckString returns. A
			// rejected slot 2 therefore leaves the old value in place.
			obj.loadPanelRefAtlas = ToLua.CheckString(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index loadPanelRefAtlas on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_loadPanelRefIcon(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UIResourceManager obj = (UIResourceManager)o;
			LuaDLL.lua_pushstring(L, obj.loadPanelRefIcon);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index loadPanelRefIcon on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_loadPanelRefIcon(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UIResourceManager obj = (UIResourceManager)o;
			// Assignment follows the same order as loadPanelRefAtlas: the string is read first,
			// and the field changes only if that read succeeds.
			obj.loadPanelRefIcon = ToLua.CheckString(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index loadPanelRefIcon on a nil value" : e.Message);
		}
	}
}
