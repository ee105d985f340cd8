/*
 * Wraps a location provider. The constructor sets the provider's desired accuracy. Listening and
 * availability calls pass straight through to the provider. GetInfoAsync races a position request
 * against a timer of the same length and returns null, rather than throwing, when no reading
 * arrives in time or the request fails.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.Exceptions;
using Rank.Gardevex.Application.Core.Models;

namespace Rank.Gardevex.Application.Core.Services
{
    public class GeolocatorService : IGeolocatorService
    {
        public GeolocatorService(IGeolocatorProvider geolocatorProvider)
        {
            GeolocatorProvider = geolocatorProvider;
            GeolocatorProvider.DesiredAccuracy = 5;
        }

        public IGeolocatorProvider GeolocatorProvider { get; set; }

        public void StartListening()
        {
            GeolocatorProvider.StartListening(1000, 5, false);
        }

        public void StopListening()
        {
            GeolocatorProvider.StopListening();
        }

        public bool IsGeolocationEnabled
        {
            get { return GeolocatorProvider.IsGeolocationEnabled; }
        }

        public bool IsGeolocationAvailable
        {
            get { return GeolocatorProvider.IsGeolocationAvailable; }
        }

        public async Task<GeoLocatorInfo> GetInfoAsync(Int32 timeout = 5000, CancellationToken cancelToken = new CancellationToken(), bool includeHeading = false)
        {
            GeoLocatorInfo positionInfo = null;
            try
            {
                var positionTask = GeolocatorProvider.GetPositionAsync(timeout, cancelToken, includeHeading);
                // The timer bounds the wait even if the provider overruns its own timeout. With
                // the default of 5000, the caller gets null after about five seconds.
                var delayTask = Task.Delay(TimeSpan.FromMilliseconds(timeout), cancelToken);
                await Task.WhenAny(positionTask, delayTask).WithErrorHandling();
                // A faulted or cancelled task also counts as completed. Reading its Result then
                // throws, and the catch below turns that into a null result.
                if (positionTask.IsCompleted)
                {
                    positionInfo = positionTask.Result;
                }
            }
            catch (Exception)
            {
                positionInfo = null;
            }
            return positionInfo;
        }
    }
}
