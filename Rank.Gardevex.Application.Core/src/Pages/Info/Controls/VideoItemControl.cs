/*
 * Shows a list item made of a text label, an embedded video web view and an optional second label,
 * stacked vertically. A no-connection overlay sits over the video area. Setting VideoItem copies
 * the item's URL and texts into the child views. The video is rendered only when LoadVideo is
 * called, which fills an embedded HTML template with size and URL. On iOS a tap on the web view
 * raises VideoPlayed; on Android a tappable overlay raises it and opens VideoPage. When either
 * label reports Loaded, positions are recomputed and the control resizes to its content.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.Info.Controls.Video;
using Rank.Gardevex.Application.Core.Pages.Info.Model;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.Info.Controls
{
    public class VideoItemControl : LayoutControl, ILayoutListItem
    {
        /// <summary>
        /// Binds one way with a null default; VideoItemChanged pushes each new item into the child
        /// views.
        /// </summary>
        public static readonly BindableProperty VideoItemProperty = BindableProperty.Create<VideoItemControl, VideoItem>(control => control.VideoItem, null, BindingMode.OneWay, null, VideoItemChanged);

        /// <summary>
        /// Runs before the first instance is built, so the constructor's width of screen width
        /// minus VideoPadding defaults to screen width minus 20. Later changes to VideoPadding
        /// affect only controls created afterwards.
        /// </summary>
        static VideoItemControl()
        {
            VideoPadding = Spacing;
        }

        private static void VideoItemChanged(BindableObject bindable, VideoItem oldvalue, VideoItem newvalue)
        {
            // A null item is ignored, so the previous texts, URL and overlay state stay in place.
            if (newvalue == null)
            {
                return;
            }

            var control = (VideoItemControl)bindable;
            // Only records the URL; nothing is rendered until LoadVideo compares it with
            // _videoUrlLoaded.
            control._videoUrlToLoad = newvalue.VideoData.VideoUrl;
            control._contentLabel.Text = newvalue.Content;
            control._additionalContentLabel.Text = newvalue.AdditionalContent;
            control._additionalContentLabel.IsVisible = !string.IsNullOrEmpty(newvalue.AdditionalContent);
            // The overlay covers the video whenever the item reports no connection, and its
            // command does nothing.
            control._NoConnectionOverlay.IsVisible = !newvalue.IsConnected;
        }

        const double Spacing = 20;

        private readonly WebViewControl _webView;

        private TappableContentView _webClickOverlay;
        private TappableContentView _NoConnectionOverlay;
        private readonly CustomFontLabel _contentLabel;
        private readonly CustomFontLabel _additionalContentLabel;

        readonly string _infoVideoTemplate;
        private double _videoHeight;
        private double _videoWidth;
        string _videoUrlToLoad;
        /// <summary>
        /// Starts null, so the first non-empty URL passed to LoadVideo is always rendered.
        /// </summary>
        string _videoUrlLoaded;

        public VideoItemControl()
        {
            Padding = new Thickness(10, 10, 10, 10);
            _contentLabel = new CustomFontLabel { ClassId = "futuraMedium, grayedTextColor, largeFont", XAlign = TextAlignment.Start };

            // Reads the HTML template from an embedded resource once per instance; the resource
            // name must match the embedded file.
            var templateStream = GetType().GetTypeInfo().Assembly.GetManifestResourceStream("Rank.Gardevex.Application.Core.Resources.ThumbnailInfoVideo.html");
            templateStream.Seek(0, SeekOrigin.Begin);
            _infoVideoTemplate = new StreamReader(templateStream).ReadToEnd();

            // The 202 base height is scaled through the theme, and the same height and width are
            // written into the template.
            _videoHeight = Theme.Current.ToDimension(202);
            _videoWidth = Theme.Current.ScreenSize.Width - VideoPadding;

            _webView = new WebViewControl { DisableScrolling = true };

            // Empty until an item arrives, which makes LoadVideo a no-op before then.
            _videoUrlToLoad = string.Empty;

            _additionalContentLabel = new CustomFontLabel { ClassId = "futuraMedium, grayedTextColor, largeFont", XAlign = TextAlignment.Start };

            Children.Add(_contentLabel);
            Children.Add(_webView);
            Children.Add(_additionalContentLabel);

            // Width is the page width minus the 10 + 10 horizontal padding.
            _contentLabel.Height(L.AutoSize).Width(Theme.Current.PageSize.Width - Padding.Left - Padding.Right).Left().Top();
            _webView.Height(_videoHeight).Width(Theme.Current.PageSize.Width - Padding.Left - Padding.Right).Left().BelowPrev(Spacing);

            Device.OnPlatform(
                iOS: () =>
                {
                    _webView.Tapped += (sender, o) => RaiseVideoPlayed();
                },

                Android: () =>
                {
                    // On Android, taps on the video area reach LaunchVideo through this overlay
                    // rather than through the web view.
                    _webClickOverlay = new TappableContentView { Command = new Command(LaunchVideo) };
                    Children.Add(_webClickOverlay);
                    // Copies the web view's rectangle, so it must run after _webView has been
                    // placed.
                    _webClickOverlay.Width(_webView.Rect().Width).Height(_webView.Rect().Height).Top(_webView.Rect().Top).Left(_webView.Rect().Left);
                });

            _NoConnectionOverlay = new TappableContentView
            {
                Command = new Command(() => { }),
                Content = new Label
                {
                    Text = "The video can't load because there's no internet connection. Please connect to the internet and try again.",
                    HorizontalOptions = new LayoutOptions(LayoutAlignment.Fill, true),
                    VerticalOptions = new LayoutOptions(LayoutAlignment.Fill, true),
                    XAlign = TextAlignment.Center,
                    YAlign = TextAlignment.Center,
                    BackgroundColor = Theme.Current.DarkGray
                }
            };
            Children.Add(_NoConnectionOverlay);
            _NoConnectionOverlay.Width(_webView.Rect().Width).Height(_webView.Rect().Height).Top(_webView.Rect().Top).Left(_webView.Rect().Left);

            _additionalContentLabel.Height(L.AutoSize).Width(Theme.Current.PageSize.Width - Padding.Left - Padding.Right).Left().BelowPrev(Spacing);

            // The label's final height is known only once it loads. The web view is therefore
            // moved below it again, the overlays are realigned to its new rectangle, and the
            // second label is placed under it. The control then takes its content height and lays
            // out again.
            _contentLabel.Loaded += (s, e) =>
            {
                _webView.Height(_videoHeight).BelowPrev(Spacing);
                Device.OnPlatform(
                    Android: () => { _webClickOverlay.Width(_webView.Rect().Width).Height(_webView.Rect().Height).Top(_webView.Rect().Top).Left(_webView.Rect().Left); });

                _NoConnectionOverlay.Width(_webView.Rect().Width).Height(_webView.Rect().Height).Top(_webView.Rect().Top).Left(_webView.Rect().Left);
                _additionalContentLabel.Height(L.AutoSize).Below(_webView);

                this.Height(ActualHeight());
                Layout(this.Rect());
            };

            // The second label only changes the total height, so this handler only resizes and
            // lays out again.
            _additionalContentLabel.Loaded += (s, e) =>
            {
                this.Height(ActualHeight());
                Layout(this.Rect());
            };
        }

        public VideoItem VideoItem
        {
            get { return (VideoItem)GetValue(VideoItemProperty); }
            set
            {
                // Returns early when the same reference is assigned, so no duplicate change
                // notification is sent.
                if (VideoItem == value) return;
                SetValue(VideoItemProperty, value);
                OnPropertyChanged();
            }
        }

        public event EventHandler<VideoItem> VideoPlayed;

        /// <summary>
        /// Raises VideoPlayed first and then navigates. It passes the raw URL, not the rendered
        /// HTML, and reads VideoItem.Title, so an item must already be set.
        /// </summary>
        void LaunchVideo()
        {
            RaiseVideoPlayed();

            NavigationManager.Current.Show<VideoPage>(new VideoPageParameter
            {
                Url = _videoUrlToLoad,
                VideoTitle = VideoItem.Title,
                Orientation = GardevexApplication.Current.PlatformSpecificProvider.DeviceOrientation
            }, false);
        }

        private void RaiseVideoPlayed()
        {
            // Copies the delegate to a local variable so that a handler removed between the null
            // check and the call cannot cause a null invocation.
            var vidPlayedEvent = VideoPlayed;
            if (vidPlayedEvent != null)
            {
                vidPlayedEvent(this, VideoItem);
            }
        }

        public static double VideoPadding { get; set; }

        /// <summary>
        /// Uses the invariant culture so that sizes are written with a dot, for example 355.5,
        /// whatever the device locale. Player query options are appended to the URL before it
        /// replaces {URL}.
        /// </summary>
        protected virtual WebViewSource RenderUrlCore(string url)
        {
            var videoHtml = _infoVideoTemplate.Replace("{WIDTH}", _videoWidth.ToString(CultureInfo.InvariantCulture));
            videoHtml = videoHtml.Replace("{HEIGHT}", _videoHeight.ToString(CultureInfo.InvariantCulture));

            videoHtml = videoHtml.Replace("{URL}", url + "?modestbranding=1&amp;title=;showinfo=0;controls=0;fs=0");

            return new HtmlWebViewSource { Html = videoHtml };
        }

        private int _level;

        /// <summary>
        /// Stores the value and raises a change notification only when the value differs.
        /// </summary>
        public int Level
        {
            get
            {
                return _level;
            }
            set
            {
                if (_level == value)
                    return;
                _level = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Renders only when the pending URL is non-empty and differs from the last rendered one.
        /// For example, a URL A loads once and repeat calls do nothing, while switching to URL B
        /// renders again.
        /// </summary>
        public void LoadVideo()
        {
            if (_videoUrlToLoad != _videoUrlLoaded && !string.IsNullOrEmpty(_videoUrlToLoad))
            {
                _webView.Source = RenderUrlCore(_videoUrlToLoad);
                _videoUrlLoaded = _videoUrlToLoad;
            }
        }

        public void CalculateLayout()
        {
        }
    }
}
