namespace Rank.Gardevex.Application.Core.Models
{
    /// <summary>
    /// List of constants defining the map applications supported with google directions
    /// </summary>
    public class MapApplication
    {
        /// <summary>
        /// These values are the names compared against MapDirectionOptions.TargetApplication.
        /// </summary>
        public const string GoogleMaps = "Google Maps";
        public const string AppleMaps = "Apple Maps";
    }
}
