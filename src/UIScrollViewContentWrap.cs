/*
 * Exposes UIScrollViewContent to Lua through tolua. Register lists one static factory, sixteen
 * instance methods, the __eq and __tostring metamethods and six properties. Instance methods check
 * an exact argument count and take the view from slot 1 with CheckObject. Property callbacks take
 * the view with ToObject and report an empty slot 1 as a nil-index error. Lua numbers arrive as
 * doubles and are truncated by (int) casts wherever an int or enum is needed. Every callback but
 * GetClassType and __tostring turns C# exceptions into Lua errors through toluaL_exception.
 */
using System;
using LuaInterface;

/// <summary>Lua binding of UIScrollViewContent: its public members.</summary>
public class UIScrollViewContentWrap
{
	public static void Register(LuaState L)
	{
		// Every entry must stay between BeginClass and EndClass to be added to the
		// UIScrollViewContent table, and MonoBehaviour is named as its base.
		L.BeginClass(typeof(UIScrollViewContent), typeof(UnityEngine.MonoBehaviour));
		// CreateScrollView is static and takes no self, so Lua calls it with a dot on the class
		// table.
		L.RegFunction("CreateScrollView", CreateScrollView);
		L.RegFunction("DeleteCell", DeleteCell);
		L.RegFunction("ResetCellNum", ResetCellNum);
		L.RegFunction("SetClipMoveCallBack", SetClipMoveCallBack);
		L.RegFunction("SetCellInvisibleCallBack", SetCellInvisibleCallBack);
		L.RegFunction("SetMoveStopCallBack", SetMoveStopCallBack);
		L.RegFunction("SetCellWidth", SetCellWidth);
		L.RegFunction("SetCellHeight", SetCellHeight);
		L.RegFunction("UpdateAll", UpdateAll);
		L.RegFunction("UpdateCellIndex", UpdateCellIndex);
		L.RegFunction("GetFirstCellIndex", GetFirstCellIndex);
		L.RegFunction("ScrollNext", ScrollNext);
		L.RegFunction("MoveTo", MoveTo);
		L.RegFunction("MoveToMin", MoveToMin);
		L.RegFunction("MoveToMax", MoveToMax);
		L.RegFunction("ScrollPrevious", ScrollPrevious);
		L.RegFunction("SetOffset", SetOffset);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegVar("speed", get_speed, set_speed);
		L.RegVar("isGiveBack", get_isGiveBack, set_isGiveBack);
		// mAutoDock and autoDock are registered as two separate properties, each with its own
		// getter and setter.
		L.RegVar("mAutoDock", get_mAutoDock, set_mAutoDock);
		L.RegVar("autoDock", get_autoDock, set_autoDock);
		L.RegVar("useCreateIndex", get_useCreateIndex, set_useCreateIndex);
		// cacheTrans has a getter only, and no setter callback is registered for it.
		L.RegVar("cacheTrans", get_cacheTrans, null);
		L.RegFunction("GetClassType", GetClassType);
		L.EndClass();
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int CreateScrollView(IntPtr L)
	{
		try
		{
			// The overload is chosen by raw stack size, because the C# method has a 9-parameter
			// form and a 10-parameter form. A call with 10 values takes the second branch, while a
			// call with 8 or 11 values falls through to the throw.
			int count = LuaDLL.lua_gettop(L);
			if (count == 9)
			{
				UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.GameObject));
				// ToVector2 is used here rather than a Check call, so this wrapper reads slots 2
				// and 3 without its own type check.
				UnityEngine.Vector2 arg1 = ToLua.ToVector2(L, 2);
				UnityEngine.Vector2 arg2 = ToLua.ToVector2(L, 3);
				int arg3 = (int)LuaDLL.luaL_checknumber(L, 4);
				// The number is cast to int and then to the Movement enum with no range check. For
				// example, 1.7 becomes member value 1, and any integer is accepted whether or not
				// it names a defined member.
				UIScrollView.Movement arg4 = (UIScrollView.Movement)(int)LuaDLL.luaL_checknumber(L, 5);
				UnityEngine.GameObject arg5 = (UnityEngine.GameObject)ToLua.CheckUnityObject(L, 6, typeof(UnityEngine.GameObject));
				// CheckLuaFunction converts slot 7 into a LuaFunction reference that is handed to
				// the factory.
				LuaInterface.LuaFunction arg6 = ToLua.CheckLuaFunction(L, 7);
				string arg7 = ToLua.CheckString(L, 8);
				bool arg8 = LuaDLL.luaL_checkboolean(L, 9);
				UIScrollViewContent o = UIScrollViewContent.CreateScrollView(arg0, arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8);
				// The created view is pushed back as the single return value.
				ToLua.Push(L, o);
				return 1;
			}
			else if (count == 10)
			{
				UnityEngine.GameObject arg0 = (UnityEngine.GameObject)ToLua.CheckUnityObject(L, 1, typeof(UnityEngine.GameObject));
				UnityEngine.Vector2 arg1 = ToLua.ToVector2(L, 2);
				UnityEngine.Vector2 arg2 = ToLua.ToVector2(L, 3);
				int arg3 = (int)LuaDLL.luaL_checknumber(L, 4);
				UIScrollView.Movement arg4 = (UIScrollView.Movement)(int)LuaDLL.luaL_checknumber(L, 5);
				UnityEngine.GameObject arg5 = (UnityEngine.GameObject)ToLua.CheckUnityObject(L, 6, typeof(UnityEngine.GameObject));
				LuaInterface.LuaFunction arg6 = ToLua.CheckLuaFunction(L, 7);
				string arg7 = ToLua.CheckString(L, 8);
				bool arg8 = LuaDLL.luaL_checkboolean(L, 9);
				// The only difference from the 9-argument branch is this trailing boolean in slot
				// 10, which is passed as the last parameter.
				bool arg9 = LuaDLL.luaL_checkboolean(L, 10);
				UIScrollViewContent o = UIScrollViewContent.CreateScrollView(arg0, arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8, arg9);
				ToLua.Push(L, o);
				return 1;
			}
			// This is reached for any stack size other than 9 or 10, and it raises a Lua error
			// that names the method.
			return LuaDLL.luaL_throw(L, "invalid arguments to method: UIScrollViewContent.CreateScrollView");
		}
		catch (Exception e)
		{
			// Exceptions thrown inside CreateScrollView itself, not only argument errors, surface
			// in Lua through this path.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int DeleteCell(IntPtr L)
	{
		try
		{
			// Two values are required: self and an index that (int) truncates, so 3.6 becomes 3.
			ToLua.CheckArgsCount(L, 2);
			UIScrollViewContent obj = (UIScrollViewContent)ToLua.CheckObject(L, 1, typeof(UIScrollViewContent));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.DeleteCell(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ResetCellNum(IntPtr L)
	{
		try
		{
			// ResetCellNum follows the same shape as DeleteCell: self plus one number truncated to
			// int.
			ToLua.CheckArgsCount(L, 2);
			UIScrollViewContent obj = (UIScrollViewContent)ToLua.CheckObject(L, 1, typeof(UIScrollViewContent));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.ResetCellNum(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetClipMoveCallBack(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UIScrollViewContent obj = (UIScrollViewContent)ToLua.CheckObject(L, 1, typeof(UIScrollViewContent));
			// CheckLuaFunction converts slot 2 into a LuaFunction reference that is passed to
			// SetClipMoveCallBack.
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			obj.SetClipMoveCallBack(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetCellInvisibleCallBack(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UIScrollViewContent obj = (UIScrollViewContent)ToLua.CheckObject(L, 1, typeof(UIScrollViewContent));
			// The callback is read from slot 2 the same way as for SetClipMoveCallBack.
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			obj.SetCellInvisibleCallBack(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetMoveStopCallBack(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UIScrollViewContent obj = (UIScrollViewContent)ToLua.CheckObject(L, 1, typeof(UIScrollViewContent));
			// The callback is read from slot 2 the same way as for the other two callback setters.
			LuaInterface.LuaFunction arg0 = ToLua.CheckLuaFunction(L, 2);
			obj.SetMoveStopCallBack(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetCellWidth(IntPtr L)
	{
		try
		{
			// Three values are required: self and two numbers, and both are truncated to int, so
			// 120.8 becomes 120.
			ToLua.CheckArgsCount(L, 3);
			UIScrollViewContent obj = (UIScrollViewContent)ToLua.CheckObject(L, 1, typeof(UIScrollViewContent));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			obj.SetCellWidth(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetCellHeight(IntPtr L)
	{
		try
		{
			// SetCellHeight takes the same shape of arguments as SetCellWidth: two truncated ints
			// after self.
			ToLua.CheckArgsCount(L, 3);
			UIScrollViewContent obj = (UIScrollViewContent)ToLua.CheckObject(L, 1, typeof(UIScrollViewContent));
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			int arg1 = (int)LuaDLL.luaL_checknumber(L, 3);
			obj.SetCellHeight(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int UpdateAll(IntPtr L)
	{
		try
		{
			// Only self is taken, so any extra value makes CheckArgsCount fail.
			ToLua.CheckArgsCount(L, 1);
			UIScrollViewContent obj = (UIScrollViewContent)ToLua.CheckObject(L, 1, typeof(UIScrollViewContent));
			obj.UpdateAll();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int UpdateCellIndex(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UIScrollViewContent obj = (UIScrollViewContent)ToLua.CheckObject(L, 1, typeof(UIScrollViewContent));
			// The index is truncated toward zero, so -0.5 becomes 0.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			obj.UpdateCellIndex(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetFirstCellIndex(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UIScrollViewContent obj = (UIScrollViewContent)ToLua.CheckObject(L, 1, typeof(UIScrollViewContent));
			// The int result is pushed with lua_pushinteger. GetFirstCellIndex is the only
			// instance method in this binding that returns a value to Lua.
			int o = obj.GetFirstCellIndex();
			LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ScrollNext(IntPtr L)
	{
		try
		{
			// No arguments are taken beyond self; ScrollPrevious below has the same shape.
			ToLua.CheckArgsCount(L, 1);
			UIScrollViewContent obj = (UIScrollViewContent)ToLua.CheckObject(L, 1, typeof(UIScrollViewContent));
			obj.ScrollNext();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int MoveTo(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 3);
			UIScrollViewContent obj = (UIScrollViewContent)ToLua.CheckObject(L, 1, typeof(UIScrollViewContent));
			// Slot 2 is an int index truncated from the Lua number, and slot 3 must be a boolean
			// for luaL_checkboolean to accept it.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			bool arg1 = LuaDLL.luaL_checkboolean(L, 3);
			obj.MoveTo(arg0, arg1);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int MoveToMin(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UIScrollViewContent obj = (UIScrollViewContent)ToLua.CheckObject(L, 1, typeof(UIScrollViewContent));
			// MoveToMin and MoveToMax each take a single boolean after self.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.MoveToMin(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int MoveToMax(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UIScrollViewContent obj = (UIScrollViewContent)ToLua.CheckObject(L, 1, typeof(UIScrollViewContent));
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			obj.MoveToMax(arg0);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ScrollPrevious(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			UIScrollViewContent obj = (UIScrollViewContent)ToLua.CheckObject(L, 1, typeof(UIScrollViewContent));
			obj.ScrollPrevious();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetOffset(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UIScrollViewContent obj = (UIScrollViewContent)ToLua.CheckObject(L, 1, typeof(UIScrollViewContent));
			// Unlike the other numeric method arguments, this one is narrowed to float rather than
			// int, so fractions survive: 2.5 stays 2.5.
			float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
			obj.SetOffset(arg0);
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
		ToLua.Push(L, typeof(UIScrollViewContent));
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		// When slot 1 yields no object, tostring returns nil instead of raising an error.
		object obj = ToLua.ToObject(L, 1);
		if (obj != null) LuaDLL.lua_pushstring(L, obj.ToString());
		else LuaDLL.lua_pushnil(L);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// Unity's == overload is used, so a destroyed view compares equal to nil. A
			// non-UnityEngine.Object operand makes the cast throw, and the catch reports it as a
			// Lua error.
			UnityEngine.Object a = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object b = (UnityEngine.Object)ToLua.ToObject(L, 2);
			LuaDLL.lua_pushboolean(L, a == b);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_speed(IntPtr L)
	{
		// o lives outside the try so the catch can report an empty slot 1 as a nil-index error
		// naming speed instead of the NullReferenceException text.
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UIScrollViewContent obj = (UIScrollViewContent)o;
			LuaDLL.lua_pushnumber(L, obj.speed);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index speed on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_speed(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UIScrollViewContent obj = (UIScrollViewContent)o;
			// speed is narrowed to float from the Lua double.
			obj.speed = (float)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index speed on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_isGiveBack(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UIScrollViewContent obj = (UIScrollViewContent)o;
			// Booleans are pushed as Lua booleans, not as numbers.
			LuaDLL.lua_pushboolean(L, obj.isGiveBack);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index isGiveBack on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_isGiveBack(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UIScrollViewContent obj = (UIScrollViewContent)o;
			// luaL_checkboolean requires slot 2 to be a Lua boolean.
			obj.isGiveBack = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index isGiveBack on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mAutoDock(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UIScrollViewContent obj = (UIScrollViewContent)o;
			// This reads the mAutoDock field, which is registered separately from autoDock.
			LuaDLL.lua_pushboolean(L, obj.mAutoDock);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mAutoDock on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mAutoDock(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UIScrollViewContent obj = (UIScrollViewContent)o;
			// Writing mAutoDock from Lua goes only to this member and does not go through
			// set_autoDock.
			obj.mAutoDock = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index mAutoDock on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_autoDock(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UIScrollViewContent obj = (UIScrollViewContent)o;
			LuaDLL.lua_pushboolean(L, obj.autoDock);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index autoDock on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_autoDock(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UIScrollViewContent obj = (UIScrollViewContent)o;
			// Writing autoDock from Lua goes only to this member and does not go through
			// set_mAutoDock.
			obj.autoDock = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index autoDock on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_useCreateIndex(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UIScrollViewContent obj = (UIScrollViewContent)o;
			LuaDLL.lua_pushboolean(L, obj.useCreateIndex);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index useCreateIndex on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_useCreateIndex(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UIScrollViewContent obj = (UIScrollViewContent)o;
			// useCreateIndex takes a boolean from slot 2, like the other flag setters.
			obj.useCreateIndex = LuaDLL.luaL_checkboolean(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index useCreateIndex on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_cacheTrans(IntPtr L)
	{
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			UIScrollViewContent obj = (UIScrollViewContent)o;
			// This is read-only. The value is pushed through ToLua.Push as an object, unlike the
			// number and boolean getters above.
			ToLua.Push(L, obj.cacheTrans);
			return 1;
		}
		catch (Exception e)
		{
			// An empty slot 1 is reported as a nil-index error naming cacheTrans.
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index cacheTrans on a nil value" : e.Message);
		}
	}
}
