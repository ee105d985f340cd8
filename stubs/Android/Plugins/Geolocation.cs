// Stand-in for Xamarin.Mobile's Xamarin.Geolocation: a geolocator over the device's location manager (its GPS
// provider). While listening it keeps the latest fix; a position request answers with it, or waits for the next
// fix until the timeout.
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Locations;

namespace Xamarin.Geolocation
{
	public class Position
	{
		public Position()
		{
		}

		public Position(Position position)
		{
			Timestamp = position.Timestamp;
			Latitude = position.Latitude;
			Longitude = position.Longitude;
			Altitude = position.Altitude;
			Accuracy = position.Accuracy;
			AltitudeAccuracy = position.AltitudeAccuracy;
			Heading = position.Heading;
			Speed = position.Speed;
		}

		public DateTimeOffset Timestamp { get; set; }

		public double Latitude { get; set; }

		public double Longitude { get; set; }

		public double Altitude { get; set; }

		public double Accuracy { get; set; }

		public double AltitudeAccuracy { get; set; }

		public double Heading { get; set; }

		public double Speed { get; set; }
	}

	public class Geolocator
	{
		readonly LocationManager _manager;
		Listener _listener;
		Position _lastPosition;

		public Geolocator(Context context)
		{
			_manager = (LocationManager)context.GetSystemService(Context.LocationService);
		}

		public double DesiredAccuracy { get; set; }

		public bool IsGeolocationAvailable
		{
			// Always true here; Xamarin.Mobile reports whether the device has any location
			// provider.
			get { return true; }
		}

		public bool IsGeolocationEnabled
		{
			// Only the GPS provider is checked here, where Xamarin.Mobile counts any enabled
			// provider.
			get { return _manager.IsProviderEnabled(LocationManager.GpsProvider); }
		}

		public bool IsListening
		{
			get { return _listener != null; }
		}

		public void StartListening(int minTime, double minDistance, bool includeHeading)
		{
			if (IsListening)
				throw new InvalidOperationException("This Geolocator is already listening");
			var last = _manager.GetLastKnownLocation(LocationManager.GpsProvider);
			_lastPosition = last == null ? null : ToPosition(last);
			_listener = new Listener(location => _lastPosition = ToPosition(location));
			_manager.RequestLocationUpdates(LocationManager.GpsProvider, minTime, (float)minDistance, _listener);
		}

		public void StopListening()
		{
			if (_listener == null)
				return;
			_manager.RemoveUpdates(_listener);
			_listener = null;
		}

		public Task<Position> GetPositionAsync(int timeout, CancellationToken cancelToken, bool includeHeading)
		{
			var last = _lastPosition;
			if (IsListening && last != null)
				return Task.FromResult(new Position(last));

			var fix = new TaskCompletionSource<Position>();
			var once = new Listener(location => fix.TrySetResult(ToPosition(location)));
			_manager.RequestLocationUpdates(LocationManager.GpsProvider, 0, 0, once);
			var timeoutSource = CancellationTokenSource.CreateLinkedTokenSource(cancelToken);
			timeoutSource.CancelAfter(timeout);
			timeoutSource.Token.Register(() => fix.TrySetCanceled());
			fix.Task.ContinueWith(t =>
			{
				_manager.RemoveUpdates(once);
				timeoutSource.Dispose();
			});
			return fix.Task;
		}

		static Position ToPosition(Location location)
		{
			return new Position
			{
				Timestamp = DateTimeOffset.FromUnixTimeMilliseconds(location.Time),
				Latitude = location.Latitude,
				Longitude = location.Longitude,
				Altitude = location.Altitude,
				Accuracy = location.Accuracy,
				Heading = location.Bearing,
				Speed = location.Speed
			};
		}

		sealed class Listener : Java.Lang.Object, ILocationListener
		{
			readonly Action<Location> _changed;

			public Listener(Action<Location> changed)
			{
				_changed = changed;
			}

			public void OnLocationChanged(Location location)
			{
				_changed(location);
			}
		}
	}
}
