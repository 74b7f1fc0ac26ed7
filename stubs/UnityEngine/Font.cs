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
    }

    /// <summary>
    /// A dynamic font with no glyph shapes: every character is available; its advance is size/2 for ASCII
    /// characters and size for the others (size 0 takes fontSize, 16 if unset).
    /// </summary>
    public sealed class Font : Object
    {
        public Font() { }

        public Material material { get; set; }
        public int fontSize { get; set; } = 16;

        public event Action<Font> textureRebuilt;
        public static event Action<Font> textureRebuildCallback;

        internal void RaiseRebuilt()
        {
            textureRebuilt?.Invoke(this);
            textureRebuildCallback?.Invoke(this);
        }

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
