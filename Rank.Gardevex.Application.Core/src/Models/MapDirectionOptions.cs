using System;
using Xamarin.Forms.Maps;

namespace Rank.Gardevex.Application.Core.Models
{
    /// <summary>
    /// Map Direction options
    /// </summary>
    public class MapDirectionOptions
    {
        /// <summary>
        /// Defaults are a street map, driving route and empty target name. TargetApplication is
        /// left null.
        /// </summary>
        public MapDirectionOptions(Position from, Position to)
        {
            FromPosition = from;
            ToPosition = to;
            MapType = MapType.Street;
            RouteOptions = RouteOptions.Drive;
            TargetName = String.Empty;
        }
        
        /// <summary>
        /// The coordinates of the source.
        /// </summary>
        public Position FromPosition { get; set; }

        /// <summary>
        /// The coordinates of the destination.
        /// </summary>
        public Position ToPosition { get; set; }

        /// <summary>
        /// Name of the destination.
        /// </summary>
        public string TargetName { get; set; }

        /// <summary>
        /// Type of the map view. Valid for Google Maps only.
        /// </summary>
        public MapType MapType { get; set; }

        /// <summary>
        /// The route type. Valid for Apple Maps only.
        /// </summary>
        public RouteOptions RouteOptions { get; set; }

        /// <summary>
        /// The map application to launch.
        /// </summary>
        public string TargetApplication { get; set; }
    }
}
