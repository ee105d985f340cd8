using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Rank.Gardevex.Application.Core.Pages.PackageExperience.Controls.Video
{
	[ViewModelType(typeof(VideoPageViewModel))]
    /// <summary>
    /// Video Page Behind code
    /// </summary>
	public partial class VideoPage
	{
	    private readonly string _infoVideoTemplate;
        /// <summary>
        /// Sized at 16:9 from the full screen width; on a 320 wide screen the video is 320 by 180.
        /// </summary>
        private readonly double _portraitVideoHeight = ScreenWidth * 9 / 16;
        private readonly double _portraitVideoWidth = ScreenWidth;

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoPage"/> class.
        /// </summary>
		public VideoPage(VideoPageParameter navigationParameter)
		{
            NavigationParameter = navigationParameter;

	        InitializeComponent();
            // Asks the platform to rotate to the requested orientation before the first layout so
            // the sizes match the screen.
            GardevexApplication.Current.PlatformSpecificProvider.RaiseScreenOrientationRequested(navigationParameter.Orientation);
            LayoutOrientation(navigationParameter.Orientation);

	        var assembly = GetType().GetTypeInfo().Assembly;

            //this file is embedded and is the first HTML webview for YouTube info videos
            Stream resourceStream = assembly.GetManifestResourceStream("Rank.Gardevex.Application.Core.Resources.YouTubeApiInfoVideo.html");
	        // Rewinds the embedded HTML template to its start before it is read into memory once
	        // for the page's lifetime.
	        resourceStream.Seek(0, 0);
	        _infoVideoTemplate = new StreamReader(resourceStream).ReadToEnd();
            // The template must be loaded first, since RenderUrlCore fills its placeholders.
            this.VideoWebView.Source = this.RenderUrlCore(navigationParameter.Url, navigationParameter.Orientation);

            // Pauses whenever the page is hidden or the app is suspended; only resume from the app
            // brings playback back.
            this.Disappearing += this.PauseVideo;
        }

        private void PauseVideo(object sender, System.EventArgs args)
        {
            // This is the YouTube JavascriptApi - we need to call this via the Xam custom WebView since we've got times where we'll 
            // want to leave this screen but don't want the media to keep playing.
            this.VideoWebView.ExecuteJavascript = $"javascript:player.pauseVideo();";
        }

        private void ResumeVideo(object sender, System.EventArgs args)
        {
            // This is the YouTube JavascriptApi - we need to call this via the Xam custom WebView since we've paused by default on disappearing.
            this.VideoWebView.ExecuteJavascript = $"javascript:player.playVideo();";

            // Resolves bug with video rendering when we resume
            this.LayoutOrientation(DeviceOrientation);
            // Re-lays out for the current device orientation, since the layout may be stale after
            // the app returns.
            this.RootLayout.DoLayout();
        }
        
        /// <summary>
        /// Gets the supported orientations.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<Orientation> SupportedOrientations
        {
            get
            {
                return new[] { Orientation.Portrait, Orientation.LandscapeLeft, Orientation.LandscapeRight  };
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribed here and removed in OnDisappearing so rotations are followed only while
            // the page is shown.
            GardevexApplication.Current.PlatformSpecificProvider.DeviceOrientationChanged += this.OnOrientationChanged;
            GardevexApplication.Current.PlatformSpecificProvider.AppSuspended += this.PauseVideo;
            GardevexApplication.Current.PlatformSpecificProvider.AppResumed += this.ResumeVideo;
        }

        /// <summary>
        /// On disappearing
        /// </summary>
        protected override void OnDisappearing()
        {
            if (this.VideoWebView != null)
            {
                //this freezes the video to allow us to navigate away from the video page without audio still playing.
                this.VideoWebView.ExecuteJavascript = "javascript:(function(){document.body.innerHTML = \"\";})()";
            }

            base.OnDisappearing();

            // Restores portrait for the pages shown after this one.
            GardevexApplication.Current.PlatformSpecificProvider.RaiseScreenOrientationRequested(Orientation.Portrait);
            GardevexApplication.Current.PlatformSpecificProvider.DeviceOrientationChanged -= this.OnOrientationChanged;
            GardevexApplication.Current.PlatformSpecificProvider.AppSuspended -= this.PauseVideo;
            GardevexApplication.Current.PlatformSpecificProvider.AppResumed -= this.ResumeVideo;
        }

        /// <summary>
        /// On orientation changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="orientation">The orientation.</param>
        private void OnOrientationChanged(object sender, Orientation orientation)
        {
            GardevexApplication.Current.PlatformSpecificProvider.RaiseScreenOrientationRequested(orientation);
            this.LayoutOrientation(orientation);
        }

        /// <summary>
        /// Render the URL given, setting height and width to the provided orientation.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <param name="orientation"></param>
        /// <returns>
        /// The WebView Source
        /// </returns>
        protected virtual WebViewSource RenderUrlCore(string url, Orientation orientation)
        {
            // An empty URL yields an empty page instead of a player.
            if (string.IsNullOrEmpty(url))
            {
                return new HtmlWebViewSource { Html = "" };
            }


            // Landscape swaps the axes: width becomes screen height and height is screen width
            // minus the status bar; on a 320 by 568 screen with a 20 bar that is 568 by 300.
            var videoWidth = orientation == Orientation.Portrait ? this._portraitVideoWidth : ScreenHeight;
            var videoHeight = orientation == Orientation.Portrait ? this._portraitVideoHeight : ScreenWidth - StatusBarHeight;

            var regex = new Regex(".*youtube.com/embed/(.*)");
            // Takes everything after "youtube.com/embed/" as the video id; a URL without that part
            // gives an empty id.
            var videoId = regex.Match(url).Groups[1].Value;

            // Fills the template's size and id placeholders; any placeholder not present is left
            // as it is.
            var playerHtml = this._infoVideoTemplate.Replace("{WIDTH}", videoWidth.ToString(CultureInfo.InvariantCulture));
            playerHtml = playerHtml.Replace("{HEIGHT}", videoHeight.ToString(CultureInfo.InvariantCulture));
            playerHtml = playerHtml.Replace("{VIDEOID}", videoId);
            return new HtmlWebViewSource { Html = playerHtml };
        }

        /// <summary>
        /// Layout the page for the given orientation
        /// </summary>
        public void LayoutOrientation(Orientation orientation)
        {
            var portraitOrientation = orientation == Orientation.Portrait;
            var screenWidth = portraitOrientation ? ScreenWidth : ScreenHeight;
            var screenHeight = portraitOrientation ? ScreenHeight : ScreenWidth - StatusBarHeight;
            var videoWidth = portraitOrientation ? this._portraitVideoWidth : screenWidth;
            var videoHeight = portraitOrientation ? this._portraitVideoHeight : screenHeight;
            
            this.RootLayout.Width(screenWidth).Height(screenHeight).Top(0).Left(0).DoneL();
            // In portrait the video is centred vertically; on a 568 high screen with a 180 high
            // video the top is 194.
            double videoTop = portraitOrientation ? (screenHeight - _portraitVideoHeight)/2 : 0;
            this.VideoWebView.Width(videoWidth).Height(videoHeight).Top(videoTop).Left(0).DoneL();
            this.BackIcon.Size(L.IconSize).Left(screenWidth - L.IconSize.Width).Top(5).DoneL();
                

            // Layout sizes the web view, but the player inside must also be resized through the
            // page's script.
            this.AdjustVideoSize(videoWidth, videoHeight);
        }

        private void AdjustVideoSize(double width, double height)
        {
            this.VideoWebView.ExecuteJavascript = "javascript:updateIframe(" + width.ToString(CultureInfo.InvariantCulture) + "," + height.ToString(CultureInfo.InvariantCulture) + ")";
        }

        private static double StatusBarHeight
        {
            get
            {
                return GardevexApplication.Current.PlatformSpecificProvider.StatusBarHeight;
            }
        }

        private static Orientation DeviceOrientation
        {
            get
            {
                return GardevexApplication.Current.PlatformSpecificProvider.DeviceOrientation;
            }
        }

        private static double ScreenWidth
        {
            get
            {
                return Theme.Current.ScreenSize.Width;
            }
        }

        private static double ScreenHeight
        {
            get
            {
                return Theme.Current.ScreenSize.Height;
            }
        }
	}
}
