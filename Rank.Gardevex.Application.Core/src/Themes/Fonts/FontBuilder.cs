/*
 * Turns an integer size and an optional FontFamily into a Xamarin.Forms Font, using the system
 * font when no custom family is set.
 */
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Themes.Fonts
{
    public class FontBuilder
    {
        public int Size { get; set; }

        /// <summary>
        /// FontFamily
        /// </summary>
        public FontFamily FontFamily { get; set; }

        /// <summary>
        /// Returns false only for a custom family on a platform other than iOS, where Build would
        /// produce a system font anyway.
        /// </summary>
        public bool ShouldBuild()
        {
            return FontFamily == null || FontFamily == Fonts.FontFamily.Default || Device.OS == TargetPlatform.iOS;
        }

        public Xamarin.Forms.Font Build()
        {
            // Zero means unset; the builder itself is changed, so later calls see the theme's
            // small size.
            if (Size == 0)
            {
                Size = Theme.Current.SmallFontSize;
            }

            if (FontFamily == null || FontFamily == Fonts.FontFamily.Default)
            {
                return Xamarin.Forms.Font.SystemFontOfSize(Size);
            }

            
			// The arguments are in the order iOS, Android, WinPhone, and only the iOS branch uses
			// the custom family name.
			return Device.OnPlatform(
				Xamarin.Forms.Font.OfSize(FontFamily.FontName, Theme.Current.ToFontSize(Size)),
				Xamarin.Forms.Font.SystemFontOfSize(Theme.Current.ToFontSize(Size)),
				Xamarin.Forms.Font.SystemFontOfSize(Theme.Current.ToFontSize(Size)));
        }
    }
}
