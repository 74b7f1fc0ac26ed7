/*
 * Exposes the static members of the Protocal class, and two of its instance methods, to Lua
 * scripts. Register binds each Lua-visible name to one of the static callbacks below, which then
 * run when a script calls that name or touches that field. Each callback reads its arguments from
 * the Lua stack, calls into Protocal and pushes any results back. The integer it returns is the
 * number of values the script receives. The read and write state lives in Protocal's static
 * fields, so every script shares it, and the getters and setters here read and assign those same
 * fields.
 */
using System;
using LuaInterface;

public class ProtocalWrap
{
	/// <summary>
	/// Builds the Lua class table for Protocal in a fixed sequence. BeginClass must come first so
	/// that every RegFunction and RegVar call lands in that class table, and EndClass closes it at
	/// the end. RegFunction binds a script-visible name to a callback, and "New" is bound to the
	/// constructor wrapper. RegVar pairs a getter with a setter, so a script can read and assign
	/// each listed static field as if it were a plain field.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(Protocal), typeof(System.Object), null);
		L.RegFunction("ReadFmt", new LuaCSFunction(ReadFmt));
		L.RegFunction("ReadFMT", new LuaCSFunction(ReadFMT));
		L.RegFunction("SetFileSavePath", new LuaCSFunction(SetFileSavePath));
		L.RegFunction("SetFileSaveFormate", new LuaCSFunction(SetFileSaveFormate));
		L.RegFunction("ReadChar", new LuaCSFunction(ReadChar));
		L.RegFunction("ReadUchar", new LuaCSFunction(ReadUchar));
		L.RegFunction("ReadShort", new LuaCSFunction(ReadShort));
		L.RegFunction("ReadUshort", new LuaCSFunction(ReadUshort));
		L.RegFunction("ReadInt", new LuaCSFunction(ReadInt));
		L.RegFunction("ReadUint", new LuaCSFunction(ReadUint));
		L.RegFunction("ReadLong", new LuaCSFunction(ReadLong));
		L.RegFunction("ReadUlong", new LuaCSFunction(ReadUlong));
		L.RegFunction("ReadFloat", new LuaCSFunction(ReadFloat));
		L.RegFunction("ReadDouble", new LuaCSFunction(ReadDouble));
		L.RegFunction("ReadString", new LuaCSFunction(ReadString));
		L.RegFunction("ReadFileHelp", new LuaCSFunction(ReadFileHelp));
		L.RegFunction("WriteBegin", new LuaCSFunction(WriteBegin));
		L.RegFunction("WriteFmt", new LuaCSFunction(WriteFmt));
		L.RegFunction("WriteFMT", new LuaCSFunction(WriteFMT));
		L.RegFunction("WriteChar", new LuaCSFunction(WriteChar));
		L.RegFunction("WriteUchar", new LuaCSFunction(WriteUchar));
		L.RegFunction("WriteShort", new LuaCSFunction(WriteShort));
		L.RegFunction("WriteUshort", new LuaCSFunction(WriteUshort));
		L.RegFunction("WriteInt", new LuaCSFunction(WriteInt));
		L.RegFunction("WriteUint", new LuaCSFunction(WriteUint));
		L.RegFunction("WriteLong", new LuaCSFunction(WriteLong));
		L.RegFunction("WriteUlong", new LuaCSFunction(WriteUlong));
		L.RegFunction("WriteFloat", new LuaCSFunction(WriteFloat));
		L.RegFunction("WriteDouble", new LuaCSFunction(WriteDouble));
		L.RegFunction("WriteString", new LuaCSFunction(WriteString));
		L.RegFunction("WriteFileHelp", new LuaCSFunction(WriteFileHelp));
		L.RegFunction("Send", new LuaCSFunction(Send));
		L.RegFunction("pset_gs_id", new LuaCSFunction(pset_gs_id));
		L.RegFunction("pcur_msg_to_hex_string", new LuaCSFunction(pcur_msg_to_hex_string));
		// Scripts construct instances through Protocal.New(), which is routed to _CreateProtocal.
		L.RegFunction("New", new LuaCSFunction(_CreateProtocal));
		// Each RegVar below exposes one static field of Protocal, so a write from Lua changes the
		// value that all scripts and all C# callers see.
		L.RegVar("g_read_msg_type", new LuaCSFunction(get_g_read_msg_type), new LuaCSFunction(set_g_read_msg_type));
		L.RegVar("g_read_msg_length", new LuaCSFunction(get_g_read_msg_length), new LuaCSFunction(set_g_read_msg_length));
		L.RegVar("g_read_msg", new LuaCSFunction(get_g_read_msg), new LuaCSFunction(set_g_read_msg));
		L.RegVar("g_cur_read_length", new LuaCSFunction(get_g_cur_read_length), new LuaCSFunction(set_g_cur_read_length));
		L.RegVar("g_write_msg", new LuaCSFunction(get_g_write_msg), new LuaCSFunction(set_g_write_msg));
		L.RegVar("g_write_msg_type", new LuaCSFunction(get_g_write_msg_type), new LuaCSFunction(set_g_write_msg_type));
		L.RegVar("g_cur_write_length", new LuaCSFunction(get_g_cur_write_length), new LuaCSFunction(set_g_cur_write_length));
		L.RegVar("g_write_msg_length", new LuaCSFunction(get_g_write_msg_length), new LuaCSFunction(set_g_write_msg_length));
		L.RegVar("m_reader_SByte", new LuaCSFunction(get_m_reader_SByte), new LuaCSFunction(set_m_reader_SByte));
		L.RegVar("m_reader_byte", new LuaCSFunction(get_m_reader_byte), new LuaCSFunction(set_m_reader_byte));
		L.RegVar("m_reader_Int16", new LuaCSFunction(get_m_reader_Int16), new LuaCSFunction(set_m_reader_Int16));
		L.RegVar("m_reader_UInt16", new LuaCSFunction(get_m_reader_UInt16), new LuaCSFunction(set_m_reader_UInt16));
		L.RegVar("g_gs_id", new LuaCSFunction(get_g_gs_id), new LuaCSFunction(set_g_gs_id));
		L.RegVar("g_cur_savefile_path", new LuaCSFunction(get_g_cur_savefile_path), new LuaCSFunction(set_g_cur_savefile_path));
		L.RegVar("g_cur_savefile_format", new LuaCSFunction(get_g_cur_savefile_format), new LuaCSFunction(set_g_cur_savefile_format));
		L.EndClass();
	}

	/// <summary>
	/// Accepts only a call with no arguments; passing any argument raises a Lua error instead of
	/// creating an object. On success it pushes exactly one value, the new Protocal instance, and
	/// returns 1 so Lua receives that one result.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateProtocal(IntPtr L)
	{
		if (LuaDLL.lua_gettop(L) == 0)
		{
			Protocal obj = new Protocal();
			ToLua.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: Protocal.New");
			return 0;
		}
	}

	/// <summary>
	/// Pushes the System.Type object for Protocal and reports one result.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		ToLua.Push(L, typeof(Protocal));
		return 1;
	}

	/// <summary>
	/// Each getter pushes the current value of one static field and returns 1, so the Lua
	/// expression evaluates to that value. The value is read at the moment of access, not cached.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_g_read_msg_type(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocal.g_read_msg_type);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_g_read_msg_length(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocal.g_read_msg_length);
		return 1;
	}

	/// <summary>
	/// The byte array is cast to Array so that the Array overload of ToLua.Push is chosen, and Lua
	/// gets the array object itself rather than a converted value.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_g_read_msg(IntPtr L)
	{
		ToLua.Push(L, (Array)Protocal.g_read_msg);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_g_cur_read_length(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocal.g_cur_read_length);
		return 1;
	}

	/// <summary>
	/// The write buffer is pushed the same way as the read buffer, as an Array object.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_g_write_msg(IntPtr L)
	{
		ToLua.Push(L, (Array)Protocal.g_write_msg);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_g_write_msg_type(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocal.g_write_msg_type);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_g_cur_write_length(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocal.g_cur_write_length);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_g_write_msg_length(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocal.g_write_msg_length);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_m_reader_SByte(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocal.m_reader_SByte);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_m_reader_byte(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocal.m_reader_byte);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_m_reader_Int16(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocal.m_reader_Int16);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_m_reader_UInt16(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocal.m_reader_UInt16);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_g_gs_id(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocal.g_gs_id);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_g_cur_savefile_path(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocal.g_cur_savefile_path);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_g_cur_savefile_format(IntPtr L)
	{
		LuaScriptMgr.Push(L, Protocal.g_cur_savefile_format);
		return 1;
	}

	/// <summary>
	/// Setters return 0 because an assignment hands nothing back to the script.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_g_read_msg_type(IntPtr L)
	{
		// In a property setter the stack holds the object and then the new value (tolua#), so the
		// value is always read from slot 2 and never from slot 1. The Lua number is a double, and
		// the cast drops the fraction, so 7.9 becomes 7.
		Protocal.g_read_msg_type = (Int32)LuaScriptMgr.GetNumber(L, 2);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_g_read_msg_length(IntPtr L)
	{
		Protocal.g_read_msg_length = (Int32)LuaScriptMgr.GetNumber(L, 2);
		return 0;
	}

	/// <summary>
	/// The value in slot 2 must be a byte[] object already held by Lua; the setter replaces the
	/// shared read buffer reference with it.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_g_read_msg(IntPtr L)
	{
		Protocal.g_read_msg = LuaScriptMgr.GetNetObject<System.Byte[]>(L, 2);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_g_cur_read_length(IntPtr L)
	{
		Protocal.g_cur_read_length = (Int32)LuaScriptMgr.GetNumber(L, 2);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_g_write_msg(IntPtr L)
	{
		Protocal.g_write_msg = LuaScriptMgr.GetNetObject<System.Byte[]>(L, 2);
		return 0;
	}

	/// <summary>
	/// This is the only numeric setter that converts to an unsigned 32-bit value; the other numeric
	/// setters all convert to signed types or to the narrow reader types.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_g_write_msg_type(IntPtr L)
	{
		Protocal.g_write_msg_type = (UInt32)LuaScriptMgr.GetNumber(L, 2);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_g_cur_write_length(IntPtr L)
	{
		Protocal.g_cur_write_length = (Int32)LuaScriptMgr.GetNumber(L, 2);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_g_write_msg_length(IntPtr L)
	{
		Protocal.g_write_msg_length = (Int32)LuaScriptMgr.GetNumber(L, 2);
		return 0;
	}

	/// <summary>
	/// The narrow reader fields convert the Lua double straight to the field type, and this setter
	/// does not check the value's range first.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_m_reader_SByte(IntPtr L)
	{
		Protocal.m_reader_SByte = (SByte)LuaScriptMgr.GetNumber(L, 2);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_m_reader_byte(IntPtr L)
	{
		Protocal.m_reader_byte = (Byte)LuaScriptMgr.GetNumber(L, 2);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_m_reader_Int16(IntPtr L)
	{
		Protocal.m_reader_Int16 = (Int16)LuaScriptMgr.GetNumber(L, 2);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_m_reader_UInt16(IntPtr L)
	{
		Protocal.m_reader_UInt16 = (UInt16)LuaScriptMgr.GetNumber(L, 2);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_g_gs_id(IntPtr L)
	{
		Protocal.g_gs_id = (Int32)LuaScriptMgr.GetNumber(L, 2);
		return 0;
	}

	/// <summary>
	/// The save path and format setters take a Lua string from slot 2 and store it as given.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_g_cur_savefile_path(IntPtr L)
	{
		Protocal.g_cur_savefile_path = LuaScriptMgr.GetString(L, 2);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_g_cur_savefile_format(IntPtr L)
	{
		Protocal.g_cur_savefile_format = LuaScriptMgr.GetString(L, 2);
		return 0;
	}

	/// <summary>
	/// Requires exactly one string argument, the format passed on to Protocal.ReadFmt. It returns
	/// two values to Lua, the decoded object array followed by its element count. For example, a
	/// format that yields three values gives the script the array and the number 3.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ReadFmt(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string str;
		str = LuaScriptMgr.GetLuaString(L, 1);
		object[] objs = Protocal.ReadFmt(str);
		ToLua.Push(L, (Array)objs);
		int length = objs.Length;
		LuaScriptMgr.Push(L, length);
		return 2;
	}

	/// <summary>
	/// Hands the Lua state itself to Protocal.ReadFMT and returns that call's result unchanged as
	/// the result count. This means Protocal.ReadFMT pushes its own values onto the stack and
	/// decides how many the script receives.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ReadFMT(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string str = LuaScriptMgr.GetLuaString(L, 1);
		return Protocal.ReadFMT(str, L);
	}

	/// <summary>
	/// Chooses an overload by the number of arguments on the stack. With none, it reads one value
	/// through Protocal.ReadChar and returns it. With one, the Lua number is treated as an address
	/// and passed to the overload that takes an IntPtr, and nothing is returned to the script. Any
	/// other count raises a Lua error.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ReadChar(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			SByte arg0 = Protocal.ReadChar();
			LuaScriptMgr.Push(L, arg0);
			return 1;
		}
		else if (count == 1)
		{
			// The Lua double goes through long before IntPtr because IntPtr has no conversion from
			// double; a fraction is dropped, so 4096.7 becomes address 4096.
			IntPtr arg0 = (System.IntPtr)(long)LuaScriptMgr.GetNumber(L, 1);
			Protocal.ReadChar(arg0);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: Protocal.ReadChar");
			return 0;
		}
	}

	/// <summary>
	/// Follows the same dispatch as ReadChar: zero arguments read and return a value, one numeric
	/// argument is passed as an IntPtr and returns nothing.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ReadUchar(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			Byte arg0 = Protocal.ReadUchar();
			LuaScriptMgr.Push(L, arg0);
			return 1;
		}
		else if (count == 1)
		{
			IntPtr arg0 = (global::System.IntPtr)(long)LuaScriptMgr.GetNumber(L, 1);
			Protocal.ReadUchar(arg0);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: Protocal.ReadUchar");
			return 0;
		}
	}

	/// <summary>
	/// Follows the same zero-or-one-argument dispatch as ReadChar.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ReadShort(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			Int16 arg0 = Protocal.ReadShort();
			LuaScriptMgr.Push(L, arg0);
			return 1;
		}
		else if (count == 1)
		{
			IntPtr arg0 = (global::System.IntPtr)(long)LuaScriptMgr.GetNumber(L, 1);
			Protocal.ReadShort(arg0);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: Protocal.ReadShort");
			return 0;
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ReadUshort(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			UInt16 arg0 = Protocal.ReadUshort();
			LuaScriptMgr.Push(L, arg0);
			return 1;
		}
		else if (count == 1)
		{
			IntPtr arg0 = (global::System.IntPtr)(long)LuaScriptMgr.GetNumber(L, 1);
			Protocal.ReadUshort(arg0);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: Protocal.ReadUshort");
			return 0;
		}
	}

	/// <summary>
	/// Follows the same zero-or-one-argument dispatch, and with zero arguments the int that is read
	/// becomes a Lua number.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ReadInt(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			int arg0 = Protocal.ReadInt();
			LuaScriptMgr.Push(L, arg0);
			return 1;
		}
		else if (count == 1)
		{
			IntPtr arg0 = (global::System.IntPtr)(long)LuaScriptMgr.GetNumber(L, 1);
			Protocal.ReadInt(arg0);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: Protocal.ReadInt");
			return 0;
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ReadUint(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			UInt32 arg0 = Protocal.ReadUint();
			LuaScriptMgr.Push(L, arg0);
			return 1;
		}
		else if (count == 1)
		{
			IntPtr arg0 = (global::System.IntPtr)(long)LuaScriptMgr.GetNumber(L, 1);
			Protocal.ReadUint(arg0);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: Protocal.ReadUint");
			return 0;
		}
	}

	/// <summary>
	/// The 64-bit result is pushed through the Int64 overload of Push.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ReadLong(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			Int64 arg0 = Protocal.ReadLong();
			LuaScriptMgr.Push(L, arg0);
			return 1;
		}
		else if (count == 1)
		{
			IntPtr arg0 = (global::System.IntPtr)(long)LuaScriptMgr.GetNumber(L, 1);
			Protocal.ReadLong(arg0);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: Protocal.ReadLong");
			return 0;
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ReadUlong(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			UInt64 arg0 = Protocal.ReadUlong();
			LuaScriptMgr.Push(L, arg0);
			return 1;
		}
		else if (count == 1)
		{
			IntPtr arg0 = (global::System.IntPtr)(long)LuaScriptMgr.GetNumber(L, 1);
			Protocal.ReadUlong(arg0);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: Protocal.ReadUlong");
			return 0;
		}
	}

	/// <summary>
	/// Follows the same dispatch; with zero arguments the float that is read is pushed to Lua.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ReadFloat(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			float arg0 = Protocal.ReadFloat();
			LuaScriptMgr.Push(L, arg0);
			return 1;
		}
		else if (count == 1)
		{
			IntPtr arg0 = (global::System.IntPtr)(long)LuaScriptMgr.GetNumber(L, 1);
			Protocal.ReadFloat(arg0);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: Protocal.ReadFloat");
			return 0;
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ReadDouble(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			Double arg0 = Protocal.ReadDouble();
			LuaScriptMgr.Push(L, arg0);
			return 1;
		}
		else if (count == 1)
		{
			IntPtr arg0 = (global::System.IntPtr)(long)LuaScriptMgr.GetNumber(L, 1);
			Protocal.ReadDouble(arg0);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: Protocal.ReadDouble");
			return 0;
		}
	}

	/// <summary>
	/// The argument count here is one higher than in the other readers because a length is always
	/// required. With one argument (a length), it reads and returns a string. With two (an address
	/// and a length), it calls the IntPtr overload and returns nothing. For example, ReadString(16)
	/// returns a string, while ReadString(addr, 16) returns nothing.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ReadString(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			// The length is converted to int by truncation, so 16.9 passes 16.
			System.Int32 arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
			string o = Protocal.ReadString(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 2)
		{
			IntPtr arg0 = (global::System.IntPtr)(long)LuaScriptMgr.GetNumber(L, 1);
			System.Int32 arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
			Protocal.ReadString(arg0, arg1);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: Protocal.ReadString");
			return 0;
		}
	}

	/// <summary>
	/// Requires exactly one string argument and returns nothing to Lua.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetFileSavePath(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		Protocal.SetFileSavePath(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetFileSaveFormate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		Protocal.SetFileSaveFormate(arg0);
		return 0;
	}

	/// <summary>
	/// Accepts no arguments, returns one string, and raises a Lua error if any argument is passed.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ReadFileHelp(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		string o = Protocal.ReadFileHelp();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes one number, converted to UInt32, and returns Protocal.WriteBegin's integer result to
	/// the script.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int WriteBegin(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UInt32 arg0 = (uint)LuaScriptMgr.GetNumber(L, 1);
		int o = Protocal.WriteBegin(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Has no argument-count check. Slot 1 is the format string, and every later value is gathered
	/// into an object array starting at slot 2. With WriteFmt("f", 10, "x") the count is 3, so two
	/// values, 10 and "x", become the params array.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int WriteFmt(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// The count passed is count - 1 because slot 1 holds the format and is not part of the
		// params array.
		object[] arg1 = ToLua.ToParamsObject(L, 2, count - 1);
		int o = Protocal.WriteFmt(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Only the format string is read here. The Lua state is handed to Protocal.WriteFMT so that it
	/// can read the remaining arguments from the stack itself.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int WriteFMT(IntPtr L)
	{
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		int o = Protocal.WriteFMT(arg0, L);
		// The integer result is pushed above the arguments still on the stack, and since the
		// callback returns 1, Lua takes only that top value.
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Checks for exactly one argument but leaves it on the stack, because Protocal.WriteChar reads
	/// the value directly from the Lua state. The integer it returns is passed back to the script.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int WriteChar(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int o = Protocal.WriteChar(L);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int WriteUchar(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int o = Protocal.WriteUchar(L);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Uses the same pattern as WriteChar: one argument checked here, and the value itself read
	/// inside Protocal through the Lua state.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int WriteShort(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int o = Protocal.WriteShort(L);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int WriteUshort(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int o = Protocal.WriteUshort(L);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int WriteInt(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int o = Protocal.WriteInt(L);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int WriteUint(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int o = Protocal.WriteUint(L);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int WriteLong(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int o = Protocal.WriteLong(L);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int WriteUlong(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int o = Protocal.WriteUlong(L);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Uses the same single-argument pattern; the value is read from the stack inside
	/// Protocal.WriteFloat.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int WriteFloat(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int o = Protocal.WriteFloat(L);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int WriteDouble(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int o = Protocal.WriteDouble(L);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Requires two arguments. Slot 2 is converted here to an int length, while slot 1 stays on the
	/// stack for Protocal.WriteString to read through the Lua state.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int WriteString(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		System.Int32 arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		int o = Protocal.WriteString(L, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Requires one string argument, then gives Protocal.WriteFileHelp the Lua state and returns
	/// its integer result.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int WriteFileHelp(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		int o = Protocal.WriteFileHelp(L);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes one number, converted to UInt32, calls Protocal.Send with it and returns Send's
	/// integer result.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Send(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UInt32 arg0 = (uint)LuaScriptMgr.GetNumber(L, 1);
		int o = Protocal.Send(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Binds an instance method, so slot 1 must be the Protocal object. Scripts reach that with
	/// colon syntax, obj:pset_gs_id(addr), which is why the required count of 2 includes the object
	/// itself.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int pset_gs_id(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Protocal obj = LuaScriptMgr.GetNetObject<Protocal>(L, 1);
		// The address argument goes through long to IntPtr, in the same way as in the reader
		// overloads.
		System.IntPtr arg0 = (System.IntPtr)(long)LuaScriptMgr.GetNumber(L, 2);
		int o = obj.pset_gs_id(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Uses the same instance-call layout as pset_gs_id: the object is in slot 1, a numeric address
	/// in slot 2, and one integer result is returned.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int pcur_msg_to_hex_string(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Protocal obj = LuaScriptMgr.GetNetObject<Protocal>(L, 1);
		System.IntPtr arg0 = (System.IntPtr)(long)LuaScriptMgr.GetNumber(L, 2);
		int o = obj.pcur_msg_to_hex_string(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
