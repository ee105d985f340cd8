using System;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Controls
{
    /// <summary>
    /// An image over the theme's watermark icon, so the icon shows until (or unless) the picture
    /// draws; optionally darkened by an overlay so text on top stays readable.
    /// </summary>
    public class WatermarkImage : LayoutControl, IAutoSizeView, IDisposable
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(WatermarkImage), null,
                propertyChanged: (bindable, oldValue, newValue) => ((WatermarkImage)bindable)._image.Source = (ImageSource)newValue);

        private readonly CustomFontLabel _watermark;
        private readonly ImageControl _image;
        private readonly BoxView _overlay;

        public WatermarkImage()
        {
            _watermark = new CustomFontLabel
            {
                ClassId = "iconFontFamily, watermarkTextColor",
                Text = FontIcon.Watermark,
                XAlign = TextAlignment.Center,
                YAlign = TextAlignment.Center
            };
            Children.Add(_watermark);

            _image = new ImageControl();
            _image.Loaded += (sender, args) => RaiseLoaded();
            Children.Add(_image);

            _overlay = new BoxView { Color = Theme.Current.Dark50Opacity, IsVisible = false };
            Children.Add(_overlay);
        }

        public event EventHandler Loaded;

        public bool Completed { get; set; }

        public bool IsAutoSized { get; set; }

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public Aspect Aspect
        {
            get { return _image.Aspect; }
            set { _image.Aspect = value; }
        }

        public bool UseImageOverlay
        {
            get { return _overlay.IsVisible; }
            set { _overlay.IsVisible = value; }
        }

        public double WatermarkFontSize
        {
            get { return _watermark.FontSize; }
            set { _watermark.FontSize = (int)value; }
        }

        /// <summary>
        /// The icon takes half of the shorter side: 100 for a 320 by 200 image.
        /// </summary>
        public static double GetWatermarkFontSize(double width, double height)
        {
            return Math.Min(width, height) / 2;
        }

        private void RaiseLoaded()
        {
            Completed = true;

            var handler = Loaded;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Every layer covers the whole control.
        /// </summary>
        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            foreach (var child in Children)
            {
                child.Set(0, 0, width, height);
            }

            base.LayoutChildren(x, y, width, height);
        }

        public void Dispose()
        {
            _image.Dispose();
        }
    }
}
