/// <summary>
/// Exposes UIButtonMessage components to Lua. Register builds a class table with MonoBehaviour as
/// its base and attaches Lua equality, string conversion, a type accessor, and read/write fields
/// target, functionName, trigger and includeChildren. Lua later calls each static callback with a
/// raw state pointer: the component comes from stack slot 1 and any new value from slot 2. Getters
/// push one value and return 1, setters push nothing and return 0, and an exception is passed to
/// toluaL_exception, whose result the callback returns.
/// </summary>
public class UIButtonMessageWrap {
	public UIButtonMessageWrap () {}
	/// <summary>
	/// Holds the wrapped component's type, not this wrapper's, and is the value GetClassType
	/// pushes.
	/// </summary>
	private static System.Type classType = typeof(UIButtonMessage);
	public static void Register(LuaInterface.LuaState L) {
		// BeginClass opens the class table with MonoBehaviour as its base; every RegFunction and
		// RegVar call below must sit between it and EndClass.
		L.BeginClass(typeof(UIButtonMessage), typeof(UnityEngine.MonoBehaviour));
		L.RegFunction("__eq", new LuaInterface.LuaCSFunction(op_Equality));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(Lua_ToString));
		// RegVar pairs a getter and a setter under one Lua field name, so reading obj.target calls
		// get_target and assigning obj.target calls set_target.
		L.RegVar("target", new LuaInterface.LuaCSFunction(get_target), new LuaInterface.LuaCSFunction(set_target));
		L.RegVar("functionName", new LuaInterface.LuaCSFunction(get_functionName), new LuaInterface.LuaCSFunction(set_functionName));
		L.RegVar("trigger", new LuaInterface.LuaCSFunction(get_trigger), new LuaInterface.LuaCSFunction(set_trigger));
		L.RegVar("includeChildren", new LuaInterface.LuaCSFunction(get_includeChildren), new LuaInterface.LuaCSFunction(set_includeChildren));
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	/// <summary>
	/// The attribute marks this static method as a native callback, which ahead-of-time compiled
	/// Unity builds need in order to call it through a function pointer.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetClassType(System.IntPtr L) {
		LuaInterface.ToLua.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality(System.IntPtr L) {
		try {
			// Exactly two operands are required; both are then cast to UnityEngine.Object, so a
			// non-Unity operand throws InvalidCastException, which reaches the catch.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object obj = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object obj2 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// Both locals are typed UnityEngine.Object, so this uses that class's overloaded
			// equality operator, not plain reference comparison.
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
		// This callback has no try block; a null object pushes nil instead of a string and still
		// returns one result.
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
	static int get_target(System.IntPtr L) {
		// o is declared outside the try so the catch can tell a nil receiver from other failures.
		// For example, with nil in slot 1 the cast gives null, obj.target throws
		// NullReferenceException, and the error becomes the attempt-to-index text.
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			UIButtonMessage obj = (UIButtonMessage)o;
			UnityEngine.GameObject ret = obj.target;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index target on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_functionName(System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			UIButtonMessage obj = (UIButtonMessage)o;
			string ret = obj.functionName;
			// Strings go through lua_pushstring directly rather than through ToLua.Push.
			LuaInterface.LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index functionName on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_trigger(System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			UIButtonMessage obj = (UIButtonMessage)o;
			UIButtonMessage.Trigger ret = obj.trigger;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index trigger on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_includeChildren(System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			UIButtonMessage obj = (UIButtonMessage)o;
			bool ret = obj.includeChildren;
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index includeChildren on a nil value" : e.Message);
		}
	}

	/// <summary>
	/// Setters fetch the receiver before the new value, so o is already set if reading slot 2
	/// fails.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_target(System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			UIButtonMessage obj = (UIButtonMessage)o;
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			obj.target = arg0;
			// Returns 0 because a setter leaves no results on the Lua stack.
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index target on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_functionName(System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			UIButtonMessage obj = (UIButtonMessage)o;
			// The receiver is already known here, so a CheckString failure reports e.Message
			// rather than the nil-index text.
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.functionName = arg0;
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index functionName on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_trigger(System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			UIButtonMessage obj = (UIButtonMessage)o;
			// luaL_checknumber returns a double, which is cast to the Trigger enum. For example, 2
			// becomes (Trigger)2 and 2.7 is truncated to 2. The cast does not check that the
			// number names a declared member.
			UIButtonMessage.Trigger arg0 = (UIButtonMessage.Trigger)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.trigger = arg0;
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index trigger on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_includeChildren(System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			UIButtonMessage obj = (UIButtonMessage)o;
			// includeChildren takes its value from slot 2 through luaL_checkboolean.
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			obj.includeChildren = arg0;
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index includeChildren on a nil value" : e.Message);
		}
	}
}
