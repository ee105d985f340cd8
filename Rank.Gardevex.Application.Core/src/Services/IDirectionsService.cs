/*
 * Starts directions from a MapDirectionOptions and lists the available maps by name.
 */
using Rank.Gardevex.Application.Core.Models;

namespace Rank.Gardevex.Application.Core.Services
{
    public interface  IDirectionsService
    {
        void GetDirections(MapDirectionOptions options);
        string[] AvailableMaps { get; }
    }
}
