/*
 * Exposes SoundRecorder to Lua, with Singleton<SoundRecorder> registered as its base class. The
 * binding covers recording control, operations on records named by strings, two native entry
 * points that take a string, and two static handler fields. Instance methods find the recorder
 * through CheckObject in stack slot 1 and take their arguments from slot 2 onward, so Lua calls
 * them with colon syntax. The handler accessors work on static fields and never read a recorder.
 * In every callback, a wrong argument count or type raises a Lua error, and C# exceptions are
 * passed to toluaL_exception.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of SoundRecorder: its public members.</summary>
public class SoundRecorderWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(SoundRecorder), typeof(Singleton<SoundRecorder>));
		L.RegFunction("GetInstance", GetInstance);
		L.RegFunction("StartRecord", StartRecord);
		L.RegFunction("StopRecord", StopRecord);
		L.RegFunction("PlayRecord", PlayRecord);
		L.RegFunction("EndRecord", EndRecord);
		L.RegFunction("RemoveRecord", RemoveRecord);
		L.RegFunction("MoveRecord", MoveRecord);
		L.RegFunction("nativeOnRecordFinish", nativeOnRecordFinish);
		L.RegFunction("nativeOnVolumeChanged", nativeOnVolumeChanged);
		// New builds a separate SoundRecorder through its constructor; it is not the object
		// returned by GetInstance.
		L.RegFunction("New", _CreateSoundRecorder);
		L.RegFunction("__tostring", Lua_ToString);
		// Both handler variables have a getter and a setter, so Lua can read and replace them like
		// plain fields.
		L.RegVar("m_record_finish_handler", get_m_record_finish_handler, set_m_record_finish_handler);
		L.RegVar("m_volume_change_handler", get_m_volume_change_handler, set_m_volume_change_handler);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateSoundRecorder(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			SoundRecorder o = new SoundRecorder();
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
			SoundRecorder o = SoundRecorder.GetInstance();
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int StartRecord(IntPtr L)
	{
		try
		{
			// Exactly three values are required: the recorder and two Lua functions. Passing only
			// one callback fails here.
			ToLua.CheckArgsCount(L, 3);
			SoundRecorder obj = (SoundRecorder)ToLua.CheckObject(L, 1, typeof(SoundRecorder));
			// CheckLuaFunction raises a Lua error unless the slot holds a function and wraps it as
			// a LuaFunction for the C# call.
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			LuaInterface.LuaFunction arg1 = ToLua.CheckLuaFunction(L, 3);
			bool o = obj.StartRecord(arg0, arg1);
			// The bool returned by StartRecord goes back to Lua as true or false.
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int StopRecord(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			SoundRecorder obj = (SoundRecorder)ToLua.CheckObject(L, 1, typeof(SoundRecorder));
			bool o = obj.StopRecord();
			// StopRecord takes no arguments besides the recorder and reports its outcome as a Lua
			// boolean.
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int PlayRecord(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			SoundRecorder obj = (SoundRecorder)ToLua.CheckObject(L, 1, typeof(SoundRecorder));
			// CheckString requires a string in slot 2; the value is passed to PlayRecord
			// unchanged.
			string arg0 = ToLua.CheckString(L, 2);
			obj.PlayRecord(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int EndRecord(IntPtr L)
	{
		try
		{
			// EndRecord, like StopRecord, needs only the recorder, but it returns nothing to Lua.
			ToLua.CheckArgsCount(L, 1);
			SoundRecorder obj = (SoundRecorder)ToLua.CheckObject(L, 1, typeof(SoundRecorder));
			obj.EndRecord();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int RemoveRecord(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			SoundRecorder obj = (SoundRecorder)ToLua.CheckObject(L, 1, typeof(SoundRecorder));
			// The single string argument is handed straight to RemoveRecord; the binding does not
			// check its contents.
			string arg0 = ToLua.CheckString(L, 2);
			obj.RemoveRecord(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int MoveRecord(IntPtr L)
	{
		try
		{
			// MoveRecord takes two strings in the order Lua passes them: slot 2 becomes the first
			// parameter and slot 3 the second.
			ToLua.CheckArgsCount(L, 3);
			SoundRecorder obj = (SoundRecorder)ToLua.CheckObject(L, 1, typeof(SoundRecorder));
			string arg0 = ToLua.CheckString(L, 2);
			string arg1 = ToLua.CheckString(L, 3);
			obj.MoveRecord(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int nativeOnRecordFinish(IntPtr L)
	{
		try
		{
			// Lua can call this native entry point directly with one string, which goes through to
			// nativeOnRecordFinish as is.
			ToLua.CheckArgsCount(L, 2);
			SoundRecorder obj = (SoundRecorder)ToLua.CheckObject(L, 1, typeof(SoundRecorder));
			string arg0 = ToLua.CheckString(L, 2);
			obj.nativeOnRecordFinish(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int nativeOnVolumeChanged(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			SoundRecorder obj = (SoundRecorder)ToLua.CheckObject(L, 1, typeof(SoundRecorder));
			// As with nativeOnRecordFinish, the string argument is forwarded unchanged to
			// nativeOnVolumeChanged.
			string arg0 = ToLua.CheckString(L, 2);
			obj.nativeOnVolumeChanged(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(SoundRecorder));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		object obj = ToLua.ToObject(L, 1);
		if (obj != null) LuaDLL.lua_pushstring(L, obj.ToString());
		else LuaDLL.lua_pushnil(L);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_m_record_finish_handler(IntPtr L)
	{
		try
		{
			// The handler is a static field, so this getter reads no recorder from the stack.
			ToLua.Push(L, SoundRecorder.m_record_finish_handler);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_m_record_finish_handler(IntPtr L)
	{
		try
		{
			// The new value is read from slot 2 and must be a function, otherwise CheckLuaFunction
			// raises a Lua error.
			SoundRecorder.m_record_finish_handler = ToLua.CheckLuaFunction(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_m_volume_change_handler(IntPtr L)
	{
		try
		{
			// Static access again; the getter ignores whatever object the Lua expression was
			// indexed through.
			ToLua.Push(L, SoundRecorder.m_volume_change_handler);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_m_volume_change_handler(IntPtr L)
	{
		try
		{
			// This replaces the shared static handler for all recorders; slot 2 must hold a Lua
			// function.
			SoundRecorder.m_volume_change_handler = ToLua.CheckLuaFunction(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
