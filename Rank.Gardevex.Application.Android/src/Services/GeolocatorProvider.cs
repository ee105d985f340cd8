using System.Threading;
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Services;
using Xamarin.Geolocation;

namespace Rank.Gardevex.Application.Android.Services
{
    /// <summary>
    /// The shared app's position source, over the Xamarin.Mobile geolocator on the application context.
    /// </summary>
    public class GeolocatorProvider : IGeolocatorProvider
    {
        private readonly Geolocator _geolocator = new Geolocator(global::Android.App.Application.Context);

        public double DesiredAccuracy
        {
            get { return _geolocator.DesiredAccuracy; }
            set { _geolocator.DesiredAccuracy = value; }
        }

        public bool IsGeolocationAvailable
        {
            get { return _geolocator.IsGeolocationAvailable; }
        }

        public bool IsGeolocationEnabled
        {
            get { return _geolocator.IsGeolocationEnabled; }
        }

        public void StartListening(int minTime, double minDistance, bool includeHeading)
        {
            _geolocator.StartListening(minTime, minDistance, includeHeading);
        }

        public void StopListening()
        {
            _geolocator.StopListening();
        }

        public async Task<GeoLocatorInfo> GetPositionAsync(int timeout, CancellationToken cancelToken, bool includeHeading)
        {
            var position = await _geolocator.GetPositionAsync(timeout, cancelToken, includeHeading);
            return new GeoLocatorInfo
            {
                Timestamp = position.Timestamp,
                Latitude = position.Latitude,
                Longitude = position.Longitude,
                Altitude = position.Altitude,
                Accuracy = position.Accuracy,
                AltitudeAccuracy = position.AltitudeAccuracy,
                Heading = position.Heading,
                Speed = position.Speed
            };
        }
    }
}
