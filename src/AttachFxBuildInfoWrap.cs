/*
 * Exposes AttachFxBuildInfo to Lua as a set of readable and writable fields plus Reset. Every
 * getter reads the object from slot 1 and pushes one value. Every setter reads the object from
 * slot 1 and the new value from slot 2, and pushes nothing. Values cross in several forms: numbers
 * truncated to int and cast for FxType and FxWeight, doubles narrowed to float for the three
 * timing fields, booleans for the three flags, and objects for StickMode and SucCallBack.
 * AttachedFX.Create takes an instance of this type as its third argument, and
 * AttachedFX.mStaticBuildInfo holds one.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of AttachFxBuildInfo: its public members.</summary>
public class AttachFxBuildInfoWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(AttachFxBuildInfo), typeof(object));
		L.RegFunction("Reset", Reset);
		L.RegFunction("New", _CreateAttachFxBuildInfo);
		L.RegFunction("__tostring", Lua_ToString);
		// Each RegVar pairs a getter with a setter, so all eleven fields are both readable and
		// writable from Lua.
		L.RegVar("PSName", get_PSName, set_PSName);
		L.RegVar("StickMode", get_StickMode, set_StickMode);
		L.RegVar("FxType", get_FxType, set_FxType);
		L.RegVar("PlayDelay", get_PlayDelay, set_PlayDelay);
		L.RegVar("PlayForwardTime", get_PlayForwardTime, set_PlayForwardTime);
		L.RegVar("BreakTime", get_BreakTime, set_BreakTime);
		L.RegVar("FxWeight", get_FxWeight, set_FxWeight);
		L.RegVar("SucCallBack", get_SucCallBack, set_SucCallBack);
		L.RegVar("ForceCreate", get_ForceCreate, set_ForceCreate);
		L.RegVar("IgnoreCount", get_IgnoreCount, set_IgnoreCount);
		L.RegVar("IsMainRole", get_IsMainRole, set_IsMainRole);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateAttachFxBuildInfo(IntPtr L)
	{
		try
		{
			// New accepts no arguments; fields are set afterwards, one assignment at a time.
			ToLua.CheckArgsCount(L, 0);
			AttachFxBuildInfo o = new AttachFxBuildInfo();
			ToLua.PushObject(L, o);
			return 1;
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
			// Reset must be called with a colon so the instance lands in slot 1; any count other
			// than one fails here.
			ToLua.CheckArgsCount(L, 1);
			AttachFxBuildInfo obj = (AttachFxBuildInfo)ToLua.CheckObject(L, 1, typeof(AttachFxBuildInfo));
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
		ToLua.Push(L, typeof(AttachFxBuildInfo));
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
	static int get_PSName(IntPtr L)
	{
		object o = null;
		try
		{
			// For a nil receiver ToObject yields null and the cast of null succeeds, so the
			// failure is a NullReferenceException on the member read, which the catch replaces
			// with the nil-index text. A receiver of another type fails the cast instead and keeps
			// its own message. Every accessor below follows this pattern.
			o = ToLua.ToObject(L, 1);
			AttachFxBuildInfo obj = (AttachFxBuildInfo)o;
			LuaDLL.lua_pushstring(L, obj.PSName);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index PSName on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_PSName(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AttachFxBuildInfo obj = (AttachFxBuildInfo)o;
			// Lua passes the receiver first and the assigned value second, so each setter reads
			// the new value from slot 2.
			obj.PSName = ToLua.CheckString(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index PSName on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_StickMode(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AttachFxBuildInfo obj = (AttachFxBuildInfo)o;
			// StickMode is pushed with PushObject and read back with CheckObject against
			// typeof(FxStickMode). This route differs from FxType and FxWeight, whose setters read
			// a plain number.
			ToLua.PushObject(L, obj.StickMode);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index StickMode on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_StickMode(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AttachFxBuildInfo obj = (AttachFxBuildInfo)o;
			obj.StickMode = (FxStickMode)ToLua.CheckObject(L, 2, typeof(FxStickMode));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index StickMode on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_FxType(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AttachFxBuildInfo obj = (AttachFxBuildInfo)o;
			ToLua.Push(L, obj.FxType);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index FxType on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_FxType(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AttachFxBuildInfo obj = (AttachFxBuildInfo)o;
			// The number is truncated toward zero before the cast, so assigning 2.9 stores the
			// TAttachedFxType for 2, and -1.5 stores the one for -1.
			obj.FxType = (AttachedFX.TAttachedFxType)(int)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index FxType on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_PlayDelay(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AttachFxBuildInfo obj = (AttachFxBuildInfo)o;
			// The float is widened to double for Lua, so a stored 0.1f reads back as about
			// 0.100000001 rather than 0.1.
			LuaDLL.lua_pushnumber(L, obj.PlayDelay);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index PlayDelay on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_PlayDelay(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AttachFxBuildInfo obj = (AttachFxBuildInfo)o;
			// Narrowing to float keeps about seven significant digits, so assigning 1.23456789
			// stores roughly 1.2345679.
			obj.PlayDelay = (float)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index PlayDelay on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_PlayForwardTime(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AttachFxBuildInfo obj = (AttachFxBuildInfo)o;
			LuaDLL.lua_pushnumber(L, obj.PlayForwardTime);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index PlayForwardTime on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_PlayForwardTime(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AttachFxBuildInfo obj = (AttachFxBuildInfo)o;
			// Same double-to-float narrowing as PlayDelay.
			obj.PlayForwardTime = (float)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index PlayForwardTime on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_BreakTime(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AttachFxBuildInfo obj = (AttachFxBuildInfo)o;
			LuaDLL.lua_pushnumber(L, obj.BreakTime);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index BreakTime on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_BreakTime(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AttachFxBuildInfo obj = (AttachFxBuildInfo)o;
			// Same double-to-float narrowing as PlayDelay.
			obj.BreakTime = (float)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index BreakTime on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_FxWeight(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AttachFxBuildInfo obj = (AttachFxBuildInfo)o;
			// Read back through the general Push rather than the number push used by the timing
			// fields.
			ToLua.Push(L, obj.FxWeight);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index FxWeight on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_FxWeight(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AttachFxBuildInfo obj = (AttachFxBuildInfo)o;
			// Truncated like FxType, so assigning 1.5 stores the FxWeight for 1.
			obj.FxWeight = (FxWeight)(int)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index FxWeight on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_SucCallBack(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AttachFxBuildInfo obj = (AttachFxBuildInfo)o;
			ToLua.Push(L, obj.SucCallBack);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index SucCallBack on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_SucCallBack(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AttachFxBuildInfo obj = (AttachFxBuildInfo)o;
			// The callback arrives in slot 2 and is stored as the LuaFunction returned by
			// CheckLuaFunction.
			obj.SucCallBack = ToLua.CheckLuaFunction(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index SucCallBack on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_ForceCreate(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AttachFxBuildInfo obj = (AttachFxBuildInfo)o;
			// ForceCreate, IgnoreCount and IsMainRole travel as Lua booleans in both directions.
			LuaDLL.lua_pushboolean(L, obj.ForceCreate);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index ForceCreate on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_ForceCreate(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AttachFxBuildInfo obj = (AttachFxBuildInfo)o;
			// Slot 2 goes through luaL_checkboolean before it is stored.
			obj.ForceCreate = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index ForceCreate on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_IgnoreCount(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AttachFxBuildInfo obj = (AttachFxBuildInfo)o;
			LuaDLL.lua_pushboolean(L, obj.IgnoreCount);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index IgnoreCount on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_IgnoreCount(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AttachFxBuildInfo obj = (AttachFxBuildInfo)o;
			obj.IgnoreCount = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index IgnoreCount on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_IsMainRole(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AttachFxBuildInfo obj = (AttachFxBuildInfo)o;
			LuaDLL.lua_pushboolean(L, obj.IsMainRole);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index IsMainRole on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_IsMainRole(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AttachFxBuildInfo obj = (AttachFxBuildInfo)o;
			obj.IsMainRole = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index IsMainRole on a nil value" : e.Message);
		}
	}
}
