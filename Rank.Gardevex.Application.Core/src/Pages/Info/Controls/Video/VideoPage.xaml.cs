/*
 * Shows an embedded YouTube video in a web view. At construction a bundled HTML template gets
 * width, height and video id substituted and is loaded once; later size changes reach the page
 * through updateIframe script calls. The page asks the platform provider for the orientation it
 * was opened with and lays out its views to match. While visible it follows device orientation
 * changes and app suspend and resume events, subscribed in OnAppearing and removed in
 * OnDisappearing. Leaving the page blanks the document body and requests portrait again.
 */
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.PubSub;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.Info.Controls.Video
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using Rank.Gardevex.Application.Core.Themes;
    using Support;

    [ViewModelType(typeof(VideoPageViewModel))]
    public partial class VideoPage
    {
        /// <summary>
        /// RenderUrlCore replaces {WIDTH}, {HEIGHT} and {VIDEOID} in a copy of this text, so the
        /// template itself stays reusable.
        /// </summary>
        private readonly string _infoVideoTemplate;
        
        /// <summary>
        /// Portrait video keeps a 16:9 ratio across the full screen width; a width of 320 gives
        /// 320*9/16 = 180.
        /// </summary>
        private readonly double _portraitVideoHeight = ScreenWidth*9/16;
        private readonly double _portraitVideoWidth = ScreenWidth;

	    public VideoPage(VideoPageParameter navigationParameter)
	    {
		    NavigationParameter = navigationParameter;
            // InitializeComponent has to run before LayoutOrientation and the Source assignment,
            // because both use the named XAML views it creates.
            InitializeComponent();
            GardevexApplication.Current.PlatformSpecificProvider.RaiseScreenOrientationRequested(navigationParameter.Orientation);
            LayoutOrientation(navigationParameter.Orientation);
	        // The resource name must match the embedded HTML file exactly; otherwise the stream is
	        // null and the constructor throws.
	        var stream = GetType().GetTypeInfo().Assembly.GetManifestResourceStream("Rank.Gardevex.Application.Core.Resources.YouTubeApiInfoVideo.html");
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            _infoVideoTemplate = new System.IO.StreamReader(stream).ReadToEnd();
		    VideoWebView.Source = RenderUrlCore(navigationParameter.Url, navigationParameter.Orientation);
            // Pauses playback whenever the page disappears, alongside the body clearing done in
            // OnDisappearing.
            Disappearing += PauseVideo;
        }

        private void PauseVideo(object sender, EventArgs args)
        {
            VideoWebView.ExecuteJavascript = string.Format("javascript:player.pauseVideo();");
        }

        private void ResumeVideo(object sender, EventArgs args)
        {
            VideoWebView.ExecuteJavascript = string.Format("javascript:player.playVideo();");
            // The device may have turned while the app was suspended, so the layout is rebuilt
            // from the provider's current orientation and then forced with DoLayout.
            LayoutOrientation(DeviceOrientation);
            RootLayout.DoLayout();
        }

        public override IEnumerable<Orientation> SupportedOrientations => new[] { Orientation.Portrait, Orientation.LandscapeLeft, Orientation.LandscapeRight };

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // These handlers are paired with the removals in OnDisappearing, so a hidden page
            // stops reacting to the shared provider's events.
            GardevexApplication.Current.PlatformSpecificProvider.DeviceOrientationChanged += OnOrientationChanged;
            GardevexApplication.Current.PlatformSpecificProvider.AppSuspended += PauseVideo;
            GardevexApplication.Current.PlatformSpecificProvider.AppResumed += ResumeVideo;
        }

        protected override void OnDisappearing()
        {
            if (VideoWebView != null)
            {
                // Emptying the body removes the player from the document before the page goes
                // away.
                VideoWebView.ExecuteJavascript = "javascript:(function(){document.body.innerHTML = \"\";})()";
            }
            base.OnDisappearing();
            // Hands the rest of the app back in portrait, whatever orientation the video ended in.
            GardevexApplication.Current.PlatformSpecificProvider.RaiseScreenOrientationRequested(Orientation.Portrait);
            GardevexApplication.Current.PlatformSpecificProvider.DeviceOrientationChanged -= OnOrientationChanged;
            GardevexApplication.Current.PlatformSpecificProvider.AppSuspended -= PauseVideo;
            GardevexApplication.Current.PlatformSpecificProvider.AppResumed -= ResumeVideo;
        }

        private void OnOrientationChanged(object sender, Orientation orientation)
        {
            // The platform is asked to rotate the screen first, then the views are resized for the
            // new orientation.
            GardevexApplication.Current.PlatformSpecificProvider.RaiseScreenOrientationRequested(orientation);
            LayoutOrientation(orientation);
        }

	    protected virtual WebViewSource RenderUrlCore(string url, Orientation orientation)
	    {
	        // An empty URL yields an empty page and skips the template entirely.
	        if (string.IsNullOrEmpty(url))
                return new HtmlWebViewSource { Html = "" };

	        // Landscape swaps the screen dimensions and subtracts the status bar: a 320x568 screen
	        // with a 20-high bar gives a 568x300 video.
	        var videoWidth = orientation == Orientation.Portrait ? _portraitVideoWidth : ScreenHeight;
            var videoHeight = orientation == Orientation.Portrait ? _portraitVideoHeight : ScreenWidth - StatusBarHeight;

			// The group captures everything after youtube.com/embed/, including any query string;
			// with no match, Groups[1].Value is empty and {VIDEOID} becomes an empty string.
			var regex = new Regex(".*youtube.com/embed/(.*)");
	        var match = regex.Match(url);
			var videoId=match.Groups[1].Value;
			// Invariant culture keeps a period as the decimal separator in the HTML, whatever the
			// device locale.
			var videoHtml = _infoVideoTemplate.Replace("{WIDTH}", videoWidth.ToString(CultureInfo.InvariantCulture));
			videoHtml = videoHtml.Replace("{HEIGHT}", videoHeight.ToString(CultureInfo.InvariantCulture));
			videoHtml = videoHtml.Replace("{VIDEOID}", videoId);
			return new HtmlWebViewSource { Html = videoHtml };
		}

		/// <summary>
		/// Sizes and places every view absolutely. For a 320x568 portrait screen, the video is
		/// 320x180 with a top margin of (568-180)/2 = 194, so it sits vertically centred. In
		/// landscape the video fills the whole root with no margin. The back icon sits in the
		/// top-right corner, 5 from the top.
		/// </summary>
		public void LayoutOrientation(Orientation orientation)
		{
            bool isPortrait = orientation == Orientation.Portrait;
            var width = isPortrait ? ScreenWidth : ScreenHeight;
		    var height = isPortrait ? ScreenHeight : ScreenWidth - StatusBarHeight;

		    var videoWidth = isPortrait ? _portraitVideoWidth : width;
		    var videoHeight = isPortrait ? _portraitVideoHeight : height;

            RootLayout.Width(width).Height(height).Top(0).Left(0);
		    var topMargin = isPortrait ? (height - _portraitVideoHeight) / 2 : 0;
		    VideoWebView.Width(videoWidth).Height(videoHeight).Top(topMargin).Left(0);
		    BackIcon.Size(L.IconSize).Left(width - L.IconSize.Width).Top(5);
		    // The iframe keeps the size substituted at render time unless updateIframe changes it,
		    // so every layout pass also sends the new video size.
		    AdjustVideoSize(videoWidth, videoHeight);
		}

		private void AdjustVideoSize(double width, double height)
		{
			VideoWebView.ExecuteJavascript = "javascript:updateIframe(" + width.ToString(CultureInfo.InvariantCulture) + "," + height.ToString(CultureInfo.InvariantCulture) + ")";
		}

		/// <summary>
		/// These properties read the provider and theme on each access, so they always return
		/// current values.
		/// </summary>
		private static double StatusBarHeight { get { return GardevexApplication.Current.PlatformSpecificProvider.StatusBarHeight; } }
		private static Orientation DeviceOrientation { get { return GardevexApplication.Current.PlatformSpecificProvider.DeviceOrientation; } }
        private static double ScreenWidth => Theme.Current.ScreenSize.Width;
        private static double ScreenHeight => Theme.Current.ScreenSize.Height;
    }
}
