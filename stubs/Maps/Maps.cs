// Stands in for Xamarin.Forms.Maps: a map is a plain Xamarin.Forms view that keeps its pins and the
// region it was moved to; nothing is drawn.
using System;
using System.Collections.Generic;

namespace Xamarin.Forms.Maps
{
    /// <summary>
    /// Keeps a map's pins and last moved-to region in memory and draws nothing; Position stores
    /// latitude and longitude as given, where Xamarin.Forms.Maps clamps them to ±90 and ±180.
    /// </summary>
    public struct Position : IEquatable<Position>
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public bool Equals(Position other)
        {
            return Latitude == other.Latitude && Longitude == other.Longitude;
        }

        public override bool Equals(object obj)
        {
            return obj is Position other && Equals(other);
        }

        public override int GetHashCode()
        {
            return Latitude.GetHashCode() * 397 ^ Longitude.GetHashCode();
        }

        public static bool operator ==(Position left, Position right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Position left, Position right)
        {
            return !left.Equals(right);
        }
    }

    public enum MapType
    {
        Street,
        Satellite,
        Hybrid
    }

    /// <summary>
    /// A region: its centre and how many degrees of latitude and longitude it spans.
    /// </summary>
    public sealed class MapSpan
    {
        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = latitudeDegrees;
            LongitudeDegrees = longitudeDegrees;
        }

        public Position Center { get; }

        public double LatitudeDegrees { get; }

        public double LongitudeDegrees { get; }
    }

    public class Pin
    {
        public string Label { get; set; }

        public Position Position { get; set; }
    }

    public class Map : View
    {
        public static readonly BindableProperty IsShowingUserProperty =
            BindableProperty.Create(nameof(IsShowingUser), typeof(bool), typeof(Map), false);

        public bool IsShowingUser
        {
            get { return (bool)GetValue(IsShowingUserProperty); }
            set { SetValue(IsShowingUserProperty, value); }
        }

        public IList<Pin> Pins { get; } = new List<Pin>();

        private MapSpan _visibleRegion;

        /// <summary>
        /// The region last moved to; null until then.
        /// </summary>
        public MapSpan VisibleRegion
        {
            get { return _visibleRegion; }
            private set
            {
                _visibleRegion = value;
                OnPropertyChanged(nameof(VisibleRegion));
            }
        }

        /// <summary>
        /// A null span is stored here, where Xamarin.Forms.Maps throws ArgumentNullException.
        /// </summary>
        public void MoveToRegion(MapSpan mapSpan)
        {
            VisibleRegion = mapSpan;
        }
    }
}
