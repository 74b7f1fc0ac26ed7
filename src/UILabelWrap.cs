/*
 * Registers UILabel with Lua under UIWidget, with GetClassType and a text property; no setter is
 * registered, so Lua can read text but not assign it.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of UILabel: the class and its base, and text (read by UITestMain's Lua).</summary>
public class UILabelWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(UILabel), typeof(UIWidget));
		L.RegFunction("GetClassType", GetClassType);
		L.RegVar("text", get_text, null);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(UILabel));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_text(IntPtr L)
	{
		object o = null;

		try
		{
			o = ToLua.ToObject(L, 1);
			UILabel obj = (UILabel)o;
			LuaDLL.lua_pushstring(L, obj.text);
			return 1;
		}
		catch (Exception e)
		{
			// A nil label is reported as an attempt to index text on a nil value instead of the
			// raw exception message.
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index text on a nil value" : e.Message);
		}
	}
}
