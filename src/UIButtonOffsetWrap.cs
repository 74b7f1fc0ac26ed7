/// <summary>
/// Binds UIButtonOffset components into Lua. Register builds a class table derived from
/// MonoBehaviour and attaches equality, tostring, GetClassType, and read/write fields tweenTarget,
/// hover, pressed and duration. Each field callback takes the component from Lua stack slot 1 and
/// reads or assigns one member, converting between Lua values and Transform, Vector3 or float.
/// Getters return 1 after pushing their value and setters return 0. Exceptions are routed through
/// toluaL_exception, which reports a nil receiver as an attempt-to-index message.
/// </summary>
public class UIButtonOffsetWrap {
	public UIButtonOffsetWrap () {}
	/// <summary>
	/// The UIButtonOffset type handed to Lua by GetClassType.
	/// </summary>
	private static System.Type classType = typeof(UIButtonOffset);
	public static void Register(LuaInterface.LuaState L) {
		// Class registration must be bracketed by BeginClass and EndClass; members registered
		// outside that pair would not belong to this table.
		L.BeginClass(typeof(UIButtonOffset), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("__eq", new LuaInterface.LuaCSFunction(op_Equality));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(Lua_ToString));
		L.RegVar("tweenTarget", new LuaInterface.LuaCSFunction(get_tweenTarget), new LuaInterface.LuaCSFunction(set_tweenTarget));
		L.RegVar("hover", new LuaInterface.LuaCSFunction(get_hover), new LuaInterface.LuaCSFunction(set_hover));
		L.RegVar("pressed", new LuaInterface.LuaCSFunction(get_pressed), new LuaInterface.LuaCSFunction(set_pressed));
		L.RegVar("duration", new LuaInterface.LuaCSFunction(get_duration), new LuaInterface.LuaCSFunction(set_duration));
		// Lets Lua code obtain the System.Type of UIButtonOffset as a value.
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetClassType(System.IntPtr L) {
		LuaInterface.ToLua.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality(System.IntPtr L) {
		try {
			// Two arguments are required, and both must cast to UnityEngine.Object; anything else
			// throws into the catch.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object obj = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object obj2 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// Uses UnityEngine.Object's overloaded equality because both operands are statically
			// typed as that class.
			bool o = obj == obj2;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Returns one result either way: the object's ToString text, or nil when slot 1 holds no
	/// object.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Lua_ToString (System.IntPtr L) {
		object obj = LuaInterface.ToLua.ToObject(L, 1);
		if (obj != null) {
			LuaInterface.LuaDLL.lua_pushstring(L, obj.ToString());
		}
		else {
			LuaInterface.LuaDLL.lua_pushnil(L);
		}
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_tweenTarget(System.IntPtr L) {
		// Kept outside the try so the catch can choose between the nil-receiver message and
		// e.Message.
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			UIButtonOffset obj = (UIButtonOffset)o;
			UnityEngine.Transform ret = obj.tweenTarget;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index tweenTarget on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_hover(System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			UIButtonOffset obj = (UIButtonOffset)o;
			// hover is a Vector3 struct, so ret holds a copy taken when the field is read.
			UnityEngine.Vector3 ret = obj.hover;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index hover on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_pressed(System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			UIButtonOffset obj = (UIButtonOffset)o;
			UnityEngine.Vector3 ret = obj.pressed;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index pressed on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_duration(System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			UIButtonOffset obj = (UIButtonOffset)o;
			float ret = obj.duration;
			// The float is widened to Lua's double number. For example, 0.2f arrives as
			// 0.20000000298023224.
			LuaInterface.LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index duration on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_tweenTarget(System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			UIButtonOffset obj = (UIButtonOffset)o;
			// tweenTarget accepts only a Transform; the type given to CheckUnityObject matches the
			// cast that follows.
			UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.Transform));
			obj.tweenTarget = arg0;
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index tweenTarget on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_hover(System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			UIButtonOffset obj = (UIButtonOffset)o;
			// The vector is read from slot 2 through ToVector3 and assigned whole, so single
			// components cannot be set through this field.
			UnityEngine.Vector3 arg0 = LuaInterface.ToLua.ToVector3(L, 2);
			obj.hover = arg0;
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index hover on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_pressed(System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			UIButtonOffset obj = (UIButtonOffset)o;
			UnityEngine.Vector3 arg0 = LuaInterface.ToLua.ToVector3(L, 2);
			obj.pressed = arg0;
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index pressed on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_duration(System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			UIButtonOffset obj = (UIButtonOffset)o;
			// The Lua double is narrowed to float. For example, 0.1 becomes 0.1f, and values
			// beyond float range become infinity.
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.duration = arg0;
			// Returns 0 because a setter leaves nothing on the Lua stack.
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index duration on a nil value" : e.Message);
		}
	}
}
