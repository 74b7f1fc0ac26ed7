/*
 * Packs and unpacks binary network messages for both C# callers and Lua scripts, driven by format
 * strings in which c/C are 1 byte, h/H 2, i/I/f 4, l/L/d 8, sN a fixed N-byte string and F a file
 * sent as a 4-byte size plus its bytes. Reading works on the shared static buffer g_read_msg, with
 * g_read_msg_length as the cursor that every Read method advances; the Lua overloads push each
 * value onto the Lua stack instead of returning it. A message is built by WriteBegin, which clears
 * the previous one and puts the 4-byte type first; the Write methods then append at
 * g_cur_write_length, and Send hands the bytes to NetManager and zeroes them. BitConverter encodes
 * numbers in the host's byte order. All state is static, so every message read or built shares
 * these buffers and cursors.
 */
using System;
using UnityEngine;
using System.IO;
using LuaInterface;
using System.Resources;

public class Protocal
{   
    /// <summary>
    /// Type of the message being read. The error logs of ReadFmt and ReadFMT print it,
    /// FilterProtocol tests it, and WriteBegin also sets it to the outgoing type.
    /// </summary>
    public static int g_read_msg_type = 0;
    /// <summary>
    /// Despite its name, this is the read cursor: the offset in g_read_msg of the next unread byte.
    /// Every Read method starts there and advances it by the bytes it consumed. Nothing in this
    /// class resets it.
    /// </summary>
    public static int g_read_msg_length = 0;
    /// <summary>
    /// Read methods index this buffer directly. A read past its end throws from Array.Copy or
    /// BitConverter, and only CheckReadRange tests a size before copying.
    /// </summary>
    public static byte[] g_read_msg = new byte[1024 * 128];  // 最大128K
    public static int g_cur_read_length = 0;
         
    /// <summary>
    /// The outgoing message under construction: bytes 0-3 hold the type written by WriteBegin, and
    /// the fields follow.
    /// </summary>
    public static byte[] g_write_msg = new byte[1024 * 128];
    public static uint g_write_msg_type = 0;
    /// <summary>
    /// Write cursor: the offset of the next byte to write, and so the length Send transmits.
    /// WriteBegin sets it to 0 and then 4. Send leaves it unchanged, so the next WriteBegin can
    /// clear that many bytes.
    /// </summary>
    public static int g_cur_write_length = 0;
    public static int g_write_msg_length = 0;
    // The value of a write is at slot m_write_index + 2: WriteFMT counts its values from 0 (the format is slot 1),
    // a single write called from Lua finds -1 (its value is slot 1).
    private static int m_write_index = -1;

    /// <summary>
    /// Each Lua reader stores the last value it read here before pushing it.
    /// </summary>
    public static SByte m_reader_SByte = 0;
    public static Byte m_reader_byte = 0;
    public static Int16 m_reader_Int16 = 0;
    public static UInt16 m_reader_UInt16 = 0;
    public static Int32 m_reader_Int32 = 0;
    public static UInt32 m_reader_Uint32 = 0;
    public static Int64 m_reader_Int64 = 0;
    public static UInt64 m_reader_Uint64 = 0;
    public static float m_reader_float = 0;
    public static double m_reader_double = 0;

    public static string m_reader_string = String.Empty;
    /// <summary>
    /// Pooled scratch buffers that GetByteArray hands out by size. They are shared, so their
    /// contents last only until the next string read of a similar size.
    /// </summary>
    public static byte[] m_reader_byte16 = new byte[16];
    public static byte[] m_reader_byte32 = new byte[32];
    public static byte[] m_reader_byte64 = new byte[64];
    public static byte[] m_reader_byte128 = new byte[128];
    public static byte[] m_reader_byte256 = new byte[256];
    public static byte[] m_reader_byte512 = new byte[512];
    public static byte[] m_reader_byte1024 = new byte[1024];
    /// <summary>
    /// Scratch counters for ReadString(IntPtr, int): len1 is the number of bytes copied so far,
    /// len2 the scan position in g_read_msg.
    /// </summary>
    public static int m_read_string_len1 = 0;
    public static int m_read_string_len2 = 0;

    

    public static int g_gs_id = 0;
    /// <summary>
    /// Directory that received files are saved in, set by SetFileSavePath. ReadFileHelp joins each
    /// generated file name onto it.
    /// </summary>
    public static string g_cur_savefile_path = string.Empty;
    /// <summary>
    /// Extension that ReadFileHelp gives to saved files, set by SetFileSaveFormate.
    /// </summary>
    public static string g_cur_savefile_format = "tmp";
    // Counts the saved files, so two file fields read in one frame get their own names.
    private static int g_savefile_count = 0;

    /// <summary>
    /// CheckProtocolAlign clears this before each Send.
    /// </summary>
    public static string m_align_string_fmt = string.Empty;
    public static bool m_is_check_protocol_align = false;

    public struct MessageHeader
    {
        private uint m_msg_type;

        public uint msg_type
        {
            get { return m_msg_type; }
            set { m_msg_type = value; }
        }
    };

    public enum AnonymousEnum : int
    {
        MT_INVALID = 0,
    }


