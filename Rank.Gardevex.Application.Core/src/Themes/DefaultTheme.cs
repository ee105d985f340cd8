using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Themes.Fonts;
using Rank.Gardevex.Application.Core.Themes.Styles;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Themes
{
    /// <summary>
    /// Default theme.
    /// </summary>
    public class DefaultTheme : ThemeBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="platformSpecificProvider">
        /// An implementation of the provider interface for platform specific elements.
        /// </param>
        public DefaultTheme(IPlatformSpecificProvider platformSpecificProvider) : base(platformSpecificProvider)
        {
        }

        /// <summary>
        /// A list of the style providers to be applied.
        /// </summary>
        public override IStyleProvider[] StyleProviders
        {
            // A new array and new providers are built on every read.
            get
            {
                return new IStyleProvider[]
                {
                    new TextStyles(),
                    new GenericStyles(),
                    new TwoColumnStyles()
                };
            }
        }

        /// <summary>
        /// The lengths of the animations used.
        /// </summary>
        public override uint AnimationLength
        {
            // Animation length, as a uint.
            get { return 200; }
        }

        /// <summary>
        /// Transparency
        /// </summary>
        public override Color Transparent
        {
            // Fully transparent black.
            get { return Color.FromRgba(0, 0, 0, 0); }
        }

        /// <summary>
        /// The primary color.
        /// </summary>
        public override Color Primary
        {
            get { return Color.FromHex("00abcd"); }
        }

        public override Color Exclamation
        {
            get { return Color.FromHex("ff7163"); }
        }

        /// <summary>
        /// The primary color with some whitespace.
        /// </summary>
        public override Color PrimaryLight
        {
            // Alpha 192 of 255 is about 75 percent opaque.
            get { return Color.FromRgba(111, 176, 187, 192); }
        }

        /// <summary>
        /// Light.
        /// </summary>
        public override Color Light
        {
            // White at about 75 percent opacity.
            get { return Color.FromRgba(255, 255, 255, 192); }
        }

        /// <summary>
        /// Light gray.
        /// </summary>
        public override Color LightGray
        {
            get { return Color.FromHex("AFAFAF"); }
        }

        /// <summary>
        /// Gray.
        /// </summary>
        public override Color Gray
        {
            get { return Color.FromHex("6B6D73"); }
        }

        /// <summary>
        /// Dark gray
        /// </summary>
        public override Color DarkGray
        {
            get { return Color.FromHex("2C2C2C"); }
        }

        public override Color Yellow
        {
            get
            {
                return Color.FromHex("ffe300");
            }
        }

        public override Color Green
        {
            get
            {
                return Color.FromHex("00ff00");
            }
        }

        /// <summary>
        /// A separator line color.
        /// </summary>
        public override Color SeparatorLineColor
        {
            get
            {
                return Color.FromHex("13353c");
            }
        }


        /// <summary>
        /// Turquoise.
        /// </summary>
        public override Color Turquoise
        {
            get { return Color.FromHex("103439"); }
        }

        /// <summary>
        /// Black.
        /// </summary>
        public override Color Black
        {
            get { return Color.FromHex("000000"); }
        }

        /// <summary>
        /// A background gray color.
        /// </summary>
        public override Color BackgroundGray
        {
            get { return Color.FromHex("03252b"); }
        }

        /// <summary>
        /// A page background gray color.
        /// </summary>
        public override Color PageBackgroundColor
        {
            get
            {
                return Color.FromHex("000E11");
            }
        }

        /// <summary>
        /// White.
        /// </summary>
        public override Color White
        {
            get { return Color.White; }
        }

        /// <summary>
        /// Primary color with alpha channel set so it obscures what's behind it.
        /// </summary>
        public override Color PrimaryOpacity
        {
            // Alpha 230 of 255 is about 90 percent opaque.
            get { return Color.FromRgba(175, 218, 225, 230); }
        }

        /// <summary>
        /// A white color with alpha channel set so it obscures what's behind it.
        /// </summary>
        public override Color WhiteOpacity
        {
            // White at about 90 percent opacity.
            get { return Color.FromRgba(255, 255, 255, 230); }
        }

        /// <summary>
        /// A dark color with alpha channel set so it obscures what's behind it.
        /// </summary>
        public override Color DarkOpacity
        {
            // Black at about 75 percent opacity.
            get { return Color.FromRgba(0, 0, 0, 192); }
        }

        /// <summary>
        /// A half dark color with alpha channel set so it obscures what's behind it
        /// </summary>
        public override Color Dark50Opacity
        {
            // Alpha 128 of 255 is about 50 percent opaque.
            get { return Color.FromRgba(0, 0, 0, 128); }
        }

        /// <summary>
        /// A pink color with an alpha channel set so it obscures what's behind it.
        /// </summary>
        public override Color PinkOpacity
        {
            // Pink at about 75 percent opacity.
            get { return Color.FromRgba(245, 130, 130, 192); }
        }

        /// <summary>
        /// The color to use for form watermarks.
        /// </summary>
        public override Color Watermark
        {
            // Opaque gray; WatermarkOpacity is the same gray at half opacity.
            get { return Color.FromRgb(100, 100, 100); }
        }

        /// <summary>
        /// The color to use for form watermarks (transparent).
        /// </summary>
        public override Color WatermarkOpacity
        {
            // Same gray as Watermark at alpha 128, about half opaque.
            get { return Color.FromRgba(100, 100, 100, 128); }
        }

        /// <summary>
        /// The size to use for extra small fonts.
        /// </summary>
        public override int ExtraSmallFontSize
        {
            // Smallest text size in the theme.
            get { return 6; }
        }

        /// <summary>
        /// The size to use for page titles.
        /// </summary>
        public override int PageTitleFontSize
        {
            get { return 22; }
        }

        /// <summary>
        /// The size of small fonts.
        /// </summary>
        public override int SmallFontSize
        {
            get { return 10; }
        }

        /// <summary>
        /// The size of a medium font.
        /// </summary>
        public override int MediumFontSize
        {
            get { return 13; }
        }

        /// <summary>
        /// Tab labels sit between MediumFontSize and LargeFontSize.
        /// </summary>
        public override int TabFontSize
        {
            get
            {
                return 15;
            }
        }

        /// <summary>
        /// The size of a large font.
        /// </summary>
        public override int LargeFontSize
        {
            get { return 16; }
        }

        /// <summary>
        /// The size of a huge font.
        /// </summary>
        public override int HugeFontSize
        {
            get { return 18; }
        }

        public override int NavigationButtonFontSize
        {
            // Same as LargeFontSize but can be changed on its own.
            get { return 16; }
        }

        public override int ExtraLargeFontSize
        {
            get
            {
                return 24;
            }
        }

        public override int XXLFontSize
        {
            get
            {
                // Same as ListViewLargeFontSize.
                return 26;
            }
        }

        public override int SmallIconFontSize
        {
            // Larger than IconFontSize even though the name says small.
            get { return 28; }
        }

        /// <summary>
        /// The size of header icons.
        /// </summary>
        public override int IconFontSize
        {
            get { return 20; }
        }

        /// <summary>
        /// The size of medium icons.
        /// </summary>
        public override int MediumIconFontSize
        {
            get { return 40; }
        }

        /// <summary>
        /// The size of big icons.
        /// </summary>
        public override int BigIconFontSize
        {
            get { return 60; }
        }

        /// <summary>
        /// The size of huge icons icons.
        /// </summary>
        public override int HugeIconFontSize
        {
            // Much larger than other icon sizes; intended for single large glyphs.
            get { return 250; }
        }

        public override int DetailsLargeFontSize
        {
            get
            {
                return 30;
            }
        }

        public override int ListViewLargeFontSize
        {
            get { return 26; }
        }

        public override int DetailsSmallFontSize
        {
            get
            {
                return 14;
            }
        }

        public override int DetailsDistanceFontSize
        {
            get
            {
                return 11;
            }
        }

        /// <summary>
        /// Separator thickness in layout units.
        /// </summary>
        public override double InfoSeparatorThickness
        {
            get
            {
                return 1;
            }
        }

        public override double SegmentedControlHeight
        {
            // Arguments are in iOS, Android, Windows Phone order: 30, 60 and 50.
            get { return Device.OnPlatform(30, 60, 50); }
        }

        public override FontFamily FuturaBold
        {
            get
            {
                // First argument is the family name, second the font file name passed to
                // FontFamily.
                return new FontFamily("Futura-Bold", "Futura Bold.ttf");
            }
        }

        public override FontFamily HelventicaNeueBold
        {
            get
            {
                // Property name spelling is kept as is since overrides and callers match it.
                return new FontFamily("HelveticaNeue-Bold", "helvetica-neue-bold.ttf");
            }
        }

        public override FontFamily FuturaLight
        {
            get
            {
                return new FontFamily("FuturaLight", "Futura Light.ttf");
            }
        }

        public override FontFamily FuturaMedium
        {
            get
            {
                // Family name is plain "Futura" while the file is the medium weight.
                return new FontFamily("Futura", "Futura Medium.ttf");
            }
        }


        public override FontFamily FuturaThin
        {
            get
            {
                return new FontFamily("Futura-Thin", "Futura Thin.ttf");
            }
        }

        public override FontFamily IconFontFamily
        {
            get
            {
                // Icon glyphs come from this font, sized by the icon font sizes above.
                return new FontFamily("icomoon", "icomoon.ttf");
            }
        }
    }
}
