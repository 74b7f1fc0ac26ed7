using System;
using System.IO;
using System.Text;

/// <summary>
/// Little-endian reader over the inflated map file body. It reads the stream's buffer from offset 0,
/// whatever the stream's Position: TerrainLoader hands the stream over right after writing it, with
/// Position at its end. Strings are an int32 byte count followed by that many UTF-8 bytes. Reading
/// past the given length throws EndOfStreamException.
/// </summary>
public class XReadStream
{
    private byte[] m_buffer;
    private uint m_length;
    private uint m_pos;

    public XReadStream(MemoryStream s, uint length)
    {
        m_buffer = s.ToArray();
        m_length = Math.Min(length, (uint)m_buffer.Length);
        m_pos = 0;
    }

    private void Need(long count)
    {
        if (count < 0 || count > m_length - m_pos)
            throw new EndOfStreamException(string.Format("XReadStream: {0} bytes wanted at {1}, length {2}", count, m_pos, m_length));
    }

    public void Read(out int value)
    {
        Need(4);
        value = BitConverter.ToInt32(m_buffer, (int)m_pos);
        m_pos += 4;
    }

    public void Read(out uint value)
    {
        Need(4);
        value = BitConverter.ToUInt32(m_buffer, (int)m_pos);
        m_pos += 4;
    }

    public void Read(out float value)
    {
        Need(4);
        value = BitConverter.ToSingle(m_buffer, (int)m_pos);
        m_pos += 4;
    }

    public void Read(out string value)
    {
        int count;
        Read(out count);
        if (count < 0)
            throw new InvalidDataException(string.Format("XReadStream: string length {0} at {1}", count, m_pos - 4));
        Need((uint)count);
        value = Encoding.UTF8.GetString(m_buffer, (int)m_pos, count);
        m_pos += (uint)count;
    }

    /// <summary>
    /// Fills dst[x][0..height) for each x in turn: the grid is stored column by column.
    /// </summary>
    public void Read(byte[][] dst, int width, int height)
    {
        Need((long)width * height);
        for (int x = 0; x < width; x++)
        {
            Buffer.BlockCopy(m_buffer, (int)m_pos, dst[x], 0, height);
            m_pos += (uint)height;
        }
    }

    /// <summary>
    /// Skips count bytes forward from the current position. The count is a long because the caller
    /// multiplies a uint record size by an int record count.
    /// </summary>
    public void Seek(long count)
    {
        Need(count);
        m_pos += (uint)count;
    }
}
