/*
 * Defines the theme for Xamarin.Forms screens. It converts between pixels and dp, scales font
 * sizes and dimensions, and derives sizes from screen percentages. It also exposes screen metrics,
 * style providers, named colours, font sizes, font families and an animation length, so views read
 * both layout and look from one object.
 */
using Rank.Gardevex.Application.Core.Themes.Fonts;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Themes
{
    public interface ITheme
    {
		IStyleProvider[] StyleProviders { get; }   
		
        /// <summary>
        /// Both conversions return int, so any fractional part of the result is lost.
        /// </summary>
        int ConvertPixelsToDp(double pixelValue);
        int ConvertDpToPixels(double dpValue);

        Size ScreenSize { get; }
        Size PageSize { get; }
        Size AvailableScreenSize { get; }
        double ScreenDiagonal { get; }
        double ScreenDensity { get; }		
		double ToFontSize(double value);
		double ToDimension(double value);
		/// <summary>
		/// ToDimension is overloaded, so passing 10 gives back an int and passing 10.0 gives back a
		/// double.
		/// </summary>
		int ToDimension(int value);
        /// <summary>
        /// In all three percent methods asDp defaults to true.
        /// </summary>
        double FromWidthPercent(double percent, bool asDp = true);
        double FromHeightPercent(double percent, bool asDp = true);
        double FromPercent(double percent, bool asDp = true);

        // colours
        Color Transparent { get; }
        Color Primary { get; }
        Color Exclamation { get; }
        Color PrimaryLight { get; }
        Color Light { get; }
        Color LightGray { get; }
        Color Gray { get; }
        Color DarkGray { get; }
        Color Black { get; }
        Color White { get; }
        Color PrimaryOpacity { get; }
        Color WhiteOpacity { get; }
        Color DarkOpacity { get; }
		Color Dark50Opacity { get; }
        Color PinkOpacity { get; }
        Color WatermarkOpacity { get; }
		Color Watermark { get; }
        Color Turquoise { get; }
        Color Yellow { get; }
        Color Green { get; }
        Color BackgroundGray { get; }
        Color SeparatorLineColor { get; }
        Color PageBackgroundColor { get; }

        // font sizes
        int ExtraSmallFontSize { get; }
        int SmallFontSize { get; }
        int NavigationButtonFontSize { get; }
        int MediumFontSize { get; }
        int TabFontSize { get; }
        int LargeFontSize { get; }
        int HugeFontSize { get; }
        int ExtraLargeFontSize { get; }
        int PageTitleFontSize { get; }
        int XXLFontSize { get; }
        int SmallIconFontSize { get; }
        int IconFontSize { get; }
        int MediumIconFontSize { get; }
        int BigIconFontSize { get; }
        int HugeIconFontSize { get; }
        int DetailsLargeFontSize { get; }
        int ListViewLargeFontSize { get; }
        int DetailsSmallFontSize { get; }
        int DetailsDistanceFontSize { get; }

        //dimensions
        double InfoSeparatorThickness { get; }   
        double SegmentedControlHeight { get; }
        /// <summary>
        /// This is the only settable member; IPlatformSpecificProvider has a settable flag with the
        /// same name.
        /// </summary>
        bool HasHighResolutionDisplay { get; set; }
		
        FontFamily IconFontFamily { get; }
        FontFamily FuturaBold { get; }
        FontFamily FuturaLight { get; }
        FontFamily FuturaMedium { get; }
        FontFamily FuturaThin { get; }
        /// <summary>
        /// The name is spelled HelventicaNeueBold, and references must use that spelling.
        /// </summary>
        FontFamily HelventicaNeueBold { get; }
		
		/// <summary>
		/// A uint, the same type as the length argument of Xamarin.Forms view animations such as
		/// FadeTo.
		/// </summary>
		uint AnimationLength {get;}
    }
}
