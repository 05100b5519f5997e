// Stands in for UnityEngine.Font and CharacterInfo: no glyphs here, so every character advances by
// half the font size (a full size for wide CJK characters), enough for layout code that sums widths.
namespace UnityEngine
{
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

    public struct CharacterInfo
    {
        public int index;
        public int size;
        public FontStyle style;
        public int advance;
    }

    public class Font : Object
    {
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
        {
            info = new CharacterInfo { index = ch, size = size, advance = ch > 0x2E80 ? size : (size + 1) / 2 };
            return true;
        }
    }
}
