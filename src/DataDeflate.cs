using System;
using ICSharpCode.SharpZipLib.Zip.Compression;

/// <summary>
/// Inflates a zlib stream (deflate data behind a zlib header) with SharpZipLib.
/// </summary>
public static class DataDeflate
{
    /// <summary>
    /// Inflates srcLen bytes of src into dst and returns the number of bytes written, or -1 when the
    /// data is corrupt or the stream does not end within dstLen bytes.
    /// </summary>
    public static int Inflate(byte[] src, int srcLen, byte[] dst, int dstLen)
    {
        Inflater inflater = new Inflater();
        try
        {
            inflater.SetInput(src, 0, srcLen);
            int total = 0;
            while (total < dstLen && !inflater.IsFinished)
            {
                int count = inflater.Inflate(dst, total, dstLen - total);
                if (count == 0)
                    break;
                total += count;
            }
            // With the output full, asking for one byte more reads the stream's checksum, or finds
            // data that does not fit.
            if (!inflater.IsFinished && total == dstLen && inflater.Inflate(new byte[1]) > 0)
                return -1;
            // Unfinished: the input ended early or is corrupt.
            return inflater.IsFinished ? total : -1;
        }
        catch (Exception e)
        {
            QLog.LogWarning("DataDeflate.Inflate failed: {0}", e.Message);
            return -1;
        }
    }
}
