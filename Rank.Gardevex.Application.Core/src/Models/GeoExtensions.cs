using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Rank.Gardevex.Application.Core.Models
{
    /// <summary>
    ///     Geographical extensions to aid in geographical calculations.
    /// </summary>
    public static class GeoExtensions
    {
        /// <summary>
        /// Multipliers applied to a result in miles, for example 10 mi becomes 16.09344 km.
        /// </summary>
        private static readonly Dictionary<DistanceUnit, double> _distanceConversionConstants;

        static GeoExtensions()
        {
            _distanceConversionConstants = new Dictionary<DistanceUnit, double>
            {
                {DistanceUnit.Mile, 1.0},
                {DistanceUnit.KiloMeter, 1.609344},
                {DistanceUnit.NauticalMile, 0.8684}
            };
        }

        /// <summary>
        ///     Calculates the geodesic distance between two Points.
        /// </summary>
        /// <param name="from">The start of the line.</param>
        /// <param name="to">The end of the line.</param>
        /// <returns>
        ///     Returns the geodesic distance as a double.
        /// </returns>
        public static double GeoDistance(this Position from, Position to)
        {
            //compute the latitude and longitude distance
            double latDist = Math.Abs(from.Latitude - to.Latitude);
            double longDist = Math.Abs(from.Longitude - to.Longitude);

            //sqrt of the Lat distance squared plus Long distance squared
            return Math.Sqrt(Math.Pow(latDist, 2) + Math.Pow(longDist, 2));
        }

        /// <summary>
        ///     Calculates the distance between two Points.
        /// </summary>
        /// <param name="from">The starting Point.</param>
        /// <param name="to">The destination Point.</param>
        /// <param name="distanceUnit">The distance units to return the value in.</param>
        /// <returns>
        ///     The distance in the requested units (miles if not declared).
        /// </returns>
        public static double Distance(this Position from, Position to, DistanceUnit distanceUnit = DistanceUnit.Mile)
        {
            double theta = from.Longitude - to.Longitude;
            double distance = Math.Sin(DegreeToRadian(from.Latitude)) * Math.Sin(DegreeToRadian(to.Latitude))
                           + Math.Cos(DegreeToRadian(from.Latitude)) * Math.Cos(DegreeToRadian(to.Latitude))
                           * Math.Cos(DegreeToRadian(theta));

            // Rounding can push the cosine just outside [-1, 1], and Acos would then return NaN
            // for identical or antipodal points.
            distance = Math.Max(-1.0, Math.Min(1.0, distance));
            distance = Math.Acos(distance);
            distance = RadianToDegree(distance);
            // One degree of arc is 60 nautical miles, and 1.1515 converts that to statute miles,
            // so 1 degree is about 69.09 mi.
            distance = distance * 60.0 * 1.1515;
            distance *= _distanceConversionConstants[distanceUnit];
            return distance;
        }

        /// <summary>
        ///     This function converts decimal degrees to radians
        /// </summary>
        /// <param name="deg">The input in degrees.</param>
        /// <returns></returns>
        public static double DegreeToRadian(double deg)
        {
            return (deg * Math.PI / 180.0);
        }

        /// <summary>
        ///     This function converts radians to decimal degrees
        /// </summary>
        /// <param name="rad">The input in radians.</param>
        /// <returns></returns>
        public static double RadianToDegree(double rad)
        {
            return (rad / Math.PI * 180.0);
        }

        /// <summary>
        /// Gets the a circumscribing rectangle.
        /// </summary>
        /// <param name="positions">The positions.</param>
        /// <param name="paddingPercent">The padding used to increase the bouding boxes size (default 10%).</param>
        /// <returns></returns>
        public static Rectangle GetCircumscribeRectangle(this IEnumerable<Position> positions, double paddingPercent = 10.00)
        {
            // Materialised once so it is only enumerated once. An empty sequence makes Min throw.
            var asArray = positions.ToArray();
            var minX = asArray.Min(p => p.Longitude);
            var maxX = asArray.Max(p => p.Longitude);
            var maxY = asArray.Max(p => p.Latitude);
            var minY = asArray.Min(p => p.Latitude);

            //Figure out padding
            var padding = (Math.Max(Math.Abs(minX - maxX), Math.Abs(maxY - minY))
                           * paddingPercent / 100.0);
            if (asArray.Count() <= 1)
            {
                // A single point would otherwise give a zero-size box, so a fixed 0.005 degree
                // margin is used.
                padding = 0.005;
            }

            minX -= padding;
            maxX += padding;
            maxY += padding;
            minY -= padding;

            double mWidth = Math.Abs(minX - maxX);
            double mHeight = Math.Abs(maxY - minY);

            // X is longitude and Y is latitude, starting at the minimum corner.
            return new Rectangle(minX, minY, mWidth, mHeight);
        }

        /// <summary>
        ///     Distance Units to convert to.
        /// </summary>
        public enum DistanceUnit
        {
            Mile,
            KiloMeter,
            NauticalMile
        }
    }

}
