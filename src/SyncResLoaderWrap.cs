/// <summary>
/// Exposes SyncResLoader's static loading methods and a no-argument constructor to Lua through
/// tolua. Register must run on a LuaState before Lua code can call any of them: it opens the class
/// table, binds each callback under its Lua name, then closes the table. Each callback reads its
/// arguments from the Lua stack, calls SyncResLoader, pushes one value and returns 1, the number of
/// results Lua receives. Exceptions are caught and handed to toluaL_exception, so they surface as
/// Lua errors.
/// </summary>
public class SyncResLoaderWrap {
	/// <summary>
	/// Cached Type object that GetClassType pushes, so that call does no lookup of its own.
	/// </summary>
	private static System.Type classType = typeof(SyncResLoader);

	public static void Register(LuaInterface.LuaState L) {
		L.BeginClass(typeof(SyncResLoader), typeof(System.Object),null);
		L.RegFunction("LoadBundle", LoadBundle);
		L.RegFunction("LoadGameObjectFromBundle", LoadGameObjectFromBundle);
		L.RegFunction("LoadTextureFromBundle", LoadTextureFromBundle);
		L.RegFunction("LoadTexture", LoadTexture);
		L.RegFunction("New", _CreateSyncResLoader);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegFunction("GetClassType",GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateSyncResLoader(System.IntPtr L) {
		try {
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// New accepts only an empty argument list: SyncResLoader.New() gives a count of 0 and
			// builds the object, while any passed argument raises a Lua error instead.
			if (count == 0) {
				SyncResLoader obj = new SyncResLoader();
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			else {
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: SyncResLoader.New");
			}
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetClassType(System.IntPtr L) {
		LuaInterface.ToLua.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int LoadBundle(System.IntPtr L) {
		try {
			// The argument count and type are checked before the loader is called, so a missing or
			// non-string path fails as a Lua error. Later wrappers follow the same pattern.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			UnityEngine.AssetBundle obj = SyncResLoader.LoadBundle(arg0);
			LuaInterface.ToLua.Push(L, obj);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int LoadGameObjectFromBundle(System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			UnityEngine.GameObject obj = SyncResLoader.LoadGameObjectFromBundle(arg0);
			LuaInterface.ToLua.Push(L, obj);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int LoadTextureFromBundle(System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			UnityEngine.Texture2D obj = SyncResLoader.LoadTextureFromBundle(arg0);
			LuaInterface.ToLua.Push(L, obj);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int LoadTexture(System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			UnityEngine.Texture2D obj = SyncResLoader.LoadTexture(arg0);
			LuaInterface.ToLua.Push(L, obj);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Lua_ToString(System.IntPtr L) {
		// Backs __tostring by converting stack slot 1 to its C# object. It pushes that object's
		// ToString text, or nil when no object comes back.
		object obj = LuaInterface.ToLua.ToObject(L, 1);

		if (obj != null) {
			LuaInterface.LuaDLL.lua_pushstring(L, obj.ToString());
		}
		else {
			LuaInterface.LuaDLL.lua_pushnil(L);
		}
		return 1;
	}
}
