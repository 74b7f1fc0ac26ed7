/*
 * Exposes the ModelRotateHelp component to Lua: the methods SetRotateSpeed and EnableRotate, the
 * fields mRotateSpeed and mSwitch, plus equality, __tostring and GetClassType. Method wrappers
 * require exactly self and one argument, and they check self's type with CheckObject. Field
 * accessors read self with ToObject and rely on the cast and the catch instead.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of ModelRotateHelp: its public members.</summary>
public class ModelRotateHelpWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(ModelRotateHelp), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("SetRotateSpeed", SetRotateSpeed);
		L.RegFunction("EnableRotate", EnableRotate);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegVar("mRotateSpeed", get_mRotateSpeed, set_mRotateSpeed);
		L.RegVar("mSwitch", get_mSwitch, set_mSwitch);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetRotateSpeed(IntPtr L)
	{
		try
		{
			// Lua calls obj:SetRotateSpeed(v), which puts obj in slot 1 and v in slot 2, so
			// exactly two arguments are required.
			ToLua.CheckArgsCount(L, 2);
			ModelRotateHelp obj = (ModelRotateHelp)ToLua.CheckObject(L, 1, typeof(ModelRotateHelp));
			// The Lua double is narrowed to float before it reaches SetRotateSpeed.
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.SetRotateSpeed(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int EnableRotate(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ModelRotateHelp obj = (ModelRotateHelp)ToLua.CheckObject(L, 1, typeof(ModelRotateHelp));
			// luaL_checkboolean raises a Lua error for a non-boolean in slot 2 before EnableRotate
			// runs.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.EnableRotate(arg0);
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
		ToLua.Push(L, typeof(ModelRotateHelp));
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
	static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// Both operands are compared with UnityEngine.Object's == operator, which treats a
			// destroyed object as equal to null. An operand that is not a UnityEngine.Object fails
			// the cast and becomes a Lua error.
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
	static int get_mRotateSpeed(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			ModelRotateHelp obj = (ModelRotateHelp)o;
			// The field is read directly, not through any method.
			LuaDLL.lua_pushnumber(L, obj.mRotateSpeed);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mRotateSpeed on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mRotateSpeed(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			ModelRotateHelp obj = (ModelRotateHelp)o;
			// Assigns the field directly; SetRotateSpeed is not called.
			obj.mRotateSpeed = (float)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mRotateSpeed on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mSwitch(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			ModelRotateHelp obj = (ModelRotateHelp)o;
			LuaDLL.lua_pushboolean(L, obj.mSwitch);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mSwitch on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mSwitch(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			ModelRotateHelp obj = (ModelRotateHelp)o;
			// Assigns the field directly; EnableRotate is not called.
			obj.mSwitch = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mSwitch on a nil value" : e.Message);
		}
	}
}