    /// <summary>
    /// Counts the letters in a format, which is the number of values it describes. The digits after
    /// 's' are not letters, so 'is16F' gives 3.
    /// </summary>
    private static int CharaterCount(string str)
    {
        int num = 0;
        for (int i = 0; i < str.Length; i++)
        {
            if (Char.IsLetter(str[i]))
            {
                num++;
            }
        }
        return num;
    }

    //C#数据操作
    public static object[] ReadFmt(string fmt)
    {
        // Reads the values described by fmt from the read cursor onward and returns them boxed, in
        // order. An unknown character or an exception stops reading and returns the partial array,
        // with the unread slots null and the exception logged with the message type. A malformed
        // 's' returns null.
        int index = 0;

        // CharaterCount sizes the array so that each letter, 's' and 'F' included, gets exactly
        // one slot.
        object[] results = new object[CharaterCount(fmt)];

        try
        {
            for (int i = 0; i < fmt.Length; i++)
            {
                switch (fmt[i])
                {
                    //有符号整数
                    case 'c': results[index] = ReadChar(); break;
                    //无符号整数
                    case 'C': results[index] = ReadUchar(); break;
                    case 'h': results[index] = ReadShort(); break;
                    case 'H': results[index] = ReadUshort(); break;
                    case 'i': results[index] = ReadInt(); break;
                    case 'I': results[index] = ReadUint(); break;
                    case 'l': results[index] = ReadLong(); break;
                    case 'L': results[index] = ReadUlong(); break;
                    //浮点数
                    case 'f': results[index] = ReadFloat(); break;
                    case 'd': results[index] = ReadDouble(); break;
                    //字符串
                    case 's':
                        {
                            // An 's' must be followed by its byte width, as in 's32'; the ++i
                            // moves onto the first digit.
                            if (!Char.IsDigit(fmt[++i]))
                            {
                                QLog.Log("ERROR: pwrite_fmt param s has error format");
                                return null;
                            }
                            int strlen = 0;
                            // Accumulates the decimal width and leaves i on the first character
                            // after the digits; the --i below steps back so the for loop's i++
                            // lands on it. For 'is16h': 's' is at 1, the digits give 16, i stops
                            // at 4 ('h'), --i makes it 3, and the loop resumes at 4.
                            for (; i < fmt.Length && Char.IsDigit(fmt[i]); i++)
                            {
                                strlen = strlen * 10 + (int)(fmt[i] - '0');
                            }
                            results[index] = ReadString(strlen);
                            --i;
                            break;
                        }
                    //文件
                    case 'F': results[index] = ReadFileHelp(); break;
                    // Any other character, a space for example, ends parsing and returns the
                    // values read so far.
                    default:
                        return results;

                }
                index++;
            }
        }
        catch (Exception e)
        {
            QLog.LogError("ReadFMT " + e + " ID " + g_read_msg_type);
            return results;
        }

        return results;
    }

    //lua
    public static int ReadFMT(string fmt, IntPtr L)
    {
        // Lua version of ReadFmt. It pushes each value onto the Lua stack and returns how many it
        // pushed. On a bad 's', an unknown character or an exception, it returns the count pushed
        // up to that point, so Lua receives only the values read before the stop.
        int index = 0;
        try
        {
            for (int i = 0; i < fmt.Length; i++)
            {
                switch (fmt[i])
                {
                    //有符号整数
                    case 'c': ReadChar(L); break;
                    //无符号整数
                    case 'C': ReadUchar(L); break;
                    case 'h': ReadShort(L); break;
                    case 'H': ReadUshort(L); break;
                    case 'i': ReadInt(L); break;
                    case 'I': ReadUint(L); break;
                    case 'l': ReadLong(L); break;
                    case 'L': ReadUlong(L); break;
                    //浮点数
                    case 'f': ReadFloat(L); break;
                    case 'd': ReadDouble(L); break;
                    //字符串
                    case 's':
                        {
                            if (!Char.IsDigit(fmt[++i]))
                            {
                                QLog.Log("ERROR: pwrite_fmt param s has error format");
                                return index;
                            }
                            int strlen = 0;
                            for (; i < fmt.Length && Char.IsDigit(fmt[i]); i++)
                            {
                                strlen = strlen * 10 + (int)(fmt[i] - '0');
                            }
                            ReadString(L, strlen);
                            --i;
                            break;
                        }
                    //文件
                    case 'F': ReadFileHelp(L); break;
                    default:
                        {
                            return index;
                        }
                }
                // Counts only completed values. A read that throws leaves index equal to the
                // number of values already on the stack.
                index++;
            }
        }
        catch (Exception e)
        {
            QLog.LogError("ReadFMT " + e + " ID " + g_read_msg_type);
            return index;
        }
        
        return index;
    }


    /// <summary>
    /// Places saved files under the app's persistent data folder. The combined path becomes
    /// g_cur_savefile_path, and the directory is created when missing; ReadFileHelp saves files
    /// there afterward.
    /// </summary>
    public static void SetFileSavePath(string file_path)
    {
        string save_path = Application.persistentDataPath;
        string local_path = Path.Combine(save_path, file_path);
        g_cur_savefile_path = local_path;
        DirectoryInfo info = new DirectoryInfo(local_path);
        if (!info.Exists)
        {
            info.Create();
        }
    }

