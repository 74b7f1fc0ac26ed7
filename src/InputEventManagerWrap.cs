/*
 * Exposes InputEventManager to Lua. It binds instance queries that return a Vector3 or a bool, an
 * OnUpdate step that takes a float, and seven fields, onClick through onSlide, that each hold a
 * Lua function. RegVar ties each field to a getter and setter pair, so Lua reads and assigns them
 * as plain fields while the work goes through the get_ and set_ callbacks. Those accessors read
 * slot 1 and then cast it, and they report a null object and an object of the wrong type with
 * different error messages. The methods check the count, read the slots, call the C# member and
 * push the result.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of InputEventManager: its public members.</summary>
public class InputEventManagerWrap
{
	public static void Register(LuaState L)
	{
		// Singleton<InputEventManager> is named as the base of this class table.
		L.BeginClass(typeof(InputEventManager), typeof(Singleton<InputEventManager>));
		L.RegFunction("GetInstance", GetInstance);
		L.RegFunction("getTouchPos", getTouchPos);
		L.RegFunction("OnUpdate", OnUpdate);
		L.RegFunction("GetHitTerrianPos", GetHitTerrianPos);
		L.RegFunction("GetNearnestAvailablePos", GetNearnestAvailablePos);
		L.RegFunction("IsCanReach", IsCanReach);
		L.RegFunction("GetAcceleration", GetAcceleration);
		L.RegFunction("New", _CreateInputEventManager);
		L.RegFunction("__tostring", Lua_ToString);
		// RegVar pairs a getter and a setter under one name. Writing mgr.onClick = f in Lua runs
		// set_onClick, and reading mgr.onClick runs get_onClick.
		L.RegVar("onClick", get_onClick, set_onClick);
		L.RegVar("onPress", get_onPress, set_onPress);
		L.RegVar("onRelease", get_onRelease, set_onRelease);
		L.RegVar("onDrag", get_onDrag, set_onDrag);
		L.RegVar("onDragStart", get_onDragStart, set_onDragStart);
		L.RegVar("onDragEnd", get_onDragEnd, set_onDragEnd);
		L.RegVar("onSlide", get_onSlide, set_onSlide);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateInputEventManager(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			InputEventManager o = new InputEventManager();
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
			InputEventManager o = InputEventManager.GetInstance();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getTouchPos(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			InputEventManager obj = (InputEventManager)ToLua.CheckObject(L, 1, typeof(InputEventManager));
			// getTouchPos takes no parameters, so the count of 1 is the manager alone.
			UnityEngine.Vector3 o = obj.getTouchPos();
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnUpdate(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			InputEventManager obj = (InputEventManager)ToLua.CheckObject(L, 1, typeof(InputEventManager));
			// The number in slot 2 is narrowed from double to float before OnUpdate receives it.
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.OnUpdate(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetHitTerrianPos(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			InputEventManager obj = (InputEventManager)ToLua.CheckObject(L, 1, typeof(InputEventManager));
			// Slot 2 is converted to a Vector3 with ToVector3. The Vector3 that comes back is
			// pushed as the one result.
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			UnityEngine.Vector3 o = obj.GetHitTerrianPos(arg0);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetNearnestAvailablePos(IntPtr L)
	{
		try
		{
			// Three slots are required: the manager and two Vector3 values, passed to
			// GetNearnestAvailablePos in stack order.
			ToLua.CheckArgsCount(L, 3);
			InputEventManager obj = (InputEventManager)ToLua.CheckObject(L, 1, typeof(InputEventManager));
			UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
			UnityEngine.Vector3 arg1 = ToLua.ToVector3(L, 3);
			UnityEngine.Vector3 o = obj.GetNearnestAvailablePos(arg0, arg1);
			ToLua.Push(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int IsCanReach(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			InputEventManager obj = (InputEventManager)ToLua.CheckObject(L, 1, typeof(InputEventManager));
			// IsCanReach takes nothing beyond the manager and yields one boolean.
			bool o = obj.IsCanReach();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetAcceleration(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			InputEventManager obj = (InputEventManager)ToLua.CheckObject(L, 1, typeof(InputEventManager));
			UnityEngine.Vector3 o = obj.GetAcceleration();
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
		ToLua.Push(L, typeof(InputEventManager));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		object obj = ToLua.ToObject(L, 1);
		// When slot 1 holds no object, nil is pushed instead of a string.
		if (obj != null) LuaDLL.lua_pushstring(L, obj.ToString());
		else LuaDLL.lua_pushnil(L);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_onClick(IntPtr L)
	{
		// o is declared outside the try so that the catch can tell a nil receiver from other
		// failures.
		object o = null;
		try
		{
			// This read does not reject an object of the wrong type. The cast on the next line
			// does, with an InvalidCastException.
			o = ToLua.ToObject(L, 1);
			InputEventManager obj = (InputEventManager)o;
			// With a null receiver, this line throws a NullReferenceException, which the catch
			// reports as an index-on-nil error.
			ToLua.Push(L, obj.onClick);
			return 1;
		}
		catch (Exception e)
		{
			// Reading onClick on nil gives "attempt to index onClick on a nil value". A non-null
			// object of another type gives the cast exception's own message instead.
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index onClick on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_onClick(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			InputEventManager obj = (InputEventManager)o;
			// CheckLuaFunction reads slot 2, the value on the right of the assignment. If it
			// rejects that value, the error is raised before the assignment, so the field keeps
			// its previous function.
			obj.onClick = ToLua.CheckLuaFunction(L, 2);
			// Setters push nothing, so they return 0.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index onClick on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_onPress(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			InputEventManager obj = (InputEventManager)o;
			// This works like get_onClick but reads onPress. Only the field and the error text
			// differ.
			ToLua.Push(L, obj.onPress);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index onPress on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_onPress(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			InputEventManager obj = (InputEventManager)o;
			// slot 2 is stored into onPress. A rejected value leaves the old function in place.
			obj.onPress = ToLua.CheckLuaFunction(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index onPress on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_onRelease(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			InputEventManager obj = (InputEventManager)o;
			// The onRelease getter pushes the stored function, or fails with a message that names
			// onRelease.
			ToLua.Push(L, obj.onRelease);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index onRelease on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_onRelease(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			InputEventManager obj = (InputEventManager)o;
			// This writes onRelease from slot 2, and on a nil receiver it reports the onRelease
			// index error.
			obj.onRelease = ToLua.CheckLuaFunction(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index onRelease on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_onDrag(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			InputEventManager obj = (InputEventManager)o;
			// The onDrag getter follows the same null-versus-cast error split as the other
			// getters.
			ToLua.Push(L, obj.onDrag);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index onDrag on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_onDrag(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			InputEventManager obj = (InputEventManager)o;
			// Assigning onDrag from Lua lands here with the function in slot 2.
			obj.onDrag = ToLua.CheckLuaFunction(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index onDrag on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_onDragStart(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			InputEventManager obj = (InputEventManager)o;
			// The onDragStart getter pushes the field's current value as one result.
			ToLua.Push(L, obj.onDragStart);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index onDragStart on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_onDragStart(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			InputEventManager obj = (InputEventManager)o;
			// Slot 2 becomes the new onDragStart function once CheckLuaFunction accepts it.
			obj.onDragStart = ToLua.CheckLuaFunction(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index onDragStart on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_onDragEnd(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			InputEventManager obj = (InputEventManager)o;
			// The onDragEnd getter reports a nil receiver by naming onDragEnd in the error.
			ToLua.Push(L, obj.onDragEnd);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index onDragEnd on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_onDragEnd(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			InputEventManager obj = (InputEventManager)o;
			// This writes onDragEnd and, like every setter here, returns 0.
			obj.onDragEnd = ToLua.CheckLuaFunction(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index onDragEnd on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_onSlide(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			InputEventManager obj = (InputEventManager)o;
			// The onSlide getter is the last accessor pair and behaves the same as onClick's.
			ToLua.Push(L, obj.onSlide);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index onSlide on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_onSlide(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			InputEventManager obj = (InputEventManager)o;
			// This stores slot 2 into onSlide. Errors name onSlide when the receiver is nil.
			obj.onSlide = ToLua.CheckLuaFunction(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index onSlide on a nil value" : e.Message);
		}
	}
}
