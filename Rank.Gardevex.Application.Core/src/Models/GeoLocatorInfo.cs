/*
 * Holds one location reading as plain settable values, and offers its latitude and longitude
 * together as a map Position.
 */
using System;
using Xamarin.Forms.Maps;

namespace Rank.Gardevex.Application.Core.Models
{
    public class GeoLocatorInfo
    {
        public GeoLocatorInfo()
        {
        }
         
        public DateTimeOffset Timestamp { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public double Accuracy { get; set; }
        public double AltitudeAccuracy { get; set; }
        public double Heading { get; set; }
        public double Speed { get; set; }

        /// <summary>
        /// Built anew on every read from the current Latitude and Longitude, so it reflects later
        /// changes to either value and is never stored on its own.
        /// </summary>
        public Position Position
        { 
            get
            {
                return new Position(Latitude, Longitude);
            }
        }
    }
}
