// Part of the Unity engine stand-in: Font and CharacterInfo (a fixed advance per character: half the size for ASCII, the full size otherwise).
using System;

namespace UnityEngine
{
    public struct CharacterInfo
    {
        public int index;
        public Rect uv;
        public Rect vert;
        public float width;
        public int size;
        public FontStyle style;
        public bool flipped;

        public int advance { get => Mathf.RoundToInt(width); set => width = value; }
        public int glyphWidth { get => (int)vert.width; set => vert.width = value; }
        public int glyphHeight { get => (int)Math.Abs(vert.height); set => vert.height = value; }
        public int minX => (int)vert.x;
        public int maxX => (int)(vert.x + vert.width);
        public int minY => (int)(vert.y + vert.height);
        public int maxY => (int)vert.y;
    }

    /// <summary>
    /// A dynamic font with no glyph shapes: every character is available; its advance is size/2 for ASCII
    /// characters and size for the others (size 0 takes fontSize, 16 if unset).
    /// </summary>
    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name ?? ""; }

        public Material material { get; set; }
        public string[] fontNames { get; set; } = new string[0];
        public bool dynamic => true;
        public int fontSize { get; set; } = 16;
        public int ascent => fontSize;
        public int lineHeight => Mathf.CeilToInt(fontSize * 1.15f);
        public CharacterInfo[] characterInfo { get; set; } = new CharacterInfo[0];

        public event Action<Font> textureRebuilt;
        public static event Action<Font> textureRebuildCallback;

        internal void RaiseRebuilt()
        {
            textureRebuilt?.Invoke(this);
            textureRebuildCallback?.Invoke(this);
        }

        public static Font CreateDynamicFontFromOSFont(string fontname, int size) => new Font(fontname) { fontSize = size };
        public static Font CreateDynamicFontFromOSFont(string[] fontnames, int size) => new Font(fontnames != null && fontnames.Length > 0 ? fontnames[0] : "") { fontSize = size, fontNames = fontnames ?? new string[0] };
        public static string[] GetOSInstalledFontNames() => new string[0];

        public bool HasCharacter(char c) => true;

        public void RequestCharactersInTexture(string characters) { }
        public void RequestCharactersInTexture(string characters, int size) { }
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }

        public bool GetCharacterInfo(char ch, out CharacterInfo info) => GetCharacterInfo(ch, out info, 0, FontStyle.Normal);
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size) => GetCharacterInfo(ch, out info, size, FontStyle.Normal);

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            int s = size > 0 ? size : (fontSize > 0 ? fontSize : 16);
            float advance = ch < 0x80 ? (float)Math.Ceiling(s * 0.5) : s;
            info = new CharacterInfo
            {
                index = ch,
                size = size,
                style = style,
                width = advance,
                uv = new Rect(0f, 0f, 0f, 0f),
                vert = new Rect(0f, 0f, advance, -s),
            };
            return true;
        }
    }
}
