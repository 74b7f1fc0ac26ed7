/*
 * Exposes FxStickMode to Lua through ToLua. Register declares the class, its methods and three
 * read/write properties. Each static callback reads its arguments off the Lua stack, calls the
 * matching C# member and pushes any result. Every callback returns the number of values it pushed,
 * and a thrown exception becomes a Lua error through toluaL_exception, so C# failures surface in
 * the calling script. Instance callbacks find self at stack index 1, so a Lua call such as
 * fx:Reset() counts as one argument.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of FxStickMode: its public members.</summary>
public class FxStickModeWrap
{
	public static void Register(LuaState L)
	{
		// Declares the Lua class with object as its base; every RegFunction and RegVar between
		// this call and EndClass is attached to that class, so EndClass has to come last.
		L.BeginClass(typeof(FxStickMode), typeof(object));
		L.RegFunction("Set", Set);
		L.RegFunction("Clone", Clone);
		L.RegFunction("Reset", Reset);
		// New maps to _CreateFxStickMode, so Lua builds an instance with FxStickMode.New() and no
		// arguments.
		L.RegFunction("New", _CreateFxStickMode);
		L.RegFunction("__tostring", Lua_ToString);
		// Each RegVar pairs a getter and a setter callback, so Mode, BoneName and Offset are read
		// and assigned like fields from Lua.
		L.RegVar("Mode", get_Mode, set_Mode);
		L.RegVar("BoneName", get_BoneName, set_BoneName);
		L.RegVar("Offset", get_Offset, set_Offset);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateFxStickMode(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			FxStickMode o = new FxStickMode();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Set(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			FxStickMode obj = (FxStickMode)ToLua.CheckObject(L, 1, typeof(FxStickMode));
			// The mode arrives as a Lua number, is truncated to int and is then cast to the enum,
			// so 2.7 becomes 2; C# does not check that the value names a TStickMode member.
			FxStickMode.TStickMode arg0 = (FxStickMode.TStickMode)(int)LuaDLL.luaL_checknumber(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			UnityEngine.Vector3 arg2 = ToLua.ToVector3(L, 4);
			obj.Set(arg0, arg1, arg2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Clone(IntPtr L)
	{
		try
		{
			// Two arguments, self and another FxStickMode, both type-checked and then passed to
			// obj.Clone; nothing is pushed back.
			ToLua.CheckArgsCount(L, 2);
			FxStickMode obj = (FxStickMode)ToLua.CheckObject(L, 1, typeof(FxStickMode));
			FxStickMode arg0 = (FxStickMode)ToLua.CheckObject(L, 2, typeof(FxStickMode));
			obj.Clone(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Reset(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			FxStickMode obj = (FxStickMode)ToLua.CheckObject(L, 1, typeof(FxStickMode));
			obj.Reset();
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
		ToLua.Push(L, typeof(FxStickMode));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		// No try block here: a nil or non-object value at index 1 pushes nil instead of raising an
		// error.
		object obj = ToLua.ToObject(L, 1);
		if (obj != null) LuaDLL.lua_pushstring(L, obj.ToString());
		else LuaDLL.lua_pushnil(L);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Mode(IntPtr L)
	{
		// o is declared outside the try so the catch can tell a nil self from other failures.
		// ToObject gives null for nil, the cast of null succeeds, and reading obj.Mode then
		// throws, which is reported as indexing a nil value; a value of the wrong type fails the
		// cast instead and reports the exception message.
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			FxStickMode obj = (FxStickMode)o;
			ToLua.Push(L, obj.Mode);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index Mode on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_Mode(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			FxStickMode obj = (FxStickMode)o;
			// Same number-to-enum conversion as in Set: the value is truncated and not
			// range-checked.
			obj.Mode = (FxStickMode.TStickMode)(int)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index Mode on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_BoneName(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			FxStickMode obj = (FxStickMode)o;
			LuaDLL.lua_pushstring(L, obj.BoneName);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index BoneName on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_BoneName(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			FxStickMode obj = (FxStickMode)o;
			// Unlike the getters, the new value is type-checked, so a non-string raises an error
			// that reports the exception message.
			obj.BoneName = ToLua.CheckString(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index BoneName on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Offset(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			FxStickMode obj = (FxStickMode)o;
			ToLua.Push(L, obj.Offset);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index Offset on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_Offset(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			FxStickMode obj = (FxStickMode)o;
			obj.Offset = ToLua.ToVector3(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index Offset on a nil value" : e.Message);
		}
	}
}
