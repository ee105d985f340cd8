/*
 * Gathers what each platform must supply to the shared code. That includes screen metrics, a file
 * system root and package name, and a default Configuration. It also holds implementation types
 * for geolocation, connectivity, analytics, directions and notifications, plus delegates for
 * social sharing, opening URLs, logging setup and map setup. Orientation changes and app suspend
 * and resume are fed in through the Raise methods and exposed to subscribers as events.
 */
using System;
using Rank.Gardevex.Application.Core.Models;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Services
{
    public interface IPlatformSpecificProvider
    {
        bool HasHighResolutionDisplay {get; set;} 
        /// <summary>
        /// These five properties hold System.Type values, not instances.
        /// </summary>
        Type GeolocatorProvider {get; set;}
        Type ConnectivityProvider {get; set;}
        Type AnalyticsProvider { get; set; }
        Type DirectionsService { get; set; }
        Type NotificationService { get; set; }
        Configuration DefaultConfiguration { get; set; }
        string FileSystemRootPath { get; set; }
        string PackageName { get; set; }
        double ScreenDensity {get; set;}
        double StatusBarHeight { get; set; }
        Size ScreenSize { get; set; }
        Size AvailableScreenSize {get; set;}
        Func<SocialNetworkSharingInfo, bool> ShareOnSocialNetwork {get; set;}
		Func<SocialNetwork, bool> IsSocialNetworkAvailable {get; set;}
        Action<string> OpenUrlExternal { get; set; }
        Action LoggingInitiator { get; set; }
        Action EnsureMapInitialized { get; set; }
        Orientation NavigationOrientation {get;set;}
        Orientation DeviceOrientation {get;set;}
        /// <summary>
        /// ScreenOrientation is read-only, unlike NavigationOrientation and DeviceOrientation.
        /// </summary>
        Orientation ScreenOrientation {get;}
        /// <summary>
        /// Each Raise method is paired with an event of the same name without the Raise prefix.
        /// </summary>
        void RaiseDeviceOrientationChanged(Orientation deviceOrientation);
        void RaiseScreenOrientationRequested(Orientation deviceOrientation);
        event EventHandler<Orientation> DeviceOrientationChanged;
        event EventHandler<Orientation> ScreenOrientationRequested;
        void RaiseAppSuspended();
		event EventHandler AppSuspended;
        void RaiseAppResumed();
		event EventHandler AppResumed;
    }
}
