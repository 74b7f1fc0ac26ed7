// Part of the Lua runtime stand-in (tolua# replacement over KeraLua).
namespace LuaInterface
{
    /// <summary>The raw bytes of a Lua string (no text decoding).</summary>
    public class LuaStringBuffer
    {
        public byte[] buffer;

        internal LuaStringBuffer(byte[] buffer)
        {
            this.buffer = buffer;
        }
    }
}
