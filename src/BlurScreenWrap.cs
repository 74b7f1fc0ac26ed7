/*
 * Exposes BlurScreen to Lua with the tolua callback pattern: two static capture functions, a
 * constructor, __tostring and GetClassType, all registered with object as the base type.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of BlurScreen: its public members.</summary>
public class BlurScreenWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(BlurScreen), typeof(object));
		L.RegFunction("GrepScene", GrepScene);
		L.RegFunction("GrepSceneAndUI", GrepSceneAndUI);
		L.RegFunction("New", _CreateBlurScreen);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateBlurScreen(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			BlurScreen o = new BlurScreen();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GrepScene(IntPtr L)
	{
		try
		{
			// A static call has no instance slot, so the three arguments sit at stack indices 1 to
			// 3. The first and third are truncated to int and the second is narrowed to float.
			ToLua.CheckArgsCount(L, 3);
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
			float arg1 = (float)LuaDLL.luaL_checknumber(L, 2);
			int arg2 = (int)LuaDLL.luaL_checknumber(L, 3);
			UITexture o = BlurScreen.GrepScene(arg0, arg1, arg2);
			// The UITexture goes back through ToLua.Push rather than PushObject, and one value is
			// returned.
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GrepSceneAndUI(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
			float arg1 = (float)LuaDLL.luaL_checknumber(L, 2);
			int arg2 = (int)LuaDLL.luaL_checknumber(L, 3);
			// Same argument layout and return as GrepScene; only the BlurScreen method called
			// differs.
			UITexture o = BlurScreen.GrepSceneAndUI(arg0, arg1, arg2);
			ToLua.Push(L, o);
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
		ToLua.Push(L, typeof(BlurScreen));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		object obj = ToLua.ToObject(L, 1);
		if (obj != null) LuaDLL.lua_pushstring(L, obj.ToString());
		else LuaDLL.lua_pushnil(L);
		return 1;
	}
}
