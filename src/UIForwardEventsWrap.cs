/// <summary>
/// Exposes UIForwardEvents components to Lua scripts. Register declares the class with
/// MonoBehaviour as its base and binds Lua-visible names to the static callbacks below. Lua calls
/// each callback with a pointer to its state, and the callback reads its arguments from stack
/// slots, with slot 1 holding the component instance. Each callback returns how many values it
/// pushed back. The getters push the target GameObject or one of nine boolean flags, and the
/// setters write them. Every accessor catches exceptions and hands them to toluaL_exception, so
/// failures are reported to Lua as errors.
/// </summary>
public class UIForwardEventsWrap
{
	public UIForwardEventsWrap()
	{
	}

	/// <summary>
	/// Cached type handed back by GetClassType, so the typeof lookup is done once rather than on
	/// every call.
	/// </summary>
	private static System.Type classType = typeof(UIForwardEvents);

	public static void Register(LuaInterface.LuaState L)
	{
		// BeginClass opens the registration block that EndClass closes, and every RegFunction and
		// RegVar in between attaches to UIForwardEvents. Naming MonoBehaviour as the base lets Lua
		// reach the members registered for that base type.
		L.BeginClass(typeof(UIForwardEvents), typeof(UnityEngine.MonoBehaviour), null);
		// __eq and __tostring are Lua metamethods, so Lua's == and tostring() on these objects are
		// routed to op_Equality and Lua_ToString.
		L.RegFunction("__eq", new LuaInterface.LuaCSFunction(op_Equality));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(Lua_ToString));
		// Each RegVar pairs a getter and a setter under one field name. Reading w.onClick in Lua
		// calls get_onClick, and assigning w.onClick = true calls set_onClick with the instance in
		// slot 1 and true in slot 2.
		L.RegVar("target", new LuaInterface.LuaCSFunction(get_target), new LuaInterface.LuaCSFunction(set_target));
		L.RegVar("onHover", new LuaInterface.LuaCSFunction(get_onHover), new LuaInterface.LuaCSFunction(set_onHover));
		L.RegVar("onPress", new LuaInterface.LuaCSFunction(get_onPress), new LuaInterface.LuaCSFunction(set_onPress));
		L.RegVar("onClick", new LuaInterface.LuaCSFunction(get_onClick), new LuaInterface.LuaCSFunction(set_onClick));
		L.RegVar("onDoubleClick", new LuaInterface.LuaCSFunction(get_onDoubleClick), new LuaInterface.LuaCSFunction(set_onDoubleClick));
		L.RegVar("onSelect", new LuaInterface.LuaCSFunction(get_onSelect), new LuaInterface.LuaCSFunction(set_onSelect));
		L.RegVar("onDrag", new LuaInterface.LuaCSFunction(get_onDrag), new LuaInterface.LuaCSFunction(set_onDrag));
		L.RegVar("onDrop", new LuaInterface.LuaCSFunction(get_onDrop), new LuaInterface.LuaCSFunction(set_onDrop));
		L.RegVar("onSubmit", new LuaInterface.LuaCSFunction(get_onSubmit), new LuaInterface.LuaCSFunction(set_onSubmit));
		L.RegVar("onScroll", new LuaInterface.LuaCSFunction(get_onScroll), new LuaInterface.LuaCSFunction(set_onScroll));
		// Lets Lua obtain the System.Type object for UIForwardEvents.
		L.RegFunction("GetClassType", new LuaInterface.LuaCSFunction(GetClassType));
		L.EndClass();
	}
	/// <summary>
	/// The MonoPInvokeCallback attribute marks these static methods as callable from native code,
	/// which ahead-of-time compiled Unity builds require for delegates handed to the Lua runtime.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetClassType(System.IntPtr L)
	{
		LuaInterface.ToLua.Push(L, classType);
		// The return value is the count of results pushed onto the Lua stack, here the single
		// Type.
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int op_Equality(System.IntPtr L)
	{
		try
		{
			// Rejects any comparison whose stack does not hold exactly two values.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// These casts throw InvalidCastException when an operand is not a UnityEngine.Object,
			// and the catch turns that into a Lua error.
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// Uses UnityEngine.Object's overloaded ==, so a destroyed component compares equal to
			// a null reference, and two null references give true.
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			// No custom message is supplied here, so the exception's own text is what Lua reports.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int Lua_ToString(System.IntPtr L)
	{
		object obj = LuaInterface.ToLua.ToObject(L, 1);
		// There is no try/catch in this method, so a null object is handled by pushing nil instead
		// of raising an error.
		if (obj != null)
		{
			LuaInterface.LuaDLL.lua_pushstring(L, obj.ToString());
		}
		else
		{
			LuaInterface.LuaDLL.lua_pushnil(L);
		}
		return 1;
	}


	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_target(System.IntPtr L)
	{
		object obj = null;
		try
		{
			// obj is assigned before the cast so the catch can tell the two failures apart. If the
			// instance was nil, obj is still null; if it had the wrong type, the cast throws and
			// e.Message is reported.
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIForwardEvents o = (UIForwardEvents)obj;
			UnityEngine.GameObject ret = o.target;
			// The cast to UnityEngine.Object selects the Push overload meant for Unity objects.
			LuaInterface.ToLua.Push(L, (UnityEngine.Object)ret);
			return 1;
		}
		catch (System.Exception e)
		{
			// For example, reading target on nil leaves obj null and reports "attempt to index
			// target on a nil value", while any other failure reports the exception's message.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index target on a nil value" : e.Message);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_onHover(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIForwardEvents o = (UIForwardEvents)obj;
			bool ret = o.onHover;
			// Flags reach Lua as native booleans through lua_pushboolean, with no wrapping object.
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onHover on a nil value" : e.Message);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_onPress(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIForwardEvents o = (UIForwardEvents)obj;
			bool ret = o.onPress;
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onPress on a nil value" : e.Message);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_onClick(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIForwardEvents o = (UIForwardEvents)obj;
			// One result is pushed, so the Lua expression w.onClick evaluates directly to true or
			// false.
			bool ret = o.onClick;
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onClick on a nil value" : e.Message);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_onDoubleClick(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIForwardEvents o = (UIForwardEvents)obj;
			bool ret = o.onDoubleClick;
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onDoubleClick on a nil value" : e.Message);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_onSelect(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIForwardEvents o = (UIForwardEvents)obj;
			bool ret = o.onSelect;
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onSelect on a nil value" : e.Message);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_onDrag(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIForwardEvents o = (UIForwardEvents)obj;
			bool ret = o.onDrag;
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onDrag on a nil value" : e.Message);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_onDrop(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIForwardEvents o = (UIForwardEvents)obj;
			// The value pushed is the field's value at the moment of the read; Lua keeps no live
			// link to the component field.
			bool ret = o.onDrop;
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onDrop on a nil value" : e.Message);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_onSubmit(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIForwardEvents o = (UIForwardEvents)obj;
			bool ret = o.onSubmit;
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onSubmit on a nil value" : e.Message);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_onScroll(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIForwardEvents o = (UIForwardEvents)obj;
			// Returning 1 tells Lua that the single pushed boolean is the field's value, whereas
			// returning 0 would make the read yield nil.
			bool ret = o.onScroll;
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onScroll on a nil value" : e.Message);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_target(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIForwardEvents o = (UIForwardEvents)obj;
			// CheckUnityObject validates slot 2 against the GameObject type, so target cannot be
			// set to a different kind of Unity object.
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			o.target = arg0;
			// Setters return 0 because an assignment in Lua expects no results.
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index target on a nil value" : e.Message);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_onHover(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIForwardEvents o = (UIForwardEvents)obj;
			// luaL_checkboolean requires an actual boolean in slot 2, so Lua values such as 1 or a
			// string are not coerced into a flag.
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			o.onHover = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			// If the instance is not nil but fails the cast, the exception's message is reported
			// rather than the nil-index text.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onHover on a nil value" : e.Message);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_onPress(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIForwardEvents o = (UIForwardEvents)obj;
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			o.onPress = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onPress on a nil value" : e.Message);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_onClick(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIForwardEvents o = (UIForwardEvents)obj;
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			o.onClick = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onClick on a nil value" : e.Message);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_onDoubleClick(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIForwardEvents o = (UIForwardEvents)obj;
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			// The instance in slot 1 is cast before the value in slot 2 is checked, so a wrong
			// instance type is reported first.
			o.onDoubleClick = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onDoubleClick on a nil value" : e.Message);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_onSelect(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIForwardEvents o = (UIForwardEvents)obj;
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			o.onSelect = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onSelect on a nil value" : e.Message);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_onDrag(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIForwardEvents o = (UIForwardEvents)obj;
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			// The assignment writes straight to the component field, and this method does nothing
			// else.
			o.onDrag = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onDrag on a nil value" : e.Message);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_onDrop(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIForwardEvents o = (UIForwardEvents)obj;
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			o.onDrop = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onDrop on a nil value" : e.Message);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_onSubmit(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIForwardEvents o = (UIForwardEvents)obj;
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			// The error text names onSubmit so that a failed assignment in Lua points at the field
			// that was being set.
			o.onSubmit = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onSubmit on a nil value" : e.Message);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_onScroll(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIForwardEvents o = (UIForwardEvents)obj;
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			// As with the other flag setters, the write happens only after both the cast and the
			// boolean check have succeeded, so a failed call leaves onScroll unchanged.
			o.onScroll = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			// The nil-index text is chosen only when slot 1 produced no object; otherwise the
			// thrown exception's message is passed through.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index onScroll on a nil value" : e.Message);
		}
	}
}