    /// <summary>
    /// Sets the extension that ReadFileHelp puts on saved files, such as the default 'tmp'.
    /// </summary>
    public static void SetFileSaveFormate(string cur_formate)
    {
        g_cur_savefile_format = cur_formate;
    }


    // C#数据读入
    public static SByte ReadChar()
    {
        // Each C# reader copies its bytes into a fresh array, decodes them with BitConverter in
        // the host's byte order and advances the cursor by the field width.
        byte[] bytes = new byte[1];
        Array.Copy(g_read_msg, g_read_msg_length, bytes, 0, 1);
        g_read_msg_length++;
        return (SByte)(bytes[0]);
    }

    public static Byte ReadUchar()
    {
        byte[] bytes = new byte[1];
        Array.Copy(g_read_msg, g_read_msg_length, bytes, 0, 1);
        g_read_msg_length++;
        return (Byte)bytes[0];
    }

    public static Int16 ReadShort()
    {
        byte[] bytes = new byte[2];
        Array.Copy(g_read_msg, g_read_msg_length, bytes, 0, 2);
        g_read_msg_length += 2;
        return System.BitConverter.ToInt16(bytes, 0);
    }

    public static UInt16 ReadUshort()
    {
        byte[] bytes = new byte[2];
        Array.Copy(g_read_msg, g_read_msg_length, bytes, 0, 2);
        g_read_msg_length += 2;
        return System.BitConverter.ToUInt16(bytes, 0);
    }

    public static Int32 ReadInt()
    {
        byte[] bytes = new byte[4];
        Array.Copy(g_read_msg, g_read_msg_length, bytes, 0, 4);
        g_read_msg_length += 4;
        return System.BitConverter.ToInt32(bytes, 0);
    }

    public static UInt32 ReadUint()
    {
        byte[] bytes = new byte[4];
        Array.Copy(g_read_msg, g_read_msg_length, bytes, 0, 4);
        g_read_msg_length += 4;
        return System.BitConverter.ToUInt32(bytes, 0);
    }

    public static Int64 ReadLong()
    {
        // The 8-byte readers advance the cursor by 8. If fewer than 8 bytes remain in the buffer,
        // Array.Copy throws before the cursor moves.
        byte[] bytes = new byte[8];
        Array.Copy(g_read_msg, g_read_msg_length, bytes, 0, 8);
        g_read_msg_length += 8;
        return System.BitConverter.ToInt64(bytes, 0);
    }

    public static UInt64 ReadUlong()
    {
        byte[] bytes = new byte[8];
        Array.Copy(g_read_msg, g_read_msg_length, bytes, 0, 8);
        g_read_msg_length += 8;
        return System.BitConverter.ToUInt64(bytes, 0);
    }

    public static float ReadFloat()
    {
        byte[] bytes = new byte[4];
        Array.Copy(g_read_msg, g_read_msg_length, bytes, 0, 4);
        g_read_msg_length += 4;
        return System.BitConverter.ToSingle(bytes, 0);
    }

    public static double ReadDouble()
    {
        byte[] bytes = new byte[8];
        Array.Copy(g_read_msg, g_read_msg_length, bytes, 0, 8);
        g_read_msg_length += 8;
        return System.BitConverter.ToDouble(bytes, 0);
    }
    

    /// <summary>
    /// Picks the smallest pooled buffer holding at least len bytes: len 20 gets the 32-byte one and
    /// len 1024 the 1024-byte one. Only above 1024 is a new array allocated. The buffer may be
    /// longer than len and still hold bytes from an earlier read, so callers use only its first len
    /// bytes.
    /// </summary>
    private static byte[] GetByteArray(int len)
    {
        if (len <= 16)
        {
            return m_reader_byte16;
        }
        else if (len <= 32)
        {
            return m_reader_byte32;
        }
        else if (len <= 64)
        {
            return m_reader_byte64;
        }
        else if (len <= 128)
        {
            return m_reader_byte128;
        }
        else if (len <= 256)
        {
            return m_reader_byte256;
        }
        else if (len <= 512)
        {
            return m_reader_byte512;
        }
        else if (len <= 1024)
        {
            return m_reader_byte1024;
        }
        else
        {
            return new byte[len];
        }
    }

    public static string ReadString(int len)
    {
        // Decodes all len bytes as UTF-8, zero padding included, so a 16-byte field holding 'abc'
        // yields 'abc' followed by 13 NUL characters. The Lua version stops at the first zero byte
        // instead.
        byte[] bytes = GetByteArray(len);
        Array.Copy(g_read_msg, g_read_msg_length, bytes, 0, len);
        g_read_msg_length += len;
        return System.Text.Encoding.UTF8.GetString(bytes, 0, len);
    }

    /// <summary>
    /// Throws unless size is non-negative and fits in the space left after the cursor. The limit is
    /// the buffer's capacity (128K minus the cursor), not the length of the received message.
    /// </summary>
    private static void CheckReadRange(int size)
    {
        if (size < 0 || g_read_msg_length < 0 || size > g_read_msg.Length - g_read_msg_length)
        {
            throw new ArgumentOutOfRangeException("size");
        }
    }

