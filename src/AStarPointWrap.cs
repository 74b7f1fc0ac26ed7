/*
 * Lets Lua create AStarPoint values and read their coordinates. Register declares the class and
 * its members. Each static callback takes its arguments from the Lua stack, calls AStarPoint and
 * returns how many results it pushed.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of AStarPoint: its public members.</summary>
public class AStarPointWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(AStarPoint), null);
		L.RegFunction("New", _CreateAStarPoint);
		L.RegFunction("__tostring", Lua_ToString);
		// A null setter leaves x and y read-only from Lua.
		L.RegVar("x", get_x, null);
		L.RegVar("y", get_y, null);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateAStarPoint(IntPtr L)
	{
		try
		{
			// New is overloaded by stack size: no arguments uses the default constructor, two uses
			// AStarPoint(int, int), and any other count raises the error at the end.
			int count = LuaDLL.lua_gettop(L);
			if (count == 0)
			{
				AStarPoint o = new AStarPoint();
				ToLua.Push(L, (object)o);
				return 1;
			}
			else if (count == 2)
			{
				// Each double is truncated toward zero, so New(3.9, -1.5) builds the point (3,
				// -1).
				int arg0 = (int)LuaDLL.luaL_checknumber(L, 1);
				int arg1 = (int)LuaDLL.luaL_checknumber(L, 2);
				AStarPoint o = new AStarPoint(arg0, arg1);
				ToLua.Push(L, (object)o);
				return 1;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: AStarPoint.New");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(AStarPoint));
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
	static int get_x(IntPtr L)
	{
		object o = null;
		try
		{
			// A nil receiver leaves o null, so the field read throws and the catch reports the
			// nil-index text; a receiver of another type fails the cast and keeps its own message.
			o = ToLua.ToObject(L, 1);
			AStarPoint obj = (AStarPoint)o;
			LuaDLL.lua_pushinteger(L, obj.x);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index x on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_y(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			AStarPoint obj = (AStarPoint)o;
			LuaDLL.lua_pushinteger(L, obj.y);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index y on a nil value" : e.Message);
		}
	}
}
