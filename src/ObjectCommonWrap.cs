/// <summary>
/// Exposes ObjectCommon's static helpers to Lua through the ToLua binding layer. Nothing is
/// reachable from Lua until Register has been called on a LuaState. Register opens a class table,
/// binds each Lua name to one of the private static callbacks below, and then closes the table.
/// Each callback reads and checks its arguments from the Lua stack, calls the matching ObjectCommon
/// member, pushes the result, and returns how many values it pushed. Most callbacks catch
/// exceptions and pass them to toluaL_exception, so failures show up as Lua errors. Four asset path
/// strings are exposed as read-only variables.
/// </summary>
public class ObjectCommonWrap {
	/// <summary>
	/// Every member of this wrapper is static, so an instance is never needed for registration.
	/// </summary>
	public ObjectCommonWrap() {
	}
	/// <summary>
	/// This cached Type is what GetClassType hands back, so Lua can get at the bound C# type.
	/// </summary>
	private static System.Type classType = typeof(ObjectCommon);
	public static void Register(LuaInterface.LuaState L) {
		// Every RegFunction and RegVar call below adds to the table opened here until EndClass
		// closes it. The order BeginClass, registrations, EndClass must therefore be kept.
		L.BeginClass(typeof(ObjectCommon), typeof(object), (string)null);
		L.RegFunction("GetChild", new LuaInterface.LuaCSFunction(GetChild));
		L.RegFunction("GetChildRichLabel", new LuaInterface.LuaCSFunction(GetChildRichLabel));
		L.RegFunction("GetAnchor", new LuaInterface.LuaCSFunction(GetAnchor));
		L.RegFunction("GetChildUILabel", new LuaInterface.LuaCSFunction(GetChildUILabel));
		L.RegFunction("GetChildUIButton", new LuaInterface.LuaCSFunction(GetChildUIButton));
		L.RegFunction("GetChildUISprite", new LuaInterface.LuaCSFunction(GetChildUISprite));
		L.RegFunction("AddSlicedSpriteComponent", new LuaInterface.LuaCSFunction(AddSlicedSpriteComponent));
		L.RegFunction("SetActive", new LuaInterface.LuaCSFunction(SetActive));
		L.RegFunction("SetObjectAndChildrenLayer", new LuaInterface.LuaCSFunction(SetObjectAndChildrenLayer));
		L.RegFunction("GetControl", new LuaInterface.LuaCSFunction(GetControl));
		L.RegFunction("GetParentGameObject", new LuaInterface.LuaCSFunction(GetParentGameObject));
		// New in Lua maps to _CreateObjectCommon. The __tostring entry makes tostring() on a
		// wrapped instance go through Lua_ToString.
		L.RegFunction("New", new LuaInterface.LuaCSFunction(_CreateObjectCommon));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(Lua_ToString));
		// The null setter makes each of these four variables read-only from Lua.
		L.RegVar("ObjectAssetPath", new LuaInterface.LuaCSFunction(get_ObjectAssetPath), (LuaInterface.LuaCSFunction)null);
		L.RegVar("PlayerAssetPath", new LuaInterface.LuaCSFunction(get_PlayerAssetPath), (LuaInterface.LuaCSFunction)null);
		L.RegVar("ObjectAnimationAssetPath", new LuaInterface.LuaCSFunction(get_ObjectAnimationAssetPath), (LuaInterface.LuaCSFunction)null);
		L.RegVar("PlayerAnimationAssetPath", new LuaInterface.LuaCSFunction(get_PlayerAnimationAssetPath), (LuaInterface.LuaCSFunction)null);
		L.RegFunction("GetClassType", new LuaInterface.LuaCSFunction(GetClassType));
		L.EndClass();
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateObjectCommon(System.IntPtr L) {
		try {
			// lua_gettop gives the number of arguments passed. Only a call with none, such as
			// ObjectCommon.New(), constructs an object; New(1) falls through to the throw below.
			int count = LuaInterface.LuaDLL.lua_gettop(L);
			if (count == 0) {
				ObjectCommon obj = new ObjectCommon();
				// The new object is pushed onto the stack, and returning 1 tells Lua that one
				// result is waiting there.
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			// luaL_throw raises a Lua error, and its int result is returned to match the callback
			// signature.
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: ObjectCommon.New");
		} catch (System.Exception e) {
			// A C# exception raised during the call is turned into a Lua error here instead of
			// leaving the callback.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetClassType(System.IntPtr L) {
		// There is no try block because this callback reads no arguments; it only pushes the
		// cached Type.
		LuaInterface.ToLua.Push(L, classType);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetChild(System.IntPtr L) {
		try {
			// Exactly three arguments are required, and CheckArgsCount rejects any other count
			// before a value is read.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.GameObject));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			bool arg2 = LuaInterface.LuaDLL.luaL_checkboolean(L, 3);
			UnityEngine.GameObject o = ObjectCommon.GetChild(arg0, arg1, arg2);
			// The cast to UnityEngine.Object picks the Push overload for Unity objects; the other
			// getters use the same cast.
			LuaInterface.ToLua.Push(L, (UnityEngine.Object)o);
			return 1;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetChildRichLabel(System.IntPtr L) {
		try {
			// GetChildRichLabel, GetAnchor, GetChildUILabel, GetChildUIButton, GetChildUISprite,
			// AddSlicedSpriteComponent and GetParentGameObject share this two-argument check: a
			// GameObject at index 1 and a string at index 2. Only the ObjectCommon call and its
			// result type differ.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.GameObject));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			UIRichlabel o = ObjectCommon.GetChildRichLabel(arg0, arg1);
			LuaInterface.ToLua.Push(L, (UnityEngine.Object)o);
			return 1;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetAnchor(System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.GameObject));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			UIAnchor o = ObjectCommon.GetAnchor(arg0, arg1);
			LuaInterface.ToLua.Push(L, (UnityEngine.Object)o);
			return 1;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetChildUILabel(System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.GameObject));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			UILabel o = ObjectCommon.GetChildUILabel(arg0, arg1);
			LuaInterface.ToLua.Push(L, (UnityEngine.Object)o);
			return 1;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetChildUIButton(System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.GameObject));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			ExUIButton o = ObjectCommon.GetChildUIButton(arg0, arg1);
			LuaInterface.ToLua.Push(L, (UnityEngine.Object)o);
			return 1;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetChildUISprite(System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.GameObject));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			UIExFrameASprite o = ObjectCommon.GetChildUISprite(arg0, arg1);
			LuaInterface.ToLua.Push(L, (UnityEngine.Object)o);
			return 1;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int AddSlicedSpriteComponent(System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.GameObject));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			UISprite o = ObjectCommon.AddSlicedSpriteComponent(arg0, arg1);
			LuaInterface.ToLua.Push(L, (UnityEngine.Object)o);
			return 1;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SetActive(System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.GameObject));
			// Index 2 is read with luaL_checkboolean, unlike the string the other two-argument
			// callbacks read there.
			bool arg1 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			ObjectCommon.SetActive(arg0, arg1);
			// Returning 0 means the Lua call yields no values.
			return 0;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SetObjectAndChildrenLayer(System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.GameObject));
			// luaL_checknumber yields a double, and the C# cast truncates toward zero. So a Lua
			// value of 5.9 becomes layer 5, and -1.5 becomes -1.
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			ObjectCommon.SetObjectAndChildrenLayer(arg0, arg1);
			return 0;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetControl(System.IntPtr L) {
		try {
			// This callback makes no CheckArgsCount call because it takes a variable number of
			// arguments. The total from lua_gettop decides how many extra values are collected.
			int count = LuaInterface.LuaDLL.lua_gettop(L);
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.GameObject));
			// Every value after the GameObject goes into one object array. With count 4, positions
			// 2 to 4 give count - 1 = 3 elements.
			object[] arg1 = LuaInterface.ToLua.ToParamsObject(L, 2, count - 1);
			object[] o = ObjectCommon.GetControl(arg0, arg1);
			// Two results are pushed, the array and then its length, so Lua receives for example
			// (arr, 3) for a three-element array.
			LuaInterface.ToLua.Push(L, (System.Array)o);
			int returnCount = o.Length;
			LuaScriptMgr.Push(L, returnCount);
			return 2;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int GetParentGameObject(System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.GameObject));
			string arg1 = LuaInterface.ToLua.CheckString(L, 2);
			// The string from index 2 is passed straight to ObjectCommon.GetParentGameObject, and
			// its GameObject result is pushed as the single return value.
			UnityEngine.GameObject o = ObjectCommon.GetParentGameObject(arg0, arg1);
			LuaInterface.ToLua.Push(L, (UnityEngine.Object)o);
			return 1;
		} catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, (string)null);
		}
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int Lua_ToString(System.IntPtr L) {
		// No argument count is checked here, and ToObject takes whatever sits at index 1.
		object obj = null;
		obj = LuaInterface.ToLua.ToObject(L, 1);
		// If the object at index 1 is null, the result is nil. Otherwise it is the text from the
		// object's own ToString.
		if (obj != null) LuaInterface.LuaDLL.lua_pushstring(L, obj.ToString()); else LuaInterface.LuaDLL.lua_pushnil(L);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_ObjectAssetPath(System.IntPtr L) {
		// The static value is read on each call, so Lua sees its current value rather than one
		// captured at registration.
		LuaInterface.LuaDLL.lua_pushstring(L, ObjectCommon.ObjectAssetPath);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_PlayerAssetPath(System.IntPtr L) {
		LuaInterface.LuaDLL.lua_pushstring(L, ObjectCommon.PlayerAssetPath);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_ObjectAnimationAssetPath(System.IntPtr L) {
		LuaInterface.LuaDLL.lua_pushstring(L, ObjectCommon.ObjectAnimationAssetPath);
		return 1;
	}
	[MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_PlayerAnimationAssetPath(System.IntPtr L) {
		// Like the three getters above, this one checks no arguments and pushes exactly one
		// string.
		LuaInterface.LuaDLL.lua_pushstring(L, ObjectCommon.PlayerAnimationAssetPath);
		return 1;
	}
}
