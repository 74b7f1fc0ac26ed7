/*
 * Exposes the UIEventListener component to Lua scripts through the tolua runtime, so Lua code can
 * fetch a listener for a GameObject and read or assign its fifteen LuaFunction callback slots as
 * if they were plain fields. Register must run against a LuaState before any Lua script touches
 * the class, because it binds each Lua-side name to one of the static callbacks below. Every
 * callback receives the raw Lua state pointer, reads its arguments from stack slots 1 and up,
 * pushes any results, and returns how many values it left for Lua. Exceptions never cross back
 * into native Lua as .NET exceptions; they are turned into Lua errors through
 * LuaDLL.toluaL_exception.
 */
using System;
using LuaInterface;

public class UIEventListenerWrap
{
	/// <summary>
	/// Builds the Lua-side class table for UIEventListener; each RegFunction/RegVar call must sit
	/// between BeginClass and EndClass to land in that table.
	/// </summary>
	public static void Register(LuaState L)
	{
		// Passing MonoBehaviour as the base type links this class to the MonoBehaviour binding, so
		// Lua lookups can fall back to base-class members.
		L.BeginClass(typeof(UIEventListener), typeof(UnityEngine.MonoBehaviour));
		// Lua calls this as UIEventListener.Get(gameObject); the stack-based wrapper is bound
		// rather than the C# method itself.
		L.RegFunction("Get", Get);
		// __eq is the Lua metamethod consulted for ==, so comparing two listener userdata in Lua
		// routes through op_Equality instead of raw identity.
		L.RegFunction("__eq", op_Equality);
		// __tostring makes Lua's tostring() and print() show the object's C# ToString text.
		L.RegFunction("__tostring", Lua_ToString);
		// Each RegVar pairs a getter and a setter so that reading listener.on_submit in Lua calls
		// the getter and assigning it calls the setter; the same pattern repeats for all fifteen
		// callback fields below.
		L.RegVar("on_submit", get_on_submit, set_on_submit);
		L.RegVar("on_click", get_on_click, set_on_click);
		L.RegVar("on_doubleClick", get_on_doubleClick, set_on_doubleClick);
		L.RegVar("on_hover", get_on_hover, set_on_hover);
		L.RegVar("on_press", get_on_press, set_on_press);
		L.RegVar("on_select", get_on_select, set_on_select);
		L.RegVar("on_scroll", get_on_scroll, set_on_scroll);
		L.RegVar("on_dragStart", get_on_dragStart, set_on_dragStart);
		L.RegVar("on_drag", get_on_drag, set_on_drag);
		L.RegVar("on_dragOver", get_on_dragOver, set_on_dragOver);
		L.RegVar("on_dragOut", get_on_dragOut, set_on_dragOut);
		L.RegVar("on_dragEnd", get_on_dragEnd, set_on_dragEnd);
		L.RegVar("on_drop", get_on_drop, set_on_drop);
		L.RegVar("on_key", get_on_key, set_on_key);
		L.RegVar("on_tooltip", get_on_tooltip, set_on_tooltip);
		// Lets Lua obtain the System.Type object for UIEventListener itself.
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	/// <summary>
	/// Cached once so GetClassType pushes the same Type instance on every call.
	/// </summary>
	static Type classType = typeof(UIEventListener);

	/// <summary>
	/// The attribute marks the method as a LuaCSFunction that native Lua code can call back into,
	/// which ahead-of-time compiled platforms require for static callbacks handed to native code.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetClassType(IntPtr L)
    {
        // Pushes one value and reports 1, so Lua receives exactly the Type as the call's result.
        ToLua.Push(L, classType);
        return 1;
    }

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Get(IntPtr L)
	{
		try
		{
			// Rejects calls with anything other than exactly one argument before any work is done.
			ToLua.CheckArgsCount(L, 1);
			// Raises a Lua-side argument error if slot 1 is not a GameObject, rather than letting
			// a bad cast surface later.
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.GameObject));
			// Whatever UIEventListener.Get returns is pushed unchanged, so Lua gets back a
			// userdata wrapping that component.
			UIEventListener o = UIEventListener.Get(arg0);
			ToLua.Push(L, o);
			return 1;
		}
		catch(Exception e)
		{
			// Converts any C# exception into a Lua error; the returned count is what the Lua
			// runtime expects from an erroring C function.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// Both operands are read untyped and cast to UnityEngine.Object, so a non-Unity value
			// on either side throws InvalidCastException and becomes a Lua error.
			UnityEngine.Object arg0 = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// Uses UnityEngine.Object's overloaded == rather than reference equality, so a
			// destroyed Unity object compares equal to null here.
			bool o = arg0 == arg1;
			// The result goes back to Lua as a real boolean, which is what the __eq metamethod
			// must yield.
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		// No try block here: ToObject's result is only null-checked, and a nil or unmapped
		// argument yields a Lua nil instead of an error.
		object obj = ToLua.ToObject(L, 1);

		if(obj != null)
        {
            // Calls the object's own virtual ToString, so the text depends on the runtime type of
            // the wrapped object.
            LuaDLL.lua_pushstring(L, obj.ToString());
        }
		else
        {
            LuaDLL.lua_pushnil(L);
        }
        
		return 1;
	}

