/*
 * Exposes NetManager to Lua: Register declares the Lua class and binds each Lua name to a static
 * callback. Each callback reads its arguments off the Lua stack, converts them to C# types, calls
 * the matching NetManager member and pushes any result, returning how many values it pushed. A
 * call with colon syntax, such as obj:Start(), passes the object as argument 1, so the argument
 * counts include it. Exceptions raised inside most callbacks are caught and turned into Lua errors
 * instead of leaving the callback.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of NetManager: its public members.</summary>
public class NetManagerWrap
{
	public static void Register(LuaState L)
	{
		// BeginClass must come before every RegFunction and RegVar, and EndClass after them. It
		// makes Singleton<NetManager> the base of the Lua class.
		L.BeginClass(typeof(NetManager), typeof(Singleton<NetManager>));
		L.RegFunction("OnDestroy", OnDestroy);
		L.RegFunction("GetInstance", GetInstance);
		L.RegFunction("DestroyInstance", DestroyInstance);
		L.RegFunction("OnInit", OnInit);
		L.RegFunction("Start", Start);
		L.RegFunction("Update", Update);
		L.RegFunction("Stop", Stop);
		L.RegFunction("Listen", Listen);
		L.RegFunction("Connect", Connect);
		L.RegFunction("ConnectAsyn", ConnectAsyn);
		L.RegFunction("ConnectAsynByDotted", ConnectAsynByDotted);
		L.RegFunction("ConnectAsynByWithDns", ConnectAsynByWithDns);
		L.RegFunction("Send", Send);
		L.RegFunction("Disconnect", Disconnect);
		L.RegFunction("GetPeerName", GetPeerName);
		L.RegFunction("SetFrameDealCount", SetFrameDealCount);
		L.RegFunction("GetErrorCode", GetErrorCode);
		// Lua's NetManager.New() goes to the parameterless constructor wrapper, and __tostring
		// lets Lua's tostring() show the object's ToString text.
		L.RegFunction("New", _CreateNetManager);
		L.RegFunction("__tostring", Lua_ToString);
		// net_id and login_async_handle become Lua properties: reading one calls its get_
		// callback, and assigning calls its set_ callback.
		L.RegVar("net_id", get_net_id, set_net_id);
		L.RegVar("login_async_handle", get_login_async_handle, set_login_async_handle);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateNetManager(IntPtr L)
	{
		try
		{
			// No arguments, since New is called on the class table with dot syntax; any argument
			// makes CheckArgsCount fail.
			ToLua.CheckArgsCount(L, 0);
			NetManager o = new NetManager();
			ToLua.PushObject(L, o);
			// One value, the new object, is left on the stack.
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnDestroy(IntPtr L)
	{
		try
		{
			// One argument: the NetManager passed as self by obj:OnDestroy().
			ToLua.CheckArgsCount(L, 1);
			// CheckObject raises a Lua error when argument 1 is of another type, so obj below is a
			// NetManager.
			NetManager obj = (NetManager)ToLua.CheckObject(L, 1, typeof(NetManager));
			obj.OnDestroy();
			// Nothing is pushed, so the Lua call returns no value.
			return 0;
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
			// GetInstance takes no self; Lua calls it as NetManager.GetInstance().
			ToLua.CheckArgsCount(L, 0);
			NetManager o = NetManager.GetInstance();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int DestroyInstance(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			// Like GetInstance, this is called on the class with no arguments and returns nothing
			// to Lua.
			NetManager.DestroyInstance();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnInit(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			NetManager obj = (NetManager)ToLua.CheckObject(L, 1, typeof(NetManager));
			obj.OnInit();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Start(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			NetManager obj = (NetManager)ToLua.CheckObject(L, 1, typeof(NetManager));
			obj.Start();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Update(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			NetManager obj = (NetManager)ToLua.CheckObject(L, 1, typeof(NetManager));
			obj.Update();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Stop(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			NetManager obj = (NetManager)ToLua.CheckObject(L, 1, typeof(NetManager));
			obj.Stop();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Listen(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			NetManager obj = (NetManager)ToLua.CheckObject(L, 1, typeof(NetManager));
			// luaL_checknumber yields a double and the casts truncate it toward zero, so a Lua
			// 8080.9 reaches Listen as 8080.
			ushort arg0 = (ushort)LuaDLL.luaL_checknumber(L, 2);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			string arg2 = ToLua.CheckString(L, 4);
			int o = obj.Listen(arg0, arg1, arg2);
			// Listen's int result goes back to Lua as an integer.
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Connect(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			NetManager obj = (NetManager)ToLua.CheckObject(L, 1, typeof(NetManager));
			// All three numbers pass through a double first, so the ulong in argument 4 holds
			// whole values exactly only up to 2^53.
			uint arg0 = (uint)LuaDLL.luaL_checknumber(L, 2);
			ushort arg1 = (ushort)LuaDLL.luaL_checknumber(L, 3);
			ulong arg2 = (ulong)LuaDLL.luaL_checknumber(L, 4);
			int o = obj.Connect(arg0, arg1, arg2);
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ConnectAsyn(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			NetManager obj = (NetManager)ToLua.CheckObject(L, 1, typeof(NetManager));
			// ConnectAsyn, ConnectAsynByDotted and ConnectAsynByWithDns share this shape: a
			// string, a ushort and a ulong after self. Only the NetManager method called differs.
			string arg0 = ToLua.CheckString(L, 2);
			ushort arg1 = (ushort)LuaDLL.luaL_checknumber(L, 3);
			ulong arg2 = (ulong)LuaDLL.luaL_checknumber(L, 4);
			int o = obj.ConnectAsyn(arg0, arg1, arg2);
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ConnectAsynByDotted(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			NetManager obj = (NetManager)ToLua.CheckObject(L, 1, typeof(NetManager));
			string arg0 = ToLua.CheckString(L, 2);
			ushort arg1 = (ushort)LuaDLL.luaL_checknumber(L, 3);
			ulong arg2 = (ulong)LuaDLL.luaL_checknumber(L, 4);
			int o = obj.ConnectAsynByDotted(arg0, arg1, arg2);
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ConnectAsynByWithDns(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			NetManager obj = (NetManager)ToLua.CheckObject(L, 1, typeof(NetManager));
			string arg0 = ToLua.CheckString(L, 2);
			ushort arg1 = (ushort)LuaDLL.luaL_checknumber(L, 3);
			ulong arg2 = (ulong)LuaDLL.luaL_checknumber(L, 4);
			int o = obj.ConnectAsynByWithDns(arg0, arg1, arg2);
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Send(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			NetManager obj = (NetManager)ToLua.CheckObject(L, 1, typeof(NetManager));
			uint arg0 = (uint)LuaDLL.luaL_checknumber(L, 2);
			// Argument 3 is converted to a byte[] by CheckNumberArray<byte>.
			byte[] arg1 = ToLua.CheckNumberArray<byte>(L, 3);
			int arg2 = (int)LuaDLL.luaL_checknumber(L, 4);
			bool o = obj.Send(arg0, arg1, arg2);
			// Send's bool result reaches Lua as a boolean.
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Disconnect(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			NetManager obj = (NetManager)ToLua.CheckObject(L, 1, typeof(NetManager));
			uint arg0 = (uint)LuaDLL.luaL_checknumber(L, 2);
			obj.Disconnect(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetPeerName(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			NetManager obj = (NetManager)ToLua.CheckObject(L, 1, typeof(NetManager));
			// The uint argument is passed to GetPeerName, and its string result is pushed.
			uint arg0 = (uint)LuaDLL.luaL_checknumber(L, 2);
			string o = obj.GetPeerName(arg0);
			LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetFrameDealCount(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			NetManager obj = (NetManager)ToLua.CheckObject(L, 1, typeof(NetManager));
			// The int count is truncated from the Lua number; for example, 2.5 sets 2.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.SetFrameDealCount(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetErrorCode(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			NetManager obj = (NetManager)ToLua.CheckObject(L, 1, typeof(NetManager));
			string o = obj.GetErrorCode();
			LuaDLL.lua_pushstring(L, o);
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
		// Pushes the System.Type of NetManager. There is no try block and no argument check, so
		// any arguments are ignored.
		ToLua.Push(L, typeof(NetManager));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		// When argument 1 gives no object, Lua gets nil instead of a string.
		object obj = ToLua.ToObject(L, 1);
		if (obj != null) LuaDLL.lua_pushstring(L, obj.ToString());
		else LuaDLL.lua_pushnil(L);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_net_id(IntPtr L)
	{
		// o is declared outside the try so that the catch can tell a nil self apart from other
		// failures.
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			// A null o passes the cast, so a nil self fails at obj.net_id with a
			// NullReferenceException. A non-NetManager object fails here with an
			// InvalidCastException.
			NetManager obj = (NetManager)o;
			LuaDLL.lua_pushinteger(L, obj.net_id);
			return 1;
		}
		catch (Exception e)
		{
			// For example, reading net_id on nil leaves o null and raises "attempt to index net_id
			// on a nil value"; any other failure keeps the exception's own message.
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index net_id on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_net_id(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			NetManager obj = (NetManager)o;
			// Argument 2 is truncated into a uint; for example, 12.7 stores 12.
			obj.net_id = (uint)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index net_id on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_login_async_handle(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			NetManager obj = (NetManager)o;
			// Same pattern as get_net_id, with the error text naming login_async_handle.
			LuaDLL.lua_pushinteger(L, obj.login_async_handle);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index login_async_handle on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_login_async_handle(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			NetManager obj = (NetManager)o;
			// The (int) cast truncates toward zero; for example, -3.5 stores -3.
			obj.login_async_handle = (int)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index login_async_handle on a nil value" : e.Message);
		}
	}
}
