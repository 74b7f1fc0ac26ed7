/*
 * Exposes ExUIButton to Lua scripts through the ToLua binding: Register declares the class with
 * UIButton as its base and maps each Lua-visible name to one of the static callbacks below. Each
 * callback reads its arguments from the Lua stack at L, calls the matching ExUIButton member,
 * pushes any result and returns how many values it pushed. Method callbacks check argument counts
 * and types first, while property getters and setters cast stack slot 1 directly and report a nil
 * or mistyped receiver as a Lua error. C# exceptions inside the try blocks are turned into Lua
 * errors instead of escaping to the native caller.
 */
using LuaInterface;
using System;
using UnityEngine;

public class ExUIButtonWrap
{
	/// <summary>
	/// Cached Type pushed by GetClassType; it is the same type handed to BeginClass.
	/// </summary>
	private static Type classType = typeof(ExUIButton);

	public static void Register(LuaState L)
	{
		// BeginClass and EndClass bracket the registration, so every RegFunction and RegVar
		// between them becomes a member of the ExUIButton class table, with UIButton recorded as
		// the base type.
		L.BeginClass(typeof(ExUIButton), typeof(UIButton), null);
		L.RegFunction("Create", new LuaCSFunction(ExUIButtonWrap.Create));
		L.RegFunction("EnableScale", new LuaCSFunction(ExUIButtonWrap.EnableScale));
		L.RegFunction("DisableScale", new LuaCSFunction(ExUIButtonWrap.DisableScale));
		L.RegFunction("BindClickEvent", new LuaCSFunction(ExUIButtonWrap.BindClickEvent));
		L.RegFunction("BindPressEvent", new LuaCSFunction(ExUIButtonWrap.BindPressEvent));
		L.RegFunction("BindReleaseEvent", new LuaCSFunction(ExUIButtonWrap.BindReleaseEvent));
		L.RegFunction("SetState", new LuaCSFunction(ExUIButtonWrap.SetState));
		// __eq and __tostring are Lua metamethods, so == between two ExUIButton userdata and
		// tostring() on one route to op_Equality and Lua_ToString.
		L.RegFunction("__eq", new LuaCSFunction(ExUIButtonWrap.op_Equality));
		L.RegFunction("__tostring", new LuaCSFunction(ExUIButtonWrap.Lua_ToString));
		// tweenScale is given a null setter, so Lua can read it but not assign it; every other
		// property pairs a getter with a setter.
		L.RegVar("tweenScale", new LuaCSFunction(ExUIButtonWrap.get_tweenScale), null);
		L.RegVar("sprite", new LuaCSFunction(ExUIButtonWrap.get_sprite), new LuaCSFunction(ExUIButtonWrap.set_sprite));
		L.RegVar("atlasName", new LuaCSFunction(ExUIButtonWrap.get_atlasName), new LuaCSFunction(ExUIButtonWrap.set_atlasName));
		L.RegVar("ClickEvent", new LuaCSFunction(ExUIButtonWrap.get_ClickEvent), new LuaCSFunction(ExUIButtonWrap.set_ClickEvent));
		L.RegVar("label", new LuaCSFunction(ExUIButtonWrap.get_label), new LuaCSFunction(ExUIButtonWrap.set_label));
		L.RegVar("normalSprite", new LuaCSFunction(ExUIButtonWrap.get_normalSprite), new LuaCSFunction(ExUIButtonWrap.set_normalSprite));
		L.RegVar("color", new LuaCSFunction(ExUIButtonWrap.get_color), new LuaCSFunction(ExUIButtonWrap.set_color));
		L.RegFunction("GetClassType", new LuaCSFunction(ExUIButtonWrap.GetClassType));
		L.EndClass();
	}

