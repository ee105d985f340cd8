/*
 * Renders one list item: a text label, an embedded video web view and an optional second label
 * below it. Assigning a VideoItem through the bindable property fills both labels, stores the
 * video URL and shows or hides a no-connection overlay over the video. The video is rendered from
 * an embedded HTML template only when LoadVideo is called, and only if the URL has changed since
 * the last render. Taps raise VideoPlayed: on iOS through the web view's Tapped event, and on
 * Android through a covering overlay that also navigates to VideoPage. The final layout is
 * completed in steps as each label's Loaded event fires.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Pages.Info.Controls.Video;
using Rank.Gardevex.Application.Core.Pages.Info.Model;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Themes;
using Xamarin.Forms;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Controls;

namespace Rank.Gardevex.Application.Core.Pages.PackageExperience.Controls
{
    public class VideoItemControl : LayoutControl, ILayoutListItem
    {

        /// <summary>
        /// Used both as the vertical gap between widgets and as the default VideoPadding.
        /// </summary>
        private const double Spacing = 20;

        public static readonly BindableProperty VideoItemProperty =
            BindableProperty.Create<VideoItemControl, VideoItem>(control => control.VideoItem, null,
                BindingMode.OneWay,
                propertyChanged: VideoItemChanged);

        private readonly WebViewControl _webView;
        private TappableContentView _webClickOverlay;
		private TappableContentView _NoConnectionOverlay;
        private readonly CustomFontLabel _contentLabel;
        private readonly CustomFontLabel _additionalContentLabel;
        private readonly string _infoVideoTemplate;
        /// <summary>
        /// The video height and width are used for the web view layout and are also substituted
        /// into the template's {HEIGHT} and {WIDTH} placeholders.
        /// </summary>
        private double _videoHeight;
        private double _videoWidth;
        /// <summary>
        /// These two fields work as a pair: _videoUrlLoaded records the last URL that was rendered,
        /// so LoadVideo skips reloading the same video.
        /// </summary>
        private string _videoUrlToLoad;
        private string _videoUrlLoaded;

        static VideoItemControl()
        {
            // This runs before any instance exists, so every constructor computes _videoWidth from
            // 20. Changing VideoPadding later only affects controls created after the change.
            VideoPadding = Spacing;
        }

        public VideoItemControl()
        {
            Padding = new Thickness(10, 10, 10, 10);
            _contentLabel = new CustomFontLabel
            {
                ClassId = "futuraMedium, grayedTextColor, largeFont",
                XAlign = TextAlignment.Start
            };

            // The resource is looked up by its full manifest name. If it is missing, the stream is
            // null and the Seek call throws.
            var stream =
                GetType().GetTypeInfo()
                    .Assembly.GetManifestResourceStream(
                        "Rank.Gardevex.Application.Core.Resources.ThumbnailInfoVideo.html");
            stream.Seek(0, SeekOrigin.Begin);
            _infoVideoTemplate = new StreamReader(stream).ReadToEnd();

            _videoHeight = Theme.Current.ToDimension(202);
            // For example, on a screen 375 wide the template receives a width of 375 - 20 = 355.
            _videoWidth = Theme.Current.ScreenSize.Width - VideoPadding;
            _webView = new WebViewControl
            {
                DisableScrolling = true
            };

            // Starting empty means LoadVideo does nothing until a VideoItem with a URL has been
            // assigned.
            _videoUrlToLoad = string.Empty;


            _additionalContentLabel = new CustomFontLabel
            {
                ClassId = "futuraMedium, grayedTextColor, largeFont",
                XAlign = TextAlignment.Start
            };


			// Create default widgets

            Children.Add(_contentLabel);
            Children.Add(_webView);
            Children.Add(_additionalContentLabel);
            

            // Layout widgets

            _contentLabel
                .Height()
                .Width(Theme.Current.PageSize.Width - Padding.Left - Padding.Right)
                .Left()
                .Top();

            _webView
                .Height(_videoHeight)
                .Width(Theme.Current.PageSize.Width - Padding.Left - Padding.Right)
                .Left()
                .BelowPrev(Spacing);

            // On iOS, tapping the web view only raises VideoPlayed. On Android, a separate overlay
            // sized to the web view catches the tap and calls LaunchVideo, which also opens
            // VideoPage.
            Device.OnPlatform(iOS: () =>
            {
                _webView.Tapped += (sender, o) =>
                {
                    RaiseVideoPlayed();
                };
            }, Android: () =>
            {
                _webClickOverlay = new TappableContentView
                {
                    Command = new Command(LaunchVideo)
                };
                Children.Add(_webClickOverlay);
                // The overlay copies the web view's rectangle so it covers exactly the video area.
                // It is added after the web view, so it sits above it.
                _webClickOverlay
                    .Width(_webView.Rect().Width)
                    .Height(_webView.Rect().Height)
                    .Top(_webView.Rect().Top)
                    .Left(_webView.Rect().Left);
            });

			// Show no connection overlay if not connected
			_NoConnectionOverlay = new TappableContentView
			{
				Command = new Command(() => 
				{
					// No connection, tapping this should do nothing!
				}),
				Content = new Label 
				{
					HorizontalOptions = new LayoutOptions(LayoutAlignment.Fill, true),
					VerticalOptions = new LayoutOptions(LayoutAlignment.Fill, true),
					Text = "The video can't load because there's no internet connection. Please connect to the internet and try again.",
					XAlign = TextAlignment.Center,
					YAlign = TextAlignment.Center,
					BackgroundColor = Theme.Current.DarkGray,
				}
			};
			Children.Add (_NoConnectionOverlay);
			// This overlay also takes the web view's rectangle. Because it is added last, it is
			// drawn over both the video and the Android tap overlay.
			_NoConnectionOverlay
				.Width (_webView.Rect().Width)
				.Height (_webView.Rect().Height)
				.Top (_webView.Rect().Top)
				.Left (_webView.Rect().Left);
				
			// Layout additional content widget
			_additionalContentLabel
				.Height ()
				.Width (Theme.Current.PageSize.Width - Padding.Left - Padding.Right)
				.Left ()
				.BelowPrev (Spacing);

			// Subscribe to load events for the widgets
			// As each widget loads (and so gets its size) it triggers the next
			// loading event and so forth, enabling us to lay everything out correctly
			// without knowing all sizes in advance.

            _contentLabel.Loaded += (s, e) =>
            {
                // Once the content label has loaded and its height is known, the web view is moved
                // below it. Every overlay is then re-synced to the web view's new rectangle.
                _webView
                    .Height(_videoHeight)
                    .BelowPrev(Spacing);

                Device.OnPlatform(Android: () =>
                {
                    _webClickOverlay
                        .Width(_webView.Rect().Width)
                        .Height(_webView.Rect().Height)
                        .Top(_webView.Rect().Top)
                        .Left(_webView.Rect().Left);
                });

				_NoConnectionOverlay
					.Width (_webView.Rect().Width)
					.Height (_webView.Rect().Height)
					.Top (_webView.Rect().Top)
					.Left (_webView.Rect().Left);

                _additionalContentLabel
                    .Height(L.AutoSize)
                    .Below(_webView);
               
                // The control's own height is reset to fit its children, and Layout applies the
                // updated rectangle.
                this.Height(ActualHeight());
                Layout(this.Rect());
            };

            _additionalContentLabel.Loaded += (s, e) =>
            {
                // The additional label can load after the content label, so the height is
                // recalculated a second time to include it.
                this.Height(ActualHeight());
                Layout(this.Rect());
            };
        }

        private static void VideoItemChanged(BindableObject bindable, VideoItem oldvalue, VideoItem newvalue)
        {
            // A null item is ignored, so the previous texts, URL and overlay state stay as they
            // were.
            if (newvalue == null)
            {
                return;
            }
            var control = (VideoItemControl) bindable;
            control._videoUrlToLoad = newvalue.VideoData.VideoUrl;
            control._contentLabel.Text = newvalue.Content;
            control._additionalContentLabel.Text = newvalue.AdditionalContent;
			// The second label is hidden whenever the additional content is null or empty.
			control._additionalContentLabel.IsVisible = !string.IsNullOrEmpty(newvalue.AdditionalContent);

			// Show or hide overlay depending on whether the user is connected
			control._NoConnectionOverlay.IsVisible = !newvalue.IsConnected;
		}

        public VideoItem VideoItem
        {
            get { return (VideoItem) GetValue(VideoItemProperty); }
            set
            {
                // If the item equals the current one, SetValue and the extra change notification
                // are both skipped.
                if (VideoItem == value)
                {
                    return;
                }
                SetValue(VideoItemProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// VideoPlayed is raised before navigating. The page receives the stored URL, the item's
        /// title and the device's current orientation.
        /// </summary>
        private void LaunchVideo()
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
            // The handler is copied to a local variable so that a subscriber removed between the
            // null check and the call cannot cause a null invocation.
            var handler = VideoPlayed;
            if (handler != null)
            {
                handler(this, VideoItem);
            }
        }

        public event EventHandler<VideoItem> VideoPlayed;

        public static double VideoPadding { get; set; }

        /// <summary>
        /// Fills the embedded HTML template by plain text replacement of the {WIDTH}, {HEIGHT} and
        /// {URL} placeholders; doubles are formatted with the invariant culture.
        /// </summary>
        protected virtual WebViewSource RenderUrlCore(string url)
        {
            var render = _infoVideoTemplate.Replace("{WIDTH}", _videoWidth.ToString(CultureInfo.InvariantCulture));
            render = render.Replace("{HEIGHT}", _videoHeight.ToString(CultureInfo.InvariantCulture));

            // A fixed query string of player options is appended to the URL before it is
            // substituted into the template.
            render = render.Replace("{URL}", url + "?modestbranding=1&amp;title=;showinfo=0;controls=0;fs=0");
            return new HtmlWebViewSource {Html = render};
        }

        #region ILayoutListItem

        int _level;

        public int Level
        {
            get { return _level; }
            set
            {
                if (_level == value)
                    return;

                _level = value;
                OnPropertyChanged();
            }
        }

        public void LoadVideo()
        {
            // A render happens only for a non-empty URL that differs from the last one loaded. For
            // example, calling LoadVideo twice with the same item renders the video once.
            if ((_videoUrlToLoad != _videoUrlLoaded) && !string.IsNullOrEmpty(_videoUrlToLoad))
            {
                _webView.Source = RenderUrlCore(_videoUrlToLoad);
                _videoUrlLoaded = _videoUrlToLoad;
            }
        }

        public void CalculateLayout()
        {
        }

        #endregion
    }
}
