/*
 * Lays out one overlay row: an icon at left, a title beside it, a description under the title and
 * an optional separator, with widths taken as fractions of the theme's screen width. The
 * constructor sets the first placement, and each child's Loaded event reruns UpdateLayout so
 * positions and row height follow the measured content.
 */
using Xamarin.Forms;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;

namespace Rank.Gardevex.Application.Core.Controls
{

    public partial class OverlayListItem : LayoutControl
    {
        /// <summary>
        /// OnPlatform takes the iOS, Android and Windows Phone values in that order, so on a
        /// 400-wide screen the icon is 40 wide on iOS and 24 on Android.
        /// </summary>
        private readonly double _iconWidth = Theme.Current.ScreenSize.Width * Device.OnPlatform(0.1, 0.06, 0.1);
        private readonly double _textWidth = Theme.Current.ScreenSize.Width * 0.6;
        private readonly double _separatorWidth = Theme.Current.ScreenSize.Width * 0.7;
        private readonly double _topPadding = 20;
        private readonly double _bottomPadding = 15;
        private readonly double _horizontalPadding = 15;

        public OverlayListItem(Models.OverlayItemModel model, bool separatorVisible = false)
        {
            InitializeComponent();

            BindingContext = model;
            
            Icon.Height(L.AutoSize).Width(_iconWidth).Top(_topPadding + 5).Left(_horizontalPadding);

            TitleLabel.Height(L.AutoSize).Width(_textWidth).Top(_topPadding).AfterPrev(_horizontalPadding);

            DescriptionLabel.Height(L.AutoSize).Width(_textWidth).BelowPrev(5).After(Icon, _horizontalPadding);

            // Indented by icon width plus two paddings, e.g. 40 + 2 × 15 = 70, which lines the
            // separator up with the text column.
            Separator.Width(_separatorWidth).Height(2).BelowPrev(_bottomPadding).Left(_iconWidth + 2 * _horizontalPadding);
       
            Icon.Loaded += (sender, args) => UpdateLayout();
            TitleLabel.Loaded += (sender, args) => UpdateLayout();
            DescriptionLabel.Loaded += (sender, args) => UpdateLayout();        

            if (Device.OS == TargetPlatform.Android)
            {
                TitleLabel.ClassId = "grayedTextColor, extraLargeFont";
                Icon.ClassId = "iconFontFamily, grayedTextColor, iconFont";
            }

            // When hidden the stroke is also made transparent, so the separator draws nothing even
            // if it is shown later.
            Separator.IsVisible = separatorVisible;
            Separator.Stroke = separatorVisible ? Theme.Current.Gray : Theme.Current.Transparent;
        }

        /// <summary>
        /// Repeats the relative placements, which depend on sibling sizes known only after loading,
        /// then sets the row height from ActualHeight().
        /// </summary>
        private void UpdateLayout()
        {
            TitleLabel.AfterPrev(_horizontalPadding);
            DescriptionLabel.BelowPrev(5).After(Icon, _horizontalPadding);

            Separator.BelowPrev(_bottomPadding).Left(_iconWidth + 2 * _horizontalPadding);
            this.Height(ActualHeight());
        }
    }
}
