// Stand-in for the native ktxconvert library (RGBConvert's JPEG decoder), in C# on StbImageSharp.
using System;
using System.IO;
using System.Runtime.InteropServices;
using StbImageSharp;

/// <summary>
/// The calls RGBConvert makes: the size of a JPEG, a colour JPEG to RGB565 (2 bytes a pixel) with a
/// grayscale JPEG to Alpha8 (1 byte a pixel), and a colour JPEG plus a grayscale alpha JPEG to RGBA32
/// (4 bytes a pixel). Results go into the caller's unmanaged buffers, as Texture2D.LoadRawTextureData
/// takes them: rows from the bottom of the image up, RGB565 as little-endian 16-bit words
/// (red in the top 5 bits). An output w×h that differs from the JPEG's own size is sampled from it
/// (nearest pixel). A JPEG that can't be read leaves its buffer untouched.
/// </summary>
public class ktxconvert
{
    /// <summary>
    /// Reads the size from the JPEG header. A null or empty buffer, or one that isn't an image, leaves
    /// w and h as they are and returns false.
    /// </summary>
    public static bool GetJPGRect(byte[] buf, int len, ref int w, ref int h)
    {
        if (buf == null || len <= 0)
            return false;
        try
        {
            ImageInfo? info = ImageInfo.FromStream(new MemoryStream(buf, 0, Math.Min(len, buf.Length)));
            if (info == null)
                return false;
            w = info.Value.Width;
            h = info.Value.Height;
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Colour JPEG → RGB565 (w×h) into outRgb565; with hasAlpha, the grayscale alpha JPEG → Alpha8
    /// (alphaW×alphaH) into outAlpha8.
    /// </summary>
    public static void ConvertRGB565AndAlpha8(byte[] jpg, int jpgLen, byte[] alpha, int alphaLen,
        IntPtr outRgb565, IntPtr outAlpha8, int w, int h, int alphaW, int alphaH, bool hasAlpha)
    {
        ImageResult rgb = Decode(jpg, jpgLen, ColorComponents.RedGreenBlue);
        if (rgb != null && outRgb565 != IntPtr.Zero && w > 0 && h > 0)
        {
            byte[] dst = new byte[w * h * 2];
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    int s = Source(rgb, x, y, w, h) * 3;
                    int v = ((rgb.Data[s] >> 3) << 11) | ((rgb.Data[s + 1] >> 2) << 5) | (rgb.Data[s + 2] >> 3);
                    int d = (y * w + x) * 2;
                    dst[d] = (byte)v;
                    dst[d + 1] = (byte)(v >> 8);
                }
            }
            Marshal.Copy(dst, 0, outRgb565, dst.Length);
        }

        if (!hasAlpha || outAlpha8 == IntPtr.Zero || alphaW <= 0 || alphaH <= 0)
            return;
        ImageResult a = Decode(alpha, alphaLen, ColorComponents.Grey);
        if (a == null)
            return;
        byte[] adst = new byte[alphaW * alphaH];
        for (int y = 0; y < alphaH; y++)
            for (int x = 0; x < alphaW; x++)
                adst[y * alphaW + x] = a.Data[Source(a, x, y, alphaW, alphaH)];
        Marshal.Copy(adst, 0, outAlpha8, adst.Length);
    }

    /// <summary>
    /// Colour JPEG → RGB565; the alpha arguments are as in ConvertRGB565AndAlpha8, at the colour size.
    /// </summary>
    public static void ConvertRGB565(byte[] jpg, int jpgLen, byte[] alpha, int alphaLen,
        IntPtr outRgb565, IntPtr outAlpha8, int w, int h, bool hasAlpha)
    {
        ConvertRGB565AndAlpha8(jpg, jpgLen, alpha, alphaLen, outRgb565, outAlpha8, w, h, w, h, hasAlpha);
    }

    /// <summary>
    /// Colour JPEG + grayscale alpha JPEG → RGBA32 (w×h) into outRgba32. RGBConvert always passes
    /// flipY true (rows from the bottom up, as above); false keeps the JPEG's top-down order. Without a
    /// readable alpha JPEG the alpha is 255.
    /// </summary>
    public static void GeneratePngFrom2Jpg(byte[] jpg, byte[] alpha, int jpgLen, int alphaLen,
        int w, int h, bool flipY, IntPtr outRgba32)
    {
        ImageResult rgb = Decode(jpg, jpgLen, ColorComponents.RedGreenBlue);
        if (rgb == null || outRgba32 == IntPtr.Zero || w <= 0 || h <= 0)
            return;
        ImageResult a = Decode(alpha, alphaLen, ColorComponents.Grey);
        byte[] dst = new byte[w * h * 4];
        for (int y = 0; y < h; y++)
        {
            int row = flipY ? y : h - 1 - y;
            for (int x = 0; x < w; x++)
            {
                int s = Source(rgb, x, row, w, h) * 3;
                int d = (y * w + x) * 4;
                dst[d] = rgb.Data[s];
                dst[d + 1] = rgb.Data[s + 1];
                dst[d + 2] = rgb.Data[s + 2];
                dst[d + 3] = a != null ? a.Data[Source(a, x, row, w, h)] : (byte)255;
            }
        }
        Marshal.Copy(dst, 0, outRgba32, dst.Length);
    }

    // The decoded pixels (comp bytes a pixel, top row first), or null when buf holds no image.
    static ImageResult Decode(byte[] buf, int len, ColorComponents comp)
    {
        if (buf == null || len <= 0)
            return null;
        try
        {
            return ImageResult.FromStream(new MemoryStream(buf, 0, Math.Min(len, buf.Length)), comp);
        }
        catch (Exception)
        {
            return null;
        }
    }

    // Pixel index in img of output pixel (x, y) of a w×h output whose row 0 is the image's bottom row.
    static int Source(ImageResult img, int x, int y, int w, int h)
    {
        int sx = x * img.Width / w;
        int sy = (h - 1 - y) * img.Height / h;
        return sy * img.Width + sx;
    }
}
