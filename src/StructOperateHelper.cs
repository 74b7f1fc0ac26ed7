using System;
using System.Runtime.InteropServices;

/// <summary>
/// Marshals a fixed-layout struct out of the start of a byte array.
/// </summary>
public static class StructOperateHelper
{
    /// <summary>
    /// Returns null when the array is shorter than the struct.
    /// </summary>
    public static object ByteToStruct(byte[] bytes, Type type)
    {
        int size = Marshal.SizeOf(type);
        if (bytes == null || size > bytes.Length)
            return null;

        IntPtr ptr = Marshal.AllocHGlobal(size);
        try
        {
            Marshal.Copy(bytes, 0, ptr, size);
            return Marshal.PtrToStructure(ptr, type);
        }
        finally
        {
            Marshal.FreeHGlobal(ptr);
        }
    }
}
