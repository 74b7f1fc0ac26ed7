/*
 * Exposes ModelData.AnimCBObject to Lua through tolua: Register builds the type's Lua table with a
 * no-argument constructor, __tostring, GetClassType and five read/write fields, each backed by one
 * static callback below. Every callback gets the Lua state, reads its inputs from stack slots
 * (slot 1 is the object for field access), and returns how many values it pushed. Getters push one
 * value and setters none. Any exception goes to toluaL_exception; when slot 1 held nothing, the
 * message names the field being indexed on nil.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of ModelData.AnimCBObject: its public members.</summary>
public class ModelData_AnimCBObjectWrap
{
	public static void Register(LuaState L)
	{
		// Every RegFunction and RegVar between BeginClass and EndClass lands on this type's Lua
		// table, so new members must be registered inside this pair.
		L.BeginClass(typeof(ModelData.AnimCBObject), typeof(object));
		L.RegFunction("New", _CreateModelData_AnimCBObject);
		L.RegFunction("__tostring", Lua_ToString);
		// RegVar pairs a getter with a setter: reading obj.anim_name in Lua runs get_anim_name,
		// and assigning it runs set_anim_name.
		L.RegVar("anim_name", get_anim_name, set_anim_name);
		L.RegVar("anim_time", get_anim_time, set_anim_time);
		L.RegVar("anim_mode", get_anim_mode, set_anim_mode);
		L.RegVar("lua_callback", get_lua_callback, set_lua_callback);
		L.RegVar("key", get_key, set_key);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateModelData_AnimCBObject(IntPtr L)
	{
		try
		{
			// The constructor takes no arguments, so a call such as AnimCBObject.New(x) fails here
			// before any object is created.
			ToLua.CheckArgsCount(L, 0);
			ModelData.AnimCBObject o = new ModelData.AnimCBObject();
			ToLua.PushObject(L, o);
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
		ToLua.Push(L, typeof(ModelData.AnimCBObject));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		// ToObject does no type check, so any value in slot 1 is formatted with its own ToString,
		// and nil gives a Lua nil instead of an error.
		object obj = ToLua.ToObject(L, 1);
		if (obj != null) LuaDLL.lua_pushstring(L, obj.ToString());
		else LuaDLL.lua_pushnil(L);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_anim_name(IntPtr L)
	{
		object o = null;
		try
		{
			// o is assigned before the cast so the catch can tell the cases apart: a nil receiver
			// casts fine but throws on the field access, giving the nil-index message; a wrong
			// type fails the cast, and its own message is passed on.
			o = ToLua.ToObject(L, 1);
			ModelData.AnimCBObject obj = (ModelData.AnimCBObject)o;
			LuaDLL.lua_pushstring(L, obj.anim_name);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index anim_name on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_anim_name(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			ModelData.AnimCBObject obj = (ModelData.AnimCBObject)o;
			// Slot 2 goes through CheckString; setters return 0 because they push nothing back.
			obj.anim_name = ToLua.CheckString(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index anim_name on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_anim_time(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			ModelData.AnimCBObject obj = (ModelData.AnimCBObject)o;
			// The float field widens to a Lua number, so a value set as 0.1 reads back as
			// 0.100000001490116, the float's nearest double.
			LuaDLL.lua_pushnumber(L, obj.anim_time);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index anim_time on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_anim_time(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			ModelData.AnimCBObject obj = (ModelData.AnimCBObject)o;
			// Lua numbers are doubles and are narrowed to float here, so digits beyond about seven
			// significant places are lost.
			obj.anim_time = (float)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index anim_time on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_anim_mode(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			ModelData.AnimCBObject obj = (ModelData.AnimCBObject)o;
			// The getter pushes the enum through ToLua.Push, while the setter below accepts a
			// plain number.
			ToLua.Push(L, obj.anim_mode);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index anim_mode on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_anim_mode(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			ModelData.AnimCBObject obj = (ModelData.AnimCBObject)o;
			// The number is truncated to int and then cast to AnimCBMode with no range check: 2.9
			// becomes 2, and an int that matches no named member is stored as it is.
			obj.anim_mode = (ModelData.AnimCBMode)(int)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index anim_mode on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_lua_callback(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			ModelData.AnimCBObject obj = (ModelData.AnimCBObject)o;
			ToLua.Push(L, obj.lua_callback);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index lua_callback on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_lua_callback(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			ModelData.AnimCBObject obj = (ModelData.AnimCBObject)o;
			// CheckLuaFunction turns slot 2 into a LuaFunction, and the field then holds that
			// reference.
			obj.lua_callback = ToLua.CheckLuaFunction(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index lua_callback on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_key(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			ModelData.AnimCBObject obj = (ModelData.AnimCBObject)o;
			LuaDLL.lua_pushstring(L, obj.key);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index key on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_key(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			ModelData.AnimCBObject obj = (ModelData.AnimCBObject)o;
			// Handles strings the same way as anim_name, and both fields are read back with
			// lua_pushstring.
			obj.key = ToLua.CheckString(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index key on a nil value" : e.Message);
		}
	}
}