    public static string ReadFileHelp()
    {
        // Clears the shared StringBuilder before building a name of the form
        // file_<time>_<count>.<extension>. The time is Time.time in seconds multiplied by one
        // million, and the count keeps names distinct within one frame.
        CommonConst.StringBuffer.Length = 0;
        CommonConst.StringBuffer.AppendFormat("file_{0}_{1}.{2}", ((long)(Time.time * 1000 * 1000)).ToString(), ++g_savefile_count, g_cur_savefile_format);
        string file_name = CommonConst.StringBuffer.ToString();

        string local_path = Path.Combine(g_cur_savefile_path, file_name);

        // Wire layout of a file field: a 4-byte size, then that many bytes. The size is
        // range-checked before the array is allocated, so a negative or oversized value throws
        // instead of being copied.
        byte[] size_bytes = new byte[4];
        Array.Copy(g_read_msg, g_read_msg_length, size_bytes, 0, 4);
        g_read_msg_length += 4;
        int file_size = System.BitConverter.ToInt32(size_bytes, 0);
        CheckReadRange(file_size);
        byte[] file_bytes = new byte[file_size];
        Array.Copy(g_read_msg, g_read_msg_length, file_bytes, 0, file_size);
        g_read_msg_length += file_size;
        FileHelperEx.WriteFile(file_bytes, local_path);

        // Returns only the file name; the file itself sits at g_cur_savefile_path joined with this
        // name.
        return file_name;
    }

    //lua数据操作
    public static int ReadChar(IntPtr L)
    {
        // The Lua readers decode straight from g_read_msg at the cursor, with no temporary array.
        // Each pushes its value and returns 1, the number of values pushed.
        m_reader_SByte = (SByte)(g_read_msg[g_read_msg_length]);
        g_read_msg_length++;
        LuaScriptMgr.Push(L, m_reader_SByte);
        return 1;
    }

    public static int ReadUchar(IntPtr L)
    {
        m_reader_byte = g_read_msg[g_read_msg_length];
        g_read_msg_length++;
        LuaScriptMgr.Push(L, m_reader_byte);
       
        return 1;
    }

    public static int ReadShort(IntPtr L)
    {
        m_reader_Int16 = System.BitConverter.ToInt16(g_read_msg, g_read_msg_length);  
        g_read_msg_length += 2;
        LuaScriptMgr.Push(L, m_reader_Int16);
        return 1;
    }

    public static int ReadUshort(IntPtr L)
    {
        m_reader_UInt16 = System.BitConverter.ToUInt16(g_read_msg, g_read_msg_length);
        g_read_msg_length += 2;
        LuaScriptMgr.Push(L, m_reader_UInt16);
        return 1;
    }

    public static int ReadInt(IntPtr L)
    {
        m_reader_Int32 = System.BitConverter.ToInt32(g_read_msg, g_read_msg_length);
        g_read_msg_length += 4;
        LuaScriptMgr.Push(L, m_reader_Int32);
        return 1;
       
    }

    public static int ReadUint(IntPtr L)
    {
        m_reader_Uint32 = System.BitConverter.ToUInt32(g_read_msg, g_read_msg_length);
        g_read_msg_length += 4;
        LuaScriptMgr.Push(L, m_reader_Uint32);
        return 1;
    }

    public static int ReadLong(IntPtr L)
    {
        m_reader_Int64 = System.BitConverter.ToInt64(g_read_msg, g_read_msg_length);
        g_read_msg_length += 8;
        LuaScriptMgr.Push(L, m_reader_Int64);
        return 1;
    }

    public static int ReadUlong(IntPtr L)
    {
        m_reader_Uint64 = System.BitConverter.ToUInt64(g_read_msg, g_read_msg_length);
        g_read_msg_length += 8;
        LuaScriptMgr.Push(L, m_reader_Uint64);
        return 1;
    }

    public static int ReadFloat(IntPtr L)
    {
        m_reader_float = System.BitConverter.ToSingle(g_read_msg, g_read_msg_length);
        g_read_msg_length += 4;
       
        LuaScriptMgr.Push(L, m_reader_float);
        return 1;
    }

    public static int ReadDouble(IntPtr L)
    {
        m_reader_double = System.BitConverter.ToDouble(g_read_msg, g_read_msg_length);
        g_read_msg_length += 8;
        LuaScriptMgr.Push(L, m_reader_double);
        return 1;
    }


    /// <summary>
    /// Reads a fixed-width string field for Lua by copying bytes until a zero byte or until len
    /// bytes, then pushing only the copied bytes. The cursor still moves by the full len, so an
    /// 's8' field holding 'ab' followed by zeros pushes 'ab' and skips all 8 bytes.
    /// </summary>
    public static int ReadString(IntPtr L, int len)
    {
        byte[] strbytes = GetByteArray(len);
        m_read_string_len1 = 0;
        m_read_string_len2 = g_read_msg_length;
        // The loop stops at the first zero byte or after len bytes, whichever comes first.
        while (g_read_msg[m_read_string_len2] != 0 && m_read_string_len1 < len)
        {
            strbytes[m_read_string_len1] = g_read_msg[m_read_string_len2];
            m_read_string_len1++;
            m_read_string_len2++;
        }
        g_read_msg_length += len;

        LuaScriptMgr.Push(L, strbytes, m_read_string_len1);
        return 1;
    }