	/// <summary>
	/// Getter pattern shared by all fifteen get_ methods: slot 1 is the listener, the field's
	/// current LuaFunction is pushed, and 1 is returned as the result count.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_on_submit(IntPtr L)
	{
		// Declared outside the try so the catch block can tell whether the receiver was resolved
		// at all.
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			// A null obj passes this cast as null, and the failure shows up on the next line as a
			// NullReferenceException; a wrong type instead throws InvalidCastException right here.
			UIEventListener o = (UIEventListener)obj;
			LuaFunction ret = o.on_submit;
			// The stored LuaFunction is pushed as-is, so Lua reads back the same function it
			// assigned through the setter.
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			// When obj is null the message mimics Lua's own indexing error; e.g. reading on_submit
			// from a nil value reports "attempt to index on_submit on a nil value", while a
			// wrong-typed receiver reports the exception's own message.
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_submit on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_on_click(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			// Same shape as get_on_submit; only the field and the error text differ.
			LuaFunction ret = o.on_click;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_click on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_on_doubleClick(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			LuaFunction ret = o.on_doubleClick;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_doubleClick on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_on_hover(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			LuaFunction ret = o.on_hover;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_hover on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_on_press(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			LuaFunction ret = o.on_press;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_press on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_on_select(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			LuaFunction ret = o.on_select;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_select on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_on_scroll(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			// Same shape as get_on_submit, reading on_scroll.
			LuaFunction ret = o.on_scroll;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_scroll on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_on_dragStart(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			LuaFunction ret = o.on_dragStart;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_dragStart on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_on_drag(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			LuaFunction ret = o.on_drag;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_drag on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_on_dragOver(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			LuaFunction ret = o.on_dragOver;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_dragOver on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_on_dragOut(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			LuaFunction ret = o.on_dragOut;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_dragOut on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_on_dragEnd(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			LuaFunction ret = o.on_dragEnd;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_dragEnd on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_on_drop(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			LuaFunction ret = o.on_drop;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_drop on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_on_key(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			LuaFunction ret = o.on_key;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_key on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_on_tooltip(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			// Last getter; like the others it performs no type check beyond the cast on the
			// previous line.
			LuaFunction ret = o.on_tooltip;
			ToLua.Push(L, ret);
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_tooltip on a nil value" : e.Message);
		}
	}
	
	/// <summary>
	/// Setter pattern shared by all fifteen set_ methods: slot 1 is the listener, slot 2 is the new
	/// callback, and nothing is pushed back.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_on_submit(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			// Slot 2 is validated as a Lua function before the field is touched, so a bad argument
			// leaves the previous callback in place.
			LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			// The wrapped LuaFunction is stored directly on the component, replacing any earlier
			// value rather than adding to it.
			o.on_submit = arg0;
			// Returning 0 tells Lua the assignment produced no values.
			return 0;
		}
		catch(Exception e)
		{
			// The argument check runs before the field access, so with a nil receiver either
			// failure is reported with the nil-index message.
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_submit on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_on_click(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			// Same steps as set_on_submit, writing on_click.
			LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			o.on_click = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_click on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_on_doubleClick(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			o.on_doubleClick = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_doubleClick on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_on_hover(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			o.on_hover = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_hover on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_on_press(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			o.on_press = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_press on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_on_select(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			o.on_select = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_select on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_on_scroll(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			// Same steps as set_on_submit, writing on_scroll.
			LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			o.on_scroll = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_scroll on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_on_dragStart(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			o.on_dragStart = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_dragStart on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_on_drag(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			o.on_drag = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_drag on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_on_dragOver(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			o.on_dragOver = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_dragOver on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_on_dragOut(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			o.on_dragOut = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_dragOut on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_on_dragEnd(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			o.on_dragEnd = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_dragEnd on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_on_drop(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			o.on_drop = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_drop on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_on_key(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			// Same validation as the other setters; slot 2 must be a Lua function.
			LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			o.on_key = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_key on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_on_tooltip(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			UIEventListener o = (UIEventListener)obj;
			LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			// Last setter; like the rest it replaces the stored callback outright and returns 0.
			o.on_tooltip = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index on_tooltip on a nil value" : e.Message);
		}
	}
}
