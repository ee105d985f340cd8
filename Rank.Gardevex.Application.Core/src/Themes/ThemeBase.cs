/*
 * Base for concrete themes: it captures screen metrics from the platform provider once in the
 * constructor and offers size conversions, while subclasses supply the colors, font sizes, font
 * families and style providers. ScreenSize and AvailableScreenSize are stored in
 * density-independent units, but ScreenDiagonal and the percent helpers start from raw pixel
 * sizes. PageSize reads the current page through NavigationManager on each access, so it follows
 * layout changes that the constructor snapshot does not.
 */
using System;
using System.Linq.Expressions;
using Rank.Gardevex.Application.Core.Pages;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Themes.Fonts;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Themes
{
    public abstract class ThemeBase : ITheme
    {
        /// <summary>
        /// The provider is read once here, and later changes to its screen values do not update
        /// these properties, though the conversion methods below read the provider's density on
        /// every call.
        /// </summary>
        protected ThemeBase(IPlatformSpecificProvider platformSpecificProvider)
        {
            PlatformSpecificProvider = platformSpecificProvider;
            ScreenDensity = PlatformSpecificProvider.ScreenDensity;
            HasHighResolutionDisplay = PlatformSpecificProvider.HasHighResolutionDisplay;
            // The diagonal stays in pixels; for example, 1080x1920 gives sqrt(1080² + 1920²) ≈
            // 2202.9.
            ScreenDiagonal = Math.Sqrt(Math.Pow(PlatformSpecificProvider.ScreenSize.Width, 2) + Math.Pow(PlatformSpecificProvider.ScreenSize.Height, 2));
            // Each side is divided by density and truncated, so 1080x1920 at density 3 becomes
            // 360x640 dp.
            ScreenSize = new Size(ConvertPixelsToDp(PlatformSpecificProvider.ScreenSize.Width), ConvertPixelsToDp(PlatformSpecificProvider.ScreenSize.Height));
            AvailableScreenSize = new Size(ConvertPixelsToDp(PlatformSpecificProvider.AvailableScreenSize.Width), ConvertPixelsToDp(PlatformSpecificProvider.AvailableScreenSize.Height));
        }

        public IPlatformSpecificProvider PlatformSpecificProvider { get; set; }
        public double ScreenDensity { get; private set; }
        public bool HasHighResolutionDisplay { get; set; }
        public Size ScreenSize { get; private set; }
        public Size PageSize
        {
            get
            {
                // Bounds of -1 mean the page has not been laid out yet; in that case, or when
                // there is no current page, the screen size is returned with 20 taken off the
                // height.
                if (NavigationManager.CurrentPage == null || NavigationManager.CurrentPage.Bounds.Height == -1 || NavigationManager.CurrentPage.Bounds.Width == -1)
                {
                    return new Size(ScreenSize.Width, ScreenSize.Height - 20);
                }

                var page = NavigationManager.CurrentPage;
                // Page padding is subtracted on both sides, so bounds of 360x640 with padding 10
                // all round give 340x620.
                var pageHeight = page.Bounds.Height - page.Padding.Top - page.Padding.Bottom;
                var pageWidth = page.Bounds.Width - page.Padding.Left - page.Padding.Right;
                return new Size(pageWidth, pageHeight);
            }
        }
        public Size AvailableScreenSize { get; private set; }
        public double ScreenDiagonal { get; private set; }

        /// <summary>
        /// Converts to platform specific dimension.
        /// </summary>
        /// <param name="value">The value in DP.</param>
        /// <returns></returns>
        public int ToDimension(int value)
        {
            // Goes through the double overload, so it throws on the same platform.
            return (int)ToDimension((double)value);
        }

        /// <summary>
        /// Converts to platform specific dimension.
        /// </summary>
        /// <param name="value">The value in DP.</param>
        /// <returns></returns>
        public double ToDimension(double value)
        {
            double result = value;
            // iOS and Android leave the value unchanged, while the WinPhone branch throws
            // NotSupportedException.
            Device.OnPlatform(() => { result = value; }, () => { result = value; }, () => { throw new NotSupportedException(); });
            return result;
        }

        public double FromWidthPercent(double percent, bool asDp = true)
        {
            // Takes a percent of the raw pixel width; for example, 50 on 1080 px is 540 px, or 180
            // dp at density 3 when asDp is true.
            var result = PlatformSpecificProvider.ScreenSize.Width * (percent / 100d);
            return asDp ? ConvertPixelsToDp(result) : result;
        }

        public double FromHeightPercent(double percent, bool asDp = true)
        {
            var result = PlatformSpecificProvider.ScreenSize.Height * (percent / 100d);
            return asDp ? ConvertPixelsToDp(result) : result;
        }

        public double FromPercent(double percent, bool asDp = true)
        {
            // Takes a percent of the pixel diagonal: 10 on 2202.9 px is about 220.3 px, which
            // becomes 73 dp at density 3.
            var result = ScreenDiagonal * (percent / 100d);
            return asDp ? ConvertPixelsToDp(result) : result;
        }

        /// <summary>
        /// Converts pixels as specified in platform density to Density Independent Pixels (DP).
        /// </summary>
        /// <param name="pixelValue">The pixel value in screen density.</param>
        /// <returns></returns>
        public int ConvertPixelsToDp(double pixelValue)
        {
            // Truncates toward zero, so 1079 px at density 3 gives 359, not 360.
            return (int)(pixelValue / PlatformSpecificProvider.ScreenDensity);
        }

        public int ConvertDpToPixels(double dpValue)
        {
            // Also truncates, so 10.5 dp at density 3 is 31.5 and returns 31.
            return (int)(dpValue * PlatformSpecificProvider.ScreenDensity);
        }

        public double ToFontSize(double value)
        {
            // Returns the value unchanged on every platform, so font sizes are used as given.
            return Device.OnPlatform(value, value, value);
        }

        /// <summary>
        /// Supplied by each concrete theme; TextStyles is one IStyleProvider implementation.
        /// </summary>
        public abstract IStyleProvider[] StyleProviders { get; }

        public abstract uint AnimationLength { get; }
        public abstract Color Transparent { get; }
        public abstract Color Primary { get; }
        public abstract Color Exclamation { get; }
        public abstract Color PrimaryLight { get; }
        public abstract Color Light { get; }
        public abstract Color LightGray { get; }
        public abstract Color Gray { get; }
        public abstract Color DarkGray { get; }
        public abstract Color BackgroundGray { get; }
        public abstract Color SeparatorLineColor { get; }
        public abstract Color PageBackgroundColor { get; }
        public abstract Color Black { get; }
        public abstract Color White { get; }
        public abstract Color Turquoise { get; }
        public abstract Color PrimaryOpacity { get; }
        public abstract Color WhiteOpacity { get; }
        public abstract Color DarkOpacity { get; }
        public abstract Color Dark50Opacity { get; }
        public abstract Color PinkOpacity { get; }
        public abstract Color WatermarkOpacity { get; }
        public abstract Color Watermark { get; }
        public abstract Color Yellow { get; }
        public abstract Color Green { get; }

        /// <summary>
        /// Font sizes use the same unit that FontBuilder.Size holds, and SmallFontSize is also the
        /// fallback when a builder's size is 0.
        /// </summary>
        public abstract int ExtraSmallFontSize { get; }
        public abstract int SmallFontSize { get; }
        public abstract int MediumFontSize { get; }
        public abstract int TabFontSize { get; }
        public abstract int LargeFontSize { get; }
        public abstract int HugeFontSize { get; }
        public abstract int ExtraLargeFontSize { get; }
        public abstract int NavigationButtonFontSize { get; }
        public abstract int PageTitleFontSize { get; }

        public abstract int XXLFontSize { get; }

        public abstract int SmallIconFontSize { get; }
        public abstract int IconFontSize { get; }
        public abstract int MediumIconFontSize { get; }
        public abstract int BigIconFontSize { get; }
        public abstract int HugeIconFontSize { get; }

        public abstract int DetailsLargeFontSize { get; }
        public abstract int DetailsSmallFontSize { get; }
        public abstract int DetailsDistanceFontSize { get; }
        public abstract int ListViewLargeFontSize { get; }

        public abstract double InfoSeparatorThickness { get; }
        public abstract double SegmentedControlHeight { get; }
        /// <summary>
        /// The family styles in TextStyles read these families, and FontBuilder uses their FontName
        /// on iOS.
        /// </summary>
        public abstract FontFamily FuturaBold { get; }
        public abstract FontFamily FuturaLight { get; }
        public abstract FontFamily FuturaMedium { get; }
        public abstract FontFamily FuturaThin { get; }
        public abstract FontFamily HelventicaNeueBold { get; }
        public abstract FontFamily IconFontFamily { get; }
    }
}
