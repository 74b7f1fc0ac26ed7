/// <summary>
/// Exposes UIButtonScale components to Lua in the same shape as the offset binding. Register opens
/// a class table whose base is MonoBehaviour, then attaches equality, tostring, GetClassType, and
/// get/set pairs for tweenTarget, hover, pressed and duration before closing it. Each accessor
/// casts stack slot 1 to UIButtonScale and moves one member between C# and Lua: Transform and
/// Vector3 go through ToLua helpers, and float goes through the numeric stack calls. A nil
/// component makes the member access throw, and the catch turns that into an attempt-to-index error
/// naming the field.
/// </summary>
public class UIButtonScaleWrap {
	public UIButtonScaleWrap () {}
	/// <summary>
	/// The type pushed back to Lua by GetClassType.
	/// </summary>
	private static System.Type classType = typeof(UIButtonScale);
	public static void Register(LuaInterface.LuaState L) {
		// All registrations between this call and EndClass go into the UIButtonScale table.
		L.BeginClass(typeof(UIButtonScale), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("__eq", new LuaInterface.LuaCSFunction(op_Equality));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(Lua_ToString));
		// One Lua field name maps to both accessors: reads call get_tweenTarget and assignments
		// call set_tweenTarget.
		L.RegVar("tweenTarget", new LuaInterface.LuaCSFunction(get_tweenTarget), new LuaInterface.LuaCSFunction(set_tweenTarget));
		L.RegVar("hover", new LuaInterface.LuaCSFunction(get_hover), new LuaInterface.LuaCSFunction(set_hover));
		L.RegVar("pressed", new LuaInterface.LuaCSFunction(get_pressed), new LuaInterface.LuaCSFunction(set_pressed));
		L.RegVar("duration", new LuaInterface.LuaCSFunction(get_duration), new LuaInterface.LuaCSFunction(set_duration));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetClassType(System.IntPtr L) {
		// Pushes one value, the cached type, and reports a single result.
		LuaInterface.ToLua.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality(System.IntPtr L) {
		try {
			// Fails unless exactly two operands are given; both must then cast to
			// UnityEngine.Object or the catch reports the error.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object obj = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object obj2 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// The comparison goes through UnityEngine.Object's overloaded operator because both
			// locals are typed as that class.
			bool o = obj == obj2;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Lua_ToString (System.IntPtr L) {
		// Nothing here throws into Lua; a missing object yields nil instead of text.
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
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			// With nil in slot 1 this cast gives null; reading tweenTarget then throws, and the
			// catch sees o == null.
			UIButtonScale obj = (UIButtonScale)o;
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
			UIButtonScale obj = (UIButtonScale)o;
			// Copies the Vector3 struct out of the component before pushing it.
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
			UIButtonScale obj = (UIButtonScale)o;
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
			UIButtonScale obj = (UIButtonScale)o;
			float ret = obj.duration;
			// Pushed as a Lua number widened from float. For example, 0.15f reads back as about
			// 0.15000000596.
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
			UIButtonScale obj = (UIButtonScale)o;
			// CheckUnityObject is given typeof(Transform), and the result is cast to Transform
			// before assignment.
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
			UIButtonScale obj = (UIButtonScale)o;
			// pressed and hover are set the same way: a whole Vector3 is read from slot 2 through
			// ToVector3.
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
			UIButtonScale obj = (UIButtonScale)o;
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
			UIButtonScale obj = (UIButtonScale)o;
			// Narrows the double from luaL_checknumber to float. For example, 1e40 exceeds float
			// range and becomes infinity.
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.duration = arg0;
			// Returns 0 because nothing is pushed back to Lua.
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index duration on a nil value" : e.Message);
		}
	}
}
