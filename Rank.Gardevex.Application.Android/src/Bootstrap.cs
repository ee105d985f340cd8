/*
 * Hosts the Xamarin.Forms app in the main Android activity, which a launcher splash activity
 * starts after initializing Forms and plugins. OnCreate fixes the culture, initializes maps and
 * tracking, and fills a PlatformSpecificProvider with screen metrics, service types and delegates
 * for orientation, external URLs, social sharing and map setup. It then hands the provider to
 * GardevexApplication and loads the Forms app. The lifecycle overrides forward to the Facebook
 * UiLifecycleHelper and raise resumed and suspended events on the provider.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Common;
using Android.Gms.Maps;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Com.Appsflyer;
using ImageCircle.Forms.Plugin.Droid;
using Unity;
using Rank.API.Contracts;
using Rank.Gardevex.Application.Android.Services;
using Rank.Gardevex.Application.Core;
using Rank.Gardevex.Application.Core.Exceptions;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Services;
using Xamarin;
using Xamarin.Facebook;
using Xamarin.Facebook.Model;
using Xamarin.Facebook.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Platform.Android;

namespace Rank.Gardevex.Application.Android
{
    [Activity(
         Label = "My Casino",
         MainLauncher = false,
         NoHistory = false,
         ScreenOrientation = ScreenOrientation.Portrait,
         Icon = "@drawable/Icon",
         ConfigurationChanges = global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Orientation
     )]
    public class Bootstrap : FormsApplicationActivity
    {
        /// <summary>
        /// A format string with a {0} slot for the cache name, filled in DownloadFileFromLink; it
        /// points into the Downloads folder on external storage.
        /// </summary>
        private readonly string _imageTempPath;
        /// <summary>
        /// Created in the constructor so the same handler can be passed to the lifecycle helper,
        /// the Facebook session and OnActivityResult.
        /// </summary>
        private readonly FacebookCallbackHandler _callback;
        private UiLifecycleHelper _uiHelper;
        public static Bootstrap Current;
        private INavigationManager _navigationManager;
        private const string TwitterShareImageFilename = "gardevex_{0}_twitter_image.jpg";
        public Bootstrap()
        {
            var downloadsPath = Path.Combine(global::Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, global::Android.OS.Environment.DirectoryDownloads);
            _imageTempPath = Path.Combine(downloadsPath, TwitterShareImageFilename);
            _callback = new FacebookCallbackHandler(this);
        }

        /// <summary>
        /// Returning false tells Android not to show the options menu.
        /// </summary>
        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            return false;
        }
        
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                // Both the current thread and threads created later use en-GB formatting, whatever
                // the device locale is.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
                CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-GB");
                RequestedOrientation = ScreenOrientation.Portrait;
                FormsMaps.Init(this, bundle);
                MapsInitializer.Initialize(BaseContext); //needed for map pins to work
                AppsFlyerLib.SetAppsFlyerKey("YOUR_APPSFLYER_KEY");
                AppsFlyerLib.SendTracking(this);

                if (!Xamarin.Insights.IsInitialized)
                {
                    Xamarin.Insights.Initialize("YOUR_XAMARIN_INSIGHTS_API_KEY", BaseContext);
                }

                var pi = PackageManager.GetPackageInfo(PackageName, 0);
                pi.VersionName = GetType().GetTypeInfo().Assembly.GetName().Version.ToString();

                // Pixel height of the system status bar, or 0 when the platform has no such
                // resource; it is subtracted from the pixel height for AvailableScreenSize and
                // divided by density for StatusBarHeight, so 72 px at density 3.0 gives 24.
                var statusBarHeight = GetStatusBarHeight();

                var provider = new PlatformSpecificProvider
                {
					PackageName = PackageName,
                    FileSystemRootPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal),
                    ScreenSize = new Xamarin.Forms.Size(Resources.DisplayMetrics.WidthPixels, Resources.DisplayMetrics.HeightPixels),
                    AvailableScreenSize = new Xamarin.Forms.Size(Resources.DisplayMetrics.WidthPixels, Resources.DisplayMetrics.HeightPixels - statusBarHeight),
                    StatusBarHeight = statusBarHeight / Resources.DisplayMetrics.Density,
                    ScreenDensity = Resources.DisplayMetrics.Density,
                    GeolocatorProvider = typeof (Services.GeolocatorProvider),
                    ConnectivityProvider = typeof (Services.ConnectivityProvider),
                    AnalyticsProvider = typeof (Services.AnalyticsProvider),
                    DirectionsService = typeof (Services.DirectionsService),
                    HasHighResolutionDisplay = Resources.DisplayMetrics.DensityDpi > DisplayMetricsDensity.High,
                    NotificationService = typeof(NotificationService)
                };

                provider.ScreenOrientationRequested += (sender, orientation) =>
                {
                    try
                    {
                        ScreenOrientation o;
                        // Matches by member name: Portrait parses directly, while names with no
                        // same-named ScreenOrientation member, such as PortraitUpsideDown, fall
                        // back to Portrait.
                        RequestedOrientation = Enum.TryParse(orientation.ToString(), out o)
                                                   ? o
                                                   : ScreenOrientation.Portrait;
                    }
                    catch (Exception e)
                    {
                        // Handled here so a failure does not propagate to the code that raised the
                        // event.
                        e.HandleError();
                    }
                };

                // Opens the link with an ACTION_VIEW intent so Android picks the app that handles
                // it; a failure, such as no app able to handle the URI, goes to HandleError and is
                // not thrown.
                provider.OpenUrlExternal = (url) =>
                {
                    try
                    {
						var uri = global::Android.Net.Uri.Parse (url);
						var browserIntent = new Intent (Intent.ActionView, uri);
						StartActivity (browserIntent);
                    }
                    catch (Exception e)
                    {
                        e.HandleError();
                    }
                };

                provider.IsSocialNetworkAvailable = (network) =>
                {
                    if (network == SocialNetwork.Facebook)
                    {
                        return IsFacebookShareAvailable();
                    }

                    if (network == SocialNetwork.Twitter)
                    {
                        return IsTwitterShareAvailable();
                    }

                    return false;
                };

                // Returns the sharing method's result, or false for any network other than
                // Facebook or Twitter.
                provider.ShareOnSocialNetwork = (sharingInfo) =>
                {
                    if (sharingInfo.SocialNetwork == SocialNetwork.Facebook)
                    {
                        return FacebookShare(sharingInfo);
                    }

                    if (sharingInfo.SocialNetwork == SocialNetwork.Twitter)
                    {
                        return TwitterShare(sharingInfo);
                    }
                    
                    return false;
                };

                // Uses ApplicationContext rather than the activity; a missing Google Play Services
                // installation is reported to Insights and swallowed, so the delegate returns
                // normally.
                provider.EnsureMapInitialized = () =>
                {
                    try
                    {
                        MapsInitializer.Initialize(ApplicationContext);
                    }
                    catch (GooglePlayServicesNotAvailableException e)
                    {
                        Xamarin.Insights.Report(e);
                    }
                };

                // The provider must have all its delegates and types set before this call, and the
                // container is resolved only after it.
                GardevexApplication.Current.Initialize(provider);

                _navigationManager = GardevexApplication.Current.Container.Resolve<INavigationManager>();
                // Requests a Java garbage collection after every finished page navigation.
                _navigationManager.PageNavigationFinished +=
                    (sender, args) => Java.Lang.JavaSystem.Gc();

                // Set before the listener is built, because the listener's request handler reads
                // Current.
                Current = this;
                var orientationListener = new AndroidOrientationEventListener(BaseContext, provider);
                orientationListener.Enable();

                // Created with the same callback that FacebookShare uses; the lifecycle overrides
                // and OnActivityResult forward to this helper, so they depend on OnCreate having
                // reached this line.
                _uiHelper = new UiLifecycleHelper(this, _callback);
                _uiHelper.OnCreate(bundle);

                // CookieSyncManager.Instance, used in OnResume and OnPause, is available only
                // after CreateInstance.
                CookieSyncManager.CreateInstance(this);
                CookieManager.Instance.SetAcceptCookie(true);

                // Loading the Forms app comes last, after the provider, navigation handler,
                // orientation listener and Facebook helper are ready.
                LoadApplication(new LaunchApplication());

            }
            catch (Exception e)
            {
                // The error is handled and then rethrown, so activity creation still fails.
                e.HandleError();
                throw;
            }
        }

        /// <summary>
        /// Looks up the platform's status_bar_height dimension; GetIdentifier returns 0 when the
        /// resource does not exist, which leaves the result at 0.
        /// </summary>
        private int GetStatusBarHeight()
        {
            var result = 0;
            var resourceId = Resources.GetIdentifier("status_bar_height", "dimen", "android");
            if (resourceId > 0)
            {
                result = Resources.GetDimensionPixelSize(resourceId);
            }
            return result;
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Forwards the result to the Facebook helper together with the shared callback, which
            // completes the dialog calls tracked in FacebookShare.
            _uiHelper.OnActivityResult(requestCode, (int)resultCode, data, _callback);
        }

        protected override void OnResume()
        {
            base.OnResume();
            CookieSyncManager.Instance.StopSync();
            _uiHelper.OnResume();

            // Lets the shared core code react to the app returning to the foreground; OnPause
            // raises the matching suspended event.
            GardevexApplication.Current.PlatformSpecificProvider.RaiseAppResumed();
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            _uiHelper.OnSaveInstanceState(outState);
        }

        protected override void OnPause()
        {
            CookieSyncManager.Instance.StartSync();
            base.OnPause();
            _uiHelper.OnPause();

            GardevexApplication.Current.PlatformSpecificProvider.RaiseAppSuspended();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _uiHelper.OnDestroy();
        }

        #region Twitter sharing

        /// <summary>
        /// Builds a plain-text send intent and asks the package manager which activities can handle
        /// it; the result is true only when one of them has a class name starting with
        /// com.twitter.android, and any exception counts as unavailable.
        /// </summary>
        private bool IsTwitterShareAvailable()
        {
            try
            {
                var intent = new Intent(Intent.ActionSend);
                intent.PutExtra(Intent.ExtraText, string.Empty);
                intent.SetType("text/plain");

                var resolveInfo = PackageManager.QueryIntentActivities(intent, 0);
                return resolveInfo.Any(app => app.ActivityInfo.Name.StartsWith("com.twitter.android"));
            }
            catch
            {
                return false;
            }
        }

        private bool TwitterShare(SocialNetworkSharingInfo sharingInfo)
        {
            // With no URL, nothing is shared, yet the call still reports success.
            if (string.IsNullOrEmpty(sharingInfo.Url))
            {
                return true;
            }

            try
            {
                var intent = new Intent(Intent.ActionSend);
                intent.PutExtra(Intent.ExtraText, sharingInfo.Text);
                intent.SetType("text/plain");

                var resolveInfo = PackageManager.QueryIntentActivities(intent, 0);
                foreach (var info in resolveInfo)
                {
                    if (info.ActivityInfo.Name.StartsWith("com.twitter.android"))
                    {
                        var activityInfo = info.ActivityInfo;
                        activityInfo.LaunchMode = LaunchMode.SingleTop;

                        // An explicit intent aimed at that exact component, so Android starts
                        // Twitter directly without showing a chooser; NewTask lets it run in its
                        // own task.
                        var componentName = new ComponentName(activityInfo.ApplicationInfo.PackageName, activityInfo.Name);
                        intent = new Intent(Intent.ActionSend);
                        intent.AddCategory(Intent.CategoryLauncher);
                        intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ResetTaskIfNeeded);
                        intent.SetComponent(componentName);
                        intent.PutExtra(Intent.ExtraText, sharingInfo.Text);

                        if (!string.IsNullOrEmpty(sharingInfo.Image))
                        {
                            // The image is downloaded synchronously to a file in Downloads and
                            // attached as a file URI; a download failure is caught below and
                            // returns false.
                            var uri = global::Android.Net.Uri.FromFile(DownloadFileFromLink(sharingInfo.Image, sharingInfo.ImageCacheName));
                            intent.PutExtra(Intent.ExtraStream, uri);
                        }

                        StartActivity(intent);

                        return true;
                    }
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region Facebook sharing

        /// <summary>
        /// GetApplicationInfo throws NameNotFoundException when the Facebook app package is not
        /// installed, and that exception decides the result.
        /// </summary>
        private bool IsFacebookShareAvailable()
        {
            try
            {
                PackageManager.GetApplicationInfo("com.facebook.katana", 0);
                return true;
            }
            catch (PackageManager.NameNotFoundException)
            {
                return false;
            }
        }
        
        /// <summary>
        /// Opens an active Facebook session when none exists, allowing the login UI, then presents
        /// a share dialog for the URL and the optional picture. The lifecycle helper tracks the
        /// dialog's pending call, so its result arrives through OnActivityResult. Returns false
        /// only when the Facebook app is missing; other exceptions propagate to the caller.
        /// </summary>
        private bool FacebookShare(SocialNetworkSharingInfo sharingInfo)
        {
            try
            {
                PackageManager.GetApplicationInfo("com.facebook.katana", 0);

                if (Session.ActiveSession == null)
                {
                    Session.OpenActiveSession(this, true, _callback);
                }

                var builder = new FacebookDialog.ShareDialogBuilder(this)
                    .SetLink(sharingInfo.Url);

                if (!string.IsNullOrEmpty(sharingInfo.Image))
                {
                    builder.SetPicture(sharingInfo.Image);
                }
                var shareDialog = builder.Build();
                _uiHelper.TrackPendingDialogCall(shareDialog.Present());
                return true;
            }
            catch (PackageManager.NameNotFoundException)
            {
                return false;
            }
        }

        #endregion

        private Java.IO.File DownloadFileFromLink(string imgUrl, string casinoName)
        {
            // Builds the file path for this cache name. For example, "abc" gives
            // gardevex_abc_twitter_image.jpg.
            string path = string.Format(_imageTempPath, casinoName);
            // DownloadData blocks until the whole image is in memory, and exceptions from it
            // propagate to the caller.
            var webClient = new WebClient();
            var imageBytes = webClient.DownloadData(imgUrl);
            // Create truncates an existing file, so no trailing bytes from an older image remain.
            var fileStream = new FileStream(path, FileMode.Create);
            fileStream.Write(imageBytes, 0, imageBytes.Length);
            fileStream.Close();

            return new Java.IO.File(path);
        }

    }

    /// <summary>
    /// Launcher activity that initializes Donky, Forms, Plot and ImageCircle before starting
    /// Bootstrap, so Forms is ready when Bootstrap loads the app; NoHistory drops it from the back
    /// stack once it leaves.
    /// </summary>
    [Activity(
        Label = "My Casino",
        MainLauncher = true,
        NoHistory = true,
        Theme = "@style/Theme.Splash",
        ScreenOrientation = ScreenOrientation.Portrait,
        Icon = "@drawable/Icon",
        ConfigurationChanges = global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Orientation)]
    public class SplashScreen : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Donky.Core.Xamarin.Android.DonkyAndroid.ActivityLaunchedWithIntent(this);

            Forms.Init(this, bundle);
            var plot = PlotProjects.Plugin.Plot.GetInstance(this);
            ImageCircleRenderer.Init();            

            var intent = new Intent(this, typeof(Bootstrap));
            StartActivity(intent);

            
        }
    }

    /// <summary>
    /// Forwards straight to SplashScreen, so starting here runs the full startup sequence;
    /// NoHistory keeps it out of the back stack.
    /// </summary>
    [Activity(
        Label = "My Casino",
        MainLauncher = false,
        NoHistory = true,
        Theme = "@style/Theme.Splash",
        ScreenOrientation = ScreenOrientation.Portrait,
        Icon = "@drawable/Icon",
        ConfigurationChanges = global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Orientation)]
    public class CreateMessage : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            var intent = new Intent(this, typeof(SplashScreen));
            StartActivity(intent);
        }
    }
}