    /// <summary>
    /// Same steps as ReadFileHelp, except that the saved file's name is pushed to Lua instead of
    /// being returned.
    /// </summary>
    public static int ReadFileHelp(IntPtr L)
    {
        CommonConst.StringBuffer.Length = 0;
        CommonConst.StringBuffer.AppendFormat("file_{0}_{1}.{2}", ((long)(Time.time * 1000 * 1000)).ToString(), ++g_savefile_count, g_cur_savefile_format);
        string file_name = CommonConst.StringBuffer.ToString();
 
        string local_path = Path.Combine(g_cur_savefile_path, file_name);

        byte[] size_bytes = new byte[4];
        Array.Copy(g_read_msg, g_read_msg_length, size_bytes, 0, 4);
        g_read_msg_length += 4;
        int file_size = System.BitConverter.ToInt32(size_bytes, 0);
        CheckReadRange(file_size);
        byte[] file_bytes = new byte[file_size];
        Array.Copy(g_read_msg, g_read_msg_length, file_bytes, 0, file_size);
        g_read_msg_length += file_size;
        FileHelperEx.WriteFile(file_bytes, local_path);
       
        LuaScriptMgr.Push(L, file_name);
        return 1;
    }


    /// <summary>
    /// Starts a new outgoing message. It zeroes the bytes of the previous message, which keeps
    /// unused string padding at zero, then writes the 4-byte type at offset 0 and sets the cursor
    /// to 4. Every Write call appends after that point.
    /// </summary>
    public static int WriteBegin(uint msg_type)
    {
        Array.Clear(g_write_msg, 0, g_cur_write_length);

        g_write_msg_type = msg_type;
        g_read_msg_type = (int)g_write_msg_type;        //子读取时需要，所以在发送前写入消息id的时候设置就可以了
        g_cur_write_length = 0;
        Array.Copy(BitConverter.GetBytes(msg_type), 0, g_write_msg, g_cur_write_length, 4);
        g_cur_write_length += 4;

        return 0;
    }

    /// <summary>
    /// Checks that a format keeps fields 4-byte aligned. Each run of 1- and 2-byte fields (c, C, h,
    /// H) must add up to exactly 4 bytes, and each 's' width must be a multiple of 4. 'CCh' and
    /// 'hCc' pass, while 'hc' (3 bytes) and 'hhh' (4, then 2) fail. The 4- and 8-byte types, 'F'
    /// and any other character are accepted without a check.
    /// </summary>
    public static bool checkFmt(string fmt)
    {
        int strLen = fmt.Length;

        int len;
        int i = 0;
        while (i < strLen)
        {
            int j;

            switch (fmt[i])
            {
                // A 1-byte field starts a run that the following c, C, h or H fields must complete
                // to 4 bytes.
                case 'c': case 'C':
                    len = 1;
                    for (j = i + 1; j < strLen; ++j)
                    {
                        if (fmt[j] == 'H' || fmt[j] == 'h')
                        {
                            len += 2;
                        }
                        else if (fmt[j] == 'C' || fmt[j] == 'c')
                        {
                            len += 1;
                        }
                        else
                        {
                            break;
                        }

                        // The loop stops as soon as the run reaches 4. A run that jumps past 4,
                        // such as 'Chh' (1+2+2), never equals 4 and fails below.
                        if (len == 4)
                        {
                            break;
                        }
                    }

                    if (len != 4)
                    {
                        return false;
                    }

                    // j is the index of the character that completed the run, and the ++i after
                    // the switch moves past it.
                    i = j;
                    break;
                case 'h': case 'H':
                    len = 2;
                    for (j = i + 1; j < strLen; ++j)
                    {
                        if (fmt[j] == 'H' || fmt[j] == 'h')
                        {
                            len += 2;
                        }
                        else if (fmt[j] == 'C' || fmt[j] == 'c')
                        {
                            len += 1;
                        }
                        else
                        {
                            break;
                        }

                        if (len == 4)
                        {
                            break;
                        }
                    }

                    if (len != 4)
                    {
                        return false;
                    }

                    i = j;
                    break;
                case 'i': case 'I': case 'l': case 'L':
                case 'f':
                case 'd':
                case 'F':
                    break;
                // Parses the width digits the same way ReadFmt does. An 's' with no digits gives
                // width 0, which passes.
                case 's':
                    len = 0;
                    ++i;
                    for (; i < strLen && Char.IsDigit(fmt[i]); ++i)
                    {
                        len = len * 10 + (int)(fmt[i] - '0');
                    }

                    // Steps back onto the last digit so that the ++i at the end of the loop moves
                    // to the next field.
                    --i;

                    if (len % 4 != 0)
                    {
                        return false;
                    }
                    break;
                default:
                    break;
            }

            ++i;
        }

        return true;
    }

