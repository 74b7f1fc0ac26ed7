// Part of the Unity engine stand-in: Graphics, GUI (nothing is drawn), QualitySettings, RenderSettings, lightmaps, Handheld.
using System;

namespace UnityEngine
{
    public sealed class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
    }

    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3,
    }

    /// <summary>Immediate-mode GUI: nothing is drawn and no button is ever clicked.</summary>
    public class GUI
    {
        public delegate void WindowFunction(int id);

        public static Color backgroundColor { get; set; } = Color.white;

        public static void Label(Rect position, string text) { }
        public static bool Button(Rect position, string text) => false;
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) => clientRect;
    }

    /// <summary>Nothing is drawn, so a quality level changes nothing here.</summary>
    public sealed class QualitySettings
    {
        public static void SetQualityLevel(int index) { }
    }

    public sealed class RenderSettings
    {
    }

    public sealed class LightmapData
    {
        public Texture2D lightmapFar { get; set; }
    }

    public sealed class LightmapSettings
    {
        static LightmapData[] s_Lightmaps = new LightmapData[0];

        public static LightmapData[] lightmaps
        {
            get => (LightmapData[])s_Lightmaps.Clone();
            set => s_Lightmaps = value != null ? (LightmapData[])value.Clone() : new LightmapData[0];
        }
    }

    public enum FullScreenMovieControlMode
    {
        Full = 0,
        Minimal = 1,
        CancelOnInput = 2,
        Hidden = 3,
    }

    public enum FullScreenMovieScalingMode
    {
        None = 0,
        AspectFit = 1,
        AspectFill = 2,
        Fill = 3,
    }

    /// <summary>A phone's vibrator and movie player: neither exists here; the calls are logged.</summary>
    public sealed class Handheld
    {
        public static void Vibrate() => Debug.Log("[device stand-in] Handheld.Vibrate(): no vibrator here.");

        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("[device stand-in] Handheld.PlayFullScreenMovie(" + path + ", " + controlMode + ", " + scalingMode + "): no movie player here, skipped.");
            return true;
        }
    }
}
