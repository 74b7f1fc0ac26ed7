/*
 * Binds MapInstance to Lua through tolua. Register maps Lua names to static callbacks, and each
 * callback unpacks the stack, calls the MapInstance member and pushes its result. FindWay,
 * SetBlock, IsBlock and SetObstructionAreaBlock each serve several C# overloads under one Lua
 * name. The callback picks the overload from lua_gettop, which counts the object itself. For
 * IsBlock it also checks the argument types. Two fields, resultPathList and m_v_original, are
 * exposed as read-write properties through get_/set_ pairs. Exceptions thrown inside a callback
 * are returned to Lua as Lua errors.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of MapInstance: its public members.</summary>
public class MapInstanceWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(MapInstance), typeof(Singleton<MapInstance>));
		L.RegFunction("GetInstance", GetInstance);
		L.RegFunction("SetMaxMapSize", SetMaxMapSize);
		L.RegFunction("CreateZoneInfo", CreateZoneInfo);
		L.RegFunction("FindWay", FindWay);
		L.RegFunction("IsStraightLine", IsStraightLine);
		L.RegFunction("FindStraightEnd", FindStraightEnd);
		L.RegFunction("getPath", getPath);
		L.RegFunction("SetBlock", SetBlock);
		L.RegFunction("SetGearBlock", SetGearBlock);
		L.RegFunction("IsBlock", IsBlock);
		L.RegFunction("IsSafeArea", IsSafeArea);
		L.RegFunction("IsObstructionArea", IsObstructionArea);
		L.RegFunction("SetObstructionAreaBlock", SetObstructionAreaBlock);
		L.RegFunction("setPrintMap", setPrintMap);
		L.RegFunction("getPathLength", getPathLength);
		L.RegFunction("canHitTerrain", canHitTerrain);
		// New builds a separate MapInstance with its constructor; it is not the object GetInstance
		// returns.
		L.RegFunction("New", _CreateMapInstance);
		L.RegFunction("__tostring", Lua_ToString);
		// RegVar pairs a getter with a setter, so reading or assigning obj.resultPathList in Lua
		// runs get_resultPathList or set_resultPathList.
		L.RegVar("resultPathList", get_resultPathList, set_resultPathList);
		L.RegVar("m_v_original", get_m_v_original, set_m_v_original);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateMapInstance(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			MapInstance o = new MapInstance();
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
			MapInstance o = MapInstance.GetInstance();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetMaxMapSize(IntPtr L)
	{
		try
		{
			// Three slots: self and two numbers. Each number is truncated toward zero, so 128.6
			// arrives as 128.
			ToLua.CheckArgsCount(L, 3);
			MapInstance obj = (MapInstance)ToLua.CheckObject(L, 1, typeof(MapInstance));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			obj.SetMaxMapSize(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int CreateZoneInfo(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			MapInstance obj = (MapInstance)ToLua.CheckObject(L, 1, typeof(MapInstance));
			// Index 2 must hold a C# byte[][] object; CheckObject verifies that type before
			// CreateZoneInfo runs.
			byte[][] arg0 = (byte[][])ToLua.CheckObject(L, 2, typeof(byte[][]));
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			int arg2 = (int)LuaDLL.luaL_checknumber(L, 4);
			obj.CreateZoneInfo(arg0, arg1, arg2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int FindWay(IntPtr L)
	{
		try
		{
			// The overload is chosen by count alone. Four values (self, two vectors and a number)
			// call the three-parameter FindWay, and five add a boolean for the four-parameter one.
			// For example, map:FindWay(a, b, 1.5) has a count of 4.
			int count = LuaDLL.lua_gettop(L);
			if (count == 4)
			{
				MapInstance obj = (MapInstance)ToLua.CheckObject(L, 1, typeof(MapInstance));
				UnityEngine.Vector2 arg0 = ToLua.ToVector2(L, 2);
				UnityEngine.Vector2 arg1 = ToLua.ToVector2(L, 3);
				float arg2 = (float)LuaDLL.luaL_checknumber(L, 4);
				bool o = obj.FindWay(arg0, arg1, arg2);
				LuaDLL.lua_pushboolean(L, o);
				return 1;
			}
			else if (count == 5)
			{
				MapInstance obj = (MapInstance)ToLua.CheckObject(L, 1, typeof(MapInstance));
				UnityEngine.Vector2 arg0 = ToLua.ToVector2(L, 2);
				UnityEngine.Vector2 arg1 = ToLua.ToVector2(L, 3);
				float arg2 = (float)LuaDLL.luaL_checknumber(L, 4);
				bool arg3 = LuaDLL.luaL_checkboolean(L, 5);
				bool o = obj.FindWay(arg0, arg1, arg2, arg3);
				LuaDLL.lua_pushboolean(L, o);
				return 1;
			}
			// Any other count, such as 3 or 6, raises a Lua error naming the method.
			return LuaDLL.luaL_throw(L, "invalid arguments to method: MapInstance.FindWay");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int IsStraightLine(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			MapInstance obj = (MapInstance)ToLua.CheckObject(L, 1, typeof(MapInstance));
			UnityEngine.Vector2 arg0 = ToLua.ToVector2(L, 2);
			UnityEngine.Vector2 arg1 = ToLua.ToVector2(L, 3);
			bool o = obj.IsStraightLine(arg0, arg1);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int FindStraightEnd(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			MapInstance obj = (MapInstance)ToLua.CheckObject(L, 1, typeof(MapInstance));
			UnityEngine.Vector2 arg0 = ToLua.ToVector2(L, 2);
			UnityEngine.Vector2 arg1 = ToLua.ToVector2(L, 3);
			float arg2 = (float)LuaDLL.luaL_checknumber(L, 4);
			UnityEngine.Vector2 o = obj.FindStraightEnd(arg0, arg1, arg2);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getPath(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			MapInstance obj = (MapInstance)ToLua.CheckObject(L, 1, typeof(MapInstance));
			// The whole AStarPoint[] is pushed as a single value; getPathLength is the separate
			// call that returns an int.
			AStarPoint[] o = obj.getPath();
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetBlock(IntPtr L)
	{
		try
		{
			// Counts 3, 4 and 6 select three SetBlock overloads. The first takes one Vector2 plus
			// a flag and returns a bool. The second takes two Vector2s plus a flag, and the third
			// four Vector2s plus a flag; both return nothing, so they give 0 Lua results. A call
			// with 5 values, such as three vectors and a flag, matches none and reaches the throw.
			int count = LuaDLL.lua_gettop(L);
			if (count == 3)
			{
				MapInstance obj = (MapInstance)ToLua.CheckObject(L, 1, typeof(MapInstance));
				UnityEngine.Vector2 arg0 = ToLua.ToVector2(L, 2);
				bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
				bool o = obj.SetBlock(arg0, arg1);
				LuaDLL.lua_pushboolean(L, o);
				return 1;
			}
			else if (count == 4)
			{
				MapInstance obj = (MapInstance)ToLua.CheckObject(L, 1, typeof(MapInstance));
				UnityEngine.Vector2 arg0 = ToLua.ToVector2(L, 2);
				UnityEngine.Vector2 arg1 = ToLua.ToVector2(L, 3);
				bool arg2 = LuaDLL.luaL_checkboolean(L, 4);
				obj.SetBlock(arg0, arg1, arg2);
				return 0;
			}
			else if (count == 6)
			{
				MapInstance obj = (MapInstance)ToLua.CheckObject(L, 1, typeof(MapInstance));
				UnityEngine.Vector2 arg0 = ToLua.ToVector2(L, 2);
				UnityEngine.Vector2 arg1 = ToLua.ToVector2(L, 3);
				UnityEngine.Vector2 arg2 = ToLua.ToVector2(L, 4);
				UnityEngine.Vector2 arg3 = ToLua.ToVector2(L, 5);
				bool arg4 = LuaDLL.luaL_checkboolean(L, 6);
				obj.SetBlock(arg0, arg1, arg2, arg3, arg4);
				return 0;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: MapInstance.SetBlock");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetGearBlock(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			MapInstance obj = (MapInstance)ToLua.CheckObject(L, 1, typeof(MapInstance));
			UnityEngine.Vector2 arg0 = ToLua.ToVector2(L, 2);
			bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
			bool o = obj.SetGearBlock(arg0, arg1);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int IsBlock(IntPtr L)
	{
		try
		{
			// A count of 2 runs the single-Vector2 overload. A count of 3 is ambiguous, so types
			// decide: (self, Vector2, bool) is tried first, then (self, int, int). For example,
			// map:IsBlock(10, 20) fails the Vector2 slot of the first check and passes the second.
			// A count-3 call matching neither falls through to the error below.
			int count = LuaDLL.lua_gettop(L);
			if (count == 2)
			{
				MapInstance obj = (MapInstance)ToLua.CheckObject(L, 1, typeof(MapInstance));
				UnityEngine.Vector2 arg0 = ToLua.ToVector2(L, 2);
				bool o = obj.IsBlock(arg0);
				LuaDLL.lua_pushboolean(L, o);
				return 1;
			}
			else if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(MapInstance), typeof(UnityEngine.Vector2), typeof(bool)))
			{
				MapInstance obj = (MapInstance)ToLua.CheckObject(L, 1, typeof(MapInstance));
				UnityEngine.Vector2 arg0 = ToLua.ToVector2(L, 2);
				bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
				bool o = obj.IsBlock(arg0, arg1);
				LuaDLL.lua_pushboolean(L, o);
				return 1;
			}
			else if (count == 3 && TypeChecker.CheckTypes(L, 1, typeof(MapInstance), typeof(int), typeof(int)))
			{
				MapInstance obj = (MapInstance)ToLua.CheckObject(L, 1, typeof(MapInstance));
				int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
				int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
				bool o = obj.IsBlock(arg0, arg1);
				LuaDLL.lua_pushboolean(L, o);
				return 1;
			}
			else if (count == 4)
			{
				MapInstance obj = (MapInstance)ToLua.CheckObject(L, 1, typeof(MapInstance));
				int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
				int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
				bool arg2 = LuaDLL.luaL_checkboolean(L, 4);
				bool o = obj.IsBlock(arg0, arg1, arg2);
				LuaDLL.lua_pushboolean(L, o);
				return 1;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: MapInstance.IsBlock");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int IsSafeArea(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			MapInstance obj = (MapInstance)ToLua.CheckObject(L, 1, typeof(MapInstance));
			UnityEngine.Vector2 arg0 = ToLua.ToVector2(L, 2);
			bool o = obj.IsSafeArea(arg0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int IsObstructionArea(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			MapInstance obj = (MapInstance)ToLua.CheckObject(L, 1, typeof(MapInstance));
			UnityEngine.Vector2 arg0 = ToLua.ToVector2(L, 2);
			bool o = obj.IsObstructionArea(arg0);
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetObstructionAreaBlock(IntPtr L)
	{
		try
		{
			// One value (self only) calls the parameterless overload, and two add a boolean; any
			// other count ends in the error below.
			int count = LuaDLL.lua_gettop(L);
			if (count == 1)
			{
				MapInstance obj = (MapInstance)ToLua.CheckObject(L, 1, typeof(MapInstance));
				obj.SetObstructionAreaBlock();
				return 0;
			}
			else if (count == 2)
			{
				MapInstance obj = (MapInstance)ToLua.CheckObject(L, 1, typeof(MapInstance));
				bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
				obj.SetObstructionAreaBlock(arg0);
				return 0;
			}
			return LuaDLL.luaL_throw(L, "invalid arguments to method: MapInstance.SetObstructionAreaBlock");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int setPrintMap(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			MapInstance obj = (MapInstance)ToLua.CheckObject(L, 1, typeof(MapInstance));
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.setPrintMap(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getPathLength(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			MapInstance obj = (MapInstance)ToLua.CheckObject(L, 1, typeof(MapInstance));
			int o = obj.getPathLength();
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int canHitTerrain(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			MapInstance obj = (MapInstance)ToLua.CheckObject(L, 1, typeof(MapInstance));
			// Both numbers are narrowed from double to float before canHitTerrain sees them.
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			float arg1 = (float)LuaDLL.luaL_checknumber(L, 3);
			bool o = obj.canHitTerrain(arg0, arg1);
			LuaDLL.lua_pushboolean(L, o);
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
		// Reads no arguments; pushes the System.Type object for MapInstance.
		ToLua.Push(L, typeof(MapInstance));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		// Backs tostring(obj); a null object at index 1 gives nil.
		object obj = ToLua.ToObject(L, 1);
		if (obj != null) LuaDLL.lua_pushstring(L, obj.ToString());
		else LuaDLL.lua_pushnil(L);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_resultPathList(IntPtr L)
	{
		// o is declared outside the try so the catch can tell a nil receiver from other failures.
		// When ToObject gives null, the field access throws, and Lua sees "attempt to index
		// resultPathList on a nil value" instead of the raw exception message.
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			// The cast is not checked beforehand. A non-null value of another type throws
			// InvalidCastException, and since o is not null, that message is passed through.
			MapInstance obj = (MapInstance)o;
			// The List<AStarPoint> is pushed with PushObject as an object value.
			ToLua.PushObject(L, obj.resultPathList);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index resultPathList on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_resultPathList(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			MapInstance obj = (MapInstance)o;
			// Setter convention: index 1 is the instance and index 2 the new value, which must
			// pass CheckObject as a List<AStarPoint>.
			obj.resultPathList = (System.Collections.Generic.List<AStarPoint>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<AStarPoint>));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index resultPathList on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_m_v_original(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			MapInstance obj = (MapInstance)o;
			// The byte[][] field goes through ToLua.Push, while resultPathList uses PushObject.
			ToLua.Push(L, obj.m_v_original);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index m_v_original on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_m_v_original(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			MapInstance obj = (MapInstance)o;
			// Index 2 must be a byte[][] object; the new array replaces the field's reference.
			obj.m_v_original = (byte[][])ToLua.CheckObject(L, 2, typeof(byte[][]));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index m_v_original on a nil value" : e.Message);
		}
	}
}
