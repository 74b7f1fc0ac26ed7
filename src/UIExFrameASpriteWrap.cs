/*
 * Exposes UIExFrameASprite, a UISprite subtype, to Lua through the ToLua binding layer. Register
 * binds each Lua-visible name to one of the static callbacks below. Methods become functions, and
 * fields and properties become getter/setter pairs. Every callback takes its arguments from the
 * Lua stack, with slot 1 holding the instance for instance members. It calls the matching
 * UIExFrameASprite member, pushes any result and returns how many values it pushed. Most callbacks
 * catch C# exceptions and turn them into Lua errors through toluaL_exception, so a failure in the
 * sprite code reaches the Lua caller as an ordinary error.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class UIExFrameASpriteWrap
{
	/// <summary>
	/// Every RegFunction and RegVar call must sit between BeginClass and EndClass, because those
	/// calls attach names to the class table that BeginClass opened. The second BeginClass argument
	/// names UISprite as the base type for this class.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UIExFrameASprite), typeof(UISprite));
		L.RegFunction("Create", new LuaCSFunction(UIExFrameASpriteWrap.Create));
		L.RegFunction("Clear", new LuaCSFunction(UIExFrameASpriteWrap.Clear));
		L.RegFunction("OnInit", new LuaCSFunction(UIExFrameASpriteWrap.OnInit));
		L.RegFunction("ChangeSprite", new LuaCSFunction(UIExFrameASpriteWrap.ChangeSprite));
		L.RegFunction("AddSprite", new LuaCSFunction(UIExFrameASpriteWrap.AddSprite));
		L.RegFunction("RemoveSprite", new LuaCSFunction(UIExFrameASpriteWrap.RemoveSprite));
		L.RegFunction("SetIntervalSec", new LuaCSFunction(UIExFrameASpriteWrap.SetIntervalSec));
		L.RegFunction("Play", new LuaCSFunction(UIExFrameASpriteWrap.Play));
		L.RegFunction("Stop", new LuaCSFunction(UIExFrameASpriteWrap.Stop));
		L.RegFunction("ResetToBegin", new LuaCSFunction(UIExFrameASpriteWrap.ResetToBegin));
		// __eq and __tostring are Lua metamethod names, so == between two instances and tostring()
		// on an instance are routed to op_Equality and Lua_ToString.
		L.RegFunction("__eq", new LuaCSFunction(UIExFrameASpriteWrap.op_Equality));
		L.RegFunction("__tostring", new LuaCSFunction(UIExFrameASpriteWrap.Lua_ToString));
		// ReduceAtlasCountHandler is static on UIExFrameASprite, so its getter and setter never
		// read an instance from slot 1.
		L.RegVar("ReduceAtlasCountHandler", new LuaCSFunction(UIExFrameASpriteWrap.get_ReduceAtlasCountHandler), new LuaCSFunction(UIExFrameASpriteWrap.set_ReduceAtlasCountHandler));
		L.RegVar("mSprites", new LuaCSFunction(UIExFrameASpriteWrap.get_mSprites), new LuaCSFunction(UIExFrameASpriteWrap.set_mSprites));
		L.RegVar("resLoadCallback", new LuaCSFunction(UIExFrameASpriteWrap.get_resLoadCallback), new LuaCSFunction(UIExFrameASpriteWrap.set_resLoadCallback));
		L.RegVar("PerfectAfterLoad", new LuaCSFunction(UIExFrameASpriteWrap.get_PerfectAfterLoad), new LuaCSFunction(UIExFrameASpriteWrap.set_PerfectAfterLoad));
		L.RegVar("mIntervalSec", new LuaCSFunction(UIExFrameASpriteWrap.get_mIntervalSec), new LuaCSFunction(UIExFrameASpriteWrap.set_mIntervalSec));
		L.RegVar("dirty", new LuaCSFunction(UIExFrameASpriteWrap.get_dirty), new LuaCSFunction(UIExFrameASpriteWrap.set_dirty));
		L.RegVar("ignoreBatch", new LuaCSFunction(UIExFrameASpriteWrap.get_ignoreBatch), new LuaCSFunction(UIExFrameASpriteWrap.set_ignoreBatch));
		L.RegVar("Gray", new LuaCSFunction(UIExFrameASpriteWrap.get_Gray), new LuaCSFunction(UIExFrameASpriteWrap.set_Gray));
		// Passing null as the setter makes material read-only from Lua; spriteCount below is
		// registered the same way.
		L.RegVar("material", new LuaCSFunction(UIExFrameASpriteWrap.get_material), null);
		L.RegVar("playStyle", new LuaCSFunction(UIExFrameASpriteWrap.get_playStyle), new LuaCSFunction(UIExFrameASpriteWrap.set_playStyle));
		L.RegVar("spriteCount", new LuaCSFunction(UIExFrameASpriteWrap.get_spriteCount), null);
		L.RegVar("AtlasName", new LuaCSFunction(UIExFrameASpriteWrap.get_AtlasName), new LuaCSFunction(UIExFrameASpriteWrap.set_AtlasName));
		L.RegVar("SpriteName", new LuaCSFunction(UIExFrameASpriteWrap.get_SpriteName), new LuaCSFunction(UIExFrameASpriteWrap.set_SpriteName));
		// Registering the delegate type name as a function lets Lua build a
		// ReduceAtlasCountDelegate from a Lua function, for example to assign to
		// ReduceAtlasCountHandler.
		L.RegFunction("ReduceAtlasCountDelegate", new LuaCSFunction(UIExFrameASpriteWrap.UIExFrameASprite_ReduceAtlasCountDelegate));
		L.RegFunction("GetClassType", new LuaCSFunction(UIExFrameASpriteWrap.GetClassType));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, UIExFrameASpriteWrap.classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Create(IntPtr L)
	{
		int result;
		try
		{
			// lua_gettop returns the number of values on the stack, which here is the number of
			// arguments passed from Lua.
			int num = LuaDLL.lua_gettop(L);
			if (num == 2 && TypeChecker.CheckTypes(L, 1, new Type[]
			{
				typeof(string),
				typeof(GameObject)
			}))
			{
				// In this overload the first string is passed as a prefab name; in the
				// four-argument overload the same slot is passed as an atlas name.
				string prefabName = ToLua.ToString(L, 1);
				GameObject parent = (GameObject)ToLua.ToObject(L, 2);
				UIExFrameASprite obj = UIExFrameASprite.Create(prefabName, parent);
				ToLua.Push(L, obj);
				result = 1;
			}
			else if (num == 4 && TypeChecker.CheckTypes(L, 1, new Type[]
			{
				typeof(string),
				typeof(GameObject),
				typeof(string),
				typeof(string)
			}))
			{
				string atlasName = ToLua.ToString(L, 1);
				GameObject parent2 = (GameObject)ToLua.ToObject(L, 2);
				string name = ToLua.ToString(L, 3);
				string defaultSprite = ToLua.ToString(L, 4);
				UIExFrameASprite obj2 = UIExFrameASprite.Create(atlasName, parent2, name, defaultSprite);
				ToLua.Push(L, obj2);
				result = 1;
			}
			else
			{
				// luaL_throw raises the Lua error, and its return value is passed back only so
				// that every path returns an int.
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: UIExFrameASprite.Create");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Clear(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)ToLua.CheckObject(L, 1, typeof(UIExFrameASprite));
			exFrameASprite.Clear();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnInit(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)ToLua.CheckObject(L, 1, typeof(UIExFrameASprite));
			exFrameASprite.OnInit();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ChangeSprite(IntPtr L)
	{
		int result;
		try
		{
			// Expects three values: the instance, a frame index and a sprite name.
			ToLua.CheckArgsCount(L, 3);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)ToLua.CheckObject(L, 1, typeof(UIExFrameASprite));
			// Lua numbers arrive as doubles, and the int cast truncates toward zero, so an index
			// of 2.9 becomes 2 and -0.5 becomes 0. A non-number in slot 2 raises a Lua error
			// before ChangeSprite runs.
			int index = (int)LuaDLL.luaL_checknumber(L, 2);
			string strName = ToLua.CheckString(L, 3);
			exFrameASprite.ChangeSprite(index, strName);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddSprite(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)ToLua.CheckObject(L, 1, typeof(UIExFrameASprite));
			string strName = ToLua.CheckString(L, 2);
			exFrameASprite.AddSprite(strName);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RemoveSprite(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)ToLua.CheckObject(L, 1, typeof(UIExFrameASprite));
			string strName = ToLua.CheckString(L, 2);
			exFrameASprite.RemoveSprite(strName);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetIntervalSec(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)ToLua.CheckObject(L, 1, typeof(UIExFrameASprite));
			// The double from Lua is narrowed to float, so a value such as 0.1 is stored as the
			// nearest float rather than exactly.
			float sec = (float)LuaDLL.luaL_checknumber(L, 2);
			exFrameASprite.SetIntervalSec(sec);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Play(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)ToLua.CheckObject(L, 1, typeof(UIExFrameASprite));
			exFrameASprite.Play();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Stop(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)ToLua.CheckObject(L, 1, typeof(UIExFrameASprite));
			exFrameASprite.Stop();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ResetToBegin(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)ToLua.CheckObject(L, 1, typeof(UIExFrameASprite));
			exFrameASprite.ResetToBegin();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object x = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object y = (UnityEngine.Object)ToLua.ToObject(L, 2);
			bool b = x == y;
			LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Lua_ToString(IntPtr L)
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

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_ReduceAtlasCountHandler(IntPtr L)
	{
		ToLua.Push(L, UIExFrameASprite.ReduceAtlasCountHandler);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_mSprites(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)obj;
			List<string> mSprites = exFrameASprite.mSprites;
			ToLua.PushObject(L, mSprites);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index mSprites on a nil value" : e.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_resLoadCallback(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)obj;
			LuaFunction resLoadCallback = exFrameASprite.resLoadCallback;
			// The stored LuaFunction is pushed back as it is, so Lua gets the same callback that
			// set_resLoadCallback stored.
			ToLua.Push(L, resLoadCallback);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index resLoadCallback on a nil value" : e.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_PerfectAfterLoad(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)obj;
			bool perfectAfterLoad = exFrameASprite.PerfectAfterLoad;
			LuaDLL.lua_pushboolean(L, perfectAfterLoad);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index PerfectAfterLoad on a nil value" : e.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_mIntervalSec(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)obj;
			float mIntervalSec = exFrameASprite.mIntervalSec;
			// The float field is widened to double, the number type that Lua uses.
			LuaDLL.lua_pushnumber(L, (double)mIntervalSec);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index mIntervalSec on a nil value" : e.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_dirty(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)obj;
			bool dirty = exFrameASprite.dirty;
			LuaDLL.lua_pushboolean(L, dirty);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index dirty on a nil value" : e.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_ignoreBatch(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)obj;
			bool ignoreBatch = exFrameASprite.ignoreBatch;
			LuaDLL.lua_pushboolean(L, ignoreBatch);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index ignoreBatch on a nil value" : e.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Gray(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)obj;
			bool gray = exFrameASprite.Gray;
			LuaDLL.lua_pushboolean(L, gray);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index Gray on a nil value" : e.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_material(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)obj;
			Material material = exFrameASprite.material;
			ToLua.Push(L, material);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index material on a nil value" : e.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_playStyle(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)obj;
			UIExFrameASprite.PlayStyle playStyle = exFrameASprite.playStyle;
			// The enum value goes through ToLua.Push rather than a plain integer push, unlike the
			// numeric getters.
			ToLua.Push(L, playStyle);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index playStyle on a nil value" : e.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_spriteCount(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)obj;
			int spriteCount = exFrameASprite.spriteCount;
			// spriteCount is pushed as a Lua integer, and it has no setter, so Lua cannot assign
			// it.
			LuaDLL.lua_pushinteger(L, spriteCount);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index spriteCount on a nil value" : e.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_AtlasName(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)obj;
			string atlasName = exFrameASprite.AtlasName;
			LuaDLL.lua_pushstring(L, atlasName);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index AtlasName on a nil value" : e.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_SpriteName(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)obj;
			string spriteName = exFrameASprite.SpriteName;
			LuaDLL.lua_pushstring(L, spriteName);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index SpriteName on a nil value" : e.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_ReduceAtlasCountHandler(IntPtr L)
	{
		int result;
		try
		{
			UIExFrameASprite.ReduceAtlasCountDelegate reduceAtlasCountHandler = null;
			LuaTypes luaTypes = LuaDLL.lua_type(L, 2);
			if (luaTypes == LuaTypes.LUA_TFUNCTION)
			{
				LuaFunction func = ToLua.ToLuaFunction(L, 2);
				// The as-cast yields null if the factory returns a delegate of another type, and
				// null is then stored as the handler.
				reduceAtlasCountHandler = (DelegateFactory.CreateDelegate(typeof(UIExFrameASprite.ReduceAtlasCountDelegate), func) as UIExFrameASprite.ReduceAtlasCountDelegate);
			}
			else
			{
				reduceAtlasCountHandler = (UIExFrameASprite.ReduceAtlasCountDelegate)ToLua.CheckObject(L, 2, typeof(UIExFrameASprite.ReduceAtlasCountDelegate));
			}
			UIExFrameASprite.ReduceAtlasCountHandler = reduceAtlasCountHandler;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_mSprites(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)obj;
			List<string> mSprites = (List<string>)ToLua.CheckObject(L, 2, typeof(List<string>));
			exFrameASprite.mSprites = mSprites;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index mSprites on a nil value" : e.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_resLoadCallback(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)obj;
			// CheckLuaFunction requires slot 2 to be a Lua function, and the stored reference is
			// what get_resLoadCallback later returns.
			LuaFunction resLoadCallback = ToLua.CheckLuaFunction(L, 2);
			exFrameASprite.resLoadCallback = resLoadCallback;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index resLoadCallback on a nil value" : e.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_PerfectAfterLoad(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)obj;
			// luaL_checkboolean requires a boolean in slot 2 before the field is written;
			// set_dirty, set_ignoreBatch and set_Gray check the same way.
			bool perfectAfterLoad = LuaDLL.luaL_checkboolean(L, 2);
			exFrameASprite.PerfectAfterLoad = perfectAfterLoad;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index PerfectAfterLoad on a nil value" : e.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_mIntervalSec(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)obj;
			// The Lua double is narrowed to float before it is stored, so the value read back can
			// differ slightly from the one assigned.
			float mIntervalSec = (float)LuaDLL.luaL_checknumber(L, 2);
			exFrameASprite.mIntervalSec = mIntervalSec;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index mIntervalSec on a nil value" : e.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_dirty(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)obj;
			bool dirty = LuaDLL.luaL_checkboolean(L, 2);
			exFrameASprite.dirty = dirty;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index dirty on a nil value" : e.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_ignoreBatch(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)obj;
			bool ignoreBatch = LuaDLL.luaL_checkboolean(L, 2);
			exFrameASprite.ignoreBatch = ignoreBatch;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index ignoreBatch on a nil value" : e.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_Gray(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)obj;
			bool gray = LuaDLL.luaL_checkboolean(L, 2);
			exFrameASprite.Gray = gray;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index Gray on a nil value" : e.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_playStyle(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)obj;
			// The Lua number is truncated to int and then cast to PlayStyle. A C# enum cast does
			// not validate its value, so any integer is stored, including one that matches no
			// PlayStyle member.
			UIExFrameASprite.PlayStyle playStyle = (UIExFrameASprite.PlayStyle)((int)LuaDLL.luaL_checknumber(L, 2));
			exFrameASprite.playStyle = playStyle;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index playStyle on a nil value" : e.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_AtlasName(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)obj;
			// CheckString raises a Lua error unless slot 2 is a string, and only then is the
			// AtlasName setter invoked.
			string atlasName = ToLua.CheckString(L, 2);
			exFrameASprite.AtlasName = atlasName;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index AtlasName on a nil value" : e.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_SpriteName(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UIExFrameASprite exFrameASprite = (UIExFrameASprite)obj;
			// Uses the same string check as set_AtlasName before it assigns SpriteName.
			string spriteName = ToLua.CheckString(L, 2);
			exFrameASprite.SpriteName = spriteName;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj == null) ? "attempt to index SpriteName on a nil value" : e.Message);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UIExFrameASprite_ReduceAtlasCountDelegate(IntPtr L)
	{
		int result;
		try
		{
			LuaFunction func = ToLua.CheckLuaFunction(L, 1);
			Delegate d = DelegateFactory.CreateDelegate(typeof(UIExFrameASprite.ReduceAtlasCountDelegate), func);
			ToLua.Push(L, d);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Initialized once when the wrapper type is first used, so GetClassType pushes the same Type
	/// object on every call.
	/// </summary>
	private static Type classType = typeof(UIExFrameASprite);
}
