/*
 * Feeds raw sensor angles to an AndroidOrientationEventListener and checks the orientation it
 * writes into the PlatformSpecificProvider it was built with. Each test makes a fresh provider and
 * listener, so no orientation carries over from one test to the next. The second test also checks
 * the provider's DeviceOrientationChanged event, which fires only when the mapped orientation
 * differs from the previous one.
 */
using System.Collections.Generic;
using Rank.Gardevex.Application.Android;
using Rank.Gardevex.Application.Core.Services;
using Xunit;

namespace Rank.Gardevex.Tests.Android
{
    public class OrientationTests
    {
        /// <summary>
        /// An angle of 10 lies close to upright, so it is expected to read as Portrait rather than
        /// as any landscape orientation.
        /// </summary>
        [Theory]
        [InlineData(90, Orientation.LandscapeRight)]
        [InlineData(180, Orientation.PortraitUpsideDown)]
        [InlineData(270, Orientation.LandscapeLeft)]
        [InlineData(10, Orientation.Portrait)]
        public void SensorAngleMapsToDeviceOrientation(int angle, Orientation expected)
        {
            var provider = new PlatformSpecificProvider();
            var listener = new AndroidOrientationEventListener(new global::Android.Content.Context(), provider);

            listener.OnOrientationChanged(angle);

            Assert.Equal(expected, provider.DeviceOrientation);
        }

        [Fact]
        public void OrientationChangeIsRaisedOnlyWhenItChanges()
        {
            var provider = new PlatformSpecificProvider();
            var raised = new List<Orientation>();
            provider.DeviceOrientationChanged += (sender, orientation) => raised.Add(orientation);
            var listener = new AndroidOrientationEventListener(new global::Android.Content.Context(), provider);

            listener.OnOrientationChanged(90);
            // 100 maps to the same LandscapeRight as 90, so no second event is expected; only the
            // move to 270 adds LandscapeLeft.
            listener.OnOrientationChanged(100);
            listener.OnOrientationChanged(270);

            Assert.Equal(new[] { Orientation.LandscapeRight, Orientation.LandscapeLeft }, raised);
        }
    }
}
