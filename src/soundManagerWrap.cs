/*
 * Binds soundManager to Lua through ToLua. Register declares the class under its Singleton base
 * and maps each Lua name to a static stub. Each stub checks the exact argument count, reads the
 * instance from stack slot 1 and the arguments from the slots after it, calls the matching method
 * and returns how many values it pushed. Exceptions thrown inside a stub are turned into Lua
 * errors by toluaL_exception instead of propagating as C# exceptions. Register has to run on a
 * LuaState before scripts can use these names.
 */
using System;
using LuaInterface;

/// <summary>
/// Holds only static stubs; the public constructor creates no state.
/// </summary>
public class soundManagerWrap
{
	public soundManagerWrap()
	{
	}

	/// <summary>
	/// Cached once and pushed by GetClassType.
	/// </summary>
	private static Type classType = typeof(soundManager);

	/// <summary>
	/// BeginClass gets null as its third argument; every RegFunction between BeginClass and
	/// EndClass lands on the soundManager table.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(soundManager), typeof(Singleton<soundManager>), null);
		L.RegFunction("GetInstance", new LuaCSFunction(GetInstance));
		L.RegFunction("SetBGMusicVolume", new LuaCSFunction(SetBGMusicVolume));
		L.RegFunction("SetSoundVolume", new LuaCSFunction(SetSoundVolume));
		L.RegFunction("StopBgSound", new LuaCSFunction(StopBgSound));
		L.RegFunction("StopAllSound", new LuaCSFunction(StopAllSound));
		L.RegFunction("PauseAllSound", new LuaCSFunction(PauseAllSound));
		L.RegFunction("ResumeAllSound", new LuaCSFunction(ResumeAllSound));
		L.RegFunction("CleanupCache", new LuaCSFunction(CleanupCache));
		L.RegFunction("SwitchSound", new LuaCSFunction(SwitchSound));
		L.RegFunction("SwitchMusic", new LuaCSFunction(SwitchMusic));
		L.RegFunction("PlayUISound", new LuaCSFunction(PlayUISound));
		L.RegFunction("PauseUISound", new LuaCSFunction(PauseUISound));
		L.RegFunction("StopUISound", new LuaCSFunction(StopUISound));
		L.RegFunction("PlayBGMusic", new LuaCSFunction(PlayBGMusic));
		L.RegFunction("PauseBGMusic", new LuaCSFunction(PauseBGMusic));
		L.RegFunction("StopBGMusic", new LuaCSFunction(StopBGMusic));
		L.RegFunction("ResumeBGMusic", new LuaCSFunction(ResumeBGMusic));
		L.RegFunction("PlayObjectSound", new LuaCSFunction(PlayObjectSound));
		L.RegFunction("StopObjectSound", new LuaCSFunction(StopObjectSound));
		L.RegFunction("PauseObjectSound", new LuaCSFunction(PauseObjectSound));
		L.RegFunction("ResumeObjectSound", new LuaCSFunction(ResumeObjectSound));
		L.RegFunction("UnLoadSoundCache", new LuaCSFunction(UnLoadSoundCache));
		// Lua's New maps to the constructor stub below.
		L.RegFunction("New", new LuaCSFunction(_CreatesoundManager));
		// Installed as the __tostring metamethod, so Lua's tostring on an instance calls the C#
		// ToString.
		L.RegFunction("__tostring", new LuaCSFunction(Lua_ToString));
		L.RegFunction("GetClassType", new LuaCSFunction(GetClassType));
		L.EndClass();
	}

	/// <summary>
	/// Only a call with no arguments builds an object; any other count raises a Lua error naming
	/// soundManager.New.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreatesoundManager(IntPtr L)
	{
		try
		{
			// lua_gettop gives the number of values on the stack, which here are the arguments
			// passed.
			int count = LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				soundManager obj = new soundManager();
				// PushObject hands the new object to Lua, and 1 is the number of results.
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				// luaL_throw raises the error in Lua, and its return value is passed back as the
				// stub's result.
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: soundManager.New");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Has no try block or argument check; it ignores any arguments and returns the cached Type.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Takes exactly zero arguments, so Lua must call it with a dot; the colon form passes the
	/// table as an argument and fails the count check.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetInstance(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			soundManager obj = soundManager.GetInstance();
			ToLua.PushObject(L, obj);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Expects the instance plus one number, so Lua calls it with a colon; the Lua number arrives
	/// as a double and is narrowed to float.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetBGMusicVolume(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// CheckObject raises an error when slot 1 does not hold a soundManager.
			soundManager obj = (soundManager)ToLua.CheckObject(L, 1, typeof(soundManager));
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.SetBGMusicVolume(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetSoundVolume(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			soundManager obj = (soundManager)ToLua.CheckObject(L, 1, typeof(soundManager));
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.SetSoundVolume(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Like the other one-argument stubs, this takes only the instance; a dot call with no object
	/// fails the count check.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopBgSound(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			soundManager obj = (soundManager)ToLua.CheckObject(L, 1, typeof(soundManager));
			obj.StopBgSound();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopAllSound(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			soundManager obj = (soundManager)ToLua.CheckObject(L, 1, typeof(soundManager));
			obj.StopAllSound();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PauseAllSound(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			soundManager obj = (soundManager)ToLua.CheckObject(L, 1, typeof(soundManager));
			obj.PauseAllSound();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResumeAllSound(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			soundManager obj = (soundManager)ToLua.CheckObject(L, 1, typeof(soundManager));
			obj.ResumeAllSound();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CleanupCache(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			soundManager obj = (soundManager)ToLua.CheckObject(L, 1, typeof(soundManager));
			obj.CleanupCache();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// luaL_checkboolean requires an actual boolean in slot 2.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SwitchSound(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			soundManager obj = (soundManager)ToLua.CheckObject(L, 1, typeof(soundManager));
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.SwitchSound(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SwitchMusic(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			soundManager obj = (soundManager)ToLua.CheckObject(L, 1, typeof(soundManager));
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.SwitchMusic(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Four slots: the instance, a name string, a flag, and a number truncated to int, so 2.9
	/// arrives as 2.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayUISound(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			soundManager obj = (soundManager)ToLua.CheckObject(L, 1, typeof(soundManager));
			string arg0 = ToLua.CheckString(L, 2);
			bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
			int arg2 = (int)LuaDLL.luaL_checknumber(L, 4);
			obj.PlayUISound(arg0, arg1, arg2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The single number is cast to int with the same truncation.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PauseUISound(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			soundManager obj = (soundManager)ToLua.CheckObject(L, 1, typeof(soundManager));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.PauseUISound(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopUISound(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			soundManager obj = (soundManager)ToLua.CheckObject(L, 1, typeof(soundManager));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.StopUISound(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Three slots: the instance, a name string and a boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayBGMusic(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			soundManager obj = (soundManager)ToLua.CheckObject(L, 1, typeof(soundManager));
			string arg0 = ToLua.CheckString(L, 2);
			bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
			obj.PlayBGMusic(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PauseBGMusic(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			soundManager obj = (soundManager)ToLua.CheckObject(L, 1, typeof(soundManager));
			obj.PauseBGMusic();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopBGMusic(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			soundManager obj = (soundManager)ToLua.CheckObject(L, 1, typeof(soundManager));
			obj.StopBGMusic();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResumeBGMusic(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			soundManager obj = (soundManager)ToLua.CheckObject(L, 1, typeof(soundManager));
			obj.ResumeBGMusic();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Slot 2 must hold a GameObject accepted by CheckUnityObject; slots 3 and 4 carry a string and
	/// a boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayObjectSound(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			soundManager obj = (soundManager)ToLua.CheckObject(L, 1, typeof(soundManager));
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			string arg1 = ToLua.CheckString(L, 3);
			bool arg2 = LuaDLL.luaL_checkboolean(L, 4);
			obj.PlayObjectSound(arg0, arg1, arg2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// The stop, pause and resume stubs for object sounds each take the instance and one
	/// GameObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopObjectSound(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			soundManager obj = (soundManager)ToLua.CheckObject(L, 1, typeof(soundManager));
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			obj.StopObjectSound(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PauseObjectSound(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			soundManager obj = (soundManager)ToLua.CheckObject(L, 1, typeof(soundManager));
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			obj.PauseObjectSound(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResumeObjectSound(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			soundManager obj = (soundManager)ToLua.CheckObject(L, 1, typeof(soundManager));
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			obj.ResumeObjectSound(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// A one-argument stub like StopBgSound; it returns 0 because the call pushes nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnLoadSoundCache(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			soundManager obj = (soundManager)ToLua.CheckObject(L, 1, typeof(soundManager));
			obj.UnLoadSoundCache();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Has no try block and no count check; slot 1 is converted with ToObject, and nil is pushed
	/// when that gives null.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		object obj = ToLua.ToObject(L, 1);

		if (obj != null)
		{
			LuaDLL.lua_pushstring(L, obj.ToString());
		}
		else
		{
			LuaDLL.lua_pushnil(L);
		}

		return 1;
	}
}
