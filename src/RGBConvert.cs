/*
 * Decodes a colour JPG, plus an optional separate alpha JPG, into Unity textures through the
 * native ktxconvert functions and puts them on materials. The direct calls decode into static
 * unmanaged buffers, copy the result into one shared managed array, and build RGB565 and Alpha8
 * textures; the scene variant also caches the textures by name. For queued decoding,
 * AddMultiDecodeInfo hands requests to the TexDecoder singleton. Each call of a ...ByThread method
 * decodes one request into a second pair of static buffers. The callbacks then receive a
 * TexDecoderResult and copy those buffers into textures. Image sizes are capped by staticLength
 * pixels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.InteropServices;

public class RGBConvert
{
    public static readonly bool bConvert = true;
    public static bool bSceneConvert = true;

    /// <summary>
    /// Pixel cap for the static buffers: 1024*1024 = 1,048,576 pixels. RGB565 output uses 2 bytes
    /// per pixel and needs at most staticLength*2 bytes; Alpha8 uses 1 byte per pixel and needs at
    /// most staticLength bytes.
    /// </summary>
    public static int staticLength = 1024*1024;

    /// <summary>
    /// Managed staging array of staticLength*2 bytes shared by every method here. Each texture
    /// build copies native output into it before LoadRawTextureData, so its contents hold only
    /// until the next copy.
    /// </summary>
    public static byte[] static_bytes = new byte[ staticLength * 2 ];
    /// <summary>
    /// Unmanaged output buffers for ConvertToRGBImpl. They are allocated once, when the type is
    /// initialised, and reused on every call.
    /// </summary>
    public static IntPtr static_out_rgb = Marshal.AllocHGlobal( staticLength * 2 );
    public static IntPtr static_out_alpha = Marshal.AllocHGlobal( staticLength );

    //thread
    public static IntPtr static_out_rgb_thread = Marshal.AllocHGlobal( staticLength * 2 );
    /// <summary>
    /// Second pair, used only by the ...ByThread methods, so their output never lands in the
    /// buffers ConvertToRGBImpl writes. GeneratePngFrom2JpgByThread also writes its RGBA output
    /// into static_out_rgb_thread.
    /// </summary>
    public static IntPtr static_out_alpha_thread = Marshal.AllocHGlobal( staticLength );

    //纹理共享
    public static Dictionary <string, Texture2D > shareTexEffectTexDic = new Dictionary < string, Texture2D >();

    /// <summary>
    /// Decodes and assigns to mat without caching. This method drops the created textures, so every
    /// call builds new ones.
    /// </summary>
    public static void ConvertToRGB( byte [] jpg_buf, int jpg_len, byte [] alpha_buf, int alpha_len, bool hasalpha, Material mat )
    {
        Texture2D main_texture;
        Texture2D alpha_texture;
        ConvertToRGBImpl( jpg_buf, jpg_len, alpha_buf, alpha_len, hasalpha, mat, out main_texture, out alpha_texture );
    }

    /// <summary>
    /// Same decode as ConvertToRGB, but cached in loaderDic by name. A hit on texture_name reuses
    /// the cached main texture, plus the alpha one if alpha_name is also cached, and skips decoding
    /// entirely.
    /// </summary>
    public static void ConvertToRGBByScene( byte[] jpg_buf, int jpg_len, byte[] alpha_buf, int alpha_len, 
        bool hasalpha, Material mat, ref Dictionary<String, Texture2D> loaderDic, string texture_name, string alpha_name)
    {
        if (loaderDic.ContainsKey(texture_name))
        {
            mat.mainTexture = loaderDic[texture_name];
            if (loaderDic.ContainsKey(alpha_name))
            {
                mat.SetTexture("_AlphaTex", loaderDic[alpha_name]);
            }
            return;
        }

        Texture2D main_texture;
        Texture2D alpha_texture;
        ConvertToRGBImpl(jpg_buf, jpg_len, alpha_buf, alpha_len, hasalpha, mat, out main_texture, out alpha_texture);

        // A failed or oversized decode yields null. Nothing is cached then, so the next call with
        // this name decodes again.
        if (main_texture != null)
        {
            loaderDic.Add(texture_name, main_texture);
        }
        // alpha_name can already be cached under a different texture_name. The existing entry is
        // kept, and this check also avoids Add throwing on a duplicate key.
        if (alpha_texture != null && !loaderDic.ContainsKey(alpha_name))
        {
            loaderDic.Add(alpha_name, alpha_texture);
        }
    }

    private static void ConvertToRGBImpl( byte[] jpg_buf, int jpg_len, byte[] alpha_buf, int alpha_len, bool hasalpha,
                                    Material mat, out Texture2D main_texture, out Texture2D alpha_texture )
    {
        try
        {
            int width = 0, height = 0;
            IntPtr rgb = IntPtr.Zero;
            IntPtr alpha = IntPtr.Zero;
            bool bHeapBuf = false;

            int alphaWidth = 0;
            int alphaHeight = 0;

            // Both images are measured because the alpha JPG may have different dimensions from
            // the colour JPG; the alpha texture is built with its own size.
            ktxconvert.GetJPGRect( jpg_buf, jpg_len, ref width, ref height );
            ktxconvert.GetJPGRect(alpha_buf, alpha_len, ref alphaWidth, ref alphaHeight);

            int length = width * height;

            // Only the colour image's pixel count is checked. For example, 1024x1024 = 1,048,576
            // passes, while 1024x1025 goes to the warning branch, which returns both textures as
            // null.
            if ( length <= staticLength )
            {
                byte[] bytes = static_bytes;
                rgb = static_out_rgb;
                alpha = static_out_alpha;

                ktxconvert.ConvertRGB565AndAlpha8(jpg_buf, jpg_len, alpha_buf, alpha_len,
                    rgb, alpha, width, height, alphaWidth, alphaHeight, hasalpha);
                Marshal.Copy( rgb, bytes, 0, length * 2 );

                main_texture = new Texture2D( width, height, TextureFormat.RGB565, false );
                main_texture.name = mat.name;
                main_texture.LoadRawTextureData( bytes );
                // Apply(false, true) uploads without mipmaps and releases the CPU-side copy, so
                // the texture can no longer be read from script.
                main_texture.Apply( false, true );

                mat.mainTexture = main_texture;

                if ( alpha != IntPtr.Zero && hasalpha)
                {
                    // Reuses static_bytes. This works because LoadRawTextureData has already
                    // copied the RGB data into main_texture.
                    byte[] alphaBuf = bytes;
                    Marshal.Copy(alpha, alphaBuf, 0, length);

                    alpha_texture = new Texture2D(alphaWidth, alphaHeight, TextureFormat.Alpha8, false);
                    alpha_texture.name = mat.name + "_a";
                    alpha_texture.LoadRawTextureData( alphaBuf );
                    alpha_texture.Apply( false, true );
                    mat.SetTexture( "_AlphaTex", alpha_texture );
                }
                else
                {
                    alpha_texture = null;
                }

                if ( bHeapBuf )
                {
                    Marshal.FreeHGlobal( rgb );
                    if ( alpha != IntPtr.Zero )
                    {
                        Marshal.FreeHGlobal( alpha );
                    }
                }

                rgb = IntPtr.Zero;
                alpha = IntPtr.Zero;
            }
            else
            {
                QLog.LogWarning( "ConvertToRGBImpl: Texture size too big. static memory not big enough for convert !!! {0}", mat.name );
                alpha_texture = null;
                main_texture = null;
            }
        }            
        catch (Exception e)
        {
            // An exception from a native call or a texture build leaves both out textures null.
            // mat may still hold a main texture if the failure came after it was assigned.
            main_texture = null;
            alpha_texture = null;
            QLog.LogWarning( "ConvertToRGBImpl failed, ex = {0}", e.ToString() );
        }
    }

    /// <summary>
    /// Decodes only the first request and removes it from the list, so callers repeat the call
    /// until all_complete is true. For example, three requests give false, false, then true. A null
    /// or empty list returns an empty result with all_complete true.
    /// </summary>
    public static List<TextureDecoderResponseInfo> ConvertToRGBByThread( List<TextureDecoderRequestInfo> requese_list, out bool all_complete )
    {
        List<TextureDecoderResponseInfo> ret = new List<TextureDecoderResponseInfo>();
        all_complete = true;

        if ( requese_list == null || requese_list.Count == 0 ) return ret;
        if ( requese_list.Count == 1 )
            all_complete = true;
        else
            all_complete = false;

        TextureDecoderRequestInfo loader = requese_list[0];
        requese_list.RemoveAt( 0 );

        string tex_name = loader.Tex_name;
        Material mat = loader.Mat;
        byte[] jpg_buf = loader.Jpg_buf;
        byte[] alpha_buf = loader.Alpha_buf;
        // Width and height come from the request, where AddMultiDecodeInfo measured the colour
        // JPG.
        int width = loader.Width;
        int height = loader.Height;

        IntPtr rgb = IntPtr.Zero;
        IntPtr alpha = IntPtr.Zero;
        bool b_alpha = false;
        int alpha_width = 0;
        int alpha_height = 0;
        int length = width * height;
        // The request was already removed, so an oversized one is dropped with an empty result and
        // never retried.
        if (length > staticLength)
        {
            QLog.LogWarning( "ConvertToRGBByThread: Texture size too big. static memory not big enough for convert !!! {0}", tex_name );
            return ret;
        }
        // Every response points at the same static thread buffers. Its pixels must be copied, as
        // DecodeRGB565CallBack does, before the next call overwrites them.
        rgb = static_out_rgb_thread;
        // With a null or empty alpha buffer, alpha stays IntPtr.Zero. DecodeRGB565CallBack reads
        // that value as "no alpha texture".
        if ( alpha_buf!=null && alpha_buf.Length>0 )
        {
            b_alpha = true;
            alpha = static_out_alpha_thread;
            ktxconvert.GetJPGRect( alpha_buf, alpha_buf.Length, ref alpha_width, ref alpha_height );
        }
        if ( b_alpha )
        {
            ktxconvert.ConvertRGB565AndAlpha8( jpg_buf, jpg_buf.Length,
                alpha_buf, alpha_buf.Length,
                rgb, alpha,
                width, height,
                alpha_width, alpha_height, b_alpha );
        }
        else
        {
            ktxconvert.ConvertRGB565( jpg_buf, jpg_buf.Length, null, 0,
                rgb, alpha,
                width, height, b_alpha );
        }
        TextureDecoderResponseInfo response = new TextureDecoderResponseInfo();
        response.Tex_name = tex_name;
        response.Mat = mat;
        response.Width = width;
        response.Height = height;
        response.Out_rgb = rgb;
        response.Out_alpha = alpha;
        ret.Add( response );
        return ret;
    }

    /// <summary>
    /// Same one-request-per-call contract as ConvertToRGBByThread. Here the colour and alpha JPGs
    /// are combined into one 4-byte-per-pixel image in static_out_rgb_thread.
    /// </summary>
    public static List<TextureDecoderResponseInfo> GeneratePngFrom2JpgByThread(List<TextureDecoderRequestInfo> requese_list, out bool all_complete)
    {
        List<TextureDecoderResponseInfo> ret = new List<TextureDecoderResponseInfo>();
        all_complete = true;

        if (requese_list == null || requese_list.Count == 0) return ret;
        if (requese_list.Count == 1)
            all_complete = true;
        else
            all_complete = false;

        TextureDecoderRequestInfo loader = requese_list[0];
        requese_list.RemoveAt(0);

        string tex_name = loader.Tex_name;
        Material mat = loader.Mat;
        byte[] jpg_buf = loader.Jpg_buf;
        byte[] alpha_buf = loader.Alpha_buf;
        int width = loader.Width;
        int height = loader.Height;
        bool is_mask = loader.Is_mask;
        bool is_share_tex = loader.Is_share_tex;

        IntPtr rgb = IntPtr.Zero;
        int length = width * height;
        // The output needs 4 bytes per pixel, and the buffer holds staticLength*2 bytes, so at
        // most 524,288 pixels fit. A 512x512 image needs 1,048,576 bytes and passes; a 1024x1024
        // image needs 4,194,304 bytes and is rejected.
        if (length * 2 * 2 > staticLength * 2)
        {
            QLog.LogWarning("GeneratePngFrom2JpgByThread: Texture size too big. static memory not big enough for convert !!! {0}", tex_name);
            return ret;
        }
        rgb = static_out_rgb_thread;

        // alpha_buf.Length is read without a check, so this path requires an alpha buffer.
        ktxconvert.GeneratePngFrom2Jpg(jpg_buf, alpha_buf, jpg_buf.Length,alpha_buf.Length,
                                        width, height, true, rgb);

        TextureDecoderResponseInfo response = new TextureDecoderResponseInfo();
        response.Tex_name = tex_name;
        response.Mat = mat;
        response.Width = width;
        response.Height = height;
        response.Is_mask = is_mask;
        response.Is_share_tex = is_share_tex;
        response.Out_rgb = rgb;
        ret.Add(response);

        return ret;
    }


    /// <summary>
    /// Measures the colour JPG now and queues the request under keyName with TexDecoder. Any
    /// exception is logged and the request is not queued. A null jpg_buf, for example, fails at
    /// jpg_buf.Length.
    /// </summary>
    public static void AddMultiDecodeInfo(string keyName, string texName, Material mat, byte[] jpg_buf, byte[] alpha_buf,
                                            bool is_mask, bool is_share_tex = false)
    {
        try
        {
            int width = 0, height = 0;
            ktxconvert.GetJPGRect(jpg_buf, jpg_buf.Length, ref width, ref height);

            TextureDecoderRequestInfo data = new TextureDecoderRequestInfo();
            data.Tex_name = texName;
            data.Mat = mat;
            data.Jpg_buf = jpg_buf;
            data.Alpha_buf = alpha_buf;
            data.Width = width;
            data.Height = height;
            data.Is_mask = is_mask;
            data.Is_share_tex = is_share_tex;
            Singleton<TexDecoder>.GetInstance().AddDecodeRequestInfo(keyName, data);

        }
        catch (Exception e)
        {
            QLog.LogWarning("AppendMultiDecode failed, ex = {0}", e.ToString());
        }
    }

    public static void StartMultiDecode(string keyName, TexDecodeType _type, TexDecodePriority load_priority = TexDecodePriority.none)
    {
        Singleton<TexDecoder>.GetInstance().StartDecodeRequest(keyName, _type, load_priority);
    }

    /// <summary>
    /// Routes by DecodeType. Null results and any other decode type are ignored.
    /// </summary>
    public static void DecodeTexCallBack(TexDecoderResult result)
    {
        if(result == null)
        {
            return;
        }

        if(result.DecodeType == TexDecodeType.Jpg2Png)
        {
            DecodeJpg2PngCallBack(result);
        }else if(result.DecodeType == TexDecodeType.RGB565)
        {
            DecodeRGB565CallBack(result);
        }
    }

    public static void DecodeJpg2PngCallBack(TexDecoderResult result )
    {
        // Local to this call, so non-shared textures are reused only among the responses of this
        // one result.
        Dictionary<string, Texture2D> effectTexHasDecodeDic = new Dictionary<string, Texture2D>();
        List<TextureDecoderResponseInfo> response_list = result.Response_list;
        if (response_list != null)
        {
            for (int i = 0; i < response_list.Count; i++)
            {
                TextureDecoderResponseInfo response = response_list[i];
                string tex_name = response.Tex_name;
                int width = response.Width;
                int height = response.Height;
                bool is_mask = response.Is_mask;
                bool is_share_tex = response.Is_share_tex;
                IntPtr rgb = response.Out_rgb;
                Material mat = response.Mat;
                // Responses without a material are skipped, and no texture is made for them.
                if(mat == null)
                {
                    continue;
                }

                if (is_share_tex)
                {
                    Texture2D ShareTex;
                    // Shared textures persist in shareTexEffectTexDic across calls. A hit assigns
                    // the cached texture without copying. A miss, or an entry whose texture
                    // compares equal to null, builds the texture again and replaces the entry.
                    if (shareTexEffectTexDic.TryGetValue(tex_name, out ShareTex) && ShareTex != null)
                    {
                        if (!is_mask)
                        {
                            mat.mainTexture = ShareTex;
                        }
                        else
                        {
                            mat.SetTexture("_MaskTex", ShareTex);
                        }
                    }
                    else
                    {
                        shareTexEffectTexDic[tex_name] = TexMemCopy(tex_name, width, height, is_mask, rgb, mat);
                    }
                }
                else
                {
                    Texture2D ShareTex;
                    if (effectTexHasDecodeDic.TryGetValue(tex_name, out ShareTex) && ShareTex != null)
                    {
                        if (!is_mask)
                        {
                            mat.mainTexture = ShareTex;
                        }
                        else
                        {
                            mat.SetTexture("_MaskTex", ShareTex);
                        }
                    }
                    else
                    {
                        effectTexHasDecodeDic[tex_name] = TexMemCopy(tex_name, width, height, is_mask, rgb, mat);
                    }
                }

            }
        }

        // FxManager is notified only when the result is flagged as complete; earlier partial
        // results only update materials.
        if (result.AllDecodeComplete)
        {
            FxManager.GetInstance().DecodeCallBack(result);
        }
    }

    /// <summary>
    /// Reads width*height*4 bytes of RGBA32 data from out_rgb, builds the texture and assigns it to
    /// mat. The texture is returned so the caller can cache it.
    /// </summary>
    public static Texture2D TexMemCopy(string tex_name, int width, int height, bool is_mask, IntPtr out_rgb, Material mat)
    {
        int length = width * height;
        byte[] bytes;
        // length*2 <= staticLength is the same as length*4 <= static_bytes.Length. For example,
        // 512x512 reuses the static array, while 1024x1024 allocates a new 4,194,304-byte array.
        if (length * 2 <= staticLength)
        {
            bytes = static_bytes;
        }
        else
        {
            bytes = new byte[length * 2 * 2];
        }

        Marshal.Copy(out_rgb, bytes, 0, length * 2 * 2);

        Texture2D rgb = new Texture2D(width, height, TextureFormat.RGBA32, false);
        rgb.LoadRawTextureData(bytes);
        rgb.Apply(false, true);
        rgb.name = tex_name;

        // is_mask chooses the _MaskTex slot; otherwise the texture becomes the main texture.
        if (!is_mask)
        {
            mat.mainTexture = rgb;
        }
        else
        {
            mat.SetTexture("_MaskTex", rgb);
        }

        return rgb;
    }

    /// <summary>
    /// For each response, copies the RGB565 output, and the Alpha8 output when present, from the
    /// native pointers into new textures on the response's material.
    /// </summary>
    public static void DecodeRGB565CallBack(TexDecoderResult result)
    {
        List<TextureDecoderResponseInfo> response_list = result.Response_list;
        if (response_list != null)
        {
            for (int i = 0; i < response_list.Count; i++)
            {
                TextureDecoderResponseInfo response = response_list[i];
                int width = response.Width;
                int height = response.Height;
                Material mat = response.Mat;
                if(mat == null)
                {
                    continue;
                }

                bool b_alpha = (response.Out_alpha != IntPtr.Zero);
                int length = width * height;
                byte[] bytes;
                // static_bytes holds length*2 bytes for any image up to staticLength pixels.
                // Larger sizes get a new array.
                if (length <= staticLength)
                {
                    bytes = static_bytes;
                }
                else
                {
                    bytes = new byte[length * 2];
                }

                IntPtr rgb = response.Out_rgb;
                IntPtr alpha = response.Out_alpha;
                Marshal.Copy(rgb, bytes, 0, length * 2);

                Texture2D rgb_tex = new Texture2D(width, height, TextureFormat.RGB565, false);
                rgb_tex.name = mat.name;
                rgb_tex.LoadRawTextureData(bytes);
                rgb_tex.Apply(false, true);
                mat.mainTexture = rgb_tex;
                if (b_alpha)
                {
                    // Reuses the same array after the RGB upload. The alpha texture takes the
                    // colour width and height and length bytes, unlike ConvertToRGBImpl, which
                    // uses the alpha JPG's own size.
                    byte[] alphaBuf = bytes;
                    Marshal.Copy(alpha, alphaBuf, 0, length);

                    Texture2D alpha_tex = new Texture2D(width, height, TextureFormat.Alpha8, false);
                    alpha_tex.name = mat.name + "_a";
                    alpha_tex.LoadRawTextureData(alphaBuf);
                    alpha_tex.Apply(false, true);
                    mat.SetTexture("_AlphaTex", alpha_tex);
                }
                rgb = IntPtr.Zero;
                alpha = IntPtr.Zero;
            }
        }
        // ModelDataManager is told which key finished, and only once the result is flagged as
        // complete.
        if (result.AllDecodeComplete)
        {
            ModelDataManager.GetInstance().AsyncMaterialBack(result.KeyName);
        }
    }

}