	/// <summary>
	/// The attribute marks the method as a native callback, which AOT platforms need before Lua can
	/// call it through a function pointer.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, ExUIButtonWrap.classType);
		return 1;
	}

	/// <summary>
	/// Picks between two ExUIButton.Create overloads by argument count and types: a single
	/// GameObject parent, or ten values ordered as a name string, the parent, five more strings,
	/// two integers and a boolean. Any other shape, such as two arguments, raises a Lua error
	/// naming the method.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Create(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 1 && TypeChecker.CheckTypes(L, 1, new Type[]
			{
				typeof(GameObject)
			}))
			{
				// CheckTypes has already matched slot 1 as a GameObject, so the unchecked ToObject
				// read and cast follow.
				GameObject goParent = (GameObject)ToLua.ToObject(L, 1);
				ExUIButton exUIButton = ExUIButton.Create(goParent);
				ToLua.Push(L, exUIButton);
				result = 1;
			}
			else if (num == 10 && TypeChecker.CheckTypes(L, 1, new Type[]
			{
				typeof(string),
				typeof(GameObject),
				typeof(string),
				typeof(string),
				typeof(string),
				typeof(string),
				typeof(string),
				typeof(int),
				typeof(int),
				typeof(bool)
			}))
			{
				string objName = ToLua.ToString(L, 1);
				GameObject goParent2 = (GameObject)ToLua.ToObject(L, 2);
				string normalS = ToLua.ToString(L, 3);
				string atlasName = ToLua.ToString(L, 4);
				string pressedS = ToLua.ToString(L, 5);
				string hoverS = ToLua.ToString(L, 6);
				string disableS = ToLua.ToString(L, 7);
				// lua_tonumber yields a double and the cast truncates toward zero, so a Lua 2.9
				// becomes index 2 and -1.5 becomes -1.
				int normalIndex = (int)LuaDLL.lua_tonumber(L, 8);
				int pressedIndex = (int)LuaDLL.lua_tonumber(L, 9);
				// lua_toboolean follows Lua truthiness: only nil and false give false, so a Lua 0
				// gives true.
				bool hasTweenScale = LuaDLL.lua_toboolean(L, 10);
				ExUIButton exUIButton2 = ExUIButton.Create(objName, goParent2, normalS, atlasName, pressedS, hoverS, disableS, normalIndex, pressedIndex, hasTweenScale);
				ToLua.Push(L, exUIButton2);
				result = 1;
			}
			else
			{
				// luaL_throw raises a Lua error carrying this message.
				result = LuaDLL.luaL_throw(L, "invalid arguments to method: ExUIButton.Create");
			}
		}
		catch (Exception e)
		{
			// Turns an exception thrown by the binding or by ExUIButton.Create into a Lua error,
			// so it does not unwind across the native call boundary.
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Called from Lua as button:EnableScale(); the colon syntax supplies the button as the single
	/// argument, which CheckArgsCount and CheckObject verify before the call. Returns 0 because
	/// nothing is pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EnableScale(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ExUIButton exUIButton = (ExUIButton)ToLua.CheckObject(L, 1, typeof(ExUIButton));
			exUIButton.EnableScale();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Same one-argument check as EnableScale, forwarding to DisableScale and pushing nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DisableScale(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ExUIButton exUIButton = (ExUIButton)ToLua.CheckObject(L, 1, typeof(ExUIButton));
			exUIButton.DisableScale();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Expects the button and a Lua function; CheckLuaFunction wraps slot 2 as a LuaFunction, and a
	/// non-function there raises an error before BindClickEvent is reached.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int BindClickEvent(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ExUIButton exUIButton = (ExUIButton)ToLua.CheckObject(L, 1, typeof(ExUIButton));
			LuaFunction function = ToLua.CheckLuaFunction(L, 2);
			exUIButton.BindClickEvent(function);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Same two-argument shape as BindClickEvent, forwarding the function to BindPressEvent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int BindPressEvent(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ExUIButton exUIButton = (ExUIButton)ToLua.CheckObject(L, 1, typeof(ExUIButton));
			LuaFunction function = ToLua.CheckLuaFunction(L, 2);
			exUIButton.BindPressEvent(function);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Same two-argument shape as BindClickEvent, forwarding the function to BindReleaseEvent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int BindReleaseEvent(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ExUIButton exUIButton = (ExUIButton)ToLua.CheckObject(L, 1, typeof(ExUIButton));
			LuaFunction function = ToLua.CheckLuaFunction(L, 2);
			exUIButton.BindReleaseEvent(function);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetState(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			ExUIButton exUIButton = (ExUIButton)ToLua.CheckObject(L, 1, typeof(ExUIButton));
			// The state arrives as the enum's underlying number, so Lua passes a numeric value,
			// not a name; it is truncated to int before the cast, so 1.7 becomes state 1.
			UIButtonColor.State state = (UIButtonColor.State)((int)LuaDLL.luaL_checknumber(L, 2));
			bool immediate = LuaDLL.luaL_checkboolean(L, 3);
			exUIButton.SetState(state, immediate);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Compares the two operands with UnityEngine.Object's overloaded ==, which matches by Unity
	/// object identity and also treats a destroyed object as null. An operand that is not a
	/// UnityEngine.Object fails its cast and surfaces as a Lua error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object obj = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object lhs = (UnityEngine.Object)ToLua.ToObject(L, 2);
			bool b = lhs == obj;
			LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	/// <summary>
	/// Has no try block: it only reads slot 1 and pushes either the object's ToString text or nil
	/// when slot 1 yields no object, returning 1 in both cases.
	/// </summary>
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
	private static int get_tweenScale(IntPtr L)
	{
		// Declared before the try so the catch block can tell whether a receiver was found.
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			ExUIButton exUIButton = (ExUIButton)o;
			TweenScale tweenScale = exUIButton.tweenScale;
			ToLua.Push(L, tweenScale);
			result = 1;
		}
		catch (Exception e)
		{
			// If slot 1 is nil, o stays null, the cast passes, the member access throws
			// NullReferenceException and Lua sees this index-on-nil text; if slot 1 holds another
			// type, the cast throws and its own message is used. Every getter and setter below
			// follows this pattern.
			result = LuaDLL.toluaL_exception(L, e, (o != null) ? e.Message : "attempt to index tweenScale on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_sprite(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			ExUIButton exUIButton = (ExUIButton)o;
			UIExFrameASprite sprite = exUIButton.sprite;
			ToLua.Push(L, sprite);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (o != null) ? e.Message : "attempt to index sprite on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_atlasName(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			ExUIButton exUIButton = (ExUIButton)o;
			string atlasName = exUIButton.atlasName;
			// Strings go back as Lua strings through lua_pushstring, while the component getters
			// use ToLua.Push to hand back object references.
			LuaDLL.lua_pushstring(L, atlasName);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (o != null) ? e.Message : "attempt to index atlasName on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_ClickEvent(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			ExUIButton exUIButton = (ExUIButton)o;
			// Returns the LuaFunction currently stored on the button, the same field that
			// set_ClickEvent writes.
			LuaFunction clickEvent = exUIButton.ClickEvent;
			ToLua.Push(L, clickEvent);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (o != null) ? e.Message : "attempt to index ClickEvent on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_label(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			ExUIButton exUIButton = (ExUIButton)o;
			UILabel label = exUIButton.label;
			ToLua.Push(L, label);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (o != null) ? e.Message : "attempt to index label on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_normalSprite(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			ExUIButton exUIButton = (ExUIButton)o;
			string normalSprite = exUIButton.normalSprite;
			LuaDLL.lua_pushstring(L, normalSprite);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (o != null) ? e.Message : "attempt to index normalSprite on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_color(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			ExUIButton exUIButton = (ExUIButton)o;
			Color color = exUIButton.color;
			ToLua.Push(L, color);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (o != null) ? e.Message : "attempt to index color on a nil value");
		}
		return result;
	}

	/// <summary>
	/// Setter pattern: slot 1 is the button and slot 2 the new value; CheckUnityObject checks that
	/// slot 2 is a UIExFrameASprite before assignment, and 0 is returned because nothing is pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_sprite(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			ExUIButton exUIButton = (ExUIButton)o;
			UIExFrameASprite sprite = (UIExFrameASprite)ToLua.CheckUnityObject(L, 2, typeof(UIExFrameASprite));
			exUIButton.sprite = sprite;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (o != null) ? e.Message : "attempt to index sprite on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_atlasName(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			ExUIButton exUIButton = (ExUIButton)o;
			// CheckString validates slot 2 as a string before it reaches the button.
			string atlasName = ToLua.CheckString(L, 2);
			exUIButton.atlasName = atlasName;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (o != null) ? e.Message : "attempt to index atlasName on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_ClickEvent(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			ExUIButton exUIButton = (ExUIButton)o;
			// Replaces the stored click handler with the function in slot 2; a non-function there
			// raises an error first.
			LuaFunction clickEvent = ToLua.CheckLuaFunction(L, 2);
			exUIButton.ClickEvent = clickEvent;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (o != null) ? e.Message : "attempt to index ClickEvent on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_label(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			ExUIButton exUIButton = (ExUIButton)o;
			// Slot 2 must be a UILabel; CheckUnityObject raises an error for other types.
			UILabel label = (UILabel)ToLua.CheckUnityObject(L, 2, typeof(UILabel));
			exUIButton.label = label;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (o != null) ? e.Message : "attempt to index label on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_normalSprite(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			ExUIButton exUIButton = (ExUIButton)o;
			// Same string check as set_atlasName, applied to normalSprite.
			string normalSprite = ToLua.CheckString(L, 2);
			exUIButton.normalSprite = normalSprite;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (o != null) ? e.Message : "attempt to index normalSprite on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_color(IntPtr L)
	{
		object o = null;
		int result;
		try
		{
			o = ToLua.ToObject(L, 1);
			ExUIButton exUIButton = (ExUIButton)o;
			Color color = ToLua.ToColor(L, 2);
			exUIButton.color = color;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (o != null) ? e.Message : "attempt to index color on a nil value");
		}
		return result;
	}
}
