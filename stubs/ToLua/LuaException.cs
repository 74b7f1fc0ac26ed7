// Part of the Lua runtime stand-in (tolua# replacement over KeraLua).
using System;

namespace LuaInterface
{
    /// <summary>A wrong argument found by a check function (luaL_checknumber, ToLua.CheckObject, ...).</summary>
    public class LuaException : Exception
    {
        public LuaException(string message) : base(message) { }
    }

    /// <summary>
    /// A Lua error that reached C# (DoString, DoFile, LuaFunction.Call). The message starts with "LuaScriptException"
    /// (the game's log hook looks for it) and ends with the Lua traceback.
    /// </summary>
    public class LuaScriptException : Exception
    {
        // The Lua error message alone, handed on unchanged if the error goes back into Lua.
        internal readonly string luaMessage;

        internal LuaScriptException(string luaMessage, string traceback)
            : base("LuaScriptException: " + luaMessage + (string.IsNullOrEmpty(traceback) ? "" : "\n" + traceback))
        {
            this.luaMessage = luaMessage;
        }
    }
}
