using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Controls
{
    /// <summary>
    /// The location badge with the distance under it; a tap runs Command (inherited from
    /// LayoutControl) with the casino as its parameter.
    /// </summary>
    public class MapLocateButton : LayoutControl
    {
        public static readonly Size ImageSizeListView = new Size(30, 30);
        public static readonly Size TextSize = new Size(70, 20);

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(MapLocateButton), null,
                propertyChanged: (bindable, oldValue, newValue) => ((MapLocateButton)bindable)._distance.Text = (string)newValue);

        private readonly CustomFontLabel _distance;

        public MapLocateButton()
        {
            var badge = new FileImageControl
            {
                Source = "casino_finder_location_badge_empty.png",
                Aspect = Aspect.AspectFit
            };
            Children.Add(badge);

            _distance = new CustomFontLabel
            {
                ClassId = "whiteTextColor, mediumFont, futuraMedium",
                XAlign = TextAlignment.Center,
                YAlign = TextAlignment.End
            };
            Children.Add(_distance);

            badge.Set((TextSize.Width - ImageSizeListView.Width) / 2, 0, ImageSizeListView.Width, ImageSizeListView.Height);
            _distance.Set(0, ImageSizeListView.Height, TextSize.Width, TextSize.Height);
            this.Size(TextSize.Width, ImageSizeListView.Height + TextSize.Height);
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
    }
}
