using LuaInterface;

public class UIDragDropRootWrap {
	public UIDragDropRootWrap() {
	}
	private static System.Type classType = typeof(UIDragDropRoot);
	public static void Register(LuaInterface.LuaState L) {
		// Registers UIDragDropRoot as a Lua class deriving from MonoBehaviour; every
		// RegFunction/RegVar call must sit between BeginClass and EndClass.
		L.BeginClass(typeof(UIDragDropRoot), typeof(UnityEngine.MonoBehaviour), (string)null);
		L.RegFunction("__eq", new LuaInterface.LuaCSFunction(op_Equality));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(Lua_ToString));
		// Exposes the static root as a Lua property whose reads go to get_root and whose writes go
		// to set_root.
		L.RegVar("root", new LuaInterface.LuaCSFunction(get_root), new LuaInterface.LuaCSFunction(set_root));
		L.RegFunction("GetClassType", new LuaInterface.LuaCSFunction(GetClassType));
		L.EndClass();
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetClassType(System.IntPtr L) {
		LuaInterface.ToLua.Push(L, classType);
		// Each callback returns how many values it left on the Lua stack, here one.
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int op_Equality(System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object obj = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object obj2 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// Uses UnityEngine.Object's overloaded equality, so a destroyed object compares equal
			// to nil rather than by reference alone.
			bool b = obj == obj2;
			LuaInterface.LuaDLL.lua_pushboolean(L, b);
			return 1;
		}
		catch (System.Exception e) {
			// Turns any C# exception into a Lua error instead of letting it cross into native
			// code.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int Lua_ToString(System.IntPtr L) {
		object obj = LuaInterface.ToLua.ToObject(L, 1);
		if (obj != null) {
			LuaInterface.LuaDLL.lua_pushstring(L, obj.ToString());
		}
		else {
			// Pushes nil when slot 1 holds no object, so Lua still receives one result.
			LuaInterface.LuaDLL.lua_pushnil(L);
		}
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_root(System.IntPtr L) {
		LuaInterface.ToLua.Push(L, (UnityEngine.Object)UIDragDropRoot.root);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int set_root(System.IntPtr L) {
		try {
			// Reads the new value from stack slot 2 and raises an error unless it is a Transform.
			UnityEngine.Transform transform = (UnityEngine.Transform)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.Transform));
			UIDragDropRoot.root = transform;
			return 0;
		}
		catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}
	}
}
