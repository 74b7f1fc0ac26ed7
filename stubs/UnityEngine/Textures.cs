// Part of the Unity engine stand-in: Texture2D (pixels kept in memory; PNG/JPEG through StbImageSharp and StbImageWriteSharp), RenderTexture, Cubemap and the format enums.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;
using WriteComponents = StbImageWriteSharp.ColorComponents;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        DXT1 = 10,
        DXT5 = 12,
        RGBA4444 = 13,
        BGRA32 = 14,
        PVRTC_RGB2 = 30,
        PVRTC_RGBA2 = 31,
        PVRTC_RGB4 = 32,
        PVRTC_RGBA4 = 33,
        ETC_RGB4 = 34,
        ATC_RGB4 = 35,
        ATC_RGBA8 = 36,
        ATF_RGB_DXT1 = 38,
        ATF_RGBA_JPG = 39,
        ATF_RGB_JPG = 40,
        EAC_R = 41,
        EAC_R_SIGNED = 42,
        EAC_RG = 43,
        EAC_RG_SIGNED = 44,
        ETC2_RGB = 45,
        ETC2_RGBA1 = 46,
        ETC2_RGBA8 = 47,
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        Shadowmap = 3,
        RGB565 = 4,
        ARGB4444 = 5,
        ARGB1555 = 6,
        Default = 7,
        ARGB2101010 = 8,
        DefaultHDR = 9,
        ARGBFloat = 11,
        RGFloat = 12,
        RGHalf = 13,
        RFloat = 14,
        RHalf = 15,
        R8 = 16,
    }

    public enum RenderTextureReadWrite
    {
        Default = 0,
        Linear = 1,
        sRGB = 2,
    }

    /// <summary>
    /// A texture whose pixels are kept as RGBA bytes, row 0 at the bottom as in Unity. LoadImage decodes PNG/JPEG,
    /// LoadRawTextureData reads the uncompressed formats (compressed data is kept as it is and reads as black).
    /// </summary>
    public class Texture2D : Texture
    {
        internal Color32[] m_Pixels;
        internal byte[] m_Raw;
        TextureFormat m_Format;
        int m_MipCount;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
        {
            if (width < 0 || height < 0) throw new UnityException("Failed to create texture because of invalid parameters.");
            m_Width = width;
            m_Height = height;
            m_Format = format;
            m_MipCount = mipmap ? MipCountFor(width, height) : 1;
            m_Pixels = new Color32[width * height];
            // A new texture reads as white-grey in Unity; opaque white is close enough and visible.
            for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = new Color32(205, 205, 205, 255);
        }

        /// <summary>For the asset loaders of the stand-in: a texture decoded from an image file's bytes.</summary>
        internal static Texture2D FromImage(string name, byte[] data)
        {
            var t = new Texture2D(2, 2, TextureFormat.ARGB32, false) { name = name ?? "" };
            if (!t.LoadImage(data)) Debug.LogWarning("Texture " + name + ": the image data could not be decoded.");
            return t;
        }

        static int MipCountFor(int w, int h)
        {
            int n = 1, s = Math.Max(w, h);
            while (s > 1) { s >>= 1; n++; }
            return n;
        }

        public TextureFormat format => m_Format;
        public int mipmapCount => m_MipCount;
        public bool isReadable { get; internal set; } = true;

        // ---- loading ----

        /// <summary>Decodes PNG or JPEG data into this texture (size and format follow the image). False if the data is no image.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            ImageResult img;
            try { img = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            if (img == null || img.Data == null) return false;
            int w = img.Width, h = img.Height;
            var px = new Color32[w * h];
            for (int y = 0; y < h; y++)
            {
                int src = (h - 1 - y) * w * 4, dst = y * w;
                for (int x = 0; x < w; x++, src += 4)
                    px[dst + x] = new Color32(img.Data[src], img.Data[src + 1], img.Data[src + 2], img.Data[src + 3]);
            }
            m_Width = w;
            m_Height = h;
            m_Pixels = px;
            m_Raw = null;
            bool hasAlpha = img.SourceComp == ColorComponents.RedGreenBlueAlpha || img.SourceComp == ColorComponents.GreyAlpha;
            m_Format = IsPng(data) || hasAlpha ? TextureFormat.ARGB32 : TextureFormat.RGB24;
            if (m_MipCount > 1) m_MipCount = MipCountFor(w, h);
            return true;
        }

        static bool IsPng(byte[] d) => d.Length > 4 && d[0] == 0x89 && d[1] == (byte)'P' && d[2] == (byte)'N' && d[3] == (byte)'G';

        /// <summary>Fills the texture from raw pixel data in its format (first row at the bottom).</summary>
        public void LoadRawTextureData(byte[] data)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            int n = m_Width * m_Height;
            int bpp = BytesPerPixel(m_Format);
            if (bpp == 0)
            {
                // Compressed: kept as given, reads as black.
                m_Raw = (byte[])data.Clone();
                m_Pixels = new Color32[n];
                for (int i = 0; i < n; i++) m_Pixels[i] = new Color32(0, 0, 0, 255);
                return;
            }
            if (data.Length < n * bpp) throw new UnityException("LoadRawTextureData: not enough data provided (will result in overread).");
            var px = new Color32[n];
            for (int i = 0; i < n; i++)
            {
                int o = i * bpp;
                switch (m_Format)
                {
                    case TextureFormat.Alpha8: px[i] = new Color32(255, 255, 255, data[o]); break;
                    case TextureFormat.RGB24: px[i] = new Color32(data[o], data[o + 1], data[o + 2], 255); break;
                    case TextureFormat.RGBA32: px[i] = new Color32(data[o], data[o + 1], data[o + 2], data[o + 3]); break;
                    case TextureFormat.ARGB32: px[i] = new Color32(data[o + 1], data[o + 2], data[o + 3], data[o]); break;
                    case TextureFormat.BGRA32: px[i] = new Color32(data[o + 2], data[o + 1], data[o], data[o + 3]); break;
                    case TextureFormat.RGB565:
                    {
                        int v = data[o] | (data[o + 1] << 8);
                        px[i] = new Color32(Expand((v >> 11) & 31, 5), Expand((v >> 5) & 63, 6), Expand(v & 31, 5), 255);
                        break;
                    }
                    case TextureFormat.RGBA4444:
                    {
                        int v = data[o] | (data[o + 1] << 8);
                        px[i] = new Color32(Expand((v >> 12) & 15, 4), Expand((v >> 8) & 15, 4), Expand((v >> 4) & 15, 4), Expand(v & 15, 4));
                        break;
                    }
                    case TextureFormat.ARGB4444:
                    {
                        int v = data[o] | (data[o + 1] << 8);
                        px[i] = new Color32(Expand((v >> 8) & 15, 4), Expand((v >> 4) & 15, 4), Expand(v & 15, 4), Expand((v >> 12) & 15, 4));
                        break;
                    }
                }
            }
            m_Pixels = px;
            m_Raw = null;
        }

        static byte Expand(int v, int bits) => (byte)(v * 255 / ((1 << bits) - 1));

        internal static int BytesPerPixel(TextureFormat f)
        {
            switch (f)
            {
                case TextureFormat.Alpha8: return 1;
                case TextureFormat.RGB565:
                case TextureFormat.RGBA4444:
                case TextureFormat.ARGB4444: return 2;
                case TextureFormat.RGB24: return 3;
                case TextureFormat.RGBA32:
                case TextureFormat.ARGB32:
                case TextureFormat.BGRA32: return 4;
                default: return 0;
            }
        }

        // ---- pixels ----

        public Color GetPixel(int x, int y)
        {
            if (m_Width == 0 || m_Height == 0) return Color.black;
            x = Mathf.Clamp(x, 0, m_Width - 1);
            y = Mathf.Clamp(y, 0, m_Height - 1);
            return m_Pixels[y * m_Width + x];
        }

        /// <summary>
        /// Picks one nearest pixel with no filtering, unlike Unity, which blends the four
        /// surrounding pixels; on a 4-pixel-wide texture, u = 0.6 gives x = floor(2.4) = 2, and u =
        /// 1.25 wraps to 0.25, giving x = 1.
        /// </summary>
        public Color GetPixelBilinear(float u, float v) =>
            GetPixel(Mathf.FloorToInt(Mathf.Repeat(u, 1f) * m_Width), Mathf.FloorToInt(Mathf.Repeat(v, 1f) * m_Height));

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            m_Pixels[y * m_Width + x] = color;
        }

        public void SetPixels(Color[] colors) => SetPixels(0, 0, m_Width, m_Height, colors);
        /// <summary>
        /// The mip level is ignored and level 0 is always written, unlike Unity, which fills the
        /// given level.
        /// </summary>
        public void SetPixels(Color[] colors, int miplevel) => SetPixels(colors);

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null) throw new ArgumentNullException(nameof(colors));
            if (colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }

        /// <summary>Nothing is drawn: reading the active render target gives black pixels.</summary>
        public void ReadPixels(Rect source, int destX, int destY) => ReadPixels(source, destX, destY, true);

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                    SetPixel(destX + i, destY + j, Color.black);
        }

        public void Apply() => Apply(true, false);
        public void Apply(bool updateMipmaps) => Apply(updateMipmaps, false);

        /// <summary>
        /// Only the readable flag changes: nothing is uploaded and updateMipmaps is ignored, where
        /// Unity sends the pixels to the GPU and rebuilds the mips. GetPixel here keeps working
        /// after makeNoLongerReadable, while Unity throws once the texture is no longer readable.
        /// </summary>
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
            if (makeNoLongerReadable) isReadable = false;
        }

        // ---- encoding ----

        byte[] TopDownRgba()
        {
            var data = new byte[m_Width * m_Height * 4];
            for (int y = 0; y < m_Height; y++)
            {
                int src = (m_Height - 1 - y) * m_Width, dst = y * m_Width * 4;
                for (int x = 0; x < m_Width; x++, dst += 4)
                {
                    Color32 c = m_Pixels[src + x];
                    data[dst] = c.r; data[dst + 1] = c.g; data[dst + 2] = c.b; data[dst + 3] = c.a;
                }
            }
            return data;
        }

        public byte[] EncodeToPNG()
        {
            if (m_Width == 0 || m_Height == 0) return new byte[0];
            using (var ms = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(TopDownRgba(), m_Width, m_Height, WriteComponents.RedGreenBlueAlpha, ms);
                return ms.ToArray();
            }
        }

        public byte[] EncodeToJPG() => EncodeToJPG(75);

        public byte[] EncodeToJPG(int quality)
        {
            if (m_Width == 0 || m_Height == 0) return new byte[0];
            using (var ms = new MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WriteJpg(TopDownRgba(), m_Width, m_Height, WriteComponents.RedGreenBlueAlpha, ms, Mathf.Clamp(quality, 1, 100));
                return ms.ToArray();
            }
        }

        internal override Object InternalClone()
        {
            var copy = (Texture2D)base.InternalClone();
            copy.m_Pixels = (Color32[])m_Pixels.Clone();
            copy.m_Raw = m_Raw != null ? (byte[])m_Raw.Clone() : null;
            return copy;
        }
    }

    /// <summary>A render target: size and format only (nothing is drawn into it).</summary>
    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> s_Pool = new List<RenderTexture>();
        bool m_Created;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default, RenderTextureReadWrite.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth, format, RenderTextureReadWrite.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite)
        {
            m_Width = width;
            m_Height = height;
            this.depth = depth;
            this.format = format;
        }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public bool useMipMap { get; set; }
        public bool isPowerOfTwo { get; set; }
        public int antiAliasing { get; set; } = 1;

        public static RenderTexture active { get; set; }

        /// <summary>
        /// Only marks the texture as created, while Unity allocates the GPU resource here.
        /// </summary>
        public bool Create() { m_Created = true; return true; }
        public void DiscardContents() { }
        public void DiscardContents(bool discardColor, bool discardDepth) { }

        public static RenderTexture GetTemporary(int width, int height) => GetTemporary(width, height, 0, RenderTextureFormat.Default, RenderTextureReadWrite.Default, 1);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default, RenderTextureReadWrite.Default, 1);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) => GetTemporary(width, height, depthBuffer, format, RenderTextureReadWrite.Default, 1);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite) => GetTemporary(width, height, depthBuffer, format, readWrite, 1);

        /// <summary>Reuses a released temporary texture of the same size and format, else makes one.</summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite, int antiAliasing)
        {
            lock (s_Pool)
            {
                for (int i = 0; i < s_Pool.Count; i++)
                {
                    RenderTexture r = s_Pool[i];
                    if (IsNull(r)) { s_Pool.RemoveAt(i--); continue; }
                    if (r.m_Width == width && r.m_Height == height && r.depth == depthBuffer && r.format == format && r.antiAliasing == antiAliasing)
                    {
                        s_Pool.RemoveAt(i);
                        return r;
                    }
                }
            }
            return new RenderTexture(width, height, depthBuffer, format, readWrite) { antiAliasing = antiAliasing, name = "TempBuffer" };
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (IsNull(temp)) return;
            // Released textures stay pooled until they are handed out again or become null,
            // whereas Unity frees temporaries that stay unused for a few frames.
            lock (s_Pool) if (!s_Pool.Contains(temp)) s_Pool.Add(temp);
        }
    }

    public sealed class Cubemap : Texture
    {
        /// <summary>
        /// Nothing sets this, so it always reads as 0, which names no TextureFormat member, while
        /// Unity reports the cubemap's actual format.
        /// </summary>
        public TextureFormat format { get; }
    }
}