    //写数据
    public static int WriteFmt(string fmt, params object[] args)
    {
        // Pairs the j-th argument with the j-th format field and stops at the end of either.
        // Missing arguments leave later fields unwritten, and extra arguments are ignored. Returns
        // the index in fmt where writing stopped, the index of an unknown character, or 0 for a
        // bad 's'.
        int i = 0;
        int j = 0;
        try
        {
            for (i = 0; i < fmt.Length && j < args.Length; ++j, i++)
            {
                switch (fmt[i])
                {
                    //有符号整数
                    case 'c': WriteChar(Convert.ToSByte(args[j])); break;
                    case 'C': WriteUchar(Convert.ToByte(args[j])); break;
                    //无符号整数
                    case 'h': WriteShort(Convert.ToInt16(args[j])); break;
                    case 'H': WriteUshort(Convert.ToUInt16(args[j])); break;
                    case 'i': WriteInt(Convert.ToInt32(args[j])); break;
                    case 'I': WriteUint(Convert.ToUInt32(args[j])); break;
                    case 'l': WriteLong(Convert.ToInt64(args[j])); break;
                    case 'L': WriteUlong(Convert.ToUInt64(args[j])); break;
                    //浮点数
                    case 'f': WriteFloat(Convert.ToSingle(args[j])); break;
                    case 'd': WriteDouble(Convert.ToDouble(args[j])); break;
                    //字符串
                    case 's':
                        {
                            if (!Char.IsDigit(fmt[++i]))
                            {
                                QLog.Log("ERROR: pwrite_fmt param s has error format");
                                return 0;
                            }
                            int strlen = 0;
                            for (; i < fmt.Length && Char.IsDigit(fmt[i]); i++)
                            {
                                strlen = strlen * 10 + (int)(fmt[i] - '0');
                            }
                            // A non-string argument makes this cast throw, and the catch below
                            // logs it. A null or empty string still advances the cursor by the
                            // width.
                            WriteString((string)args[j], strlen);
                            --i;
                            break;
                        }
                    //文件
                    case 'F': WriteFileHelp(Convert.ToString(args[j])); break;
                    default:
                        {
                            return i;
                        }
                }
            }
        }
        catch (Exception e)
        {
            // On failure, calls the Lua function 'traceback' and logs its result with the
            // exception and message type. Bytes already written stay in the buffer.
            object[] retobj = LuaScriptMgr.Instance.CallLuaFunction("traceback", new object[] { string.Empty });
            string s = (string)retobj[0];
            QLog.LogError("Protocal {2}  WriteFmt error : {0} \n lua {1}", e, s, g_write_msg_type);
        }
        return i;
    }

    public static int WriteFMT(string fmt, IntPtr L)
    {
        int i = 0;
        try
        {
            // Slot 1 holds the format, so the values occupy slots 2 through top and their count is
            // top minus 1.
            int args = LuaDLL.lua_gettop(L) - 1;
            m_write_index = 0;
            // Stops at the end of the format or once every value is consumed. m_write_index
            // advances once per field, so each writer reads slot m_write_index + 2.
            for (i = 0; i < fmt.Length && m_write_index < args; i++)
            {
                switch (fmt[i])
                {
                    //有符号整数
                    case 'c': WriteChar(L); break;
                    case 'C': WriteUchar(L); break;
                    //无符号整数
                    case 'h': WriteShort(L); break;
                    case 'H': WriteUshort(L); break;
                    case 'i': WriteInt(L); break;
                    case 'I': WriteUint(L); break;
                    case 'l': WriteLong(L); break;
                    case 'L': WriteUlong(L); break;
                    //浮点数
                    case 'f': WriteFloat(L); break;
                    case 'd': WriteDouble(L); break;
                    //字符串
                    case 's':
                        {
                            if (!Char.IsDigit(fmt[++i]))
                            {
                                QLog.Log("ERROR: pwrite_fmt param s has error format");
                                return 0;
                            }
                            int strlen = 0;
                            for (; i < fmt.Length && Char.IsDigit(fmt[i]); i++)
                            {
                                strlen = strlen * 10 + (int)(fmt[i] - '0');
                            }
                            WriteString(L, strlen);
                            --i;
                            break;
                        }
                    //文件
                    case 'F': WriteFileHelp(L); break;
                    default:
                        {
                            return i;
                        }
                }
                m_write_index++;
            }
        }
        catch (Exception e)
        {
            object[] retobj = LuaScriptMgr.Instance.CallLuaFunction("traceback", new object[] { string.Empty });
            string s = (string)retobj[0];
            QLog.LogError( "Protocal {2}  WriteFMT error : {0} \n lua {1}", e, s, g_write_msg_type);
        }
        finally
        {
            // Runs on normal return, early return and exception alike, so a later single write
            // from Lua reads its value from slot 1.
            m_write_index = -1;
        }
        return i;
    }

    //C#数据写入
    public static int WriteChar(SByte i)
    {
        // Widens the value to Int16 and copies the first byte, which is the low byte on a
        // little-endian host: -1 becomes 0xFFFF and writes 0xFF.
        Array.Copy(System.BitConverter.GetBytes((Int16)i), 0, g_write_msg, g_cur_write_length, 1);
        g_cur_write_length += 1;
        return 1;
    }
    public static int WriteUchar(Byte i)
    {
        Array.Copy(System.BitConverter.GetBytes((Int16)i), 0, g_write_msg, g_cur_write_length, 1);
        g_cur_write_length += 1;
        return 1;
    }

    public static int WriteShort(Int16 i)
    {
        Array.Copy(BitConverter.GetBytes(i), 0, g_write_msg, g_cur_write_length, 2);
        g_cur_write_length += 2;
        return 1;
    }

