/*
 * Binds CharacterShadow to Lua: Register lists four methods, equality, string conversion and two
 * integer properties. Each callback checks its argument count, reads typed values from fixed stack
 * slots with slot 1 as the instance, calls the component and returns how many values it pushed.
 * Exceptions are turned into Lua errors by toluaL_exception rather than passed back into native
 * code. When the instance slot is nil, the property callbacks report a nil-index message.
 */
using System;
using LuaInterface;

public class CharacterShadowWrap
{
	static Type classType = typeof(CharacterShadow);

	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(CharacterShadow), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("CreateProjectShadow", CreateProjectShadow);
		L.RegFunction("SetActive", SetActive);
		L.RegFunction("SetTarget", SetTarget);
		L.RegFunction("SetArg", SetArg);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegVar("ShadowCullingMask", get_ShadowCullingMask, set_ShadowCullingMask);
		L.RegVar("ProjectIgnoreLayer", get_ProjectIgnoreLayer, set_ProjectIgnoreLayer);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int CreateProjectShadow(IntPtr L)
	{
		try
		{
			// The factory is static, so no instance slot is expected; the cast selects ToLua's
			// UnityEngine.Object push overload for the new shadow.
			ToLua.CheckArgsCount(L, 0);
			CharacterShadow shadow = CharacterShadow.CreateProjectShadow();
			ToLua.Push(L, (UnityEngine.Object)shadow);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetActive(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			CharacterShadow obj = (CharacterShadow)ToLua.CheckObject(L, 1, typeof(CharacterShadow));
			bool active = LuaDLL.luaL_checkboolean(L, 2);
			obj.SetActive(active);
			// Returns 0 because the call leaves no result on the Lua stack.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetTarget(IntPtr L)
	{
		try
		{
			// Four slots: the shadow, a ModelData, an offset vector and a number narrowed from
			// Lua's double to float.
			ToLua.CheckArgsCount(L, 4);
			CharacterShadow obj = (CharacterShadow)ToLua.CheckObject(L, 1, typeof(CharacterShadow));
			ModelData model = (ModelData)ToLua.CheckObject(L, 2, typeof(ModelData));
			UnityEngine.Vector3 offset = ToLua.ToVector3(L, 3);
			float value = (float)LuaDLL.luaL_checknumber(L, 4);
			obj.SetTarget(model, offset, value);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetArg(IntPtr L)
	{
		try
		{
			// Seven slots: the instance plus six values; the fourth value goes to an int, so a Lua
			// 2.7 becomes 2 and -2.7 becomes -2 by truncation toward zero.
			ToLua.CheckArgsCount(L, 7);
			CharacterShadow obj = (CharacterShadow)ToLua.CheckObject(L, 1, typeof(CharacterShadow));
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			float arg1 = (float)LuaDLL.luaL_checknumber(L, 3);
			float arg2 = (float)LuaDLL.luaL_checknumber(L, 4);
			int arg3 = (int)LuaDLL.luaL_checknumber(L, 5);
			float arg4 = (float)LuaDLL.luaL_checknumber(L, 6);
			float arg5 = (float)LuaDLL.luaL_checknumber(L, 7);
			obj.SetArg(arg0, arg1, arg2, arg3, arg4, arg5);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object left = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object right = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// Unity's overloaded comparison treats a destroyed component as equal to nil.
			bool same = left == right;
			LuaDLL.lua_pushboolean(L, same);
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
		// There is no argument check here; a nil first slot yields a nil result instead of an
		// error.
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
	static int get_ShadowCullingMask(IntPtr L)
	{
		// Declared outside the try so the catch can tell a nil instance (o still null, giving the
		// index message) from a wrong-typed one, where the failed cast reports its own message.
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			CharacterShadow obj = (CharacterShadow)o;
			int mask = obj.ShadowCullingMask;
			LuaDLL.lua_pushinteger(L, mask);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index ShadowCullingMask on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_ProjectIgnoreLayer(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			CharacterShadow obj = (CharacterShadow)o;
			int layer = obj.ProjectIgnoreLayer;
			LuaDLL.lua_pushinteger(L, layer);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index ProjectIgnoreLayer on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_ShadowCullingMask(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			CharacterShadow obj = (CharacterShadow)o;
			// The Lua number is truncated to int, so 5.9 stores 5.
			int mask = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.ShadowCullingMask = mask;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index ShadowCullingMask on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_ProjectIgnoreLayer(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			CharacterShadow obj = (CharacterShadow)o;
			// The layer gets the same truncation as the mask setter.
			int layer = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.ProjectIgnoreLayer = layer;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index ProjectIgnoreLayer on a nil value" : e.Message);
		}
	}
}
