/*
 * Converts raw Android orientation-sensor angles into the app's Orientation values and reports
 * them through PlatformSpecificProvider. It also applies landscape requests from the provider to
 * the current Bootstrap activity. The provider constructor subscribes to
 * ScreenOrientationRequested, whose handler reads Bootstrap.Current, so that static must be set
 * before a request arrives; Bootstrap sets it just before creating this listener. No angles are
 * delivered until Enable is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Hardware;
using Android.Runtime;
using Android.Views;
using Rank.Gardevex.Application.Core.Exceptions;
using Rank.Gardevex.Application.Core.Services;

namespace Rank.Gardevex.Application.Android
{
    public class AndroidOrientationEventListener : OrientationEventListener
    {
        /// <summary>
        /// Each key is an inclusive degree range checked as Item1 &lt;= angle &lt;= Item2; for
        /// example, an angle of 90 falls in 45 to 135 and yields LandscapeRight.
        /// </summary>
        private readonly Dictionary<Tuple<int, int>, Core.Services.Orientation> _deviceOrientationRanges = new Dictionary<Tuple<int, int>, Core.Services.Orientation>
                {
                    { Tuple.Create(315, 45), Core.Services.Orientation.Portrait },
                    { Tuple.Create(45, 135), Core.Services.Orientation.LandscapeRight },
                    { Tuple.Create(225, 315), Core.Services.Orientation.LandscapeLeft },
                    { Tuple.Create(135, 225), Core.Services.Orientation.PortraitUpsideDown }
                };

        public AndroidOrientationEventListener(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public AndroidOrientationEventListener(Context context, PlatformSpecificProvider provider) : base(context)
        {
            Provider = provider;
            Provider.ScreenOrientationRequested += (sender, orientation) =>
            {
                if (orientation == Core.Services.Orientation.LandscapeLeft)
                {
                    Bootstrap.Current.RequestedOrientation = ScreenOrientation.Landscape;
                }

                if (orientation == Core.Services.Orientation.LandscapeRight)
                {
                    Bootstrap.Current.RequestedOrientation = ScreenOrientation.ReverseLandscape;
                }
            };
        }

        public AndroidOrientationEventListener(Context context, SensorDelay rate) : base(context, rate)
        {
        }

        public PlatformSpecificProvider Provider { get; set; }
        
        /// <summary>
        /// An angle matching no range, such as -1, which Android passes when the device lies flat,
        /// makes FirstOrDefault return a default pair whose Value is the enum's default value; when
        /// that equals Unknown, Portrait is reported instead.
        /// </summary>
        public override void OnOrientationChanged(int orientation)
        {
            var deviceOrientation =
                _deviceOrientationRanges
                    .FirstOrDefault(r => r.Key.Item1 <= orientation && orientation <= r.Key.Item2)
                    .Value;

            Provider.RaiseDeviceOrientationChanged(deviceOrientation == 
                Core.Services.Orientation.Unknown ? 
                Core.Services.Orientation.Portrait : 
                deviceOrientation);
        }
    }
}
