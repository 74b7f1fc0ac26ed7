/*
 * Exposes CameraFacingBillboard to Lua through tolua. Register opens a class entry derived from
 * MonoBehaviour and binds equality, string conversion and a type query. Each binding is a callback
 * that reads its arguments from the Lua stack and returns how many results it pushed.
 */
using System;
using LuaInterface;

public class CameraFacingBillboardWrap
{
	static Type classType = typeof(CameraFacingBillboard);

	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(CameraFacingBillboard), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", Lua_ToString);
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
	static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object left = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object right = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// Uses Unity's overloaded Object equality, so a destroyed component compares equal to
			// nil.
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
}
