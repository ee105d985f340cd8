using Rank.Gardevex.Application.Core.Models;
using Xamarin.Forms.Maps;
using System.Collections.Generic;
using System.Globalization;

namespace Rank.Gardevex.Application.Core.Support
{
    /// <summary>
    /// Extension methods that turn map direction options into a Google Maps directions link.
    /// </summary>
    public static class GoogleMapsUrlBuilder
    {
        public static string BaseUrl => "http://maps.google.com/maps";

        static readonly Dictionary<MapType, string> MapTypeCodes = new Dictionary<MapType, string> {
            { MapType.Street, "m" },
            { MapType.Satellite, "k" },
            { MapType.Hybrid, "h" },
        };

        static readonly Dictionary<RouteOptions, string> RouteOptionCodes = new Dictionary<RouteOptions, string> {
            { RouteOptions.Drive, "d" },
            { RouteOptions.DriveAvoidHighWays, "h" },
            { RouteOptions.DriveAvoidTolls, "t" },
            { RouteOptions.PublicTransport, "r" },
            { RouteOptions.Walking, "w" },
            { RouteOptions.Bike, "b" },
        };

        /// <summary>
        /// Builds a string which will open the google maps application and navigate to the correct page
        /// </summary>
        /// <returns>The google URI.</returns>
        /// <param name="options">Options.</param>
        public static string BuildGoogleUri (this MapDirectionOptions options)
        {
            // Unknown map types fall back to Street and unknown route options to Drive, so the
            // lookups below never throw.
            var maptypeString = MapTypeCodes.ContainsKey (options.MapType) ? MapTypeCodes [options.MapType] : MapTypeCodes [MapType.Street];
            var routeOption = RouteOptionCodes.ContainsKey (options.RouteOptions) ? RouteOptionCodes [options.RouteOptions] : RouteOptionCodes [RouteOptions.Drive];

            // Only six placeholders are used, so TargetName is passed but never appears in the
            // link. Coordinates are formatted with the invariant culture, which always writes a
            // dot as the decimal separator.
            return string.Format (CultureInfo.InvariantCulture, BaseUrl + "?saddr={0},{1}&daddr={2},{3}&t={4}&dirflg={5}" ,
                options.FromPosition.Latitude,
                options.FromPosition.Longitude,
                options.ToPosition.Latitude,
                options.ToPosition.Longitude,
                maptypeString,
                routeOption,
                options.TargetName);
        }
    }
}
