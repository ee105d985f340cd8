/*
 * Extension helpers that copy family, size and attributes onto a label in one call; the
 * CustomFontLabel overload takes the app's own FontFamily type and an integer size instead of a
 * string and a double.
 */
using Rank.Gardevex.Application.Core.Controls;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Themes.Fonts
{
    internal static class FontExtensions
    {
        /// <summary>
        /// StyleBuilder uses this overload to apply a Font taken from FontCache.
        /// </summary>
        public static void SetFont(this Label label, Font font)
        {
            label.FontFamily = font.FontFamily;
            label.FontSize = font.FontSize;
            label.FontAttributes = font.FontAttributes;
        }

        public static void SetFont(this Label label, string fontFamily, double fontSize, FontAttributes fontAttributes)
        {
            label.FontFamily = fontFamily;
            label.FontSize = fontSize;
            label.FontAttributes = fontAttributes;
        }

        public static void SetFont(this CustomFontLabel customFontLabel, FontFamily fontFamily, int fontSize, FontAttributes fontAttributes)
        {
            customFontLabel.FontFamily = fontFamily;
            customFontLabel.FontSize = fontSize;
            customFontLabel.FontAttributes = fontAttributes;
        }
    }
}
