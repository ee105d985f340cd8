/*
 * Immutable pair of a font name and a font file name. Default, made by the private constructor,
 * leaves both null and is recognised by reference comparison as meaning the system font.
 */
namespace Rank.Gardevex.Application.Core.Themes.Fonts
{
    public class FontFamily
    {
        public static readonly FontFamily Default = new FontFamily();
        private readonly string _fontName;
        private readonly string _fontFileName;

        private FontFamily() { }

        public FontFamily(string fontName, string fontFileName)
        {
            _fontName = fontName;
            _fontFileName = fontFileName;
        }

        public string FontName => _fontName;
        public string FontFileName => _fontFileName;
    }
}
