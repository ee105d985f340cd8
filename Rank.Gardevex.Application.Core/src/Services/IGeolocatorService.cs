/*
 * Declares location access: two read-only capability flags, a one-shot asynchronous read that
 * yields GeoLocatorInfo, and start and stop calls for continuous listening.
 */
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.Models;
using System.Threading;

namespace Rank.Gardevex.Application.Core.Services
{
    public interface IGeolocatorService
    {
        bool IsGeolocationEnabled { get; }
        bool IsGeolocationAvailable { get; }

        /// <summary>
        /// When arguments are omitted, callers get a timeout of 5000, no cancellation and no
        /// heading.
        /// </summary>
        Task<GeoLocatorInfo> GetInfoAsync(
            int timeout = 5000,
            CancellationToken cancelToken = default(CancellationToken),
            bool includeHeading = false);

        void StartListening();
        void StopListening();
    }
}
