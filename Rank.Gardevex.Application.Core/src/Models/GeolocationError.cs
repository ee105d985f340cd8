/*
 * Lists the two geolocation failure kinds: position unavailable and unauthorized.
 */
namespace Rank.Gardevex.Application.Core.Models
{
    public enum GeolocationError
    {
        PositionUnavailable,

        Unauthorized
    }
}