    public static int WriteUshort(UInt16 i)
    {
        Array.Copy(BitConverter.GetBytes(i), 0, g_write_msg, g_cur_write_length, 2);
        g_cur_write_length += 2;
        return 1;
    }

    public static int WriteInt(Int32 i)
    {
        Array.Copy(System.BitConverter.GetBytes(i), 0, g_write_msg, g_cur_write_length, 4);
        g_cur_write_length += 4;
        return 1;
    }

    public static int WriteUint(UInt32 i)
    {
        Array.Copy(System.BitConverter.GetBytes(i), 0, g_write_msg, g_cur_write_length, 4);
        g_cur_write_length += 4;
        return 1;
    }

    public static int WriteLong(Int64 i)
    {
        Array.Copy(System.BitConverter.GetBytes(i), 0, g_write_msg, g_cur_write_length, 8);
        g_cur_write_length += 8;
        return 1;
    }

    public static int WriteUlong(UInt64 i)
    {
        Array.Copy(System.BitConverter.GetBytes(i), 0, g_write_msg, g_cur_write_length, 8);
        g_cur_write_length += 8;
        return 1;
    }

    public static int WriteFloat(float i)
    {
        Array.Copy(System.BitConverter.GetBytes(i), 0, g_write_msg, g_cur_write_length, 4);
        g_cur_write_length += 4;
        return 1;
    }

    public static int WriteDouble(double i)
    {
        Array.Copy(System.BitConverter.GetBytes(i), 0, g_write_msg, g_cur_write_length, 8);
        g_cur_write_length += 8;
        return 1;
    }


    /// <summary>
    /// Writes a fixed-width field. The UTF-8 bytes are copied only if they fit within len, yet the
    /// cursor always advances by len, so the rest of the field keeps what the buffer held (zero
    /// after WriteBegin or Send). For 'abc' in 's8', 3 bytes are copied and the cursor moves 8.
    /// Returns 1 when the string was written, and 0 for a null, empty or too-long string, whose
    /// field is left untouched.
    /// </summary>
    public static int WriteString(string str, int len)
    {
        if (!String.IsNullOrEmpty(str))
        {
            if (System.Text.Encoding.UTF8.GetBytes(str).Length <= len)
            {
                Array.Copy(System.Text.Encoding.UTF8.GetBytes(str), 0, g_write_msg, g_cur_write_length, System.Text.Encoding.UTF8.GetBytes(str).Length);
                g_cur_write_length += len;
                return 1;
            }
        }
        g_cur_write_length += len;
        return 0;
    }

    /// <summary>
    /// Appends a file from the persistent data folder as a 4-byte size, written through WriteInt,
    /// followed by its bytes: the layout ReadFileHelp reads. An empty name writes nothing, not even
    /// a size. A missing file makes FileInfo.Length throw, which WriteFmt catches.
    /// </summary>
    public static int WriteFileHelp(string file_name)
    {
        if(file_name != String.Empty)
        {
            string local_path = Application.persistentDataPath;
            local_path += "/";
            local_path += file_name;
            FileInfo info = new FileInfo(local_path);
            int file_size = (int)info.Length;
            FileStream file = new FileStream(local_path, FileMode.Open, FileAccess.Read);
            byte[] file_bytes = new byte[file_size];
            file.Read(file_bytes, 0, file_size);
            file.Close();

            WriteInt(file_size);
            Array.Copy(file_bytes, 0, g_write_msg, g_cur_write_length, file_size);
            g_cur_write_length += file_size;
        }
        return 0;
    }

    public static int WriteChar(IntPtr L)
    {
       
        // The Lua writers read stack slot m_write_index + 2 as a Lua number, cast it to the field
        // type and encode it as the C# overload does.
        SByte i = (SByte)LuaScriptMgr.GetNumber(L, m_write_index + 2);
        Array.Copy(System.BitConverter.GetBytes((Int16)i), 0, g_write_msg, g_cur_write_length, 1);
        g_cur_write_length += 1;
        return 1;
    }
    public static int WriteUchar(IntPtr L)
    {
        Byte i = (Byte)LuaScriptMgr.GetNumber(L, m_write_index + 2);
        Array.Copy(System.BitConverter.GetBytes((Int16)i), 0, g_write_msg, g_cur_write_length, 1);
        g_cur_write_length += 1;
        return 1;
    }

    public static int WriteShort(IntPtr L)
    {
        Int16 i = (Int16)LuaScriptMgr.GetNumber(L, m_write_index + 2);
        Array.Copy(BitConverter.GetBytes(i), 0, g_write_msg, g_cur_write_length, 2);
        g_cur_write_length += 2;
        return 1;
    }

    public static int WriteUshort(IntPtr L)
    {
        UInt16 i = (UInt16)LuaScriptMgr.GetNumber(L, m_write_index + 2);
        Array.Copy(BitConverter.GetBytes(i), 0, g_write_msg, g_cur_write_length, 2);
        g_cur_write_length += 2;
        return 1;
    }

