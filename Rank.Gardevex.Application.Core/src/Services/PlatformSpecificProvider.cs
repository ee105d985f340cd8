/*
 * Collects the host's settings, service types and callbacks in settable properties and relays
 * platform signals through four events. Device orientation reports are filtered, so the event
 * fires only on a real change. Screen orientation requests are always recorded and fired. Suspend
 * and resume pass through unchanged, and every event is raised with the provider as sender.
 */
using System;
using Rank.Gardevex.Application.Core.Models;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Services
{
    /// <summary>
    /// The values, service types and callbacks a platform host fills in before it initializes the
    /// application; the Raise methods pass the platform's events on to shared code.
    /// </summary>
    public class PlatformSpecificProvider : IPlatformSpecificProvider
    {
        public bool HasHighResolutionDisplay { get; set; }
        /// <summary>
        /// Services are held as Type values, not instances, so this class creates none of them.
        /// </summary>
        public Type GeolocatorProvider { get; set; }
        public Type ConnectivityProvider { get; set; }
        public Type AnalyticsProvider { get; set; }
        public Type DirectionsService { get; set; }
        public Type NotificationService { get; set; }
        public Configuration DefaultConfiguration { get; set; }
        public string FileSystemRootPath { get; set; }
        public string PackageName { get; set; }
        public double ScreenDensity { get; set; }
        public double StatusBarHeight { get; set; }
        public Size ScreenSize { get; set; }
        public Size AvailableScreenSize { get; set; }
        /// <summary>
        /// Callbacks stay null until the host assigns them. Invoking an unset one throws
        /// NullReferenceException.
        /// </summary>
        public Func<SocialNetworkSharingInfo, bool> ShareOnSocialNetwork { get; set; }
        public Func<SocialNetwork, bool> IsSocialNetworkAvailable { get; set; }
        public Action<string> OpenUrlExternal { get; set; }
        public Action LoggingInitiator { get; set; }
        public Action EnsureMapInitialized { get; set; }
        /// <summary>
        /// DeviceOrientation has a public setter, so assigning it directly skips
        /// DeviceOrientationChanged. Only the Raise method fires it.
        /// </summary>
        public Orientation NavigationOrientation { get; set; }
        public Orientation DeviceOrientation { get; set; }

        /// <summary>
        /// The orientation last requested for the screen.
        /// </summary>
        public Orientation ScreenOrientation { get; private set; }

        public event EventHandler<Orientation> DeviceOrientationChanged;
        public event EventHandler<Orientation> ScreenOrientationRequested;
        public event EventHandler AppSuspended;
        public event EventHandler AppResumed;

        public void RaiseDeviceOrientationChanged(Orientation deviceOrientation)
        {
            // Repeated reports are dropped, so Portrait followed by Portrait fires once.
            if (DeviceOrientation == deviceOrientation)
                return;

            DeviceOrientation = deviceOrientation;
            // ?.Invoke reads the handler once, so with no subscribers nothing happens.
            DeviceOrientationChanged?.Invoke(this, deviceOrientation);
        }

        public void RaiseScreenOrientationRequested(Orientation deviceOrientation)
        {
            // There is no equality check here: requesting the current orientation again still
            // fires ScreenOrientationRequested.
            ScreenOrientation = deviceOrientation;
            ScreenOrientationRequested?.Invoke(this, deviceOrientation);
        }

        public void RaiseAppSuspended()
        {
            AppSuspended?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseAppResumed()
        {
            AppResumed?.Invoke(this, EventArgs.Empty);
        }
    }
}
