using System.Threading;
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.Models;

namespace Rank.Gardevex.Application.Core.Services
{
    /// <summary>
    /// The platform's position source. Times are in milliseconds, distances in metres.
    /// </summary>
    public interface IGeolocatorProvider
    {
        double DesiredAccuracy { get; set; }

        bool IsGeolocationAvailable { get; }

        bool IsGeolocationEnabled { get; }

        void StartListening(int minTime, double minDistance, bool includeHeading);

        void StopListening();

        Task<GeoLocatorInfo> GetPositionAsync(int timeout, CancellationToken cancelToken, bool includeHeading);
    }
}
