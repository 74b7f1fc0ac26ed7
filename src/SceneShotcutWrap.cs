/*
 * Makes SceneShotcut reachable from Lua through tolua. Register builds the class table, and each
 * static callback takes its arguments off the Lua stack, calls the C# member and returns how many
 * values it pushed back. Lua sees none of these names until Register has run.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of SceneShotcut: its public members.</summary>
public class SceneShotcutWrap
{
	public static void Register(LuaState L)
	{
		// Naming Singleton<SceneShotcut> as the base chains this table to that binding, so members
		// registered there are also found on SceneShotcut objects.
		L.BeginClass(typeof(SceneShotcut), typeof(Singleton<SceneShotcut>));
		L.RegFunction("GetInstance", GetInstance);
		L.RegFunction("ShowShotCut", ShowShotCut);
		L.RegFunction("OnLoadSceneSuccess", OnLoadSceneSuccess);
		L.RegFunction("New", _CreateSceneShotcut);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegVar("shotcut", get_shotcut, set_shotcut);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	/// <summary>
	/// The attribute lets ahead-of-time builds hand this static method to native Lua as a C
	/// function pointer.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateSceneShotcut(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			// New calls the constructor directly instead of going through GetInstance.
			SceneShotcut o = new SceneShotcut();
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
			SceneShotcut o = SceneShotcut.GetInstance();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ShowShotCut(IntPtr L)
	{
		try
		{
			// Index 1 is the receiver, so Lua calls this with colon syntax plus five values. Any
			// other count raises a Lua error.
			ToLua.CheckArgsCount(L, 6);
			SceneShotcut obj = (SceneShotcut)ToLua.CheckObject(L, 1, typeof(SceneShotcut));
			string arg0 = ToLua.CheckString(L, 2);
			UnityEngine.Vector3 arg1 = ToLua.ToVector3(L, 3);
			// The number arrives as a double and the cast truncates toward zero: 3.9 becomes 3 and
			// -3.9 becomes -3.
			int arg2 = (int)LuaDLL.luaL_checknumber(L, 4);
			int arg3 = (int)LuaDLL.luaL_checknumber(L, 5);
			LuaInterface.LuaFunction arg4 = ToLua.CheckLuaFunction(L, 6);
			obj.ShowShotCut(arg0, arg1, arg2, arg3, arg4);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnLoadSceneSuccess(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			SceneShotcut obj = (SceneShotcut)ToLua.CheckObject(L, 1, typeof(SceneShotcut));
			obj.OnLoadSceneSuccess();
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
		ToLua.Push(L, typeof(SceneShotcut));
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

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_shotcut(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			SceneShotcut obj = (SceneShotcut)o;
			ToLua.Push(L, obj.shotcut);
			return 1;
		}
		catch (Exception e)
		{
			// With nil at index 1, o stays null, the cast yields null and reading shotcut throws.
			// The message is then replaced with a nil-index error; otherwise the exception's own
			// text is kept.
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index shotcut on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_shotcut(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			SceneShotcut obj = (SceneShotcut)o;
			obj.shotcut = (UnityEngine.Texture2D)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.Texture2D));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index shotcut on a nil value" : e.Message);
		}
	}
}