    public static int WriteInt(IntPtr L)
    {
        Int32 i = (Int32)LuaScriptMgr.GetNumber(L, m_write_index + 2);
        Array.Copy(System.BitConverter.GetBytes(i), 0, g_write_msg, g_cur_write_length, 4);
        g_cur_write_length += 4;
        return 1;
    }

    public static int WriteUint(IntPtr L)
    {
        UInt32 i = (UInt32)LuaScriptMgr.GetNumber(L, m_write_index + 2);
        Array.Copy(System.BitConverter.GetBytes(i), 0, g_write_msg, g_cur_write_length, 4);
        g_cur_write_length += 4;
        return 1;
    }

    public static int WriteLong(IntPtr L)
    {
        Int64 i = (Int64)LuaScriptMgr.GetNumber(L, m_write_index + 2);
        Array.Copy(System.BitConverter.GetBytes(i), 0, g_write_msg, g_cur_write_length, 8);
        g_cur_write_length += 8;
        return 1;
    }

    public static int WriteUlong(IntPtr L)
    {
        UInt64 i = (UInt64)LuaScriptMgr.GetNumber(L, m_write_index + 2);
        Array.Copy(System.BitConverter.GetBytes(i), 0, g_write_msg, g_cur_write_length, 8);
        g_cur_write_length += 8;
        return 1;
    }

    public static int WriteFloat(IntPtr L)
    {
        Single i = (Single)LuaScriptMgr.GetNumber(L, m_write_index + 2);
        Array.Copy(System.BitConverter.GetBytes(i), 0, g_write_msg, g_cur_write_length, 4);
        g_cur_write_length += 4;
        return 1;
    }

    public static int WriteDouble(IntPtr L)
    {
        double i = LuaScriptMgr.GetNumber(L, m_write_index + 2);
        Array.Copy(System.BitConverter.GetBytes(i), 0, g_write_msg, g_cur_write_length, 8);
        g_cur_write_length += 8;
        return 1;
    }  

    
    /// <summary>
    /// Lua counterpart of WriteString. It takes the raw bytes of the Lua string, copies them only
    /// when they fit in len, and always advances the cursor by len.
    /// </summary>
    public static int WriteString(IntPtr L, int len)
    {
        LuaStringBuffer str = LuaScriptMgr.GetStringBuffer(L, m_write_index + 2);
        if (str != null)
        {
            if (str.buffer.Length <= len)
            {
                Array.Copy(str.buffer, 0, g_write_msg, g_cur_write_length, str.buffer.Length);
                g_cur_write_length += len;
                return 1;
            }
        }
        g_cur_write_length += len;
        return 0;
    }

    /// <summary>
    /// Unlike the C# version, a missing file still writes a size of 0, so the field stays present;
    /// an empty name writes nothing.
    /// </summary>
    public static int WriteFileHelp(IntPtr L)
    {
        string file_name = LuaScriptMgr.GetString(L, m_write_index + 2);
        if (file_name != String.Empty)
        {
            string local_path = Application.persistentDataPath;
            local_path += "/";
            local_path += file_name;

            if (File.Exists(local_path))
            {
                FileInfo info = new FileInfo(local_path);
                int file_size = (int)info.Length;
                FileStream file = new FileStream(local_path, FileMode.Open, FileAccess.Read);
                byte[] file_bytes = new byte[file_size];
                file.Read(file_bytes, 0, file_size);
                file.Close();

                Array.Copy(System.BitConverter.GetBytes(file_size), 0, g_write_msg, g_cur_write_length, 4);
                g_cur_write_length += 4;
                Array.Copy(file_bytes, 0, g_write_msg, g_cur_write_length, file_size);
                g_cur_write_length += file_size;
            }
            else
            {
                Array.Copy(System.BitConverter.GetBytes((int)0), 0, g_write_msg, g_cur_write_length, 4);
                g_cur_write_length += 4;
            }
        }
        return 0;
    }


    /// <summary>
    /// Returns false for message types 701, 8150, 8151 and 8100 through 8105, and true for every
    /// other type: 8103 gives false and 8106 gives true.
    /// </summary>
    public static bool FilterProtocol()
    {
        return g_read_msg_type != 701 && //101 userlogout
            g_read_msg_type != 8150 && //10 heitbeat
            g_read_msg_type != 8151 &&
            (g_read_msg_type < 8100 || g_read_msg_type > 8105); //81// 场景属性、对象属性、状态添加删除、技能效果变更、状态效果变更(复合状态） 
    }

    /// <summary>
    /// Only resets m_align_string_fmt; Send calls it before every transmission.
    /// </summary>
    public static void CheckProtocolAlign()
    {
        m_align_string_fmt = string.Empty;
    }

    //消息发送
    public static int Send(uint net_id)
    {
        CheckProtocolAlign();
        // Sends the first g_cur_write_length bytes, type included, on net_id, then zeroes those
        // bytes so the next message starts from a clean buffer. The next WriteBegin resets the
        // cursor itself.
        Singleton<NetManager>.GetInstance().Send(net_id, g_write_msg, g_cur_write_length);
        Array.Clear(g_write_msg, 0, g_cur_write_length);
        return 0;
    }

    public int pset_gs_id(IntPtr L)
    {
        return 0;
    }

    public int pcur_msg_to_hex_string(IntPtr L)
    {
        return 1;
    }
}
